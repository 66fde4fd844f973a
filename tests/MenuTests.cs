/*
 * Drives the start menu scene through its buttons, dropdowns and save list. It checks which panels
 * show, the values stored in Game_Info for the game scene, save files on disk, and the ad and
 * OpenURL lines written to the log. Saves are faked by writing files into the temporary data
 * folder before StartMenu, which is when the menu lists them. Some tests reset the host partway
 * through to check what holds across a second start or a return to the menu.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu's jobs, played through the example's scene 0.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Alpha with header "1;0" becomes Alpha_savegame.dat holding "1;0" and a newline; PlaySave
    /// shows that the header's first field picks the scene loaded.
    /// </summary>
    void WriteSave(string name, string header) { File.WriteAllText(Path.Combine(Host.DataPath, name + "_savegame.dat"), header + "\n"); }

    /// <summary>
    /// Only instantiated copies are matched, so the hidden template named SaveButton is never
    /// counted.
    /// </summary>
    static GameObject[] SaveButtons() =>
        Obj("SavesContent").GetComponentsInChildren<Transform>().Select(t => t.gameObject).Where(g => g.name == "SaveButton(Clone)").ToArray();

    /// <summary>
    /// A button's label is the text on its first child, which holds the save's name.
    /// </summary>
    static string Label(GameObject button) => button.transform.GetChild(0).GetComponent<Text>().text;

    static void ClickSave(string label)
    {
        // Single throws when no button or more than one carries the label, so duplicate names fail
        // the test.
        Assert.True(Host.Click(SaveButtons().Single(b => Label(b) == label).GetComponent<Button>()));
        Host.Frame();
    }

    static bool Shown(string panel) => Obj(panel).activeInHierarchy;
    static Game_Info Info() => Get<Game_Info>("Game_Info");
    static int Scene() => SceneManager.GetActiveScene().buildIndex;

    void TypeNewGame(string name, int mode, int size)
    {
        Get<Text>("NameInput").text = name;
        Get<Dropdown>("ModeDropdown").value = mode;
        Get<Dropdown>("SizeDropdown").value = size;
        Click("NewGameButton");
    }

    [Fact]
    public void SaveList_ShowsEachSaveByName_InFileOrder()
    {
        WriteSave("Alpha", "1;0"); WriteSave("Beta", "1;0");
        StartMenu();
        // The expected order comes from DirectoryInfo.GetFiles itself rather than from sorting, so
        // the list must match the file system's order.
        string[] files = new DirectoryInfo(data_path).GetFiles("*savegame.dat").Select(f => f.Name.Replace("_savegame.dat", "")).ToArray();
        Assert.Equal(files, SaveButtons().Select(Label).ToArray());
        Assert.True(Shown("SavesPanel"));
        Assert.False(Shown("NewGamePanel"));
        Assert.False(Shown("SaveButton"));
        NoErrors();
    }

    [Fact]
    public void SelectColoursAndShowsSave_DeleteRemovesItsFile()
    {
        WriteSave("Alpha", "1;0"); WriteSave("Beta", "1;0");
        StartMenu();
        // Play stays disabled until a save is picked.
        Assert.False(Get<Button>("PlaySaveButton").interactable);
        ClickSave("Beta");
        // Only the latest pick is green: choosing Alpha after Beta turns Beta back to white.
        ClickSave("Alpha");
        Color Colour(string label) => SaveButtons().Single(b => Label(b) == label).GetComponent<Image>().color;
        Assert.Equal(Color.green, Colour("Alpha"));
        Assert.Equal(Color.white, Colour("Beta"));
        Assert.Equal("Alpha", Get<Text>("SaveNameText").text);
        Assert.Equal("Play Alpha", Get<Text>("SelectedGameText").text);
        Assert.True(Get<Button>("PlaySaveButton").interactable);

        // Deleting removes the selected file, rebuilds the list and disables Play again, since
        // nothing is selected any more.
        Click("DeleteSaveButton");
        Assert.False(File.Exists(Path.Combine(data_path, "Alpha_savegame.dat")));
        Assert.Equal(new[] { "Beta" }, SaveButtons().Select(Label).ToArray());
        Assert.False(Get<Button>("PlaySaveButton").interactable);
        NoErrors();
    }

    [Fact]
    public void NewGame_StoresNameModeSize_AndOpensSelector()
    {
        StartMenu();
        Assert.True(Shown("NewGamePanel"));   // no saves: the new-game panel instead of the list
        Assert.False(Shown("SavesPanel"));
        TypeNewGame("Colony1", 0, 2);
        // The path joins persistentDataPath, a slash, the typed name and the fixed suffix.
        Assert.Equal(Application.persistentDataPath + "/Colony1_savegame.dat", Info().save_path);
        Assert.True(Info().new_game);
        Assert.Equal(0, Info().mode);
        Assert.Equal(2, Info().size);
        Assert.True(Get<Canvas>("SelectorCanvas").enabled);
        Assert.False(Get<Canvas>("MenuCanvas").enabled);
        // Entering the selector logs the interstitial ad.
        Assert.Contains("Ad: interstitial shown", log);
        NoErrors();
    }

    [Fact]
    public void Species_NextShowsName_BackReturns_GoLoadsScene1()
    {
        StartMenu();
        TypeNewGame("Colony1", 0, 0);
        Assert.Equal("Black garden ant", Get<Text>("AntNameText").text);
        Click("NextAntButton");
        Assert.Equal("Red wood ant", Get<Text>("AntNameText").text);
        Click("PrevAntButton");
        Click("BackButton");
        Assert.False(Get<Canvas>("SelectorCanvas").enabled);
        Assert.True(Get<Canvas>("MenuCanvas").enabled);

        // The name typed earlier is still in the input, so a second NewGame click passes straight
        // to the selector and Go loads scene 1.
        Click("NewGameButton");
        Click("GoButton");
        Host.Frame();
        Assert.Equal(1, Scene());
    }

    [Fact]
    public void PlaySave_LoadsSceneFromHeader_AfterRewardedVideo()
    {
        // Header 2 rather than 1: read_ant_species falls back to 1, so only another index shows the header is read.
        WriteSave("Colony1", "2;0");
        StartMenu();
        ClickSave("Colony1");
        Assert.False(Info().new_game);
        NoErrors();
        // A picked save leaves new_game false; Play logs the rewarded video and loads the scene
        // named by the header's 2.
        Click("PlaySaveButton");
        Host.Frame();
        Assert.Equal(2, Scene());
        Assert.Contains("Ad: rewarded video shown", log);
    }

    [Fact]
    public void Panels_ToggleAsHandlersSay_LinksOpenTheirUrl()
    {
        WriteSave("Colony1", "1;0");
        StartMenu();
        Assert.False(Shown("SettingsPanel") || Shown("AboutPanel") || Shown("BuyPanel") || Shown("BuyPanel2") || Shown("InfoBox"));
        Click("SettingsButton");
        Assert.True(Shown("SettingsPanel")); Assert.False(Shown("StartPanel"));
        Click("SettingsBackButton");
        Assert.False(Shown("SettingsPanel")); Assert.True(Shown("StartPanel"));
        Click("PlayButton");
        Assert.False(Shown("StartPanel")); Assert.True(Shown("SavesPanel"));
        Click("SavesBackButton");

        Click("AboutButton");
        Assert.True(Shown("AboutPanel")); Assert.False(Shown("StartPanel"));
        // The link's label is the very address it opens, as the logged OpenURL line confirms.
        Assert.Equal("https://example.com/antcolony", Label(Obj("WebsiteLink")));
        Click("WebsiteLink");
        Assert.Equal("OpenURL https://example.com/antcolony", log.Last());
        Click("AboutBackButton");
        Assert.False(Shown("AboutPanel")); Assert.True(Shown("StartPanel"));

        Click("ShopButton");
        Assert.True(Shown("BuyPanel"));
        Click("BuyButton");
        Assert.Equal("OpenURL https://example.com/antcolony/buy", log.Last());
        Click("BuyCloseButton");
        Assert.False(Shown("BuyPanel"));
        NoErrors();
    }

    [Theory]
    [InlineData("QuitButton")]
    [InlineData("SettingsButton", "ExitButton")]
    public void QuitAndExit_EndTheRun(params string[] clicks)
    {
        StartMenu();
        // Before each click the test checks that quit is not yet set, so only the final click ends
        // the run.
        foreach (string c in clicks) { Assert.False(Host.Quit); Click(c); }
        Assert.True(Host.Quit);
    }

    [Theory]
    [InlineData("AdYesButton")]
    [InlineData("AdNoButton")]
    public void ConsentAskedOnFirstStartOnly(string answer)
    {
        // The scene is loaded directly instead of through StartMenu, which would answer the popup
        // itself.
        Host.LoadScene(0);
        Host.Frame();
        Assert.True(Shown("AdPopup"));
        Click(answer);
        Assert.False(Shown("AdPopup"));

        // After the reset the same data folder is reused, and the popup stays hidden whichever
        // answer was given.
        Host.Reset();
        Host.DataPath = data_path;
        Scenes.Register();
        Host.LoadScene(0);
        Host.Frame();
        Assert.False(Shown("AdPopup"));
        NoErrors();
    }

    [Fact]
    public void GameInfoAndAdmanager_OnceEach_SurviveLoad_ReusedOnReturn()
    {
        StartMenu();
        Game_Info info = Info();
        AdManager ads = Get<AdManager>("Admanager");
        Get<Text>("NameInput").text = "Colony1";
        Click("NewGameButton");
        Click("GoButton");
        Host.Frame();
        Assert.Equal(1, Scene());
        // After loading scene 1 there is still one Game_Info and one Admanager, and they are the
        // very objects from the menu.
        Assert.Single(Host.SceneObjects(), g => g.name == "Game_Info");
        Assert.Single(Host.SceneObjects(), g => g.name == "Admanager");
        Assert.Same(info, Info());
        Assert.Same(ads, Get<AdManager>("Admanager"));
        Assert.Equal("Colony1", Path.GetFileName(info.save_path).Replace("_savegame.dat", ""));

        // Uses the scene's Colony_Manager if there is one, and otherwise creates one to call
        // got_to_start_scene.
        Colony_Manager cm = Host.SceneObjects().Select(g => g.GetComponent<Colony_Manager>()).FirstOrDefault(c => c != null)
            ?? new GameObject("Colony_Manager").AddComponent<Colony_Manager>();
        cm.got_to_start_scene();
        // Two frames let the switch back to scene 0 finish before the asserts.
        Host.Frame();
        Host.Frame();
        Assert.Equal(0, Scene());
        Assert.Single(Host.SceneObjects(), g => g.name == "Game_Info");
        Assert.Single(Host.SceneObjects(), g => g.name == "Admanager");
        Assert.NotSame(info, Info());      // destroyed by got_to_start_scene, made anew
        // The new menu's UI_Controller points at the new Game_Info, and the Scene_Manager at the
        // surviving Admanager.
        Assert.Same(Info(), Get<UI_Controller>("UI_Controller").info);
        Assert.Same(ads, Get<AdManager>("Admanager"));
        Assert.Same(ads, Get<Scene_Manager>("Scene_Manager").admanager);
        Assert.False(Shown("AdPopup"));
    }

    [Fact]
    public void EmptyName_ShowsInfoBox_AndStartsNothing()
    {
        StartMenu();
        Click("NewGameButton");
        Assert.True(Shown("InfoBox"));
        // A null save_path shows that no game was set up.
        Assert.Null(Info().save_path);
        Assert.False(Get<Canvas>("SelectorCanvas").enabled);
        Click("InfoBoxOkButton");
        Assert.False(Shown("InfoBox"));
        NoErrors();
    }

    [Fact]
    public void UnpaidPlayer_OtherMode_OpensBuyPanel2_ModeZeroStillStarts()
    {
        StartMenu();
        Assert.False(Get<Scene_Manager>("Scene_Manager").is_premium);
        // Without premium, mode 1 opens BuyPanel2 and starts nothing; switching to mode 0 proceeds
        // and keeps size 1.
        TypeNewGame("Colony1", 1, 1);
        Assert.True(Shown("BuyPanel2"));
        Assert.Null(Info().save_path);
        Assert.False(Get<Canvas>("SelectorCanvas").enabled);
        Get<Dropdown>("ModeDropdown").value = 0;
        Click("NewGameButton");
        Assert.False(Shown("BuyPanel2"));
        Assert.True(Get<Canvas>("SelectorCanvas").enabled);
        Assert.Equal(1, Info().size);
    }

    [Fact]
    public void Species_WrapsBothWays_OtherSpeciesOpensBuyPanel()
    {
        StartMenu();
        TypeNewGame("Colony1", 0, 0);
        int last = Scenes.Species.Length - 1;
        // Prev from the first species wraps to the last, and only that species' model stays
        // active; Next wraps back to index 0.
        Click("PrevAntButton");
        Assert.Equal(Scenes.Species[last], Get<Text>("AntNameText").text);
        Assert.Equal(new[] { "SpeciesModel" + last }, Obj("AntSelector").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Click("NextAntButton");
        Assert.Equal(Scenes.Species[0], Get<Text>("AntNameText").text);
        // The next species cannot be played unpaid: Go opens BuyPanel and the menu stays in scene
        // 0.
        Click("NextAntButton");
        Click("GoButton");
        Host.Frame();
        Assert.True(Shown("BuyPanel"));
        Assert.Equal(0, Scene());
        NoErrors();
    }

    [Fact]
    public void Buyer_WithoutUrl_OpensNothing()
    {
        StartMenu();
        Click("ShopButton");
        // With an empty url the buy button logs no OpenURL line.
        Get<Buyer>("BuyButton").url = "";
        Click("BuyButton");
        Assert.DoesNotContain(log, l => l.StartsWith("OpenURL"));
    }
}
