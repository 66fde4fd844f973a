using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Grabable_Object : MonoBehaviour
{
    //The kind of the Grabable Object => 0 Char, 1 Food, 2 Protein, 
    public bool is_reservated;
    /// <summary>
    /// kind is an int while is_food separately flags food.
    /// </summary>
    public int kind;
    public bool is_food;
    public float mandibeloffset;
    public Image icon;
    public float enegy_amount;
    public float protein_amout;
    /// <summary>
    /// Only objects left at "default" show an energy line in Grabbable_Panel.
    /// </summary>
    public string type = "default";
    public string piece_name = "";
    Rigidbody body;

    bool is_static;


    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// After four seconds the body is frozen: kinematic and without gravity.
    /// </summary>
    IEnumerator get_static_rigidboy(){
        yield return new WaitForSeconds(4f);
        is_static = false;
        body.isKinematic = true;
        body.useGravity = false;
    }
}
