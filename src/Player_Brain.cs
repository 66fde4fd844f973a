/*
 * Controls the player's ant: it switches the visible body between worker, queen and male, and
 * picks a focus object from screen taps and from two short raycasts ahead of the mandible. It then
 * shows the buttons and panels that fit that focus. set_on_focus_object records the focus, its
 * button and its range, and Update drops the focus once the object is gone or out of range. The
 * mandible button acts on the focus: it attacks, eats, digs, opens a build panel, or grabs and
 * releases objects. Most actions set mover.is_stop and a coroutine clears it after a delay. Energy
 * drains every ten seconds, then health, until a death dialog stops the player and a respawn
 * returns them to the start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;

public class Player_Brain : MonoBehaviour
{
    public AntColony colony;
    /// <summary>
    /// Kept between 0 and 1: upadte_health_params lowers it by 0.05 per tick with a floor of 0, and
    /// consume_food raises it by 0.5 with a cap of 1.
    /// </summary>
    public float enegy_level=1f;
    public float health_level=1f;
    public Button interact_button;
    public Button mandibel_button;
    public Button pheromon_button;
    public Button consume_button;
    public Button fly_button;
    public Button feed_button;
    public Button get_ants_for_grubing_button;
    public Text txt_health;
    public Text txt_enegy;
    public Text txt_caste;
    public Text txt_state;
    public Text txt_build_progress;
    public GameObject intertact_panel;
    public GameObject grabable_panel;
    public GameObject chracter_change_panel;
    public  GameObject marker;
    public GameObject pheromon;
    public GameObject pheromon2;
    public Build_Panel build_panel;
    public Pheromon_Panel pheromon_panel;
    public GameObject dirt_effect;
    public GameObject dirt_piece;
    private Player_Movement mover;
    /// <summary>
    /// The object carried at the mandible, or null. A mandible press releases it when set. While it
    /// is set, Update keeps the focus button in place after the focus is lost.
    /// </summary>
    private GameObject current_object_in_mandibuala;
    private Animator_Object animator;
    public Transform mandibula_male;
    public Animator_Object animator_queen;
    public Animator_Object animator_ant;
    public Animator_Object animator_male;
    public GameObject Enemey_txt;
    public Image bar;
    /// <summary>
    /// Captured in Start; die_button_clicked, respawn and respawn_cklciked move the player back
    /// here.
    /// </summary>
    private Vector3 start_position;
    public GameObject wing;
    /// <summary>
    /// 0 worker, 1 queen, 2 male; 3 also uses the queen body and mandible but hides the egg button.
    /// </summary>
    public int current_chracter;
    public Camera_Manager camera_manager;
    public Text interact_txt;
    [HideInInspector]
    public GameObject focused_object;
    /// <summary>
    /// The three ranges below are passed to set_on_focus_object and measured from the mandible, not
    /// from the player's pivot.
    /// </summary>
    public float minimal_focus_distance=4f;
    public float minimal_garb_distance = 4f;
    public float minimal_eat_distance = 16f;
    public float pheromon_distance_from_player = 4f;
    private GameObject interact_marker;
    //in seconds
    private float update_health_timer=10f;
    private Button current_focus_button;
    /// <summary>
    /// The mandible button's normal colour, read in Start. Green marks an active mandible focus,
    /// and restoring this colour ends it.
    /// </summary>
    private Color oldcolor;
    /// <summary>
    /// Range of the current focus, overwritten by each set_on_focus_object call. Update also uses
    /// it to decide how long feed_object stays valid.
    /// </summary>
    private float min_focus_distance=4f;
    public GameObject die_diag;
    //For the premium content
    public Premiumfeature premium_manager;
    /// <summary>
    /// Shared by the two mandible probes in Update.
    /// </summary>
    private RaycastHit hit;
    private Transform mandibula_trans;
    public Transform mandibula_queen;
    public Transform mandibula_ant;

    //grubbing
    private bool is_grubing;
    private GameObject current_effect;

    //To Destinguish between the old destination and the new as for evaluation the other direction
    [HideInInspector]
    public List<Vector3> dest_list = new List<Vector3>();
    [HideInInspector]
    public int current_destination_index;

    /// <summary>
    /// Time.fixedTime of the last mandible press. A press within 0.4 s of it plays the "attack0"
    /// variant with a 1 s delay.
    /// </summary>
    public float prev_timer_clicked=0f;

    //For Wings
    public float farest_position = 0f;
    public float pheromon_life_time = 60f;
    public GameObject ant_acit_effect;
    public GameObject feed_object;
    /// <summary>
    /// Previous trail drop point, with the zero vector meaning "none yet". eat and grub reset it
    /// whenever a new piece is picked up.
    /// </summary>
    private Vector3 old_phero_dest;
    
    public AudioSource attack_effect;
    public GameObject info_dialog;

    public GameObject btn_egg;
    public GameObject egg_prefab;
    public Text infodiagtxt;



    // Use this for initialization
    void Start()
    {
        // Must be fetched before set_player_character, which writes mover.animator.
        mover = GetComponent<Player_Movement>();
        interact_button.gameObject.SetActive(false);
        fly_button.gameObject.SetActive(false);
        intertact_panel.SetActive(false);
        grabable_panel.SetActive(false);
        mandibel_button.gameObject.SetActive(true);
        build_panel.gameObject.SetActive(false);
        get_ants_for_grubing_button.gameObject.SetActive(false);
        consume_button.gameObject.SetActive(false);
        feed_button.gameObject.SetActive(false);
        pheromon_panel.gameObject.SetActive(false);
        txt_build_progress.gameObject.SetActive(false);
        die_diag.SetActive(false);
        chracter_change_panel.SetActive(false);
        // Placeholder at index 0 so dest_list[current_destination_index] has an entry for the
        // default index.
        dest_list.Add(new Vector3(0, 0, 0));


        set_player_character(0);
        // Read before any focus can turn the button green, so this is the idle colour restored
        // later.
        oldcolor = mandibel_button.GetComponent<Image>().color;
        Enemey_txt.gameObject.SetActive(false);
        info_dialog.SetActive(false);
        btn_egg.SetActive(false);

        // Recorded after setup so respawns return here.
        start_position = transform.position;
    }
    public void change_character()
    {
        // Queen goes back to worker; worker, male and character 3 all switch to the queen.
        if (current_chracter==1)
        {
            set_player_character(0);
        }else
        set_player_character(1);
    }
    public void change_charcter2(int i)
    {
        set_player_character(i);
        // Toggles the panel, so picking a character from the open panel closes it.
        chracter_change_panel.SetActive(!chracter_change_panel.active);
    }
    public void show_panel_chracter()
    {
        chracter_change_panel.SetActive(!chracter_change_panel.active);
    }
    public void set_player_character(int i)
    {
        // Every body and the fly and egg buttons are hidden first, so only the chosen body shows.
        // A value outside 0..3 leaves all bodies hidden, mandibula_trans null and current_chracter
        // unchanged.
        animator_queen.gameObject.SetActive(false);
        animator_ant.gameObject.SetActive(false);
        animator_male.gameObject.SetActive(false);
        fly_button.gameObject.SetActive(false);
        btn_egg.SetActive(false);
        // mandibula_trans is the anchor for every range check, raycast and carried object, so it
        // must be set for Update to work.
        mandibula_trans = null;
        //0 ant 1 queen 2 male
        if (i == 0)
        {
            animator_ant.gameObject.SetActive(true);
            animator = animator_ant;
            mover.animator = animator_ant;
            mandibula_trans = mandibula_ant;
            current_chracter = 0;
            fly_button.gameObject.SetActive(true);

        }
        else if (i == 1)
        {
            animator_queen.gameObject.SetActive(true);
            animator = animator_queen;
            mover.animator = animator_queen;
            mandibula_trans = mandibula_queen;
            current_chracter = 1;
            fly_button.gameObject.SetActive(true);
            btn_egg.SetActive(true);
        }
        else if (i == 2)
        {
            animator_male.gameObject.SetActive(true);
            fly_button.gameObject.SetActive(true);
            animator = animator_male;
            mover.animator = animator_male;
            mandibula_trans = mandibula_male;
            current_chracter = 2;
        }else if (i == 3)
        {
            animator_queen.gameObject.SetActive(true);
            fly_button.gameObject.SetActive(true);
            animator = animator_queen;
            mover.animator = animator_queen;
            mandibula_trans = mandibula_queen;
            current_chracter = 3;

        }
    }
  
    public void fly_button_clicked()
    {
        mover.fly_up();
    }
    public void fly_down_clicked()
    {
        mover.fly_down();

    }
  
    private bool is_out_of_focus_range(Transform target)
    {
        // True means the focused object is out of range and focus must be dropped.
        float dis = Vector3.Distance(target.transform.position, mandibula_trans.position);
		// The boundary counts as out: with range 4, a distance of exactly 4.0 drops the focus.
		if (dis >= min_focus_distance)
			return true;

		return false;

    }

    private void check_for_screen_touch()
    {
        //check wether the touch controlls are being used or not
        Vector2 input =TouchControlsKit.TCKInput.GetAxis("Joystick");
        // A click counts as a tap only when the joystick reads zero, so dragging the stick does
        // not select ants. No tap is taken while a mandible focus (green button) is active.
        if (Input.GetMouseButtonDown(0) && input.magnitude==0 && mandibel_button.GetComponent<Image>().color!=Color.green)
        {
            int layer_mask = LayerMask.GetMask("ants");
            RaycastHit hit;
            // Only the "ants" layer is hit, at any distance, so other colliders in front of an
            // ant do not block the tap.
            if (Physics.Raycast(camera_manager.get_current_camer().GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, layer_mask))
            {
                if (hit.transform.gameObject.GetComponent<Ant_Brain>())
                {
                    Debug.Log(hit.transform.gameObject.name);
                    // The tapped ant becomes the focus with a range of 5, and its info panel opens
                    // at once instead of waiting for an interact press.
                    current_focus_button = interact_button;
                   set_on_focus_object(hit.transform.gameObject,5, interact_button);
                    interact_button_clicked(interact_txt);
                }
            }
        }
       

    }
	// Update is called once per frame
	void Update()
    {

       
        // Taps are ignored while the nest camera is showing.
        if (!camera_manager.camera_nest.active)
        {
            check_for_screen_touch();
        }
        if(Vector3.Distance(transform.position, colony.nest_entrance.position)>farest_position)
        {
            farest_position = Vector3.Distance(transform.position, colony.nest_entrance.position);
        }



        // Shows a health bar above a focused insect whose Insect_Brain is enabled.
        // WorldToScreenPoint gives pixel coordinates, which go straight onto the UI element's
        // position.
        if (focused_object != null && focused_object.GetComponent<Insect_Brain>() != null && focused_object.GetComponent<Insect_Brain>().enabled==true)
        {
            Vector3 point = camera_manager.get_current_camer().GetComponent<Camera>().WorldToScreenPoint(focused_object.transform.position);
            Enemey_txt.transform.position = point;
            bar.fillAmount = focused_object.GetComponent<Insect_Brain>().health_level;
            Enemey_txt.gameObject.SetActive(true);
        }
        else
        { 
            Enemey_txt.gameObject.SetActive(false);
        }
        //decrease parameters of the player
        update_health_timer -= Time.deltaTime;
        if(update_health_timer<=0)
            upadte_health_params();

        // A feeding target only stays valid within the current focus range of the mandible.
        // Otherwise it is cleared and the consume label goes back to "Eat".
        if(feed_object==null ||  Vector3.Distance(feed_object.transform.position, mandibula_trans.position)>=min_focus_distance)
        {
            feed_object = null;
            if (consume_button.gameObject.active)
            {
                consume_button.transform.GetChild(0).GetComponent<Text>().text = "Eat";
            }
        }



        int layer_mask = LayerMask.GetMask("Default");

        // Two probes of length 2.1 from the mandible pick up objects without physical contact. The
        // first aims forward and down on all layers. The second aims forward and slightly up on
        // the Default layer and is tried only if the first misses. A hit is handled as if the
        // collider had entered the trigger, so focus can change every frame.
        if (Physics.Raycast(mandibula_trans.transform.position, transform.forward-transform.up, out hit, 2.1f))
        {
            OnTriggerEnter(hit.collider);
        }else
        if (Physics.Raycast(mandibula_trans.transform.position, transform.forward+0.5f*transform.up, out hit, 2.1f,layer_mask))
        {
            OnTriggerEnter(hit.collider);

        }
        if (current_focus_button!=null)
        {
            // A mandible focus counts as active when its button is green; any other focus counts
            // as active while its button is visible.
            bool is_activ = false;
            if (current_focus_button == mandibel_button && mandibel_button.GetComponent<Image>().color == Color.green)
            {
                is_activ = true;
            }
            else
            {
                is_activ = current_focus_button.gameObject.active;
            }
            if (is_activ)
            {
                // Example: a food source focused at range 16 loses focus once the mandible is 16
                // units away, or at once if the object is destroyed.
                if (focused_object == null || is_out_of_focus_range(focused_object.transform))
                {
                    focused_object = null;
                    if (interact_marker != null)
                    {
                        Destroy(interact_marker);
                        interact_marker = null;
                    }

                    // While something is carried, the button keeps its state so the next mandible
                    // press can still release the load.
                    if (current_object_in_mandibuala == null)
                    {
                       if(current_focus_button==mandibel_button)
                        {
                            current_focus_button.gameObject.GetComponent<Image>().color = oldcolor;

                        }else
                            current_focus_button.gameObject.SetActive(false);
                        current_focus_button = null;
                    }
                    // The interact panel and dig-helper button close even when something is
                    // carried; the consume button and grab panel stay while the load is held.
                    intertact_panel.SetActive(false);
                    get_ants_for_grubing_button.gameObject.SetActive(false);
                    if (current_object_in_mandibuala == null)
                    {
                        consume_button.gameObject.SetActive(false);
                        grabable_panel.SetActive(false);

                    }

                }
            }
        }
    }

    private void upadte_health_params()
    {
        // From full, energy empties after 20 ticks (200 s). Only then does health lose 0.05 per
        // tick, reaching zero after another 200 s.
        enegy_level -= 0.05f;
        if (enegy_level < 0)
            enegy_level = 0;
        if(enegy_level<=0f)
        health_level -= 0.05f;

        // The open-dialog check stops die from toggling the dialog closed again on later ticks.
        if (health_level <= 0 && !die_diag.active)
            die();
        update_health_timer = 10f;
    }
    private void die()
    {
        mover.is_stop = true;
        // Called only while the dialog is hidden, so this toggle opens it.
        die_diag.SetActive(!die_diag.active);
    }
    public void die_button_clicked()
    {
        health_level = 1f;
        enegy_level = 1f;
        // Stats are restored before the ad and the respawn delay, so the next drain tick starts
        // from full.
        premium_manager.show_ad();

        
        GetComponent<Player_Movement>().enabled = false;

        StartCoroutine(respawn());
        // The player is moved at once and again in respawn after 2 seconds, while movement is
        // disabled in between.
        transform.position = start_position;

    }
  public IEnumerator respawn()
    {
        // Movement and is_stop are restored only after this 2-second wait.
        yield return new WaitForSeconds(2f);
        Debug.Log("5");
        transform.position = start_position;
        die_diag.SetActive(false);
        mover.is_stop = false;
        GetComponent<Player_Movement>().enabled = true;

    }
    public void respawn_cklciked()
    {
        // Unlike die_button_clicked, this path does not restore health or energy or show an ad.
        transform.position = start_position;
        GetComponent<Player_Movement>().enabled = false;

        StartCoroutine(respawn());
    }

    private void set_on_focus_object(GameObject obj,float focus_distance, Button btn)
    {
        // Callers also assign current_focus_button before calling this; the result is the same.
        current_focus_button = btn;
        min_focus_distance = focus_distance;
        focused_object = obj;
        // The mandible button stays visible, so a mandible focus is marked by turning it green,
        // and other code reads that colour as the focus flag. Any other button is shown instead.
        if (current_focus_button == mandibel_button)
        {
            current_focus_button.gameObject.GetComponent<Image>().color = Color.green;
        }
        else
        {
            current_focus_button.gameObject.SetActive(true);
        }

    }
    public void interact_button_clicked(Text txt)
    {

        // Needs focused_object to carry an Ant_Brain. Opening the panel places a marker 2 units
        // above the ant and parents it there so it follows the ant.
        if (!intertact_panel.active)
        {
            interact_marker = Instantiate(marker);
            interact_marker.transform.position = focused_object.transform.position + new Vector3(0, 2, 0);
            interact_marker.transform.up = focused_object.transform.up;
            interact_marker.transform.SetParent(focused_object.transform);

            Ant_Brain ant = focused_object.GetComponent<Ant_Brain>();

            // Levels are 0..1 fractions, shown as whole percents: 0.737 becomes "73 %".
            txt_health.text = "Health: " + ((int)(ant.health_level * 100)).ToString() + " %";
            txt_enegy.text = "Energy: " + ((int)(ant.enegy_level * 100)).ToString() + " %";
            int state = ant.state;

            if (ant.caste == AntData.CASTE.worker)
            {
                txt_caste.text = "Caste: nest worker";
            }
            else
            {
                txt_caste.text = "Caste: scout";
            }
            // Called with the player object and 10f each time the panel opens.
            ant.interrupt_turn_to(this.gameObject, 10f);

            // Any state not matched below is shown as sleeping.
            if (state == State.wander)
            {
                txt_state.text = "Status: walking around and searching for food...";
            }
            else if (state == State.navigate_to_place)
            {
                txt_state.text = "Status: follow trace...";
            }
            else if (state == State.walk_around)
            {
                txt_state.text = "Status: patrolling and guarding...";
            }
            else if (state == State.navigate_to_place)
            {
                txt_state.text = "Status: follow trace...";
            }
            else
            {
                txt_state.text = "Status: sleeping...";
            }
            // A queen overrides both caste and status text, whatever her state.
            if (ant.GetComponent<Ant_Queen_Brain>() != null)
            {
                txt_caste.text = "QUEEN";
                txt_state.text = "Status: laying eggs...";
            
            }

            // The label shows the action the next press will take, not the current mode.
            if (ant.is_following_player == true)
            {
                txt.text = "Unfollow";
            }
            else
            {
                txt.text = "Follow";
            }
        }
        else
        {
            Destroy(interact_marker);
            interact_marker = null;
        }
        // Runs after both branches, so a press while the panel is open closes it after the marker
        // is destroyed.
        intertact_panel.SetActive(!intertact_panel.active);
    }

   

    /// <summary>
    /// For displaying the panel of pheromons
    /// </summary>
    public void show_pheromon_panel()
    {
        pheromon_panel.gameObject.SetActive(!pheromon_panel.gameObject.active);
        // The list is refreshed only when the toggle has just opened the panel.
        if (pheromon_panel.gameObject.active)
        {
            pheromon_panel.update_list();
        }
    }

    /// <summary>
    ///For creating a new Pheromon
    /// </summary>
    public void pheromon_button_clicked()
    {
        // Both paths wait 0.4 s before the pheromone is placed; only the info text differs while
        // digging.
        if (is_grubing)
            StartCoroutine(set_pheromon(0.4f,"grub"));
        else
            StartCoroutine(set_pheromon(0.4f, ""));

    }

    public void mandibel_button_clicked()
    {

       

        // The button acts on the focus only when it is green and the player is free to move. Any
        // other press, including one made while a previous action still holds movement, plays an
        // empty snap.
        if (!mover.is_stop && mandibel_button.GetComponent<Image>().color == Color.green)
        {
            mover.is_stop = true;

            //release the current object
            if (current_object_in_mandibuala != null)
            {
                animator.animate_string = "attack";
                StartCoroutine(release(0.5f));
            }else if (focused_object != null && focused_object.GetComponent<Insect_Brain>() != null && focused_object.GetComponent<Insect_Brain>().enabled == true)
            {
                // Normal attacks resolve after 2 s. A press within 0.4 s of the previous one
                // resolves after 1 s: presses at fixedTime 10.0 and 10.3 differ by 0.3, so
                // "attack0" plays with dt = 1.
                float dt = 2f;
                if (Time.fixedTime - prev_timer_clicked <= 0.4)
                {
                    animator.animate_string = "attack0";
                    dt = 1f;
                }
                else
                {
                    animator.animate_string = "attack";
                }
                StartCoroutine(attack(dt));
            }//eating the food
             else if (focused_object.GetComponent<Food_Source>() != null)
            {
                animator.animate_string = "eat";
                StartCoroutine(eat(4));
            }//building something
            else if (focused_object.GetComponent<DirtBlock>() != null)
            {
                animator.animate_string = "eat";

                is_grubing = true;
                get_ants_for_grubing_button.gameObject.SetActive(true);
                // The dig effect is placed 0.5 units in front of the mandible and is destroyed by
                // grub when the 4 s dig ends.
                float process = focused_object.GetComponent<DirtBlock>().get_build_process();
                txt_build_progress.gameObject.SetActive(true);
                txt_build_progress.text = process.ToString() + "% completed";

                current_effect = Instantiate(dirt_effect);
                current_effect.transform.position = mandibula_trans.transform.position + transform.forward *0.5f;
                premium_manager.show_skip_button(focused_object);
                StartCoroutine(grub(4f));
                

            }else if (focused_object.GetComponent<Build_Initiator>() != null)
            {
                // No coroutine clears is_stop here, so the player stays stopped until
                // disable_build_panel runs. Clearing focused_object makes Update drop this focus
                // on the next frame.
                build_panel.gameObject.SetActive(true);
                animator.animate_string = "eat";
                focused_object.GetComponent<Build_Initiator>().show_build_panel(build_panel);
                focused_object.GetComponent<Build_Initiator>().player = gameObject;
                focused_object = null;
               
                
            }else

            {
                animator.animate_string = "attack";
                StartCoroutine(grab(0.5f));
                if (focused_object.GetComponent<Grabable_Object>())
                {
                    grabable_panel.SetActive(true);
                    grabable_panel.GetComponent<Grabbable_Panel>().show_object_info(focused_object.GetComponent<Grabable_Object>());
                    feed_button.transform.GetChild(0).GetComponent<Text>().text = "Eat";
                    // Eating is offered only for objects with some energy or protein.
                    if (focused_object.GetComponent<Grabable_Object>().enegy_amount > 0 || (focused_object.GetComponent<Grabable_Object>().protein_amout>0))
                    {
                        consume_button.gameObject.SetActive(true);
                    }
                }
            }


        }
        else
        {
            // An empty snap takes 0.7 s, or 1 s for a quick double press, which also spawns the
            // hit effect in grab_empty.
            float dt = 0.7f;
            if (Time.fixedTime - prev_timer_clicked <= 0.4)
            {
                animator.animate_string = "attack0";
                dt = 1f;
            }
            else
            {
                animator.animate_string = "attack";
            }
            mover.is_stop = true;
            StartCoroutine(grab_empty(dt));
        }
        // Stamped after every press, including empty snaps, so any two quick presses count as a
        // double press.
        prev_timer_clicked = Time.fixedTime;

    }

    public void build()
    {


                 // Starts a dig without the dirt-block progress text or skip button. grub still
                 // hands the player a dirt piece after 4 s if nothing is carried.
                 is_grubing = true;
               current_effect = Instantiate(dirt_effect);
                current_effect.transform.position = mandibula_trans.transform.position + transform.forward * 0.5f;
              
                StartCoroutine(grub(4f));

    }

    public void disable_build_panel()
    {
        build_panel.gameObject.SetActive(false);
        // Frees the movement that the build-initiator branch of the mandible press left stopped.
        mover.is_stop = false;
    }

    /// <summary>
    /// Sends only the first ant that is idle or sleeping to dig.
    /// </summary>
    public void get_ants_for_grubing()
    {
        foreach(Ant_Brain ant in colony.nest_ant)
        {
            if (ant.state == State.sleep || !ant.is_busy())
            {
                // The ant gets the current focus object and the player's transform.
                ant.go_for_digging(focused_object, transform);
                break;
            }
        }

    }

    //the Deactivate button of the interact panel
    public void deactivate_InteractPanel()
    {
        // Toggles rather than hides, and destroys the marker either way.
        intertact_panel.SetActive(!intertact_panel.active);
        Destroy(interact_marker);
        interact_marker = null;
    }
    /// <summary>
    /// Runs for physics trigger contacts and also for each mandible raycast hit from Update.
    /// Nothing changes while the player is stopped by an action.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (!mover.is_stop)
        {
            if ((other.GetComponent<Larva_Brain>() || other.GetComponent<Ant_Queen_Brain>()))
            {
                // A larva or queen becomes the feeding target only while a load is carried and its
                // panel is open; Update clears it again when out of range.
                if (grabable_panel.active && current_object_in_mandibuala !=null)
                {
                    if (other.GetComponent<Ant_Queen_Brain>())
                    {
                        consume_button.transform.GetChild(0).GetComponent<Text>().text = "Feed Queen";
                    }
                    else
                    {
                        consume_button.transform.GetChild(0).GetComponent<Text>().text = "Feed Larva";
                    }
                    feed_object = other.gameObject;

                }
            }
            // An ant takes the interact focus only when no other focus is showing and no dig is
            // running. Objects that also carry an Insect_Brain are left for the attack branch
            // below.
            if (!interact_button.gameObject.active && mandibel_button.GetComponent<Image>().color != Color.green && !is_grubing)
                if (other.GetComponent<Ant_Brain>() != null && other.GetComponent<Insect_Brain>() == null)
                {

                    current_focus_button = interact_button;
                    set_on_focus_object(other.gameObject, minimal_focus_distance, interact_button);
                }

            // This block is skipped once an ant focus has just shown the interact button, so one
            // contact sets at most one focus. Ranges: grabbables use minimal_garb_distance, dirt
            // 10, food minimal_eat_distance, live insects 18 and builders 10.
            if (mandibel_button.GetComponent<Image>().color != Color.green && !interact_button.gameObject.active && !is_grubing)
            {
                if (other.tag == "obj" || other.tag == "dirt" || other.GetComponent<Grabable_Object>())
                {
                    float focus_distance = minimal_garb_distance;
                    if (other.tag == "dirt")
                    {
                        focus_distance = 10;
                    }

                    current_focus_button = mandibel_button;
                    set_on_focus_object(other.gameObject, focus_distance, mandibel_button);
                }
                else if (other.tag == "food_source")
                {
                    current_focus_button = mandibel_button;
                    set_on_focus_object(other.gameObject, minimal_eat_distance, mandibel_button);
                }
                else if (other.GetComponent<Insect_Brain>() != null)
                {
                    if (other.GetComponent<Insect_Brain>().enabled == true)
                    {
                        Enemey_txt.gameObject.SetActive(true);
                        current_focus_button = mandibel_button;
                        set_on_focus_object(other.gameObject, 18f, mandibel_button);
                    }

                }
                else if (other.GetComponent<Insect_Body_Part>() != null)
                {
                    current_focus_button = mandibel_button;
                    // A hit on a body part focuses the insect's main body, so grabbing picks up
                    // the whole insect.
                    set_on_focus_object(other.GetComponent<Insect_Body_Part>().insect_main_body, minimal_garb_distance, mandibel_button);
                }else if (other.tag =="builder")
                {
                    current_focus_button = mandibel_button;
                    set_on_focus_object(other.gameObject, 10f, mandibel_button);
                }
                else if (other.GetComponent<Larva_Brain>() != null)
                {
                    // A larva only shows the feed button, and only while carrying; it never
                    // becomes the focus.
                    if(current_object_in_mandibuala!=null)
                    feed_button.gameObject.SetActive(true);
                }


            }
        }

    }
    private IEnumerator grab(float delay)
    {
        
        if (!attack_effect.isPlaying)
        {
            attack_effect.Play();
        }
        
        print(Time.time);
        // focused_object must still be set when the wait ends, because it becomes the carried
        // object.
        yield return new WaitForSeconds(delay);

        mover.is_stop = false;
        // Only an empty mandible picks something up; the button stays green, so the next press
        // releases the load.
        if (current_object_in_mandibuala == null)
        {
            float extra_off = 0f;

            current_object_in_mandibuala = focused_object;
            if (current_object_in_mandibuala.GetComponent<Grabable_Object>())
            {
                // Marks the object as reserved while carried; release clears the mark.
                current_object_in_mandibuala.GetComponent<Grabable_Object>().is_reservated = true;
                extra_off = current_object_in_mandibuala.GetComponent<Grabable_Object>().mandibeloffset;
                if (current_object_in_mandibuala.GetComponent<Larva_Brain>())
                    current_object_in_mandibuala.GetComponent<Larva_Brain>().is_prefab = true;

            }

            // Gravity off and kinematic on stop physics from pulling the object away once it is
            // parented to the mandible.
            current_object_in_mandibuala.GetComponent<Rigidbody>().useGravity = false;
            current_object_in_mandibuala.GetComponent<Rigidbody>().isKinematic = true;
            // mandibeloffset moves the object along the player's forward axis so larger objects
            // sit ahead of the jaws.
            current_object_in_mandibuala.transform.position = mandibula_trans.transform.position + transform.forward * extra_off;
            current_object_in_mandibuala.transform.up = transform.up;

            current_object_in_mandibuala.transform.SetParent(mandibula_trans);
        }
      
        print(Time.time);

    }
    private IEnumerator grab_empty(float delay)
    {
        if (!attack_effect.isPlaying)
        {
            attack_effect.Play();
        }
       
        yield return new WaitForSeconds(delay);
        mover.is_stop = false;
        // A delay of exactly 1 marks the double-press variant, which spawns the hit effect 1.5
        // units ahead.
        if (delay == 1f)
        {
            GameObject obj = Instantiate(ant_acit_effect);
            obj.transform.position = transform.forward * 1.5f + transform.position;
            obj.transform.forward = transform.forward;
        }

    }
    private IEnumerator release(float delay)
    {
        if (!attack_effect.isPlaying)
        {
            attack_effect.Play();
        }
        yield return new WaitForSeconds(delay);
        mover.is_stop = false;
        // Undoes grab step by step: unparent, clear the reserved and larva flags, and restore
        // physics so the object drops.
        current_object_in_mandibuala.transform.parent = null;
        if (current_object_in_mandibuala.GetComponent<Grabable_Object>())
        {
            current_object_in_mandibuala.GetComponent<Grabable_Object>().is_reservated = false;


        }
        if (current_object_in_mandibuala.GetComponent<Larva_Brain>())
        {
            current_object_in_mandibuala.GetComponent<Larva_Brain>().is_prefab = false;
        }
        current_object_in_mandibuala.GetComponent<Rigidbody>().useGravity = true;
        current_object_in_mandibuala.GetComponent<Rigidbody>().isKinematic = false;

        current_object_in_mandibuala = null;

        // Restoring the idle colour ends the mandible focus; Update then leaves it alone because
        // the button is no longer green.
        mandibel_button.GetComponent<Image>().color = oldcolor;
        consume_button.gameObject.SetActive(false);
        grabable_panel.SetActive(false);


    }

    public void consume_button_clicked()
    {
        // Disabled until consume_food finishes, so bites cannot overlap.
        consume_button.interactable = false;
        mover.is_stop = true;

        animator.animate_string = "eat";
        StartCoroutine(consume_food());


    }

    private IEnumerator consume_food()
    {
        if (!attack_effect.isPlaying)
        {
            attack_effect.Play();
        }
       
        yield return new WaitForSeconds(3f);
        mover.is_stop = false;

        if (current_object_in_mandibuala != null)
        {
            // Each bite halves the load's energy and scale. From 1.0, the first bite leaves 0.5
            // and the second leaves 0.25, which meets the 0.25 limit below, so the load is removed
            // and released.
            current_object_in_mandibuala.GetComponent<Grabable_Object>().enegy_amount -= current_object_in_mandibuala.GetComponent<Grabable_Object>().enegy_amount*0.5f;

            // With a feeding target, the bite goes to it: a larva gains one food, and a queen
            // target changes nothing. Without one, the player gains 0.5 energy.
            if (feed_object != null)
            {
                if (feed_object.GetComponent<Larva_Brain>() != null)
                {
                    Debug.Log("feed");
                    feed_object.GetComponent<Larva_Brain>().food++;
                }
                else if (feed_object.GetComponent<Ant_Queen_Brain>() != null)
                {
                }
            }
            else
            {
                // Example: 0.7 + 0.5 = 1.2 exceeds 1, so energy is set to 1.
                if (enegy_level + 0.5 > 1)
                {
                    enegy_level = 1;
                }
                else
                {
                    enegy_level += 0.5f;
                }
            }
            current_object_in_mandibuala.transform.localScale -= current_object_in_mandibuala.transform.localScale * 0.5f;
            if (current_object_in_mandibuala.GetComponent<Grabable_Object>().enegy_amount <= 0.25f)
            {
                animator.animate_string = "attack";
                colony.remove_food_from_colony(current_object_in_mandibuala);
                // The load is removed from the colony before the 0.5 s release begins.
                StartCoroutine(release(0.5f));

            }
          
            


        }
        // The load may have been released during the wait.
        if (current_object_in_mandibuala != null)
        grabable_panel.GetComponent<Grabbable_Panel>().show_object_info(current_object_in_mandibuala.GetComponent<Grabable_Object>());

        // Re-enabled on every path, including when nothing was carried.
        consume_button.interactable = true;
    }
    private IEnumerator eat(float delay)
    {
        yield return new WaitForSeconds(delay);
        mover.is_stop = false;
        if (current_object_in_mandibuala == null)
        {
            // focused_object must still hold its Food_Source when the 4 s wait ends; the spawned
            // food piece is held kinematically at the mandible.
            current_object_in_mandibuala = Instantiate(focused_object.GetComponent<Food_Source>().food_piece);
            current_object_in_mandibuala.GetComponent<Rigidbody>().useGravity = false;
            current_object_in_mandibuala.GetComponent<Rigidbody>().isKinematic = true;
            current_object_in_mandibuala.transform.position = mandibula_trans.transform.position;

            current_object_in_mandibuala.transform.SetParent(mandibula_trans);

            // A new carried piece starts a new pheromone trail, so the next drop records its point
            // instead of linking to an old one.
            old_phero_dest = new Vector3(0, 0, 0);

            pheromon_button.gameObject.SetActive(true);

        }
    }
    private IEnumerator attack(float delay)
    {
		yield return new WaitForSeconds(delay);

        if (!attack_effect.isPlaying)
        {
            attack_effect.Play();
        }

        // Random.Range with integers excludes the upper bound, giving 0, 1 or 2, so one strike in
        // three deals 0.1 damage.
        int r = Random.Range(0, 3);
        if (focused_object != null && focused_object.GetComponent<Insect_Brain>() != null && r==2)
        {
            focused_object.GetComponent<Insect_Brain>().recieve_damage(0.1f);
        }
        
        if (delay == 1f)
        {
            GameObject obj = Instantiate(ant_acit_effect);
            obj.transform.position = transform.forward * 1.5f + transform.position;
            obj.transform.forward = transform.forward;
        }
        // Movement is freed only after the delay and the damage roll.
        mover.is_stop = false;

    }
    private IEnumerator grub(float delay)
    {

        if (!attack_effect.isPlaying)
        {
            attack_effect.Play();
        }
        yield return new WaitForSeconds(delay);
        mover.is_stop = false;
        // Digging ends here for both dig paths, which allows new focus contacts again.
        is_grubing = false;
        Destroy(current_effect);

        // The block is dug and a dirt piece handed over only when nothing is carried; the block
        // call is skipped if the focus was lost during the wait.
        if(current_object_in_mandibuala==null)
        {
            if(focused_object!=null)
            focused_object.GetComponent<DirtBlock>().grub();
            current_object_in_mandibuala = Instantiate(dirt_piece);
            current_object_in_mandibuala.GetComponent<Rigidbody>().useGravity = false;
            current_object_in_mandibuala.GetComponent<Rigidbody>().isKinematic = true;
            current_object_in_mandibuala.transform.position = mandibula_trans.transform.position;
            old_phero_dest = new Vector3(0, 0, 0);
            Debug.Log("grubbed");
            current_object_in_mandibuala.transform.SetParent(mandibula_trans);
        }

        txt_build_progress.gameObject.SetActive(false);
        get_ants_for_grubing_button.gameObject.SetActive(false);
        // When the skip button is active, show_skip_button is called again, this time with no
        // argument.
        if (premium_manager.skippbuild_btn.active==true)
        {
            premium_manager.show_skip_button();
        }
    }

    public void lay_egg_btn_clicked()
    {
        animator.animate_string = "attack";
        // Energy must be strictly above 0.5; at exactly 0.5 the dialog opens instead.
        if(enegy_level>0.5)
        StartCoroutine(lay_egg(3f));

        else
        {
            show_info_diag("Your energy level is to low. Eat some food to lay an egg.");
        }
    }

    public void close_info_diag()
    {
        info_dialog.SetActive(false);
    }

    public void show_info_diag(string txt)
    {
        info_dialog.SetActive(true);
        infodiagtxt.text =txt;
    }

    private IEnumerator lay_egg(float delay)
    {
        yield return new WaitForSeconds(delay);
        mover.is_stop = false;
        GameObject obj = Instantiate(egg_prefab);
        obj.GetComponent<Egg>().is_prefab = false;
        // The egg appears at the queen body's position after 3 s.
        obj.transform.position = animator_queen.transform.transform.position;

    }

    public IEnumerator set_pheromon(float delay, string info)
    {
        yield return new WaitForSeconds(delay);
        
        // Non-empty info (digging) sets pheromon_distance_from_player to 1 and passes a point 16
        // units ahead.
        if (info != "")
        {
            pheromon_distance_from_player = 1f;
            create_perhomon(transform.position + transform.forward * 16, info);
        }
        else if (old_phero_dest  == new Vector3(0, 0, 0))
        {
            old_phero_dest = transform.position;
            create_perhomon(transform.position, info);
        }
        else
        {
            create_perhomon(old_phero_dest, info);
            old_phero_dest = transform.position;

        }

    }

    public void create_perhomon(Vector3 pointer, string info)
    {
        GameObject new_pheromon;
        // Index 0 uses the first prefab and points along the player's forward direction. Any other
        // index uses the second prefab with a fixed target taken from dest_list.
        if(current_destination_index == 0)
            new_pheromon = Instantiate(pheromon);
        else new_pheromon = Instantiate(pheromon2);
            
        new_pheromon.transform.position =transform.position;
        if(current_destination_index == 0)
            new_pheromon.GetComponent<Pheromon>().pointer_direction = transform.forward;
        else new_pheromon.GetComponent<Pheromon>().pointer_static = dest_list[current_destination_index];
        // Every pheromone gets the shared lifetime, 60 seconds by default.
        new_pheromon.GetComponent<Pheromon>().life_time = pheromon_life_time;
        new_pheromon.GetComponent<Pheromon>().info = "";

    }

}
