/*
 * Queen-specific reactions for Ant_Behaviour. Most handlers check the brain's busy state and then
 * issue an ordered run of brain calls such as stop, go_to, attack_enemy and Idle.
 * check_health_params is the periodic hook that either kills the queen or has her lay an egg when
 * she is not busy and her energy is not negative.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
public class Ant_Behaviour_Queen : Ant_Behaviour
{
    public Ant_Behaviour_Queen(Ant_Queen_Brain ant)
    {
        this.ant = ant;
    }

    public override void Idle()
    {
        // Caste 1 sleeps for 10 instead of wandering.
        if (this.ant.caste == 1)
        {
            this.ant.Sleep(10);
        }
        else
        {
            ant.walk_around();
        }
    }
    public override void walk_around_in_nest()
    {
        ant.reset_brain();
        Vector3 pos = ant.pick_nest_chamber(5);
        ant.go_to(pos, 10);
        // Random.Range(0, 10) yields 0–9, so the sleep is added for 6 of the 10 values.
        if (UnityEngine.Random.Range(0, 10) <= 5)
        {
            ant.Sleep(UnityEngine.Random.Range(0f, 10f));
        }
        ant.Idle();
    }

    public override void decide_to_change_caste()
    {
    }
    public override void See_food(Food_Source food_souce)
    {


    }
    public override void See_other_Ant(GameObject other)
    {

        if (!ant.is_busy())
        {
            ant.reset_brain();
            ant.Look_at_point(other.transform.position, 3);
            ant.Idle();
        }
    }
    public override void Detect_pheromon(Pheromon pheromon)
    {


    }
    public override void Detect_enemy(GameObject insect)
    {
        // The single | evaluates both sides. The queen reacts when idle or while looking for
        // pheromones, then eats the prey's Food_Source and returns to nest chamber 0.
        if (!ant.is_busy() | this.look_for_pheromon)
        {

            ant.stop();
            ant.attack_enemy(insect);
            ant.eat_take_food(insect.GetComponent<Food_Source>());
            ant.go_to_nest();
            ant.go_to_nest_chamber(0);
            ant.Idle();
        }
    }

    public override void lay_egg()
    {
        this.ant.stop();
        this.ant.lay_egg(1, 1);
        this.ant.Idle();
    }

    public override void recive_order(string order)
    {
        if (!ant.is_busy())
        {
            if (order == "f_larva")
            {
                ant.reset_brain();
                // Reserves and fetches only the first unreserved food, carrying it to within 16 of
                // the queen before releasing it.
                for (int i = 0; i < ant.colony.food.Count; i++)
                {
                    if (!ant.colony.food[i].GetComponent<Food>().is_reservated)
                    {
                        GameObject food_obj = ant.colony.food[i];
                        ant.colony.food[i].GetComponent<Food>().is_reservated = true;
                        ant.go_to(food_obj.transform.position, 10);
                        ant.grab_object(food_obj);
                        ant.go_to_living_object(ant.colony.ant_queen, 16);
                        ant.release_mandibuale();
                        break;
                    }
                }
            }
        }
    }

    public override void check_health_params()
    {
        if (ant.health_level <= -0.1f)
        {
            ant.Die();
        }


        // Egg laying repeats on every health check while energy is 0 or more and the queen is not
        // busy.
        if (ant.enegy_level >= 0f)
        {
            if (!ant.is_busy())
            {
                this.lay_egg();
            }
        }
    }
}
