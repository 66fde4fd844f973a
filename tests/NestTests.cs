/*
 * Drives the nest view, chamber selection, chamber building, the sandbox creator tools, premium
 * skipping and the colony panel through the game's own buttons and taps, then asserts on scene
 * objects, components and the test log. Each test first starts a game with StartNewGame or
 * StartSave. It then works through the helpers here: OpenNestView places the player before
 * pressing the nest view button, TapAt projects a world point through the nest camera and runs one
 * frame, and Drag feeds synthetic touches for a set time before releasing them. Every test ends
 * with NoErrors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The nest view and colony management, played through the example's scene 1.</summary>
public class NestTests : GameTest
{
    /// <summary>
    /// Entrance is the same point OpenNestView puts the player on, and Larva lies 20 units further
    /// along x, so taps aimed at these hit the chambers seen right after the view opens.
    /// </summary>
    static readonly Vector3 Entrance = new Vector3(481, 113, -10), Larva = new Vector3(501, 113, -10);
    /// <summary>
    /// These lookups call Get on every use instead of caching, so no reference is held between
    /// tests or across scene loads.
    /// </summary>
    static Camera Cam() => Get<Camera>("Nest_Camera");
    static Nest_Camer_Mover Mover() => Get<Nest_Camer_Mover>("Nest_Camera");
    static AntColony Colony() => Get<AntColony>("Colony");
    /// <summary>
    /// The array keeps scene order, and the tests compare it element by element, so the expected
    /// order is the queen's marker first and then the food store's.
    /// </summary>
    static Vector3[] Markers() => Host.SceneObjects().Where(g => g.name == "Marker(Clone)").Select(g => g.transform.position).ToArray();
    /// <summary>
    /// activeInHierarchy is false whenever a parent is inactive, so a panel counts as hidden even
    /// if its own active flag is set.
    /// </summary>
    static bool Shown(string name) => Obj(name).activeInHierarchy;

    /// <summary>
    /// The world point goes through the nest camera, not the player camera, and one frame runs so
    /// the tap is handled before the caller asserts.
    /// </summary>
    static void TapAt(Vector3 world) { Host.Tap(Cam().WorldToScreenPoint(world)); Host.Frame(); }
    /// <summary>
    /// The phase is Moved, and deltaPosition is the per-frame finger motion that panning and
    /// pinching read.
    /// </summary>
    static Touch T(Vector2 at, Vector2 delta) => new Touch { position = at, deltaPosition = delta, phase = TouchPhase.Moved };
    /// <summary>Holds a one-finger drag, or a pinch whose first finger stays still, for some seconds (0: one frame).</summary>
    static void Drag(Vector2 delta, float seconds, params Vector2[] second)
    {
        // The first finger is pinned at screen point (600, 360), and its delta is the pan input.
        Touch t = T(new Vector2(600, 360), delta);
        // The extra arguments are read as a pair, second[0] the position and second[1] the delta
        // of the second finger, so passing exactly one extra vector throws an index error.
        Host.SetTouches(second.Length == 0 ? new[] { t } : new[] { t, T(second[0], second[1]) });
        // Zero seconds means exactly one frame of input, which the pinch test uses to get a
        // single, predictable change.
        if (seconds > 0) Wait(seconds); else Host.Frame();
        // Calling with no touches releases the fingers, so later frames see no drag.
        Host.SetTouches();
    }

    /// <summary>Opens the nest view with the player down in the entrance chamber (z 26 or less).</summary>
    static void OpenNestView()
    {
        // This is the Entrance point, so the camera placement and marker checks that follow are
        // relative to the entrance chamber.
        Obj("player").transform.position = new Vector3(481, 113, -10);
        Click("Nest_View_Button");
    }

    /// <summary>Plays a save from the menu; a header "1;1" makes it a sandbox game for an unpaid player.</summary>
    static void StartSave(string header, string lines = "")
    {
        // The save is written as Box in DataPath, and its body is the header, a fixed q line, then
        // the caller's lines, each already ending in a newline.
        File.WriteAllText(Path.Combine(Host.DataPath, "Box_savegame.dat"), header + "\nq;481;113;-30;1\n" + lines);
        StartMenu();
        // Single fails unless the save list holds exactly one save button, so any other save
        // present in DataPath breaks this helper.
        Assert.True(Host.Click(Obj("SavesContent").GetComponentsInChildren<Button>().Single(b => b.name == "SaveButton(Clone)")));
        Host.Frame();
        Click("PlaySaveButton");
        Host.Frame();
        // 2.5 s is longer than the 2 s after which the creator panel is gone outside sandbox mode,
        // so callers see the settled UI.
        Wait(2.5f);
    }

    /// <summary>
    /// Checking the flag here makes a sandbox test fail at once if the header was not read as
    /// sandbox.
    /// </summary>
    static void StartSandbox() { StartSave("1;1"); Assert.Equal(1, Get<Data_Manager>("Saver").is_sandbox_mode); }

    /// <summary>A normal game saved in the queen chamber beside a sealed cave; the player walks to its wall and digs.</summary>
    static GameObject StartDigging()
    {
        // The n line names Cave_Small at (481, 113, -48), the spot where the sandbox test builds
        // that cave, and its False leaves the cave inactive, which the skip test checks.
        StartSave("1;0", "p;481;113;-36;1\nn;481;113;-48;Cave_Small;False\n");
        Wait(1f);  // the dock under the cave has removed itself
        Host.SetAxis("Vertical", 1);  // walks up to the wall
        Wait(0.5f);
        Host.SetAxis("Vertical", 0);
        // With the player at the wall, the mandible starts a dig and brings up the skip button,
        // and the block being dug is read back from Premium_Manager.
        Click("Mandible_Button");
        Assert.True(Shown("Skip_Build_Button"));
        return Get<Premiumfeature>("Premium_Manager").current_dirt_block;
    }

    [Fact]
    public void NestView_SwapsCanvases_PlacesCamera_MarksQueenAndFood_BackRestores()
    {
        StartNewGame();
        Vector3 start = Cam().transform.position;
        OpenNestView();
        Assert.False(Get<Canvas>("Player_UI").enabled);
        Assert.True(Get<Canvas>("Nest_UI").enabled);
        Assert.True(Cam().gameObject.activeSelf);
        // The camera takes its pre-view position shifted 50 along -x and 20 along +z, for example
        // (400, 150, 0) becomes (350, 150, 20).
        Vector3 placed = new Vector3(start.x - 50, start.y, start.z + 20);
        Assert.Equal(placed, Cam().transform.position);
        // From the entrance chamber, layer 11 is culled and layer 9 drawn; the surface test
        // asserts the reverse.
        Assert.Equal(0, Cam().cullingMask & (1 << 11));
        Assert.NotEqual(0, Cam().cullingMask & (1 << 9));
        Vector3 queenAt = Colony().ant_queen.transform.position;
        Assert.Equal(new[] { queenAt, Colony().food_chamber.position }, Markers());
        // Each label's transform sits on its marker's screen projection, so labels track markers
        // in screen space.
        Assert.Equal(Cam().WorldToScreenPoint(queenAt), Get<Text>("Queen_Marker_Label").transform.position);
        Assert.Equal(Cam().WorldToScreenPoint(Colony().food_chamber.position), Get<Text>("Larva_Marker_Label").transform.position);

        // The camera is panned and zoomed before leaving, so the later position check proves that
        // leaving puts the camera back rather than leaving it where browsing ended.
        Click("Move_Up_Button");
        Click("Zoom_Out_Button");
        Click("Player_View_Button");
        Assert.True(Get<Canvas>("Player_UI").enabled);
        Assert.False(Get<Canvas>("Nest_UI").enabled);
        // Leaving the view deactivates the nest camera object, not just its canvas.
        Assert.False(Cam().gameObject.activeSelf);
        Assert.Equal(placed, Cam().transform.position);  // where browsing began
        // The markers are destroyed on exit, not only hidden.
        Assert.Empty(Markers());
        NoErrors();
    }

    [Fact]
    public void NestView_FromTheSurface_ShowsTheBottomLayer_OverThePlayer()
    {
        StartNewGame();
        Vector3 player = Obj("player").transform.position;
        float y = Cam().transform.position.y;
        Click("Nest_View_Button");
        // From the surface, x and z come from the player, with x shifted by -50 and z unchanged,
        // while y stays the camera's own; the entrance case also adds 20 to z.
        Assert.Equal(new Vector3(player.x - 50, y, player.z), Cam().transform.position);
        Assert.Equal(0, Cam().cullingMask & (1 << 9));
        Assert.NotEqual(0, Cam().cullingMask & (1 << 11));
        NoErrors();
    }

    [Fact]
    public void Pan_ButtonsAndDrags_At100PerSecond_Within100OfWhereBrowsingBegan_ZoomMovesBy4()
    {
        StartNewGame();
        OpenNestView();
        Transform cam = Cam().transform;
        Vector3 start = cam.position;
        Click("Move_Right_Button");
        Assert.Equal(start + Vector3.right * 2, cam.position);  // 100 units a second, one 0.02 s frame
        Click("Move_Down_Button");
        Assert.Equal(start + new Vector3(2, 0, -2), cam.position);
        Click("Move_Left_Button");
        Click("Move_Up_Button");
        Assert.Equal(start, cam.position);
        Click("Zoom_In_Button");
        // One zoom click moves the camera exactly 4 units along y, and zoom out undoes it.
        Assert.Equal(start + Vector3.up * 4, cam.position);
        Click("Zoom_Out_Button");
        Assert.Equal(start, cam.position);

        Drag(new Vector2(-5, 5), 0.5f);  // the view follows the finger: right and down
        // Each axis moves at 100 units a second against the finger: x opposite the finger's x, z
        // opposite its y. So (-5, 5) held for 0.5 s gives (+50, 0, -50) whatever the delta's size.
        Assert.Equal(start + new Vector3(50, 0, -50), cam.position);
        Drag(new Vector2(-5, 0), 2f);
        // Two more seconds would carry x a further 200, but the clamp keeps the camera within 100
        // of its start; 98 allows for the frame in which it stopped.
        Assert.InRange(Vector3.Distance(start, cam.position), 98f, 100f);
        float x = cam.position.x;
        Click("Move_Right_Button");
        // At the limit, a button press outward leaves x unchanged.
        Assert.Equal(x, cam.position.x);
        Drag(new Vector2(5, 0), 0.2f);  // back toward the start is allowed
        // Moving back toward the start shrinks the distance, so it is not clamped: 0.2 s at 100 a
        // second gives 20.
        Assert.Equal(x - 20, cam.position.x, 3);
        NoErrors();
    }

    [Fact]
    public void Pinch_ChangesFieldOfView_ClampedTo10And60()
    {
        StartNewGame();
        OpenNestView();
        Vector2 still = Vector2.zero;
        Drag(still, 0, new Vector2(800, 360), new Vector2(100, 0));  // fingers 100 apart -> 200
        // Two fingers 200 apart, having been 100 apart one frame earlier, give a field of view of
        // 30 after that one frame.
        Assert.Equal(30f, Cam().fieldOfView, 3);
        Drag(still, 0.1f, new Vector2(800, 360), new Vector2(100, 0));
        // Spreading the fingers further for 0.1 s would push the field of view below the lower
        // bound, and it stops at 10.
        Assert.Equal(10f, Cam().fieldOfView);
        Drag(still, 0.2f, new Vector2(800, 360), new Vector2(-100, 0));
        // A negative delta closes the pinch, and 0.2 s of it reaches the upper bound of 60.
        Assert.Equal(60f, Cam().fieldOfView);
        Assert.Equal(Entrance + new Vector3(-50, 67, 0), Cam().transform.position);  // a still first finger does not pan
        NoErrors();
    }

    [Fact]
    public void Chambers_TapMarks_QueenMoves_DeleteRemovesEndChamber_ClearSelection()
    {
        StartNewGame();
        OpenNestView();
        GameObject larva = Obj("Larva_Chamber");
        TapAt(Larva);
        // The marker lands on the tapped chamber's position, here exactly the Larva point.
        Assert.Equal(Larva, Mover().current_marker.transform.position);
        Assert.True(Get<Button>("Delete_Chamber_Button").interactable);  // its Dock_out_1 holds a Build_Starter

        Click("Queen_Here_Button");
        // Ordering the queen clears the selection.
        Assert.Null(Mover().current_marker);
        Wait(0.2f);
        // After 0.2 s the queen's NavMeshAgent is heading to the chamber that was marked.
        Assert.Equal(Larva, Colony().ant_queen.GetComponent<NavMeshAgent>().destination);

        TapAt(Larva);
        Click("Delete_Chamber_Button");
        // Deleting removes the chamber from the colony's list and destroys its object, then clears
        // the marker.
        Assert.DoesNotContain(larva, Colony().nest_info.chmaber_list);
        Assert.Null(Host.Find("Larva_Chamber"));
        Assert.Null(Mover().current_marker);

        TapAt(Entrance);
        Assert.Equal(Entrance, Mover().current_marker.transform.position);
        Assert.False(Get<Button>("Delete_Chamber_Button").interactable);  // not an end chamber
        Click("Remove_Marker_Button");
        Assert.Null(Mover().current_marker);
        // After Remove_Marker only the two permanent markers remain.
        Assert.Equal(2, Markers().Length);  // the queen's and the food store's
        NoErrors();
    }

    [Fact]
    public void Taps_InTheLeft40Percent_OrOutsideTheNestView_MarkNothing()
    {
        StartNewGame();
        TapAt(Entrance);  // nest view closed
        Assert.Null(Mover().current_marker);
        OpenNestView();
        // Fifteen clicks at 2 units each move the camera 30 along -z, and the next assertion
        // checks that this brings the entrance into the left 40% of the screen.
        for (int i = 0; i < 15; i++) Click("Move_Down_Button");
        Assert.InRange(Cam().WorldToScreenPoint(Entrance).x, 0, 0.4f * Screen.width);
        TapAt(Entrance);
        // Taps in that strip are ignored even when they land on a chamber.
        Assert.Null(Mover().current_marker);
        TapAt(new Vector3(481, 113, -30));  // the queen chamber, on the right
        Assert.NotNull(Mover().current_marker);
        NoErrors();
    }

    [Fact]
    public void Sandbox_TapOnStarter_OpensBuildPanel_BuiltChamberActiveAtOnce()
    {
        StartSandbox();
        OpenNestView();
        Wait(1f);
        Transform starter = Obj("Queen_Chamber").transform.Find("Dock_out_1").Find("Build_Starter");
        TapAt(starter.position + Vector3.up);
        Assert.True(Shown("Nest_Build_Panel"));
        Assert.Same(starter.gameObject, Get<Build_Panel>("Nest_Build_Panel").current_dock);
        // The check is made before the click, so it shows the small cave's spot was judged free.
        Assert.True(Get<Button>("Nest_Build_Panel_Cave_Small_Button").interactable);  // nothing in its way

        Click("Nest_Build_Panel_Cave_Small_Button");
        Assert.False(Shown("Nest_Build_Panel"));
        Wait(0.2f);
        // A built chamber is appended, so it is the last entry in the list.
        GameObject cave = Colony().nest_info.chmaber_list.Last();
        Assert.Equal("Cave_Small(Clone)", cave.name);
        Assert.Equal(new Vector3(481, 113, -48), cave.transform.position);  // its Dock_in on the starter
        Chamber ch = cave.GetComponent<Chamber>();
        // In sandbox mode the cave is active at once, has no DirtBlock children, and has every
        // pos_point child already in nest_chambers.
        Assert.True(ch.is_active);
        Assert.Empty(cave.GetComponentsInChildren<DirtBlock>());
        foreach (Transform p in cave.transform)
            if (p.tag == "pos_point") Assert.Contains(p.position, Colony().nest_chambers);
        // Building uses up the starter, so it is gone from the dock it sat on.
        Assert.Null(Host.Find("Queen_Chamber").transform.Find("Dock_out_1").Find("Build_Starter"));
        NoErrors();
    }

    [Fact]
    public void OutsideSandbox_NestBuildPanelRemovedAfter06s_StarterTapOpensNothing_CreatorGone()
    {
        StartNewGame();
        Assert.Null(Host.Find("Creator_Panel"));  // removed 2 s after the start
        OpenNestView();
        Wait(0.5f);
        Assert.NotNull(Obj("Nest_Build_Panel").GetComponent<Build_Panel>());
        Wait(0.2f);
        // The Build_Panel component is present 0.5 s after opening the view and gone by 0.7 s, so
        // the starter tap afterwards cannot show the panel.
        Assert.Null(Obj("Nest_Build_Panel").GetComponent<Build_Panel>());
        TapAt(Obj("Queen_Chamber").transform.Find("Dock_out_1").Find("Build_Starter").position + Vector3.up);
        Assert.False(Shown("Nest_Build_Panel"));
        // No log entry equals "init".
        Assert.DoesNotContain("init", log);
        NoErrors();
    }

    [Fact]
    public void Creator_AddsEachKindAtTheMarker_IntoItsList()
    {
        StartSandbox();
        OpenNestView();
        AntColony c = Colony();
        Click("Add_Ant_Button");  // no marker: nothing
        Assert.Empty(c.nest_ant);
        // Marking the entrance gives the add buttons a place to spawn.
        TapAt(Entrance);
        (string button, System.Collections.Generic.List<Ant_Brain> list, string kind)[] adds = {
            ("Add_Ant_Button", c.nest_ant, "worker"), ("Add_Soldier_Button", c.fouragier_ant, "soldier"),
            ("Add_Queen_Button", c.queen_ant, "queen"), ("Add_Male_Button", c.male_ant, "male") };
        foreach (var a in adds)
        {
            Click(a.button);
            // Single both checks that one ant was added to that list and returns it.
            Ant_Brain ant = Assert.Single(a.list);
            Assert.Equal("Black garden ant " + a.kind + "(Clone)", ant.name);
            Assert.True(ant.is_updating);
        }
        // Each new ant stands within 1 unit of the marked entrance.
        Assert.All(adds, a => Assert.InRange(Vector3.Distance(Entrance, a.list[0].transform.position), 0, 1));
        NoErrors();
    }

    [Fact]
    public void SkipDigViaAd_ShowsTheAd_RemovesTheWall()
    {
        GameObject rock = StartDigging();
        Chamber cave = Colony().nest_info.chmaber_list.Last().GetComponent<Chamber>();
        Assert.False(cave.is_active);
        Click("Skip_Build_Button");
        Assert.True(Shown("Skip_Menu"));
        // Opening the skip menu hides the skip button.
        Assert.False(Shown("Skip_Build_Button"));
        Click("Skip_Via_Ad_Button");
        // The log must hold an entry exactly equal to this ad message.
        Assert.Contains("Ad: rewarded video shown", log);
        Assert.False(Shown("Skip_Menu"));
        Assert.True(rock == null);  // destroyed
        // Only the block being dug is destroyed; of the small cave's two rocks, one is still
        // listed.
        Assert.Single(cave.rock);
        Assert.True(cave.is_active);
        Assert.Contains(cave.transform.GetChild(0).position, Colony().nest_chambers);  // its first pos_point
        // show_skip_button is called directly while no block is stored, and skipping via the ad
        // must still close both the menu and the button without an error.
        Get<Premiumfeature>("Premium_Manager").show_skip_button();   // shown again with no block stored
        Click("Skip_Build_Button");
        Click("Skip_Via_Ad_Button");
        Assert.False(Shown("Skip_Menu") || Shown("Skip_Build_Button"));
        NoErrors();
    }

    [Fact]
    public void Premium_CancelClosesSkip_DialogOpensAndCloses_AdButtonsRequestAds()
    {
        StartDigging();
        // n marks the log length, so Skip(n) only sees entries written after this point.
        int n = log.Count;
        Click("Skip_Build_Button");
        Click("Skip_Cancel_Button");
        Assert.False(Shown("Skip_Menu") || Shown("Skip_Build_Button"));
        Assert.DoesNotContain("Ad: rewarded video shown", log.Skip(n));

        Click("Shop_Button");
        Click("Buy_Premium_Button");
        Assert.True(Shown("Premium_Dialog"));
        Click("Premium_Cancel_Button");
        Assert.False(Shown("Premium_Dialog"));
        Click("Character_Button");
        Click("Char_Male_Button");
        // Choosing the male character as an unpaid player opens the same premium dialog as the
        // shop.
        Assert.True(Shown("Premium_Dialog"));
        Click("Premium_Buy_Button");
        Assert.False(Shown("Premium_Dialog"));

        n = log.Count;
        Click("Interstitial_Ad_Button");
        Click("Skip_Ad_Button");
        // Exactly two ad entries are written, interstitial first, then the rewarded video.
        Assert.Equal(new[] { "Ad: interstitial shown", "Ad: rewarded video shown" }, log.Skip(n).Where(l => l.StartsWith("Ad:")));
        NoErrors();
    }

    [Fact]
    public void ColonyPanel_ShowsCounts_SliderMovesAnts_MainMenu()
    {
        StartNewGame();
        AntColony c = Colony();
        // A new game starts with 8 foragers and 4 nest ants, 12 in all.
        Assert.Equal((8, 4), (c.fouragier_ant.Count, c.nest_ant.Count));
        Click("Colony_Button");
        Assert.True(Shown("Colony_Panel"));
        string[] texts = { "Ants_Text", "Scouts_Text", "Nest_Workers_Text", "Larvae_Text", "Eggs_Text", "Males_Text", "Princesses_Text",
            "Food_Text", "Chambers_Text", "Sugar_Text", "Berries_Text", "Protein_Text" };
        // The labels read "bees" while their counts come from the ant lists, for example 12 as 8
        // foragers plus 4 nest ants.
        Assert.Equal(new[] { "12 bees", "8 scout bees", "4 nest bees", c.larva.Count + " larvae", c.egg.Count + " eggs", "0 males", "0 princesses",
            c.food.Count + " food resources", "4 nest chambers", "0 sugar", "0 berry", "0 insect protein" }, texts.Select(t => Get<Text>(t).text));
        Slider s = Get<Slider>("Ant_Ratio_Slider");
        // The slider runs from 0 to the total of 12 and starts at the nest count, 4.
        Assert.Equal((0f, 12f, 4f), (s.minValue, s.maxValue, s.value));

        s.value = 1;
        Click("Colony_Close_Button");
        Assert.False(Shown("Colony_Panel"));
        // Closing the panel applies the slider: 1 nest ant is left, so 3 move over and the
        // foragers become 11.
        Assert.Equal((11, 1), (c.fouragier_ant.Count, c.nest_ant.Count));
        Wait(0.2f);
        // The moved ants are appended after the first 8 foragers, and 0.2 s later they head for
        // the nest entrance's z.
        foreach (Ant_Brain scout in c.fouragier_ant.Skip(8))
            Assert.Equal(c.nest_entrance.position.z, scout.GetComponent<NavMeshAgent>().destination.z, 0);

        Click("Colony_Button");
        Click("Main_Menu_Button");
        Host.Frame();
        // The main menu button loads build index 0.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        NoErrors();
    }

    [Fact]
    public void ColonySlider_MovesScoutsIntoTheNest_ClampedToTheTotal()
    {
        StartNewGame();
        AntColony c = Colony();
        Click("Colony_Button");
        Get<Slider>("Ant_Ratio_Slider").value = 10;
        Click("Colony_Close_Button");
        Assert.Equal((2, 10), (c.fouragier_ant.Count, c.nest_ant.Count));
        // Each ant moved into the nest has caste 1.
        Assert.All(c.nest_ant, a => Assert.Equal(1, a.caste));
        Click("Colony_Button");
        Get<Slider>("Ant_Ratio_Slider").value = 99;  // clamped to the total
        Click("Colony_Close_Button");
        Assert.Equal((0, 12), (c.fouragier_ant.Count, c.nest_ant.Count));
        NoErrors();
    }
}
