/*
 * Serializable group of objects that the tutorial shows together as one page.
 */
using UnityEngine;

[System.Serializable]
public class stage  {
	public GameObject[] gameobjects;
}
