/*
 * Builds one species' game scene in code: flat terrain, the colony and its nest anchor points,
 * templates for ants, insects, food, larvae and eggs, and the starting and template chambers. It
 * then adds the cameras, the player, the managers and the UI canvases, and finally turns the
 * templates into prefabs. Local helpers inside BuildGame capture the terrain, colony, player, info
 * and pheromone objects made before them, so those objects must exist before the helpers run.
 * Parts are wired by assigning fields and adding button listeners, and the order matters where one
 * object reads another. The partial G class gains Pheromone and Piece, the two template shapes
 * that are built more than once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scenes 1..N, the game of one species: the objects that the scene file would hold, and their wiring.
/// The terrain is flat at y 120 for z >= 0; the nest lies under the ground at z < 0 (chamber floors at
/// y 113). Ants leave it at Nest_Entrance (z 18, in the z &lt;= 29 band where they walk the NavMesh) and
/// forage on the terrain beyond.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Both values are used throughout BuildGame, including by the height function. Changing Ground
    /// moves the surface objects but not the chambers and stores placed at Floor.
    /// </summary>
    const float Ground = 120, Floor = 113;

    /// <summary>
    /// species picks the name from Species that prefixes the four ant template names. An index
    /// outside that collection throws before anything is built.
    /// </summary>
    static void BuildGame(int species)
    {
        string sp = Species[species];

        // ---- world and colony ----
        GameObject land = G.Go("Terrain");
        land.tag = "terrain";
        Terrain terrain = land.AddComponent<Terrain>();
        // The height function ignores x and z and returns Ground everywhere, which makes the
        // surface flat.
        terrain.terrainData = new TerrainData { size = new Vector3(1000, 600, 1000), heightFunc = (x, z) => Ground };
        land.AddComponent<TerrainCollider>();
        // Placed at the nest centre's x and z but at surface height, above the chambers that lie
        // below it. It is on its own layer, 11.
        GameObject bottom = G.Go("Bottom_Plane", null, new Vector3(481, Ground, -30)); // the ground over the nest
        bottom.layer = 11;
        bottom.AddComponent<MeshRenderer>();

        AntColony colony = G.Go("Colony").AddComponent<AntColony>();
        // A single Nest_Info instance is shared: the colony points to it, and the chamber list,
        // both build panels, Data_Manager and Colony_Manager below all use the same one.
        Nest_Info nest = colony.nest_info = colony.gameObject.AddComponent<Nest_Info>();
        // AntCore walks foragers to x = entrance x + [-100, 100], z = entrance y (120) + [-100, 100].
        colony.terrain_area_x = colony.terrain_area_z = new Vector2(-100, 100);
        // The entrance is on the surface just in front of the nest. The nest centre, food store
        // and larva store share their x and z with the Queen_Chamber, Food_Chamber and
        // Larva_Chamber built later, so moving one means moving its partner too.
        colony.nest_entrance = G.Go("Nest_Entrance", null, new Vector3(481, Ground, 18)).transform;
        colony.nest = G.Go("Nest_Center", null, new Vector3(481, Floor, -30)).transform;
        colony.food_chamber = G.Go("Food_Store", null, new Vector3(461, Floor, -10)).transform;
        colony.larva_chamber = G.Go("Larva_Store", null, new Vector3(501, Floor, -10)).transform;
        Info info = G.Go("Info").AddComponent<Info>();
        info.messages.AddRange(new[] { "Welcome to your colony!", "Forage, dig and grow your colony.",
            "The queen laid an egg.", "A larva hatched.", "A new ant was born." });
        // Starts 12 units beyond the entrance (z 30 against z 18) on the same x. The 180 degree
        // yaw below turns its forward from +z to -z.
        GameObject player = G.Go("player", null, new Vector3(481, Ground, 30));
        player.transform.rotation = Quaternion.Euler(0, 180, 0); // facing the nest entrance

        // ---- templates, made prefab assets at the end ----
        GameObject phero = G.Pheromone("Pheromone"), phero2 = G.Pheromone("Enemy_Pheromone");
        // The arguments are object name, shown name, energy, protein and type. Only type "default"
        // makes a piece food. Apple and berry give 1 energy, protein gives 0.5 energy and 1
        // protein, and dirt gives nothing and is not food.
        GameObject apple = G.Piece("Apple_Piece", "Apple piece", 1, 0, "default");
        GameObject berry = G.Piece("Berry", "Berry", 1, 0, "default");
        GameObject protein = G.Piece("Insect_Protein", "Insect protein", 0.5f, 1, "default");
        GameObject dirt = G.Piece("Dirt_Piece", "Dirt", 0, 0, "dirt");
        dirt.AddComponent<mesh_update>();
        GameObject marker = G.Go("Marker");
        marker.AddComponent<MeshRenderer>();
        GameObject label = G.Go("Larva_Food_Label");
        label.AddComponent<Text>();
        GameObject dirtFx = G.Go("Dirt_Effect");
        dirtFx.AddComponent<CFX_AutoStopLoopedEffect>();
        dirtFx.AddComponent<CFX_Demo_Translate>(); // the pack's drift, turned off when the dust stops
        // The dust template combines a loop stopper, a drift and a delete-after-delay set to 5.
        // Both the player brain and the rock DirtBlocks use the dirt piece; this effect goes to
        // the brain only.
        dirtFx.AddComponent<WFX_Demo_DeleteAfterDelay>().delay = 5;
        GameObject acidFx = G.Go("Acid_Effect");
        acidFx.AddComponent<ParticleSystem>();
        acidFx.AddComponent<rocketLifetime>();

        // Builds one creature template. T is the brain that is added and returned, and B is the
        // behaviour added just before it. Each one gets layer 12, a NavMeshAgent, a solid capsule,
        // a trigger sphere of radius 4, and a brain wired to the captured terrain, colony, info,
        // player and both pheromone templates. size scales everything, so a queen at 2.5 gets a
        // capsule 2.5 high and a sense radius of 10 world units.
        T Ant<T, B>(string name, float size) where T : Ant_Brain where B : Ant_Behaviour
        {
            GameObject a = G.Go(name);
            a.layer = 12;
            a.transform.localScale = Vector3.one * size;
            a.AddComponent<NavMeshAgent>();
            CapsuleCollider body = a.AddComponent<CapsuleCollider>();
            // Centring the capsule at half its height puts its bottom at the pivot, so the body
            // stands on whatever height the pivot is placed at.
            body.radius = 0.3f; body.height = 1; body.center = new Vector3(0, 0.5f, 0);
            SphereCollider sense = a.AddComponent<SphereCollider>(); // perception: food, trails, insects, dirt
            sense.isTrigger = true; sense.radius = 4;
            a.AddComponent<Animator>();
            // The behaviour is added before the brain. Because AddComponent on an active object
            // runs Awake at once, the behaviour already exists when the brain's Awake runs.
            a.AddComponent<B>();
            T b = a.AddComponent<T>();
            b.animator = a.AddComponent<Animator_Object>();
            b.terrain = terrain; b.colony = colony; b.msg_system = info; b.player = player.transform;
            b.pheromon = phero; b.pheromon2 = phero2;
            // These children sit in the ant's scaled local space: the mandible 0.6 ahead and the
            // abdomen 0.6 behind, both 0.3 up.
            b.render_obj = G.Go("Body", a);
            b.render_obj.AddComponent<SkinnedMeshRenderer>();
            b.mandidel_transform = G.Go("Mandible", a, new Vector3(0, 0.3f, 0.6f)).transform;
            b.abdomen = G.Go("Abdomen", a, new Vector3(0, 0.3f, -0.6f)).transform;
            return b;
        }
        // Worker, soldier and male share the plain brain and behaviour and differ only in name and
        // scale (1, 1.3 and 1.2).
        Ant_Brain worker = Ant<Ant_Brain, Ant_Behaviour>(sp + " worker", 1);
        Ant_Brain soldier = Ant<Ant_Brain, Ant_Behaviour>(sp + " soldier", 1.3f);
        Ant_Brain male = Ant<Ant_Brain, Ant_Behaviour>(sp + " male", 1.2f);
        // Only the queen gets the queen brain and behaviour, plus a Wings child, and it starts
        // winged.
        Ant_Queen_Brain queen = Ant<Ant_Queen_Brain, Ant_Behaviour_Queen>(sp + " queen", 2.5f);
        queen.wing = G.Go("Wings", queen.gameObject, new Vector3(0, 1, 0));
        queen.is_winged = true;

        // The wasp reuses the ant builder and then overrides what differs: layer 0 instead of 12,
        // a brain that is already updating, and a Carrying_Object whose food is the protein
        // template.
        Insect_Brain wasp = Ant<Insect_Brain, Insect_Behaviour>("Wasp", 2);
        wasp.gameObject.layer = 0;
        wasp.is_updating = true;
        wasp.gameObject.AddComponent<Wasp>();
        Carrying_Object carry = wasp.gameObject.AddComponent<Carrying_Object>();
        carry.food_source_object = protein; carry.name = "Wasp"; carry.root = wasp.transform; carry.animator = wasp.animator;
        // The carrying-ant list starts empty. The carry points are the wasp's own mandible and
        // abdomen, made by the builder.
        carry.carryier_ant = new List<GameObject>();
        carry.carryier_transform = new List<Transform> { wasp.mandidel_transform, wasp.abdomen };
        GameObject wing = G.Go("Wasp_Wing", wasp.gameObject, new Vector3(0, 1, 0));
        wing.AddComponent<BoxCollider>();
        // The wing's box collider is a separate child whose Insect_Body_Part refers back to the
        // wasp's root object.
        wing.AddComponent<Insect_Body_Part>().insect_main_body = wasp.gameObject;

        // The larva is a physics body that can be grabbed as type "larva". Its brain receives the
        // worker, queen and male templates, which is why it has to be built after the ants.
        GameObject larva = G.Go("Larva");
        larva.AddComponent<SphereCollider>().radius = 0.5f;
        larva.AddComponent<Rigidbody>();
        Grabable_Object lg = larva.AddComponent<Grabable_Object>();
        lg.type = "larva"; lg.piece_name = "Larva"; lg.icon = larva.AddComponent<Image>();
        Larva_Brain lb = larva.AddComponent<Larva_Brain>();
        lb.colony = colony; lb.player = player; lb.txt_prefab = label; lb.msg_system = info;
        lb.species = worker.gameObject; lb.queen_species = queen.gameObject; lb.male_species = male.gameObject;
        Egg egg = G.Go("Egg").AddComponent<Egg>();
        // The chain runs egg, then larva, then ants, and is built backwards: the egg needs the
        // larva template, and the larva needs the ant templates.
        egg.tag = "egg"; egg.larva_prefab = larva; egg.msg_system = info;
        // The queen and, later, the player brain both get this same Egg object as their egg
        // template.
        queen.egg = egg.gameObject;

        // ---- the nest: four starting chambers, and the cave templates that are built and loaded ----
        Chamber Room(string name, Vector3 pos, float yaw, float length, float width, bool starter, bool template)
        {
            GameObject c = G.Go(name, null, pos);
            c.transform.rotation = Quaternion.Euler(0, yaw, 0);
            c.tag = "environment"; c.layer = 9;
            BoxCollider floor = c.AddComponent<BoxCollider>(); // top 0.1 below the pivot, so a dock's probe finds a neighbour
            // The box is 1 high and centred 0.6 below the pivot, so it spans -1.1 to -0.1. At
            // Floor 113 its top is at y 112.9.
            floor.center = new Vector3(0, -0.6f, 0); floor.size = new Vector3(width, 1, length);
            c.AddComponent<NavMeshLink>();
            Chamber ch = c.AddComponent<Chamber>();
            ch.colony = colony; ch.rock = new List<GameObject>(); ch.is_prefab = template; ch.is_active = !template;
            // The points sit a quarter of the width to either side: x -5 and 5 for a chamber 20
            // wide, x -3 and 3 for Cave_Small's 12.
            G.Go("pos_point", c, new Vector3(-width / 4, 0, 0)).tag = "pos_point";
            G.Go("pos_point", c, new Vector3(width / 4, 0, 0)).tag = "pos_point";
            // The docks sit half the length from the pivot, at z 10 and -10 for a chamber 20 long.
            // Each dock's my_Dock is itself and its other_Dock is the opposite end, set crosswise
            // by the chained assignments below.
            Dock din = G.Go("Dock_in", c, new Vector3(0, 0, length / 2)).AddComponent<Dock>();
            Dock dout = G.Go("Dock_out_1", c, new Vector3(0, 0, -length / 2)).AddComponent<Dock>();
            dout.transform.localRotation = Quaternion.Euler(0, 180, 0); // faces out of the chamber
            din.my_Dock = dout.other_Dock = din.transform;
            dout.my_Dock = din.other_Dock = dout.transform;
            if (starter)
            {
                // Because the starter is a child of the out dock, it turns with that dock. Its
                // Build_Initiator sticks to the trigger's own transform.
                GameObject s = G.Go("Build_Starter", dout.gameObject);
                s.tag = "builder"; s.layer = 10;
                BoxCollider box = s.AddComponent<BoxCollider>();
                box.isTrigger = true; box.center = new Vector3(0, 1, 0); box.size = new Vector3(4, 2, 4); // across the doorway
                s.AddComponent<Build_Initiator>().stick_point = s.transform;
            }
            if (template) // sealed by two rock walls in its doorway, dug along -z toward Dig_End
            {
                GameObject walls = G.Go("Walls", c);
                // Dig_End lies 4.5 inside the in end. For Cave_Small (length 16) that is z 3.5,
                // with the rocks at z 7.5.
                Transform end = G.Go("Dig_End", walls, new Vector3(0, 1, length / 2 - 4.5f)).transform;
                for (int i = 0; i < 2; i++)
                {
                    // Two rocks at x -1.5 and 1.5, each 3 wide, close a 6 wide doorway at the in
                    // end. Each gets a DirtBlock pointing to the dirt piece and Dig_End, and is
                    // recorded in the chamber's rock list.
                    GameObject r = G.Go("Rock_" + i, walls, new Vector3(i * 3 - 1.5f, 1.25f, length / 2 - 0.5f));
                    r.tag = "dirt";
                    BoxCollider rc = r.AddComponent<BoxCollider>(); // met by the player walking up to it, and by digging ants
                    rc.isTrigger = true; rc.size = new Vector3(3, 2.5f, 1);
                    DirtBlock d = r.AddComponent<DirtBlock>();
                    d.dirt_pice = dirt; d.end_pos = end;
                    ch.rock.Add(r);
                }
            }
            return ch;
        }
        // Saves skip the first four chambers of the list: these.
        nest.chmaber_list.Add(Room("Entrance_Chamber", new Vector3(481, Floor, -10), 0, 20, 20, false, false).gameObject);
        nest.chmaber_list.Add(Room("Queen_Chamber", new Vector3(481, Floor, -30), 0, 20, 20, true, false).gameObject);
        nest.chmaber_list.Add(Room("Food_Chamber", new Vector3(461, Floor, -10), 90, 20, 20, true, false).gameObject);
        nest.chmaber_list.Add(Room("Larva_Chamber", new Vector3(501, Floor, -10), -90, 20, 20, true, false).gameObject);
        // Found by name (Loader.generate_nest), far from everything.
        List<GameObject> caves = new List<GameObject> {
            Room("Cave_Small", new Vector3(100, Floor, -300), 0, 16, 12, true, true).gameObject,
            Room("Cave_Large", new Vector3(200, Floor, -300), 0, 24, 20, true, true).gameObject };

        // ---- food and insects on the terrain ----
        void Source(string name, Vector3 pos, GameObject piece)
        {
            GameObject s = G.Go(name, null, pos);
            s.tag = "food_source";
            s.transform.localScale = Vector3.one * 2;
            SphereCollider c = s.AddComponent<SphereCollider>();
            c.isTrigger = true; c.radius = 1.5f;
            s.AddComponent<MeshRenderer>();
            s.AddComponent<Food_Source>().food_piece = piece;
        }
        // Two sources share the apple template, and only the bush hands out berries.
        Source("Apple", new Vector3(470, Ground, 60), apple);
        Source("Berry_Bush", new Vector3(500, Ground, 45), berry);
        Source("Apple_2", new Vector3(430, Ground, 130), apple);
        // The spawner gets the wasp template built above, the terrain and the player, inside a
        // trigger zone of radius 8.
        GameObject spawn = G.Go("Wasp_Spawner", null, new Vector3(520, Ground, 110));
        SphereCollider zone = spawn.AddComponent<SphereCollider>();
        zone.isTrigger = true; zone.radius = 8;
        Spawner spawner = spawn.AddComponent<Spawner>();
        spawner.prefab = wasp.gameObject; spawner.terrain = terrain; spawner.player = player;

        // ---- cameras: the nest camera first, so its Start runs before Camera_Manager turns it off ----
        // Looking along +x and 53 degrees down: set_nest_camera puts it 50 short of what it shows
        // (the entrance chamber, or the player on the terrain).
        GameObject nestCam = G.Go("Nest_Camera", null, new Vector3(481, 180, -30));
        nestCam.tag = "MainCamera"; // Nest_Camer_Mover's taps read Camera.main while the nest view is on
        // Euler y 90 heads the camera along +x, and x 53 pitches it down, matching the comment
        // above.
        nestCam.transform.rotation = Quaternion.Euler(53, 90, 0);
        // Renders into a 1024 by 512 texture with a 16 bit depth buffer instead of the screen. The
        // nest view's raycaster is given this same camera.
        nestCam.AddComponent<Camera>().targetTexture = new RenderTexture(1024, 512, 16);
        Nest_Camer_Mover mover = nestCam.AddComponent<Nest_Camer_Mover>();
        mover.colony = colony; mover.marker = marker;
        GameObject cam1 = G.Go("Camera_Follow");
        cam1.AddComponent<Camera>();
        // The follow camera sits 1.5 up and 3 back from its target. target is private, so it is
        // set through SetPrivate.
        CameraFollow follow = cam1.AddComponent<CameraFollow>();
        follow.offsetPosition = new Vector3(0, 1.5f, -3);
        G.SetPrivate(follow, "target", player.transform);
        // As a child of the player, this camera's 3 up and 5 back offset moves and turns with the
        // player.
        GameObject cam2 = G.Go("Camera_Behind", player, new Vector3(0, 3, -5));
        cam2.AddComponent<Camera>();
        cam2.AddComponent<CameraLookAt>().target = player.transform;
        foreach (GameObject c in new[] { cam1, cam2 })
        {
            Camer_Layer_Controller layers = c.AddComponent<Camer_Layer_Controller>();
            layers.player = player; layers.skybox = new Material();
            // ~(1 << 8) clears only bit 8, and layer 8 is where G.Pheromone puts both trail
            // templates.
            c.GetComponent<Camera>().cullingMask = ~(1 << 8); // trails (layer 8) hidden until "Show trails"
        }

        // ---- the player: one ant with three bodies ----
        CharacterController cc = player.AddComponent<CharacterController>();
        // 1 high with its centre at 0.5, so its bottom is at the player's pivot, which was placed
        // at Ground.
        cc.center = new Vector3(0, 0.5f, 0); cc.radius = 0.5f; cc.height = 1;
        Player_Movement move = player.AddComponent<Player_Movement>();
        Player_Brain brain = player.AddComponent<Player_Brain>();
        // Each body is a player child with its own Animator and a Mandible child. The
        // Find("Mandible") calls below depend on that exact name.
        Animator_Object Body(string name, float size)
        {
            GameObject b = G.Go(name, player);
            b.transform.localScale = Vector3.one * size;
            b.AddComponent<Animator>();
            b.AddComponent<SkinnedMeshRenderer>();
            G.Go("Mandible", b, new Vector3(0, 0.4f, 0.7f));
            return b.AddComponent<Animator_Object>();
        }
        // The worker body drives both the movement and the brain's ant animator. The queen and
        // male bodies go to the brain only.
        move.animator = brain.animator_ant = Body("Ant_Body", 1);
        brain.animator_queen = Body("Queen_Body", 1.6f);
        brain.animator_male = Body("Male_Body", 1.2f);
        brain.mandibula_ant = brain.animator_ant.transform.Find("Mandible");
        brain.mandibula_queen = brain.animator_queen.transform.Find("Mandible");
        brain.mandibula_male = brain.animator_male.transform.Find("Mandible");
        // The queen's wings are shared by the brain and the movement. The male's wings are known
        // only to the movement.
        brain.wing = move.Wings_queen = G.Go("Wings", brain.animator_queen.gameObject, new Vector3(0, 0.8f, 0));
        move.Wings_male = G.Go("Wings", brain.animator_male.gameObject, new Vector3(0, 0.8f, 0));
        move.terrain = terrain;
        brain.attack_effect = player.AddComponent<AudioSource>();
        brain.colony = colony; brain.marker = marker; brain.pheromon = phero; brain.pheromon2 = phero2;
        brain.dirt_effect = dirtFx; brain.dirt_piece = dirt; brain.ant_acit_effect = acidFx; brain.egg_prefab = egg.gameObject;

        // ---- managers ----
        Camera_Manager cams = G.Go("Camera_Manager").AddComponent<Camera_Manager>();
        // cams.player is the Player_Brain. Both that brain and the larva template get this manager
        // in return.
        cams.camera1 = cam1; cams.camera2 = cam2; cams.camera_nest = nestCam; cams.player = brain;
        brain.camera_manager = lb.camera_manager = cams;
        Data_Manager data = G.Go("Saver").AddComponent<Data_Manager>();
        data.player = brain; data.colony = colony; data.nest = nest; data.save_game_name = "savegame";
        // data.generator and loader are the same Loader, and the two reference each other.
        Loader loader = data.generator = G.Go("Loader").AddComponent<Loader>();
        loader.colony = colony; loader.data = data;
        // The loader gets the same templates that are made prefabs at the end of BuildGame.
        loader.pregab_ant = worker.gameObject; loader.prefab_soldier = soldier.gameObject;
        loader.pregab_queen = queen.gameObject; loader.prefab_male = male.gameObject;
        loader.larva_prefab = larva; loader.egg_prefab = egg.gameObject;
        loader.prfeba_berry = berry; loader.prefab_apple = apple; loader.prefba_protein = protein;
        UI_Manager ui = G.Go("UI_Manager").AddComponent<UI_Manager>();
        ui.camera_manager = cams; ui.data = data;
        Premiumfeature premium = brain.premium_manager = G.Go("Premium_Manager").AddComponent<Premiumfeature>();
        // Premium starts off. The brain also refers to this manager.
        premium.is_premium = false; premium.player = player;
        GameObject probe = G.Go("Debug_Probe"); // debugging aids, off
        // Both debugging components are added disabled. CheckOverlap's mask is the layer named
        // ants.
        probe.AddComponent<normal_vector>().enabled = false;
        CheckOverlap overlap = probe.AddComponent<CheckOverlap>();
        overlap.m_LayerMask = LayerMask.GetMask("ants"); overlap.enabled = false;

        // Builds a panel with one button per cave template, in caves order, and a close button
        // added last. Each button's checker holds this panel and the cave's index, so button i
        // selects type i. The label is the cave name with underscores turned into spaces, such as
        // "Cave Small". When close is null, the close button only hides the panel.
        Build_Panel BuildPanel(string name, GameObject parent, UnityAction close)
        {
            GameObject p = G.Panel(name, parent);
            Build_Panel bp = p.AddComponent<Build_Panel>();
            bp.nest = nest; bp.cave_types.AddRange(caves); bp.m_LayerMask = LayerMask.GetMask("nest");
            for (int i = 0; i < caves.Count; i++)
            {
                Button b = G.Button(name + "_" + caves[i].name + "_Button", p, caves[i].name.Replace('_', ' '), null);
                cave_intersecton_checker check = b.gameObject.AddComponent<cave_intersecton_checker>();
                check.builder_panel = bp; check.cave_type = i;
                b.onClick.AddListener(() => check.selected_build_type(check.cave_type)); // init() rebinds it on opening
            }
            G.Button(name + "_Close_Button", p, "Close", close ?? (() => p.SetActive(false))); // last child: not a cave button
            return bp;
        }

        // ---- the player's HUD ----
        GameObject hud = G.Canvas("Player_UI");
        // The larva template refers to the HUD canvas as its player UI.
        lb.player_ui = hud;
        // One loop makes both bars: level 0 is Energy_Bar and level 1 is Health_Bar.
        for (int i = 0; i < 2; i++)
        {
            Health_Bar bar = G.Go(i == 0 ? "Energy_Bar" : "Health_Bar", hud).AddComponent<Health_Bar>();
            bar.gameObject.AddComponent<Image>();
            bar.level = i; bar.player = brain;
        }
        GameObject interact = brain.intertact_panel = G.Panel("Interact_Panel", hud);
        Ant_Panel antPanel = interact.AddComponent<Ant_Panel>();
        antPanel.intertact_panel = interact; antPanel.player = brain;
        brain.txt_health = G.Text("Ant_Health_Text", interact, "");
        brain.txt_enegy = G.Text("Ant_Energy_Text", interact, "");
        brain.txt_caste = G.Text("Ant_Caste_Text", interact, "");
        brain.txt_state = G.Text("Ant_State_Text", interact, "");
        // The Follow button's label is one Text shared by the ant panel and the brain. The
        // Interact button below passes that Text to interact_button_clicked.
        antPanel.txt_follow = brain.interact_txt = G.Label(G.Button("Follow_Button", interact, "Follow", antPanel.follow_me_button_clicked));
        G.Button("Feed_Me_Button", interact, "Feed me", antPanel.tophyllaxis_button_clicked);
        // The slider runs 5 to 50 and starts at 10, which the text shows from the start. Each
        // change passes that Text to Slider_Change, and Patrol passes the slider itself.
        Slider patrol = G.Slider("Patrol_Slider", interact, 5, 50, 10);
        Text patrolText = G.Text("Patrol_Text", interact, "Partrol in a radius of: 10");
        Slider_Change change = patrol.gameObject.AddComponent<Slider_Change>();
        change.slider = patrol;
        patrol.onValueChanged.AddListener(v => change.change_text(patrolText));
        G.Button("Patrol_Button", interact, "Patrol", () => antPanel.partol_button_clicked(patrol));
        G.Button("Interact_Close_Button", interact, "Close", brain.deactivate_InteractPanel);

        brain.interact_button = G.Button("Interact_Button", hud, "Interact", () => brain.interact_button_clicked(brain.interact_txt));
        brain.mandibel_button = G.Button("Mandible_Button", hud, "Mandibles", brain.mandibel_button_clicked);
        brain.pheromon_button = G.Button("Pheromone_Button", hud, "Set trail", brain.pheromon_button_clicked);
        brain.consume_button = G.Button("Consume_Button", hud, "Eat", brain.consume_button_clicked);
        // Feed and Eat call the same consume_button_clicked; they differ only in which brain field
        // holds them.
        brain.feed_button = G.Button("Feed_Button", hud, "Feed", brain.consume_button_clicked);
        brain.fly_button = G.Button("Fly_Button", hud, "Fly", brain.fly_button_clicked);
        G.Button("Fly_Down_Button", hud, "Down", brain.fly_down_clicked);
        brain.get_ants_for_grubing_button = G.Button("Dig_Helpers_Button", hud, "Call diggers", brain.get_ants_for_grubing);
        // The egg button is stored as its GameObject rather than as the Button.
        brain.btn_egg = G.Button("Egg_Button", hud, "Lay egg", brain.lay_egg_btn_clicked).gameObject;
        G.Button("Character_Button", hud, "Character", brain.show_panel_chracter);
        G.Button("Pheromone_Panel_Button", hud, "Trail settings", brain.show_pheromon_panel);
        // This button has two listeners, in order: the camera manager's trail toggle, then the
        // colour changer, whose selected colour is green.
        Button show = G.Button("Show_Pheromones_Button", hud, "Show trails", cams.show_pheromon);
        Color_Changer tint = show.gameObject.AddComponent<Color_Changer>();
        tint.selcted_color = Color.green;
        show.onClick.AddListener(tint.clicked);
        G.Button("Camera_Button", hud, "Camera", cams.change_camera);
        // The same change_ui call leaves the HUD here and comes back from the nest view's Back
        // button.
        G.Button("Nest_View_Button", hud, "Nest view", ui.change_ui);
        G.Button("Settings_Button", hud, "Settings", ui.show_settings_ui);
        G.Button("Save_Button", hud, "Save & exit", ui.show_save_diag);
        G.Button("Shop_Button", hud, "Shop", ui.show_buy_panel);
        premium.skippbuild_btn = G.Button("Skip_Build_Button", hud, "Skip digging", premium.clicked).gameObject;
        G.Button("Interstitial_Ad_Button", hud, "Ad", premium.show_intersitial);
        G.Button("Skip_Ad_Button", hud, "Watch ad", premium.skip_show_ad);
        brain.txt_build_progress = G.Text("Build_Progress_Text", hud, "");
        brain.Enemey_txt = G.Text("Enemy_Info", hud, "Enemy").gameObject;
        // The enemy health image is a child of the enemy text, so activating or deactivating the
        // text does the same to the bar.
        brain.bar = G.Go("Enemy_Health_Bar", brain.Enemey_txt).AddComponent<Image>();
        info.txt = G.Text("Info_Text", hud, "");
        Button infoToggle = G.Button("Info_Toggle_Button", hud, "i", null);
        Deactivator toggle = infoToggle.gameObject.AddComponent<Deactivator>();
        toggle.txt_info = info.txt.gameObject;
        infoToggle.onClick.AddListener(toggle.clicked);

        GameObject grab = brain.grabable_panel = G.Panel("Grabbable_Panel", hud);
        Grabbable_Panel grabPanel = grab.AddComponent<Grabbable_Panel>();
        grabPanel.img = G.Go("Grabbable_Icon", grab).AddComponent<Image>();
        grabPanel.txt = G.Text("Grabbable_Text", grab, "");
        brain.chracter_change_panel = G.Panel("Character_Panel", hud);
        // The order of bodies fixes the index sent to change_char: Ant 0, Queen 1, Male 2, Breeder
        // 3. n is copied on each pass because a lambda would otherwise capture the shared loop
        // variable, which is 4 by the time any button is clicked.
        string[] bodies = { "Ant", "Queen", "Male", "Breeder" };
        for (int i = 0; i < bodies.Length; i++)
        {
            int n = i;
            G.Button("Char_" + bodies[i] + "_Button", brain.chracter_change_panel, bodies[i], () => premium.change_char(n));
        }
        // The HUD build panel closes through the brain. The nest one, built later with null, only
        // hides itself.
        brain.build_panel = BuildPanel("Build_Panel", hud, brain.disable_build_panel);
        GameObject trail = G.Panel("Pheromone_Panel", hud);
        Pheromon_Panel trails = brain.pheromon_panel = trail.AddComponent<Pheromon_Panel>();
        trails.player = brain;
        // Option indices run from 0 for "30 s" to 3 for "1000 s".
        trails.lifetime_menue = G.Dropdown("Lifetime_Dropdown", trail, "30 s", "60 s", "120 s", "1000 s");
        trails.phero_destination_menue = G.Dropdown("Destination_Dropdown", trail, "No Waypoint as destination");
        G.Button("Add_Waypoint_Button", trail, "Add waypoint here", trails.add_destination);
        // OK stores the trail settings first, then calls show_pheromon_panel, the same call the
        // HUD's Trail settings button makes.
        G.Button("Pheromone_Ok_Button", trail, "OK", () => { trails.set_pheromon_data(); brain.show_pheromon_panel(); });

        GameObject colonyPanel = G.Panel("Colony_Panel", hud);
        Colony_Manager cm = colonyPanel.AddComponent<Colony_Manager>();
        cm.colony = colony; cm.nest_info = nest;
        // T makes an empty Text on the colony panel. Some text names differ from their fields:
        // soldier is "Scouts_Text", workers is "Nest_Workers_Text", apple is "Sugar_Text", df is
        // "Other_Text".
        Text T(string name) => G.Text(name, colonyPanel, "");
        cm.txt_numberofants = T("Ants_Text"); cm.txt_numberofqueens = T("Queens_Text");
        cm.txt_numberofsoldier = T("Scouts_Text"); cm.txt_numberofworkers = T("Nest_Workers_Text");
        cm.txt_numberoflarvaes = T("Larvae_Text"); cm.txt_numberofeggs = T("Eggs_Text");
        cm.txt_numbersoffood = T("Food_Text"); cm.txt_numberofchambers = T("Chambers_Text");
        cm.txt_numberofberry = T("Berries_Text"); cm.txt_numberofapple = T("Sugar_Text");
        cm.txt_numberofprotein = T("Protein_Text"); cm.txt_numberofmales = T("Males_Text");
        cm.txt_numberofpsincess = T("Princesses_Text"); cm.txt_numberofdf = T("Other_Text");
        // A range of 0 to 1 in whole numbers gives the slider just two positions.
        cm.ant_ratio = G.Slider("Ant_Ratio_Slider", colonyPanel, 0, 1, 0);
        cm.ant_ratio.wholeNumbers = true;
        Button colonyButton = G.Button("Colony_Button", hud, "Colony", null);
        Panel_activator activator = colonyButton.gameObject.AddComponent<Panel_activator>();
        activator.panel = colonyPanel;
        // The Colony button and "Apply & close" call the same activator's clicked.
        colonyButton.onClick.AddListener(activator.clicked);
        G.Button("Colony_Close_Button", colonyPanel, "Apply & close", activator.clicked);
        G.Button("Main_Menu_Button", colonyPanel, "Main menu", cm.got_to_start_scene);

        brain.die_diag = G.Panel("Die_Dialog", hud);
        G.Text("Die_Text", brain.die_diag, "Your ant died.");
        G.Button("Respawn_Button", brain.die_diag, "Respawn", brain.die_button_clicked);
        brain.info_dialog = G.Panel("Info_Dialog", hud);
        brain.infodiagtxt = G.Text("Info_Dialog_Text", brain.info_dialog, "");
        G.Button("Info_Ok_Button", brain.info_dialog, "OK", brain.close_info_diag);

        // ---- the nest view ----
        GameObject nestUi = G.Canvas("Nest_UI");
        // The raycaster gets the nest camera, the one that renders into the texture above.
        G.Go("Nest_View", nestUi).AddComponent<nest_raycaster>().portalCamera = nestCam.GetComponent<Camera>();
        mover.label_queen = G.Text("Queen_Marker_Label", nestUi, "Queen");
        mover.label_larva = G.Text("Larva_Marker_Label", nestUi, "Larvae");
        mover.label_food = G.Text("Food_Marker_Label", nestUi, "Food");
        G.Button("Zoom_In_Button", nestUi, "+", mover.zoom_in);
        G.Button("Zoom_Out_Button", nestUi, "-", mover.zoom_out);
        G.Button("Move_Left_Button", nestUi, "<", mover.move_left);
        G.Button("Move_Right_Button", nestUi, ">", mover.move_right);
        G.Button("Move_Up_Button", nestUi, "^", mover.move_up);
        G.Button("Move_Down_Button", nestUi, "v", mover.move_down);
        G.Button("Food_Chamber_Here_Button", nestUi, "Store food here", mover.resetnestchmaber);
        G.Button("Queen_Here_Button", nestUi, "Move queen here", mover.resetqueen);
        // Of the nest view's buttons, only the delete button is stored on the mover.
        mover.btn_delte = G.Button("Delete_Chamber_Button", nestUi, "Delete chamber", mover.delete);
        G.Button("Remove_Marker_Button", nestUi, "Clear selection", mover.remove_marker);
        G.Button("Player_View_Button", nestUi, "Back", ui.change_ui);
        // A second build panel sharing the same caves and nest, closed by hiding itself.
        mover.build_panel = BuildPanel("Nest_Build_Panel", nestUi, null);
        GameObject creator = G.Panel("Creator_Panel", nestUi);
        CreatorPanel cp = creator.AddComponent<CreatorPanel>();
        // The creator panel uses the loader and the data manager, whose prefab fields were set
        // above.
        cp.data = data; cp.loader = loader; cp.cam_mover = mover; cp.colony = colony;
        G.Button("Add_Ant_Button", creator, "Add worker", cp.add_ant);
        G.Button("Add_Soldier_Button", creator, "Add soldier", cp.add_ant_soldier);
        G.Button("Add_Queen_Button", creator, "Add queen", cp.add_queen);
        G.Button("Add_Male_Button", creator, "Add male", cp.add_male);
        G.Button("Add_Larva_Button", creator, "Add larva", cp.add_larva);

        // ---- settings ----
        GameObject settings = G.Canvas("Settings_UI");
        Performance_manager perf = G.Go("Performance_Manager", settings).AddComponent<Performance_manager>();
        perf.terrain = terrain; perf.Camera_Manager = cams;
        // Ranges and starting values: density 0 to 100 from 33, render distance 0 to 200 from 0,
        // view distance 10 to 300 from 50, shadows 0 to 5 from 0.
        perf.Silder_destnity = G.Slider("Density_Slider", settings, 0, 100, 33);
        perf.Silder_renderdist = G.Slider("Render_Distance_Slider", settings, 0, 200, 0);
        perf.Silder_viewdist = G.Slider("View_Distance_Slider", settings, 10, 300, 50);
        perf.Silder_res = G.Slider("Shadow_Slider", settings, 0, 5, 0);
        G.Button("Quality_Low_Button", settings, "Low", perf.quality_low);
        G.Button("Quality_Medium_Button", settings, "Medium", perf.quality_medium);
        G.Button("Quality_High_Button", settings, "High", perf.quality_high);
        G.Button("Quality_Ultra_Button", settings, "Ultra", perf.quality_ultra);
        G.Button("Apply_Settings_Button", settings, "Apply", perf.set_settings);
        // Here the unstuck button calls the brain's respawn handler.
        G.Button("Unstuck_Button", settings, "Back to the start point", brain.respawn_cklciked);
        // Back calls show_settings_ui, the same call the HUD's Settings button makes.
        G.Button("Settings_Back_Button", settings, "Back", ui.show_settings_ui);

        // ---- dialogs over every canvas ----
        GameObject dialogs = G.Canvas("Dialog_UI");
        loader.LoadScreen = G.Panel("Load_Screen", dialogs);
        G.Text("Loading_Text", loader.LoadScreen, "Loading your colony...");
        // The preview camera is a child of the load screen and circles around the nest entrance.
        GameObject preview = G.Go("Preview_Camera", loader.LoadScreen, new Vector3(0, 20, 40));
        preview.AddComponent<Camera>();
        preview.AddComponent<CameraDamp>();
        preview.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = colony.nest_entrance;
        ui.save_dialog = G.Panel("Save_Dialog", dialogs);
        G.Text("Save_Text", ui.save_dialog, "Save your colony before leaving?");
        G.Button("Save_Yes_Button", ui.save_dialog, "Save", ui.save_yes);
        G.Button("Save_No_Button", ui.save_dialog, "Don't save", ui.save_no);
        // Cancel calls show_save_diag, the same call that opens the dialog from the HUD.
        G.Button("Save_Cancel_Button", ui.save_dialog, "Cancel", ui.show_save_diag);
        ui.buy_panel = G.Panel("Buy_Panel", dialogs);
        G.Text("Buy_Text", ui.buy_panel, "More characters and features in the full game");
        G.Button("Buy_Premium_Button", ui.buy_panel, "Get the full game", () => premium.clicked_premium_feature(0));
        G.Button("Buy_Close_Button", ui.buy_panel, "Close", ui.show_buy_panel);
        premium.premium_dialog = G.Panel("Premium_Dialog", dialogs);
        G.Text("Premium_Text", premium.premium_dialog, "This is part of the full game");
        G.Button("Premium_Buy_Button", premium.premium_dialog, "Buy", premium.premium_buy_clicked);
        G.Button("Premium_Cancel_Button", premium.premium_dialog, "Cancel", premium.premium_cancel_clicked);
        premium.skipmenue = G.Panel("Skip_Menu", dialogs);
        G.Text("Skip_Text", premium.skipmenue, "Watch an ad to finish digging at once?");
        G.Button("Skip_Via_Ad_Button", premium.skipmenue, "Watch ad", premium.skip_viaAd_clicked);
        G.Button("Skip_Cancel_Button", premium.skipmenue, "Cancel", premium.clicked_canel);
        // The UI manager gets the three Canvas components. The dialog canvas is not handed over.
        ui.player_ui = hud.GetComponent<Canvas>();
        ui.nest_ui = nestUi.GetComponent<Canvas>();
        ui.settings_ui = settings.GetComponent<Canvas>();

        // Prefabs are made only after all wiring above is done. The cave templates are not in this
        // list and stay in the scene.
        foreach (GameObject p in new[] { phero, phero2, apple, berry, protein, dirt, marker, label, dirtFx, acidFx, larva, egg.gameObject,
            worker.gameObject, soldier.gameObject, male.gameObject, queen.gameObject, wasp.gameObject })
            Host.MakePrefab(p);
    }
}

/// <summary>The game scene's templates.</summary>
static partial class G
{
    /// <summary>
    /// A trail template on layer 8, the layer the follow cameras leave out, with a trigger sphere
    /// of radius 0.5. Both the colony trail and the enemy trail are built from it.
    /// </summary>
    public static GameObject Pheromone(string name)
    {
        GameObject g = Go(name);
        g.layer = 8;
        SphereCollider c = g.AddComponent<SphereCollider>();
        c.isTrigger = true; c.radius = 0.5f;
        g.AddComponent<MeshRenderer>();
        g.AddComponent<Pheromon>();
        return g;
    }

    /// <summary>A piece an ant or the player can carry; food pieces count in the colony's stores.</summary>
    public static GameObject Piece(string name, string piece, float energy, float protein, string type)
    {
        // Tagged "obj". It has a half-unit box, a Rigidbody, and an icon that is an Image on the
        // piece itself.
        GameObject g = Go(name);
        g.tag = "obj";
        g.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        g.AddComponent<Rigidbody>();
        g.AddComponent<MeshRenderer>();
        Grabable_Object o = g.AddComponent<Grabable_Object>();
        // is_food is true only for type "default", and only then is a Food component added.
        // Dirt_Piece, of type "dirt", can be carried but is not food.
        o.piece_name = piece; o.type = type; o.is_food = type == "default";
        o.enegy_amount = energy; o.protein_amout = protein;
        o.icon = g.AddComponent<Image>();
        if (o.is_food) g.AddComponent<Food>();
        return g;
    }
}
