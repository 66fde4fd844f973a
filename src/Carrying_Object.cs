using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

// used when ant actually want to carray the food 
// may go wiht death physics anyways 
public class Carrying_Object : MonoBehaviour
{
    private Insect_Brain insect_brain;
    [HideInInspector]
    public NavMeshAgent nav_agent;
    public GameObject food_source_object; // store object in food_source which replace this after deattch\\
    public bool is_carring;
    private Vector3 current_destination;
    [HideInInspector]
    public List<GameObject> carryier_ant;
    public List<Transform> carryier_transform;
    public string name = "Insect";
    public float minimal_carrying_tigger_radius = 1;
    private float speed = 3;
    public Transform root;
    public float mass = 5;

    public Animator_Object animator;
    private bool is_in_nest;

    // Start is called before the first frame update
    void Start()
    {
        insect_brain = GetComponent<Insect_Brain>();
        nav_agent = GetComponent<NavMeshAgent>();
    }

    /// <summary>
    /// Turns a dead insect into a carried load: a smaller trigger, no brain, a thin nav agent.
    /// </summary>
    public void became_food_source()
    {
        GetComponent<SphereCollider>().radius = minimal_carrying_tigger_radius; // reshpae the collider 
        insect_brain.enabled = false;
        Destroy(insect_brain);
        is_carring = true;
        nav_agent.radius = 0.1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (is_carring && carryier_ant.Count == 0)
        {
            animator.animate_string = "die";
        }
        if (is_carring && carryier_ant.Count >= 1)
        {
            // Speed grows with the number of carriers, e.g. 5 ants give 1.0.
            speed = carryier_ant.Count * 0.2f; // caryring speed 
            nav_agent.speed = speed;
            nav_agent.isStopped = false;


            // Within 5 units of the goal the body becomes a Food_Source tagged "food_source", and
            // this component removes itself.
            if (Vector3.Distance(current_destination, transform.position) <= 5)
            {
                // destination destroy 

                
                gameObject.AddComponent<Food_Source>();
                gameObject.GetComponent<Food_Source>().food_piece = food_source_object;
                gameObject.GetComponent<Food_Source>().name = name;
                // let go of the carriers, so they are not destroyed with the eaten food source
                foreach (GameObject ant in carryier_ant)
                {
                    if (ant != null) ant.transform.parent = null;
                }
                carryier_ant = null;
                nav_agent.enabled = false;
                is_carring = false; // this not carring anymore it stayed 
                gameObject.tag = "food_source";
                Destroy(this);
                

            }

            // moving attrcted ants 
            RaycastHit hit;
            // A hit on "environment" within 10 units below counts as in the nest, and then ants
            // use the hit height. With no hit they use terrain height. A hit on anything else
            // keeps the previous state.
            if (Physics.Raycast(transform.position, -transform.up, out hit, 10))
            {

                if (hit.transform.gameObject.tag == "environment")
                {
                    is_in_nest = true;
                }

            }
            else
            {
                is_in_nest = false;
            }

            // Ants are spread over the carrier points in turn and wrap back to the first point, so
            // several ants can share one point.
            int transform_current_pos = 0;
            if (carryier_ant != null)
            {

                foreach (GameObject ant in carryier_ant)
                {
                    if (ant != null)
                    {

                        Vector3 ant_pos = carryier_transform[transform_current_pos].position - (ant.GetComponent<Ant_Brain>().mandidel_transform.position - ant.GetComponent<Ant_Brain>().transform.position);
                        float y;

                        if (!is_in_nest)
                        {
                            y = ant.GetComponent<Ant_Brain>().terrain.SampleHeight(ant_pos);
                        }
                        else
                        {
                            y = hit.point.y;
                        }

                        ant.transform.position = new Vector3(ant_pos.x, y, ant_pos.z);
                        transform_current_pos += 1;


                        if (transform_current_pos == carryier_transform.Count)
                        {
                            transform_current_pos = 0;
                        }
                    }
                }
            }
        }
    }

    public void ant_for_carrying_approches(GameObject ant, Vector3 position)
    {
        StartCoroutine(stick_ant_to_body(ant,position));
    }

    /// <summary>
    /// Collects leaf bones as carrier points, skipping "Bone Tail" and "Praying Mantis". Each call
    /// appends, so calling it twice adds duplicates.
    /// </summary>
    public void find_carrying_transforms(Transform root)
    {
        if (root.childCount <=0)
        {
            if (root.gameObject.name != "Bone Tail" && root.gameObject.name != "Praying Mantis")
            {
                carryier_transform.Add(root);
            }
               
        }
        else {
            foreach (Transform child in root)
            {

                find_carrying_transforms(child);
            }
        }
        
    }

    /// <summary>
    /// Waits 4 s, then parents the ant to the body, gives it its carrying task and paths to the
    /// given position. Every new ant also resets the destination.
    /// </summary>
    IEnumerator stick_ant_to_body(GameObject ant, Vector3 position)
    {
        yield return new WaitForSeconds(4.0f);
        ant.transform.SetParent(gameObject.transform);
        carryier_ant.Add(ant);
        ant.GetComponent<Ant_Brain>().carrying_food_to_nest(gameObject);

        current_destination = position;
        nav_agent.enabled = true;
        nav_agent.SetDestination(current_destination);
    }
}
