using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Scene 0, the main menu: the objects that the scene file would hold, and their wiring.</summary>
public static partial class Scenes
{
    static void BuildMenu()
    {
        GameObject camera = MenuUi.Go("MainCamera", null);
        camera.AddComponent<Camera>();
        camera.tag = "MainCamera";

        // Scripts (Game_Info and Admanager are created by OnDestroyManager, not here).
        UI_Controller ui = MenuUi.Go("UI_Controller", null).AddComponent<UI_Controller>();
        Scene_Manager sm = MenuUi.Go("Scene_Manager", null).AddComponent<Scene_Manager>();
        Data_Manager data = MenuUi.Go("Data_Manager", null).AddComponent<Data_Manager>();
        data.save_game_name = "menu";
        OnDestroyManager odm = MenuUi.Go("OnDestroyManager", null).AddComponent<OnDestroyManager>();
        MenuCommands commands = MenuUi.Go("MenuCommands", null).AddComponent<MenuCommands>();

        // Main menu canvas (Scene_Manager.player_camvs).
        GameObject menu = MenuUi.Go("MenuCanvas", null);
        Canvas menuCanvas = menu.AddComponent<Canvas>();

        GameObject start = MenuUi.Panel("StartPanel", menu, "Ant Colony - main menu");
        MenuUi.Button("PlayButton", start, "Play", ui.show_game_save_panel);
        MenuUi.Button("SettingsButton", start, "Settings", ui.show_settings_panel);
        MenuUi.Button("AboutButton", start, "About", ui.show_about_panel);
        MenuUi.Button("ShopButton", start, "Unlock species", ui.show_buy_panel);
        MenuUi.Button("QuitButton", start, "Quit", ui.Quit);

        GameObject saves = MenuUi.Panel("SavesPanel", menu, "Saved colonies");
        GameObject content = MenuUi.Go("SavesContent", saves);
        GameObject template = MenuUi.Button("SaveButton", content, "save name", null);
        template.AddComponent<Select_Save>().ui = ui;
        Text selected = MenuUi.Text("SelectedGameText", saves, "No colony selected");
        Text saveName = MenuUi.Text("SaveNameText", saves, "");
        Button play = MenuUi.Button("PlaySaveButton", saves, "Play colony", sm.load_new_scene).GetComponent<Button>();
        play.interactable = false;
        MenuUi.Button("DeleteSaveButton", saves, "Delete colony", ui.delete_selected_save_game);
        MenuUi.Button("NewColonyButton", saves, "New colony", ui.show_new_game);
        MenuUi.Button("SavesBackButton", saves, "Back", ui.show_start_panel);

        GameObject newGame = MenuUi.Panel("NewGamePanel", menu, "New colony: type a name, pick mode and size");
        Text nameInput = MenuUi.Text("NameInput", newGame, "");
        Dropdown mode = MenuUi.Dropdown("ModeDropdown", newGame, "Normal", "Sandbox");
        mode.onValueChanged.AddListener(v => ui.changeMode(mode));
        Dropdown size = MenuUi.Dropdown("SizeDropdown", newGame, "Small", "Medium", "Large", "Huge");
        size.onValueChanged.AddListener(v => ui.changeMode2(size));
        MenuUi.Button("NewGameButton", newGame, "Start colony", ui.start_saved_game);
        MenuUi.Button("NewGameBackButton", newGame, "Back", ui.show_start_panel);

        GameObject settings = MenuUi.Panel("SettingsPanel", menu, "Settings");
        MenuUi.Button("SettingsBackButton", settings, "Back", ui.show_start_panel);
        MenuUi.Button("ExitButton", settings, "Exit game", commands.QuitGame);

        GameObject about = MenuUi.Panel("AboutPanel", menu, "About: an ant colony simulation");
        GameObject link = MenuUi.Button("WebsiteLink", about, "", null);
        OnlineLink online = link.AddComponent<OnlineLink>();
        online.url = "https://example.com/antcolony";
        link.GetComponent<Button>().onClick.AddListener(online.clicked_btn);
        MenuUi.Button("AboutBackButton", about, "Back", ui.show_about_panel);

        // Species selector canvas (Scene_Manager.selector_canvas), hidden by Scene_Manager.Start.
        GameObject sel = MenuUi.Go("SelectorCanvas", null);
        Canvas selCanvas = sel.AddComponent<Canvas>();
        MenuUi.Text("SelectorTitle", sel, "Choose your species");
        Ant_Selector selector = MenuUi.Go("AntSelector", sel).AddComponent<Ant_Selector>();
        selector.txt_ant_name = MenuUi.Text("AntNameText", sel, "");
        for (int i = 0; i < Species.Length; i++)
        {
            selector.ant_list.Add(MenuUi.Go("SpeciesModel" + i, selector.gameObject));
            selector.ant_list_name.Add(Species[i]);
        }
        MenuUi.Button("PrevAntButton", sel, "<", selector.prev);
        MenuUi.Button("NextAntButton", sel, ">", selector.next);
        MenuUi.Button("GoButton", sel, "Go", sm.load_secene_final);
        MenuUi.Button("BackButton", sel, "Back", sm.back);

        // Dialogs over both canvases.
        GameObject popups = MenuUi.Go("PopupCanvas", null);
        popups.AddComponent<Canvas>();
        GameObject ad = MenuUi.Panel("AdPopup", popups, "Allow personalised ads?");
        MenuUi.Button("AdYesButton", ad, "Yes", odm.yesad);
        MenuUi.Button("AdNoButton", ad, "No", odm.noad);
        GameObject buy = MenuUi.Panel("BuyPanel", popups, "This species is part of the full game");
        MenuUi.Buyer("BuyButton", buy, "Buy full game", "https://example.com/antcolony/buy");
        MenuUi.Button("BuyCloseButton", buy, "Close", ui.show_buy_panel);
        GameObject buy2 = MenuUi.Panel("BuyPanel2", popups, "Sandbox mode is part of the full game");
        MenuUi.Buyer("BuyPremiumButton", buy2, "Buy full game", "https://example.com/antcolony/buy");
        MenuUi.Button("BuyPanel2CloseButton", buy2, "Close", ui.show_buy_panel2);
        GameObject infoBox = MenuUi.Panel("InfoBox", popups, "Please type a name for your colony");
        MenuUi.Button("InfoBoxOkButton", infoBox, "OK", () => infoBox.SetActive(false));
        GameObject load = MenuUi.Panel("LoadScreen", popups, "Loading...");

        ui.data = data; ui.scene_manager = sm;
        ui.save_games_panel = saves; ui.new_game_panel = newGame; ui.start_panel = start;
        ui.buy_panel = buy; ui.buy_panel2 = buy2; ui.stettings_panel = settings; ui.load_panel = saves;
        ui.about_panel = about; ui.info_box = infoBox;
        ui.saves_content = content; ui.saves_btn = template; ui.start_game = play;
        ui.txt_save_name = saveName; ui.new_game_input = nameInput; ui.txt_selected_game = selected;

        sm.Load_Screen = load; sm.selector_canvas = selCanvas; sm.player_camvs = menuCanvas;
        sm.selector = selector; sm.data = data; sm.ui = ui;

        odm.Adpopup = ad; odm.scene_manager = sm; odm.ui_comtroler = ui;
    }
}

file static class MenuUi
{
    public static GameObject Go(string name, GameObject parent)
    {
        GameObject go = new GameObject();
        go.name = name;
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    public static Text Text(string name, GameObject parent, string text)
    {
        Text t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A panel with its title as a Text child named panel + "Title".</summary>
    public static GameObject Panel(string name, GameObject parent, string title)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<Image>();
        Text(name + "Title", go, title);
        return go;
    }

    /// <summary>A button (Image + Button) whose child 0 is a Text named "Label".</summary>
    public static GameObject Button(string name, GameObject parent, string label, UnityAction onClick)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        Text("Label", go, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return go;
    }

    public static void Buyer(string name, GameObject parent, string label, string url)
    {
        GameObject go = Button(name, parent, label, null);
        Buyer buyer = go.AddComponent<Buyer>();
        buyer.url = url;
        go.GetComponent<Button>().onClick.AddListener(buyer.clicked);
    }

    public static Dropdown Dropdown(string name, GameObject parent, params string[] options)
    {
        Dropdown d = Go(name, parent).AddComponent<Dropdown>();
        d.ClearOptions();
        d.AddOptions(new List<string>(options));
        return d;
    }
}
