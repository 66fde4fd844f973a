/*
 * Fills an info panel for a grabbed object. It shows the icon sprite, plus food and growth for a
 * larva. Other objects show their piece name with energy when type is default, or the name alone
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
public class Grabbable_Panel : MonoBehaviour
{
    public Image img;
    public Text txt;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void show_object_info(Grabable_Object grabbale_obj)
    {
        img.sprite = grabbale_obj.icon.sprite;
        
        if(grabbale_obj.gameObject.GetComponent<Larva_Brain>())
        {
            float growth = 0f;
            // A negative larva growth is shown as 0.
            if(grabbale_obj.GetComponent<Larva_Brain>().growth >= 0f)
            {   
                growth = grabbale_obj.GetComponent<Larva_Brain>().growth;
            }
            txt.text = "Food: "+grabbale_obj.GetComponent<Larva_Brain>().food +"\n  Growth: "+growth;
        }
        else
        {
            if(grabbale_obj.type=="default")
            {
                txt.text = grabbale_obj.piece_name +"\n"+"Energy: " +" "+ grabbale_obj.enegy_amount;
            }
            else
            {
                txt.text = grabbale_obj.piece_name;
            }
            
        }
        
        
    }
}
