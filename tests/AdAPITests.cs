/*
 * Tests AdAPI against the stubbed SDK, checking the order and content of its callbacks and what
 * reaches the SDK. xUnit builds a new instance for each test, so the constructor runs Initialize
 * before every test. In the stub, that makes one rewarded video available again. AdAPI.Singleton
 * and the SDK's static state are shared across tests, so each test sets the handlers it reads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Com.Ironsource.Mediationsdk;
using Com.Ironsource.Mediationsdk.Adunit.Adapter.Utility;
using Com.Ironsource.Mediationsdk.Model;
using Velleza.Plugin.Ad;
using Xunit;

public class AdAPITests
{
    public AdAPITests()
    {
        AdAPI.Initialize(new Activity(), "test-app-key", true);
    }

    [Fact]
    public void ShowingARewardedVideoReportsItsEventsThenFailsWhenNoneIsLeft()
    {
        var events = new List<string>();
        var ads = AdAPI.Singleton;
        ads.OnRewardedOpen = () => events.Add("opened");
        ads.OnImpression = impression => events.Add($"{impression.MediationNetwork} {impression.AdType} {impression.Placement} {impression.Currency}");
        ads.OnRewardedDismiss = reward => events.Add($"dismissed {reward}");
        ads.OnRewardedVideoAvailability = available => events.Add($"available {available}");
        ads.OnRewardedError = code => events.Add($"error {code}");

        ads.ShowRewardedVideo();
        Assert.False(ads.IsReady);
        ads.ShowRewardedVideo();

        // Traced through the stub, the first show raises open, then the impression, then the close
        // with the placement's reward of 1, then OnAdUnavailable. The second show finds none
        // available and gives 509. The impression string expects network "ironsource", type
        // RewardedVideo and currency USD, none of which the stub's ImpressionData carries.
        Assert.Equal(new[] { "opened", "ironsource RewardedVideo DefaultRewardedVideo USD", "dismissed 1", "available False", "error 509" }, events);
    }

    [Fact]
    public void AClosedVideoReportsOnlyTheRewardEarnedSinceTheLastClose()
    {
        var rewards = new List<int>();
        AdAPI.Singleton.OnRewardedDismiss = rewards.Add;

        // Calls the listener methods directly: 25 is banked on reward, reported on the first
        // close, and the second close reports 0.
        AdAPI.Singleton.OnAdRewarded(new Placement("Level", 25), new AdInfo());
        AdAPI.Singleton.OnAdClosed(new AdInfo());
        AdAPI.Singleton.OnAdClosed(new AdInfo());

        Assert.Equal(new[] { 25, 0 }, rewards);
    }

    [Fact]
    public void LoadingARewardedVideoRaisesReadyOnlyWhenOneIsAvailable()
    {
        using var ready = new ManualResetEventSlim();
        AdAPI.Singleton.OnRewardedReady = ready.Set;

        AdAPI.Singleton.LoadRewardedVideo("Level");
        Assert.True(ready.Wait(TimeSpan.FromSeconds(5)));

        // Reset keeps the earlier Set from passing the next wait. The show then uses up the only
        // video, so the second load should never signal ready.
        ready.Reset();
        AdAPI.Singleton.ShowRewardedVideo();
        AdAPI.Singleton.LoadRewardedVideo("Level");
        Assert.False(ready.Wait(TimeSpan.FromSeconds(1)));
    }

    [Fact]
    public void UserIdPauseAndResumeReachTheSdk()
    {
        AdAPI.SetUserId("player-7");
        Assert.Equal("player-7", IronSource.UserId);

        // IsPaused exists only in the stub, letting the test see that Pause and Resume reached the
        // SDK.
        AdAPI.Pause();
        Assert.True(IronSource.IsPaused);
        AdAPI.Resume();
        Assert.False(IronSource.IsPaused);
    }
}
