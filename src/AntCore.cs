/*
 * Carries out an ant's low-level actions for a brain that calls it once per frame: stopping,
 * wandering, navigating, attacking, carrying objects, laying eggs and dropping pheromones.
 * Movement has two paths. One uses the NavMeshAgent when the target or the ant lies at z 29 or
 * below. The other steps the ant along its forward axis, snaps it to the terrain height and steers
 * it with update_roation. Each multi-frame action keeps its own small integer phase
 * (state_walk_around, state_naviagte, state_attack) and a public done flag that the caller polls;
 * Insect_Brain.update_state resets the navigation pair between actions. Wander targets come from
 * the colony's area bounds, which update_area_boundary_params copies in.
 */
using UnityEngine;

public class AntCore
{
    //External Scipts
    public UnityEngine.AI.NavMeshAgent nav_agent;
    public Animator_Object animator;
    public Terrain terrain;
    public GameObject ant;
    
    /// <summary>
    /// Source of the nest entrance and area bounds, and of the food lists that release_object
    /// fills.
    /// </summary>
    protected AntColony colony;
    /// <summary>
    /// Read by perform_attack for the attack distance and the energy level.
    /// </summary>
    protected Ant_Brain ant_brain;

    //Specialadaptions on Terrain
    private MeshRenderer renderer;

    /// <summary>
    /// Either renderer may be null. update_roation uses whichever exists to decide whether the ant
    /// is on screen, and the skinned one wins if both exist.
    /// </summary>
    private SkinnedMeshRenderer renderer_skinned;

    //Parammeters for pathplanning

    public float v = 4;
    /// <summary>
    /// Centre that random wander targets are offset from.
    /// </summary>
    private Vector3 nest_pos;
    /// <summary>
    /// Max/min X and Z offsets; the constructor overwrites the defaults through
    /// update_area_boundary_params.
    /// </summary>
    private float Maxx = 1000;
    float Minx;
    private float Maxz = 1000;
    float Minz;

    // state-walkaraound
    protected int state_walk_around = 0;

    protected Vector3 current_destination;
    /// <summary>
    /// Set true when perfom_walk reaches its random target; the caller polls it to advance.
    /// </summary>
    public bool walked = false;
    protected float timeCount = 0.0f;
    /// <summary>
    /// Seconds until the next strike in perform_attack. It starts at 4 and is re-rolled to 2–5
    /// after each strike.
    /// </summary>
    protected float beat_timer = 4;

    RaycastHit hit;

    /// <summary>
    /// Last computed target orientation. It is kept when a new direction is too short, so the ant
    /// keeps turning toward its previous heading.
    /// </summary>
    protected Quaternion lookRotation;

    /// <summary>
    /// Set by both navigation paths on arrival; Insect_Brain.update_state clears it together with
    /// state_naviagte.
    /// </summary>
    public bool is_at_destiantion = false;
    /// <summary>
    /// 0 starts a new navigation, 1 means moving toward the target.
    /// </summary>
    public int state_naviagte = 0;

    /// <summary>
    /// Attack clip name, switched between "attack", "attack0" and "idle" according to energy after
    /// each strike.
    /// </summary>
    protected string animate_attack_string = "attack";
    /// <summary>
    /// Done flag for perform_attack. It becomes true once the enemy is null or has no enabled
    /// Insect_Brain.
    /// </summary>
    public bool enemy_is_defeted = false;
    public bool enemy_is_not_in_range = false;
    /// <summary>
    /// 0 begins the approach, 1 chases or strikes.
    /// </summary>
    public int state_attack = 0;


    /// <summary>
    /// Both renderer lookups may return null. The area bounds are read from the colony right away,
    /// so the colony must already hold them.
    /// </summary>
    public AntCore(UnityEngine.AI.NavMeshAgent nav_agent,
                       Animator_Object animator,
                       Terrain terrain,GameObject ant,AntColony colony,GameObject render_obj)
    {

        this.nav_agent = nav_agent;
        this.animator = animator;
        this.colony = colony;
        this.terrain = terrain;
        this.ant = ant;
        this.renderer_skinned = render_obj.GetComponent<SkinnedMeshRenderer>();
        this.renderer = render_obj.GetComponent<MeshRenderer>();
        this.ant_brain = this.ant.GetComponent<Ant_Brain>();
        this.update_area_boundary_params();
    }

    /// <summary>
    /// Call again if the colony's nest entrance or area changes, because the struct values are
    /// copied rather than referenced.
    /// </summary>
    public void update_area_boundary_params()
    {
        this.nest_pos = colony.nest_entrance_pos;
        this.Minx = colony.terrain_area_x.x;
        this.Maxx = colony.terrain_area_x.y;
        this.Minz = colony.terrain_area_z.x; ;
        this.Maxz = colony.terrain_area_z.y;
    }

    /// <summary>
    /// Enables the agent before stopping because the manual movement paths disable it; isStopped is
    /// set only when the agent sits on the NavMesh. Resetting state_walk_around makes the next
    /// perfom_walk pick a fresh target.
    /// </summary>
    public void perfom_stop()
    {
        nav_agent.enabled = true;
        if (nav_agent.isOnNavMesh) { nav_agent.isStopped = true; }
        animator.play("idle"); ;
        this.state_walk_around = 0;

    }

    /// <summary>
    /// Two-phase random wander, one step per call. Phase 0 picks a target and switches to phase 1.
    /// Phase 1 moves until the horizontal distance is 10 or less, then sets walked and returns to
    /// phase 0. The agent stays disabled so it does not fight the manual transform moves.
    /// </summary>
    public void perfom_walk()
    {
        nav_agent.enabled = false;
        if (this.state_walk_around == 0)
        {
            this.walked = false;
            nav_agent.enabled = false;



            this.current_destination = this.selct_random_dest();
            this.state_walk_around = 1;
        }
        else if (this.state_walk_around == 1)
        {

            animator.play("walk");

            nav_agent.enabled = false;

            // Heights are zeroed so arrival uses only horizontal distance. For example, target
            // (100, 50, 100) and ant (94, 0, 92) are 10 apart and count as arrived.
            Vector3 target = new Vector3(this.current_destination.x, 0, this.current_destination.z);
            Vector3 ant_pos = new Vector3(this.ant.transform.position.x, 0, this.ant.transform.position.z);

            if (Vector3.Distance(target, ant_pos) <= 10)
            {
                this.state_walk_around = 0;
                this.walked = true;
                this.timeCount = 0;
            }
            else
            {

                //tranlsation	
                Vector3 movementDirection = this.ant.transform.forward;
                // The ant moves along its current forward axis, not straight at the target;
                // update_roation turns that axis toward the target over successive frames.
                // Snapping to the terrain height before and after the step keeps it on the ground.
                // At v = 4 and 60 fps each step is about 0.067 units.
                this.ant.transform.position = new Vector3(
                                                    this.ant.transform.position.x,
                                                    terrain.SampleHeight(this.ant.transform.position),
                                                    this.ant.transform.position.z);

                this.ant.transform.position += movementDirection * v * Time.deltaTime;

                this.ant.transform.position = new Vector3(
                                                    this.ant.transform.position.x,
                                                    terrain.SampleHeight(this.ant.transform.position),
                                                    this.ant.transform.position.z);

                //Rotation
                var target_dir = target - ant_pos;
                // The y of this direction is discarded inside update_roation.
                update_roation(new Vector3(target_dir.x, this.ant.transform.forward.y, target_dir.z));


                this.state_walk_around = 1;
            }
        }
    }

    /// <summary>
    /// Turns the ant toward a horizontal direction and tilts it to the ground normal only while it
    /// is visible on screen. At z 29 or below, the normal comes from a short downward raycast that
    /// counts only hits tagged "environment"; otherwise it comes from the terrain's interpolated
    /// normal. Invisible ants are only yawed. In both cases the rotation eases in by Slerp with t =
    /// deltaTime / 0.2, about 0.083 per frame at 60 fps.
    /// </summary>
    public void update_roation(Vector3 direct)
    {
        // Keeps the agent from overriding the tilt applied here.
        nav_agent.updateUpAxis = false;
        Vector3 normal_up = new Vector3(0, 1, 0);

        Vector3 target_dir = direct;

        bool isvisible = false;

        if (renderer != null)
        {
            isvisible = renderer.isVisible;
        }
        if (renderer_skinned != null)
        {
            isvisible = renderer_skinned.isVisible;
        }


        if (this.ant.transform.position.z <= 29 & isvisible)
        {
            // The ray starts 1 unit above the pivot and runs 2.1 units along the ant's own down
            // axis, reaching about 1.1 units below the pivot.
            if (Physics.Raycast(ant.transform.position + new Vector3(0, 1, 0),
                                                                    -ant.transform.up,
                                                                    out hit, 2.1f))

            {
                if (hit.transform.gameObject.tag == "environment") { normal_up = hit.normal; }
            }
        }
        else
        {
            normal_up = GetTerrainNormal();
        }

        target_dir.y = 0;

        if (isvisible)
        {
            // Directions shorter than 0.1 leave lookRotation as it was, which avoids LookRotation
            // on a near-zero vector.
            if (target_dir.magnitude > 0.1f && normal_up.magnitude > 0.1f)
            {
                Quaternion look_forward = Quaternion.LookRotation(target_dir, Vector3.up);
                // FromToRotation tilts world up onto the ground normal. Applying it after the yaw
                // keeps the heading while aligning the ant to the slope.
                Quaternion look_up = Quaternion.FromToRotation(Vector3.up, normal_up);
                lookRotation = look_up * look_forward;
            }
            ant.transform.rotation = Quaternion.Slerp(ant.transform.rotation, lookRotation, Time.deltaTime / 0.2f);
        }
        else
        {
            if (target_dir.magnitude > 0.1f) { this.lookRotation = Quaternion.LookRotation(target_dir, Vector3.up); }
            ant.transform.rotation = Quaternion.Slerp(ant.transform.rotation, lookRotation, Time.deltaTime / 0.2f);
        }
    }
    /// <summary>
    /// Two-phase move toward pos that finishes when is_at_destiantion becomes true. If either pos
    /// or the ant lies at z 29 or below, the NavMeshAgent plans the route; otherwise the manual
    /// terrain walk is used. Within min_dist (full 3D distance) the agent stops and plays idle.
    /// Until then the destination is set again each frame, so a moving target is followed.
    /// </summary>
    public void navigate_to_postion(Vector3 pos, float min_dist)
    {
        if (pos.z <= 29 | ant.transform.position.z <= 29)
        {
            if (state_naviagte == 0)
            {
                nav_agent.enabled = true;

                nav_agent.isStopped = false;
                nav_agent.SetDestination(pos);
                this.is_at_destiantion = false;
                state_naviagte = 1;
            }
            else
            if (state_naviagte == 1)
            {
                animator.play("walk");

                float dist = Vector3.Distance(ant.transform.position, pos);
                if (dist <= min_dist)
                {
                    this.is_at_destiantion = true;

                    state_naviagte = 0;
                    nav_agent.isStopped = true;
                    animator.play("idle"); ;
                }
                else
                {
                    nav_agent.isStopped = false; nav_agent.SetDestination(pos);
                }
            }
            // Runs in both phases and steers toward the agent's next path corner rather than the
            // final goal.
            update_roation(nav_agent.steeringTarget - ant.transform.position);

        }
        else
        {
            navigate_to_postion_without_nav_agent(pos, min_dist);
        }
    }

    /// <summary>
    /// Same phase scheme without the agent. Arrival uses a horizontal distance of 4 or less,
    /// regardless of min_dist.
    /// </summary>
    private void navigate_to_postion_without_nav_agent(Vector3 pos_dest, float min_dist)
    {
        if (this.state_naviagte == 0)
        {
            nav_agent.enabled = false;
            this.is_at_destiantion = false;
            state_naviagte = 1;
        }
        else if (this.state_naviagte == 1)
        {
            animator.play("walk");
            nav_agent.enabled = false;

            Vector3 target = new Vector3(pos_dest.x, 0, pos_dest.z);
            Vector3 ant_pos = new Vector3(ant.transform.position.x, 0, ant.transform.position.z);

            if (Vector3.Distance(target, ant_pos) <= 4)
            {
                this.is_at_destiantion = true;
                this.state_naviagte = 0;
                animator.play("idle"); ;
            }
            else
            {

                //tranlsation	
                Vector3 movementDirection = ant.transform.forward;
                ant.transform.position = new Vector3(ant.transform.position.x,
                                                    terrain.SampleHeight(ant.transform.position),
                                                    ant.transform.position.z);

                ant.transform.position += movementDirection * v * Time.deltaTime;

                ant.transform.position = new Vector3(ant.transform.position.x,
                                                    terrain.SampleHeight(ant.transform.position),
                                                    ant.transform.position.z);


                //Rotation
                var target_dir = target - ant_pos;
                update_roation(new Vector3(target_dir.x, ant.transform.forward.y, target_dir.z));
            }
        }
    }
    /// <summary>
    /// One frame's step toward pos_dest with no arrival test; perform_attack calls it repeatedly
    /// while closing in.
    /// </summary>
    private void movement_to_on_terrain(Vector3 pos_dest)
    {

        Vector3 target = new Vector3(pos_dest.x, 0, pos_dest.z);
        Vector3 ant_pos = new Vector3(ant.transform.position.x, 0, ant.transform.position.z);


        //tranlsation	
        Vector3 movementDirection = ant.transform.forward;
        ant.transform.position = new Vector3(ant.transform.position.x,
                                            terrain.SampleHeight(ant.transform.position),
                                            ant.transform.position.z);

        ant.transform.position += movementDirection * v * Time.deltaTime;

        ant.transform.position = new Vector3(ant.transform.position.x,
                                            terrain.SampleHeight(ant.transform.position),
                                            ant.transform.position.z);


        //Rotation
        var target_dir = target - ant_pos;
        update_roation(new Vector3(target_dir.x, ant.transform.forward.y, target_dir.z));
    }
    /// <summary>
    /// Per-frame attack on an insect. Phase 0 takes one step toward the enemy and enters phase 1,
    /// or marks it defeated if it is null. Phase 1 runs toward the enemy until within the brain's
    /// min_attack_dist. It then plays the attack clip and strikes each time beat_timer runs out.
    /// </summary>
    public virtual void perform_attack(GameObject enemy)
    {
        if (state_attack == 0)
        {
            if (enemy != null)
            {
                enemy_is_defeted = false;

                movement_to_on_terrain(enemy.transform.position);
                state_attack = 1;
            }
            else
            {
                enemy_is_defeted = true;
                state_attack = 0;
            }
        }
        else
        if (state_attack == 1 && enemy != null)
        {
            float dist = Vector3.Distance(ant.transform.position, enemy.transform.position);
            if (dist <= ant.GetComponent<Ant_Brain>().min_attack_dist)
            {
                animator.play(animate_attack_string);
                beat_timer -= Time.deltaTime;

                if (this.beat_timer <= 0)
                {
                    if (this.ant_brain.enegy_level >= 0.5f)
                    {
                        animate_attack_string = "attack0";
                        // Damage grows with distance inside the range. For example, dist 2 with
                        // min_attack_dist 4 gives 0.05, and the range edge gives the maximum of
                        // 0.1. Each strike costs 0.2 energy.
                        float damage = (dist / ant_brain.min_attack_dist) * 0.1f;
                        enemy.GetComponent<Insect_Brain>().recieve_damage(damage);
                        this.ant_brain.enegy_level -= 0.2f;
                    }
                    else
                    {
                        // Integer Random.Range excludes the upper bound, so this picks 0 or 1 with
                        // equal odds.
                        if (UnityEngine.Random.Range(0, 2) == 1)
                        {
                            animate_attack_string = "attack";
                        }
                        else
                        {
                            animate_attack_string = "attack0";
                        }


                        // Below 0.5 energy the beat recharges instead of hitting, and at 0.1 or
                        // less the clip becomes idle.
                        if (this.ant_brain.enegy_level <= 0.1)
                        {
                            animate_attack_string = "idle";
                        }

                        this.ant_brain.charge_enegy_level(0.2f);

                    }
                    this.beat_timer = UnityEngine.Random.Range(2.0f, 5.0f);
                }
            }
            else
            {
                animator.play("run");

                movement_to_on_terrain(enemy.transform.position);
            }
        }
        // Runs after either phase, so a vanished or disabled enemy ends the attack on the same
        // frame.
        if (enemy == null || enemy.GetComponent<Insect_Brain>() == null || enemy.GetComponent<Insect_Brain>().enabled == false)
        {
            this.enemy_is_defeted = true;
            this.state_attack = 0;
        }

    }

    public void perfom_grab()
    {
        animator.play("attack");
    }

    public void perfom_eat()
    {
        animator.play("eat");
    }

    /// <summary>
    /// Makes the object kinematic and gravity-free so physics does not pull it away. It is then
    /// moved to trans and parented there so it follows the mandible, and a Grabable_Object is
    /// marked reserved.
    /// </summary>
    public void take_object(GameObject obj, Transform trans)
    {
        obj.GetComponent<Rigidbody>().useGravity = false;
        obj.GetComponent<Rigidbody>().isKinematic = true;
        obj.transform.position = trans.position;
        if (obj.GetComponent<Grabable_Object>()) { obj.GetComponent<Grabable_Object>().is_reservated = true; }

        obj.transform.SetParent(trans);
        animator.play("attack");
    }

    /// <summary>
    /// The copy is flagged as non-prefab before Init, and it is placed at the abdomen's position
    /// and rotation only after Init.
    /// </summary>
    public void lay_eeg(GameObject prefab_egg, Transform abdomen)
    {
        GameObject egg = UnityEngine.Object.Instantiate(prefab_egg);
        egg.GetComponent<Egg>().is_prefab = false;
        egg.GetComponent<Egg>().Init();
        egg.transform.position = abdomen.transform.position;
        egg.transform.rotation = abdomen.transform.rotation;
    }

    /// <summary>
    /// Expects a Grabable_Object on obj; null is ignored. Food pieces other than "Dirt" join the
    /// colony's food list, and apples, insect protein and berries also join their own lists. The
    /// object is then unreserved, unparented, lifted 2 units and handed back to physics.
    /// </summary>
    public void release_object(GameObject obj)
    {
        if (obj != null)
        {
            if (obj.GetComponent<Grabable_Object>().is_food)
            {


                if (obj.GetComponent<Grabable_Object>().piece_name != "Dirt")
                {
                    this.colony.food.Add(obj);
                }
                if (obj.GetComponent<Grabable_Object>().piece_name == "Apple piece") { this.colony.apple_list.Add(obj); }
                else
                if (obj.GetComponent<Grabable_Object>().piece_name == "Insect protein") { this.colony.protein_list.Add(obj); }
                else
                if (obj.GetComponent<Grabable_Object>().piece_name == "Berry") { this.colony.berry_list.Add(obj); }
            }
            animator.play("attack");
            if (obj.GetComponent<Grabable_Object>()) { obj.GetComponent<Grabable_Object>().is_reservated = false; }
            obj.transform.parent = null;
            obj.transform.position += new Vector3(0, 2, 0);
            obj.GetComponent<Rigidbody>().useGravity = true;
            obj.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    /// <summary>
    /// Spawns a pheromone at the ant's current position that points at pointer, with a fixed
    /// life_time of 60 and empty info.
    /// </summary>
    public void set_pheromon(GameObject pheromon, Vector3 pos, GameObject pointer, float life_time)
    {
        GameObject pheromon_tmp = UnityEngine.Object.Instantiate(pheromon);
        pheromon_tmp.transform.position = this.ant.transform.position;
        pheromon_tmp.GetComponent<Pheromon>().targetObject = pointer;
        pheromon_tmp.GetComponent<Pheromon>().life_time = 60;
        pheromon_tmp.GetComponent<Pheromon>().info = "";


    }

    /// <summary>
    /// Builds the same pheromone as set_pheromon.
    /// </summary>
    public void set_pheromon_to_enemy(GameObject pheromon, GameObject pointer, float life_time)
    {
        GameObject pheromon_tmp = UnityEngine.Object.Instantiate(pheromon);
        pheromon_tmp.transform.position = this.ant.transform.position;
        pheromon_tmp.GetComponent<Pheromon>().targetObject = pointer;
        pheromon_tmp.GetComponent<Pheromon>().life_time = 60;
        pheromon_tmp.GetComponent<Pheromon>().info = "";


    }

    /////////////MATH=====


    protected Vector3 selct_random_dest()
    {
        // Offsets are drawn around the nest entrance. For example, nest x 100 with bounds (-50,
        // 50) gives x between 50 and 150, and y comes from the terrain height at the chosen point.
        float newX = nest_pos.x + UnityEngine.Random.Range(Minx, Maxx);
        float newZ = nest_pos.z + UnityEngine.Random.Range(Minz, Maxz);
        float newY = terrain.SampleHeight(new Vector3(newX, 0, newZ));

        return new Vector3(newX, newY, newZ);
    }

    /// <summary>
    /// Converts the ant's position to 0–1 terrain coordinates and samples the smoothed normal
    /// there. For example, 250 units into a 1000-wide terrain gives 0.25.
    /// </summary>
    Vector3 GetTerrainNormal()
    {
        Vector3 terrainLocalPos = ant.transform.position - terrain.transform.position;
        Vector2 normalizedPos = new Vector2(terrainLocalPos.x / terrain.terrainData.size.x,
                                            terrainLocalPos.z / terrain.terrainData.size.z);
        return terrain.terrainData.GetInterpolatedNormal(normalizedPos.x, normalizedPos.y);
    }
}
