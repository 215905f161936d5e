/*
 * Tints the reticle by whether gaze rests on an object other than the background, and sizes it
 * from camera pitch through one of two curves, chosen by the static flag OpenMenue sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class Reticle : MonoBehaviour {

	public AnimationCurve curve;
	public AnimationCurve curveMenueOpened;
	public Transform cam;
	public static bool menueOpened;
	public Material mat;
	public Color reticleColor, reticleColorOverMenue;
	public float sizemultiplier = 1;
	public GazeInputModule gim;
	
	// Update is called once per frame
	void Update () 
	{
		GameObject go = gim.GetCurrentGameObject();

		if(go && !go.name.Contains("Hintergrund"))
		{
			mat.SetColor("_Color",reticleColorOverMenue);
		}
		else
		{
			mat.SetColor("_Color",reticleColor);
		}

		// eulerAngles.x lies in 0 to 360, so a slight upward look reads near 360, not negative;
		// the curves are evaluated over that range.
		if(menueOpened)
		transform.localScale = Vector3.one * sizemultiplier * curveMenueOpened.Evaluate(cam.eulerAngles.x);
		else
		transform.localScale = Vector3.one * sizemultiplier * curve.Evaluate(cam.eulerAngles.x);

	}
}
