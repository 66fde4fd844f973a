/*
 * Drives one ant through a queue of integer task codes: the public task methods store their
 * parameters in fields and append a State code to state_list, and Update runs the branch for the
 * current state each frame. When a branch finishes it calls update_state, which takes the next
 * code, or first calls Idle so that Ant_Behaviour can queue new work. Movement, animation,
 * grabbing and egg laying go through an AntCore created in Start. Alongside the current task,
 * Update drops pheromone trails, counts down to caste checks and drains the ant's levels. Trigger
 * contacts are handed to Ant_Behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game;
using UnityEngine.AI;

public class Ant_Brain : MonoBehaviour
{
    // retiered follows the last State, so no task code takes it.
    public enum Life_Cycle { retiered = 24 }
    /// <summary>
    /// Both are fetched from this GameObject in Start; Update uses the agent and switches the
    /// collider every frame.
    /// </summary>
    protected NavMeshAgent nav_agent;
    protected CapsuleCollider collider;
    /// <summary>
    /// Can be set in the Inspector; Start only looks it up on this GameObject when it is left
    /// empty.
    /// </summary>
    public Animator_Object animator;


    /// <summary>
    /// Loaded into timer each time an idle step ends; a later wait call replaces it with its own
    /// duration.
    /// </summary>
    public float idle_time;
    public Terrain terrain;
    public AntColony colony;
    /// <summary>
    /// Prefab dropped along a trail in Update; pheromon2 is the one passed when marking an enemy.
    /// </summary>
    public GameObject pheromon;
    public GameObject pheromon2;

    public GameObject egg;

    /// <summary>
    /// Held objects are attached here; eggs are laid at abdomen.
    /// </summary>
    public Transform mandidel_transform;
    public Transform abdomen;
    public GameObject render_obj;

    



    /// <summary>
    /// All levels start at 1.0; the charge methods cap them at 1.0, while update_params and
    /// recieve_damage only subtract, with no lower bound in this class.
    /// </summary>
    [Header("Dynamic params")]
    public float health_level = 1.0f;
    public float enegy_level = 1.0f;
    public float water_level = 1.0f;
    public float power_level = 1.0f;

    /// <summary>
    /// Seconds between drains; each reload adds a random -0.5 to 0.5 s, so ants drift apart.
    /// </summary>
    public float update_params_time = 10;
    public float min_attack_dist = 10;

    public Transform player;

    public float charge_time = 4.0f;
    /// <summary>
    /// Duration of the eat state, reloaded by eat_take_food and reset_timer and again when an eat
    /// step ends.
    /// </summary>
    public float eat_time = 5.0f;
    public float pheromon_time = 4.0f;
    public float sleep_time = 4.0f;


    public float cast_change_time = 5.0f;
    public float release_time = 1f;
    public float grab_object_time = 3.0f;
    /// <summary>
    /// Current task code from the State constants; the Update branch is chosen from it.
    /// </summary>
    public int state;
    public int caste;
    /// <summary>
    /// FIFO queue of pending task codes: update_state takes entry 0 and removes it. Most task
    /// methods append, and interrupt_turn_to inserts at the front.
    /// </summary>
    public List<int> state_list = new List<int>() { };

    /// <summary>
    /// Countdown for the idle state; starting at 0.1 means the first idle step ends almost at once.
    /// </summary>
    protected float timer = 0.1f;
    protected float update_params_timer;


    /// <summary>
    /// The object held in the mandibles. The feed and release states clear it, and reset_brain
    /// destroys it. While it is set, Update turns the collider off.
    /// </summary>
    protected GameObject current_object_in_mandibula;
    protected Vector3 current_destination;
    [HideInInspector]
    public GameObject current_destiantion_object;

    protected GameObject current_food_source;
    protected GameObject current_feed_target;
    protected GameObject current_enemy;


    /// <summary>
    /// Centre and half-width of the square that walk_around picks points in, both fixed when
    /// partrol is called.
    /// </summary>
    protected Vector3 current_center_pos;
    protected float current_range;

    /// <summary>
    /// Reach used for navigate_to_living_object; the task methods set it, and it is put back to 16
    /// when that state or give_food ends.
    /// </summary>
    protected float minimal_distance_to_living_object = 16f;

    protected AntCore ant_core;
    protected Ant_Behaviour ant_behaviour;

    [HideInInspector]
    public float naviagte_distance = 10f;

    protected float pheromon_timer;
    protected float release_timer;
    protected float grab_object_timer;

    protected float cast_change_timer;
    protected float eat_timer;
    protected float sleep_timer;

    [HideInInspector]
    public bool is_pheromon_set;

    public float enegy_loss_per_intervall = 0.1f;
    public float power_loss_per_intervall = 0.2f;

    /// <summary>
    /// Set to worker when update_state finds the queue empty, and to 10 by the interrupt methods;
    /// this class only writes it.
    /// </summary>
    public int caste_vgl = AntData.CASTE.worker;

    /// <summary>
    /// The load this ant is helping to carry; the cary state lasts only while it exists and is
    /// carrying.
    /// </summary>
    protected Carrying_Object carryer;

    /// <summary>
    /// Gates the whole task loop in Update; Die clears it so a dying ant does nothing more.
    /// </summary>
    public bool is_updating;
    public bool is_At;
    public int attack_state;
    [HideInInspector]
    public bool is_following_player;

    /// <summary>
    /// Set by lay_egg; the lay_egg state ends when it runs out.
    /// </summary>
    float egg_timer;
    /// <summary>
    /// charge_enegy_level_too and amount are stored by charge and read by the charge state.
    /// </summary>
    bool charge_enegy_level_too;
    float egg_size = 1f;

    /// <summary>
    /// While true, navigate_to_living_object keeps tracking its target and never ends on arrival,
    /// and give_food neither walks nor faces the target; unfollow clears it.
    /// </summary>
    public bool follow_loop;

    public Info msg_system;

    private GameObject look_at_object;
    private Vector3 look_at_point;
    private GameObject grub_object;
    /// <summary>
    /// Duration of look_at_something; Look_at_point overwrites it and the state counts it down.
    /// </summary>
    public float look_at_time = 3f;
    private float amount;
    /// <summary>
    /// Chooses which branch of OnTriggerEnter runs; the wander and sleep states clear it.
    /// </summary>
    public bool is_looking;
    /// <summary>
    /// Paired with navigate_dist_list: go_to adds one entry to each per navigate_to_place code, and
    /// the entries are used and removed in that order.
    /// </summary>
    public List<Vector3> destiantion_list = new List<Vector3>();
    public List<float> navigate_dist_list = new List<float>();
    /// <summary>
    /// Added to the target position of navigate_to_living_object and give_food; set back to zero
    /// when either ends.
    /// </summary>
    Vector3 base_offset = new Vector3(0 ,0,0);

    // Start is called before the first frame update
    protected virtual void Start()
    {
        nav_agent = GetComponent<NavMeshAgent>();
        collider = GetComponent<CapsuleCollider>();

        if(animator == null)
        {
            animator = GetComponent<Animator_Object>();
        }

        // Update reads ant_core every frame, even when is_updating is false (for attack_state), so
        // it must exist before the first Update.
        ant_core = new AntCore(nav_agent, animator, terrain, gameObject, colony, render_obj);

        ant_behaviour = GetComponent<Ant_Behaviour>();
        // Hands this brain to the behaviour component, which the task and trigger methods call
        // into.
        ant_behaviour.init_ant_brain(this);

        // Toggling the agent makes it try once more to snap onto the NavMesh.
        if(!nav_agent.isOnNavMesh)
        {
            nav_agent.enabled = false;
            nav_agent.enabled = true;
        }

       

        // The first parameter drain comes one full interval after start.
        update_params_timer = update_params_time;
        // reset_timer also sets cast_change_timer, but the random value below replaces it for the
        // first check only; after each check Update reloads cast_change_time.
        reset_timer();
        // A random first caste check, so ants that start together do not change caste in lockstep.
        cast_change_timer = Random.Range(300f, 350f);

    }

    /// <summary>
    /// Reloads the pheromone, release, caste-change, eat and grab countdowns from their set
    /// durations; sleep_timer, egg_timer and timer are not touched.
    /// </summary>
    public void reset_timer()
    {
        pheromon_timer = pheromon_time;
        release_timer = release_time;

        cast_change_timer = cast_change_time;
        eat_timer = eat_time;

        grab_object_timer = grab_object_time;

    }

    /// <summary>
    /// Caste 0 registers the ant in the colony's fouragier_ant list. The worker caste goes into
    /// nest_ant and gets a random nest chamber as its wander goal. Any other caste is only stored.
    /// </summary>
    public void set_caste(int new_caste)
    {
        caste = new_caste;

        if (caste == 0)
        {
            colony.fouragier_ant.Add(this);
        }
        else if (caste == AntData.CASTE.worker)
        {
            colony.nest_ant.Add(this);
            current_destination = pick_nest_chamber(0.0f);

        }

    }


    /// <summary>
    /// With isqueen true nothing is added to a colony list; caste 1 only gets a chamber goal. With
    /// isqueen false it acts as the one-argument overload.
    /// </summary>
    public void set_caste(int new_caste, bool isqueen)
    {
        caste = new_caste;
        if (isqueen == false)
        {
            if (caste == 0)
            {
                colony.fouragier_ant.Add(this);
            }
            else if (caste == AntData.CASTE.worker)
            {
                colony.nest_ant.Add(this);
                
                current_destination = pick_nest_chamber(0.0f);
                

            }

        }
        else if (caste == 1)
        {
            current_destination = pick_nest_chamber(0.0f);

        }

    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (is_updating)
        {

            // One branch runs per frame. Most branches end by calling update_state, so the next
            // task starts on the following frame; eat instead sets its successor directly.
            if (state == State.stop)
            {
                // The stop state halts the ant and takes the next task at once, so it lasts a
                // single frame.
                ant_core.perfom_stop();
                update_state(state);

            }
            else if (state == State.idle)
            {

                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    ant_core.perfom_stop();
                    ant_core.update_roation(transform.forward);
                    update_state(state);
                    // Set after update_state, so it overrides the 0.3 that Idle writes when the
                    // queue was empty.
                    timer = idle_time;
                }
            }

            else if (state == State.wander)
            {
                is_looking = false;

                // Caste 0 walks until ant_core reports the walk done. Workers walk to a random
                // chamber within 4 units and then pick another. An ant of any other caste stays in
                // wander until another call changes state.
                if(caste == 0)
                {
                    ant_core.perfom_walk();
                    if (ant_core.walked)
                    {
                        update_state(state);
                    }
                }

                if (caste == AntData.CASTE.worker)
                {
                    is_At = false;
                    ant_core.navigate_to_postion(current_destination, 4.0f);
                    if (ant_core.is_at_destiantion)
                    {
                        is_At = true;
                        current_destination = pick_nest_chamber(0.0f);
                       
                        
                        update_state(state);
                    }
                

                }




            }
            else if (state == State.navigate_to_place)
            {
                // Example: go_to(p, 0.4) leaves [p] and [0.4] in the lists, and this step
                // navigates to p with reach 0.4 until arrival. If the lists are empty, for example
                // after stop, the step ends at once with the reach set back to 10.
                if(destiantion_list.Count > 0) {

                    if(navigate_dist_list.Count > 0)
                    {
                        naviagte_distance = navigate_dist_list[0];
                    }

                    ant_core.navigate_to_postion(destiantion_list[0], naviagte_distance);

                    if (ant_core.is_at_destiantion)
                    {
                        naviagte_distance = 10f;

                        destiantion_list.RemoveAt(0);
                        navigate_dist_list.RemoveAt(0);
                        update_state(state);
                    }
                }
                else
                {

                    naviagte_distance = 10f;

                    update_state(state);

                }

            }
            else if (state == State.navigate_to_living_object)
            {

                // The target is read every frame, so a moving object is followed; it must still
                // exist while this state runs.
                ant_core.navigate_to_postion(current_destiantion_object.transform.position + base_offset, minimal_distance_to_living_object);


                if (follow_loop == false)
                {

                    if (ant_core.is_at_destiantion)
                    {

                        base_offset = new Vector3(0, 0, 0);
                        minimal_distance_to_living_object = 16;
                        update_state(state);
                    }
                }
            }



            else if (state == State.eat)
            {
                // eat_timer runs down while the eat animation plays; the grab countdown is
                // reloaded before moving on.
                eat_timer -= Time.deltaTime;
                ant_core.perfom_eat();
                if (eat_timer <= 0)
                {
                    ant_core.perfom_stop();
                    grab_object_timer = grab_object_time;

                    eat_timer = eat_time;
                    // Eating does not go through the queue: it switches straight to taking a piece of
                    // the food source. Any tasks already queued are only picked up after that.
                    state = State.take_food_piece;
                }

            }
            else if (state == State.attack_enemy)
            {

                // Attack and dig share the same AntCore routine; dig aims it at
                // current_destiantion_object and ends on the same defeated flag.
                ant_core.perform_attack(current_enemy);

                if (ant_core.enemy_is_defeted)
                {
                    update_state(state);
                }

            }
            else if (state == State.dig)
            {
                ant_core.perform_attack(current_destiantion_object);
                if (ant_core.enemy_is_defeted)
                {
                    update_state(state);
                }
            }
            else if (state == State.take_food_piece)
            {
                // Lasts one frame: if a food source is set, one piece is taken from it and a copy
                // of its food_piece is attached to the mandibles. With no source it only plays the
                // grab and moves on.
                ant_core.perfom_grab();
                if (current_food_source != null)
                {
                    current_food_source.GetComponent<Food_Source>().eat_piece();

                    current_object_in_mandibula = Instantiate(current_food_source.GetComponent<Food_Source>().food_piece);

                    ant_core.take_object(current_object_in_mandibula, mandidel_transform);

                }

                update_state(state);

            }

            else if (state == State.release)
            {
                // The grab animation plays for release_time seconds before the object is let go
                // and the reference cleared.
                ant_core.perfom_grab();

                release_timer -= Time.deltaTime;

                if (release_timer <= 0)
                {
                    ant_core.release_object(current_object_in_mandibula);
                    current_object_in_mandibula = null;
                    release_timer = release_time;
                    update_state(state);
                }
            }
            else if (state == State.go_home)
            {
                // Heads for a fixed world position with reach 16, not for
                // colony.nest_entrance_pos.
                ant_core.navigate_to_postion(new Vector3(468.920013f, 121.207001f, -11.4950008f), 16f);
                if (ant_core.is_at_destiantion)
                {
                    update_state(state);
                }
            }
            else if (state == State.look_at_something)
            {
                // Turns toward the point each frame until look_at_time runs out.
                look_at_time -= Time.deltaTime;
                ant_core.update_roation(look_at_point - transform.position);

                if(look_at_time <= 0)
                {
                    ant_core.perfom_stop();

                    update_state(state);
                }
            }

            else if (state == State.start_pheromon)
            {
                // These two states only flip the flag; the drops themselves are made further down
                // in Update.
                is_pheromon_set = true;
                update_state(state);
            }
            else if (state == State.stop_pheromon)
            {
                is_pheromon_set = false;
                update_state(state);
            }
            else if (state == State.feed)
            {
                // Gives the larva one unit of feed. The held piece is then removed from the
                // colony's food record and destroyed, so the ant's mandibles are empty afterwards.
                if(current_feed_target != null)
                {
                    current_feed_target.GetComponent<Larva_Brain>().get_feed(1);
                }

                

                if (current_object_in_mandibula)
                {
                    colony.remove_food_from_colony(current_object_in_mandibula);
                    Destroy(current_object_in_mandibula);
                    current_object_in_mandibula = null;
                }

                update_state(state);
            }

            else if (state == State.walk_around)
            {
                // On arrival it picks a fresh random point and clears the arrival flags itself
                // instead of calling update_state, so patrolling ends only when another call
                // replaces state.
                ant_core.navigate_to_postion(current_destination, 6.0f);

                if (ant_core.is_at_destiantion)
                {
                    current_destination = pick_dest_in_area(current_range, current_center_pos);

                    ant_core.is_at_destiantion = false;
                    ant_core.state_naviagte = 0;

                }
            }
            else if (state == State.cary)
            {

               
                // While the load is carried, the ant's own agent is off; it only turns away from
                // the carrier's steering direction and plays walk. Once the carrier is gone or
                // stops carrying, the reference is dropped and the next task starts.
                if(carryer == null || carryer.is_carring == false)
                {

                    carryer = null;
                    update_state(state);
                }
                else
                {

                    nav_agent.enabled = false; 
                    ant_core.update_roation(-(carryer.nav_agent.steeringTarget - carryer.transform.position));
                    animator.play("walk");
                   

                }

            }


            else if (state == State.charge)
            {
                
                // A one-frame state. Example: power 0.8 with amount 0.5 becomes 1.0, health rises
                // by 0.3 up to the same cap, and energy is raised only if charge was given true.
                if(charge_enegy_level_too)
                {
                    charge_enegy_level(amount);
                }
                charge_power_level(amount);
                charge_health_level(0.3f);
                update_state(state);
            }

            else if (state == State.sleep)
            {
                is_looking = false;

                // Holds the ant still for sleep_timer seconds, then reloads it with sleep_time.
                sleep_timer -= Time.deltaTime;
                ant_core.perfom_stop();


                if (sleep_timer <= 0)
                {
                    ant_core.perfom_stop();
                    ant_core.update_roation(transform.forward);
                    sleep_timer = sleep_time;
                    update_state(state);
                }
            }
            else if (state == State.turn_to)
            {
                // turn_to, give_food and grab also count down sleep_timer, so whichever task
                // method set it last decides the duration.
                sleep_timer -= Time.deltaTime;
                ant_core.update_roation(look_at_object.transform.position - transform.position);

                animator.play("idle");
                
                if (sleep_timer <= 0)
                {
                    ant_core.perfom_stop();
                    sleep_timer = sleep_time;
                    update_state(state);
                }
            }

            else if (state == State.give_food)
            {

                // Ends when sleep_timer runs out, whether or not the ant reached its target. Until
                // arrival it walks to the target plus base_offset with reach 1; after that it
                // faces the target and plays eat.
                sleep_timer -= Time.deltaTime;

                if (follow_loop == false) {

                    if (ant_core.is_at_destiantion)
                    {
                        ant_core.update_roation(current_destiantion_object.transform.position - transform.position);

                        animator.play("eat");




                    }
                    else
                    {
                        
                        Vector3 target = current_destiantion_object.transform.position + base_offset;
                        ant_core.navigate_to_postion(target, 1);
                    }
                }

                if (sleep_timer <= 0)
                {
                    base_offset = new Vector3(0, 0, 0);
                    minimal_distance_to_living_object = 16;
                    ant_core.perfom_stop();
                    sleep_timer = sleep_time;
                    update_state(state);

                }
            }


            else if (state == State.grab)
            {
              


                // The agent is halted while the attack clip plays. When the time is up, a piece is
                // taken from the dirt block and a copy of its dirt_pice is put in the mandibles.
                sleep_timer -= Time.deltaTime;
                ant_core.perfom_stop();
                nav_agent.isStopped = true;

                animator.play("attack");

                if (sleep_timer <= 0)
                {
                    ant_core.perfom_stop();
                    grub_object.GetComponent<DirtBlock>().grub();
                    current_object_in_mandibula = Instantiate(grub_object.GetComponent<DirtBlock>().dirt_pice);
                    ant_core.take_object(current_object_in_mandibula, mandidel_transform);
                    sleep_timer = sleep_time;
                    update_state(state);

                }
            }
            else if (state == State.lay_egg)
            {
                animator.play("attack");

                egg_timer -= Time.deltaTime;

                if (egg_timer <= 0)
                {
                    // Each egg costs 0.2 energy, with no check that enough is left.
                    ant_core.lay_eeg(egg, abdomen);
                    enegy_level -= 0.2f;
                    update_state(state);
                }


            }

            else if (state == State.grab_mandibule)
            {
                // Attaches the object stored by get_grabbale_object after grab_object_time seconds
                // of the grab clip.
                ant_core.perfom_grab();

                grab_object_timer -= Time.deltaTime;

                if (grab_object_timer <= 0)
                {
                    ant_core.take_object(current_object_in_mandibula, mandidel_transform);

                    grab_object_timer = grab_object_time;

                    update_state(state);

                }
            }



            // While the flag is set, a pheromone is dropped every pheromon_time seconds, linked to
            // current_destiantion_object. If that object is gone, the trail switches itself off.
            if (is_pheromon_set)
            {
                pheromon_timer -= Time.deltaTime;
                if (pheromon_timer <= 0)
                {
                    if (current_destiantion_object != null)
                    {
                        ant_core.set_pheromon(pheromon, transform.position, current_destiantion_object, 30);
                        pheromon_timer = pheromon_time;

                    }
                    else
                    {
                        is_pheromon_set = false;
                    }


                }
            }

            // Asks the behaviour component about a caste change every cast_change_time seconds,
            // after the random first wait set in Start.
            cast_change_timer -= Time.deltaTime;

            if (cast_change_timer <= 0)
            {
                decide_to_change_cast();
                cast_change_timer = cast_change_time;
            }

            update_params();

            // The capsule collider is turned off while something is held, and on again once the
            // mandible is empty.
            if (current_object_in_mandibula != null)
            {
                collider.enabled = false;
            }
            else
            {
                collider.enabled = true;
            }



        }
        // Copied every frame, also after Die has stopped the task loop.
        attack_state = ant_core.state_attack;
        
    }

    /// <summary>
    /// Example with the defaults: every 9.5 to 10.5 s water drops by 0.1, energy by 0.1 and power
    /// by 0.2, and then the behaviour component checks the levels.
    /// </summary>
    protected virtual void update_params()
    {

        update_params_timer -= Time.deltaTime;

        if (update_params_timer <= 0)
        {
            water_level -= 0.1f;
            enegy_level -= enegy_loss_per_intervall;
            power_level -= power_loss_per_intervall;
            ant_behaviour.check_health_params();
            update_params_timer = update_params_time + Random.Range(-0.5f, 0.5f);



        }

    }

    IEnumerator Puppate()
    {
        yield return new WaitForSeconds(5f);

    }

    /// <summary>
    /// stop clears all queues. The ant then approaches the carrier transform at the index of the
    /// last registered carrier ant (3 carriers gives index 2), is set to cary, and walks to the
    /// nest entrance. An exception there is swallowed, and Idle runs afterwards in every case.
    /// </summary>
    public void carrying_food_to_nest(GameObject other)
    {
        carryer = other.GetComponent<Carrying_Object>();

        if(carryer != null)
        {

            stop();
            int size = carryer.carryier_ant.Count;

            if (size > 0)
            {
                size--;
                if (size >= 0 && size < carryer.carryier_ant.Count)
                {
                    try
                    {
                        go_to_living_object(carryer.carryier_transform[size].transform.gameObject, 1f);
                        state_list.Add(State.cary);
                        go_to(colony.nest_entrance_pos, 10f);
                    }
                    catch
                    {

                    }
                }
                    



            }
        }
        Idle();
        


    }

    public void decide_to_change_cast()
    {
        ant_behaviour.decide_to_change_caste();
    }

    /// <summary>
    /// With an empty queue, Idle runs first so the behaviour component can queue work; reading
    /// state_list[0] afterwards needs at least one entry to have been added.
    /// </summary>
    public virtual void update_state(int st)
    {
        // On an empty queue Idle is called first so the behaviour component can enqueue new work;
        // reading state_list[0] afterwards relies on Idle having added at least one entry.
        if (state_list.Count == 0)
        {
            caste_vgl = AntData.CASTE.worker; 
            Idle();
            state = state_list[0];
            state_list.RemoveAt(0);
        }
        else
        {
            state = state_list[0];
            state_list.RemoveAt(0);
        }

        // Every new task starts with the arrival flag and navigation sub-state cleared;
        // walk_around clears them by hand because it never calls update_state.
        ant_core.is_at_destiantion = false;
        ant_core.state_naviagte = 0;


    }

    /// <summary>
    /// The stop state pops the next queued task on the following Update, so callers that queue
    /// tasks after a reset without calling stop still get them run.
    /// </summary>
    public void reset_brain()
    {

        is_pheromon_set = false;

        if (current_object_in_mandibula != null)
        {
            Destroy(current_object_in_mandibula);
        }

        state = State.stop;
        // Only the task queue is replaced; destiantion_list and navigate_dist_list keep their
        // entries.
        state_list = new List<int>();



    }

    public void set_pheromon_to_enemy(GameObject obj)
    {
        ant_core.set_pheromon_to_enemy(pheromon2, obj, 60f);
    }

    /// <summary>
    /// Example: an empty queue, or the wander state, counts as free, so an ant in the middle of a
    /// single long task with nothing queued after it is not busy.
    /// </summary>
    public bool is_busy()
    {
        if (state_list.Count == 0 || state == State.wander)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void is_called_to_follow_player(GameObject player)
    {
        ant_behaviour.follow_player(player);
    }
    public void unfollow(GameObject player)
    {
        // Clearing follow_loop lets navigate_to_living_object and give_food end on arrival again.
        follow_loop = false;
        is_following_player = false;
    }
    public void is_called_to_feed_player(GameObject player)
    {
        ant_behaviour.feed_player(player);
    }

    public void walk_around()
    {
        state_list.Add(State.wander);
    }

    /// <summary>
    /// The object is stored now and attached only when the grab_mandibule code is reached.
    /// </summary>
    public void get_grabbale_object(GameObject obj)
    {
        grab_object_timer = grab_object_time;
        current_object_in_mandibula = obj;
        state_list.Add(State.grab_mandibule);
    }

    /// <summary>
    /// Only the duration is used by the lay_egg state; size is kept in egg_size.
    /// </summary>
    public void lay_egg(float duration, float size){
        msg_system.Add_new_Message(2);
        egg_timer = duration;
        egg_size = size;
        state_list.Add(State.lay_egg);

    }
    /// <summary>
    /// Sets the shared sleep_timer now, so a later Sleep, grub or feed_other_ant call before this
    /// task runs changes its duration.
    /// </summary>
    public void turn_to(GameObject other, float duration)
    {
        look_at_object = other;
        sleep_timer = duration;
        state_list.Add(State.turn_to);
    }

    public void go_for_digging(GameObject obj, Transform pos)
    {
        ant_behaviour.is_called_for_digging(obj, pos);
    }

    /// <summary>
    /// reset_brain drops the held object and the queue, and stop queues and takes a stop state. The
    /// turn then goes to the front, so the stop state starts it on the next frame.
    /// </summary>
    public void interrupt_turn_to(GameObject other, float duration)
    {

        reset_brain();
        stop();
        caste_vgl = 10;
        look_at_object = other;
        sleep_timer = duration;

        state_list.Insert(0, State.turn_to);
    }

    public void Look_at_point(Vector3 point, float duration)
    {
        look_at_point = point;
        look_at_time = duration;
        state_list.Add(State.look_at_something);

    }

    /// <summary>
    /// The drop countdown is set now, but drops only begin once the start_pheromon code is reached.
    /// </summary>
    public void start_pheromon_creater(float phero_timer)
    {

        pheromon_timer = phero_timer;
        state_list.Add(State.start_pheromon);
    }

    public void stop_pheromon_creater()
    {
        state_list.Add(State.stop_pheromon);
    }

    public void grub(GameObject dirt_block, float duration)
    {
        sleep_timer = duration;
        grub_object = dirt_block;
        state_list.Add(State.grab);
    }

    /// <summary>
    /// Clears all three queues, then queues and takes a stop state right away. Tasks a caller adds
    /// after this returns run from the next frame on; update_state does not call Idle here because
    /// the queue holds the stop code.
    /// </summary>
    public void stop()
    {
        if(state_list.Count >= 1)
        {
            state_list = new List<int>();
        }


        if(destiantion_list.Count >= 1)
        {
            destiantion_list = new List<Vector3>();
        }


        if (navigate_dist_list.Count >= 1)
        {
            navigate_dist_list = new List<float>();
        }


        state_list.Add(State.stop);
        update_state(state);
    }



    /// <summary>
    /// timer is set when this is called, so with several waits queued the last duration applies to
    /// all of them.
    /// </summary>
    public void wait(float wait_time)
    {
        timer = wait_time;
        state_list.Add(State.idle);

    }

    public void go_to_nest()
    {
        state_list.Add(State.go_home);

    }

    /// <summary>
    /// Example: energy 0.7 with amount 0.5 is capped at 1.0, while 0.3 with 0.2 gives 0.5; a
    /// negative amount lowers the level with no floor.
    /// </summary>
    public void charge_enegy_level(float amount)
    {


        if (enegy_level + amount >= 1.0f)
        {
            enegy_level = 1.0f;
        }
        else
        {
            enegy_level += amount;
        }
    }

    public void charge_power_level(float amount)
    {


        if (power_level + amount >= 1.0f)
        {
            power_level = 1.0f;
        }
        else
        {
            power_level += amount;
        }
    }
    public void charge_health_level(float amount)
    {


        if (health_level + amount >= 1.0f)
        {
            health_level = 1.0f;
        }
        else
        {
            health_level += amount;
        }
    }


    public void charge(float amount, bool engy)
    {

        charge_enegy_level_too = engy;
        this.amount = amount; 
        state_list.Add(State.charge);


    }

    /// <summary>
    /// Only lowers health_level; nothing here reacts when it reaches zero.
    /// </summary>
    public virtual void recieve_damage(float damage)
    {
        health_level -= damage;
    }

    public void grab_object(GameObject obj)
    {
        get_grabbale_object(obj);


    }

    /// <summary>
    /// Stores the target, reach, offset and duration for one give_food step; sleep_timer is shared
    /// as noted at turn_to.
    /// </summary>
    public void feed_other_ant(GameObject destiantion_object, float min_dist, Vector3 base_offset, float duartion)
    {
        this.base_offset = base_offset;
        current_destiantion_object = destiantion_object; 
        minimal_distance_to_living_object = min_dist;
        sleep_timer = duartion; 

        state_list.Add(State.give_food);

    }

    /// <summary>
    /// Each call adds one destination, one reach and one navigate_to_place code, keeping the three
    /// lists in step.
    /// </summary>
    public void go_to(Vector3 destination, float dist)
    {
        destiantion_list.Add(destination);
        navigate_dist_list.Add(dist);
        state_list.Add(State.navigate_to_place);


    }
    public void go_to_living_object(GameObject destiantion_object, float min_dist, Vector3 base_offset)
    {

        this.base_offset = base_offset;
        current_destiantion_object = destiantion_object;
        minimal_distance_to_living_object = min_dist;
        state_list.Add(State.navigate_to_living_object);


    }

    /// <summary>
    /// Like the overload above, but with a zero offset.
    /// </summary>
    public void go_to_living_object(GameObject destiantion_object, float min_dist)
    {

        base_offset = new Vector3 (0, 0, 0);
        current_destiantion_object = destiantion_object;
        minimal_distance_to_living_object = min_dist;
        state_list.Add(State.navigate_to_living_object);


    }

    /// <summary>
    /// Queues eat, which leads straight to take_food_piece from this source.
    /// </summary>
    public void eat_take_food(Food_Source food_souce)
    {
        current_food_source = food_souce.gameObject;
        eat_timer = eat_time;
        state_list.Add(State.eat);


    }
    public void attack_enemy(GameObject enemy)
    {
        current_enemy = enemy;
        state_list.Add(State.attack_enemy);
    }

    /// <summary>
    /// i must be a valid index into colony.nest_chambers.
    /// </summary>
    public void go_to_nest_chamber(int i)
    {
        go_to(colony.nest_chambers[i], 10f);


    }

    public void pick_food_peace()
    {
    }

    public void release_mandibuale()
    {
        
        release_timer = release_time;
        state_list.Add(State.release);

    }

    /// <summary>
    /// timer is set before ant_behaviour.Idle runs. Workers also get a new random chamber as their
    /// wander goal.
    /// </summary>
    public void Idle()
    {
        timer = 0.3f;
        ant_behaviour.Idle();

        if(caste == AntData.CASTE.worker)
        {
            current_destination = pick_nest_chamber(0.0f);

        }
        
    }

    public void feed(GameObject obj)
    {
        
        current_feed_target = obj;
        state_list.Add(State.feed);
    }

    public void call_to_feed(GameObject obj)
    {
        ant_behaviour.call_to_feed(obj);
    }

    /// <summary>
    /// call_for_partrol leaves the choice to the behaviour component, while partrol queues the
    /// patrol directly.
    /// </summary>
    public void call_for_partrol(float range)
    {
        ant_behaviour.Recive_Order_to_Partrol(range);
    }

    public void partrol(float range)
    {
        // The patrol centre is where the ant is when this is called, not where it is when
        // walk_around starts.
        current_center_pos = transform.position;
        current_range = range;
        current_destination = pick_dest_in_area(current_range, current_center_pos);
        state_list.Add(State.walk_around);
    }

    /// <summary>
    /// The ant stops, plays its die clip and is removed once it has played; the colony lists keep
    /// the destroyed entry, which compares equal to null.
    /// </summary>
    public virtual void Die()
    {
        is_updating = false;
        animator.play("die");
        Destroy(gameObject, 2f);
    }

    /// <summary>
    /// Uses the shared sleep_timer, as noted at turn_to.
    /// </summary>
    public void Sleep(float duration)
    {
        
        sleep_timer = duration;
        state_list.Add(State.sleep);


    }


    public Vector3 pick_nest_chamber(float radius)
    {
        // Unity's integer Random.Range excludes its upper bound, so any chamber can be chosen; the
        // list must not be empty.
        int chamber_index = Random.Range(0, colony.nest_chambers.Count);
        return colony.nest_chambers[chamber_index];
        
    }

    /// <summary>
    /// Picks a point in a square of side 2*radius around the centre, at the terrain's height there.
    /// </summary>
    public Vector3 pick_dest_in_area(float radius, Vector3 center_pos)
    {

        var x = Random.Range(-radius, radius);
        var z = Random.Range(-radius, radius);

        var dest = center_pos + new Vector3(x, 0, z);

        // Example: centre (100, 0, 50) with offsets 3 and -2 gives (103, h, 48), where h is the
        // terrain height there.
        dest.y = terrain.SampleHeight(dest);

        return dest;
    }

    public void interuppt_and_go_to(GameObject place)
    {
        // stop clears the queues, and the go_to entry then sets the reach to 0.4 again when its
        // step runs.
        caste_vgl = 10;
        naviagte_distance = 0.4f;
        stop();
        go_to(place.transform.position, 0.4f);


    }

    protected virtual void OnTriggerEnter(Collider col)
    {

        // Only the first matching branch runs. While is_looking is true, only DirtBlock contacts
        // are handled.
        if (!is_looking)
        {
            if (col.GetComponent<Food_Source>())
            {
                ant_behaviour.See_food(col.GetComponent<Food_Source>());
            }

            else if (col.GetComponent<Insect_Brain>())
            {
                // Only insects whose Insect_Brain component is enabled are reported as enemies.
                if (col.gameObject.GetComponent<Insect_Brain>().enabled == true)
                {
                    ant_behaviour.Detect_enemy(col.gameObject);
                }

            }

            // A free ant meeting a dead insect hands itself to the load and waits the 4 s until
            // the load holds it; the load then gives it the carrying task.
            else if (col.GetComponent<Carrying_Object>() && col.GetComponent<Carrying_Object>().is_carring && !is_busy())
            {
                stop();
                wait(4f);
                col.GetComponent<Carrying_Object>().ant_for_carrying_approches(gameObject, colony.nest_entrance_pos);
            }

            else if (col.GetComponent<Pheromon>())
            {
                ant_behaviour.Detect_pheromon(col.GetComponent<Pheromon>());
            }
            else if (col.GetComponent<Player_Brain>())
            {
                
            }
            
            else if (col.GetComponent<Insect_Body_Part>() && col.GetComponent<Insect_Body_Part>().insect_main_body.GetComponent<Food_Source>())
            {
                // A body part counts as food only when its main body has a Food_Source.
                ant_behaviour.See_food(col.GetComponent<Insect_Body_Part>().insect_main_body.GetComponent<Food_Source>());
            }

            else if (col.gameObject.tag == "obj" && col.GetComponent<Grabable_Object>() && col.GetComponent<Grabable_Object>().is_reservated == false && col.GetComponent<Grabable_Object>().type == "dirt")
            {
                // Reported only for objects tagged obj whose Grabable_Object is unreserved and of
                // type dirt.
                ant_behaviour.see_dirt_piece(col.gameObject);

            }
        }
        else if (col.GetComponent<DirtBlock>())
        {
            Debug.Log("dfsdf");
            ant_behaviour.see_grub_place(col.gameObject);
        }


    }

    protected virtual void OnCollisionEnter(Collision col)
    {

    }

   
}
