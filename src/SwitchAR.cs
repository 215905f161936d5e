/*
 * Toggles AR by moving the content parent under the image target or back to its original parent,
 * flipping paired object lists. Entering AR disables every renderer under the image target;
 * leaving re-enables every renderer under the original parent, including inactive ones. Start must
 * run before Switch to record that parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchAR : MonoBehaviour {

	public Transform objParent;
	public Transform imagetarget;
	Transform objParentsParent;
	public GameObject[] enableOnAREnabled;
	public GameObject[] disableOnAREnabled;
	public GameObject[] enableOnARDisabled;
	public GameObject[] disableOnARDisabled;
	public Renderer[] rendererComponents;

	void Start()
	{
		objParentsParent = objParent.parent;
	}

	public void Switch(bool ar)
	{
		Switchy(ar);
	}

	void Switchy(bool _ar)
	{
		if(_ar)
		{

			objParent.SetParent(imagetarget);
			
			Unrender3D();

			foreach(GameObject go in enableOnAREnabled)
			{
				go.SetActive(true);
			}
			foreach(GameObject go in disableOnAREnabled)
			{
				go.SetActive(false);
			}


			
		}
		else
		{

			objParent.SetParent(objParentsParent);
			
			foreach(GameObject go in disableOnARDisabled)
			{
				go.SetActive(false);
			}
			foreach(GameObject go in enableOnARDisabled)
			{
				go.SetActive(true);
			}
			Renderer[] ren =  objParentsParent.GetComponentsInChildren<Renderer>(true);
			foreach(Renderer r in ren)
			{
				r.enabled = true;
			}
		}
	}

	void Unrender3D()
	{
		rendererComponents = imagetarget.GetComponentsInChildren<Renderer>(true);

		foreach(Renderer r in rendererComponents)
		{
			r.enabled = false;
		}
	}

}
