/*
 * Shows colony counts in UI text labels and lets a slider move bees between the nest list and the
 * scout list. become_active fills the count labels from the colony and nest lists. It sets the
 * slider range from 0 to the total of nest plus scout bees, with the value at the current nest
 * count. adjust_ant_ratio then reads the slider and moves bees from the front of one list to the
 * end of the other until the nest count equals the slider value. got_to_start_scene removes
 * Game_Info if it exists and loads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Colony_Manager : MonoBehaviour
{
    
    public AntColony colony;
    public Nest_Info nest_info;

    public Text txt_numberofants;
    public Text txt_numberofqueens;
    public Text txt_numberofsoldier;
    public Text txt_numberofworkers;
    public Text txt_numberoflarvaes;
    public Text txt_numberofeggs ;
    public Text txt_numbersoffood;
    public Text txt_numberofchambers;
    public Text txt_numberofberry;
    public Text txt_numberofapple;
    public Text txt_numberofprotein;
    public Text txt_numberofmales;
    public Text txt_numberofpsincess;
    public Text txt_numberofdf;
    public Slider ant_ratio;


    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void adjust_ant_ratio()
    {
        // The slider value is cut down to a whole bee count, so 4.7 becomes 4.
        int nr = (int)ant_ratio.value;

        // p is how many nest bees are above the target: with 5 nest bees and the slider at 8, p is
        // -3 and three scouts move into the nest; with the slider at 2, p is 3 and three nest bees
        // become scouts.
        int p = colony.nest_ant.Count-nr;
        Debug.Log(p);
        //Do we need to adjust nest ants?
        if (p < 0)
        {
            for(int i=0; i < -1 * p; i++)
            {
                // Bees are always taken from index 0, so the scout list needs at least -p entries;
                // the slider maximum set in become_active limits the target to the combined count
                // at that time.
                var ant = colony.fouragier_ant[0];
                colony.fouragier_ant.RemoveAt(0);
                ant.caste = AntData.CASTE.worker;
                ant.reset_brain();
                colony.nest_ant.Add(ant);
            }
            
        }

        if (p > 0)
        {
            for (int i = 0; i < p; i++)
            {
                var ant = colony.nest_ant[0];
                colony.nest_ant.RemoveAt(0);
                ant.caste = 0;
                ant.reset_brain();
                // A bee that becomes a scout is sent toward the nest entrance before it joins the
                // scout list.
                ant.go_to(colony.nest_entrance.transform.position, 3f);
                colony.fouragier_ant.Add(ant);
            }

        }
    }

    public void become_active()
    {
        txt_numberofqueens.text = "1 queen";

        txt_numberofants.text = (colony.fouragier_ant.Count + colony.nest_ant.Count).ToString()+" bees";
        txt_numberoflarvaes.text = (colony.larva.Count).ToString() + " larvae"; ;
        txt_numberofsoldier.text = (colony.fouragier_ant.Count).ToString() + " scout bees"; ;
        txt_numberofworkers.text = (colony.nest_ant.Count).ToString() + " nest bees"; ;

        txt_numberofmales.text = (colony.male_ant.Count).ToString() + " males";
        txt_numberofpsincess.text = (colony.queen_ant.Count).ToString() + " princesses";
        txt_numberofeggs.text = (colony.egg.Count).ToString()+" eggs";
        txt_numbersoffood.text = (colony.food.Count).ToString() + " food resources"; ;
        txt_numberofchambers.text = (nest_info.chmaber_list.Count).ToString()+" nest chambers";
        txt_numberofapple.text = colony.apple_list.Count + " sugar";
        txt_numberofberry.text = colony.berry_list.Count + " berry";
        txt_numberofprotein.text = colony.protein_list.Count +" insect protein";
        


        ant_ratio.minValue = 0f;
        // Range and value come from the same lists as the labels, so at the starting value
        // adjust_ant_ratio computes p as 0 and moves nobody.
        ant_ratio.maxValue = colony.fouragier_ant.Count +colony.nest_ant.Count;
        ant_ratio.value = colony.nest_ant.Count;

    }

    public void got_to_start_scene()
    {
        // Game_Info keeps itself across scene loads, so it has to be destroyed here or its
        // settings would carry into the start scene.
        if (GameObject.Find("Game_Info") != null)
        {
            Destroy(GameObject.Find("Game_Info").gameObject);
        }

        Application.LoadLevel(0);
    }
}
