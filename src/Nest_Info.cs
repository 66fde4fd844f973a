using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every chamber made by the loader; delete removes chambers from it.
/// </summary>
public class Nest_Info : MonoBehaviour
{
    public  List<GameObject> chmaber_list=new List<GameObject>();


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
