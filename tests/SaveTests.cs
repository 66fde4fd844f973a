/*
 * Plays the example's menus and scenes to check the save system, the graphics settings and two UI
 * toggles. Tests start a game, change the colony, save through the dialog, and read the save file
 * by line type, where each line's first field names the kind of object. They also play a save back
 * through the menu, either one just written or one written by hand with WriteSave, and compare the
 * restored objects with the parsed fields. The settings test restarts the host on the same data
 * path to check that choices in playerprefs.txt are read at the next start.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Saving, loading and the graphics settings, played through the example's scenes.</summary>
public class SaveTests : GameTest
{
    /// <summary>
    /// Saves are named by the colony name given at the start, so "Colony1" maps to
    /// Colony1_savegame.dat in the host's data directory.
    /// </summary>
    string SavePath(string name) => Path.Combine(Host.DataPath, name + "_savegame.dat");
    static int Scene() => SceneManager.GetActiveScene().buildIndex;
    static AntColony Colony() => Get<AntColony>("Colony");
    static Loader Loader() => Get<Loader>("Loader");
    static string P(Vector3 v) => v.x + ";" + v.y + ";" + v.z;   // as save_game writes a position
    /// <summary>
    /// The prefix includes the semicolon, so Lines(path, "a") skips "aq;" and "am;" lines and each
    /// type is counted apart.
    /// </summary>
    static string[] Lines(string path, string type) => File.ReadAllLines(path).Where(l => l.StartsWith(type + ";")).ToArray();
    /// <summary>
    /// The newest chamber is last in the list, which after GrowColony is the cave built from the
    /// template.
    /// </summary>
    static Chamber LastChamber() => Get<Nest_Info>("Colony").chmaber_list.Last().GetComponent<Chamber>();

    /// <summary>Selects the listed save in the menu and plays it, waiting past the load screen.</summary>
    static void PlaySave(string name)
    {
        // Single throws if no listed save, or more than one, carries this name, so duplicate
        // listings fail the test here.
        Button b = Obj("SavesContent").GetComponentsInChildren<Button>().Single(x => x.name == "SaveButton(Clone)" && x.transform.GetChild(0).GetComponent<Text>().text == name);
        Assert.True(Host.Click(b));
        Host.Frame();
        Click("PlaySaveButton");
        Host.Frame();
        // The 2.5 s wait takes the scene past the load screen; PlayingTheSave checks that
        // Load_Screen is inactive afterwards.
        Wait(2.5f);
    }

    /// <summary>
    /// Writes raw lines so a test can build a save that the game never wrote, such as a sandbox
    /// one.
    /// </summary>
    void WriteSave(string name, params string[] lines) => File.WriteAllLines(SavePath(name), lines);

    /// <summary>
    /// Scene 1's colony from the loader, with a forager killed, the player moved and tired, a larva, an egg,
    /// one piece of each food, a princess, a male and a cave built on the queen chamber's dock from its template.
    /// </summary>
    static void GrowColony()
    {
        Loader l = Loader();
        AntColony c = Colony();
        Object.Destroy(c.fouragier_ant[0].gameObject);
        Obj("player").transform.position = new Vector3(470, 120, 40);
        Get<Player_Brain>("player").enegy_level = 0.6f;
        // Food 0.8 and growth 0.3 go in here but are written as "l;...;0.3;0.8", growth first, and
        // the load test reads them back in that order.
        l.generate_larvas(1, new Vector3(501, 113, -8), 0.8f, 0.3f);
        l.generate_eggs(1, new Vector3(503, 113, -12));
        l.generate_apple(1, new Vector3(461, 113, -8));
        l.generate_berry(1, new Vector3(462, 113, -9));
        l.generate_protein(1, new Vector3(463, 113, -10));
        c.queen_ant.Add(Object.Instantiate(l.pregab_queen).GetComponent<Ant_Brain>());
        c.male_ant.Add(Object.Instantiate(l.prefab_male).GetComponent<Ant_Brain>());
        // Single requires exactly one Build_Initiator under the queen chamber, which is the dock
        // the cave is built on.
        Obj("Queen_Chamber").GetComponentsInChildren<Build_Initiator>().Single().start_build(Obj("Cave_Small"), Get<Nest_Info>("Colony"));
        // Gives the destroy, the spawns and the build half a second to take effect before anything
        // is saved or counted.
        Wait(0.5f);
    }

    [Fact]
    public void SaveYes_WritesTheColony_AndListsItInTheMenu()
    {
        StartNewGame("Colony1");
        GrowColony();
        AntColony c = Colony();
        Player_Brain player = Get<Player_Brain>("player");
        // Prefab eggs also carry the "egg" tag, so they are filtered out to reach the spawned egg.
        GameObject larva = c.larva.Single(), egg = GameObject.FindGameObjectsWithTag("egg").Single(e => !e.GetComponent<Egg>().is_prefab);
        Chamber cave = LastChamber();
        string expectPlayer = "p;" + P(player.transform.position) + ";" + player.enegy_level;
        string expectQueen = "q;" + P(c.ant_queen.transform.position) + ";1";
        string expectLarva = "l;" + P(larva.transform.position) + ";0.3;0.8";
        // Listed apple, protein, berry to match the order in which they are concatenated below,
        // whatever order the file uses.
        string[] expectFood = { "fa;" + P(c.apple_list[0].transform.position), "fp;" + P(c.protein_list[0].transform.position), "fb;" + P(c.berry_list[0].transform.position) };
        // The trailing six fields appear only for an inactive chamber; the sandbox test's active
        // cave line ends at True.
        string expectCave = "n;" + P(cave.transform.position) + ";Cave_Small;False;1;1;1;1;1;1";
        string expectEgg = "e;" + P(egg.transform.position);

        Click("Save_Button");
        Assert.True(Obj("Save_Dialog").activeSelf);
        Click("Save_Yes_Button");
        Host.Frame();

        string path = SavePath("Colony1");
        // The second field follows sandbox mode: the sandbox save below starts "1;1" and loads
        // with is_sandbox_mode 1.
        Assert.Equal("1;0", File.ReadLines(path).First());
        Assert.Equal(new[] { expectPlayer }, Lines(path, "p"));
        Assert.Equal(new[] { expectQueen }, Lines(path, "q"));
        // 4 plus 7 gives the 11 plain ants that the load test finds again beside the princess and
        // the male.
        Assert.Equal(4, Lines(path, "a").Count(l => l.EndsWith(";1")));
        Assert.Equal(7, Lines(path, "a").Count(l => l.EndsWith(";0")));   // the killed forager is left out
        Assert.Single(Lines(path, "aq"));
        Assert.Single(Lines(path, "am"), l => l.EndsWith(";0"));
        Assert.Equal(new[] { expectLarva }, Lines(path, "l"));
        Assert.Equal(expectFood, Lines(path, "fa").Concat(Lines(path, "fp")).Concat(Lines(path, "fb")));
        Assert.Equal(new[] { expectEgg }, Lines(path, "e"));
        Assert.Equal(new[] { expectCave }, Lines(path, "n"));   // the four starting chambers are not saved

        // Saving with Yes ends the game and returns to the menu scene.
        Assert.Equal(0, Scene());
        // Only the new save is listed, once.
        Assert.Equal(new[] { "Colony1" }, Obj("SavesContent").GetComponentsInChildren<Button>().Where(b => b.name == "SaveButton(Clone)")
            .Select(b => b.transform.GetChild(0).GetComponent<Text>().text));
        NoErrors();
    }

    [Fact]
    public void SaveNo_ReturnsWithoutSaving_CancelClosesTheDialog()
    {
        StartNewGame("Colony1");
        Click("Save_Button");
        // Cancel only closes the dialog and leaves scene 1 running.
        Click("Save_Cancel_Button");
        Assert.False(Obj("Save_Dialog").activeSelf);
        Assert.Equal(1, Scene());
        Click("Save_Button");
        // No ends the game without writing a file and shows the new-game panel.
        Click("Save_No_Button");
        Host.Frame();
        Assert.Equal(0, Scene());
        Assert.False(File.Exists(SavePath("Colony1")));
        Assert.True(Obj("NewGamePanel").activeSelf);
        NoErrors();
    }

    [Fact]
    public void PlayingTheSave_RestoresTheColony()
    {
        StartNewGame("Colony1");
        GrowColony();
        // A non-default rock scale lets the test see that rock scales are restored from the file,
        // not from the template.
        LastChamber().rock[1].transform.localScale = new Vector3(1, 1, 0.5f);
        Click("Save_Button");
        Click("Save_Yes_Button");
        Host.Frame();
        string path = SavePath("Colony1");
        // Fields 1 to 3 of the single line of that type; Single fails if the type is missing or
        // repeated.
        Vector3 Pos(string type) { string[] f = Lines(path, type).Single().Split(';'); return new Vector3(float.Parse(f[1]), float.Parse(f[2]), float.Parse(f[3])); }

        PlaySave("Colony1");
        Assert.Equal(1, Scene());
        Assert.False(Obj("Load_Screen").activeSelf);
        AntColony c = Colony();
        Player_Brain player = Get<Player_Brain>("player");
        Assert.Equal(Pos("p"), player.transform.position);
        Assert.Equal(0.6f, player.enegy_level, 2);
        // The queen is checked against the nest position rather than against her saved "q" fields.
        Assert.Equal(c.nest.position, c.ant_queen.transform.position);
        Assert.NotNull(c.ant_queen.GetComponent<Ant_Queen_Brain>());
        // 4 nest ants + 7 foragers + 1 princess + 1 male = 13, spread over both lists.
        Assert.Equal(13, c.nest_ant.Count + c.fouragier_ant.Count);   // 4 nest ants, 7 foragers, a princess, a male
        Assert.True(c.nest_ant.Count >= 4 && c.fouragier_ant.Count >= 7);

        Larva_Brain larva = c.larva.Single().GetComponent<Larva_Brain>();
        Assert.Equal(Pos("l"), larva.transform.position);
        Assert.Equal(0.3f, larva.growth, 3);
        Assert.Equal(0.8f, larva.food, 3);
        Assert.False(larva.is_prefab);
        Assert.Equal(Pos("fa"), c.apple_list.Single().transform.position);
        Assert.Equal(Pos("fb"), c.berry_list.Single().transform.position);
        Assert.Equal(Pos("fp"), c.protein_list.Single().transform.position);
        Assert.Equal(Pos("e"), GameObject.FindGameObjectsWithTag("egg").Single(e => !e.GetComponent<Egg>().is_prefab).transform.position);

        // The four starting chambers plus the restored cave.
        Assert.Equal(5, Get<Nest_Info>("Colony").chmaber_list.Count);
        Chamber cave = LastChamber();
        Assert.Equal("Cave_Small(Clone)", cave.name);
        Assert.Equal(Pos("n"), cave.transform.position);
        Assert.False(cave.is_active);
        Assert.Equal(2, cave.rock.Count(r => r != null));
        Assert.Equal(new Vector3(1, 1, 0.5f), cave.rock[1].transform.localScale);
        // A normal save leaves sandbox mode off and removes the creator panel, the opposite of the
        // next test.
        Assert.Equal(0, Get<Data_Manager>("Saver").is_sandbox_mode);
        Assert.Null(Host.Find("Creator_Panel"));
        NoErrors();
    }

    [Fact]
    public void SandboxSave_ComesBackInSandbox_AndSavesAgainAsSandbox()
    {
        // An active cave line carries only position, template and the True flag.
        WriteSave("Play", "1;1", "p;481;120;30;1", "q;481;113;-30;1", "n;481;113;-48;Cave_Large;True");
        StartMenu();
        PlaySave("Play");
        Assert.Equal(1, Get<Data_Manager>("Saver").is_sandbox_mode);
        Assert.NotNull(Host.Find("Creator_Panel"));   // only a normal game removes it
        Chamber cave = LastChamber();
        Assert.Equal("Cave_Large(Clone)", cave.name);
        Assert.True(cave.is_active);
        // An active chamber keeps none of its rocks.
        Assert.All(cave.rock, r => Assert.True(r == null));
        // The cave's first child position is added to the colony's chamber positions.
        Assert.Contains(cave.transform.GetChild(0).position, Colony().nest_chambers);

        Click("Save_Button");
        Click("Save_Yes_Button");
        // Saving from a sandbox game writes the sandbox flag again.
        Assert.Equal("1;1", File.ReadLines(SavePath("Play")).First());
        Assert.Equal(new[] { "n;481;113;-48;Cave_Large;True" }, Lines(SavePath("Play"), "n"));   // no rock fields when active
        NoErrors();
    }

    [Fact]
    public void EggFromSave_HatchesIntoALarvaLater()
    {
        WriteSave("Eggs", "1;0", "p;481;120;30;1", "q;481;113;-30;1", "e;503;113;-12");
        StartMenu();
        PlaySave("Eggs");
        Vector3 at = new Vector3(503, 113, -12);
        bool EggThere() => GameObject.FindGameObjectsWithTag("egg").Any(e => e.transform.position == at);
        bool LarvaThere() => Colony().larva.Any(l => l != null && l.transform.position == at);
        // 25 s is below the 30 s minimum, so the egg must still be there; 25 + 70 = 95 s passes
        // the 90 s maximum, so it must have hatched.
        Wait(25);   // hatching takes 30 to 90 s
        Assert.True(EggThere());
        Assert.False(LarvaThere());
        Wait(70);
        Assert.False(EggThere());
        Assert.True(LarvaThere());
        NoErrors();
    }

    /// <summary>
    /// Float values are compared exactly, so a preset has to set these values as given.
    /// </summary>
    static void AssertScene(float basemap, float billboard, float far, int quality)
    {
        Terrain t = Get<Terrain>("Terrain");
        Assert.Equal(basemap, t.basemapDistance);
        Assert.Equal(billboard, t.treeBillboardDistance);
        Assert.Equal(far, Get<Camera>("Camera_Follow").farClipPlane);
        Assert.Equal(far, Get<Camera>("Camera_Behind").farClipPlane);
        Assert.Equal(quality, QualitySettings.GetQualityLevel());
    }

    /// <summary>
    /// Slider values in a fixed order: density, render distance, view distance, shadow.
    /// </summary>
    static float[] Sliders() => new[] { "Density_Slider", "Render_Distance_Slider", "View_Distance_Slider", "Shadow_Slider" }.Select(n => Get<Slider>(n).value).ToArray();

    [Fact]
    public void Presets_MoveSliders_ApplySavesAndApplies_NextStartReadsThem()
    {
        StartNewGame("Colony1");
        AssertScene(0, 33, 50, 0);                            // first run: the low preset
        Assert.Equal(new float[] { 33, 0, 50, 0 }, Sliders());  // and the default slider values
        Click("Settings_Button");
        Click("Quality_Ultra_Button");
        Assert.Equal(new float[] { 100, 100, 200, 5 }, Sliders());
        // A preset button changes the sliders only; the scene changes only on Apply.
        AssertScene(0, 33, 50, 0);                            // presets move the sliders only
        Get<Slider>("View_Distance_Slider").value = 150;
        Click("Apply_Settings_Button");
        AssertScene(100, 100, 150, 5);
        Assert.True(File.Exists(Path.Combine(data_path, "playerprefs.txt")));

        // Resets the host and restores the same data path, so the next start reads the
        // playerprefs.txt written above.
        Host.Reset();
        Host.DataPath = data_path;
        Scenes.Register();
        StartNewGame("Colony2");
        // The start applies the saved Ultra preset, with far clip 200, while the sliders keep the
        // edited 150.
        AssertScene(100, 100, 200, 5);                        // start applies the saved preset
        Assert.Equal(new float[] { 100, 100, 150, 5 }, Sliders());   // the sliders show the saved values
        // With the resolution slider reference cleared, Apply must still apply the other settings.
        Get<Performance_manager>("Performance_Manager").Silder_res = null;   // a scene without the slider
        Click("Settings_Button");
        Get<Slider>("View_Distance_Slider").value = 120;
        Click("Apply_Settings_Button");
        AssertScene(100, 100, 120, 5);
        NoErrors();
    }

    [Fact]
    public void SettingsCanvasAndBuyPanel_Toggle()
    {
        StartNewGame("Colony1");
        Canvas hud = Get<Canvas>("Player_UI"), settings = Get<Canvas>("Settings_UI"), nest = Get<Canvas>("Nest_UI");
        Assert.False(settings.enabled || nest.enabled || Obj("Buy_Panel").activeSelf || Obj("Save_Dialog").activeSelf);
        Click("Settings_Button");
        // The settings canvas replaces the player HUD while it is open.
        Assert.True(settings.enabled); Assert.False(hud.enabled);
        Click("Settings_Back_Button");
        Assert.False(settings.enabled); Assert.True(hud.enabled);
        Assert.False(nest.enabled);
        Click("Shop_Button");
        Assert.True(Obj("Buy_Panel").activeSelf);
        Click("Buy_Close_Button");
        Assert.False(Obj("Buy_Panel").activeSelf);
        NoErrors();
    }
}
