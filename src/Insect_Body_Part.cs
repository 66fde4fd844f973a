using UnityEngine;

public class Insect_Body_Part : MonoBehaviour
{
    /// <summary>
    /// Reference from this body part to the insect's main body object.
    /// </summary>
    public GameObject insect_main_body;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
