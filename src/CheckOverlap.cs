using UnityEngine;


    
public class CheckOverlap : MonoBehaviour
{
    private bool m_Started;
    public LayerMask m_LayerMask;

    //Use this script to detect the objects that you specify in your scene around the GameObject this script is attached to

    void Start()
    {
        //This boolean circle Gizmos are drawn in Scene view; use this to recogize if they are drawn in Scene view
        m_Started = true;
    }

    /// <summary>
    /// Runs once per physics step, so the overlap query and its log output repeat at the fixed
    /// timestep for as long as the object is enabled.
    /// </summary>
    private void FixedUpdate()
    {
        MyCollisions();

    }
    //This is how we created the box around our Object
    void MyCollisions()
    {

        // Physics.OverlapBox takes half extents, so 1.5 times the local scale gives a box three
        // times the object's scale on each axis; the gizmo below takes full size and doubles it.
        Vector3 scale = transform.localScale * 1.5F;
        //Use the OverlapBox to detect if any other collider is touched by the box with specific layer
        //This function returns all Colliders in array Hit that are within the area it is defined
        Collider[] hitColliders = Physics.OverlapBox(gameObject.transform.position, scale, Quaternion.identity, m_LayerMask);
        //Check when there is a new collider coming into contact with the box
        for (int i = 0; i < hitColliders.Length; i++)
        {
            //Output the name of the Collider your Box hit
            Debug.Log("Hit : " + hitColliders[i].gameObject.name);
        }

    }

    //Draw the Box Overlap as a gizmo to show where it currently is testing. Click the Gizmos button to see this
    void OnDrawGizmos()
    {
        // m_Started is only true after Start, so the wire box appears only in play mode, not while
        // editing.
        Gizmos.color = Color.red;

        //Draw a cube where the OverlapBox is (positioned where your GameObject is as well as a size)
        if (m_Started)
        {

            Vector3 scale = transform.localScale * 1.5f;
            Gizmos.DrawWireCube(transform.position, scale * 2);
        }
    }
}
