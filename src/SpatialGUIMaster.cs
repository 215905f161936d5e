/*
 * Keeps a spatial menu positioned at the active camera (editor camera in the Editor, parent camera
 * otherwise) and turned to its yaw. Selecting the background marks the menu as looked at; once
 * nothing is selected it eases round over 1.5 seconds, otherwise it snaps to the camera's yaw each
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpatialGUIMaster : MonoBehaviour {

	public float rotation = 65;
	public GameObject hintergrund;
	public Transform editorCamera,parentCamera;
	public static bool isMaximized;
	public GazeInputModule gim;

	bool targeting;
	public bool overMenue;
	public GameObject selectedObject;

	void Awake()
	{
        // Tilts the first child about x by the rotation field, 65 degrees by default, once at
        // startup.
        transform.GetChild(0).transform.rotation = Quaternion.Euler(rotation, 0, 0);
	}

	private void OnEnable()
	{
		overMenue = false;
		targeting = false;
	}

    void LateUpdate ()
	{
		if(Application.isEditor)
			transform.position = editorCamera.position;
		else
			transform.position = parentCamera.position;
		
		// The gaze module's object is used while it is enabled, otherwise the EventSystem
		// selection, which the raycast scripts set.
		if(gim.enabled)
		{
			selectedObject = gim.GetCurrentGameObject();
		}
		else selectedObject = EventSystem.current.currentSelectedGameObject;

		if(selectedObject)
		{
			if(selectedObject == hintergrund)
			{
				overMenue = true;
			}

		}
		else
		{
			if(overMenue)
			{
				// targeting keeps a second easing coroutine from starting on each frame until the
				// running one clears it.
				if(!targeting)
					StartCoroutine("RotateToCamera");
			}
			else
			{
				if(!targeting)		
				transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,(Application.isEditor ? editorCamera : parentCamera).eulerAngles.y,transform.rotation.eulerAngles.z);
			}
		}
	}

	IEnumerator RotateToCamera()
	{
		targeting = true;
		Quaternion oldRot = transform.rotation;
		AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        float fraction = 0;

		while (fraction < 1)
		{
			Quaternion targetRot;
			if(Application.isEditor)
				targetRot = Quaternion.Euler(transform.rotation.eulerAngles.x,editorCamera.eulerAngles.y,transform.rotation.eulerAngles.z) ;
			else
				targetRot = Quaternion.Euler(transform.rotation.eulerAngles.x,parentCamera.eulerAngles.y,transform.rotation.eulerAngles.z) ;
			
			transform.rotation = Quaternion.Lerp(oldRot, targetRot, curve.Evaluate(fraction));
			yield return null;
			fraction += Time.deltaTime/1.5f;
		}

		targeting = false;
		overMenue = false;
	}

}
