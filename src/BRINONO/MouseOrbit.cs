/*
 * Smoothly orbits, zooms and pans a camera around its parent transform, which serves as the pivot.
 * Primary-pointer drags rotate the pivot, the zoom axis slides the camera along its local z, and
 * secondary-pointer drags or axis input move the pivot. Each input only sets a goal value, and
 * every frame the current value lerps toward that goal, so motion eases in and out. Awake must run
 * before Update because it captures the pivot's start rotation and the camera's distance, and the
 * static blocked flag freezes all of it.
 */
using UnityEngine;

namespace BRINONO
{
	public class MouseOrbit : MonoBehaviour
	{
		[CustomEditorAttributes.ReadOnly]
		[Tooltip("Drehpunkt der Kamera")]
		public Transform target;

		/// <summary>
		/// Shared by every instance. While it is true, Update does nothing, so any smoothing in
		/// progress halts where it is instead of finishing.
		/// </summary>
		public static bool blocked;

		[CustomEditorAttributes.SettingsGroup]
		public ZoomSettings zoomSettings;

		[CustomEditorAttributes.SettingsGroup]
		public TranslationSettings translationSettings;

		public RotationSettings rotationSettings;

		private Quaternion xRotQuat;
		private Quaternion yRotQuat;

		private void Awake()
		{
			// The camera must have a parent. That parent replaces whatever target was assigned in
			// the inspector.
			target = transform.parent.transform;
			// Pitch and yaw are kept as offsets added to this start rotation, which is why both
			// are reset to zero below.
			rotationSettings.startRot = target.transform.localRotation.eulerAngles;

			rotationSettings.xRotation = 0f;
			rotationSettings.yRotation = 0f;

			//Finale Rotationswerte fuer das Lerpen
			rotationSettings.newXRotation = rotationSettings.xRotation;
			rotationSettings.newYRotation = rotationSettings.yRotation;

			//Z Achse fuer die Kamera Position!
			zoomSettings.distance = -transform.localPosition.z;
			zoomSettings.newDistance = zoomSettings.distance;

			// All orbiting comes from rotating the pivot, so the camera itself just looks along
			// the pivot's forward axis.
			transform.localRotation = Quaternion.identity;
		}

		private void Update()
		{
			if (!blocked)
			{
				/// Rotation.
				if (InputManager.pointer0Pressed)
				{
					rotationSettings.newXRotation += InputManager.normalizedDragDelta.y * rotationSettings.rotationSpeed;
					rotationSettings.newYRotation -= InputManager.normalizedDragDelta.x * rotationSettings.rotationSpeed;
				}

				// The angle limits are absolute, so they are converted into offset bounds. With
				// startRot.x = 30, minXAngle = -20 and maxXAngle = 87, the offset range is -50 to
				// 57, which keeps the pitch between -20 and 87.
				rotationSettings.newXRotation = ClampAngle(rotationSettings.newXRotation, -(rotationSettings.startRot.x - rotationSettings.minXAngle), (rotationSettings.maxXAngle - rotationSettings.startRot.x));

				const float rotationLerpSpeed = 6.0f;
				// The factor is deltaTime × 6, about 0.1 at 60 fps. Each frame therefore closes
				// roughly a tenth of the remaining gap to the goal.
				rotationSettings.xRotation = Mathf.Lerp(rotationSettings.xRotation, rotationSettings.newXRotation, Time.deltaTime * rotationLerpSpeed);
				rotationSettings.yRotation = Mathf.Lerp(rotationSettings.yRotation, rotationSettings.newYRotation, Time.deltaTime * rotationLerpSpeed);

				target.localEulerAngles = new Vector3(rotationSettings.startRot.x + rotationSettings.xRotation, rotationSettings.startRot.y + rotationSettings.yRotation, rotationSettings.startRot.z);

				/// Zoom.
				float zoomAmount = InputManager.zoomAxis;
				if (zoomAmount != 0f)
				{
					// The zoom step scales with the current distance, remapped from the min/max
					// distance range onto the zoom speed range. This makes zooming faster when the
					// camera is far away.
					zoomSettings.relativeDistanceMultiplier = Mathf.Abs(transform.localPosition.z).Remap(zoomSettings.minDistance, zoomSettings.maxDistance, zoomSettings.minDistanceZoomSpeed, zoomSettings.maxDistanceZoomSpeed);
					zoomAmount *= zoomSettings.relativeDistanceMultiplier;

					// The goal is measured from the smoothed distance, not from the previous goal,
					// so held input stays about one step ahead of the camera.
					zoomSettings.newDistance = zoomSettings.distance + zoomAmount;
				}

				const float zoomLerpSpeed = 6.0f;
				// The clamp runs every frame, even without input, so the distance is always pulled
				// back inside the limits.
				zoomSettings.newDistance = Mathf.Clamp(zoomSettings.newDistance, zoomSettings.minDistance, zoomSettings.maxDistance);
				zoomSettings.distance = Mathf.Lerp(zoomSettings.distance, zoomSettings.newDistance, Time.deltaTime * zoomLerpSpeed);

				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -zoomSettings.distance);

				/// Translation.
				translationSettings.movementSpeedPointer = Mathf.Abs(transform.localPosition.z).Remap(zoomSettings.minDistance, zoomSettings.maxDistance, translationSettings.minTranslateSpeedPointerInput, translationSettings.maxTranslateSpeedPointerInput);
				translationSettings.movementSpeedAxis = Mathf.Abs(transform.localPosition.z).Remap(zoomSettings.minDistance, zoomSettings.maxDistance, translationSettings.minTranslateSpeedAxisInput, translationSettings.maxTranslateSpeedAxisInput);

				// The goals restart at zero each frame. Without input, the forward and right
				// values decay toward zero and the pivot glides to a stop.
				float goalForward = 0f;
				float goalRight = 0f;
				if (InputManager.pointer1Pressed || InputManager.pointer2Pressed)
				{
					goalForward = InputManager.normalizedDragDelta.y * translationSettings.movementSpeedPointer;
					goalRight = InputManager.normalizedDragDelta.x * translationSettings.movementSpeedPointer;
				}

				// Axis input adds to any pointer pan, with a 0.001 dead zone.
				if (Mathf.Abs(InputManager.yAxis) > 0.001f)
				{
					goalForward = goalForward + InputManager.yAxis * translationSettings.movementSpeedAxis;
				}
				if (Mathf.Abs(InputManager.xAxis) > 0.001f)
				{
					goalRight = goalRight + ((InputManager.xAxis * translationSettings.movementSpeedAxis));
				}

				const float translationLerpSpeed = 6.0f;
				translationSettings.forwardValue = Mathf.Lerp(translationSettings.forwardValue, goalForward, Time.deltaTime * translationLerpSpeed);
				translationSettings.rightValue = Mathf.Lerp(translationSettings.rightValue, goalRight, Time.deltaTime * translationLerpSpeed);

				// Turning the pivot's right vector -90° about world up gives a forward direction.
				// When the pivot has no roll, that direction stays level even while pitched. It is
				// then converted into local space because Translate moves in self space by
				// default.
				var rotatedForward = target.transform.worldToLocalMatrix.MultiplyVector(Quaternion.AngleAxis(-90f, Vector3.up) * target.transform.right) * translationSettings.forwardValue;
				var rotatedRight = new Vector3(translationSettings.rightValue, 0f, 0f);

				translationSettings.newPosition = rotatedForward + rotatedRight;

				target.Translate(translationSettings.newPosition);
			}
		}

		/// <summary>
		/// Wraps the angle by at most one turn, and only outside ±360, before clamping. For
		/// example, 370 becomes 10, which is then clamped to min..max.
		/// </summary>
		public static float ClampAngle(float angle, float min, float max)
		{
			if (angle < -360F)
			{
				angle += 360F;
			}
			if (angle > 360F)
			{
				angle -= 360F;
			}
			return Mathf.Clamp(angle, min, max);
		}

		#region Settings

		[System.Serializable]
		public class ZoomSettings
		{
			[Tooltip("Weiteste Distanz zum Objekt")]
			public float maxDistance = 600;
			[Tooltip("Nächste Distanz zum Objekt")]
			public float minDistance = 20;
			[Tooltip("Zoom Speed bei minimaler Distanz zum Objekt")]
			public float minDistanceZoomSpeed = 77;
			[Tooltip("Zoom Speed bei maximaler Distanz zum Objekt")]
			public float maxDistanceZoomSpeed = 385;

			[CustomEditorAttributes.Hide]
			public float distance;
			[CustomEditorAttributes.Hide]
			public float newDistance;

			[CustomEditorAttributes.Hide]
			public float relativeDistanceMultiplier = 800;
		}

		[System.Serializable]
		public class TranslationSettings
		{
			[Tooltip("Geschwindigkeit der Translation bei Gamepad und Tastatur Input relativ zur Distanz der Kamera")]
			public float movementSpeedAxis = 2;
			[Tooltip("Minimale Bewegungsgeschwindigkeit bei Achsen-Input (Kamera nah)")]
			public float minTranslateSpeedAxisInput = 0.5f;
			[Tooltip("Maximale Bewegungsgeschwindigkeit bei Achsen- Input (Kamera fern)")]
			public float maxTranslateSpeedAxisInput = 10;

			[Tooltip("Geschwindigkeit der Translation bei Pointer Input relativ zur Distanz der Kamera")]
			public float movementSpeedPointer = 10;
			[Tooltip("Minimale Bewegungsgeschwindigkeit bei Pointer-Input (Kamera nah)")]
			public float minTranslateSpeedPointerInput = 0.01f;
			[Tooltip("Maximale Bewegungsgeschwindigkeit bei Pointer- Input (Kamera fern)")]
			public float maxTranslateSpeedPointerInput = 0.5f;

			[CustomEditorAttributes.Hide]
			public Vector3 newPosition;
			[CustomEditorAttributes.Hide]
			public float forwardValue;
			[CustomEditorAttributes.Hide]
			public float rightValue;
		}

		[System.Serializable]
		public class RotationSettings
		{
			[Tooltip("Geschwindigkeit der Drehung.")]
			public float rotationSpeed = 0.3f;

			/// <summary>
			/// Overwritten in Awake with the pivot's local rotation.
			/// </summary>
			public Vector3 startRot;

			[CustomEditorAttributes.Hide]
			public float xRotation;
			[Tooltip("Aktueller x-Wert auf den gelerpt wird.")]
			public float newXRotation;

			[CustomEditorAttributes.Hide]
			public float yRotation;
			[Tooltip("Aktueller y-Wert auf den gelerpt wird.")]
			public float newYRotation;

			/// <summary>
			/// Both limits are absolute pitch angles in degrees. Update turns them into offset
			/// bounds relative to startRot.x.
			/// </summary>
			[Tooltip("Niedrigster Winkel der X Rotation.")]
			public float minXAngle = -20;
			[Tooltip("Höchster Winkel der X Rotation (90° führt zu Gimbal-Lock).")]
			public float maxXAngle = 87;
		}

		#endregion
	}
}
