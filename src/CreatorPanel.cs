/*
 * Lets a sandbox player place bees at the marker the camera mover has selected. Two seconds after
 * start, the panel destroys itself unless data reports sandbox mode. Each add method instantiates
 * a prefab from the loader, sets its caste, and places it at the marker. It then adds the bee to
 * the matching colony list and turns on its updating. Nothing is created while no marker is
 * selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreatorPanel : MonoBehaviour
{
    public Data_Manager data;
    public Loader loader;
    public Nest_Camer_Mover cam_mover;
    public AntColony colony;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(check_sandboxmode());
    }

    IEnumerator check_sandboxmode()
    {
        // The flag is read only after two seconds, so a value that load_saved_game sets from the
        // save header before then is the one checked; a value of 0 removes the whole panel.
        yield return new WaitForSeconds(2f);

        if(data.is_sandbox_mode == 0)
        {
            Destroy(gameObject);
        }
    }
    public void add_ant()
    {
        
        if (cam_mover.current_marker != null)
        {
            var new_ant = Instantiate(loader.pregab_ant);
            new_ant.GetComponent<Ant_Brain>().caste = AntData.CASTE.worker;
            new_ant.transform.position = cam_mover.current_marker.transform.position;
            colony.nest_ant.Add(new_ant.GetComponent<Ant_Brain>());
            new_ant.GetComponent<Ant_Brain>().is_updating = true;
        }
        
    }

    public void add_larva()
    {

    }

    public void add_ant_soldier()
    {
        if (cam_mover.current_marker != null)
        {
            var new_ant = Instantiate(loader.prefab_soldier);
            new_ant.GetComponent<Ant_Brain>().caste = 1;
            new_ant.transform.position = cam_mover.current_marker.transform.position;
            // Soldier prefabs join the scout list, so the colony panel counts them as scout bees
            // and the ratio slider can move them into the nest.
            colony.fouragier_ant.Add(new_ant.GetComponent<Ant_Brain>());
            new_ant.GetComponent<Ant_Brain>().is_updating = true;
        }
    }

    public void add_queen()
    {
        if (cam_mover.current_marker != null)
        {
            var new_ant = Instantiate(loader.pregab_queen);
            new_ant.GetComponent<Ant_Brain>().caste = 1;
            new_ant.transform.position = cam_mover.current_marker.transform.position;
            colony.queen_ant.Add(new_ant.GetComponent<Ant_Brain>());
            new_ant.GetComponent<Ant_Brain>().is_updating = true;
        }
    }

    public void add_male()
    {
        if (cam_mover.current_marker != null)
        {
            var new_ant = Instantiate(loader.prefab_male);
            new_ant.GetComponent<Ant_Brain>().caste = 1;
            new_ant.transform.position = cam_mover.current_marker.transform.position;
            colony.male_ant.Add(new_ant.GetComponent<Ant_Brain>());
            new_ant.GetComponent<Ant_Brain>().is_updating = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
