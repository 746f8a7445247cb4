/*
 * Wraps the IronSource mediation SDK on Android for rewarded video and turns its listener
 * callbacks into C# delegates that run on the stored activity's UI thread. Initialize must run
 * first. It stores the activity, registers the shared Singleton as the impression and
 * rewarded-video listener, and starts the SDK for the rewarded video unit. The reward amount from
 * OnAdRewarded is kept in a field until OnAdClosed reports it through OnRewardedDismiss and resets
 * it.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Com.Ironsource.Adapters.Supersonicads;
using Com.Ironsource.Mediationsdk;
using Com.Ironsource.Mediationsdk.Adunit.Adapter.Utility;
using Com.Ironsource.Mediationsdk.Config;
using Com.Ironsource.Mediationsdk.Integration;
using Com.Ironsource.Mediationsdk.Logger;
using Com.Ironsource.Mediationsdk.Model;
using Com.Ironsource.Mediationsdk.Sdk;
using Com.Ironsource.Mediationsdk.Utils;

namespace Velleza.Plugin.Ad
{
    /// <summary>
    /// Data passed to OnImpression, filled in by OnImpressionSuccess from the SDK's impression
    /// data.
    /// </summary>
    public class ImpressionData
    {
        public string MediationNetwork { get; set; }
        public double Revenue { get; set; }
        public string Currency { get; set; }
        public string AdNetwork { get; set; }
        public string AdUnit { get; set; }
        public string AdType { get; set; }
        public string Country { get; set; }
        public string Placement { get; set; }
        /// <summary>
        /// Holds the SDK's EncryptedCPM string unchanged.
        /// </summary>
        public string ECpm { get; set; }
    }

    public class AdAPI : Java.Lang.Object, Com.Ironsource.Mediationsdk.Sdk.ILevelPlayRewardedVideoListener, Com.Ironsource.Mediationsdk.ImpressionData.ILevelPlayImpressionDataListener
    {
        /// <summary>
        /// Raised on the UI thread with true or false as the SDK reports that a rewarded video
        /// became available or unavailable.
        /// </summary>
        public Action<bool> OnRewardedVideoAvailability;

        private static bool _isDebug;
        /// <summary>
        /// Set by Initialize; the callbacks below use it to reach the UI thread, so they depend on
        /// Initialize having run.
        /// </summary>
        private static Activity _activity;

        /// <summary>
        /// Rewarded video error event
        /// </summary>
        public Action<int> OnRewardedError;


        /// <summary>
        /// Receives the reward amount earned during the shown video, or 0 when OnAdRewarded did not
        /// fire before the close.
        /// </summary>
        public Action<int> OnRewardedDismiss;

        public Action OnRewardedReady;

        public Action OnRewardedOpen;

        public Action OnInterstitialReady;

        public Action<int> OnInterstitialError;
        public Action OnInterstitialAdDismiss;
        public Action<ImpressionData> OnImpression;

        /// <summary>
        /// Carries the placement's reward amount from OnAdRewarded to OnAdClosed.
        /// </summary>
        private int _reward;

		private static AdAPI _singleton;
		/// <summary>
		/// Creates the instance on first access; Initialize registers this same instance with the
		/// SDK, so handlers must be attached to Singleton to receive events.
		/// </summary>
		public static AdAPI Singleton
		{
			get
			{
				if (_singleton == null)
				{
					_singleton = new AdAPI();
				}
				return _singleton;
			}
		}

		public static void SetUserId(string userId) {
            IronSource.SetUserId(userId);
        }

		public static void Initialize(Activity activity, string appId, bool consent, bool isDebug = false)
		{
			_isDebug = isDebug;
			_activity = activity;
			// Reports plugin name and version metadata to the SDK configuration before init.
			ConfigFile.GetConfigFile().SetPluginData("Xamarin", IronSourceUtils.SDKVersion, "13.0");
			IronSource.AddImpressionDataListener(Singleton);
			IronSource.SetLevelPlayRewardedVideoListener(Singleton);
			if (_isDebug)
			{
				// Runs only when isDebug is true.
				IntegrationHelper.ValidateIntegration(activity);
			}
			SupersonicConfig.ConfigObj.ClientSideCallbacks = true;
			IronSource.SetConsent(consent);
			IronSource.SetMetaData("do_not_sell", "false");
			IronSource.SetMetaData("is_child_directed", "false");
			// Listeners are registered above before this call so that callbacks raised during init
			// reach the singleton.
			IronSource.Init(activity, appId, new[] { IronSource.AD_UNIT.RewardedVideo });
			IronSource.ShouldTrackNetworkState(activity, true);
		}

		public static void Pause()
		{
			// Does nothing before Initialize has stored an activity; Resume follows the same rule.
			if (_activity != null)
			{
				IronSource.OnPause(_activity);
			}
		}

		public static void Resume()
		{
			if (_activity != null)
			{
				IronSource.OnResume(_activity);
			}
		}

		public void ShowRewardedVideo()
		{
            // Shows with no placement name; the outcome arrives through OnAdOpened, OnAdRewarded,
            // OnAdClosed or OnAdShowFailed.
            IronSource.ShowRewardedVideo((string)null);
		}

        public void LoadRewardedVideo(string placementName)
        {

            // No ad is requested here; after about 100 ms OnRewardedReady fires on the UI thread
            // if a video is available.
            Task.Delay(100).ContinueWith(_ =>
            {
                // Checked once on a thread-pool continuation; if no video is available at that
                // moment nothing is raised, and a later change is reported only through
                // OnRewardedVideoAvailability.
                if (IsReady)
                {
                    _activity.RunOnUiThread(() => OnRewardedReady?.Invoke());
                }
            });

        }


        public void LoadInterstitial(string adId)
        {
        }

        public void ShowInterstitial()
        {
        }

        /// <summary>
        /// Queries the SDK on every read; nothing is cached.
        /// </summary>
        public bool IsReady {
            get
            { 
                return IronSource.IsRewardedVideoAvailable; 
             }
        }

        public void OnImpressionSuccess (Com.Ironsource.Mediationsdk.ImpressionData.ImpressionData impressionData)
        {
            _activity.RunOnUiThread(() =>
            {
                // Mediation network, currency and ad type are fixed strings whatever the
                // impression contains; revenue is converted to double.
                var result = new ImpressionData
                {
                    MediationNetwork = "ironsource",
                    Revenue = (double)impressionData.Revenue,
                    Currency = "USD",
                    AdNetwork = impressionData.AdNetwork,
                    AdUnit = impressionData.AdUnit,
                    AdType = "RewardedVideo",
                    Country = impressionData.Country,
                    Placement = impressionData.Placement,
                    ECpm = impressionData.EncryptedCPM,
                };
                OnImpression?.Invoke(result);
            });         
        }

        public void OnAdAvailable(AdInfo adInfo)
        {
            _activity.RunOnUiThread(() =>
            {
                OnRewardedVideoAvailability?.Invoke(true);
            });
        }

        public void OnAdUnavailable()
        {
            _activity.RunOnUiThread(() =>
            {
                OnRewardedVideoAvailability?.Invoke(false);
            });
        }

        public void OnAdClicked(Placement placement, AdInfo adInfo)
        {
        }

        public void OnAdClosed(AdInfo adInfo)
        {
            // Copied before posting because _reward is reset to 0 right after; if OnAdRewarded set
            // 10, the handler still gets 10 while the field returns to 0.
            var reward = _reward;
            _activity.RunOnUiThread(() =>
            {
                OnRewardedDismiss?.Invoke(reward);
            });
            _reward = 0;
        }

        public void OnAdOpened(AdInfo adInfo)
        {
            _activity.RunOnUiThread(() =>
            {
                OnRewardedOpen?.Invoke();
            });
        }

        public void OnAdRewarded(Placement placement, AdInfo adInfo)
        {
            // Only stored here; it is delivered when the ad closes.
            _reward = placement.RewardAmount;
        }

        public void OnAdShowFailed(IronSourceError error, AdInfo adInfo)
        {
            _activity.RunOnUiThread(() =>
            {
                // Only the numeric error code is passed on.
                OnRewardedError?.Invoke(error.ErrorCode);
            });
        }

    }
}
