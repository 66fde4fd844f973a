/*
 * A build dock on the nest. Three seconds after it starts, it destroys itself if a downward
 * raycast meets an environment-tagged surface. The build panel points at it and asks it to test
 * each cave prefab for overlaps; a chosen prefab is spawned with its Dock_in child on stick_point,
 * initialised by game mode, added to the nest's chamber list, and the dock destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Build_Initiator : MonoBehaviour
{
    public Transform stick_point;
    private float build_timer = 4.0f;
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(check_connection());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator check_connection()
    {
        yield return new WaitForSeconds(3.0f);

        Debug.Log("check");
        RaycastHit hit;
        // The ray starts 3 units ahead of stick_point, angles forward and down, and reaches 30
        // units.
        if (Physics.Raycast(stick_point.transform.position + transform.forward * 3, transform.forward * 0.5f - transform.up, out hit, 30))
        {
            Debug.Log(hit.transform.gameObject.name);
            if (hit.collider.gameObject.tag == "environment")
            {
                Destroy(gameObject);
            }
        }
    }

    public void show_build_panel(Build_Panel build_panel)
    {
        build_panel.current_dock = gameObject;
        build_panel.configure_buttons();
    }

    public void start_build(GameObject prefab, Nest_Info nest)
    {
        Debug.Log("Destroy" + gameObject.name);

        if (player != null)
        {
            player.GetComponent<Player_Brain>().build();
        }
        else {
            // Without a player no build action runs, so the cave appears after 0.1 s instead of
            // the 4 s default.
            build_timer = 0.1f;
        }

        StartCoroutine(build(prefab, nest));
    }

    public void build_test(GameObject prefab, Nest_Info nest)
    {
        GameObject cave = set_cave(prefab);
        cave.GetComponent<Chamber>().initiate(false);
        cave.GetComponent<UnityEngine.AI.NavMeshLink>().enabled = false;
        cave.GetComponent<UnityEngine.AI.NavMeshLink>().enabled = true;
        cave.GetComponent<Chamber>().is_prefab = false;
        nest.chmaber_list.Add(cave);
        Destroy(gameObject);
    }

    IEnumerator build(GameObject prefab, Nest_Info nest)
    {
        yield return new WaitForSeconds(build_timer);
        GameObject cave = set_cave(prefab);

        // Modes other than normal and play_ground leave the chamber uninitiated.
        int mode = GameObject.Find("Saver").GetComponent<Data_Manager>().is_sandbox_mode;
        if (mode == (int)Data_Manager.game_mode.normal)
        {
            cave.GetComponent<Chamber>().initiate(false);
        }
        else if (mode == (int)Data_Manager.game_mode.play_ground)
        {
            cave.GetComponent<Chamber>().initiate(true);
        }

        // Disabling then enabling the NavMeshLink makes it register again at the cave's new placed
        // pose.
        cave.GetComponent<UnityEngine.AI.NavMeshLink>().enabled = false;
        cave.GetComponent<UnityEngine.AI.NavMeshLink>().enabled = true;
        cave.GetComponent<Chamber>().is_prefab = false;
        nest.chmaber_list.Add(cave);
        Destroy(gameObject);
    }

    public GameObject set_cave(GameObject prefab) // all created cave have the same schema 
    {
        GameObject cave = Instantiate(prefab);

        // Null if the prefab has no direct child named Dock_in, and the position line below then
        // throws.
        Transform dock_in = Find_Dock_in(cave);
        cave.transform.rotation = transform.transform.rotation;
        cave.transform.Rotate(new Vector3(0, 180, 0));  // rotate to right intertion 
        // Shifts the cave so Dock_in lands on stick_point: with the cave at the origin, Dock_in at
        // (0,0,2) and stick_point at (10,0,0), the cave moves to (10,0,-2).
        cave.transform.position = stick_point.transform.position + (cave.transform.position - dock_in.transform.position);
        return cave;
    }

    public bool check_collison(GameObject prefab, Nest_Info nest,LayerMask m_LayerMask, float check_scale_modifier)
    {
        GameObject cave = set_cave(prefab);

        bool collider_hit = false;


        // The box is centred on the probe cave with half extents of its local scale times the
        // modifier and no rotation; any collider on the mask makes the result true.
        Collider[] hitColliders = Physics.OverlapBox(cave.transform.position, cave.transform.localScale * check_scale_modifier, Quaternion.identity, m_LayerMask);
        int i = 0;
        //Check when there is a new collider coming into contact with the box
        while (i < hitColliders.Length)
        {
            Debug.Log("Hit : " + hitColliders[i].name);
            collider_hit = true;
            i++;
        }

        // The probe cave exists only for this test; Destroy removes it at the end of the frame.
        Destroy(cave);
        return collider_hit;
    }

    Transform Find_Dock_in(GameObject cave)
    {
        Transform dock_in = null;
        for (int i = 0; i < cave.transform.childCount; i++)
        {
            if (cave.transform.GetChild(i).name == "Dock_in")
            {
                dock_in = cave.transform.GetChild(i);
                break;
            }
        }
        return dock_in;
    }

}
