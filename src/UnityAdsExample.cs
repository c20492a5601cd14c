/*
 * Sets up Unity Ads on Start, choosing one game ID on Android and another on every other supported
 * platform. showAd plays the "rewardedVideoZone" placement only when it is ready. A finished view
 * pays the reward: it calls MainGame.upCoins, adds the rounded hereup to the saved coins, and
 * disables the "Buttoncodoub" button. Skips and failures are only logged. HandleShowResult holds
 * the same reward step without the log lines.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsExample : MonoBehaviour
{
    public string gameId;
    private static Action<ShowResult> resultHandler;

    void Start()
    {

        // Initialize is called only when the platform supports ads.
        if (Advertisement.isSupported)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_A");
            }
            else
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_B");
            }
        }
    }

    public void showAd()
    {
        // When the placement is not ready, nothing is shown and only a log line is written.
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            Debug.Log("READY");
            Advertisement.Show("rewardedVideoZone", new ShowOptions
            {
                resultCallback = result =>
                {
                    switch (result)
                    {
                        case ShowResult.Finished:
                            Debug.Log("The ad was successfully shown.");
                            FindObjectOfType<MainGame>().upCoins();
                            // Example: with hereup 12.6 and 100 saved coins, RoundToInt gives 13,
                            // so 113 is stored.
                            PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins", 0)+Mathf.RoundToInt(FindObjectOfType<MainGame>().hereup));
                            // Disabling the button stops the same screen from paying out a second
                            // reward.
                            GameObject.Find("Buttoncodoub").GetComponent<Button>().interactable=false;
                            break;
                        case ShowResult.Skipped:
                            Debug.Log("The ad was skipped before reaching the end.");
                            break;
                        case ShowResult.Failed:
                            Debug.LogError("The ad failed to be shown.");
                            break;
                    }
                }
            });
        }
        else
        {

            Debug.Log("NOT READY");
        }
    }

    /// <summary>
    /// Only Finished pays out, through the same three steps as showAd's callback.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                FindObjectOfType<MainGame>().upCoins();
                PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins", 0)+Mathf.RoundToInt(FindObjectOfType<MainGame>().hereup));
                GameObject.Find("Buttoncodoub").GetComponent<Button>().interactable=false;

                break;
            case ShowResult.Skipped:
               
                break;
            case ShowResult.Failed:
                
                break;

        }
    }


}
