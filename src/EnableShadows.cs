/*
 * Switches the global quality setting between hard shadows only and no shadows.
 */
using UnityEngine;

public class EnableShadows : MonoBehaviour {

	public void EnableShadow (bool shadowsOn) {
		if (shadowsOn) {
			QualitySettings.shadows = ShadowQuality.HardOnly;
		} else {
			QualitySettings.shadows = ShadowQuality.Disable;
		}
	}
}
