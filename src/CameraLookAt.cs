using UnityEngine;

public class CameraLookAt : MonoBehaviour
{
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns the forward axis toward target every frame; target must be assigned.
        transform.LookAt(target); 
    }
}
