/*
 * Switches VR presentation by flipping object lists and screen orientation: landscape left when
 * on, auto-rotation when off. Each branch disables before it enables, so an object in both lists
 * of a branch ends active.
 */
using UnityEngine;

public class SwitchVR : MonoBehaviour {

	public GameObject[] enableOnVREnabled;
	public GameObject[] disableOnVREnabled;
	public GameObject[] enableOnVRDisabled;
	public GameObject[] disableOnVRDisabled;

	public void Switch(bool vr)
	{
		Switchy(vr);
	}

	void Switchy(bool _vr)
	{
		if(_vr)
		{

			foreach(GameObject go in disableOnVREnabled)
			{
				go.SetActive(false);
			}

			Screen.orientation =  ScreenOrientation.LandscapeLeft;

			foreach(GameObject go in enableOnVREnabled)
			{
				go.SetActive(true);
			}
		}
		else
		{
			foreach(GameObject go in disableOnVRDisabled)
			{
				go.SetActive(false);
			}
			

			Screen.orientation =  ScreenOrientation.AutoRotation;

			foreach(GameObject go in enableOnVRDisabled)
			{
				go.SetActive(true);
			}
		}
	}


}
