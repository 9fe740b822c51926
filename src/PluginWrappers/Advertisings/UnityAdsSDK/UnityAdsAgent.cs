/*
 * Puts Unity Ads behind the IAds interface. UnityAdsController initializes the Unity Ads SDK with
 * the game id and creates the interstitial and rewarded wrappers selected by the EAdsType flags.
 * Each show call brackets the ad with the optional onShowAd(true) and onShowAd(false)
 * notifications. The two wrappers show a fixed placement and translate Unity's ShowResult into
 * EShowResult. Banners do nothing here, and the offerwall always fails.
 */
using System;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;
using UnityEngine.Advertisements;

namespace PluginWrappers.Advertisings.UnityAdsSDK
{
    public class UnityAdsController : IAds
    {
        private readonly string _gameId;
        private Action<bool> _onShowAd;

        private UnityAdsInterstitial _adsInterstitial;
        private UnityAdsRewarded _adsRewarded;

        public UnityAdsController(string gameId)
        {
            _gameId = gameId;
        }

        public bool IsReadyInterstitial => _adsInterstitial?.IsReady ?? false;

        public bool IsReadyRewarded => _adsRewarded?.IsReady ?? false;
        
        /// <summary>
        /// This wrapper has no offerwall, and ShowOfferwall answers Failed at once.
        /// </summary>
        public bool IsReadyOfferwall => false;

        public void Initialize(GameObject gameObject, IUnityAPI unityAPI, EAdsType adsType)
        {
            Advertisement.Initialize(_gameId);

            // EAdsType is tested as bit flags, so a value combining Interstitial and Rewarded
            // creates both wrappers. A type left out keeps its wrapper null and its IsReady false.
            if ((adsType & EAdsType.Interstitial) > 0)
            {
                _adsInterstitial = new UnityAdsInterstitial();
                _adsInterstitial.Initialize();
            }

            if ((adsType & EAdsType.Rewarded) > 0)
            {
                _adsRewarded = new UnityAdsRewarded();
                _adsRewarded.Initialize();
            }
        }

        public void SetOnShowAd(Action<bool> onShowAd)
        {
            _onShowAd = onShowAd;
        }
        
        public void ShowBanner()
        {
        }
        
        public void HideBanner()
        {
        }

        public void ShowInterstitial(Action<EShowResult> onComplete)
        {
            // With no interstitial wrapper the call returns without invoking onComplete or
            // onShowAd.
            if (_adsInterstitial != null)
            {
                _onShowAd?.Invoke(true);
                _adsInterstitial.Show(result =>
                {
                    // onComplete is called without a null check, so callers must pass one;
                    // onShowAd(false) follows the result.
                    onComplete(result);
                    _onShowAd?.Invoke(false);
                });
            }
        }

        public void ShowRewarded(Action<EShowResult> onComplete)
        {
            if (_adsRewarded != null)
            {
                _onShowAd?.Invoke(true);
                _adsRewarded.Show(result =>
                {
                    onComplete(result);
                    _onShowAd?.Invoke(false);
                });
            }
        }

        public void ShowOfferwall(Action<EShowResult> onComplited)
        {
            onComplited?.Invoke(EShowResult.Failed);
        }

        public void Dispose()
        {
            _adsInterstitial?.Dispose();
            _adsRewarded?.Dispose();
            _onShowAd = null;
        }
    }

    public class UnityAdsInterstitial : IAdsInterstitial
    {
        private const string PlacementID = "video";

        public bool IsReady => Advertisement.IsReady(PlacementID);

        public void Initialize() { }

        public void Show(Action<EShowResult> onComplited)
        {
            // Reports Failed at once when the placement is not ready. UnityAdsRewarded.Show has no
            // such check and always calls Advertisement.Show.
            if (!IsReady)
            {
                onComplited?.Invoke(EShowResult.Failed);
                return;
            }
            
            // The result callback casts ShowResult to EShowResult by its numeric value, so the two
            // enums must use matching values.
            var options = new ShowOptions
            {
                resultCallback = result => { onComplited?.Invoke((EShowResult) result); }
            };
            
            Advertisement.Show(PlacementID, options);
        }

        public void Dispose()
        {
        }
    }
    
    public class UnityAdsRewarded : IAdsRewarded
    {
        private const string PlacementID = "rewardedVideo";

        public bool IsReady => Advertisement.IsReady(PlacementID);

        public void Initialize() { }

        public void Show(Action<EShowResult> onComplited)
        {
            var options = new ShowOptions
            {
                resultCallback = result => { onComplited?.Invoke((EShowResult) result); }
            };
            
            Advertisement.Show(PlacementID, options);
        }

        public void Dispose()
        {
        }
    }
}
