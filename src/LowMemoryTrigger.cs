/*
 * Invokes ExecuteOnLowMemory whenever the platform reports low memory, listening only while the
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

class LowMemoryTrigger : MonoBehaviour {

	public UnityEvent ExecuteOnLowMemory;

	void OnEnable(){
		Application.lowMemory += OnLowMemory;
	}

	void OnDisable(){
		// Unsubscribing keeps the static event from calling into a disabled or destroyed
		// component.
		Application.lowMemory -= OnLowMemory;
	}

	void OnLowMemory(){
		print ("LOW MEMORY!");
		ExecuteOnLowMemory.Invoke ();	
	}
}
