/*
 * Lets a UI event set the application's target frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTargetframerate : MonoBehaviour {

	public void SetFramerate(int newRate)
	{
		Application.targetFrameRate = newRate;
	}
}
