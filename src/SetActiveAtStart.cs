using UnityEngine;

/// <summary>
/// Has no behaviour; the Start and Update methods are empty.
/// </summary>
public class SetActiveAtStart : MonoBehaviour {



	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
