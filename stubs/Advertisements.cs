// Stand-in for the ad plugin that AdManager calls (no ad network): the consent answer is kept in
// PlayerPrefs; after Initialize a rewarded video and an interstitial are available; showing one
// logs it and completes at once.
using System;

namespace UnityEngine.Advertisements
{
    public class Advertisements
    {
        static Advertisements instance;
        public static Advertisements Instance { get { return instance ?? (instance = new Advertisements()); } }
        const string ConsentKey = "ads_user_consent";
        bool initialized;

        public void SetUserConsent(bool consent)
        {
            PlayerPrefs.SetInt(ConsentKey, consent ? 1 : 0);
            PlayerPrefs.Save();
        }
        public bool UserConsentWasSet() { return PlayerPrefs.HasKey(ConsentKey); }
        public void Initialize() { initialized = true; }
        public bool IsRewardVideoAvailable() { return initialized; }
        public bool IsInterstitialAvailable() { return initialized; }
        public void ShowRewardedVideo(Action<bool> completeMethod)
        {
            Debug.Log("Ad: rewarded video shown");
            completeMethod?.Invoke(true);
        }
        public void ShowInterstitial() { Debug.Log("Ad: interstitial shown"); }

        internal static void Reset() { instance = null; }
    }
}
