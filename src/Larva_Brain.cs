/*
 * Simulates one larva. A per-larva timer calls grow every life_cycle seconds, and each call either
 * spends stored food to raise growth and scale or, once food is gone, asks one idle nest ant in
 * range to bring more. When growth reaches 1, a coroutine waits five seconds, hatches an ant whose
 * type depends on the food left, registers it with the colony and destroys the larva and its
 * label. Update also shows a screen-space food label while the player is within 20 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Larva_Brain : MonoBehaviour {

    public float life_cycle = 10f;
    private float life_timer = 10f;
    public AntColony colony;
    /// <summary>
    /// Instances that keep is_prefab true only register with the colony: Update skips both the
    /// timer and the label for them, so spawners must set it to false.
    /// </summary>
    public bool is_prefab = true;
    public float food = 1f;
    public float growth = 0f;
    public float nearest_ant_distance = 40f;
    /// <summary>
    /// With a step of 0.1, a larva needs about ten fed grow calls to reach growth 1; at the default
    /// life_cycle of 10 that is roughly 100 seconds.
    /// </summary>
    private float growth_step = 0.1f;
    private float scale_step = 2.75f;
    public Camera_Manager camera_manager;
    public GameObject player_ui;
    public GameObject player;
    bool is_puppate = false;
    GameObject current_txt_marker;
    public GameObject txt_prefab;
    public bool is_waiting_for_ant = false;

    public GameObject species;
    public GameObject queen_species;
    public GameObject male_species;


    public Info msg_system;
    // Start is called before the first frame update
    void Start () {
        // Every instance, prefab or not, is added to the colony's larva list here.
        colony.larva.Add (this.gameObject);
        life_timer = life_cycle;

    }

    // Update is called once per frame
    void Update () {

        if (is_prefab == false) {
            if (is_puppate == false) {
                life_timer -= Time.deltaTime;
                if (life_timer <= 0) {
                    grow ();
                    life_timer = life_cycle;
                }
            }

            // The label object is only created by the first grow call, so no food label appears
            // before the first life_cycle has passed.
            if (current_txt_marker != null && Vector3.Distance (player.transform.position, this.transform.position) <= 20f) {
                current_txt_marker.GetComponent<Text> ().enabled = true;
                Vector3 pos = camera_manager.get_current_camer ().GetComponent<Camera> ().WorldToScreenPoint (this.transform.position);
                current_txt_marker.transform.position = pos;
                current_txt_marker.GetComponent<Text> ().text = "Food: " + ((int) food).ToString ();
            } else if (current_txt_marker != null) {
                current_txt_marker.GetComponent<Text> ().enabled = false;
            }

        }

    }

    void grow () {

        if (food > 0f) {
            // Each fed step costs 0.3 food, clamped at zero. For example, food 1 becomes 0.7, 0.4,
            // 0.1 and then 0 over four steps, which leaves growth at 0.4.
            food -= 0.3f;
            if (food < 0f)
                food = 0f;
            growth = growth + growth_step;
            this.transform.localScale = this.transform.localScale + new Vector3 (scale_step, scale_step, scale_step);
        } else {
            // is_waiting_for_ant blocks repeated requests until get_feed clears it. A request also
            // needs food in the colony and at least one nest ant.
            if (is_waiting_for_ant == false && colony.food.Count > 0 && colony.nest_ant.Count > 0) {
                for (int i = 0; i < colony.nest_ant.Count; i++) {

                    // Nest ants are checked in list order, and the first one that is close enough
                    // and not busy is called.
                    if (Vector3.Distance (this.transform.position, colony.nest_ant[i].transform.position) <= nearest_ant_distance && colony.nest_ant[i].GetComponent<Ant_Brain> ().is_busy () == false) {

                        colony.nest_ant[i].call_to_feed (this.gameObject);
                        is_waiting_for_ant = true;
                        break;
                    }

                }
            }

        }

        if (growth >= 1f) {

            StartCoroutine (Puppate ());

        }

        //txt

        if (current_txt_marker == null) {

            current_txt_marker = Instantiate (txt_prefab);
            Vector3 pos = camera_manager.get_current_camer ().GetComponent<Camera> ().WorldToScreenPoint (this.transform.position);
            current_txt_marker.transform.SetParent (player_ui.transform);
            current_txt_marker.transform.position = pos;
            current_txt_marker.GetComponent<Text> ().text = "Food: " + ((int) food).ToString ();

        }

    }

    public void get_feed (int amount) {

        food = food + amount;
        is_waiting_for_ant = false;
    }

    IEnumerator Puppate () {
        yield return new WaitForSeconds (5f);
        GameObject new_ant;

        // The caste is chosen by leftover food: 1.3 up to just under 2 gives a queen, 2 or more
        // gives a male, and anything less gives a forager. For example, food 1.5 hatches a queen.
        if (food >= 1.3 && food < 2f) {
            new_ant = Instantiate (queen_species);
            new_ant.GetComponent<Ant_Brain> ().caste = 1;
            colony.queen_ant.Add (new_ant.GetComponent<Ant_Brain> ());
        } else if (food >= 2f) {
            new_ant = Instantiate (male_species);
            new_ant.GetComponent<Ant_Brain> ().caste = 1;
            colony.male_ant.Add (new_ant.GetComponent<Ant_Brain> ());
        } else {
            new_ant = Instantiate (species);
            new_ant.GetComponent<Ant_Brain> ().caste = 0;
            colony.fouragier_ant.Add (new_ant.GetComponent<Ant_Brain> ());
        }

        new_ant.transform.position = this.gameObject.transform.position;
        new_ant.GetComponent<Ant_Brain> ().is_updating = true;
        msg_system.Add_new_Message(4);
        // Destroying the larva runs OnDestroy, which asks the colony to rebuild its larva list.
        Destroy (this.gameObject);
        Destroy(current_txt_marker);
       

    }

    public void OnDestroy () {
        colony.update_larva_list ();
    }
}
