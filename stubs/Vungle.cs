// Stand-in for the Vungle SDK; no ad network is reached. A loaded placement is available unless
// Vungle.NoAd is set (by a test's own call, or VUNGLE_NO_AD=1 for the start); a played ad is
// watched through, and its finished event comes on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
    public bool WasCallToActionClicked { get; set; }
}

public static class Vungle
{
    public static bool NoAd = Environment.GetEnvironmentVariable("VUNGLE_NO_AD") == "1";
    private static readonly HashSet<string> s_Loaded = new HashSet<string>();
    private static bool s_Initialized;

    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string appId, string[] placements)
    {
        s_Initialized = true;
    }

    public static void loadAd(string placementId)
    {
        s_Loaded.Add(placementId);
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return s_Initialized && !NoAd && s_Loaded.Contains(placementId);
    }

    public static void playAd(string placementId)
    {
        bool available = isAdvertAvailable(placementId);
        if (available)
        {
            Console.WriteLine("[Vungle] " + placementId + " plays");
        }
        Host.Later(() => onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = available, TimeWatched = available ? 15 : 0 }));
    }
}
