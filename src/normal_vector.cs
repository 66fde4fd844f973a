using UnityEngine;

public class normal_vector : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This logs the up vector every frame.
        Debug.Log(this.transform.up);
    }
}
