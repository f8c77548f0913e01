/*
 * Serializable pair of position and rotation vectors, set together by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class MatchHintInfo
{
	public Vector3 loc;
	public Vector3 rot;
	public MatchHintInfo (Vector3 newLoc, Vector3 newRot)
	{
		loc = newLoc;
		rot = newRot;
	}
}
