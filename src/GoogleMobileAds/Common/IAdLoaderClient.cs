/*
 * Contract for an ad loader: LoadAd takes a request, and listeners subscribe to the failure or
 * custom-template-loaded events.
 */
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  public interface IAdLoaderClient {
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

    void LoadAd(AdRequest request);
  }
}
