/*
 * Plays colony life in scene 1 and checks the results. Every test starts from a fresh scene,
 * whether through the start menu, a direct scene load or StartNewGame. It then drives ants, the
 * queen, larvae and insects through their public members and steps time with Host.Frame, Wait or
 * Until. The shared helpers look up the scene's AntColony by name and pick currently free
 * foragers, so they must only be used after the scene is loaded. Most tests end with NoErrors.
 * Timing bounds usually carry about one frame of slack, such as 4.1 s for an expected 4 s.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Colony life, played through the example's scene 1.</summary>
public class ColonyTests : GameTest
{
    /// <summary>
    /// Looked up by name on every access, so it always refers to the colony of the scene loaded
    /// last.
    /// </summary>
    static AntColony Colony => Get<AntColony>("Colony");
    /// <summary>
    /// Only x and z vary; every placed point uses the same height of 120.
    /// </summary>
    static Vector3 V(float x, float z) => new Vector3(x, 120, z);
    static Vector3 At(string name) => Obj(name).transform.position;
    static float Dist(Component a, Vector3 b) => Vector3.Distance(a.transform.position, b);
    /// <summary>
    /// Rounds to four decimals so that float tuples compare exactly; for example, 0.3f and 1 - 0.7f
    /// both become 0.3.
    /// </summary>
    static (double, double, double) R(float a, float b, float c) => (System.Math.Round(a, 4), System.Math.Round(b, 4), System.Math.Round(c, 4));
    /// <summary>
    /// Evaluated at call time, so Free() and Free(1) called one after the other give two different
    /// ants only while the first stays free. First throws if fewer than skip + 1 foragers are free.
    /// </summary>
    static Ant_Brain Free(int skip = 0) => Colony.fouragier_ant.Where(a => !a.is_busy()).Skip(skip).First();
    /// <summary>
    /// Trail marks and enemy marks differ only by clone name, so the name picks the kind; destroyed
    /// marks drop out because only live scene objects are searched.
    /// </summary>
    static List<Pheromon> Marks(string name = "Pheromone(Clone)") =>
        Host.SceneObjects().Where(g => g.name == name).Select(g => g.GetComponent<Pheromon>()).ToList();

    /// <summary>Runs frames until the condition holds, failing after max seconds.</summary>
    static void Until(System.Func<bool> done, float max, string what)
    {
        // done is tested before each frame, so a condition that already holds costs no frame. The
        // assert fires only on a frame where done is still false and max seconds have passed.
        float end = Time.time + max;
        while (!done()) { Assert.True(Time.time < end, "not within " + max + " s: " + what); Host.Frame(); }
    }

    /// <summary>A forager far from food walks north laying a trail toward target after delay s.</summary>
    static Ant_Brain Trail(GameObject target, float delay)
    {
        Ant_Brain f = Free();
        f.transform.position = V(560, 150);
        f.stop();
        // The target object is set before marking starts, so the marks dropped on this walk refer
        // to it; with null the trail has no target.
        f.current_destiantion_object = target;
        f.start_pheromon_creater(delay);
        f.go_to(V(560, 200), 4); f.go_to(V(560, 210), 4);
        // Start, the two queued walks and stop all run in one call sequence. Callers then watch
        // is_pheromon_set and the mark count to see when marking really starts and ends.
        f.stop_pheromon_creater();
        return f;
    }

    /// <summary>
    /// Sizes 0 to 3 are dropdown indices. The last row loads scene 1 without the menu, so no size
    /// is chosen.
    /// </summary>
    [Theory]
    [InlineData(0, 8, 4)]
    [InlineData(1, 18, 6)]
    [InlineData(2, 40, 10)]
    [InlineData(3, 70, 30)]
    [InlineData(-1, 50, 50)] // no Game_Info: the inspector counts
    public void NewColony_SizeGivesForagersAndNestAntsAtEntrance_WinglessQueenAtNest(int size, int foragers, int nest)
    {
        if (size < 0) Host.LoadScene(1);
        else
        {
            StartMenu();
            Get<Text>("NameInput").text = "Colony1";
            // For size 0 the stub's dropdown already holds 0, so its setter fires no
            // onValueChanged; only the other sizes reach the event's listeners this way.
            Get<Dropdown>("SizeDropdown").value = size;
            Click("NewGameButton");
            Click("GoButton");
        }
        // The load screen is still up at 1.25 s with no foragers spawned, and is gone 0.1 s later
        // with all ants in place.
        Wait(1.25f);
        Assert.True(Obj("Load_Screen").activeSelf);
        Assert.Empty(Colony.fouragier_ant);
        Wait(0.1f);
        Assert.False(Obj("Load_Screen").activeSelf);
        AntColony c = Colony;
        Assert.Equal((foragers, nest), (c.fouragier_ant.Count, c.nest_ant.Count));
        foreach (Ant_Brain a in c.fouragier_ant.Concat(c.nest_ant))
        {
            // Each ant must stand within 0.01 of the entrance and already be updating.
            Assert.True(Dist(a, At("Nest_Entrance")) < 0.01f && a.is_updating);
            float s = a.transform.localScale.x; // the soldier roll (0.7 to 1.5) scales the ant
            // The upper bound is 1.3 times the highest roll: 1.3 × 1.5 = 1.95.
            if (a.name.Contains("soldier")) Assert.InRange(s, 1.3f, 1.3f * 1.5f);
            else Assert.InRange(s, 0.7f, a.caste == 0 ? 1 : 1.5f);
        }
        Assert.All(c.fouragier_ant, a => Assert.Equal(0, a.caste));
        // A single tuple compare requires both caste 1 and a worker name for every nest ant.
        Assert.All(c.nest_ant, a => Assert.Equal((1, true), (a.caste, a.name.Contains("worker"))));
        // The predicate demands exactly one scene object with a queen brain; a second queen or
        // none fails here.
        Ant_Queen_Brain q = Assert.Single(Host.SceneObjects().Select(g => g.GetComponent<Ant_Queen_Brain>()), b => b != null);
        Assert.Same(c.ant_queen, q.gameObject);
        Assert.Equal(At("Nest_Center"), q.transform.position);
        Assert.False(q.is_winged || q.wing.activeSelf);
        Assert.Equal(2.5f, q.transform.localScale.x);
        NoErrors();
    }

    [Fact]
    public void WorkerRoutine_NestAntsWalkChambersAndRest_ParamsFall_TiredWorkerRecharges()
    {
        StartNewGame();
        AntColony c = Colony;
        Ant_Brain n = c.nest_ant[0];
        // 80 s: energy, water, power fall every 10 s (+-0.5); nest ants stop walking only at a chamber
        // point and rest 30 to 60 s (+ the 4 s sleep after); foragers never rest.
        var falls = new List<float>();
        // Holds the time each nest ant fell asleep, so the rest length can be measured when it
        // wakes.
        var since = new Dictionary<Ant_Brain, float>();
        var last = c.nest_ant.ToDictionary(a => a, a => a.state);
        float energy = n.enegy_level;
        int rests = 0;
        for (float end = Time.time + 80; Time.time < end; )
        {
            Host.Frame();
            // Each change of the first nest ant's energy counts as one fall, stamped with its
            // frame time.
            if (n.enegy_level != energy) { falls.Add(Time.time); energy = n.enegy_level; }
            foreach (Ant_Brain a in c.nest_ant)
            {
                // A nest ant may stop wandering only within 4.01 of a chamber point.
                if (last[a] == State.wander && a.state != State.wander)
                    Assert.Contains(c.nest_chambers, p => Dist(a, p) <= 4.01f);
                if (a.state == State.sleep && last[a] != State.sleep) since[a] = Time.time;
                // The 64.1 bound is the longest rest of 60 s, plus the 4 s sleep after it, plus a
                // tenth of slack. Ants asleep from before the loop have no entry in since and are
                // skipped.
                if (a.state != State.sleep && last[a] == State.sleep && since.ContainsKey(a)) { Assert.InRange(Time.time - since[a], 30, 64.1f); rests++; }
                last[a] = a.state;
            }
            Assert.DoesNotContain(c.fouragier_ant, a => a.state == State.sleep);
            // Wandering foragers must stay within 110 of the entrance along z.
            Assert.DoesNotContain(c.fouragier_ant, a => a.state == State.wander && Mathf.Abs(a.transform.position.z - c.nest_entrance_pos.z) > 110);
        }
        // With one fall about every 10 s, 80 s must give at least 7 falls.
        Assert.True(rests > 0 && falls.Count >= 7);
        for (int i = 1; i < falls.Count; i++) Assert.InRange(falls[i] - falls[i - 1], 9.49f, 10.51f);
        // After k falls, energy and water are 1 − 0.1k and power is 1 − 0.2k; for k = 7 that gives
        // 0.3, 0.3 and −0.4.
        Assert.Equal(R(1 - 0.1f * falls.Count, 1 - 0.1f * falls.Count, 1 - 0.2f * falls.Count), R(n.enegy_level, n.water_level, n.power_level));

        n.stop(); // a free worker at zero energy, as update_params finds it
        n.enegy_level = 0;
        // The check runs by hand on a worker that is free and at zero energy.
        n.GetComponent<Ant_Behaviour>().check_health_params();
        Until(() => n.state == State.sleep, 30, "sleep in the nest");
        Assert.True(Dist(n, c.nest.position) <= 10);
        float slept = Time.time;
        Until(() => n.state == State.charge, 6, "recharge");
        // Recharging begins 5 s, within a tenth, after falling asleep near the nest.
        Assert.InRange(Time.time - slept, 4.9f, 5.1f);
        float e = n.enegy_level, p = n.power_level;
        Host.Frame();
        // One frame of charging adds 1 to energy and power, capped at 1; the third slot is only a
        // 0 so that R can be reused.
        Assert.Equal(R(Mathf.Min(1, e + 1), Mathf.Min(1, p + 1), 0), R(n.enegy_level, n.power_level, 0));
        Until(() => n.state == State.wander, 30, "back at the entrance");
        Assert.True(Dist(n, c.nest_entrance.position) <= 10);
        NoErrors();
    }

    [Fact]
    public void Foraging_EatTakePieceTrailCarryReleaseReturn()
    {
        StartNewGame();
        AntColony c = Colony;
        GameObject apple = Obj("Apple");
        Ant_Brain f = Free();
        // The ant is placed 4 units south of the apple, near enough for it to start eating without
        // any order.
        f.transform.position = apple.transform.position + new Vector3(0, 0, -4);
        Until(() => f.state == State.eat, 5, "eating");
        Until(() => f.mandidel_transform.childCount > 0, 5.1f, "a piece taken");
        // One piece taken shrinks the apple's scale from 2 to 1.9, the same 0.1 per bite as in
        // FoodSource_ShrinksABiteEach_GoneAfterTwenty.
        Assert.Equal(1.9f, apple.transform.localScale.x, 4);
        GameObject piece = f.mandidel_transform.GetChild(0).gameObject;
        Assert.Equal("Apple_Piece(Clone)", piece.name);
        Host.Frame();
        // The frame after taking the piece, the trail is on and points back to the apple.
        Assert.True(f.is_pheromon_set);
        Assert.Same(apple, f.current_destiantion_object);
        // The trail ends at the food chamber while the piece is still held; it is released within
        // 1.1 s.
        Until(() => !f.is_pheromon_set, 60, "at the food chamber");
        Assert.True(Dist(f, c.food_chamber.position) <= 10);
        Assert.Same(f.mandidel_transform, piece.transform.parent);
        Until(() => piece.transform.parent == null, 1.1f, "released");
        // The released piece goes into both the general food list and the apple list, and its
        // reservation is cleared.
        Assert.True(c.food.Contains(piece) && c.apple_list.Contains(piece));
        Assert.False(piece.GetComponent<Grabable_Object>().is_reservated);
        Until(() => f.state == State.wander, 60, "back at the entrance");
        Assert.True(Dist(f, c.nest_entrance.position) <= 10);
        NoErrors();
    }

    [Fact]
    public void Pheromones_TrailMarksPointToTarget_Expire_FreeAntFollowsToTarget()
    {
        StartNewGame();
        GameObject apple2 = Obj("Apple_2");
        // Picked before Trail takes Free(), so this is the second free forager and not the trail
        // layer.
        Ant_Brain g = Free(1);
        Trail(apple2, 1);
        // With a delay of 1, the first mark appears within 1.1 s; the next one follows 4 s later.
        Until(() => Marks().Count == 1, 1.1f, "first mark");
        Pheromon m = Marks()[0];
        float dropped = Time.time;
        Assert.Same(apple2, m.targetObject);
        Until(() => Marks().Count == 2, 4.1f, "second mark");
        Assert.InRange(Time.time - dropped, 3.9f, 4.1f);

        g.transform.position = m.transform.position + new Vector3(2, 0, 0);
        Host.Frame(); Host.Frame();
        // Two frames after standing 2 units from the mark, the ant's first destination is the
        // mark's target itself.
        Assert.Equal(apple2.transform.position, g.destiantion_list[0]);
        Until(() => g.state == State.eat, 60, "eating at the trail's target");
        Assert.True(Dist(g, apple2.transform.position) < 6);
        // The allowance is what remains of 61 s since the drop; the mark must vanish 60 s, within
        // a tenth, after it appeared.
        Until(() => m == null, 61 - (Time.time - dropped), "mark gone");
        Assert.InRange(Time.time - dropped, 59.9f, 60.1f);
        NoErrors();
    }

    [Fact]
    public void Queen_LaysEggsAtAbdomenWhileEnergyLasts_SleepsIdle_MovesWhenCalled()
    {
        StartNewGame();
        Ant_Queen_Brain q = Colony.ant_queen.GetComponent<Ant_Queen_Brain>();
        var eggs = new HashSet<GameObject>();
        for (float end = Time.time + 120; Time.time < end; )
        {
            float e = q.enegy_level;
            Host.Frame();
            Assert.Contains(q.state, new[] { State.stop, State.sleep, State.lay_egg });
            // HashSet.Add is true only for an egg not seen before, so each egg is checked once, on
            // the frame it appears.
            foreach (GameObject egg in GameObject.FindGameObjectsWithTag("egg").Where(eggs.Add))
            {
                Assert.Equal(q.abdomen.position, egg.transform.position);
                // e is the energy read before the frame, so laying needs non-negative energy and
                // costs exactly 0.2.
                Assert.True(e >= 0, "laid at energy " + e);
                Assert.Equal(e - 0.2f, q.enegy_level, 4);
            }
        }
        // Laying only stops once energy is below zero; at least one egg must have been laid.
        Assert.True(eggs.Count > 0 && q.enegy_level < 0);
        q.call_for_new_queen_pos(At("Larva_Store"));
        Until(() => Dist(q, At("Larva_Store")) <= 5, 30, "queen at the new place");
        NoErrors();
    }

    [Fact]
    public void Brood_EggHatches_LarvaFedByNestAnt_GrowsAndPupatesIntoForager()
    {
        StartNewGame();
        AntColony c = Colony;
        c.ant_queen.GetComponent<Ant_Behaviour_Queen>().lay_egg();
        Until(() => GameObject.FindGameObjectsWithTag("egg").Length == 1, 1.1f, "egg laid");
        // Negative energy keeps the queen from laying again, so only one egg exists.
        c.ant_queen.GetComponent<Ant_Brain>().enegy_level = -1; // spent: this egg is the only one
        GameObject egg = GameObject.FindGameObjectsWithTag("egg")[0];
        List<GameObject> Larvae() => Host.SceneObjects().Where(o => o.name == "Larva(Clone)").ToList();
        var old = Larvae();
        float laid = Time.time;
        // While the egg exists, old is refreshed every frame. On the hatch frame it keeps the list
        // from just before, so the new larva is the one missing from old. The null test is always
        // true; only egg == null ends the wait.
        Until(() => (old = egg != null ? Larvae() : old) != null && egg == null, 91, "hatched");
        Assert.InRange(Time.time - laid, 30, 90.1f);
        Larva_Brain l = Larvae().Except(old).Single().GetComponent<Larva_Brain>();
        Assert.False(l.is_prefab);

        var texts = new HashSet<string>();
        int fed = 0;
        float food = l.food, growth = l.growth, scale = l.transform.localScale.x;
        Ant_Brain feeder = null;
        GameObject piece = null;
        while (l != null)
        {
            Host.Frame();
            texts.Add(Get<Text>("Info_Text").text);
            // The first nest ant with feed queued is taken as the feeder, and it must be within 40
            // of the larva.
            if (feeder == null && (feeder = c.nest_ant.FirstOrDefault(a => a.state_list.Contains(State.feed))) != null)
                Assert.True(Dist(feeder, l.transform.position) <= 40);
            if (feeder != null && piece == null && feeder.mandidel_transform.childCount > 0) piece = feeder.mandidel_transform.GetChild(0).gameObject;
            // Pupation destroys the larva during a frame, so it is checked again before reading
            // its fields.
            if (l == null) break;
            if (l.growth != growth)
            {
                // A growth step costs 0.3 food, floored at 0, and adds 0.1 growth and 2.75 scale.
                Assert.Equal(R(Mathf.Max(0, food - 0.3f), growth + 0.1f, scale + 2.75f), R(l.food, l.growth, l.transform.localScale.x));
                (food, growth, scale) = (l.food, l.growth, l.transform.localScale.x);
            }
            else if (l.food != food)
            {
                Assert.Equal(food + 1, l.food, 4);
                // ReferenceEquals ignores Unity's destroyed-object null, so a piece that was
                // carried and has since been used up still counts as carried.
                Assert.False(ReferenceEquals(piece, null), "the feeder carried no piece");
                // The == null check uses Unity's overload, so it holds once the piece is
                // destroyed.
                Assert.True(piece == null && !c.food.Any(f => ReferenceEquals(f, piece)), "the fed piece is used up");
                (food, feeder, piece, fed) = (l.food, null, null, fed + 1);
            }
            Assert.True(Time.time < laid + 400, "larva not done");
        }
        // The larva is fed exactly twice before it pupates.
        Assert.Equal(2, fed);
        Ant_Brain born = c.fouragier_ant.Last();
        Assert.Equal(("Black garden ant worker(Clone)", true), (born.name, born.is_updating));
        // && makes the condition true only on a frame showing a text not yet collected, once the
        // birth message is among those collected.
        Until(() => texts.Add(Get<Text>("Info_Text").text) && texts.Contains("A new ant was born."), 80, "birth message");
        Assert.Contains("The queen laid an egg.", texts);
        Assert.Contains("A larva hatched.", texts);
        NoErrors();
    }

    [Fact]
    public void Enemies_SpawnedWaspAttacks_AntMarksAndFightsIt_DeadWaspCarriedIntoFoodSource()
    {
        StartNewGame();
        Player_Brain pb = Get<Player_Brain>("player");
        pb.transform.position = V(520, 104); // into the spawner's trigger
        Host.Frame();
        // One frame inside the trigger replaces the spawner with a wasp 6 units north of the
        // player.
        Assert.Null(Host.Find("Wasp_Spawner"));
        GameObject w = Obj("Wasp(Clone)");
        Insect_Brain wb = w.GetComponent<Insect_Brain>();
        Assert.Equal(V(520, 110), w.transform.position);
        Host.Frame(); Host.Frame();
        float hp = pb.health_level;
        Wait(1);
        // One second of the wasp's attack takes 0.1 off the player's health.
        Assert.Equal(hp - 0.1f, pb.health_level, 3);

        Ant_Brain a = Free();
        a.transform.position = w.transform.position + new Vector3(3, 0, 0);
        Host.Frame();
        // One frame after the forager is placed 3 units away, exactly one enemy mark exists,
        // pointing at the wasp.
        Assert.Same(w, Marks("Enemy_Pheromone(Clone)").Single().targetObject);
        int hits = 0, rests = 0;
        for (float end = Time.time + 30; Time.time < end; )
        {
            (float whp, float e) = (wb.health_level, a.enegy_level);
            Host.Frame();
            if (wb.health_level < whp)
            {
                hits++;
                // Damage scales with distance: at a distance equal to min_attack_dist a hit takes
                // 0.1, and at twice that distance 0.2. Each hit costs the ant 0.2 energy.
                Assert.Equal(Dist(a, w.transform.position) / a.min_attack_dist * 0.1f, whp - wb.health_level, 4);
                Assert.Equal(e - 0.2f, a.enegy_level, 4);
            }
            // A rest happens only below 0.5 energy and restores 0.2 per frame in which energy
            // rises.
            if (a.enegy_level > e) { rests++; Assert.True(e < 0.5f); Assert.Equal(e + 0.2f, a.enegy_level, 4); }
        }
        Assert.True(hits >= 2 && rests >= 1, hits + " hits, " + rests + " rests");

        wb.health_level = -0.09f; // a long fight later
        Until(() => !wb.is_updating, 30, "wasp dies");
        // From −0.09, at least one more hit is needed to reach −0.1, the level at which the wasp
        // has died.
        Assert.True(wb.health_level <= -0.1f && wb.animator.animate_string == "die");
        float died = Time.time;
        Until(() => w.GetComponent<Insect_Brain>() == null, 2.1f, "wasp becomes a load");
        // The brain gives way to a carrying load 2 s, within a tenth, after death.
        Assert.InRange(Time.time - died, 1.9f, 2.1f);
        Carrying_Object load = w.GetComponent<Carrying_Object>();
        Assert.True(load.is_carring && w.GetComponent<SphereCollider>().radius == 1);

        // Free ants that walk into the load hand themselves to it and, 4 s later, carry it to the
        // nest entrance, faster the more they are; there it becomes food that foragers take in.
        List<Ant_Brain> free = Colony.fouragier_ant.Where(x => !x.is_busy() && x != a).ToList();
        Ant_Brain b1 = free[0], b2 = free[1];
        b1.transform.position = w.transform.position + new Vector3(2, 0, 0);
        Wait(4.1f);
        Assert.Equal(new[] { b1.gameObject }, load.carryier_ant);
        // Load speed is 0.2 per carrier: 0.2 for one, 0.4 for two.
        Assert.Equal(0.2f, load.nav_agent.speed, 4);
        b2.transform.position = w.transform.position + new Vector3(-2, 0, 0);
        Wait(4.1f);
        Assert.Contains(b2.gameObject, load.carryier_ant);
        Assert.Equal(load.carryier_ant.Count * 0.2f, load.nav_agent.speed, 4);
        Assert.Equal(State.cary, b1.state);
        // This keeps a reference to the load's carrier list, so the carriers can still be checked
        // after the Carrying_Object is removed.
        List<GameObject> carriers = load.carryier_ant;
        Until(() => w.GetComponent<Food_Source>() != null, 300, "food source");
        Assert.All(carriers, c => Assert.Null(c.transform.parent));
        // The load turns into a food source within 5 of the nest entrance, tagged food_source and
        // giving protein pieces.
        Assert.True(Dist(w.transform, Colony.nest_entrance_pos) <= 5 && w.tag == "food_source");
        Assert.Same(Get<Loader>("Loader").prefba_protein, w.GetComponent<Food_Source>().food_piece);
        Host.Frame(); Host.Frame();
        Assert.Null(w.GetComponent<Carrying_Object>());
        // Two frames later the load component is gone, and the first carrier navigates on by
        // itself.
        Assert.Equal(State.navigate_to_place, b1.state);
        Until(() => Colony.protein_list.Count > 0, 120, "insect protein carried in");
        // Eaten up, the food source goes, and its former carriers stay.
        Food_Source eaten = w.GetComponent<Food_Source>();
        // Bites are capped at 25; twenty bites are enough to remove a food source.
        for (int i = 0; i < 25 && w != null; i++) { eaten.eat_piece(); Host.Frame(); }
        Assert.True(w == null);
        // Destroying the food source must not destroy the ants that carried it.
        Assert.All(carriers, c => Assert.True(c != null));
        NoErrors();
    }

    [Fact]
    public void Orders_Patrol_FollowUnfollow_GuardQueen_GoToPlace_WalkInNest()
    {
        StartNewGame();
        AntColony c = Colony;
        Transform player = Obj("player").transform;
        // Each of these ants gets its own order: patrol, follow the player, guard the queen, go to
        // Food_Store, walk in the nest, and go to chamber 1.
        Ant_Brain p = Free(), f = Free(1), n = c.nest_ant[0], g = c.nest_ant[1], w = c.nest_ant[2], h = c.nest_ant[3];
        p.transform.position = V(560, 150);
        p.call_for_partrol(10);
        f.is_called_to_follow_player(player.gameObject);
        g.GetComponent<Ant_Behaviour>().guard_queen();
        n.interuppt_and_go_to(Obj("Food_Store"));
        w.GetComponent<Ant_Behaviour>().walk_around_in_nest();
        h.stop();
        h.go_to_nest_chamber(1);
        Host.Frame();
        // One frame after the walk-in-nest order, the nest walker's first destination must be one
        // of the chamber points.
        Vector3 chamber = w.destiantion_list[0];
        Assert.Contains(chamber, c.nest_chambers);
        // The player moves away, so the follower has to track a new position.
        player.position = V(540, 60);
        Ant_Queen_Brain q = c.ant_queen.GetComponent<Ant_Queen_Brain>();
        q.call_for_new_queen_pos(At("Larva_Store"));
        bool walked = false, arrived = false;
        // Keeps the distance from the last frame on which this ant was still navigating, so it
        // ends as the point where it left its walk to chamber 1.
        float to_chamber = float.MaxValue; // while h walks to chamber 1
        for (float end = Time.time + 60; Time.time < end; )
        {
            Host.Frame();
            Assert.Equal(State.walk_around, p.state); // forever, within its square (+ a turn)
            // A patrol radius of 10, plus 2 for turning, bounds a 12-unit square around the
            // starting point.
            Assert.True(Mathf.Abs(p.transform.position.x - 560) <= 12 && Mathf.Abs(p.transform.position.z - 150) <= 12, "patrol at " + p.transform.position);
            walked |= Dist(w, chamber) <= 5;
            arrived |= Dist(n, At("Food_Store")) <= 0.4f;
            if (h.state == State.navigate_to_place) to_chamber = Dist(h, c.nest_chambers[1]);
        }
        Assert.True(walked && arrived && to_chamber <= 10.2f, "chamber 1 left at " + to_chamber);
        Assert.True(Dist(f, player.position) <= 5 && f.state == State.navigate_to_living_object, "follower at " + f.transform.position);
        Assert.True(Dist(g, q.transform.position) <= 5, "guard at " + g.transform.position);
        // After unfollow, half a second is enough for the follower to drop the living-object
        // navigation.
        f.unfollow(player.gameObject);
        Wait(0.5f);
        Assert.NotEqual(State.navigate_to_living_object, f.state);
        NoErrors();
    }

    [Fact]
    public void Orders_TurnToPlayer_LookAtAnt_Trophallaxis_QueenFetchesFood()
    {
        StartNewGame();
        AntColony c = Colony;
        Transform player = Obj("player").transform;
        Ant_Brain s = Free(), t = Free(1), o = Free(2), k = c.nest_ant[0];
        foreach (Ant_Brain a in new[] { s, t, o }) a.stop();
        s.GetComponent<Ant_Behaviour>().see_player(player.gameObject);
        t.interrupt_turn_to(player.gameObject, 10);
        o.GetComponent<Ant_Behaviour>().See_other_Ant(s.gameObject);
        k.is_called_to_feed_player(player.gameObject);
        Host.Frame(); Host.Frame();
        // Two frames after the orders, each ant runs the state its order calls for.
        Assert.Equal((State.turn_to, State.turn_to, State.look_at_something, State.give_food), (s.state, t.state, o.state, k.state));
        Wait(3.1f);
        // Looking at another ant ends within 3.1 s.
        Assert.NotEqual(State.look_at_something, o.state);
        Wait(1);
        // By 4.1 s the turn from seeing the player has ended, while the 10 s interrupt turn still
        // runs.
        Assert.Equal((false, true), (s.state == State.turn_to, t.state == State.turn_to));
        Vector3 look = player.position - t.transform.position;
        // Only the horizontal part of the direction to the player counts; the turned ant must face
        // within 5 degrees of it.
        Assert.True(Vector3.Angle(t.transform.forward, new Vector3(look.x, 0, look.z)) < 5);
        // The feeding ant stands about 2.7 units in front of the player, within 1.1, and plays its
        // eat animation.
        Assert.True(Dist(k, player.position + player.forward * 2.7f) <= 1.1f && k.animator.animate_string == "eat", "feeder at " + k.transform.position);
        Wait(6);
        // By 10.1 s both the 10 s turn and the feeding have ended.
        Assert.False(t.state == State.turn_to || k.state == State.give_food);

        Until(() => c.food.Count > 0, 60, "food stored");
        GameObject food = c.food[0];
        Ant_Queen_Brain q = c.ant_queen.GetComponent<Ant_Queen_Brain>();
        q.enegy_level = -1; // spent: no egg to cut the errand short
        q.stop();
        // The order reserves a stored food piece at once; the queen then carries it and drops it
        // within 4 of herself.
        q.GetComponent<Ant_Behaviour_Queen>().recive_order("f_larva");
        Assert.True(food.GetComponent<Food>().is_reservated);
        Until(() => food.transform.parent == q.mandidel_transform, 30, "queen holds the food");
        Until(() => food.transform.parent == null, 5, "queen drops it");
        Assert.True(Dist(food.transform, q.transform.position) < 4);
        NoErrors();
    }

    [Fact]
    public void HealthCheck_OnlyWorkers_DyingWorkerGetsNoRest_BusyWorkerKeepsItsTasks()
    {
        StartNewGame();
        Ant_Brain forager = Free(), dying = Colony.nest_ant[0], busy = Colony.nest_ant[1];
        // All three ants are free and at zero energy, so only caste, health and queued work tell
        // them apart.
        foreach (Ant_Brain a in new[] { forager, dying, busy }) { a.stop(); a.enegy_level = 0; }
        dying.health_level = -0.2f;
        // Two sleeps queued make this worker busy before the check runs.
        busy.Sleep(30); busy.Sleep(30);
        foreach (Ant_Brain a in new[] { forager, dying, busy }) a.GetComponent<Ant_Behaviour>().check_health_params();
        Assert.Empty(forager.state_list);
        Assert.Empty(dying.state_list);
        // The check leaves the forager and the dying worker without work, and the busy worker's
        // queue unchanged.
        Assert.Equal(new[] { State.sleep, State.sleep }, busy.state_list);
        Wait(2.1f);
        // Within 2.1 s only the dying worker has been destroyed.
        Assert.True(dying == null && forager != null && busy != null);
    }

    [Fact]
    public void Release_StoresFoodPiecesInTheirLists_DirtIsNoFood()
    {
        StartNewGame();
        AntColony c = Colony;
        Loader l = Get<Loader>("Loader");
        // Spawns a berry, a protein and a dirt piece; each nest ant grabs one and releases it at
        // once.
        GameObject[] pieces = new[] { l.prfeba_berry, l.prefba_protein, Get<Player_Brain>("player").dirt_piece }.Select(Object.Instantiate).ToArray();
        for (int i = 0; i < 3; i++) { c.nest_ant[i].stop(); c.nest_ant[i].get_grabbale_object(pieces[i]); c.nest_ant[i].release_mandibuale(); }
        Wait(4.5f);
        // Food lists the berry and then the protein; the dirt piece is in no list.
        Assert.Equal(pieces.Take(2), c.food);
        Assert.Equal(new[] { pieces[0] }, c.berry_list);
        Assert.Equal(new[] { pieces[1] }, c.protein_list);
        Assert.Empty(c.apple_list);
        NoErrors();
    }

    [Fact]
    public void FoodSource_ShrinksABiteEach_GoneAfterTwenty()
    {
        StartNewGame();
        Food_Source s = Get<Food_Source>("Berry_Bush");
        for (int i = 1; i <= 20; i++)
        {
            Assert.True(s != null, "gone after " + (i - 1));
            s.eat_piece();
            // Each bite takes 0.1 off a scale of 2, so bite 20 brings it to 0, and a frame later
            // the source is destroyed.
            Assert.Equal(2 - 0.1f * i, s.transform.localScale.x, 4);
            Host.Frame();
        }
        Assert.True(s == null);
    }

    [Fact]
    public void Pheromones_TrailWithoutTargetStops_MarkWithoutTargetLeadsAlongItsDirection()
    {
        StartNewGame();
        Ant_Brain g = Free(1), f = Trail(null, 0.5f);
        Until(() => f.is_pheromon_set, 0.1f, "trail on");
        // Without a target, the trail turns on within 0.1 s and off again within 0.6 s, leaving no
        // mark.
        Until(() => !f.is_pheromon_set, 0.6f, "trail off");
        Assert.Empty(Marks());

        Player_Brain pb = Get<Player_Brain>("player");
        pb.transform.position = V(540, 100);
        // A zero vector and an empty name give a mark with no target, pointing along the player's
        // forward direction.
        pb.create_perhomon(Vector3.zero, "");
        Pheromon m = Marks().Single();
        Assert.Null(m.targetObject);
        Assert.Equal(pb.transform.forward, m.pointer_direction);
        // The player walks away so that only the mark guides the ant.
        pb.transform.position = V(481, 30);
        Vector3 at = g.transform.position = m.transform.position + new Vector3(2, 0, 0);
        Host.Frame(); Host.Frame();
        // A mark without a target sends the ant first to the mark and then 5 units further along
        // its pointer.
        Assert.Equal(new[] { m.transform.position, m.transform.position + m.pointer_direction * 5 }, g.destiantion_list);
        NoErrors();
    }

    [Fact]
    public void Larva_WellFedAtFullGrowth_PupatesIntoPrincess_BestFedIntoMale()
    {
        StartNewGame();
        AntColony c = Colony;
        Get<Loader>("Loader").generate_larvas(1, At("Larva_Store"), 2f, 0.9f);
        Get<Loader>("Loader").generate_larvas(1, At("Larva_Store"), 3f, 0.9f);
        Wait(10.1f);
        // No larva has pupated by 10.1 s; by 15.1 s both have.
        Assert.Empty(c.queen_ant);
        Wait(5);
        Ant_Queen_Brain p = Assert.IsType<Ant_Queen_Brain>(Assert.Single(c.queen_ant));
        Assert.True(p.caste == 1 && p.is_updating && p.is_winged);
        Assert.True(Assert.Single(c.male_ant).name.Contains("male"));
        // The forager count stays at the 8 that size 0 gives, so neither larva became a forager.
        Assert.Equal(8, c.fouragier_ant.Count);
        NoErrors();
    }

    [Fact]
    public void Insect_DrainsTheAntItAttacks_FightEndsAtZeroHealth()
    {
        StartNewGame();
        Transform player = Obj("player").transform;
        player.position = V(520, 104);
        Host.Frame();
        // The player leaves the trigger on the next line, so the wasp's first target is the
        // forager.
        player.position = V(481, 30); // walks off before the wasp notices
        Insect_Brain w = Get<Insect_Brain>("Wasp(Clone)");
        Ant_Brain a = Free();
        a.transform.position = w.transform.position + new Vector3(2, 0, 0);
        // The wasp turns on the ant within 0.1 s of its placement 2 units away.
        Until(() => w.state == State.attack_enemy, 0.1f, "wasp attacks the ant");
        float start = Time.time;
        Until(() => w.state != State.attack_enemy, 11, "fight over");
        // The fight lasts 10 s, within a tenth, and ends with the ant dead.
        Assert.InRange(Time.time - start, 9.9f, 10.1f);
        Assert.True(a.health_level <= 0 && a.animator.animate_string == "die");
        Wait(2.1f);
        // The dead ant is destroyed within 2.1 s.
        Assert.True(a == null);
        NoErrors();
    }
}
