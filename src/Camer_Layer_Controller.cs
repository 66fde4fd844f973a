using UnityEngine;

public class Camer_Layer_Controller : MonoBehaviour
{
    public GameObject player;
    private Camera camera;
    public Material skybox;
    private Material skybox_default;
    // Start is called before the first frame update
    void Start()
    {
        camera = GetComponent<Camera>();
        skybox_default = RenderSettings.skybox;
    }

    // Update is called once per frame
    void Update()
    {
        // At z of 15 or below the special skybox is shown and layer 11 is hidden; above that the
        // default skybox comes back and layer 11 shows again.
        if (player.transform.position.z <= 15) // in underground mode 
        {
            RenderSettings.skybox = skybox;
            camera.cullingMask &= ~(1 << 11); // remove 11 cluldless sky box 

        }
        else {
            RenderSettings.skybox = skybox_default;
            camera.cullingMask |= (1 << 11);
        }
    }
}
