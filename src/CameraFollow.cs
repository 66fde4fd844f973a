/*
 * Places this object at offsetPosition from target, either in target's local space or as a plain
 * world offset, then either aims at target or copies target's rotation tilted by x_rot degrees
 * about target's local x axis.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] Transform target;

    [SerializeField] Space offsetPositionSpace = Space.Self;
    [SerializeField] bool lookAt = true;

    public Vector3 offsetPosition;
    [SerializeField] float x_rot = 0;

    /// <summary>
    /// LateUpdate runs after all Update calls, so the target's movement for this frame is already
    /// applied.
    /// </summary>
    void LateUpdate()
    {
        Refresh();
    }

    public void Refresh()
    {
        if(target == null)
        {
            Debug.LogWarning("Missing target ref !", this);

            return;
        }


        // compute position
        if(offsetPositionSpace == Space.Self)
        {
            transform.position = target.TransformPoint(offsetPosition);
        }
        else
        {
            transform.position = target.position + offsetPosition;
        }

        // compute rotation
        if(lookAt)
        {
            transform.LookAt(target);
        }
        else
        {
            transform.rotation = target.rotation * Quaternion.Euler(new Vector3(x_rot, 0, 0));
        }


    }

    
}
