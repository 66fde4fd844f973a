/*
 * On Start, makes sure a Game_Info object and an Admanager object exist, creating either if
 * missing, and hands their components to the UI controller, the scene manager and this component.
 * The ad manager is given this scene's consent popup and asked to check for consent. yesad and
 * noad pass the player's answer on to it.
 */
using UnityEngine;

public class OnDestroyManager : MonoBehaviour
{

    public GameObject Adpopup;
    public Scene_Manager scene_manager;
    public UI_Controller ui_comtroler;
    public AdManager adma;
    // Start is called before the first frame update
    void Start()
    {

        // Both lookups go by exact object name, and new objects get the same names so later scenes
        // and Loader can find them.
        GameObject game_info= GameObject.Find("Game_Info");
        if(game_info==null){
         GameObject new_game_info= new GameObject();
         new_game_info.AddComponent<Game_Info>();
         new_game_info.name="Game_Info";
         ui_comtroler.info= new_game_info.GetComponent<Game_Info>();
         scene_manager.info= new_game_info.GetComponent<Game_Info>();


        }
         else {
             ui_comtroler.info=game_info.GetComponent<Game_Info>();
              scene_manager.info=game_info.GetComponent<Game_Info>();
         }

       GameObject admanager=GameObject.Find("Admanager");

       if(admanager==null){
         GameObject new_admanager= new GameObject();
         new_admanager.name="Admanager";
         new_admanager.AddComponent<AdManager>();
         // The popup is assigned before check_for_consent runs in both branches.
         new_admanager.GetComponent<AdManager>().ad_consent_dialog=Adpopup;
         scene_manager.admanager=new_admanager.GetComponent<AdManager>();
         adma=new_admanager.GetComponent<AdManager>();
         adma.check_for_consent();
        }else {
         admanager.GetComponent<AdManager>().ad_consent_dialog=Adpopup;
         admanager.GetComponent<AdManager>().check_for_consent();
         scene_manager.admanager=admanager.GetComponent<AdManager>();
         adma=admanager.GetComponent<AdManager>();
         adma.check_for_consent();

        }


      

     }

     public void yesad(){
         adma.accept_yes();
     }

    public void noad(){
         adma.accept_no();
     }

    // Update is called once per frame
    void Update()
    {
        
    }
}
