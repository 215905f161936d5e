/*
 * Each frame after other updates, casts a ray along the main camera's view against the layer mask
 * and makes the first hit the EventSystem selection, or clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PassRaycastHitToGazeInputModule : MonoBehaviour {

	public GameObject hitten;
	public LayerMask mask;
	public GazeInputModule gim;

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
