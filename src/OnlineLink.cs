using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its URL on the first child's Text and opens it in the browser when clicked.
/// </summary>
public class OnlineLink : MonoBehaviour
{   
    public string url;
    // Start is called before the first frame update
    void Start()
    {
       

        this.transform.GetChild(0).gameObject.GetComponent<Text>().text=url;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicked_btn(){

        Application.OpenURL(url);

    }
}
