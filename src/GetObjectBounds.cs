/*
 * Captures this object's world-space Renderer bounds once at Start; later movement doesn't update
 * them.
 */
using UnityEngine;

public class GetObjectBounds : MonoBehaviour {
    public Bounds bounds;
    void Start()
    {
        GetBounds();
    }
    void GetBounds()
    {
         bounds = gameObject.GetComponent<Renderer>().bounds;
    }
}
