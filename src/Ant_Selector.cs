using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exactly one ant from ant_list is active at a time; ant_list_name must be index-aligned with
/// ant_list and at least as long.
/// </summary>
public class Ant_Selector : MonoBehaviour
{
    public List<GameObject> ant_list = new List<GameObject>();
    public List<string> ant_list_name = new List<string>();
    public int current_index;
    public Text txt_ant_name;
    // Start is called before the first frame update
    void Start()
    {

        foreach (GameObject ant in ant_list)
        {
            ant.SetActive(false);
        }
        // Throws on an empty ant_list. Shows the ant that the label names, at current_index.
        ant_list[current_index].SetActive(true);
        txt_ant_name.text = ant_list_name[current_index];
    }

    public void next()
    {
        ant_list[current_index].SetActive(false);
        // Wraps past the last ant back to 0, e.g. with 3 ants index 2 goes to 0.
        if (current_index + 1 > ant_list.Count - 1)
        {
            current_index = 0;
        }
        else {
            current_index += 1;
        }
        ant_list[current_index].SetActive(true);
        txt_ant_name.text = ant_list_name[current_index];
    }

    public void prev()
    {
        ant_list[current_index].SetActive(false);
        // Wraps below 0 to the last ant, e.g. with 3 ants index 0 goes to 2.
        if (current_index - 1 < 0)
        {
            current_index = ant_list.Count - 1;
        }
        else
        {
            current_index -= 1;
        }
        ant_list[current_index].SetActive(true);
        txt_ant_name.text = ant_list_name[current_index];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
