using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds colony stores and lists of ants, brood, food and chamber positions. Chambers append to
/// nest_chambers when they become active.
/// </summary>
public class AntColony : MonoBehaviour
{
    // food now in in carbon 
    public float food_carbon;
    public float water_level;
    public float larva_food;
    public float food_check_time = 5000;

    //refrnces
    public List<Ant_Brain> ants = new List<Ant_Brain>();
    public List<Ant_Brain> fouragier_ant = new List<Ant_Brain>();
    public List<Ant_Brain> nest_ant = new List<Ant_Brain>();
    public List<Ant_Brain> male_ant = new List<Ant_Brain>();
    public List<Ant_Brain> queen_ant = new List<Ant_Brain>();
    public List<Vector3> nest_chambers = new List<Vector3>();
    public List<GameObject> larva = new List<GameObject>();
    public List<GameObject> egg = new List<GameObject>();
    public List<GameObject> food = new List<GameObject>();
    public List<GameObject> protein_list = new List<GameObject>();
    public List<GameObject> apple_list = new List<GameObject>();
    public List<GameObject> berry_list = new List<GameObject>();
    [HideInInspector]
    public List<Vector2Int> do_list = new List<Vector2Int>();
    public int number_of_ants;
    public bool dynamic_caste_change;


    [HideInInspector]
    public Vector3 nest_pos = new Vector3(481, 113, 18); // initial position normal not centre..
    [HideInInspector]
    public Vector3 nest_entrance_pos = new Vector3(481, 113, 18); // initial position normal not centre..
    public Vector2 terrain_area_x = new Vector2(0.00f, 1000);
    public Vector2 terrain_area_z = new Vector2(0.00f, 1000);
    public Transform nest;
    public Transform nest_entrance;
    public GameObject ant_queen;

    public Transform food_chamber;
    public Transform larva_chamber;
    public Nest_Info nest_info;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces the inspector defaults with the scene positions, so nest and nest_entrance must
        // be assigned.
        nest_pos = nest.position;  // position of the cetnre of the colony (queen chamber) #
        nest_entrance_pos = nest_entrance.position;
    }

    /// <summary>
    /// Drops destroyed larva entries; i is stepped back after RemoveAt so the item that shifted
    /// into slot i is not skipped.
    /// </summary>
    public void update_larva_list()
    {
        for (int i = 0; i < larva.Count; i++)
        {
            if (larva[i] == null)
            {
                larva.RemoveAt(i);
                i--;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Counts food_check_time down by frame time and runs check_food_res when it reaches zero. The
    /// first interval comes from the field value.
    /// </summary>
    void update_timer()
    {
        food_check_time -= Time.deltaTime;

        if (food_check_time <= 0)
        {
            check_food_res();
            food_check_time = 500.00f;
        }
    }

    /// <summary>
    /// Sets the next food check 60 seconds ahead.
    /// </summary>
    void check_food_res()
    {
        food_check_time = 60;
    }

    /// <summary>
    /// Removes obj from the food list and from the first of the berry, apple and protein lists
    /// that holds it, as a released piece is stored in both. Removal breaks out at once, so the
    /// enumerator is not advanced after the list changes.
    /// </summary>
    public void remove_food_from_colony(GameObject obj)
    {
        bool found = false;

        foreach (GameObject _food in food)
        {
            if (_food == obj)
            {
                food.Remove(_food);
                break;
            }
        }

        if (!found)
        {
            foreach (GameObject _food in berry_list)
            {
                if (_food == obj)
                {
                    berry_list.Remove(_food);
                    found = true;
                    break;
                }
            }
        }

        if (!found)
        {
            foreach (GameObject _food in apple_list)
            {
                if (_food == obj)
                {
                    apple_list.Remove(_food);
                    found = true;
                    break;
                }
            }
        }

        if (!found)
        {
            foreach (GameObject _food in protein_list)
            {
                if (_food == obj)
                {
                    protein_list.Remove(_food);
                    found = true;
                    break;
                }
            }
        }
    }


}
