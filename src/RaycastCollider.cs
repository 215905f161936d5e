/*
 * Disables the mesh collider of a surface the object faces nearly head-on, letting it pass
 * through. The collider is re-enabled once the object is more than 1.3 units from the hit point. A
 * flat ray of length 1 along the horizontal forward direction finds surfaces in the mask.
 */
using UnityEngine;

public class RaycastCollider : MonoBehaviour {

    public LayerMask mask;
    public bool disableCollision;
    public float maxAngle = 45;
    float angle;
    public bool waitingToRelease;
    MeshCollider hittenMeshcollider;
    Vector3 hitpoint;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        Vector3 raycastDirection = transform.forward;
        raycastDirection.y = 0;
        raycastDirection.Normalize();


        if (Application.isEditor) {
            Debug.DrawLine(transform.position, transform.position + raycastDirection, Color.red);
        }
        RaycastHit hit;

        if (Physics.Raycast(transform.position, raycastDirection, out hit, 1, mask)) {

            // A normal opposite the ray gives 180-180=0, while a glancing hit 60 degrees off
            // head-on gives 60, which the default maximum of 45 rejects.
            angle = 180 - Vector3.Angle(hit.normal, raycastDirection);

            if (Mathf.Abs(angle) < maxAngle && hit.transform != this.transform) {
                // A collider still waiting for release is enabled again before the next is taken.
                if (waitingToRelease) {
                    hittenMeshcollider.enabled = true;
                }
                hittenMeshcollider = hit.transform.GetComponent<MeshCollider>();
                hittenMeshcollider.enabled = false;
                hitpoint = hit.point;
                waitingToRelease = true;
            }
        }

        if (waitingToRelease) {
            float dist = Vector3.Distance(transform.position, hitpoint);
            if (dist > 1.3f) {
                hittenMeshcollider.enabled = true;
                waitingToRelease = false;
            }
        }
    }
}
