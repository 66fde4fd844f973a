/*
 * Runs the main menu. It switches panels, lists save files from the persistent data folder as
 * buttons, tracks the selected or new save path in Game_Info, and hands off to Scene_Manager to
 * start. Each save button sits at child index i + 1 under saves_content, because child 0 is the
 * template, and i also indexes the saves array. Game mode and size from dropdowns are copied into
 * Game_Info only when a new game starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.IO;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;

public class UI_Controller : MonoBehaviour {

	public Data_Manager data;
	public Scene_Manager scene_manager;
    public GameObject save_games_panel;
	public GameObject new_game_panel;

    public GameObject start_panel;
    public GameObject buy_panel;
	public GameObject stettings_panel;
	public GameObject load_panel;

    public GameObject saves_content;
    public GameObject about_panel;

    public GameObject saves_btn;

    public Game_Info info;

    public Button start_game;

    public Text txt_save_name;
    public Text new_game_input;

	// Colors stored for selecting
	private Color btn_color;

	// Filesystem
	[SerializeField]
	private FileInfo[] saves;

    public Text txt_selected_game;

    public GameObject info_box;

	public int current_mode;

	public int cuurent_size;

    public GameObject buy_panel2;
	// Use this for initialization
	void Start () {
		// Taken from the template before check_saves runs, so deselected buttons get back the
		// original color.
		btn_color = saves_btn.GetComponent<Image>().color;
		check_saves ();
		stettings_panel.SetActive(false);
		info_box.SetActive(false);
        about_panel.SetActive(false);
        buy_panel.SetActive(false);
        buy_panel2.SetActive(false);
    }

	public void show_game_save_panel(){
		start_panel.SetActive(false);
	}
	public void show_start_panel(){
		start_panel.SetActive (true);
		stettings_panel.SetActive(false);
	}
	public void show_settings_panel(){
		start_panel.SetActive (false);
		stettings_panel.SetActive(true);
	}

    public void show_about_panel() {
        start_panel.SetActive(!start_panel.active);
        about_panel.SetActive(!about_panel.active);

    }

    public void show_buy_panel()
    {
        buy_panel.SetActive(!buy_panel.active);
    }
    public void show_buy_panel2()
    {
        buy_panel2.SetActive(!buy_panel2.active);
    }
    public void Quit(){
		Application.Quit ();
	}

	/// <summary>
	/// Rebuilds the list of save game buttons from the files in the persistent data folder.
	/// </summary>
	private void check_saves(){
		// The template is shown while cloning so the copies start active; it is hidden again at
		// the end.
		saves_btn.SetActive(true);
		saves = null;
		 
		// Starts at 1 to keep the template at child 0.
		for (int j = 1; j < saves_content.transform.childCount; j++) {
			Destroy(saves_content.transform.GetChild (j).gameObject);
		}

		DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
		// The shown name drops the "_savegame.dat" suffix, so "Hive_savegame.dat" is listed as
		// "Hive".
		saves = dir.GetFiles ("*savegame.dat");

        int i = 0;
		foreach (FileInfo f in saves) {
			GameObject item = Instantiate (saves_btn);
			item.transform.parent = saves_content.transform;
			item.GetComponent<Select_Save>().ui= this;
			item.GetComponent<Select_Save>().i= i;
			item.GetComponent<Button>().transform.localScale = new Vector3 (1, 1, 1);
			string file_name = f.Name;
			item.gameObject.transform.GetChild (0).GetComponent<Text> ().text = file_name.Replace("_savegame.dat","");
			i++;
		}
		// With no save files, the new-game panel opens instead of the list.
		if (i == 0) {
			new_game_panel.SetActive (true);
            save_games_panel.SetActive(false);
		}
		else
		{
			save_games_panel.SetActive (true);
			new_game_panel.SetActive (false);
		}
        saves_btn.SetActive(false);
    }

	public void show_new_game(){
		new_game_panel.SetActive (true);
		save_games_panel.SetActive(false);
	}
	public void delete_selected_save_game(){

		File.Delete (info.save_path);
		// The deleted save can no longer be played, until another one is selected.
		start_game.interactable = false;
		// Rebuilds the list so the deleted file's button disappears.
		check_saves ();
	}

	public void set_save_path(int i){

		info.save_path = Application.persistentDataPath + "/" + saves [i].Name;
		start_game.interactable = true;
		string file_name = saves [i].Name;
		txt_save_name.text = file_name.Replace("_savegame.dat","");
		txt_selected_game.text = "Play " + file_name.Replace("_savegame.dat","");
		info.new_game = false;

		// The match is j == i + 1 because of the template at child 0. For example, i = 2 colors
		// child 3 green and resets the others.
		for (int j = 1; j < saves_content.transform.childCount; j++) {
			if (j == i + 1) {
				Debug.Log (saves_content.transform.childCount + " " + i);
				saves_content.transform.GetChild (j).GetComponent<Image> ().color = Color.green;
			} else {
				saves_content.transform.GetChild (j).GetComponent<Image> ().color = btn_color;
			}
		}
	}

	public void new_game_path(){
		// An empty name leaves the previous save_path in place but still marks a new game.
		if (new_game_input.text.Length > 0) {
			info.save_path = Application.persistentDataPath + "/" + new_game_input.text + "_savegame.dat";
		}
		info.new_game = true;
	}

	public void check_string(string name){
	}

	public void changeMode( Dropdown dropdown )
	{
		current_mode = dropdown.value;
	}

	public void changeMode2( Dropdown dropdown )
	{
		cuurent_size = dropdown.value;
	}
    public void start_saved_game()
    {
		// A name is required, or the info box is shown. Non-premium players may only start mode 0;
		// other modes open buy_panel2. Premium players first reach the else branch, which shows
		// the panel, and then the second block starts the game and hides it again.
		if (new_game_input.text.Length > 0) {
			if (scene_manager.is_premium == false && current_mode == 0) {
				info.save_path = Application.persistentDataPath + "/" + new_game_input.text + "_savegame.dat";
				info.new_game = true;
				info.size = cuurent_size;
				info.mode = current_mode;
				scene_manager.load_new_scene ();
                buy_panel2.SetActive(false);
            } else {
                buy_panel2.SetActive(true);
            }

            if (scene_manager.is_premium == true)
            {
           
                 info.save_path = Application.persistentDataPath + "/" + new_game_input.text + "_savegame.dat";
                info.new_game = true;
                info.mode = current_mode;
                info.size = cuurent_size;
                scene_manager.load_new_scene();


                      buy_panel2.SetActive(false);
              }
        }
        else {
			info_box.SetActive(true);
		}
    }

    // Update is called once per frame
    void Update () {
		
	}
}
