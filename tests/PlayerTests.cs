/*
 * Plays the player ant through scene 1 and asserts on its movement, focus, mandible actions,
 * eating and feeding, character changes, energy and health, pheromones, orders to other ants,
 * digging and building. Tests start a new game or load a save, set the player's pose with Place,
 * then drive input through Host axes, buttons, joystick and clicks, advancing time with Wait or
 * single frames. WalkUntil is the shared step: it holds Vertical forward one frame at a time until
 * a condition holds, capped at 400 frames. The setups WalkToApple, PieceAhead and OpenBuildPanel
 * each end with it, leaving the wanted object in focus. Every test finishes with NoErrors.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player ant's jobs, played through the example's scene 1.</summary>
public class PlayerTests : GameTest
{
    static Player_Brain Brain => Get<Player_Brain>("player");
    static Transform Me => Obj("player").transform;
    /// <summary>
    /// The focus test shows the button turning exactly green while an object is in focus, so tests
    /// use this colour as the focus signal.
    /// </summary>
    static bool Green => Get<Image>("Mandible_Button").color == Color.green;
    static bool Shown(string name) => Obj(name).activeInHierarchy;
    static string Txt(string name) => Get<Text>(name).text;
    /// <summary>
    /// The label is read from the button's first child, so this depends on the Text being child 0.
    /// </summary>
    static string Label(string button) => Obj(button).transform.GetChild(0).GetComponent<Text>().text;
    /// <summary>
    /// Only direct children of the mandible transform are listed, that is what the player is
    /// carrying.
    /// </summary>
    static string[] Held => Brain.mandibula_ant.Cast<Transform>().Select(t => t.name).ToArray();
    static GameObject[] Named(string name) => Host.SceneObjects().Where(g => g.name == name).ToArray();
    /// <summary>
    /// The axis is reset to 0 after waiting, so no input leaks into later frames.
    /// </summary>
    static void Hold(string axis, float v, float s) { Host.SetAxis(axis, v); Wait(s); Host.SetAxis(axis, 0); }
    /// <summary>
    /// One frame runs after the pose is set so it takes effect before the next input.
    /// </summary>
    static void Place(Vector3 at, float yaw) { Me.position = at; Me.rotation = Quaternion.Euler(0, yaw, 0); Host.Frame(); }

    static void WalkUntil(Func<bool> done)
    {
        Host.SetAxis("Vertical", 1);
        // At 0.02 s a frame, the cap of 400 frames allows 8 s of walking.
        for (int i = 0; i < 400 && !done(); i++) Host.Frame();
        Host.SetAxis("Vertical", 0);
        // The final check fails the test when the cap ran out before the condition held.
        Assert.True(done(), "never reached");
    }

    /// <summary>
    /// The player starts at (470, 120, 50) facing +z, and the focus test shows that the first green
    /// there is the Apple.
    /// </summary>
    static void WalkToApple() { Place(new Vector3(470, 120, 50), 0); WalkUntil(() => Green); }

    // A piece on the terrain away from the foragers, and the player walked up to it.
    static GameObject PieceAhead()
    {
        GameObject piece = UnityEngine.Object.Instantiate(Get<Food_Source>("Apple").food_piece);
        // The piece is 4 units ahead of where the player is put, facing +z, and far from the
        // foragers, so walking forward focuses this piece and nothing else.
        piece.transform.position = new Vector3(300, 120.25f, 300);
        Place(new Vector3(300, 120, 296), 0);
        WalkUntil(() => Brain.focused_object == piece);
        return piece;
    }

    static Chamber PlaceCave(string name, bool active, Vector3 at)   // as a saved game's chamber is loaded
    {
        // One frame lets the new chamber register, and the newest chamber is taken as the last
        // entry of chmaber_list.
        Get<Loader>("Loader").generate_nest(name, active, at);
        Host.Frame();
        return Get<Nest_Info>("Colony").chmaber_list.Last().GetComponent<Chamber>();
    }

    static GameObject QueenStarter() => Obj("Queen_Chamber").transform.Find("Dock_out_1").Find("Build_Starter").gameObject;

    static void OpenBuildPanel(GameObject starter)
    {
        // The player starts 4 units behind the starter along its forward axis and faces the same
        // way, so walking straight reaches it.
        Place(starter.transform.position - starter.transform.forward * 4, starter.transform.eulerAngles.y);
        WalkUntil(() => Brain.focused_object == starter);
        Click("Mandible_Button");
    }

    static Ant_Brain TapIsolatedAnt()
    {
        Wait(20);   // foragers spread out over the terrain
        Ant_Brain[] ants = Host.SceneObjects().Select(g => g.GetComponent<Ant_Brain>()).Where(a => a != null).ToArray();
        // Caste 0 reads as "scout" in the panel. The ant must be on the ground, within 0.1 of y
        // 120, and more than 12 units from every other ant, so the tap can only pick it; First
        // throws if none qualifies.
        Ant_Brain ant = ants.First(a => a.caste == 0 && Mathf.Abs(a.transform.position.y - 120) < 0.1f
            && ants.All(b => b == a || Vector3.Distance(a.transform.position, b.transform.position) > 12));
        // Standing 3 units along +z with yaw 180 faces the player toward the ant.
        Place(ant.transform.position + new Vector3(0, 0, 3), 180);
        Camera cam = Brain.camera_manager.get_current_camer().GetComponent<Camera>();
        // The box sits 30% of the way from the camera to the ant, and the panel must still open,
        // so the tap has to reach the ant past this collider.
        new GameObject().AddComponent<BoxCollider>().transform.position = cam.transform.position + (ant.transform.position - cam.transform.position) * 0.3f;  // a twig in the way
        // The tap aims half a unit above the ant's pivot.
        Host.Tap(cam.WorldToScreenPoint(ant.transform.position + Vector3.up * 0.5f));
        Host.Frame();
        Assert.True(Shown("Interact_Panel"));
        return Brain.focused_object.GetComponent<Ant_Brain>();
    }

    [Fact]
    public void Moving_AxesMoveAndTurn_JumpAndFlyLiftAndLower()
    {
        StartNewGame();
        Hold("Vertical", 1, 1);
        Assert.Equal(30 - 7, Me.position.z, 1);           // speed 7, facing -z
        Hold("Horizontal", 1, 0.5f);
        Assert.Equal(180 + 105, Me.eulerAngles.y, 0);      // 7 x 30 degrees a second
        Host.SetButton("Jump", true); Wait(0.2f); Host.SetButton("Jump", false);
        float y = Me.position.y;
        Click("Fly_Button"); Wait(0.5f);
        float top = Me.position.y;
        Click("Fly_Down_Button"); Wait(0.3f);
        // y above 121 shows the jump lifted the ant off the ground at 120; flying for 0.5 s rises
        // more than 2 above that, and flying down for 0.3 s drops more than 2 from the top.
        Assert.True(y > 121 && top > y + 2 && Me.position.y < top - 2);
        Wait(5);
        // Five seconds later the ant is back on the ground at 120.
        Assert.Equal(120, Me.position.y, 2);
        NoErrors();
    }

    [Fact]
    public void Movement_WalkBelowHalfEnergy_JoystickPolledBoundOrBroadcast_TiltsToSlope()
    {
        StartNewGame();
        Player_Movement mover = Get<Player_Movement>("player");
        Brain.enegy_level = 0.4f;
        Host.SetJoystick("Joystick", new Vector2(0, 1)); Wait(1);
        // Below half energy the speed halves, so 1 s moves 3.5 instead of 7.
        Assert.Equal(30 - 3.5f, Me.position.z, 1);
        Brain.enegy_level = 1;
        mover.axesInputType = Player_Movement.AxesInputType.BindAxes;
        Wait(1); Host.SetJoystick("Joystick", Vector2.zero);
        // With the joystick still held, BindAxes mode at full energy adds 7 more, ending at 30 -
        // 3.5 - 7 = 19.5.
        Assert.Equal(30 - 3.5f - 7, Me.position.z, 0);
        Assert.Equal(180, Me.eulerAngles.y, 0);
        mover.axesInputType = Player_Movement.AxesInputType.Broadcasting;
        Host.Frame();
        float z = Me.position.z;
        mover.GetPlayerAxes(0, 1, TouchControlsKit.ETouchPhase.Moved);   // as the kit broadcasts it
        // One broadcast with vertical 1 moves the ant at once by 7 × 0.02 = 0.14 units, with no
        // frame run.
        Assert.Equal(z - 0.14f, Me.position.z, 2);
        mover.is_stop = true;                               // held still in either mode
        mover.GetPlayerAxes(0, 1, TouchControlsKit.ETouchPhase.Moved);
        mover.axesInputType = Player_Movement.AxesInputType.BindAxes;
        Host.SetJoystick("Joystick", new Vector2(0, 1)); Wait(0.5f); Host.SetJoystick("Joystick", Vector2.zero);
        // Neither the broadcast nor 0.5 s of bound joystick moved the stopped ant.
        Assert.Equal(z - 0.14f, Me.position.z, 2);
        mover.is_stop = false;
        mover.update_roation(Me.forward);
        mover.update_roation(Vector3.up);                   // no heading: the last one is kept
        Assert.Equal(180, Me.eulerAngles.y, 1);

        mover.axesInputType = Player_Movement.AxesInputType.GetAxis;
        // The height rises 0.5 per unit of z, so the surface normal is (0, 1, -0.5), and in both
        // GetAxis and Broadcasting modes the ant's up must come within 2 degrees of it.
        Get<Terrain>("Terrain").terrainData.heightFunc = (x, zz) => 120 + 0.5f * (zz - 30);
        Place(new Vector3(400, 120.5f, 30), 180); Wait(1);
        Assert.True(Vector3.Angle(Me.up, new Vector3(0, 1, -0.5f)) < 2, "up " + Me.up);
        mover.axesInputType = Player_Movement.AxesInputType.Broadcasting;
        Place(new Vector3(400, 120.5f, 30), 180); Wait(1);
        Assert.True(Vector3.Angle(Me.up, new Vector3(0, 1, -0.5f)) < 2, "up " + Me.up);
        NoErrors();
    }

    [Fact]
    public void Focus_NearFoodSourceMandibleGreen_DropsOutOfRange()
    {
        StartNewGame();
        Place(new Vector3(470, 120, 50), 0);
        Assert.False(Green);
        WalkUntil(() => Green);
        Assert.Equal("Apple", Brain.focused_object.name);
        Place(Me.position, 180);
        WalkUntil(() => !Green);
        Assert.Null(Brain.focused_object);
        // Focus drops once the mandible is about 16 units from the apple.
        Assert.InRange(Vector3.Distance(Brain.mandibula_ant.position, Obj("Apple").transform.position), 16, 16.2f);
        NoErrors();
    }

    [Fact]
    public void Mandible_GrabShowsPanelAndRelease_EatGivesPiece()
    {
        StartNewGame();
        GameObject piece = PieceAhead();
        Click("Mandible_Button"); Wait(0.6f);
        // 0.6 s after the click the piece is parented to the mandible, marked reserved, and the
        // consume button shows.
        Assert.True(piece.transform.parent == Brain.mandibula_ant && piece.GetComponent<Grabable_Object>().is_reservated && Shown("Consume_Button"));
        Assert.Equal("Apple piece\nEnergy:  1", Txt("Grabbable_Text"));
        Click("Mandible_Button"); Click("Consume_Button"); Wait(3.1f);   // released while eating
        // After eating, the released piece has no parent, is no longer reserved, and both panels
        // are hidden.
        Assert.False(piece.transform.parent != null || piece.GetComponent<Grabable_Object>().is_reservated || Shown("Grabbable_Panel") || Shown("Consume_Button"));
        Assert.True(Get<Button>("Consume_Button").interactable);

        WalkToApple();
        Click("Mandible_Button"); Wait(4.1f);
        // Grabbing at the apple for 4.1 s leaves one Apple_Piece clone in the mandible, and
        // carrying it brings up the pheromone button.
        Assert.Equal(new[] { "Apple_Piece(Clone)" }, Held);
        Assert.True(Shown("Pheromone_Button"));
        NoErrors();
    }

    [Fact]
    public void Mandible_AttackHitsOneRollInThree_QuickSecondClick_SnapAtNothing()
    {
        StartNewGame();
        Click("Mandible_Button");
        // With nothing in focus, the mandible plays the plain attack animation.
        Assert.Equal("attack", Brain.animator_ant.animate_string);
        Hold("Vertical", 1, 0.5f); Wait(0.5f);
        Assert.Equal(30, Me.position.z, 3);                // held still for 0.7 s
        // An attack on nothing makes no acid effect.
        Assert.Empty(Named("Acid_Effect(Clone)"));

        Place(new Vector3(520, 120, 100), 0);
        WalkUntil(() => Named("Wasp(Clone)").Length > 0);
        Host.Frame();
        Insect_Brain wasp = Named("Wasp(Clone)")[0].GetComponent<Insect_Brain>();
        Assert.True(Brain.focused_object == wasp.gameObject && Green && Shown("Enemy_Info"));
        for (int i = 0; i < 4; i++)
        {
            float h = wasp.health_level;
            Click("Mandible_Button"); Wait(2.1f);
            // Each strike, rounded to tenths, takes either nothing or 0.1 of the wasp's health,
            // and the enemy health bar's fill always matches the health.
            Assert.Contains(Mathf.Round((h - wasp.health_level) * 10), new[] { 0f, 1f });
            Assert.Equal(wasp.health_level, Get<Image>("Enemy_Health_Bar").fillAmount);
        }
        Click("Mandible_Button"); Wait(0.2f); Click("Mandible_Button");
        // A second click within 0.2 s switches to the "attack0" animation, which 1.1 s later
        // leaves exactly one acid effect.
        Assert.Equal("attack0", Brain.animator_ant.animate_string);
        Wait(1.1f);
        Assert.Single(Named("Acid_Effect(Clone)"));
        NoErrors();
    }

    [Fact]
    public void Consume_AddsHalfCappedAtOne_HalvesPiece_DropsAtQuarter()
    {
        StartNewGame();
        Wait(8.5f);                                        // just past the first 10 s energy tick
        GameObject piece = PieceAhead();
        Get<AntColony>("Colony").apple_list.Add(piece);    // as if a forager had stored it
        Click("Mandible_Button"); Wait(0.6f);
        Brain.enegy_level = 0.3f;
        Click("Consume_Button"); Wait(3.1f);
        // Eating adds half the piece's energy of 1: 0.3 + 0.5 = 0.8, and the piece shrinks to half
        // scale and shows 0.5.
        Assert.Equal(0.8f, Brain.enegy_level, 3);
        Assert.Equal(Vector3.one * 0.5f, piece.transform.localScale);
        Assert.Equal("Apple piece\nEnergy:  0.5", Txt("Grabbable_Text"));
        Click("Consume_Button"); Wait(3.6f);
        // The second bite adds half of 0.5, giving 0.8 + 0.25 = 1.05, which is capped at 1.
        Assert.Equal(1f, Brain.enegy_level);
        // Once the piece is eaten down it leaves the colony's apple_list and is dropped.
        Assert.Empty(Get<AntColony>("Colony").apple_list);
        Assert.False(piece.transform.parent != null || Shown("Consume_Button"));
        NoErrors();
    }

    [Fact]
    public void Consume_NearLarva_ReadsFeedLarva_GivesLarvaFood()
    {
        StartNewGame();
        GameObject piece = PieceAhead();
        Click("Mandible_Button"); Wait(0.6f);
        // One larva is made 5 units along z from the piece's spot, in walking range of the player.
        Get<Loader>("Loader").generate_larvas(1, new Vector3(300, 120, 305), 0, 0);
        Larva_Brain larva = Named("Larva(Clone)")[0].GetComponent<Larva_Brain>();
        WalkUntil(() => Brain.feed_object != null);
        // Near a larva, the consume button is relabelled for feeding.
        Assert.Equal("Feed Larva", Label("Consume_Button"));
        Brain.enegy_level = 0.3f;
        Click("Consume_Button"); Wait(3.1f);
        Assert.Equal(1f, larva.food);
        Assert.Equal(0.3f, Brain.enegy_level);
        // Feeding gives the larva food 1 and leaves the player's energy at 0.3, while the piece's
        // energy halves to 0.5.
        Assert.Equal(0.5f, piece.GetComponent<Grabable_Object>().enegy_amount);
        NoErrors();
    }

    [Fact]
    public void Characters_UnpaidGate_QueenLaysEggAboveHalfEnergy_EggHatches()
    {
        StartNewGame();
        Click("Character_Button"); Click("Char_Male_Button");
        // As an unpaid player, picking the male opens the premium dialog and leaves the character
        // at 0.
        Assert.True(Shown("Premium_Dialog") && Brain.current_chracter == 0);
        Click("Premium_Cancel_Button");
        int n = log.Count;
        Click("Char_Queen_Button");
        Assert.Contains("Ad: rewarded video shown", log.Skip(n));
        // The queen is granted after a rewarded ad, swapping to the queen body and adding the egg
        // button.
        Assert.True(Brain.current_chracter == 1 && Shown("Queen_Body") && Shown("Egg_Button"));
        Assert.False(Shown("Ant_Body") || Shown("Character_Panel"));
        Click("Camera_Button");
        // In queen form, the camera button sets this exact follow offset.
        Assert.Equal(new Vector3(0, 2.2f, -4.17f), Get<CameraFollow>("Camera_Follow").offsetPosition);

        Brain.enegy_level = 0.5f;
        Click("Egg_Button"); Wait(3.1f);
        // At exactly 0.5 energy no egg is laid and the info dialog explains why.
        Assert.Equal("Your energy level is to low. Eat some food to lay an egg.", Txt("Info_Dialog_Text"));
        Assert.Empty(Named("Egg(Clone)"));
        Click("Info_Ok_Button");
        Brain.enegy_level = 0.9f;
        Click("Egg_Button"); Wait(3.1f);
        GameObject egg = Named("Egg(Clone)").Single();
        Vector3 laid = Me.position;
        // The egg is laid exactly at the player's position.
        Assert.Equal(laid, egg.transform.position);
        Wait(90);
        Assert.True(egg == null, "the egg never hatched");
        // Within 90 s the egg is destroyed and a larva stands at the very point where it was laid.
        Assert.Contains(Named("Larva(Clone)"), l => l.transform.position == laid);
        NoErrors();
    }

    [Fact]
    public void Health_EnergyThenHealthFall_DeathStops_RespawnRestoresAfterAd()
    {
        StartNewGame();
        Wait(8);
        // By now energy has fallen once by 0.05.
        Assert.Equal(0.95f, Brain.enegy_level, 3);
        Brain.enegy_level = 0.05f;
        Wait(10);
        Assert.Equal(0f, Brain.enegy_level);
        // Energy stops at 0, and from then on the tick takes 0.05 of health instead.
        Assert.Equal(0.95f, Brain.health_level, 3);
        Brain.health_level = 0.05f;
        Wait(10);
        Assert.True(Shown("Die_Dialog"));
        Place(new Vector3(470, 120, 50), 0);
        Hold("Vertical", 1, 1);
        // While dead the ant cannot walk, so z stays 50.
        Assert.Equal(50, Me.position.z);

        int n = log.Count;
        Click("Respawn_Button");
        Assert.Contains("Ad: rewarded video shown", log.Skip(n));
        Assert.True(Brain.enegy_level == 1 && Brain.health_level == 1 && Shown("Die_Dialog"));
        // Respawning after the ad restores both levels to 1 and moves the player to (481, 120, 30)
        // while the die dialog still shows.
        Assert.Equal(new Vector3(481, 120, 30), Me.position);
        Wait(2);
        Assert.False(Shown("Die_Dialog"));
        Hold("Vertical", 1, 1);
        // Two seconds later the dialog is gone and 1 s of walking covers the full 7 units, from z
        // 30 to 37.
        Assert.Equal(37, Me.position.z, 1);
        NoErrors();
    }

    [Fact]
    public void Pheromones_MarkAtPlayerAlongFacing_WaypointsAndLifeTimeFromPanel()
    {
        StartNewGame();
        WalkToApple();
        // Carrying a piece makes the pheromone button available.
        Click("Mandible_Button"); Wait(4.1f);
        Place(new Vector3(300, 120, 300), 90);
        Click("Pheromone_Button"); Wait(0.5f);
        Pheromon mark = Named("Pheromone(Clone)").Single().GetComponent<Pheromon>();
        Assert.True(mark.transform.position == Me.position && mark.pointer_direction == Me.forward);
        // A mark dropped without panel settings gets a life time of 60.
        Assert.Equal(60, mark.life_time, 0);

        Click("Pheromone_Panel_Button");
        Dropdown dest = Get<Dropdown>("Destination_Dropdown");
        Assert.Equal(new[] { "No Waypoint as destination" }, dest.options.Select(o => o.text));
        Click("Add_Waypoint_Button");
        Vector3 waypoint = Me.position;
        Place(new Vector3(310, 120, 300), 90);
        Click("Add_Waypoint_Button");
        // Each Add_Waypoint appends a numbered option after the fixed first entry.
        Assert.Equal(new[] { "No Waypoint as destination", "Waypoint_1", "Waypoint_2" }, dest.options.Select(o => o.text));
        dest.value = 1;
        // Option 1 picks Waypoint_1, and lifetime option 3 gives the 1000 checked below.
        Get<Dropdown>("Lifetime_Dropdown").value = 3;
        Click("Pheromone_Ok_Button");
        Assert.False(Shown("Pheromone_Panel"));
        Click("Pheromone_Button"); Wait(0.5f);
        Pheromon pinned = Named("Enemy_Pheromone(Clone)").Single().GetComponent<Pheromon>();
        // With a waypoint chosen, the mark dropped is an Enemy_Pheromone clone whose pointer is
        // the first waypoint's position.
        Assert.True(pinned.transform.position == Me.position && pinned.get_pointer_pos() == waypoint);
        Assert.Equal(1000, pinned.life_time, 0);
        NoErrors();
    }

    [Fact]
    public void AntOrders_WalkUpOrTap_PanelShowsAntAndTurnsIt_FollowUnfollowSwitch()
    {
        StartNewGame();
        Place(new Vector3(481, 113, -24), 180);
        // Starting at (481, 113, -24) facing -z, the player walks until the interact button shows
        // for the queen.
        WalkUntil(() => Shown("Interact_Button"));
        Click("Interact_Button");
        Assert.Equal("QUEEN", Txt("Ant_Caste_Text"));
        Assert.Equal("Status: laying eggs...", Txt("Ant_State_Text"));
        Click("Interact_Close_Button");

        Ant_Brain ant = TapIsolatedAnt();
        // The health percentage is truncated by the int cast, for example 0.876 shows as 87 %.
        Assert.Equal($"Health: {(int)(ant.health_level * 100)} %", Txt("Ant_Health_Text"));
        Assert.Equal("Caste: scout", Txt("Ant_Caste_Text"));
        Host.Frame();
        Assert.Equal(Game.State.turn_to, ant.state);
        Wait(9.5f);
        // Opening the panel turns the ant toward the player, and it is still in that state 9.5 s
        // later.
        Assert.Equal(Game.State.turn_to, ant.state);

        foreach (string label in new[] { "unfollow", "follow", "unfollow" })
        {
            Click("Follow_Button");
            // Each click toggles the label, so three clicks end on "unfollow", with the ant
            // following.
            Assert.Equal(label, Label("Follow_Button"));
        }
        Hold("Vertical", 1, 2);
        Assert.False(Shown("Interact_Panel"));             // out of range
        Wait(4);
        // Walking away for 2 s closes the panel, and 4 s later the following ant is within 5
        // units.
        Assert.InRange(Vector3.Distance(ant.transform.position, Me.position), 0, 5);
        NoErrors();
    }

    [Fact]
    public void AntOrders_Trophallaxis_PatrolWithSliderRadius_RetiredOnlyStopped()
    {
        StartNewGame();
        Ant_Brain ant = TapIsolatedAnt();
        Click("Feed_Me_Button");
        Assert.False(Shown("Interact_Panel"));
        Wait(3);
        Assert.Equal("eat", ant.animator.animate_string);
        // After 3 s the ant eats within 1.5 units of a point 2.7 ahead of the player.
        Assert.InRange(Vector3.Distance(ant.transform.position, Me.position + Me.forward * 2.7f), 0, 1.5f);

        Click("Interact_Button");
        Get<Slider>("Patrol_Slider").value = 23.4f;
        // The radius is shown as a whole number, so 23.4 reads 23.
        Assert.Equal("Partrol in a radius of: 23", Txt("Patrol_Text"));
        Click("Patrol_Button");
        Assert.False(Shown("Interact_Panel"));
        Host.Frame();
        Assert.Equal(Game.State.walk_around, ant.state);

        Click("Interact_Button");
        // The retired life-cycle value is written through an int cast on state.
        ant.state = (int)Ant_Brain.Life_Cycle.retiered;
        Click("Patrol_Button");
        Assert.NotEqual(Game.State.walk_around, ant.state);
        // For a retired ant, patrol neither changes its state nor queues walk_around.
        Assert.DoesNotContain(Game.State.walk_around, ant.state_list);
        NoErrors();
    }

    [Fact]
    public void Dig_ShowsProgress_PieceInMandible_BlockMovesATenth()
    {
        StartNewGame();
        GameObject rock = PlaceCave("Cave_Small", false, new Vector3(481, 113, -100)).rock[0];
        Vector3 at = rock.transform.position;
        Place(new Vector3(at.x, 113, -97), 0);
        WalkUntil(() => Brain.focused_object == rock);
        Click("Mandible_Button");
        // A dig starts at 0% and offers the helpers button.
        Assert.Equal("0% completed", Txt("Build_Progress_Text"));
        Assert.True(Shown("Dig_Helpers_Button"));
        Wait(4.1f);
        Assert.Equal(new[] { "Dirt_Piece(Clone)" }, Held);
        // After 4.1 s the player holds a dirt piece, the block has moved 0.3 along -z, and the
        // progress text is hidden.
        Assert.Equal(at.z - 0.3f, rock.transform.position.z, 3);
        Assert.False(Shown("Build_Progress_Text"));
        NoErrors();
    }

    [Fact]
    public void Dig_TenthGrubRemovesWallAndActivatesChamber_HelperAntDigsAndCarriesDirtOut()
    {
        StartNewGame();
        Chamber cave = PlaceCave("Cave_Small", false, new Vector3(481, 113, -100));
        AntColony colony = Get<AntColony>("Colony");
        int points = colony.nest_chambers.Count;
        GameObject rock = cave.rock[0], other = cave.rock[1];
        float z1 = other.transform.position.z;
        for (int i = 0; i < 4; i++) rock.GetComponent<DirtBlock>().grub();   // as the ants dig
        Place(new Vector3(rock.transform.position.x, 113, -97), 0);
        WalkUntil(() => Brain.focused_object == rock);
        Ant_Brain helper = colony.nest_ant.First(a => a.state == Game.State.sleep || !a.is_busy());
        Click("Mandible_Button");
        // Each grub counts 10%, so four read 40%.
        Assert.Equal("40% completed", Txt("Build_Progress_Text"));
        Click("Dig_Helpers_Button");
        Wait(4.1f);
        for (int i = 0; i < 4; i++) rock.GetComponent<DirtBlock>().grub();
        // The four grubs before the player's dig, that dig and four more make nine, so the cave is
        // still sealed.
        Assert.False(cave.is_active);
        rock.GetComponent<DirtBlock>().grub();
        Host.Frame();
        // The tenth grub destroys the block and activates the cave.
        Assert.True(rock == null && cave.is_active);
        // Activation adds two nest chamber points.
        Assert.Equal(points + 2, colony.nest_chambers.Count);

        Func<bool> carries = () => helper.mandidel_transform.Cast<Transform>().Any(t => t.name == "Dirt_Piece(Clone)");
        for (int i = 0; i < 40 && !carries(); i++) Wait(1);
        // Within 40 s the helper carries a dirt piece, and the cave's other rock has moved along
        // -z.
        Assert.True(carries() && other.transform.position.z < z1);
        for (int i = 0; i < 40 && carries(); i++) Wait(1);
        // The helper then drops its load within 40 s, within 10 units of nest_entrance_pos.
        Assert.InRange(Vector3.Distance(helper.transform.position, colony.nest_entrance_pos), 0, 10);
        NoErrors();
    }

    [Fact]
    public void Build_PanelAtStarter_ChosenCaveDugThenBuiltAtDock()
    {
        StartNewGame();
        GameObject starter = QueenStarter();
        Vector3 dock = starter.transform.position;
        OpenBuildPanel(starter);
        // At the queen's starter, both cave sizes are free to build.
        Assert.True(Shown("Build_Panel") && Get<Button>("Build_Panel_Cave_Small_Button").interactable && Get<Button>("Build_Panel_Cave_Large_Button").interactable);
        int n = Get<Nest_Info>("Colony").chmaber_list.Count;
        Click("Build_Panel_Cave_Small_Button");
        Assert.False(Shown("Build_Panel"));
        Wait(4.2f);
        Assert.Equal(n + 1, Get<Nest_Info>("Colony").chmaber_list.Count);
        Chamber cave = Get<Nest_Info>("Colony").chmaber_list.Last().GetComponent<Chamber>();
        Assert.Equal("Cave_Small(Clone)", cave.name);
        Assert.Equal(dock, cave.transform.Find("Dock_in").position);
        // The starter is destroyed, and the new cave's Dock_in sits where it was, with two rocks
        // and still inactive.
        Assert.True(starter == null && cave.rock.Count == 2 && !cave.is_active);
        // The first dig leaves a dirt piece in the mandible.
        Assert.Equal(new[] { "Dirt_Piece(Clone)" }, Held);
        NoErrors();
    }

    [Fact]
    public void Build_OverlappingCaveDisabled_SandboxCaveActiveAtOnce()
    {
        // The save is named Sand, and its menu entry is found by that label text.
        File.WriteAllText(Path.Combine(Host.DataPath, "Sand_savegame.dat"), "1;1\n");   // a sandbox save
        StartMenu();
        Host.Click(Named("Label").Single(g => g.GetComponent<Text>().text == "Sand").transform.parent.GetComponent<Button>());
        Click("PlaySaveButton");
        Host.Frame(); Wait(2);
        PlaceCave("Cave_Small", false, new Vector3(481, 113, -62));   // reaches z -54: the large cave's spot
        OpenBuildPanel(QueenStarter());
        Assert.True(Get<Button>("Build_Panel_Cave_Small_Button").interactable);
        // The small cave placed first blocks only the large cave's spot, so just that button is
        // disabled.
        Assert.False(Get<Button>("Build_Panel_Cave_Large_Button").interactable);
        Click("Build_Panel_Cave_Small_Button");
        Wait(4.2f);
        Chamber cave = Get<Nest_Info>("Colony").chmaber_list.Last().GetComponent<Chamber>();
        Assert.True(cave.is_active);
        // In sandbox mode the built cave is active at once, has no Rock walls, and has its
        // pos_point already in nest_chambers.
        Assert.DoesNotContain(cave.transform.Find("Walls").Cast<Transform>(), t => t.name.StartsWith("Rock"));
        Assert.Contains(cave.transform.Find("pos_point").position, Get<AntColony>("Colony").nest_chambers);
        NoErrors();
    }
}
