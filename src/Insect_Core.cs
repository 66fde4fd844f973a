/*
 * Insect version of AntCore. Its attack chases with the NavMeshAgent and drains the target's
 * health continuously instead of striking on a timer.
 */
using UnityEngine;

public class Insect_Core : AntCore
{
    public Insect_Core(UnityEngine.AI.NavMeshAgent nav_agent,
                       Animator_Object animator,
                       Terrain terrain, GameObject ant, AntColony colony, GameObject render_obj) : base(nav_agent, animator, terrain, ant, colony, render_obj)
    {
    }
    /// <summary>
    /// Expects a non-null enemy. Phase 0 starts the agent toward the enemy. Phase 1 drains 0.1
    /// health per second from an Ant_Brain or Player_Brain in range; for example, 0.5 health lasts
    /// 5 seconds. Only an ant reaching 0 is killed and ends the attack; otherwise the agent keeps
    /// re-targeting the enemy's position.
    /// </summary>
    public override void perform_attack(GameObject enemy)
    {
        if (state_attack == 0)
        {
            enemy_is_defeted = false;

            nav_agent.enabled = true;
            nav_agent.isStopped = false;
            nav_agent.SetDestination(enemy.transform.position);
            state_attack = 1;
        }
        else
        if (state_attack == 1)
        {
            float dist = Vector3.Distance(this.ant.transform.position, enemy.transform.position);
            if (dist <= ant.GetComponent<Insect_Brain>().min_attack_dist)
            {
                nav_agent.isStopped = true;
                this.is_at_destiantion = true;
                animator.play("attack");
                if (enemy.GetComponent<Ant_Brain>())
                {
                    enemy.GetComponent<Ant_Brain>().health_level -= 0.1f * Time.deltaTime;
                }
                else
                if (enemy.GetComponent<Player_Brain>())
                {
                    enemy.GetComponent<Player_Brain>().health_level -= 0.1f * Time.deltaTime;
                }

                if (enemy.GetComponent<Ant_Brain>() && enemy.GetComponent<Ant_Brain>().health_level <= 0)
                {
                    this.state_attack = 0;
                    this.enemy_is_defeted = true;
                    enemy.GetComponent<Ant_Brain>().Die();
                }
            }
            else
            {
                animator.play("run");
                nav_agent.isStopped = false;
                nav_agent.destination = enemy.transform.position;
            }
        }
        // Faces the agent's next path corner on every call, including phase 0.
        update_roation(nav_agent.steeringTarget - this.ant.transform.position);

    }
}
