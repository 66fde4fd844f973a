/*
 * Button handlers that act on the Ant_Brain of the player's focused object: toggle following, ask
 * it to feed the player, or start or stop a patrol.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ant_Panel : MonoBehaviour
{
    public GameObject intertact_panel;
    public Player_Brain player;
    public Text txt_follow;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void follow_me_button_clicked() {
        // Toggles on the ant's own flag; the label is then set to the action the next click will
        // take.
        if (!player.focused_object.GetComponent<Ant_Brain>().is_following_player)
        {
            player.focused_object.GetComponent<Ant_Brain>().is_called_to_follow_player(player.gameObject);
            txt_follow.text = "unfollow";
        }
        else
        {
            player.focused_object.GetComponent<Ant_Brain>().unfollow(player.gameObject);
            txt_follow.text = "follow";
        }
    }

    public void tophyllaxis_button_clicked()
    {
        // Flips the interaction panel's visibility, so it does not always close here.
        intertact_panel.SetActive(!intertact_panel.active);
        player.focused_object.GetComponent<Ant_Brain>().is_called_to_feed_player(player.gameObject);

        
    }

    public void partol_button_clicked(Slider slider) {
        // A retiered ant is stopped instead of patrolling; in both cases the player then closes
        // the interaction panel.
        if (player.focused_object.GetComponent<Ant_Brain>().state != (int) Ant_Brain.Life_Cycle.retiered)
        {
            float partol_radius = slider.value;
            player.focused_object.GetComponent<Ant_Brain>().call_for_partrol(partol_radius);
        }
        else
        {
            player.focused_object.GetComponent<Ant_Brain>().stop();
        }
        
        player.deactivate_InteractPanel();
    }
}
