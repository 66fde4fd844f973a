/*
 * Builds the main menu in code: it creates each scene object, adds its UI controls and hooks
 * buttons and dropdowns to methods of UI_Controller, Scene_Manager, OnDestroyManager,
 * MenuCommands, Ant_Selector, Buyer and OnlineLink. Three root canvases hold the menu panels, the
 * species selector and the popups. Once every control exists, the closing assignments hand the
 * panels, texts and buttons to UI_Controller, Scene_Manager and OnDestroyManager. Scenes.Register
 * makes this build index 0. Each script's Start runs only in the first Engine.Frame after loading,
 * so that wiring is in place before any Start reads it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 0, the main menu: the objects that the scene file would hold, and their wiring.</summary>
public static partial class Scenes
{
    static void BuildMenu()
    {
        // Tagged so that code looking up the main camera by its tag finds this object.
        GameObject camera = G.Go("MainCamera", null);
        camera.AddComponent<Camera>();
        camera.tag = "MainCamera";

        // Scripts (Game_Info and Admanager are created by OnDestroyManager, not here).
        UI_Controller ui = G.Go("UI_Controller", null).AddComponent<UI_Controller>();
        Scene_Manager sm = G.Go("Scene_Manager", null).AddComponent<Scene_Manager>();
        Data_Manager data = G.Go("Data_Manager", null).AddComponent<Data_Manager>();
        // The menu's Data_Manager gets the save name "menu", set before the first frame's Start
        // calls.
        data.save_game_name = "menu";
        OnDestroyManager odm = G.Go("OnDestroyManager", null).AddComponent<OnDestroyManager>();
        MenuCommands commands = G.Go("MenuCommands", null).AddComponent<MenuCommands>();

        // Main menu canvas (Scene_Manager.player_camvs).
        GameObject menu = G.Go("MenuCanvas", null);
        Canvas menuCanvas = menu.AddComponent<Canvas>();

        // Every panel is made a child of MenuCanvas, so disabling that one Canvas hides all of
        // them, both to Program's Visible and to Host.Click.
        GameObject start = G.Panel("StartPanel", menu, "Ant Colony - main menu");
        G.Button("PlayButton", start, "Play", ui.show_game_save_panel);
        G.Button("SettingsButton", start, "Settings", ui.show_settings_panel);
        G.Button("AboutButton", start, "About", ui.show_about_panel);
        G.Button("ShopButton", start, "Unlock species", ui.show_buy_panel);
        G.Button("QuitButton", start, "Quit", ui.Quit);

        GameObject saves = G.Panel("SavesPanel", menu, "Saved colonies");
        GameObject content = G.Go("SavesContent", saves);
        // This list button gets no click listener from G.Button. Its Select_Save gets the ui
        // reference, and the button and its SavesContent parent are handed to ui as saves_btn and
        // saves_content.
        GameObject template = G.Button("SaveButton", content, "save name", null).gameObject;
        template.AddComponent<Select_Save>().ui = ui;
        Text selected = G.Text("SelectedGameText", saves, "No colony selected");
        Text saveName = G.Text("SaveNameText", saves, "");
        // Play colony starts non-interactable and is handed to ui as start_game. Until then,
        // Program's click command prints that it is not interactable, and Host.Click returns false
        // for it.
        Button play = G.Button("PlaySaveButton", saves, "Play colony", sm.load_new_scene);
        play.interactable = false;
        G.Button("DeleteSaveButton", saves, "Delete colony", ui.delete_selected_save_game);
        G.Button("NewColonyButton", saves, "New colony", ui.show_new_game);
        G.Button("SavesBackButton", saves, "Back", ui.show_start_panel);

        GameObject newGame = G.Panel("NewGamePanel", menu, "New colony: type a name, pick mode and size");
        // The colony name is held in a plain Text, so Program's type command writes straight into
        // its text.
        Text nameInput = G.Text("NameInput", newGame, "");
        Dropdown mode = G.Dropdown("ModeDropdown", newGame, "Normal", "Sandbox");
        // The listener ignores the new index v and passes the Dropdown itself to changeMode. The
        // size dropdown below does the same with changeMode2.
        mode.onValueChanged.AddListener(v => ui.changeMode(mode));
        Dropdown size = G.Dropdown("SizeDropdown", newGame, "Small", "Medium", "Large", "Huge");
        size.onValueChanged.AddListener(v => ui.changeMode2(size));
        G.Button("NewGameButton", newGame, "Start colony", ui.start_saved_game);
        G.Button("NewGameBackButton", newGame, "Back", ui.show_start_panel);

        GameObject settings = G.Panel("SettingsPanel", menu, "Settings");
        G.Button("SettingsBackButton", settings, "Back", ui.show_start_panel);
        G.Button("ExitButton", settings, "Exit game", commands.QuitGame);

        GameObject about = G.Panel("AboutPanel", menu, "About: an ant colony simulation");
        // G.Button gives the link no label and no callback. Its click goes to
        // OnlineLink.clicked_btn, and that listener is added only after the url is set.
        Button link = G.Button("WebsiteLink", about, "", null);
        OnlineLink online = link.gameObject.AddComponent<OnlineLink>();
        online.url = "https://example.com/antcolony";
        link.onClick.AddListener(online.clicked_btn);
        G.Button("AboutBackButton", about, "Back", ui.show_about_panel);

        // Species selector canvas (Scene_Manager.selector_canvas), hidden by Scene_Manager.Start.
        GameObject sel = G.Go("SelectorCanvas", null);
        Canvas selCanvas = sel.AddComponent<Canvas>();
        G.Text("SelectorTitle", sel, "Choose your species");
        // Ant_Selector sits on a child of SelectorCanvas, and the species models below are
        // parented to that child, so they sit under the selector canvas.
        Ant_Selector selector = G.Go("AntSelector", sel).AddComponent<Ant_Selector>();
        selector.txt_ant_name = G.Text("AntNameText", sel, "");
        // Each pass adds one model and one name together, so the two lists stay paired by
        // position. With three Species this makes SpeciesModel0 to SpeciesModel2, and per Scenes,
        // species i plays in build index i + 1.
        for (int i = 0; i < Species.Length; i++)
        {
            selector.ant_list.Add(G.Go("SpeciesModel" + i, selector.gameObject));
            selector.ant_list_name.Add(Species[i]);
        }
        G.Button("PrevAntButton", sel, "<", selector.prev);
        G.Button("NextAntButton", sel, ">", selector.next);
        // Go and Back call Scene_Manager, which receives this selector as sm.selector in the
        // wiring at the end.
        G.Button("GoButton", sel, "Go", sm.load_secene_final);
        G.Button("BackButton", sel, "Back", sm.back);

        // Dialogs over both canvases.
        void BuyButton(string name, GameObject parent, string label, string url)
        {
            // Each purchase button gets its own Buyer, and its url is set before the listener is
            // added, so a click calls that Buyer's clicked with the url already in place.
            Button b = G.Button(name, parent, label, null);
            Buyer buyer = b.gameObject.AddComponent<Buyer>();
            buyer.url = url;
            b.onClick.AddListener(buyer.clicked);
        }
        // The third root canvas holds the ad consent, purchase, info and loading panels; nothing
        // in this method disables it.
        GameObject popups = G.Go("PopupCanvas", null);
        popups.AddComponent<Canvas>();
        GameObject ad = G.Panel("AdPopup", popups, "Allow personalised ads?");
        // The consent answers go to OnDestroyManager, which receives this panel as Adpopup in the
        // wiring below.
        G.Button("AdYesButton", ad, "Yes", odm.yesad);
        G.Button("AdNoButton", ad, "No", odm.noad);
        GameObject buy = G.Panel("BuyPanel", popups, "This species is part of the full game");
        BuyButton("BuyButton", buy, "Buy full game", "https://example.com/antcolony/buy");
        G.Button("BuyCloseButton", buy, "Close", ui.show_buy_panel);
        GameObject buy2 = G.Panel("BuyPanel2", popups, "Sandbox mode is part of the full game");
        BuyButton("BuyPremiumButton", buy2, "Buy full game", "https://example.com/antcolony/buy");
        G.Button("BuyPanel2CloseButton", buy2, "Close", ui.show_buy_panel2);
        GameObject infoBox = G.Panel("InfoBox", popups, "Please type a name for your colony");
        // OK only hides the info box itself; the lambda captures the local infoBox.
        G.Button("InfoBoxOkButton", infoBox, "OK", () => infoBox.SetActive(false));
        // LoadScreen gets no buttons here; it is handed to Scene_Manager as Load_Screen.
        GameObject load = G.Panel("LoadScreen", popups, "Loading...");

        // Every reference assigned here is a component or object made earlier in this method; none
        // is looked up by name.
        ui.data = data; ui.scene_manager = sm;
        ui.save_games_panel = saves; ui.new_game_panel = newGame; ui.start_panel = start;
        // The saves panel is assigned twice, as save_games_panel and as load_panel, so both fields
        // refer to the same object.
        ui.buy_panel = buy; ui.buy_panel2 = buy2; ui.stettings_panel = settings; ui.load_panel = saves;
        ui.about_panel = about; ui.info_box = infoBox;
        ui.saves_content = content; ui.saves_btn = template; ui.start_game = play;
        ui.txt_save_name = saveName; ui.new_game_input = nameInput; ui.txt_selected_game = selected;

        // Scene_Manager gets the Canvas components rather than their objects. Program's Visible
        // and Host.Click treat a disabled Canvas as hiding everything under it.
        sm.Load_Screen = load; sm.selector_canvas = selCanvas; sm.player_camvs = menuCanvas;
        sm.selector = selector; sm.data = data; sm.ui = ui;

        odm.Adpopup = ad; odm.scene_manager = sm; odm.ui_comtroler = ui;
    }
}
