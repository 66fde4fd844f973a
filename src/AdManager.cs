/*
 * Gets the player's ad consent once, then uses the Advertisements singleton to show rewarded and
 * interstitial ads. Start runs the consent check and keeps this object across scene loads. The
 * dialog's yes and no handlers store the answer, initialize the service and hide the dialog; an
 * answer already stored skips the dialog and initializes at once. Each show method checks that an
 * ad is available before showing it.
 */
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.Events;
using UnityEngine.Advertisements;



public class AdManager : MonoBehaviour {

    public GameObject ad_consent_dialog;

    private void Start()
    {
        check_for_consent();
        
        DontDestroyOnLoad(this.gameObject);

    }

    public void accept_yes()
    {
        Advertisements.Instance.SetUserConsent(true);
        // Consent is set before Initialize, in the same order for both answers.
        Advertisements.Instance.Initialize();
        ad_consent_dialog.SetActive(false);
        
    }

    public void accept_no()
    {

        Advertisements.Instance.SetUserConsent(false);
        Advertisements.Instance.Initialize();
        ad_consent_dialog.SetActive(false);


    }

    public void check_for_consent()
    {

        // With no stored answer the dialog stays up, and Initialize waits for accept_yes or
        // accept_no.
        if (Advertisements.Instance.UserConsentWasSet() == false)
        {

            ad_consent_dialog.SetActive(true);

        }
        else
        {
            Advertisements.Instance.Initialize();
            ad_consent_dialog.SetActive(false);

        }
    }

    public void showRewardedVideo()
    {

        if (Advertisements.Instance.IsRewardVideoAvailable() ) {

            Advertisements.Instance.ShowRewardedVideo(VideoComplete);

        }

    }

    public void showIntersitialAd()
    {

        if (Advertisements.Instance.IsInterstitialAvailable() ) {

            // Interstitials are shown only when the system language is not German; for German
            // nothing happens.
            if (Application.systemLanguage == SystemLanguage.German)
            {

            }
            else
            {

                Advertisements.Instance.ShowInterstitial();

            }

        }

    }


    public bool check_Adaviabilty()
    {


        if (Advertisements.Instance.IsRewardVideoAvailable())
        {

            return true;
        }
        else
        {

            return false;
        }
    }


    public void showVidoa()
    {

    }

    private void VideoComplete(bool complted)
    {
    }


    private void IntersitialComplete(bool complted)
    {
    }
 
    
}
