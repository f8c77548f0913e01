using System;
using UnityEngine;

/// <summary>
/// The tutorial's customer. It walks to its cell, shows how many breads it still needs, and takes
/// every bread that reaches it; fed, it pays killGoldEarn and leaves.
/// </summary>
[Serializable]
public class TutorialUnit : MonoBehaviour
{
    internal TutorialMainScript main;
    internal Vector2 currentGreed;
    public int neededBreadAmount;
    internal float waitTime;
    public float speed;
    public GameObject neededBreadText;
    public TutorialUnit()
    {
        speed = 150;
    }

    /// <summary>
    /// The unit walks to the cell; it stays stored wherever main put it.
    /// </summary>
    public virtual void SetNewGreed(Vector2 newGreed)
    {
        currentGreed = newGreed;
    }

    public virtual void SetNeededBreadAmount(int amount)
    {
        neededBreadAmount = amount;
        if (neededBreadText != null)
        {
            ((tk2dTextMesh)neededBreadText.GetComponent(typeof(tk2dTextMesh))).text = neededBreadAmount.ToString();
            ((tk2dTextMesh)neededBreadText.GetComponent(typeof(tk2dTextMesh))).Commit();
        }
    }

    public virtual void Update()
    {
        if (main != null)
        {
            Vector3 target = main.GreedToWorldPositionUnits(currentGreed);
            transform.position = Vector3.Distance(transform.position, target) <= speed * Time.deltaTime ? target : transform.position + (target - transform.position).normalized * speed * Time.deltaTime;
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // The bread goes on as its kind does (chain bread hops, splash bread bursts) once this unit
        // took it.
        if (neededBreadAmount > 0 && (TutorialBread)other.GetComponent(typeof(TutorialBread)) != null)
        {
            BreadReceived(1, other.tag);
            ((TutorialBread)other.GetComponent(typeof(TutorialBread))).DestoryIt(gameObject);
        }
    }

    /// <summary>
    /// The tutorial's customers take any bread, so the tag is not checked. Fed, the unit pays and
    /// leaves: its cell is cleared at once, so chain bread and DidAllDie see it gone.
    /// </summary>
    public virtual void BreadReceived(int count, string breadTag)
    {
        if (neededBreadAmount <= 0)
            return;
        SetNeededBreadAmount(Mathf.Max(neededBreadAmount - count, 0));
        if (neededBreadAmount == 0)
        {
            main.UpdateGold(main.killGoldEarn);
            for (int i = 0; i < main.tedadSatrhaUnitha; i++)
                for (int x = 0; x < main.tedadSotoonhaUnitha; x++)
                    if (main.units[i, x] == gameObject)
                        main.units[i, x] = null;
            Destroy(gameObject);
        }
    }
}
