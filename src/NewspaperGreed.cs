/*
 * Holds two integers and a newspaper object, set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class NewspaperGreed : MonoBehaviour {

	public int line;
	public int waitTimeAdd;

	public GameObject newspaper;
}
