using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The ads object of the menu and the levels: shows a placement through Unity Ads when one is ready.
/// </summary>
public class allAds : MonoBehaviour {
    // A placeholder: the store's package id of the game goes here.
    public const string PACKAGE_NAME = "com.example.game";

    public void showAllAds(string placement)
    {
        if (Advertisement.isReady(placement))
        {
            Advertisement.Show(placement);
        }
    }
}
