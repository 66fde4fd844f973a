/*
 * Drives an insect with a per-frame state machine. Behaviour handlers issue calls that fill
 * state_list. Update executes the current state through Insect_Core, and when that action reports
 * completion, update_state pops the next state and clears the core's navigation phase. Update also
 * drops pheromones every 5 seconds while enabled, re-rolls the caste timer, and ages water, energy
 * and power on a fixed interval. Die stops updates and turns the body into a food source two
 * seconds later; prefab copies never run the loop.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections;
using System.Collections.Generic;
using Game;

public class Insect_Brain : Ant_Brain
{
    /// <summary>
    /// This brain builds its own Insect_Core instead of the ant_core that the queen brain assigns.
    /// </summary>
    Insect_Core insect_core;
    /// <summary>
    /// Used by the death coroutine to turn the corpse into a food source.
    /// </summary>
    Carrying_Object carrying_object;

    /// <summary>
    /// Prefab templates skip both the Update logic and trigger reactions.
    /// </summary>
    public bool is_prefab;
    /// <summary>
    /// Friendly insects ignore trigger contacts.
    /// </summary>
    public bool is_friendly;
    protected override void Start()
    {
        //Init Params

        this.nav_agent = GetComponent<NavMeshAgent>();
        this.carrying_object = GetComponent<Carrying_Object>();

        if (this.animator == null)
        {
            this.animator = GetComponent<Animator_Object>();
        }

        this.insect_core = new Insect_Core(nav_agent, animator, terrain, this.gameObject, colony, this.render_obj);

        this.ant_behaviour = GetComponent<Insect_Behaviour>();
        this.ant_behaviour.init_ant_brain(this);

        //==========  PARAM INIT =============
        // Toggling the agent makes it try once more to land on the NavMesh.
        if (!nav_agent.isOnNavMesh) { nav_agent.enabled = false; nav_agent.enabled = true; }

        this.reset_timer();
        this.cast_change_timer = UnityEngine.Random.Range(300f, 350f);

    }


    protected override void Update()
    {
        // Die clears is_updating, which leaves only the die animation in the else branch.
        if (!this.is_prefab && this.is_updating)
        {
            // stop halts and advances at once; idle first waits for the timer to run out.
            if (this.state == State.stop)
            {
                this.insect_core.perfom_stop();
                update_state(this.state);
            }
            else
            if (this.state == State.idle)
            {
                this.timer -= Time.deltaTime;

                if (this.timer <= 0)
                {
                    this.insect_core.perfom_stop();
                    update_state(this.state);
                }
            }
            else
            if (this.state == State.wander)
            {
                // Caste 0 wanders at random until walked is set. The worker caste walks to within
                // 4 of current_destination and then picks chamber 0 as its next target.
                if (this.caste == 0)
                {
                    insect_core.perfom_walk();
                    if (this.insect_core.walked == true)
                    {
                        update_state(this.state);
                    }
                }

                if (this.caste == AntData.CASTE.worker)
                {
                    this.insect_core.navigate_to_postion(this.current_destination, 4);
                    if (this.insect_core.is_at_destiantion)
                    {
                        this.current_destination = this.pick_nest_chamber(0);
                        update_state(this.state);
                    }
                }
            }
            else
            if (this.state == State.navigate_to_place)
            {
                // The front of destiantion_list is the current waypoint and is removed on arrival
                // within 10.
                this.insect_core.navigate_to_postion(this.destiantion_list[0], 10);
                if (insect_core.is_at_destiantion)
                {
                    this.destiantion_list.RemoveAt(0);
                    this.update_state(state);
                }
            }
            else
            if (this.state == State.navigate_to_living_object)
            {
                this.insect_core.navigate_to_postion(this.current_destiantion_object.transform.position, 16);
                // With follow_loop set, the insect keeps chasing the object and this state never
                // finishes by itself.
                if (!this.follow_loop)
                {
                    if (insect_core.is_at_destiantion)
                    {
                        update_state(this.state);
                    }
                }
            }
            else
            if (this.state == State.eat)
            {
                this.timer -= Time.deltaTime;
                this.animator.play("eat");
                // Eating jumps straight to take_food_piece with a 0.7 timer, bypassing the queue.
                if (timer <= 0)
                {
                    insect_core.perfom_stop();
                    this.timer = 0.7f;
                    this.state = State.take_food_piece;
                }
            }
            else
            if (this.state == State.attack_enemy)
            {
                insect_core.perform_attack(this.current_enemy);
                if (this.insect_core.enemy_is_defeted)
                {
                    update_state(this.state);
                }
            }
            else
            if (this.state == State.dig)
            {
                // Digging reuses the attack routine against current_destiantion_object.
                insect_core.perform_attack(this.current_destiantion_object);
                if (this.insect_core.enemy_is_defeted)
                {
                    update_state(this.state);
                }
            }
            else
            if (this.state == State.take_food_piece)
            {
                insect_core.perfom_grab();
                // Consumes one piece from the source, spawns its food_piece and attaches it to the
                // mandible. The state advances even if no source is set.
                if (this.current_food_source != null)
                {
                    this.current_food_source.GetComponent<Food_Source>().eat_piece();

                    this.current_object_in_mandibula = UnityEngine.Object.Instantiate(this.current_food_source.GetComponent<Food_Source>().food_piece);
                    this.insect_core.take_object(this.current_object_in_mandibula, this.mandidel_transform);
                }
                update_state(this.state);
            }
            else
            if (this.state == State.release)
            {
                insect_core.perfom_grab();
                // The carried object is let go only after release_timer runs out.
                this.release_timer -= Time.deltaTime;
                if (this.release_timer <= 0)
                {
                    insect_core.release_object(this.current_object_in_mandibula);
                    this.current_object_in_mandibula = null;
                    update_state(this.state);
                }
            }
            else
            if (this.state == State.go_home)
            {
                // Heads to a fixed world position and finishes within 16.
                insect_core.navigate_to_postion(new Vector3(468.92f, 121.207f, -11.495f), 16);
                if (insect_core.is_at_destiantion)
                {
                    update_state(this.state);
                }
            }
            else
            if (this.state == State.look_at_something)
            {
                this.look_at_time -= Time.deltaTime;
                if (this.look_at_time <= 0)
                {
                    insect_core.perfom_stop(); update_state(this.state);
                }
            }
            else
            if (this.state == State.start_pheromon)
            {
                this.is_pheromon_set = true;
                update_state(this.state);
            }
            else
            if (this.state == State.stop_pheromon)
            {
                this.is_pheromon_set = false;
                update_state(this.state);
            }
            else
            if (this.state == State.feed)
            {
                // Feeds the target one unit and advances; the target must have a Larva_Brain.
                this.current_feed_target.GetComponent<Larva_Brain>().get_feed(1);
                update_state(this.state);
            }

            // Regardless of the current state, a pheromone pointing at current_destiantion_object
            // is dropped every 5 seconds while enabled.
            if (this.is_pheromon_set)
            {
                pheromon_timer -= Time.deltaTime;
                if (this.pheromon_timer <= 0)
                {
                    insect_core.set_pheromon(pheromon, this.transform.position, this.current_destiantion_object, 60);
                    pheromon_timer = 5.0f;
                }
            }

            this.cast_change_timer -= Time.deltaTime;
            if (this.cast_change_timer <= 0)
            {
                this.decide_to_change_cast();
                // The integer overload yields whole seconds from 300 to 349.
                this.cast_change_timer = UnityEngine.Random.Range(300, 350);
            }

            this.update_params();
        }
        else if (!this.is_prefab)
        {
            this.animator.animate_string = "die";
        }
    }
    /// <summary>
    /// When the queue is empty, Idle() runs first and state_list[0] is read right after, so that
    /// call must enqueue a state. Clearing is_at_destiantion and state_naviagte makes the next
    /// navigation start in phase 0 instead of inheriting the finished one.
    /// </summary>
    public override void update_state(int st)
    {
        if (this.state_list.Count == 0)
        {
            Idle();
            state = this.state_list[0];
            this.state_list.RemoveAt(0);
        }
        else
        {
            state = this.state_list[0];
            this.state_list.RemoveAt(0);
        }

        this.insect_core.is_at_destiantion = false;
        this.insect_core.state_naviagte = 0;

    }

    /// <summary>
    /// Every update_params_time seconds, water drops by 0.1 and energy and power drop by their
    /// per-interval losses; the behaviour's health check may then kill the insect.
    /// </summary>
    protected override void update_params()
    {
        this.update_params_timer -= Time.deltaTime;
        if (this.update_params_timer <= 0)
        {
            this.water_level -= 0.1f;
            this.enegy_level -= this.enegy_loss_per_intervall;
            this.power_level -= this.power_loss_per_intervall;
            this.ant_behaviour.check_health_params();
            this.update_params_timer = this.update_params_time;
        }
    }

    /// <summary>
    /// &amp;&amp; binds before ||, so the second test reads (ant but not insect) or player. Food
    /// sources are checked first and take priority over both.
    /// </summary>
    protected override void OnTriggerEnter(Collider col)
    {
        if (!this.is_prefab && !this.is_friendly)
        {
            if (col.GetComponent<Food_Source>())
            {
                this.ant_behaviour.See_food(col.GetComponent<Food_Source>());
            }
            else
            if (col.GetComponent<Ant_Brain>() && !col.GetComponent<Insect_Brain>() || col.GetComponent<Player_Brain>())
            {
                if (col.gameObject != null && this.ant_behaviour != null)
                {
                    this.ant_behaviour.Detect_enemy(col.gameObject);
                }
            }
        }
    }

    public override void Die()
    {
        this.animator.animate_string = "die";
        this.is_updating = false;
        Debug.Log("Die");
        // The coroutine converts the body 2 seconds after death.
        StartCoroutine(became_food());
    }
    IEnumerator became_food()
    {
        yield return new WaitForSeconds(2f);
        carrying_object.became_food_source();
    }
    /// <summary>
    /// Empty override, so collisions cause no reaction for insects.
    /// </summary>
    protected override void OnCollisionEnter(Collision col)
    {



    }

}
