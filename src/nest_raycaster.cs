using UnityEngine;

/// <summary>
/// Holds a camera reference and has no behaviour of its own.
/// </summary>
public class nest_raycaster : MonoBehaviour
{
   
    public Camera portalCamera;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    
}
