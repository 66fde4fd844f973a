using UnityEngine;

public class mesh_update : MonoBehaviour
{
   GameObject player;
    MeshRenderer renderer;
    // Start is called before the first frame update
    void Start()
    {
        player= GameObject.Find("player");
        renderer=this.GetComponent<MeshRenderer>();

    }

    // Update is called once per frame
    void Update()
    {
        // The mesh is drawn only within 6 units of the player object named "player".
        if(Vector3.Distance(player.transform.position, this.transform.position)<=6f){
             renderer.enabled=true;
        }else{
             renderer.enabled=false;
        }
        
    }
}
