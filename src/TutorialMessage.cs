/*
 * Turns a tap on a tutorial message into a step of the tutorial. Start looks up the
 * TutorialMainScript by tag. Touched reads the number in the name of the sprite animator's current
 * clip and, by that number, advances the stage, plays the next message or hides the main script's
 * message. PlayNextMessage counts up and plays the clip named by that count, so the clips it plays
 * carry the numeric names Touched parses. Enable and Disable switch only the collider.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialMessage : MonoBehaviour
{
    public TutorialMainScript tutMainScript;
    /// <summary>
    /// Starts at 0, so the first PlayNextMessage plays clip "1". Only PlayNextMessage changes it.
    /// </summary>
    internal int lastPlayedMessage;
    public virtual void Start()
    {
        // If no object carries the tag, tutMainScript keeps whatever the inspector set, and
        // Touched then does nothing after its print.
        if (GameObject.FindGameObjectWithTag("TutorialMainScript") != null)
            tutMainScript = (TutorialMainScript)GameObject.FindGameObjectWithTag("TutorialMainScript").GetComponent(typeof(TutorialMainScript));
    }

    public virtual void Touched()
    {
        // This print runs before the null check. int.Parse throws a FormatException for a clip
        // name that is not an integer, so such a clip ends Touched here with no action taken.
        print("touched" + int.Parse(((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).CurrentClip.name));
        if (tutMainScript != null)
        {
            // The clip number picks the action. 3 and 8 only play the next message, 1 advances the
            // stage, and 2 advances it and then calls Anim2Finished. 4, 5, 6, 7, 9, 10 and 11
            // advance it and hide the message, and any other number does nothing.
            int i = int.Parse(((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).CurrentClip.name);
            if (i == 1)
                tutMainScript.SetStage();
            else
                if (i == 2)
                {
                    tutMainScript.SetStage();
                    tutMainScript.Anim2Finished();
                }
                else
                    if (i == 3)
                        tutMainScript.PlayNextMessage();
                    else
                        if (i == 4)
                        {
                            // Case 4 calls SetStage both before and after hiding the message, so
                            // one tap moves the stage on twice.
                            tutMainScript.SetStage();
                            // Turning off both collider and renderer hides the message and stops
                            // it from receiving further taps until something turns them back on.
                            tutMainScript.message.collider.enabled = false;
                            tutMainScript.message.renderer.enabled = false;
                            tutMainScript.SetStage();
                        }
                        else
                                if (i == 5)
                                {
                                    tutMainScript.SetStage();
                                    tutMainScript.message.collider.enabled = false;
                                    tutMainScript.message.renderer.enabled = false;
                                }
                                else
                                    if (i == 6)
                                    {
                                        tutMainScript.SetStage();
                                        tutMainScript.message.collider.enabled = false;
                                        tutMainScript.message.renderer.enabled = false;
                                    }
                                    else
                                        if (i == 7)
                                        {
                                            tutMainScript.SetStage();
                                            tutMainScript.message.collider.enabled = false;
                                            tutMainScript.message.renderer.enabled = false;
                                        }
                                        else
                                            if (i == 8)
                                                tutMainScript.PlayNextMessage();
                                            else
                                                if (i == 9)
                                                {
                                                    tutMainScript.SetStage();
                                                    tutMainScript.message.collider.enabled = false;
                                                    tutMainScript.message.renderer.enabled = false;
                                                }
                                                else
                                                    if (i == 10)
                                                    {
                                                        tutMainScript.SetStage();
                                                        tutMainScript.message.collider.enabled = false;
                                                        tutMainScript.message.renderer.enabled = false;
                                                    }
                                                    else
                                                        if (i == 11)
                                                        {
                                                            tutMainScript.SetStage();
                                                            tutMainScript.message.collider.enabled = false;
                                                            tutMainScript.message.renderer.enabled = false;
                                                        }
        }
    }

    /// <summary>
    /// Increments first, then plays: from 3 it plays clip "4" and returns 4.
    /// </summary>
    public virtual int PlayNextMessage()
    {
        lastPlayedMessage++;
        ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Play(lastPlayedMessage.ToString());
        return lastPlayedMessage;
    }

    /// <summary>
    /// Only the collider changes, so the message keeps its current visibility while it starts or
    /// stops taking taps.
    /// </summary>
    public virtual void Enable()
    {
        collider.enabled = true;
    }

    public virtual void Disable()
    {
        collider.enabled = false;
    }

    public virtual void Main()
    {
    }
}
