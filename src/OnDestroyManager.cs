using UnityEngine;

/// <summary>
/// Makes sure one Game_Info and one Admanager object exist and wires them to the menu, then runs
/// the ad consent check.
/// </summary>
public class OnDestroyManager : MonoBehaviour
{

    public GameObject Adpopup;
    public Scene_Manager scene_manager;
    public UI_Controller ui_comtroler;
    public AdManager adma;
    // Start is called before the first frame update
    void Start()
    {

        GameObject gg= GameObject.Find("Game_Info");
        if(gg==null){
         GameObject new_gg= new GameObject();
         new_gg.AddComponent<Game_Info>();
         // The name has to be exactly this, because other scripts look the object up by this name.
         new_gg.name="Game_Info";
         ui_comtroler.info= new_gg.GetComponent<Game_Info>();
         scene_manager.info= new_gg.GetComponent<Game_Info>();


        }
         else {
             ui_comtroler.info=gg.GetComponent<Game_Info>();
              scene_manager.info=gg.GetComponent<Game_Info>();
         }

       GameObject gg2=GameObject.Find("Admanager");

       if(gg2==null){
         GameObject gg3= new GameObject();
         gg3.name="Admanager";
         gg3.AddComponent<AdManager>();
         gg3.GetComponent<AdManager>().ad_consent_dialog=Adpopup;
         scene_manager.admanager=gg3.GetComponent<AdManager>();
         adma=gg3.GetComponent<AdManager>();
         adma.check_for_consent();
        }else {
         // The existing manager gets this scene's popup before the consent check, because the
         // earlier dialog belongs to the previous scene.
         gg2.GetComponent<AdManager>().ad_consent_dialog=Adpopup;
         gg2.GetComponent<AdManager>().check_for_consent();
         scene_manager.admanager=gg2.GetComponent<AdManager>();
         adma=gg2.GetComponent<AdManager>();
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
