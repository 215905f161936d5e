/*
 * Spins a button icon one full turn in a highlight colour and starts ProjectManager's model
 * update, or its error coroutine when there is no network.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RotateUpdatebutton : MonoBehaviour {

	public bool isUpdating;

	public RectTransform rec;
	public Color startcolor;
	public Image image;
	public Color rotationColor;

	public void Start()
	{
		startcolor = image.color;
	}

	public void DoUpdate()
	{
		// isUpdating is set only inside Rotate, so it blocks repeat taps for the 0.6 second spin,
		// not for the whole update.
		if(!isUpdating)
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				StartCoroutine("Rotate");
				ProjectManager.instance.StartCoroutine("UpdateAllModels");
			}
			else
			{
				ProjectManager.instance.StartCoroutine("Fehlermeldung", "Keine Internetverbindung");
			}
		}
	}

	IEnumerator Rotate()
	{
		isUpdating = true;
		image.color = rotationColor;
		AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        float fraction = 0;
	    while (fraction < 1)
	    {
			// The angle runs from 0 to -360 on the linear curve, e.g. fraction 0.5 gives -180
			// degrees.
			float rot = curve.Evaluate(fraction)* -360;
			rec.localEulerAngles = new Vector3(0,0,rot);
			yield return null;
			fraction += Time.deltaTime/0.6f;
	    }

	    isUpdating = false;
		image.color = startcolor;
	}
}
