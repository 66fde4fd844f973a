/*
 * Toggles the button's Image between its starting color and selcted_color on each click; Start
 * must run first, since it stores both the Image and that starting color.
 */
using UnityEngine;
using UnityEngine.UI;

public class Color_Changer : MonoBehaviour
{
    Image btn_image;
    Color color_default;
    public Color selcted_color;
    // Start is called before the first frame update
    void Start()
    {
        btn_image = this.GetComponent<Image>();
        color_default = btn_image.color;
    }

    public void clicked()
    {
        if (btn_image.color == color_default)
        {
            btn_image.color = selcted_color;
            
        }
        else
        {
            btn_image.color = color_default;
        }
    }

}
