using UnityEngine;

public class Panel_activator : MonoBehaviour
{
    public GameObject panel;
    // Start is called before the first frame update
    void Start()
    {
        panel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicked(){

        // Opening the panel calls become_active, and closing it applies adjust_ant_ratio.
        if(panel.active==false){
            panel.GetComponent<Colony_Manager>().become_active();
            panel.SetActive(true);
        }
        else{
             panel.GetComponent<Colony_Manager>().adjust_ant_ratio();
            panel.SetActive(false);
        }

    }
}
