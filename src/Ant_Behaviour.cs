/*
 * Defines an ant's default reactions to stimuli and to player orders, each carried out as a chain
 * of calls on the Ant_Brain given to init_ant_brain, which must run first. Most handlers act only
 * when the brain is not busy, or when look_for_pheromon shows the ant is just following a trail.
 * They then stop the ant and chain moves, pickups and drops, usually ending in Idle so the ant
 * returns to its default loop. Digging, feeding and follow orders from the player skip the busy
 * check, reset the brain and set caste_vgl to worker.
 */
using UnityEngine;
using static AntData;

public class Ant_Behaviour : MonoBehaviour
{
    /// <summary>
    /// Set by init_ant_brain; every other method dereferences it.
    /// </summary>
    protected Ant_Brain ant;
    /// <summary>
    /// False until the end of the first Idle call, which separates that call from later ones.
    /// </summary>
    bool first_timer;
    /// <summary>
    /// True while the ant walks a pheromone trail, so food, enemy and further pheromone handlers
    /// can take over a busy ant; cleared when food, an enemy or a grub place is handled.
    /// </summary>
    protected bool look_for_pheromon;
    public virtual void init_ant_brain(Ant_Brain ant)
    {
        this.ant = ant;
    }

    public virtual void Idle()
    {
        if(ant.caste == ant.caste_vgl)
        {

            // The first Idle call of a matching-caste ant always walks around; later calls with
            // nothing queued rest 30 to 60 seconds nine times in ten, and an ant with queued
            // orders (even while it wanders) walks around after them.
            if (first_timer && ant.state_list.Count == 0)
            {

                if (Random.Range(0f, 1f) <= 0.9f)
                {
                    ant.stop();
                    ant.Sleep(Random.Range(30f, 60f));
                    // Idle is called again after the rest, so the same decision runs once the
                    // sleep ends.
                    ant.Idle();

                }
                else
                {

                    ant.walk_around();

                }

            }
            else
            {

                ant.walk_around();


            }

        }
        else
        {

            ant.walk_around();


        }
        first_timer = true;
    }

    public virtual void walk_around_in_nest()
    {

        ant.go_to(ant.pick_nest_chamber(10f), 5f);
        ant.Idle();
    }

    public virtual void decide_to_change_caste()
    {

    }

    public virtual void See_food(Food_Source food_souce )
    {
        // Carries food from the source to the food chamber, laying pheromone from pickup until
        // just before the drop, then goes back to the nest entrance.
        if (!ant.is_busy() || look_for_pheromon)
        {

            look_for_pheromon = false;
            ant.stop();
            ant.go_to(food_souce.transform.position, 10f);
            ant.eat_take_food( food_souce);
            ant.start_pheromon_creater(40f);
            ant.current_destiantion_object = food_souce.gameObject;
            ant.go_to(ant.colony.food_chamber.position, 10f);
            ant.stop_pheromon_creater();
            ant.release_mandibuale();
            ant.go_to( ant.colony.nest_entrance_pos, 10f);
            ant.Idle();
        }
    }

    public virtual void see_dirt_piece(GameObject dirt_pice)
    {
        // Dirt is picked up even while grooming: the ant becomes a worker, resets its brain and
        // carries the piece to the nest entrance.
        if(!ant.is_busy() || ant.state == AI_STATE.grooming)
        {
            ant.caste_vgl = CASTE.worker;
            ant.reset_brain();
            ant.stop();
            ant.get_grabbale_object(dirt_pice);
            ant.go_to(ant.colony.nest_entrance.transform.position, 10f);
            ant.release_mandibuale();
        }
    }

    public virtual void See_other_Ant(GameObject other)
    {
        if (!ant.is_busy())
        {
            ant.reset_brain();
            ant.Look_at_point(other.transform.position, 3f);
            ant.Idle();

        }

    }

    public virtual void Detect_pheromon(Pheromon pheromon)
    {
        if (!ant.is_busy() || look_for_pheromon)
        {

         
            // With a target object the ant sets naviagte_distance to 0.6 and heads for the
            // pheromone's pointer position; otherwise a nonzero direction sends it onto the
            // pheromone and then along that direction. A zero direction with no target changes
            // nothing.
            if (pheromon.targetObject != null)
            {
                ant.stop();
                ant.naviagte_distance = 0.6f;
                look_for_pheromon = true;
                ant.go_to(pheromon.get_pointer_pos(), 1f);
            }
            else
            {
                if (pheromon.pointer_direction != new Vector3(0, 0, 0))
                {
                    ant.stop();
                    ant.naviagte_distance = 1f;
                    ant.go_to(pheromon.transform.position,1f);
                    // Example: a pheromone at (0,0,0) whose getPointerDirection returns (1,0,0)
                    // sends the ant to (0,0,0) and then to (5,0,0).
                    ant.go_to(pheromon.transform.position + pheromon.getPointerDirection()*5, 1f);

                    look_for_pheromon = true;
                }
            }
        }
    }
    
    public virtual void Detect_enemy(GameObject insect)
    {
        if (!ant.is_busy() || look_for_pheromon)
        {

            look_for_pheromon = false;
            ant.set_pheromon_to_enemy(insect);
            ant.stop();
            ant.attack_enemy(insect);
            ant.Idle();

        }
    }

    public virtual void Recive_Order_to_Partrol(float range)
    {
        ant.stop();
        ant.partrol(range);
        ant.Idle();
    }
    
    public void see_grub_place(GameObject dirt_block)
    {
        // Runs even when busy: the ant digs the block, carries it to the nest entrance with
        // naviagte_distance 5, drops it and idles.
        ant.caste_vgl = CASTE.worker;
        Debug.Log("b");
        ant.reset_brain();
        ant.stop();
        ant.grub(dirt_block, 5f);
        ant.naviagte_distance = 5f;
        ant.go_to(ant.colony.nest_entrance_pos, 5f);
        ant.release_mandibuale();
        ant.Idle();
        look_for_pheromon = false;
        ant.is_looking = false;
    }

    public virtual void recive_order( string order)
    {
        if (!ant.is_busy())
        {
            switch (order)
            {
                case "f_queen":


                    break;
                case "f_larva":

                    break;

                default:

                    break;

            }
        }

    }

    public virtual void is_called_for_digging(GameObject obj,Transform player_pos)
    {
       

        ant.caste_vgl = CASTE.worker;
        ant.reset_brain();
        ant.stop();
        ant.naviagte_distance = 0.3f;
        // The target is 4 units along the player's facing; a player at (0,0,0) facing +z gives
        // (0,0,4).
        ant.go_to(player_pos.position + player_pos.transform.forward * 4, 1.4f);
        // In this code only see_grub_place sets is_looking back to false.
        ant.is_looking = true;

    }

    public void got_to_new_pos( Vector3 pos)
    {
        ant.reset_brain();
        ant.go_to(pos,5f);
    }


    public virtual void call_to_feed( GameObject obj)
    {

        // Takes the first non-null, unreserved food in colony order and reserves it so other ants
        // skip it. It fetches the food from the food chamber and feeds obj, and the break limits
        // this to one item. If no food is free, only Idle is called and the ant's state is
        // untouched.
        for (int c = 0; c < ant.colony.food.Count; c++)
        {

            if(ant.colony.food[c]!=null)
            {
                if (ant.colony.food[c].GetComponent<Grabable_Object>().is_reservated == false)
                {

                    ant.caste_vgl = CASTE.worker;
                    ant.reset_brain();
                    ant.stop();

                 
                    GameObject food_obj = ant.colony.food[c];
                    food_obj.GetComponent<Grabable_Object>().is_reservated = true;

                    ant.go_to(ant.colony.food_chamber.position, 3.1f);
                    ant.grab_object(food_obj);
                    ant.go_to(obj.transform.position, 3.1f);
                    ant.feed(obj);

                    Debug.Log(ant.state_list);
                    break;
                }
            }
         
        
        }
        ant.Idle();
    
    }

    public virtual void feed_player( GameObject player)
    {
        ant.caste_vgl = CASTE.worker;
        ant.reset_brain();
        ant.follow_loop = false;
        // Unlike follow_player, follow_loop is turned off; the offset passed is 2.7 units along
        // the player's facing, with the ant's eat_time.
        ant.feed_other_ant(  player,3f, player.transform.forward * 2.7f, ant.eat_time);
        ant.Idle();
    }

    public virtual void see_player(GameObject player)
    {

        if (!ant.is_busy())
        {
            ant.caste_vgl = CASTE.worker;
            ant.stop();
            ant.turn_to(player, 4f);
         
        }

    }

    public virtual void follow_player(GameObject player)
    {
        ant.caste_vgl = CASTE.worker;
        ant.reset_brain();
        ant.stop();
        ant.follow_loop = true;
        ant.is_following_player = true;
        ant.go_to_living_object(player, 4f);
        ant.Idle();

    }

    public virtual void guard_queen() {

        // Unlike follow_player, the brain is not reset and caste_vgl is kept, so earlier commands
        // remain.
        ant.stop();
        ant.follow_loop = true;
        ant.is_following_player = true;

        ant.go_to_living_object(ant.colony.ant_queen.gameObject, 4f);
        ant.Idle();


    }

    public virtual void lay_egg()
    {

    }

    public virtual void check_health_params()
    {
        // Only workers are checked.
        if (ant.caste != CASTE.worker)
        {
            return;
        }

        // Health must fall to -0.1 or below to kill the ant, so a health of 0 or -0.05 survives.
        if ( ant.health_level <= -0.1f)
        {
            ant.Die();
            return;
        }

        // A free worker without energy goes to the nest, sleeps 5 seconds, charges, then returns
        // to the entrance; this call leaves a busy ant alone.
        if ( ant.enegy_level <= 0f)
        {
            if (!ant.is_busy())
            {
                if (ant.caste == CASTE.worker)
                {

                    ant.stop();
                    ant.go_to(ant.colony.nest_pos, 10f);

                    ant.Sleep(5f);


                    
                    ant.charge(1f,true);


                    ant.go_to(ant.colony.nest_entrance_pos, 10f);
                    ant.Idle();

                }
                
            }
            
        }

    }
}
