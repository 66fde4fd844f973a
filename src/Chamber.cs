/*
 * A nest chamber that, once active, adds the positions of its direct children tagged pos_point to
 * the colony's nest_chambers. It becomes active in Start when is_active is already set, when
 * initiate(true) destroys all its rocks, or on the first remove_wall call while rocks remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Chamber : MonoBehaviour
{
    public bool is_prefab = true;
    public bool is_active;
    public AntColony colony;
    public List<GameObject> rock;

    // Start is called before the first frame update
    void Start()
    {
        if (is_active)
        {
            set_active();
        }
    }

    public void initiate(bool activate)
    {
        is_active = activate;
        if (is_active)
        {
            foreach (GameObject s_rock in rock)
            {
                // The rock list keeps its destroyed entries.
                Destroy(s_rock.gameObject);
            }
            set_active();
        }
    }


    /// <summary>
    /// Only rock[0] or rock[1] can be removed. The first call activates the chamber.
    /// </summary>
    public void remove_wall(GameObject current_rock)
    {
        if (rock.Count >= 1)
        {
            // Removing rock[0] shifts the list, so the former rock[2] becomes removable next.
            if (current_rock == rock[0])
            {
                Destroy(rock[0].gameObject);
                rock.RemoveAt(0);
            }
            else if (rock.Count >= 2 && current_rock == rock[1])
            {
                Destroy(rock[1].gameObject);
                rock.RemoveAt(1);
            }
            // Activation happens even when current_rock matched neither entry.
            if (!is_active)
            {
                set_active();
            }
        }
    }

    public void set_active()
    {
        is_active = true;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.tag == "pos_point")
            {
                // Each call appends again, with no duplicate check.
                colony.nest_chambers.Add(transform.GetChild(i).transform.position);
            }
        }
    }



    // Update is called once per frame
    void Update()
    {

    }
}
