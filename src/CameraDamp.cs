/*
 * Turns the object by accumulated mouse movement and moves it to a point set by the first moving
 * touch.
 */
using UnityEngine;

public class CameraDamp : MonoBehaviour
{
    public float speedH = 2.0f;
    public float speedV = 2.0f;

    private float yaw;
    private float pitch;
    private Vector3 position;
    private float width;
    private float height;

    void Update()
    {
        // Yaw and pitch accumulate, so the view keeps its angle when the mouse stops; pitch is not
        // clamped.
        yaw += speedH * Input.GetAxis("Mouse X");
        pitch -= speedV * Input.GetAxis("Mouse Y");

        transform.eulerAngles = new Vector3(pitch, yaw, 0.0f);

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                Vector2 TouchPosition = touch.position;
                // Measured from the screen centre in half screen sizes.
                width = Screen.width / 2.0f;
                height = Screen.height / 2.0f;
                TouchPosition.x = (TouchPosition.x - width) / width;
                TouchPosition.y = (TouchPosition.y - height) / height;
                // X is negated: on an 800 pixel wide screen a touch at x 600 gives 0.5, so
                // position x becomes -0.5.
                position = new Vector3(-TouchPosition.x, TouchPosition.y, 0);
                transform.position = position;
            }
        }
    }
}
