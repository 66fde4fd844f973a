/*
 * Controls the in-game canvases: it switches between the player, nest and settings UIs, toggles
 * the buy panel and save dialog, and returns to scene 0 with or without saving. Start hides
 * everything but the player canvas, and the toggles read player_ui's state to decide which way to
 * switch.
 */
using UnityEngine;

public class UI_Manager : MonoBehaviour {
	public Canvas player_ui;
    public Canvas nest_ui;

    public Canvas settings_ui;
    public Camera_Manager camera_manager;

    public Data_Manager data;

    public GameObject buy_panel;

    public GameObject save_dialog;

	// Use this for initialization
	void Start () {
		nest_ui.enabled = false;

        settings_ui.enabled = false;

        save_dialog.SetActive(false);

        buy_panel.SetActive(false);

    }

    public void show_buy_panel()
    {
        buy_panel.SetActive(!buy_panel.active);

    }
    public void show_save_diag()
    {
        save_dialog.SetActive(!save_dialog.active);
    }

    public void save_no()
    {
        // Returns to scene 0 without saving.
        Application.LoadLevel(0);
    }

    public void save_yes()
    {
        // Saves under the fixed name "test" before returning to scene 0.
        data.save_game("test");
        Application.LoadLevel(0);
    }

    public void show_settings_ui()
    {
        // Reading player_ui's state lets one button both open and close the settings.
        if(player_ui.enabled == true)
        {
            player_ui.enabled = false;
            settings_ui.enabled = true;
        }
        else
        {
            player_ui.enabled = true;
            settings_ui.enabled = false;

        }
    }

    public void change_ui()
    {
        // Both branches call set_nest_camera, whichever canvas ends up shown.
        if (player_ui.enabled == true)
        {
            player_ui.enabled = false;
            nest_ui.enabled = true;
            camera_manager.set_nest_camera();
        }
        else
        {
            player_ui.enabled = true;
            nest_ui.enabled = false;
            camera_manager.set_nest_camera();
        }
    }
}
