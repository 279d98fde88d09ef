// Stand-in for the Unity Ads service (UnityEngine.Advertisements) and Unity Analytics (UnityEngine.Analytics):
// no ad is fetched or drawn and no event leaves the machine. Its settings say whether an ad is ready and how it ends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log($"Ad {placementId} shown: {result}");
            showOptions.resultCallback(result);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<(string name, IDictionary<string, object> data)> events = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add((customEventName, eventData));
            Debug.Log($"Analytics {customEventName}: " + string.Join(", ", eventData.Select(d => $"{d.Key}={d.Value}")));
        }
    }
}
