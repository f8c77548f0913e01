/*
 * Serializable holder for a list of UnitSpawn entries, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UnitQueue
{
    public UnitQueue()
    {
        // Non-null from construction, so entries can be added immediately.
        line = new List<UnitSpawn>();
    }
    
    public List<UnitSpawn> line;
}
