/*
 * Moves from the menu into a game scene. Loading a save reads the scene index from the save file;
 * a new game instead shows the species selector, and load_secene_final loads the chosen entry.
 * Non-premium players get an ad before loading, and back returns from the selector to the player
 * canvas.
 */
using UnityEngine;

public class Scene_Manager : MonoBehaviour {

    public GameObject Load_Screen;
	public Canvas selector_canvas;
    public Canvas player_camvs;
    public Ant_Selector selector;
    public Game_Info info;
    public Data_Manager data;
    public bool is_premium;
    public bool ads = true;

    public AdManager admanager;

    public UI_Controller ui;

    // Use this for initialization
    void Start () {

        Load_Screen.SetActive (false);
        selector_canvas.enabled = false;

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void load_new_scene()
    {
        if (info.new_game == false)
        {
            // The scene to load comes from the save file at info.save_path.
            int level = data.read_ant_species(info.save_path);
            Load_Screen.SetActive(true);
            selector_canvas.enabled = false;
            player_camvs.enabled = false;

            if (admanager != null)
            {
                if (!is_premium)
                {
                    admanager.showRewardedVideo();
                      
                }
            }

            Application.LoadLevel(level);
        }
        else {


            // A new game does not load yet: it shows an interstitial ad and opens the selector
            // canvas.
            if (admanager != null)
            {
                if (!is_premium)
                {
                    admanager.showIntersitialAd();

                }
            }
            

            selector_canvas.enabled = true;
            player_camvs.enabled = false;

        }
    }

    public void back()
    {
        selector_canvas.enabled = false;
        player_camvs.enabled = true;

    }

    public void load_secene_final()
    {
        // While ads is true, any selection other than 0 opens the buy panel instead of loading.
        // Scene index is selection + 1, so selection 0 loads scene 1.
        if (ads == true && selector.current_index != 0)
        {
            ui.show_buy_panel();
           
        }
        else
        {
            if (admanager != null)
            {
                if (!is_premium)
                {
                    admanager.showRewardedVideo();

                }
            }
            int level = selector.current_index + 1;
            selector_canvas.enabled = false;
            Load_Screen.SetActive(true);
            player_camvs.enabled = false;
            Application.LoadLevel(level);
        }
    }
}
