/*
 * Moves a camera rig onto a CameraTarget every late update and turns it about y when the user
 * drags horizontally. It then eases the child camera toward a point behind and above the target
 * and aims the camera above the target. Start caches the references, and the framing values are
 * read again every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders RaycastHit values, boxed as objects, nearest first by distance.
/// </summary>
public class RayHitComparer : IComparer
{
    public int Compare(System.Object x, System.Object y)
    {
        return ((RaycastHit)x).distance.CompareTo(((RaycastHit)y).distance);
    }
}

[ExecuteInEditMode]
public class CameraController : MonoBehaviour
{
    [SerializeField]
    private bool swipeToRotate = true;
    [SerializeField]
    private bool keepRotating = true;
    [SerializeField]
    private float moveSpeed = 1;
    [SerializeField]
    private float rotationSpeed = 10;
    [SerializeField]
    private string dontClipTag = "Player";
    [SerializeField]
    private bool hitSomething;
    [SerializeField]
    private float raycastLength;
    [SerializeField]
    private float sphereCastRadius;

    public CameraTarget target;
    // Touch
    private float height = 2, distance = 3, lookHeight = 1; // Properties
    private float touchOffset;      // [-50, 50]
    private float originalDist;     // Constant via start
    private Vector3 finalPosition;  // Final camera local position
    private Vector2 currentTouch, previousTouch;  // for rotation
    private Transform forwardTransform; // Camera reference via target
    private Transform cameraTransform;  // Camera reference via gameobject with this script
    private RayHitComparer rayHitComparer;
    private Ray ray;
    private RaycastHit[] hits;

    private void Start()
    {
        rayHitComparer = new RayHitComparer();
        // The references are read before any frame runs, because LateUpdate uses cameraTransform
        // and forwardTransform whenever a target is set.
        GetRefrences();
        GetProperties();
    }

    private void GetRefrences()
    {
        if (target)
        {
            cameraTransform = transform.GetChild(0);
            forwardTransform = target.forward;
            originalDist = cameraTransform.localPosition.magnitude;
        }
        else
            print("No target is assigned to CameraController.");
    }

    private void GetProperties()
    {
        if (target)
        {
            height = target.height;
            distance = target.distance;
            lookHeight = target.lookHeight;
        }
        else
            print("No target is assigned to CameraController.");
    }

    private void LateUpdate()
    {
        if (target)
        {
            // Reading these again each frame lets edits on the target take effect immediately.
            GetProperties();
            if (!forwardTransform)  // A target set after Start has no references read yet.
                GetRefrences();
            transform.position = target.position;

            if (swipeToRotate)
            {
                if (Input.GetMouseButton(0))
                {
                    // On a fresh press both points start at the cursor, so the first delta is zero
                    // rather than a jump from where the last drag ended.
                    if (Input.GetMouseButtonDown(0))  // If press and hold later depress then press and hold again.
                        previousTouch = currentTouch = Input.mousePosition;

                    previousTouch = currentTouch;
                    currentTouch = Input.mousePosition;
                    // Example: a 120-pixel drag is capped to 50, and with rotationSpeed 10 at 0.02
                    // s per frame the rig turns 10 degrees.
                    touchOffset = Mathf.Clamp(currentTouch.x - previousTouch.x, -50, +50);
                }
                else
                    touchOffset = keepRotating ? touchOffset : 0;
                // With keepRotating on, the last offset stays after release, so the rig keeps
                // turning at that rate.
                transform.Rotate(0, touchOffset * rotationSpeed * Time.deltaTime, 0);
            }

            // With the defaults 3 and 2 and forward along z, this gives (0, 2, -3).
            finalPosition = -forwardTransform.forward.normalized * distance + Vector3.up * height;

            // Covers a moveSpeed*deltaTime share of the remaining gap each frame, so the camera
            // eases in instead of snapping.
            cameraTransform.localPosition = Vector3.Lerp(cameraTransform.localPosition, finalPosition, moveSpeed * Time.deltaTime);
            cameraTransform.LookAt(target.transform.position + Vector3.up * lookHeight);
        }
    }
}
