/*
 * Animates a 3D menu between zero scale and its scene-authored scale while shrinking this icon
 * inversely. It publishes the open state through the static flags Reticle.menueOpened and
 * SpatialGUIMaster.isMaximized. Awake must run before CallMenue, because it captures both target
 * scales.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OpenMenue : MonoBehaviour {

	public float progressSpeed = 0.1f;
	public float progress;
	public bool pointerOver;
	public Image loadingCircle;

	public Transform menue3d;
	public Vector3 maxScale;
	Vector3 iconStartscale;

    private void Awake()
    {
		// The scale set in the scene becomes the open target before the menu is collapsed to zero
		// and hidden.
		maxScale = menue3d.localScale;
		menue3d.localScale = Vector3.zero;
		menue3d.gameObject.SetActive(false);
		iconStartscale = transform.localScale;
    }

    public void CallMenue(bool open)
    {
		// Stopping by name before starting lets a reversed request continue from the current
		// scale, so two coroutines never drive the same transform.
		StopCoroutine("OpenMenu");
		StartCoroutine("OpenMenu",open);
    }

	IEnumerator OpenMenu(bool open)
	{
		if(open)
			Reticle.menueOpened = true;

		menue3d.gameObject.SetActive(true);
		Vector3 oldScale = menue3d.localScale;
		AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        float fraction = 0;
	    while (fraction < 1)
	    {
			menue3d.localScale = Vector3.Lerp(oldScale, open ? maxScale : Vector3.zero, curve.Evaluate(fraction));
			// The icon scale is start times (1 - menu x scale), so a menu at x 0.25 leaves the
			// icon at 75% of its start scale.
			transform.localScale = iconStartscale - menue3d.localScale.x * iconStartscale;
			yield return null;
			// Dividing by 1.0 makes the animation last about one second whatever the frame rate.
			fraction += Time.deltaTime/1.0f;
	    }

		if(open)
		{
			SpatialGUIMaster.isMaximized = true;
		}
		else
		{
			Reticle.menueOpened = false;
			menue3d.gameObject.SetActive(false);
			SpatialGUIMaster.isMaximized = false;
		}
	}

}
