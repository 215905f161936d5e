/*
 * In LateUpdate, selects in the EventSystem whatever the main camera looks at on the masked
 * layers, or clears the selection when nothing is hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PassRaycastHitToInputModule : MonoBehaviour {

	public GameObject hitten;
	public LayerMask mask;

	void LateUpdate ()
	{
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, Mathf.Infinity, mask))
		{
			hitten = hit.transform.gameObject;
			EventSystem.current.SetSelectedGameObject(hitten);
		}
		else
		{
			hitten = null;
			EventSystem.current.SetSelectedGameObject(null);
		}
	}
}
