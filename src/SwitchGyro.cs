/*
 * Toggles gyro viewing by flipping object lists, locking landscape left when on and restoring
 * auto-rotation when off. In both directions it then turns the Gvr viewer's VR mode off.
 */
using UnityEngine;

public class SwitchGyro : MonoBehaviour {

	public GvrViewer gvrviewer;

	public GameObject[] enableOnGyroEnabled;
	public GameObject[] disableOnGyroEnabled;
	public GameObject[] enableOnGyroDisabled;
	public GameObject[] disableOnGyroDisabled;

	public void SwitchToGyro(bool gyro)
	{
		if(gyro)
		{

			foreach(GameObject go in disableOnGyroEnabled)
			{
				go.SetActive(false);
			}

			Screen.orientation =  ScreenOrientation.LandscapeLeft;

			foreach(GameObject go in enableOnGyroEnabled)
			{
				go.SetActive(true);
			}
		}
		else
		{
			foreach(GameObject go in enableOnGyroDisabled)
			{
				go.SetActive(true);
			}
			

			Screen.orientation =  ScreenOrientation.AutoRotation;

			foreach(GameObject go in disableOnGyroDisabled)
			{
				go.SetActive(false);
			}
		}
		gvrviewer.VRModeEnabled = false;	
	}

}
