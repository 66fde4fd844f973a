/*
 * Queen variant of Ant_Brain. Start wires the shared components, an AntCore and the
 * Ant_Behaviour_Queen component, and Update defers entirely to the base brain. It adds a wing
 * toggle and forwards a new position target to the behaviour.
 */
using UnityEngine;
using UnityEngine.AI;
using System;


public class Ant_Queen_Brain : Ant_Brain
{
    public GameObject wing = null;
    public bool is_winged = false;
    protected override void Start()
    {
        //Init Params

        this.nav_agent = GetComponent<NavMeshAgent>();

        if (this.animator == null)
        {
            this.animator = GetComponent<Animator_Object>();
        }

        this.ant_core = new AntCore(nav_agent, animator, terrain, this.gameObject, colony, this.render_obj);

        this.collider = GetComponent<CapsuleCollider>();
        // The behaviour is looked up as a component and must exist, because init_ant_brain is
        // called on it right away.
        this.ant_behaviour = GetComponent<Ant_Behaviour_Queen>();
        this.ant_behaviour.init_ant_brain(this);

        //==========  PARAM INIT =============
        // Tries once more to land the agent on the NavMesh.
        if (!nav_agent.isOnNavMesh) { nav_agent.enabled = false; nav_agent.enabled = true; }
        this.update_params_timer = this.update_params_time;
        this.reset_timer();
        // Caste changes are first considered after 300–350 seconds.
        this.cast_change_timer = UnityEngine.Random.Range(300f, 350f);
    }

    public void remove_wings()
    {
        this.is_winged = false;
        if (this.wing != null) { this.wing.SetActive(false); }
    }

    public void call_for_new_queen_pos(Vector3 pos)
    {
        this.ant_behaviour.got_to_new_pos(pos);
    }
    protected override void Update()
    {
        base.Update();
    }
}
