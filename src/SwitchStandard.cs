/*
 * Activates and deactivates inspector-set object lists for an on or off state. Because of the
 * order, an object in both lists of one branch ends inactive when turning on and active when
 * turning off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchStandard : MonoBehaviour {

	public GameObject[] enableOnEnabled;
	public GameObject[] disableOnEnabled;
	public GameObject[] enableOnDisabled;
	public GameObject[] disableOnDisabled;

	public void Switch(bool on)
	{
		if(on)
		{
			foreach(GameObject go in enableOnEnabled)
			{
				go.SetActive(true);
			}
			foreach(GameObject go in disableOnEnabled)
			{
				go.SetActive(false);
			}


			
		}
		else
		{
			foreach(GameObject go in disableOnDisabled)
			{
				go.SetActive(false);
			}
			foreach(GameObject go in enableOnDisabled)
			{
				go.SetActive(true);
			}
		}

	}
}
