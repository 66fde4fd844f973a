/*
 * Insect reactions for Ant_Behaviour. Idle means wandering, and the only active response is
 * attacking a detected enemy. The food, other-ant, pheromone, order, feeding and following
 * handlers are empty, and the health check only handles death at -0.1 or below.
 */
using UnityEngine;
using UnityEngine.AI;
public class Insect_Behaviour : Ant_Behaviour
{
    public Insect_Behaviour(Insect_Brain ant)
    {
        this.ant = ant;
    }

    public override void Idle()
    {
        ant.walk_around();

    }
    public override void walk_around_in_nest()
    {
        Vector3 pos = ant.pick_nest_chamber(10);
        ant.go_to(pos, 10);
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

    }
    public override void Detect_pheromon(Pheromon pheromon)
    {


    }
    public override void Detect_enemy(GameObject enemy)
    {
        // A player triggers the attack even while the insect is busy.
        if (!ant.is_busy() || this.look_for_pheromon || (enemy.GetComponent<Player_Brain>() != null))
        {
            ant.stop();
            ant.attack_enemy(enemy);
            ant.Idle();
        }
    }

    public override void recive_order(string order)
    {

    }

    public override void call_to_feed(GameObject obj)
    {

    }

    public override void feed_player(GameObject player)
    {

    }

    public override void follow_player(GameObject player)
    {

    }
    public override void check_health_params()
    {
        if (ant.health_level <= -0.1f)
        {
            ant.Die();
        }
    }
}
