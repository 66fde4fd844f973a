using UnityEngine;
using static AntData;

/// <summary>
/// Turns perception events and orders into queued actions on the ant brain; most handlers only act
/// when the brain is not busy.
/// </summary>
public class Ant_Behaviour : MonoBehaviour
{
    protected Ant_Brain a;
    protected Ant_Brain ant { get { return a; } set { a = value; } }
    bool first_timer;
    protected bool look_for_pheromon;
    public virtual void init_ant_brain(Ant_Brain a)
    {
        this.a = a;
    }

    public virtual void Idle()
    {
        if(a.caste == a.caste_vgl)
        {

            // The first Idle call of a matching-caste ant always walks around; later calls with
            // nothing queued rest 30 to 60 seconds nine times in ten, and an ant with queued
            // orders (even while it wanders) walks around after them.
            if (first_timer && a.state_list.Count == 0)
            {

                if (Random.Range(0f, 1f) <= 0.9f)
                {
                    a.stop();
                    a.Sleep(Random.Range(30f, 60f));
                    // Queues another Idle after the rest so the ant keeps cycling between resting
                    // and wandering.
                    a.Idle();

                }
                else
                {

                    a.walk_around();

                }

            }
            else
            {

                a.walk_around();


            }

        }
        else
        {

            a.walk_around();


        }
        first_timer = true;
    }

    public virtual void walk_around_in_nest()
    {

        a.go_to(a.pick_nest_chamber(10f), 5f);
        a.Idle();
    }

    public virtual void decide_to_change_caste()
    {

    }

    public virtual void See_food(Food_Source food_souce )
    {
        // An ant following a trail may drop it for food it sees, even while busy.
        if (!a.is_busy() || look_for_pheromon)
        {

            look_for_pheromon = false;
            a.stop();
            a.go_to(food_souce.transform.position, 10f);
            // Lays a trail from the food to the food chamber, then stops it before dropping the
            // load.
            a.eat_take_food( food_souce);
            a.start_pheromon_creater(40f);
            a.current_destiantion_object = food_souce.gameObject;
            a.go_to(a.colony.food_chamber.position, 10f);
            a.stop_pheromon_creater();
            a.release_mandibuale();
            a.go_to( a.colony.nest_entrance_pos, 10f);
            a.Idle();
        }
    }

    public virtual void see_dirt_piece(GameObject dirt_pice)
    {
        // Grooming ants may be pulled away to carry dirt; other busy states are not interrupted.
        if(!a.is_busy() || a.state == AI_STATE.grooming)
        {
            a.caste_vgl = CASTE.worker;
            a.reset_brain();
            a.stop();
            a.get_grabbale_object(dirt_pice);
            a.go_to(a.colony.nest_entrance.transform.position, 10f);
            a.release_mandibuale();
        }
    }

    public virtual void See_other_Ant(GameObject other)
    {
        if (!a.is_busy())
        {
            a.reset_brain();
            a.Look_at_point(other.transform.position, 3f);
            a.Idle();

        }

    }

    public virtual void Detect_pheromon(Pheromon pheromon)
    {
        if (!a.is_busy() || look_for_pheromon)
        {

         
            // With a target the ant heads for the pointer position; without one it only follows a
            // non-zero direction, walking 5 units along it from the pheromone.
            if (pheromon.targetObject != null)
            {
                a.stop();
                a.naviagte_distance = 0.6f;
                look_for_pheromon = true;
                a.go_to(pheromon.get_pointer_pos(), 1f);
            }
            else
            {
                if (pheromon.pointer_direction != new Vector3(0, 0, 0))
                {
                    a.stop();
                    a.naviagte_distance = 1f;
                    a.go_to(pheromon.transform.position,1f);
                    a.go_to(pheromon.transform.position + pheromon.getPointerDirection()*5, 1f);

                    look_for_pheromon = true;
                }
            }
        }
    }
    
    public virtual void Detect_enemy(GameObject insect)
    {
        if (!a.is_busy() || look_for_pheromon)
        {

            // Fighting ends trail following, so later pheromones only redirect it once it is idle
            // again.
            look_for_pheromon = false;
            a.set_pheromon_to_enemy(insect);
            a.stop();
            a.attack_enemy(insect);
            a.Idle();

        }
    }

    public virtual void Recive_Order_to_Partrol(float d)
    {
        a.stop();
        a.partrol(d);
        a.Idle();
    }
    
    /// <summary>
    /// Runs without checking is_busy, so a grub order always replaces the current task.
    /// </summary>
    public void see_grub_place(GameObject dirt_block)
    {
        a.caste_vgl = CASTE.worker;
        Debug.Log("b");
        a.reset_brain();
        a.stop();
        a.grub(dirt_block, 5f);
        a.naviagte_distance = 5f;
        a.go_to(a.colony.nest_entrance_pos, 5f);
        a.release_mandibuale();
        a.Idle();
        look_for_pheromon = false;
        a.is_looking = false;
    }

    public virtual void recive_order( string order)
    {
        if (!a.is_busy())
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
       

        a.caste_vgl = CASTE.worker;
        a.reset_brain();
        a.stop();
        a.naviagte_distance = 0.3f;
        // Stands 4 units in front of the player.
        a.go_to(player_pos.position + player_pos.transform.forward * 4, 1.4f);
        a.is_looking = true;

    }

    public void got_to_new_pos( Vector3 pos)
    {
        a.reset_brain();
        a.go_to(pos,5f);
    }


    public virtual void call_to_feed( GameObject obj)
    {

        // Takes the first unreserved food item and reserves it so that other ants fed the same
        // call skip it; null entries are skipped.
        for (int c = 0; c < a.colony.food.Count; c++)
        {

            if(a.colony.food[c]!=null)
            {
                if (a.colony.food[c].GetComponent<Grabable_Object>().is_reservated == false)
                {

                    a.caste_vgl = CASTE.worker;
                    a.reset_brain();
                    a.stop();

                 
                    GameObject cObj = a.colony.food[c];
                    cObj.GetComponent<Grabable_Object>().is_reservated = true;

                    a.go_to(a.colony.food_chamber.position, 3.1f);
                    a.grab_object(cObj);
                    a.go_to(obj.transform.position, 3.1f);
                    a.feed(obj);

                    Debug.Log(a.state_list);
                    break;
                }
            }
         
        
        }
        // Idle is queued whether or not any food was found.
        a.Idle();
    
    }

    public virtual void feed_player( GameObject player)
    {
        a.caste_vgl = CASTE.worker;
        a.reset_brain();
        a.follow_loop = false;
        a.feed_other_ant(  player,3f, player.transform.forward * 2.7f, a.eat_time);
        a.Idle();
    }

    public virtual void see_player(GameObject player)
    {

        if (!a.is_busy())
        {
            a.caste_vgl = CASTE.worker;
            a.stop();
            a.turn_to(player, 4f);
         
        }

    }

    public virtual void follow_player(GameObject player)
    {
        a.caste_vgl = CASTE.worker;
        a.reset_brain();
        a.stop();
        a.follow_loop = true;
        a.is_following_player = true;
        a.go_to_living_object(player, 4f);
        a.Idle();

    }

    public virtual void guard_queen() {

        a.stop();
        a.follow_loop = true;
        a.is_following_player = true;

        a.go_to_living_object(a.colony.ant_queen.gameObject, 4f);
        a.Idle();


    }

    public virtual void lay_egg()
    {

    }

    public virtual void check_health_params()
    {
        if (a.caste != CASTE.worker)
        {
            return;
        }

        // Below -0.1 health the ant dies and no energy check follows; only workers are checked.
        if ( a.health_level <= -0.1f)
        {
            a.Die();
            return;
        }

        // An idle worker with no energy rests 5 seconds in the nest, recharges, then returns to
        // the entrance.
        if ( a.enegy_level <= 0f)
        {
            if (!a.is_busy())
            {
                if (a.caste == CASTE.worker)
                {

                    a.stop();
                    a.go_to(a.colony.nest_pos, 10f);

                    a.Sleep(5f);


                    
                    a.charge(1f,true);


                    a.go_to(a.colony.nest_entrance_pos, 10f);
                    a.Idle();

                }
                
            }
            
        }

    }
}
