using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns a splash bread into one flying piece per customer near the one it hit, then removes the
/// original.
/// </summary>
[Serializable]
public class SplashBreadMain : MonoBehaviour
{
    internal MainScript mainScript;
    public virtual void Splash(GameObject owner)
    {
        List<GameObject> nearUnits = new List<GameObject>();
        Destroy((Bread)gameObject.GetComponent(typeof(Bread)));
        gameObject.collider.enabled = false;
        if (GameObject.FindGameObjectWithTag("MainScript") != null)
            mainScript = (MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript));
        if (mainScript != null)
        {
            nearUnits = FindNearUnits(owner);
            if (nearUnits.Count != 0)
            {
                // Added before cloning so every copy carries SplashBread.
                gameObject.AddComponent(typeof(SplashBread));
                SpawnSplashBreads(nearUnits);
            }
            Destroy(gameObject);
        }
    }

    public virtual void SpawnSplashBreads(List<GameObject> unitList)
    {
        for (int i = 0; i < unitList.Count; i++)
        {
            GameObject splashBread = (GameObject)Instantiate(gameObject, gameObject.transform.position, Quaternion.identity);
            ((SplashBread)splashBread.GetComponent(typeof(SplashBread))).Init(unitList[i]);
        }
    }

    public virtual List<GameObject> FindNearUnits(GameObject owner)
    {
        // A customer counts once, at the cell its currentGreed names (a special customer holds
        // two), when it is not the owner and lies within the diagonal cell spacing plus 50.
        List<GameObject> nearUnits = new List<GameObject>();
        float reach = Mathf.Sqrt(mainScript.rowOffsetUnit * mainScript.rowOffsetUnit + mainScript.columnOffsetUnit * mainScript.columnOffsetUnit) + 50;
        for (int row = 0; row < mainScript.tedadSatrhaUnitha; row++)
            for (int column = 0; column < mainScript.tedadSotoonhaUnitha; column++)
                if (mainScript.units[row, column] != null && mainScript.units[row, column] != owner)
                    if ((unit)mainScript.units[row, column].GetComponent(typeof(unit)) != null && ((unit)mainScript.units[row, column].GetComponent(typeof(unit))).currentGreed == new Vector2(row, column))
                        if ((mainScript.units[row, column].transform.position - gameObject.transform.position).magnitude < reach)
                            nearUnits.Add(mainScript.units[row, column]);
        return nearUnits;
    }
}
