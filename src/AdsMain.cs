/*
 * Plays a "video" ad through Unity Ads when one is ready and records how the viewing ended as an
 * Analytics custom event, with HandleShowResult passed to the ads service as the result callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class AdsMain : MonoBehaviour
{
    public static void ShowAd()
    {
        // When no ad is ready, the call returns without showing anything or sending an event.
        if (Advertisement.IsReady("video"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("video", options);
        }
    }

    private static void HandleShowResult(ShowResult result)
    {
        // Each outcome sends the same "NormalAd" event and differs only in its status value.
        switch (result)
        {
            case ShowResult.Finished:
                Analytics.CustomEvent("NormalAd", new Dictionary<string, object> { { "status", "Completed" } });
                break;
            case ShowResult.Skipped:
                Analytics.CustomEvent("NormalAd", new Dictionary<string, object> { { "status", "Skipped" } });
                break;
            case ShowResult.Failed:
                Analytics.CustomEvent("NormalAd", new Dictionary<string, object> { { "status", "Failed" } });
                break;
        }
    }
}
