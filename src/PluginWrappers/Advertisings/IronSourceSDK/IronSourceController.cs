/*
 * Wraps the IronSource ad SDK behind the game's ad interface. Initialize starts the agent, adds
 * the SDK's event component to a scene object, and creates only the ad wrappers whose flags are
 * set. The show methods then route through those wrappers and signal when an ad starts and ends
 * through an optional callback. Dispose releases every wrapper that was created.
 */
using System;
using General.Interfaces;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace PluginWrappers.Advertisings.IronSourceSDK
{
	public class IronSourceController : IAds, IApplicationPauseListener
	{
		private readonly IronSource _agent;
		private readonly string _appKey;

		/// <summary>
		/// These stay null for ad types not requested in Initialize, so readiness reports false and
		/// show calls do nothing.
		/// </summary>
		private IAdsBanner _banner;
		private IAdsInterstitial _interstitial;
		private IAdsRewarded _rewarded;
		private IAdsOfferwall _offerwall;
		private Action<bool> _onShowAd;

		public IronSourceController(string appKey)
		{
			_agent = IronSource.Agent;
			_appKey = appKey;
		}

		public bool IsReadyInterstitial => _interstitial?.IsReady == true;
		public bool IsReadyRewarded => _rewarded?.IsReady == true;
		public bool IsReadyOfferwall => _offerwall?.IsReady == true;

		public void Initialize(GameObject gameObject, IUnityAPI unityAPI, EAdsType adsType)
		{
			_agent.init(_appKey);
			gameObject.AddComponent<IronSourceEvents>(); //Не получается вызвать Init без объекта сцены, так что делаем

			// adsType is a bit mask. For example, Banner combined with Rewarded creates just those
			// two wrappers.
			if(((int)adsType & (int)EAdsType.Banner) > 0)
			{
				_banner = new IronSourceBanner(_agent, unityAPI);
				_banner.Initialize();
			}

			if (((int)adsType & (int)EAdsType.Interstitial) > 0)
			{
				_interstitial = new IronSourceInterstitial(_agent, unityAPI);
				_interstitial.Initialize();
			}
			
			if (((int)adsType & (int)EAdsType.Rewarded) > 0)
			{
				_rewarded = new IronSourceRewarded(_agent, unityAPI);
				_rewarded.Initialize();
			}

			if (((int)adsType & (int)EAdsType.Offerwall) > 0)
			{
				_offerwall = new IronSourceOfferwall(_agent, unityAPI);
				_offerwall.Initialize();
			}
		}

		public void SetOnShowAd(Action<bool> onShowAd)
		{
			_onShowAd = onShowAd;
		}

		public void ShowBanner()
		{
			_banner?.Show();
		}

		public void HideBanner()
		{
			_banner?.Hide();
		}

		/// <summary>
		/// onShowAd(true) fires before the ad, and onShowAd(false) fires after onComplete.
		/// onComplete must not be null. It never runs when no interstitial was created.
		/// </summary>
		public void ShowInterstitial(Action<EShowResult> onComplete)
		{
			if (_interstitial != null)
			{
				_onShowAd?.Invoke(true);
				_interstitial.Show(result =>
				{
					onComplete.Invoke(result);
					_onShowAd?.Invoke(false);
				});
			}
		}

		/// <summary>
		/// This follows the same order as ShowInterstitial. With no rewarded wrapper, neither
		/// callback runs.
		/// </summary>
		public void ShowRewarded(Action<EShowResult> onComplete)
		{
			if (_rewarded != null)
			{
				_onShowAd?.Invoke(true);
				_rewarded.Show(result =>
				{
					onComplete.Invoke(result);
					_onShowAd?.Invoke(false);
				});
			}
		}

		/// <summary>
		/// Unlike the other show methods, this passes the callback straight through and sends no
		/// onShowAd signal.
		/// </summary>
		public void ShowOfferwall(Action<EShowResult> onComplited)
		{
			_offerwall?.Show(onComplited);
		}

		public void ApplicationPause(bool state)
		{
			_agent.onApplicationPause(state);
		}

		public void Dispose()
		{
			_banner?.Dispose();
			_interstitial?.Dispose();
			_rewarded?.Dispose();
			_offerwall?.Dispose();
			_onShowAd = null;
		}
	}
}
