/*
 * Drives the nest view camera. prepare_mover toggles a mode in which markers show the queen and
 * the food chamber, one-finger drags pan within 100 units of where the mode began, and a
 * two-finger pinch changes the field of view. Clicks on the right part of the screen raycast into
 * the nest and builder layers: hitting a build initiator opens the build panel in sandbox mode,
 * and hitting layer 9 selects that chamber and places a marker. The reset and delete methods then
 * act on that selected position or chamber.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class Nest_Camer_Mover : MonoBehaviour {

    /// <summary>
    /// start_pos is both the centre of the pan limit and the spot the camera returns to when the
    /// mode closes.
    /// </summary>
    Vector3 start_pos;
    public float zoom_speed = 0.3f;
    Camera camera_my;
    GameObject current_selcted_chamber;
    Vector3 current_hit_pos;
    public GameObject marker;
    public AntColony colony;
    public Button btn_delte;

    float screenCenterX;
    float screenCenterY;

    public Text label_larva;
    public Text label_food;
    public Text label_queen;

    GameObject target_queen;
    GameObject target_larva;
    GameObject target_food;

    /// <summary>
    /// A value of 1 allows the build panel; the value is copied from Data_Manager after activation.
    /// </summary>
    int is_sandbox = 0;

    bool is_moving = false;
    public GameObject current_marker;
    public Build_Panel build_panel;
    // Start is called before the first frame update
    void Start () {
        start_pos = this.transform.position;
        camera_my = this.gameObject.GetComponent<Camera> ();
        screenCenterX = Screen.width * 0.6f;
        screenCenterY = Screen.height * 0.5f;
        build_panel.gameObject.SetActive (false);

    }

    // Runs on every activation: the camera is switched off at the start of the scene, which stops
    // the check, and the mode is read once the nest view is opened.
    void OnEnable () {
        StartCoroutine (cehck_sandbosmode ());
    }

    private IEnumerator cehck_sandbosmode () {

        yield return new WaitForSeconds (0.6f);
        // This needs an object named Saver that carries a Data_Manager. In non-sandbox mode only
        // the Build_Panel component is destroyed, while its GameObject stays inactive from Start.
        is_sandbox = GameObject.Find ("Saver").GetComponent<Data_Manager> ().is_sandbox_mode;
        if (is_sandbox == 0)
            Destroy (build_panel);

    }

    /// <summary>
    /// The first call remembers the camera position and creates the queen and food-chamber markers.
    /// The next call puts the camera back, destroys the markers and nulls them so update_label_pos
    /// stops moving the labels.
    /// </summary>
    public void prepare_mover () {

        if (is_moving == false) {
            is_moving = true;
            start_pos = this.camera_my.transform.position;
            target_queen = Instantiate (marker);
            target_larva = Instantiate (marker);
            set_marker_pos ();

        } else {
            this.transform.position = start_pos;
            Destroy (target_food);
            Destroy (target_queen);
            Destroy (target_larva);
            target_queen = null;

            target_larva = null;
            target_food = null;

            is_moving = false;
        }

    }

    void set_marker_pos () {
        // colony.ant_queen must already be set, which Loader.generate_queens does.
        target_queen.transform.position = colony.ant_queen.transform.position;
        target_larva.transform.position = this.colony.food_chamber.transform.position;
    }

    bool check_pos_limits (Vector3 new_pos) {

        // The distance is measured in 3D, so height counts too. For example, after 20 zoom_out
        // steps (80 units down), only 60 units of horizontal room remain, since the square root of
        // 100² minus 80² is 60.
        if (Vector3.Distance (this.start_pos, new_pos) > 100f)
            return false;

        return true;
    }

    public void zoom_in () {
        // Zoom moves the camera 4 units along world Y per call and skips the pan limit check.
        Vector3 new_coord = this.transform.position + new Vector3 (0, 4, 0);
        this.transform.position = new_coord;

    }

    public void zoom_out () {
        Vector3 new_coord = this.transform.position + new Vector3 (0, -4, 0);
        this.transform.position = new_coord;

    }

    public void move_right () {
        // The camera pans at 100 units per second scaled by frame time. A step that would leave
        // the limit is dropped entirely, not shortened.
        Vector3 new_coord = this.transform.position + Vector3.right * 100 * Time.deltaTime;
        if (check_pos_limits (new_coord))
            this.transform.position = new_coord;

    }

    public void move_left () {
        Vector3 new_coord = this.transform.position + Vector3.left * 100 * Time.deltaTime;
        if (check_pos_limits (new_coord))
            this.transform.position = new_coord;

    }

    public void move_up () {
        Vector3 new_coord = this.transform.position + Vector3.forward * 100 * Time.deltaTime;
        if (check_pos_limits (new_coord))
            this.transform.position = new_coord;
    }

    public void move_down () {
        Vector3 new_coord = this.transform.position - Vector3.forward * 100 * Time.deltaTime;
        if (check_pos_limits (new_coord))
            this.transform.position = new_coord;
    }

    public void resetnestchmaber () {

        // The food chamber moves to the selected chamber's origin, so this expects a prior layer-9
        // click.
        colony.food_chamber.position = current_hit_pos;
        set_marker_pos ();
        remove_marker ();

    }

    public void resetqueen () {

        target_queen.transform.position = current_hit_pos;
        // The queen marker moves first, and the queen is then sent to the marker's position.
        colony.ant_queen.GetComponent<Ant_Queen_Brain> ().call_for_new_queen_pos (target_queen.transform.position);
        remove_marker ();

    }

    public void remove_marker () {

        Destroy (current_marker);
        current_marker = null;

    }

    public void delete () {

        remove_marker ();
        int i = 0;
        // i tracks the index during foreach. The break right after RemoveAt keeps the loop from
        // enumerating the modified list, which would throw.
        foreach (GameObject chamber in colony.nest_info.chmaber_list) {
            if (chamber == current_selcted_chamber) {
                colony.nest_info.chmaber_list.RemoveAt (i);
                Destroy (current_selcted_chamber);
                break;
            }

            i++;
        }

    }

    /// <summary>
    /// Returns true only when the selected chamber has a direct child named Dock_out_1 that has its
    /// own direct child named Build_Starter. A chamber must be selected first.
    /// </summary>
    public bool is_end_chamber () {

        GameObject dock2 = null;
        GameObject starter = null;
        for (int i = 0; i < current_selcted_chamber.transform.childCount; i++) {
            if (current_selcted_chamber.transform.GetChild (i).name == "Dock_out_1") {

                dock2 = current_selcted_chamber.transform.GetChild (i).gameObject;
                break;

            }
        }

        if (dock2 != null) {
            for (int i = 0; i < dock2.transform.childCount; i++) {
                if (dock2.transform.GetChild (i).name == "Build_Starter") {

                    starter = dock2.transform.GetChild (i).gameObject;
                    break;
                }
            }

        }

        if (starter == null) {
            return false;
        }

        return true;

    }

    /// <summary>
    /// Called every frame in moving mode so the labels follow their markers in screen space.
    /// </summary>
    public void update_label_pos () {

        if (target_queen != null) {
            Vector3 pos = camera_my.WorldToScreenPoint (target_queen.transform.position);
            label_queen.transform.position=pos;
        }

        if (target_larva != null) {
            Vector3 pos = camera_my.WorldToScreenPoint (target_larva.transform.position);
            label_larva.transform.position=pos;
        }

        if (target_food != null) {
            Vector3 pos = camera_my.WorldToScreenPoint (target_food.transform.position);
            target_food.transform.position=pos;
        }

    }

    // Update is called once per frame
    void Update () {
        if (is_moving) {

            update_label_pos();

            if (Input.touchCount == 2) {
                // Store both touches.
                Touch touchZero = Input.GetTouch (0);
                Touch touchOne = Input.GetTouch (1);

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
                // Fingers moving from 200 to 150 pixels apart give a difference of 50; times 0.3,
                // that widens the field of view by 15 (zooming out) before the clamp to 10–60.
                camera_my.fieldOfView += deltaMagnitudeDiff * zoom_speed;

                // Keep the field of view within its limits.
                camera_my.fieldOfView = Mathf.Clamp (camera_my.fieldOfView, 10f, 60f);
            }

            if (Input.touchCount > 0) {

                // Dragging left (negative x) pans the camera right, so the view follows the
                // finger. Only the drag direction matters, and each moving frame applies one fixed
                // step per axis.
                if (Input.GetTouch (0).phase == TouchPhase.Moved) {
                    Vector2 touchDeltaPosition = Input.GetTouch (0).deltaPosition;
                    if (touchDeltaPosition.x < 0) {
                        move_right ();
                    } else if (touchDeltaPosition.x > 0) {
                        move_left ();
                    }

                    if (touchDeltaPosition.y < 0) {
                        move_up ();
                    } else if (touchDeltaPosition.y > 0) {
                        move_down ();
                    }
                }

            }

            if (Input.GetMouseButtonDown (0)) {
                // The click test uses Camera.main's viewport, not camera_my, and ignores clicks on
                // the left 40% of the screen.
                if ((Camera.main.ScreenToViewportPoint (Input.mousePosition)).x >= 0.4f) {
                    int layerMask = LayerMask.GetMask ("nest", "builder");

                    RaycastHit hit;
                    if (Physics.Raycast (camera_my.ScreenPointToRay (Input.mousePosition), out hit, Mathf.Infinity, layerMask)) {
                        // A build initiator is checked before layer 9, so it takes priority when
                        // an object matches both.
                        if (hit.transform.gameObject.GetComponent<Build_Initiator> ()) {

                            if(is_sandbox== 1){
                            build_panel.gameObject.SetActive (true);
                            hit.transform.gameObject.GetComponent<Build_Initiator> ().show_build_panel (build_panel);

                            }

                        } else if (hit.transform.gameObject.layer == 9) {
                            // The previous marker is removed first, so at most one selection
                            // marker exists at a time.
                            Destroy (current_marker);
                            current_marker = null;
                            // The marker sits at the hit object's transform position, not at the
                            // ray's hit point.
                            current_hit_pos = hit.transform.gameObject.transform.position;
                            current_marker = Instantiate (marker);
                            current_marker.transform.position = current_hit_pos;
                            current_selcted_chamber = hit.transform.gameObject;
                            Debug.Log(hit.collider.gameObject);
                            // The delete button is only enabled for chambers that pass
                            // is_end_chamber.
                            if (is_end_chamber ())
                                btn_delte.interactable = true;
                            else
                                btn_delte.interactable = false;
                            //check if its end
                        }
                    }
                }
            }
        }

    }

    GameObject GetChildWithName (GameObject obj, string name) {
        Transform trans = obj.transform.Find (name);
        if (trans != null) {
            return GetChildWithName (trans.gameObject, "Build_Starter");
        } else {
            return null;
        }
    }
}
