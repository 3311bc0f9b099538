/*
 * Marks a camera target point with an editor gizmo icon.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour {
    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Camera Target.tiff");
    }
}
