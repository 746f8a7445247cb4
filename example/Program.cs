/*
 * Runs one rewarded-video round through AdAPI and prints each event. It sets every callback, sets
 * the user id and initializes, then loads and waits up to five seconds for ready. It shows twice,
 * then pauses and resumes. The callbacks come before Initialize because the SDK reports
 * availability from inside Init.
 */
using System;
using System.Threading;
using Android.App;
using Com.Ironsource.Mediationsdk;
using Velleza.Plugin.Ad;

var userId = args.Length > 0 ? args[0] : "player-1";
var appKey = args.Length > 1 ? args[1] : "example-app-key";

// Nothing is initialised yet, so the plug-in skips this pause.
AdAPI.Pause();

var ads = AdAPI.Singleton;
using var ready = new ManualResetEventSlim();
ads.OnRewardedVideoAvailability = available => Console.WriteLine($"availability: {available}");
ads.OnRewardedReady = () =>
{
    Console.WriteLine("ready");
    ready.Set();
};
ads.OnRewardedOpen = () => Console.WriteLine("opened");
ads.OnRewardedDismiss = reward => Console.WriteLine($"dismissed, reward {reward}");
ads.OnRewardedError = code => Console.WriteLine($"error {code}");
ads.OnImpression = impression => Console.WriteLine($"impression: {impression.AdNetwork}, {impression.AdUnit}, {impression.Placement}, revenue {impression.Revenue} {impression.Currency}");

AdAPI.SetUserId(userId);
AdAPI.Initialize(new Activity(), appKey, consent: true, isDebug: true);

ads.LoadRewardedVideo(null);
ready.Wait(TimeSpan.FromSeconds(5));
Console.WriteLine($"IsReady: {ads.IsReady}");

ads.ShowRewardedVideo();
// The first show used up the only video, so the SDK reports error 509 here.
ads.ShowRewardedVideo();

AdAPI.Pause();
Console.WriteLine($"paused: {IronSource.IsPaused}");
AdAPI.Resume();
Console.WriteLine($"paused: {IronSource.IsPaused}");
