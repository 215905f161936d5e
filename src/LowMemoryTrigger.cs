using UnityEngine;
using UnityEngine.Events;

class LowMemoryTrigger : MonoBehaviour {

	public UnityEvent ExecuteOnLowMemory;

	/// <summary>
	/// Runs every listener set in the inspector each time this is called.
	/// </summary>
	void OnLowMemory(){
		print ("LOW MEMORY!");
		ExecuteOnLowMemory.Invoke ();	
	}
}
