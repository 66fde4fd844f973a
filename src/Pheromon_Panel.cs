/*
 * Lets UI dropdowns configure a Player_Brain's pheromon settings: the lifetime dropdown picks one
 * of four preset durations, and the destination dropdown sets the player's destination index.
 * Adding a destination stores the player's current position in dest_list and rebuilds the
 * destination options.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pheromon_Panel : MonoBehaviour
{
    /// <summary>
    /// Indexed by the lifetime dropdown's value, so value 2 gives 120 seconds.
    /// </summary>
    List<float> life_time = new List<float>();
    List<string> phero_menu_list = new List<string>();
    public Player_Brain player;

    public Dropdown lifetime_menue;

    public Dropdown phero_destination_menue;

    private void Start()
    {
        life_time.Add(30f);
        life_time.Add(60f);
        life_time.Add(120f);
        life_time.Add(1000f);
    }

    //Use destinations as a list of cordinates for the pheromons to decide where to go
    public void update_list()
    {
        phero_menu_list = new List<string>();
        for (int i = 0; i < player.dest_list.Count; i++)
        {
            // Slot 0 of dest_list gets the no-waypoint label, so each option's position matches
            // its dest_list index.
            if (i == 0)
            {
                phero_menu_list.Add("No Waypoint as destination");
            }
            else
            {
                phero_menu_list.Add("Waypoint_" + i.ToString());
            }
        }

        phero_destination_menue.ClearOptions();
        phero_destination_menue.AddOptions(phero_menu_list);
    }

    public void set_pheromon_data()
    {
        // Lifetime dropdown value must stay within 0 to 3.
        player.pheromon_life_time = life_time[lifetime_menue.value];

        // The chosen option's position is used directly as the destination index.
        player.current_destination_index = phero_destination_menue.value;
        Debug.Log(phero_destination_menue.value);
    }

    public void add_destination()
    {
        player.dest_list.Add(player.transform.position);
        update_list();
    }
}
