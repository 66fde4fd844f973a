/*
 * Gates features behind is_premium. It opens a buy dialog, shows rewarded or interstitial ads
 * through an AdManager found by name, and toggles a skip button and skip menu for building.
 * show_skip_button(obj) remembers a dirt block, which skip_viaAd_clicked then removes from its
 * Chamber after an ad. Every ad call is skipped for premium players and when no AdManager was
 * found.
 */
using UnityEngine;
using UnityEngine.UI;

public class Premiumfeature : MonoBehaviour {

    public GameObject premium_dialog;
    public bool is_premium = true;
    public GameObject player;
    public AdManager admanager;

    public GameObject skippbuild_btn;

    public GameObject skipmenue;

    public GameObject current_dirt_block;

    // Use this for initialization
    void Start () {

        // When no object is named "Admanager", the field is left null, and each ad call below
        // checks for that.
        GameObject temp = GameObject.Find("Admanager");
        if (temp != null)
        {
            admanager = temp.GetComponent<AdManager>();
        }
        else admanager = null;

        premium_dialog.SetActive(false);

        skippbuild_btn.SetActive(false);

        skipmenue.SetActive(false);

    }

    public void premium_cancel_clicked(){
        premium_dialog.SetActive(false);
    }
    public void premium_buy_clicked(){
        premium_dialog.SetActive(false);

    }
    /// <summary>
    /// Only non-premium players see the dialog. For premium players nothing happens, and i is not
    /// read.
    /// </summary>
    public void clicked_premium_feature(int i){
        if (is_premium == false)
        {
            premium_dialog.SetActive(true);
        }
        else
        {

        }
    }
    public void show_ad()
    {
        if (is_premium == false)
            if (admanager != null)
            {
                Debug.Log("ShowAd");
                admanager.showRewardedVideo();
            }
    }

    public void show_skip_button()
    {
        // Non-premium players toggle the button freely. Premium players can only hide it when it
        // is showing and an ad is available.
        if (is_premium == false || (skippbuild_btn.active == true && admanager != null && admanager.check_Adaviabilty()))
        {
            skippbuild_btn.SetActive(!skippbuild_btn.active);
        }
           
    }


    public void show_skip_button(GameObject obj)
    {
        // Premium players can only hide the button, but obj is still stored as the current block
        // either way.
        if (is_premium == false || skippbuild_btn.active == true)
        {
            skippbuild_btn.SetActive(!skippbuild_btn.active);

            current_dirt_block = obj;

        }
    }
    public void clicked()
    {
        // Opening or closing the menu hides the skip button in every case where it runs.
        if (is_premium == false || skipmenue.active == true)
        {
            skipmenue.SetActive(!skipmenue.active);
            skippbuild_btn.SetActive(false);
        }
    }


    public void clicked_canel()
    {
        skipmenue.SetActive(false);
        skippbuild_btn.SetActive(false);
    }
    public void skip_viaAd_clicked()
    {
        // After a rewarded ad, the remembered block is removed as a wall and its grubbing flag is
        // cleared. The menu and button end hidden whatever happens, because of the two lines after
        // this branch.
        if (is_premium == false)
        {
            if (admanager != null)
            {
                if (admanager.check_Adaviabilty())
                {
                    show_ad();
                    skipmenue.SetActive((!skipmenue.active && current_dirt_block != null));
                    if (current_dirt_block != null)
                    {
                    // Expects the block's grandparent to carry the Chamber component.
                    current_dirt_block.transform.parent.parent.gameObject.GetComponent<Chamber>().remove_wall(current_dirt_block);
                    current_dirt_block.GetComponent<DirtBlock>().is_grubing = false;
                    current_dirt_block = null;
                    }
                            
                }

            }
            skipmenue.SetActive(false);
            skippbuild_btn.SetActive(false);
        }   

    }

    public void skip_show_ad()
    {
        if (is_premium == false)
        {
            show_ad();
        }


    }


    public void show_intersitial()
    {


        if (is_premium == false)
            if (admanager != null)
            {
                Debug.Log("ShowAd");
                admanager.showIntersitialAd();
            }
    }
    public void change_char(int i)
    {
        // Non-premium players may pick character 0 or 1 after a rewarded video call; any other
        // index opens the buy dialog. Premium players can pick any index.
        if (is_premium == false)
        {
            if(i == 0 || i == 1)
            {
                Debug.Log("fd");
                if (admanager != null)
                {
                    admanager.showRewardedVideo();
                }
                player.GetComponent<Player_Brain>().change_charcter2(i);
               
            }
            else
            premium_dialog.SetActive(true);
        }
        else
        {
            player.GetComponent<Player_Brain>().change_charcter2(i);

        }
    }

}
