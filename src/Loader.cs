/*
 * Sets up the scene 1.3 seconds after Start. It reads the Game_Info object left in the scene and
 * either spawns a fresh colony sized by its size setting or passes the save path to the data
 * manager, then hides the load screen. The remaining public methods spawn larvae, eggs, food
 * items, nest chambers, ants and queens at given positions, and some of them also add the new
 * objects to the colony's lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loader : MonoBehaviour {
    public AntColony colony;
    public Data_Manager data;
    public GameObject pregab_ant;
    public GameObject pregab_queen;
    public GameObject prefab_male;
    public GameObject prefab_soldier;
    public int n_foruaier = 50, n_nest = 50;
    public GameObject larva_prefab;
    public GameObject egg_prefab;
    float timer = 5;
    public GameObject LoadScreen;
    public GameObject prfeba_berry;
    public GameObject prefab_apple;
    public GameObject prefba_protein;
    public int standad_caste;

    // Start is called before the first frame update
    void Start () {

        StartCoroutine (load_game ());

    }
    private IEnumerator load_game () {
        yield return new WaitForSeconds (1.3f);
        Game_Info info = null;

        if (GameObject.Find ("Game_Info") != null) {
            info = GameObject.Find ("Game_Info").GetComponent<Game_Info> ();
            // This copies the mode into Data_Manager, where Nest_Camer_Mover later reads it as
            // is_sandbox_mode.
            data.is_sandbox_mode = GameObject.Find ("Game_Info").GetComponent<Game_Info> ().mode;
        }

        // Without Game_Info the game starts new with the inspector counts, 50 and 50 by default.
        // Sizes 0 to 3 pick 8/4, 18/6, 40/10 or 70/30 foragers and nest ants; any other size keeps
        // the inspector counts.
        if (info == null || info.new_game == true) {
            if (info != null) {
                if (info.size == 0) {
                    n_foruaier = 8;
                    n_nest = 4;
                }
                if (info.size == 1) {
                    n_foruaier = 18;
                    n_nest = 6;
                }
                if (info.size == 2) {
                    n_foruaier = 40;
                    n_nest = 10;
                }
                if (info.size == 3) {
                    n_foruaier = 70;
                    n_nest = 30;
                }

            }

            // Foragers take standad_caste and may roll as soldiers, while nest ants are workers
            // and never soldiers; both groups start at the nest entrance. A single queen is placed
            // in the nest itself.
            generate_ants (n_foruaier, standad_caste, pregab_ant, this.colony.nest_entrance.transform.position, false, true);
            generate_ants (n_nest, AntData.CASTE.worker, pregab_ant, this.colony.nest_entrance.transform.position, false, false);
            generate_queens (1, 1, pregab_queen, this.colony.nest.transform.position, true);
        } else {

            // info is non-null here, because a missing Game_Info always takes the new-game branch.
            data.load_saved_game (info.save_path);
        }

        LoadScreen.SetActive (false);

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Larvae made here have is_prefab cleared so their timer runs. growth and food are set before
    /// Start, which only resets the timer.
    /// </summary>
    public void generate_larvas (int N, Vector3 pos, float food, float growth) {

        for (int i = 0; i < N; i++) {
            GameObject new_larva = Instantiate (larva_prefab);
            new_larva.transform.position = pos;
            new_larva.GetComponent<Larva_Brain> ().is_prefab = false;
            new_larva.GetComponent<Larva_Brain> ().growth = growth;
            new_larva.GetComponent<Larva_Brain> ().food = food;

        }

    }
    /// <summary>
    /// Each call places a single berry and adds it to the colony's berry_list.
    /// </summary>
    public void generate_berry (int N, Vector3 pos) {

        GameObject berry = Instantiate (prfeba_berry);
        berry.transform.position = pos;
        colony.berry_list.Add (berry);

    }

    public void generate_apple (int N, Vector3 pos) {

        GameObject apple = Instantiate (prefab_apple);
        apple.transform.position = pos;
        colony.apple_list.Add (apple);

    }

    public void generate_protein (int N, Vector3 pos) {

        GameObject protein = Instantiate (prefba_protein);
        protein.transform.position = pos;
        colony.protein_list.Add (protein);

    }

    public void generate_eggs (int N, Vector3 pos) {

        for (int i = 0; i < N; i++) {
            GameObject new_egg = Instantiate (egg_prefab);
            new_egg.GetComponent<Egg> ().is_prefab = false;
            // Init runs right after is_prefab is cleared and before the egg is moved to pos.
            new_egg.GetComponent<Egg> ().Init ();
            new_egg.transform.position = pos;
        }

    }

    public void generate_food_obj (int N, Vector3 pos, GameObject prefab) {

        for (int i = 0; i < N; i++) {
            GameObject new_food = Instantiate (prefab);
            new_food.transform.position = pos;
        }

    }

    public void generate_nest (string name, bool is_active, Vector3 pos) {

        // A chamber is cloned from a scene object found by name, so an active object with that
        // name must exist, or Instantiate receives null.
        GameObject new_chamber = Instantiate (GameObject.Find (name));
        new_chamber.transform.position = pos;
        new_chamber.GetComponent<Chamber> ().is_active = is_active;
        new_chamber.GetComponent<Chamber> ().initiate (is_active);

        new_chamber.GetComponent<Chamber> ().colony.nest_info.chmaber_list.Add (new_chamber);

        // Disabling and then re-enabling the NavMeshLink makes it set itself up again at the
        // chamber's new position.
        if (new_chamber.GetComponent<UnityEngine.AI.NavMeshLink> () != null) {
            new_chamber.GetComponent<UnityEngine.AI.NavMeshLink> ().enabled = false;
            new_chamber.GetComponent<UnityEngine.AI.NavMeshLink> ().enabled = true;
        }

        Debug.Log ("nest part");
    }

    public void generate_ants (int N, int type, GameObject species, Vector3 pos, bool queen, bool solderi) {

        for (int i = 0; i < N; i++) {

            // One draw between 0.7 and 1.5 both decides soldier status (above 1) and scales
            // non-queen ants. For example, 1.2 yields a soldier at 1.2 times prefab size, so
            // soldiers are always enlarged.
            float rand = Random.Range (0.7f, 1.5f);
            GameObject ant_prefab = species;

            if (solderi == true && rand > 1f)
                ant_prefab = prefab_soldier;

            GameObject new_ant = Instantiate (ant_prefab);
            new_ant.GetComponent<Ant_Brain> ().set_caste (type);
            new_ant.GetComponent<Ant_Brain> ().is_updating = true;
            new_ant.transform.position = pos;

            if (queen == false) {
                new_ant.transform.localScale = new_ant.transform.localScale * rand;
            }
        }
    }

    public void generate_queens (int N, int type, GameObject species, Vector3 pos, bool queen) {

        for (int i = 0; i < N; i++) {

            GameObject new_ant = Instantiate (species);
            // Queens get their caste through set_caste(type, true) and lose their wings.
            // colony.ant_queen ends up pointing at the last queen spawned.
            new_ant.GetComponent<Ant_Queen_Brain> ().set_caste (type, true);
            new_ant.GetComponent<Ant_Queen_Brain> ().is_updating = true;
            new_ant.GetComponent<Ant_Queen_Brain> ().remove_wings ();
            new_ant.transform.position = pos;
            colony.ant_queen = new_ant;
            //adjust scale  

            if (queen == false) {
                // Non-queen spawns replace the prefab scale with a uniform random size between 1.5
                // and 3.2.
                float scale = Random.Range (1.5f, 3.2f);
                new_ant.transform.localScale = new Vector3 (scale, scale, scale);
            }
        }
    }

    private void generate_ants (int N, int type, string species, Vector3 init_pos, float enery_level, float water_level) {

        for (int i = 0; i < N; i++) {

            // This overload takes its template by object name, sets caste directly and counts each
            // ant in number_of_ants.
            GameObject new_ant = Instantiate (GameObject.Find (species));
            new_ant.GetComponent<Ant_Brain> ().caste = type;
            new_ant.transform.position = init_pos;
            colony.number_of_ants++;
        }
    }

}
