/*
 * After each update, also in edit mode, sets the position from Methods.SetZ using the target's z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraManager : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    private void LateUpdate()
    {
        if (target)
            transform.position = Methods.SetZ(transform.position, target.position.z);
    }
}
