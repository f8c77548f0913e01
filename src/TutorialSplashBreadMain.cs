/*
 * Splits a bread that lands on a unit into pieces that fly to the units around it. Splash removes
 * the TutorialBread behaviour, turns off the collider and gathers nearby settled units from the
 * main script's grid. If there are any, it adds TutorialSplashBread to itself and clones itself
 * once per unit, and Init aims each clone at one unit. The original is then destroyed. If no
 * TutorialMainScript is found, the original stays in place with its collider off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TutorialSplashBreadMain : MonoBehaviour
{
    internal TutorialMainScript mainScript;
    public virtual void Splash(GameObject owner)
    {
        List<GameObject> nearUnits = new List<GameObject>();
        Destroy((TutorialBread)gameObject.GetComponent(typeof(TutorialBread)));
        gameObject.collider.enabled = false;
        if (GameObject.FindGameObjectWithTag("TutorialMainScript") != null)
            mainScript = (TutorialMainScript)GameObject.FindGameObjectWithTag("TutorialMainScript").GetComponent(typeof(TutorialMainScript));
        if (mainScript != null)
        {
            nearUnits = FindNearUnits(owner);
            print("nearUnits.Count=" + nearUnits.Count);
            if (nearUnits.Count != 0)
            {
                // This must come before SpawnSplashBreads, which clones the object only while it
                // carries a TutorialSplashBread, so every clone has one to Init.
                gameObject.AddComponent(typeof(TutorialSplashBread));
                SpawnSplashBreads(nearUnits);
            }
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Each clone copies this object's position and components, and its own Init then removes the
    /// copied TutorialSplashBreadMain.
    /// </summary>
    public virtual void SpawnSplashBreads(List<GameObject> unitList)
    {
        for (int i = 0; i < unitList.Count; i++)
            if ((TutorialSplashBread)gameObject.GetComponent(typeof(TutorialSplashBread)))
            {
                GameObject splashBread = (GameObject)Instantiate(gameObject, gameObject.transform.position, Quaternion.identity);
                ((TutorialSplashBread)splashBread.GetComponent(typeof(TutorialSplashBread))).Init(unitList[i]);
            }
    }

    /// <summary>
    /// Scans every grid cell. A unit is kept only if it exists, is not owner, has a TutorialUnit
    /// whose currentGreed still equals that cell, and lies within one diagonal cell step plus 50 of
    /// this bread. With row offset 60 and column offset 80, the limit is sqrt(3600+6400)+50 = 150,
    /// which takes in diagonal neighbours.
    /// </summary>
    public virtual List<GameObject> FindNearUnits(GameObject owner)
    {
        int columnCount = mainScript.tedadSotoonhaUnitha;
        int rowCount = mainScript.tedadSatrhaUnitha;
        List<GameObject> nearUnits = new List<GameObject>();
        for (int row = 0; row < rowCount; row++)
            for (int column = 0; column < columnCount; column++)
                if (mainScript.units[row, column])
                    if (mainScript.units[row, column] != owner)
                        if ((TutorialUnit)mainScript.units[row, column].GetComponent(typeof(TutorialUnit)))
                            if (((TutorialUnit)mainScript.units[row, column].GetComponent(typeof(TutorialUnit))).currentGreed == new Vector2(row, column))
                                if (Mathf.Abs((mainScript.units[row, column].transform.position - gameObject.transform.position).magnitude) < Mathf.Sqrt(mainScript.rowOffsetUnit * mainScript.rowOffsetUnit + mainScript.columnOffsetUnit * mainScript.columnOffsetUnit) + 50)
                                    nearUnits.Add(mainScript.units[row, column]);
        return nearUnits;
    }

    public virtual void Main()
    {
    }
}
