// Plain stand-in for the ironSource (LevelPlay) SDK's Xamarin binding, an ad service that can't be
// had on these machines: only the members AdAPI calls, and the state the tests read.
// Its ad model: Init with the RewardedVideo unit makes one rewarded video available. Showing it, for
// the placement given or else "DefaultRewardedVideo", with a reward of 1, opens it, reports an
// impression with no revenue (no paid ad is served), grants the reward, closes it and leaves none
// available. Showing with none available fails with error 509, "no ads to show".
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Com.Ironsource.Mediationsdk.Adunit.Adapter.Utility;
using Com.Ironsource.Mediationsdk.Config;
using Com.Ironsource.Mediationsdk.Logger;
using Com.Ironsource.Mediationsdk.Model;
using Com.Ironsource.Mediationsdk.Sdk;
using Com.Ironsource.Mediationsdk.Utils;

namespace Com.Ironsource.Mediationsdk
{
    public static class IronSource
    {
        public enum AD_UNIT
        {
            RewardedVideo
        }

        private static ILevelPlayRewardedVideoListener _rewardedVideoListener;
        private static readonly HashSet<ImpressionData.ILevelPlayImpressionDataListener> _impressionDataListeners = new();

        public static string UserId { get; private set; }

        public static bool IsPaused { get; private set; }

        public static bool IsRewardedVideoAvailable { get; private set; }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }

        /// <summary>
        /// Consent is ignored in this stub, while the real SDK passes it on to the mediated ad
        /// networks.
        /// </summary>
        public static void SetConsent(bool consent)
        {
        }

        /// <summary>
        /// The key and value are dropped in this stub, while the real SDK keeps each pair for the
        /// networks.
        /// </summary>
        public static void SetMetaData(string key, string value)
        {
        }

        /// <summary>
        /// Does nothing in this stub; in the real SDK, true makes it watch connectivity and update
        /// ad availability to match.
        /// </summary>
        public static void ShouldTrackNetworkState(Context context, bool track)
        {
        }

        public static void OnPause(Activity activity)
        {
            IsPaused = true;
        }

        public static void OnResume(Activity activity)
        {
            IsPaused = false;
        }

        public static void SetLevelPlayRewardedVideoListener(ILevelPlayRewardedVideoListener listener)
        {
            _rewardedVideoListener = listener;
        }

        public static void AddImpressionDataListener(ImpressionData.ILevelPlayImpressionDataListener listener)
        {
            _impressionDataListeners.Add(listener);
        }

        /// <summary>
        /// The real SDK loads ads over the network and reports availability later. This stub makes
        /// the video available and calls OnAdAvailable before Init returns.
        /// </summary>
        public static void Init(Activity activity, string appKey, AD_UNIT[] adUnits)
        {
            if (Array.IndexOf(adUnits, AD_UNIT.RewardedVideo) >= 0)
            {
                IsRewardedVideoAvailable = true;
                _rewardedVideoListener?.OnAdAvailable(new AdInfo());
            }
        }

        public static void ShowRewardedVideo(string placementName)
        {
            var adInfo = new AdInfo();
            if (!IsRewardedVideoAvailable)
            {
                _rewardedVideoListener?.OnAdShowFailed(new IronSourceError(509), adInfo);
                return;
            }
            var placement = new Placement(placementName ?? "DefaultRewardedVideo", 1);
            _rewardedVideoListener?.OnAdOpened(adInfo);
            foreach (var listener in _impressionDataListeners)
            {
                listener.OnImpressionSuccess(new ImpressionData.ImpressionData
                {
                    AdNetwork = "ironSource",
                    AdUnit = "rewarded_video",
                    Placement = placement.PlacementName,
                });
            }
            _rewardedVideoListener?.OnAdRewarded(placement, adInfo);
            _rewardedVideoListener?.OnAdClosed(adInfo);
            IsRewardedVideoAvailable = false;
            _rewardedVideoListener?.OnAdUnavailable();
        }
    }
}

namespace Com.Ironsource.Mediationsdk.Sdk
{
    public interface ILevelPlayRewardedVideoListener
    {
        void OnAdAvailable(AdInfo adInfo);
        void OnAdUnavailable();
        void OnAdOpened(AdInfo adInfo);
        void OnAdClosed(AdInfo adInfo);
        void OnAdRewarded(Placement placement, AdInfo adInfo);
        void OnAdShowFailed(IronSourceError error, AdInfo adInfo);
        void OnAdClicked(Placement placement, AdInfo adInfo);
    }
}

namespace Com.Ironsource.Mediationsdk.ImpressionData
{
    public interface ILevelPlayImpressionDataListener
    {
        void OnImpressionSuccess(ImpressionData impressionData);
    }

    public class ImpressionData
    {
        public double Revenue { get; init; }
        public string AdNetwork { get; init; }
        public string AdUnit { get; init; }
        public string Country { get; init; }
        public string Placement { get; init; }
        public string EncryptedCPM { get; init; }
    }
}

namespace Com.Ironsource.Mediationsdk.Adunit.Adapter.Utility
{
    public class AdInfo
    {
    }
}

namespace Com.Ironsource.Mediationsdk.Model
{
    public class Placement
    {
        public Placement(string placementName, int rewardAmount)
        {
            PlacementName = placementName;
            RewardAmount = rewardAmount;
        }

        public string PlacementName { get; }
        public int RewardAmount { get; }
    }
}

namespace Com.Ironsource.Mediationsdk.Logger
{
    public class IronSourceError
    {
        public IronSourceError(int errorCode)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}

namespace Com.Ironsource.Mediationsdk.Config
{
    public class ConfigFile
    {
        private static readonly ConfigFile _configFile = new ConfigFile();

        public static ConfigFile GetConfigFile()
        {
            return _configFile;
        }

        public string PluginType { get; private set; }

        /// <summary>
        /// Only the plug-in type is kept here, while the real ConfigFile also records both version
        /// arguments.
        /// </summary>
        public void SetPluginData(string pluginType, string pluginVersion, string pluginFrameworkVersion)
        {
            PluginType = pluginType;
        }
    }
}

namespace Com.Ironsource.Mediationsdk.Utils
{
    public static class IronSourceUtils
    {
        public const string SDKVersion = "stand-in 1.0";
    }
}

namespace Com.Ironsource.Mediationsdk.Integration
{
    public static class IntegrationHelper
    {
        public static void ValidateIntegration(Activity activity)
        {
            Console.WriteLine($"Integration: SDK {IronSourceUtils.SDKVersion}, plug-in {ConfigFile.GetConfigFile().PluginType}");
        }
    }
}

namespace Com.Ironsource.Adapters.Supersonicads
{
    public class SupersonicConfig
    {
        public static SupersonicConfig ConfigObj { get; } = new SupersonicConfig();

        public bool ClientSideCallbacks { get; set; }
    }
}
