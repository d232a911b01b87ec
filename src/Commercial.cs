/*
 * Plays a rewarded video ad when one is ready and credits the player through State.adWasShown if
 * it is watched to the end. Whatever the outcome, or if no ad is ready, it calls Proceed(null).
 * The static Init starts the ad service only when a network is reported, no retry wait is active
 * and a probe request answers within two seconds.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Net;

public class Commercial : Scene
{
    private static int retryMinutes = 0;
    private static DateTime nextRetry;
    private static int retryUrl = 0;
    /// <summary>
    /// Probe addresses are tried one at a time; after each failure retryUrl moves to the next one,
    /// wrapping back to the first.
    /// </summary>
    private static string[] testUrls = {
        "http://www.google.com",
        "http://www.apple.com",
        "http://www.cnn.com",
        "http://www.solsano.com"
    };

    private class WebClientWithTimeout : WebClient
    {
        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest w = base.GetWebRequest(uri);
            w.Timeout = 2000;
            return w;
        }
    }

    public static void Init()
    {
        if (Advertisement.isInitialized)
            return;

        // Pragmatically check for network reachability
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;

        // We shall do no initialization if we are inside a retry period.  This is to prevent massive brownouts
        // in the prior outage with the Unity ad server.
        if (retryMinutes > 0 && State.now() < nextRetry)
            return;

        // Pragmatically check for Unity ad server reachability
        try
        {
            // Initialize runs only if the probe read did not throw; an exception from either call
            // lands in the catch.
            new WebClientWithTimeout().OpenRead(testUrls[retryUrl]);
            Advertisement.Initialize(Advertisement.gameId);
        }
        catch (System.Exception)
        {
            // Each failure lengthens the wait by a minute: 1 minute after the first, 2 after the
            // second, and so on. retryMinutes is 0 until then, so the first attempt is never held
            // back.
            retryMinutes++;
            retryUrl++;
            if (retryUrl >= testUrls.Length)
                retryUrl = 0;
            nextRetry = State.now().AddMinutes(retryMinutes);
        }
    }

    public Commercial() : base("Level") {
    }

    public override void Start() {
        base.Start();
        Music.Play(Music.Tune.None);
        Sound.Set(Sound.Fx.Select, "select", 1f, false, 1f);

        if (Advertisement.IsReady("rewardedVideo")) {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show("rewardedVideo", options);
        } else {
            Proceed(null);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                State.adWasShown();
                break;

            case ShowResult.Skipped:
            case ShowResult.Failed:
                // player doesn't get a bonus coin
                break;
        }
        Proceed(null);
    }
}
