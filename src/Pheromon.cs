using UnityEngine;

public class Pheromon : MonoBehaviour
{
    public GameObject targetObject;
    public Vector3 pointer_static = new Vector3(0f, 0f, 0f);
    public Vector3 pointer_direction = new Vector3(0f, 0f, 0f);
    public float life_time = 60f;
    public string info = "";

    public Vector3 get_pointer_pos()
    {
        // A zero vector marks "no fixed point", so a waypoint at the exact origin falls back to
        // the target object.
        if (pointer_static != new Vector3(0f, 0f, 0f))
        {
            return pointer_static; //Return the fixed location to go to.
        }
        else
        {
            // Needs targetObject set whenever pointer_static is zero.
            return targetObject.transform.position; //Return the target's location to go to.
        }
    }

    public Vector3 getPointerDirection()
    {
        return pointer_direction; //Return which direction the pheromon is pointing at.
    }

    public void set_pheromon_color()
    {
    }

    public string get_order_info()
    {
        return info; //Return the order info of the pheromon.
    }

    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down by frame time, so life_time is in seconds.
        life_time -= Time.deltaTime;
        // Destroys on the first frame at or below zero, even when life_time starts there.
        if(life_time <= 0f)
        {
            Destroy(this.gameObject);
        }
    }
}
