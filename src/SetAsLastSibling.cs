using UnityEngine;

public class SetAsLastSibling : MonoBehaviour {
	



	/// <summary>
	/// Moves this object to the end of its parent's children every frame, so it draws above its UI
	/// siblings.
	/// </summary>
	void Update () {
        transform.SetAsLastSibling();
	}
}
