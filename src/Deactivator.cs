using UnityEngine;

public class Deactivator : MonoBehaviour
{
    public GameObject txt_info;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Toggles the info object and flips this button by 180 degrees so it points the other way.
    /// </summary>
    public void clicked()
    {
        if(!txt_info.active)
        {
        txt_info.SetActive(true);
        }
        else
        {
        txt_info.SetActive(false);
            
        }

        this.transform.Rotate(0, 0, 180);
    }
}
