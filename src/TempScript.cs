/*
 * Plays one randomly chosen welcome clip through the AudioScript on the object tagged "Audio",
 * when clips exist and that object is found, then destroys its own game object after three
 * seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TempScript : MonoBehaviour
{
    public List<AudioClip> welcomeAudios;

    public TempScript()
    {
        welcomeAudios = new List<AudioClip>();
    }

    public virtual void Start()
    {
        // The integer Random.Range excludes its maximum, so with three clips the index is 0, 1 or
        // 2.
        if (welcomeAudios.Count > 0 && GameObject.FindGameObjectWithTag("Audio") != null)
        {
            ((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof(AudioScript))).playoneshotaudio(welcomeAudios[UnityEngine.Random.Range(0, welcomeAudios.Count)]);
        }

        InvokeRepeating("DestroyIt", 3, 0);
    }

    public virtual void DestroyIt()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
