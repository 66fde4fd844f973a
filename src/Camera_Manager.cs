/*
 * Switches between two follow cameras and a nest camera with SetActive and changes culling mask
 * bits for each view. Start records the follow offset and the nest camera's start position, turns
 * camera1 on and camera2 off, then calls change_camera, so play begins on camera2. The offset
 * camera1 uses depends on the player's current character.
 */
using UnityEngine;

public class Camera_Manager : MonoBehaviour
{
    public GameObject camera1;
    public GameObject camera2;
    public GameObject camera_nest;
    public Player_Brain player;

    RenderTexture camer_nest_target_tex;
    Vector3 camer_offest_normanl;
    Vector3 camer_offest_queen;

    public Vector3 camera_nest_start;

    public bool show_pheromons;

    // Start is called before the first frame update
    void Start()
    {
        camer_offest_normanl = camera1.GetComponent<CameraFollow>().offsetPosition;
        // The queen offset keeps the normal x but uses y 2.2 and z -4.17.
        camer_offest_queen = new Vector3(camera1.GetComponent<CameraFollow>().offsetPosition.x, 2.2f, -4.17f); ;
        camera_nest_start = camera_nest.transform.position; // start position of nest cam (get edited when player move towards the floor ;/)
        camera2.SetActive(false);
        camera1.SetActive(true);
        camera_nest.SetActive(false);
        camer_nest_target_tex = camera_nest.GetComponent<Camera>().targetTexture;

        change_camera();

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void set_nest_camera() {
        if (camera_nest.active == false)
        {
            // At z 26 or below, layer 11 is hidden, layer 9 shown, and the camera placed 50 back
            // in x and 20 on in z from its recorded start; otherwise the layers swap and it goes
            // 50 back in x at the player's z, keeping its height.
            if (player.transform.position.z <= 26)
            {
                camera_nest.GetComponent<Camera>().cullingMask &= ~(1 << 11); // remove bottom plane 
                camera_nest.GetComponent<Camera>().cullingMask |= (1 << 9); // add down 

                camera_nest.transform.position = new Vector3(camera_nest_start.x - 50, camera_nest_start.y,camera_nest_start.z + 20); // change the camer position to top 


            }
            else
            {
                camera_nest.GetComponent<Camera>().cullingMask &= ~(1 << 9);
                camera_nest.GetComponent<Camera>().cullingMask |= (1 << 11);
                camera_nest.transform.position = new Vector3(player.transform.position.x - 50, camera_nest.transform.position.y, player.transform.position.z); // change the camer position to top 
            }
            // prepare_mover runs before both showing and hiding.
            camera_nest.GetComponent<Nest_Camer_Mover>().prepare_mover();
            camera_nest.SetActive(true);
        }
        else {
            camera_nest.GetComponent<Nest_Camer_Mover>().prepare_mover();
            camera_nest.SetActive(false);
        }
    }

    public void change_camera()
    {
        // Each call swaps which of the two follow cameras is active.
        camera1.SetActive(!camera1.active);
        camera2.SetActive(!camera2.active);

        if (player.current_chracter == 1 || player.current_chracter == 3) // quuen or breeder
        {
            camera1.GetComponent<CameraFollow>().offsetPosition = camer_offest_queen;
        }
        else
        {
            camera1.GetComponent<CameraFollow>().offsetPosition = camer_offest_normanl;
        }

    }

    /// <summary>
    /// Null when neither follow camera is active.
    /// </summary>
    public GameObject get_current_camer() {
        if (camera1.active)
        {
            return camera1;
        }
        else if (camera2.active)
        {
            return camera2;
        }
        else {
            return null;
        }
    }

    public void show_pheromon() {
        Camera our_camera;
        // Falls back to camera2 whenever camera1 is inactive.
        if (camera1.active)
        {
            our_camera = camera1.GetComponent<Camera>();
        }
        else {
            our_camera = camera2.GetComponent<Camera>();
        }

        // One flag tracks layer 8 for whichever camera is current; only that camera's mask
        // changes.
        if (show_pheromons)
        {
            show_pheromons = false;
            our_camera.cullingMask &= ~(1 << 8);

        }
        else {
            show_pheromons = true;
            our_camera.cullingMask |= (1 << 8);
        }
    }
}
