/*
 * Plays the game's cameras, HUD, particle effects, debug helpers and the wasp by starting a game
 * through the menu and then moving the player, clicking buttons or holding keys. It asserts on the
 * resulting object state after single frames or simulated seconds. Each test begins with
 * StartNewGame or StartMenu from GameTest, whose constructor resets the host, so no scene state
 * carries between tests. The static helpers look objects up by name on every call, so they always
 * see the current scene. Timed asserts depend on Wait advancing game time exactly, so the order of
 * Frame, Wait and Click calls matters.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Cameras, HUD, effects, helpers and the wasp, played through the example's scene 1.</summary>
public class ComponentTests : GameTest
{
    static Transform Player => Obj("player").transform;
    static Player_Brain Brain => Get<Player_Brain>("player");
    static bool Near(Vector3 a, Vector3 b, float d = 1e-3f) => Vector3.Distance(a, b) < d;
    /// <summary>
    /// A layer counts as rendered when its bit is set in the culling mask; for layer 8 the bit is 1
    /// &lt;&lt; 8 = 256, and a non-zero AND means the camera draws that layer.
    /// </summary>
    static bool Bit(string cam, int layer) => (Get<Camera>(cam).cullingMask & (1 << layer)) != 0;
    /// <summary>
    /// Unity names instantiated copies with a "(Clone)" suffix; this returns null when no copy
    /// exists, and the tests use that to mean absent.
    /// </summary>
    static GameObject Clone(string name) => Host.SceneObjects().FirstOrDefault(g => g.name == name + "(Clone)");
    /// <summary>
    /// Writes a private instance field by reflection; a misspelt field name makes GetField return
    /// null, so SetValue then throws rather than silently doing nothing.
    /// </summary>
    static void SetField(object o, string f, object v) => o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v);

    static readonly Vector3 Quiet = new Vector3(560, 120, 40); // away from the entrance, the food and the wasps

    /// <summary>Puts an instance of a scene template in front of the player, as eating or digging leaves one.</summary>
    static GameObject PlaceInFront(GameObject prefab)
    {
        GameObject g = Object.Instantiate(prefab);
        // Places the object 1.3 units ahead along the player's forward and 0.25 up; a player at
        // the origin facing +z puts it at (0, 0.25, 1.3). The frame lets the scene see the new
        // object before the caller clicks.
        g.transform.position = Player.position + Player.forward * 1.3f + Vector3.up * 0.25f;
        Host.Frame();
        return g;
    }

    [Fact]
    public void Cameras_BehindFirst_FollowSwitch_QueenOffset_TrailLayer_Underground()
    {
        StartNewGame();
        Assert.True(Obj("Camera_Behind").activeSelf);
        Assert.False(Obj("Camera_Follow").activeSelf);
        // Holding the joystick diagonally for half a second moves the player, so the behind
        // camera's aim is checked after movement; input is then cleared and one frame run so
        // nothing moves during the assert.
        Host.SetJoystick("Joystick", new Vector2(1, 1));
        Wait(0.5f);
        Host.ClearInput();
        Host.Frame();
        Transform behind = Obj("Camera_Behind").transform;
        Assert.True(Near(behind.forward, (Player.position - behind.position).normalized));

        // Each pheromone click flips layer 8 only on the camera that is active at the time: after
        // switching to the follow camera, the behind camera's bit stays off.
        Assert.False(Bit("Camera_Behind", 8));
        Click("Show_Pheromones_Button");
        Assert.True(Bit("Camera_Behind", 8));
        Click("Show_Pheromones_Button");
        Assert.False(Bit("Camera_Behind", 8));
        Click("Camera_Button");
        Assert.False(Obj("Camera_Behind").activeSelf);
        Transform follow = Obj("Camera_Follow").transform;
        // TransformPoint makes the offset player-relative: 1.5 up and 3 behind in the player's own
        // frame, so it turns with the player.
        Assert.True(Near(follow.position, Player.TransformPoint(new Vector3(0, 1.5f, -3))));
        Assert.True(Near(follow.forward, (Player.position - follow.position).normalized));
        Click("Show_Pheromones_Button");
        Assert.True(Bit("Camera_Follow", 8));
        Assert.False(Bit("Camera_Behind", 8));

        Click("Character_Button");
        Click("Char_Queen_Button");
        // Two camera clicks go back to the behind camera and then to the follow camera again,
        // which now sits at the larger queen offset.
        Click("Camera_Button");
        Click("Camera_Button");
        Assert.True(Near(follow.position, Player.TransformPoint(new Vector3(0, 2.2f, -4.17f))));

        Material sky = RenderSettings.skybox;
        // At the lower position the layer controller swaps in its own skybox and hides layer 11;
        // at the higher one the skybox captured beforehand returns and layer 11 shows. Assert.Same
        // compares references, so it must be the identical material.
        Player.position = new Vector3(481, 113, 10);
        Host.Frame();
        Assert.Same(Get<Camer_Layer_Controller>("Camera_Follow").skybox, RenderSettings.skybox);
        Assert.False(Bit("Camera_Follow", 11));
        Player.position = new Vector3(481, 120, 16);
        Host.Frame();
        Assert.Same(sky, RenderSettings.skybox);
        Assert.True(Bit("Camera_Follow", 11));
        NoErrors();
    }

    [Fact]
    public void PreviewCamera_CirclesEntrance_TurnsWithMouse_PausesOnFlag()
    {
        // Starts from the menu without the two-second wait, so the preview camera is still
        // orbiting when the checks run.
        StartMenu();
        Get<Text>("NameInput").text = "Test";
        Click("NewGameButton");
        Click("GoButton");
        Host.Frame();
        Transform cam = Obj("Preview_Camera").transform, centre = Obj("Nest_Entrance").transform;
        Vector3 start = cam.position - centre.position;
        Host.SetAxis("Mouse X", 1);
        Wait(1f);
        Vector3 now = cam.position - centre.position;
        // The angle is taken between xz projections, so height is ignored; one second of Mouse X
        // at 1 must give 30 degrees, with the precision argument rounding to one decimal.
        Assert.Equal(30f, Vector3.Angle(new Vector3(start.x, 0, start.z), new Vector3(now.x, 0, now.z)), 1);
        Assert.Equal(start.y, now.y, 3);
        Assert.Equal(100.6f, cam.eulerAngles.y, 1); // the mouse sets the turn, the last frame's orbit step adds 0.6
        // rotating is static, so setting it affects every instance and outlives the test; the
        // finally restores it for later tests.
        CFX_Demo_RotateCamera.rotating = false;
        try
        {
            // A single moved touch lasts one frame, and SetTouches with no arguments clears it.
            Host.SetTouches(new Touch { position = new Vector2(960, 360), phase = TouchPhase.Moved });
            Host.Frame();
            Host.SetTouches();
            Assert.True(Near(cam.position, new Vector3(-0.5f, 0, 0)), "at " + cam.position);
            Vector3 at = cam.position;
            Wait(0.2f);
            Assert.True(Near(at, cam.position));
        }
        finally { CFX_Demo_RotateCamera.rotating = true; }
        NoErrors();
    }

    [Fact]
    public void CameraFollow_WorldOffsetAndPitch_WarnsWithoutTarget()
    {
        StartNewGame();
        Click("Camera_Button");
        CameraFollow follow = Get<CameraFollow>("Camera_Follow");
        // With World space the offset is added unrotated, so although the player faces 90 degrees
        // the camera sits at player + (0, 1.5, -3). With lookAt off, the pitch of 20 combines with
        // the player's yaw to give Euler(20, 90, 0).
        SetField(follow, "offsetPositionSpace", Space.World);
        SetField(follow, "lookAt", false);
        SetField(follow, "x_rot", 20f);
        Player.rotation = Quaternion.Euler(0, 90, 0);
        Host.Frame();
        Transform cam = follow.transform;
        Assert.True(Near(cam.position, Player.position + new Vector3(0, 1.5f, -3)));
        Assert.True(Near(cam.forward, Quaternion.Euler(20, 90, 0) * Vector3.forward));
        NoErrors();
        // NoErrors runs first, so the only thing checked afterwards is the missing-target warning
        // in the log.
        SetField(follow, "target", null);
        Host.Frame();
        Assert.Contains("Missing target ref !", log);
    }

    [Fact]
    public void Hud_Bars_InfoRotation_Toggles_PatrolLabel_GrabbedPiece()
    {
        StartNewGame();
        Assert.Equal("", Get<Text>("Info_Text").text);
        Wait(2.1f);
        Assert.Equal("Welcome to your colony!", Get<Text>("Info_Text").text);
        // The queued message appears at the next four-second turn of the info text, then the
        // queen's own message, then the rotation returns to the welcome text.
        Get<Info>("Info").Add_new_Message(3);
        Wait(4f);
        Assert.Equal("A larva hatched.", Get<Text>("Info_Text").text);
        Wait(4f);
        Assert.Equal("The queen laid an egg.", Get<Text>("Info_Text").text); // her first, at 10 s
        Wait(4f);
        Assert.Equal("Welcome to your colony!", Get<Text>("Info_Text").text);
        Assert.Equal(0.95f, Get<Image>("Energy_Bar").fillAmount, 4); // energy's first 0.05 drop came at 10 s
        Assert.Equal(1f, Get<Image>("Health_Bar").fillAmount);

        Click("Info_Toggle_Button");
        Assert.False(Obj("Info_Text").activeSelf);
        // Hiding the text also turns the toggle arrow to 180 degrees about z.
        Assert.Equal(180f, Obj("Info_Toggle_Button").transform.eulerAngles.z, 2);
        Click("Info_Toggle_Button");
        Assert.True(Obj("Info_Text").activeSelf);

        // The colour is read before clicking, so the restore is compared with the real starting
        // colour instead of an assumed one.
        Color white = Get<Image>("Show_Pheromones_Button").color;
        Click("Show_Pheromones_Button");
        Assert.Equal(Color.green, Get<Image>("Show_Pheromones_Button").color);
        Click("Show_Pheromones_Button");
        Assert.Equal(white, Get<Image>("Show_Pheromones_Button").color);

        Player.position = Quiet;
        GameObject ant = Host.SceneObjects().First(g => g.name == "Black garden ant worker(Clone)");
        // The nav agent is disabled so that moving the transform by hand is not undone by the
        // agent driving it.
        ant.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        ant.transform.position = Player.position + Player.forward * 1.5f;
        Host.Frame();
        Click("Interact_Button");
        // A value of 24.6 shows as 25, so the label rounds to the nearest whole number.
        Get<Slider>("Patrol_Slider").value = 24.6f;
        Assert.Equal("Partrol in a radius of: 25", Get<Text>("Patrol_Text").text);
        ant.transform.position += Vector3.right * 10; // out of reach: the interact focus drops
        Host.Frame();

        // The apple's food piece is placed as a bite would leave it, and grabbing it fills the
        // panel with its name and energy.
        PlaceInFront(Get<Food_Source>("Apple").food_piece);
        Click("Mandible_Button");
        Assert.True(Obj("Grabbable_Panel").activeInHierarchy);
        Assert.Equal("Apple piece\nEnergy:  1", Get<Text>("Grabbable_Text").text);
        NoErrors();
    }

    [Fact]
    public void GrabbablePanel_LarvaNegativeGrowthAsZero_DirtNameOnly()
    {
        StartNewGame();
        Player.position = Quiet;
        GameObject larva = PlaceInFront(Brain.egg_prefab.GetComponent<Egg>().larva_prefab);
        // A growth of -0.4 shows as 0 while food 0.5 shows unchanged, so only growth is clamped at
        // zero.
        larva.GetComponent<Larva_Brain>().growth = -0.4f;
        larva.GetComponent<Larva_Brain>().food = 0.5f;
        Click("Mandible_Button");
        Assert.Equal("Food: 0.5\n  Growth: 0", Get<Text>("Grabbable_Text").text);

        // The waits keep the mandible clicks apart, since a quick second snap spits acid instead
        // of dropping.
        Wait(0.6f);
        Click("Mandible_Button"); // drops the larva
        Wait(0.6f);
        // Moving the larva away ensures the next grab takes the dirt piece.
        larva.transform.position += Vector3.right * 10;
        PlaceInFront(Brain.dirt_piece);
        Click("Mandible_Button");
        Assert.Equal("Dirt", Get<Text>("Grabbable_Text").text);
        NoErrors();
    }

    [Fact]
    public void Effects_DigDustStops_AcidFades_TrailAndFoodSourceVanish()
    {
        StartNewGame();
        Food_Source apple = Get<Food_Source>("Apple_2");
        for (int i = 0; i < 19; i++) apple.eat_piece(); // the bites of foraging ants
        Host.Frame();
        // After 19 bites the x scale is 0.1; the twentieth destroys the source, and Unity's
        // overloaded equality makes a destroyed object compare equal to null.
        Assert.Equal(0.1f, apple.transform.localScale.x, 3);
        apple.eat_piece();
        Host.Frame();
        Assert.True(apple == null);

        Brain.build(); // what a dock's build starts: the dig dust, then a dirt piece in the mandible
        ParticleSystem dust = Clone("Dirt_Effect").GetComponent<ParticleSystem>();
        // The timeline is: still playing and moving at 2.4 s, stopped exactly once with its mover
        // disabled by 2.6 s, and destroyed by 4.1 s.
        Wait(2.4f);
        Assert.True(dust.isPlaying);
        Assert.True(dust.GetComponent<CFX_Demo_Translate>().enabled);
        Wait(0.2f);
        Assert.Equal(1, dust.stopCount);
        Assert.False(dust.GetComponent<CFX_Demo_Translate>().enabled);
        Wait(1.5f);
        Assert.True(dust == null);
        GameObject piece = Clone("Dirt_Piece");
        Assert.True(piece.GetComponent<MeshRenderer>().enabled);

        Click("Mandible_Button");
        Click("Mandible_Button"); // a quick second snap spits acid after 1 s
        Wait(1f);
        // The acid effect lasts between 0.7 and 0.8 s after it appears.
        GameObject acid = Clone("Acid_Effect");
        Assert.True(acid != null);
        Wait(0.7f);
        Assert.True(acid != null);
        Wait(0.1f);
        Assert.True(acid == null);

        Click("Pheromone_Panel_Button");
        // Lifetime option 0 makes the trail live between 29.9 and 30.5 s from the click. Single
        // also asserts that exactly one pheromone sits at the player's position.
        Get<Dropdown>("Lifetime_Dropdown").value = 0;
        Click("Pheromone_Ok_Button");
        Click("Pheromone_Button");
        Wait(0.4f);
        GameObject trail = Host.SceneObjects().Single(g => g.name == "Pheromone(Clone)" && Near(g.transform.position, Player.position));
        Wait(29.5f);
        Assert.True(trail != null);
        Wait(0.6f);
        Assert.True(trail == null);

        NoErrors();
    }

    [Fact]
    public void DigOverRunningDig_FirstDustStopsOnce_DeletesItselfAt5s_DirtPieceShowsOnlyNearPlayer()
    {
        StartNewGame();
        Brain.build();
        GameObject first = Clone("Dirt_Effect");
        Host.Frame();
        Brain.build(); // the second dust takes the player's effect slot; the first is left to itself
        Wait(3.5f);
        // Although it lost the player's effect slot, the first dust stops exactly once, never
        // again, and is destroyed between 4.9 and 5.1 s after the wait begins.
        Assert.Equal(1, first.GetComponent<ParticleSystem>().stopCount);
        Wait(1.4f);
        Assert.True(first != null);
        Assert.Equal(1, first.GetComponent<ParticleSystem>().stopCount);
        Wait(0.2f);
        Assert.True(first == null);

        GameObject dirt = Object.Instantiate(Brain.dirt_piece);
        // Visible at 5.5 units but hidden at 6.5, so the renderer's distance threshold lies
        // between the two.
        dirt.transform.position = Player.position + new Vector3(6.5f, 0, 0);
        Host.Frame();
        Assert.False(dirt.GetComponent<MeshRenderer>().enabled);
        Player.position += new Vector3(1, 0, 0);
        Host.Frame();
        Assert.True(dirt.GetComponent<MeshRenderer>().enabled);
        NoErrors();
    }

    [Fact]
    public void DebugProbe_LogsItsUpVector_AndTheAntsItOverlapsEachStep()
    {
        StartNewGame();
        GameObject probe = Obj("Debug_Probe");
        // A 90 degree turn about z turns the up vector to (-1, 0, 0); each frame logs it once in
        // Vector3's one-decimal format.
        probe.transform.rotation = Quaternion.Euler(0, 0, 90);
        probe.GetComponent<normal_vector>().enabled = true;
        log.Clear();
        Host.RunFrames(2);
        Assert.Equal(2, log.Count(l => l == "(-1.0, 0.0, 0.0)"));
        probe.GetComponent<normal_vector>().enabled = false;

        GameObject queen = Clone("Black garden ant queen");
        probe.transform.position = queen.transform.position;
        probe.GetComponent<CheckOverlap>().enabled = true;
        log.Clear();
        Host.Frame();
        // The first frame counts the hits per step, since the queen may have several colliders;
        // four frames must total four times that, so every step logs the same hits.
        int step = log.Count(l => l == "Hit : " + queen.name);
        Assert.True(step > 0);
        Host.RunFrames(3);
        Assert.Equal(4 * step, log.Count(l => l == "Hit : " + queen.name));
        Assert.DoesNotContain(log, l => l == "Hit : player");
        NoErrors();
    }

    [Fact]
    public void Wasp_KeysSetAnimatorBools_CoroutinesFollowUp()
    {
        StartNewGame();
        Player.position = Obj("Wasp_Spawner").transform.position; // walking into the nest of wasps
        Host.Frame();
        Host.Frame();
        GameObject wasp = Clone("Wasp");
        Animator anim = wasp.GetComponent<Animator>();
        Player.position = Quiet;
        // Each key is held for exactly one frame, so it triggers once.
        void Press(KeyCode k) { Host.SetKey(k, true); Host.Frame(); Host.SetKey(k, false); }

        Press(KeyCode.Alpha1);
        Assert.True(anim.GetBool("walk"));
        Press(KeyCode.Alpha2);
        Assert.True(anim.GetBool("takeoff"));
        Assert.False(anim.GetBool("walk"));
        // takeoff gives way to fly between 1.05 and 1.15 s; hit lasts under 0.3 s before fly
        // resumes, landing turns to idle within a second, and die stays set.
        Wait(1.05f);
        Assert.False(anim.GetBool("fly"));
        Wait(0.1f);
        Assert.False(anim.GetBool("takeoff"));
        Assert.True(anim.GetBool("fly"));

        Press(KeyCode.Alpha5);
        Assert.True(anim.GetBool("hit"));
        Assert.False(anim.GetBool("fly"));
        Wait(0.3f);
        Assert.False(anim.GetBool("hit"));
        Assert.True(anim.GetBool("fly"));

        Press(KeyCode.Alpha4);
        Assert.True(anim.GetBool("landing"));
        Wait(1f);
        Assert.False(anim.GetBool("landing"));
        Assert.True(anim.GetBool("idle"));

        Press(KeyCode.Alpha6);
        Assert.True(anim.GetBool("die"));
        Wait(2f);
        Assert.True(anim.GetBool("die"));
        NoErrors();
    }
}
