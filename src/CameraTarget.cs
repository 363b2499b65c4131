/*
 * Supplies the height, distance and lookHeight the camera reads, plus a forward transform that
 * falls back to this object when no override is set.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
    [SerializeField]
    private Transform forwardOverride;

    public float height = 2, distance = 3, lookHeight = 1;

    public Transform forward
    {
        get { return forwardOverride != null ? forwardOverride : transform; }
    }

    public Vector3 position
    {
        get { return transform.position; }
    }

    public Vector3 localPosition
    {
        get { return transform.localPosition; }
    }
}
