namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    /// <summary>
    /// LoadAd returns nothing, so load results arrive only through the events. The two create
    /// overloads differ only in placement: a preset AdPosition or explicit x and y.
    /// </summary>
    internal interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a NativeExpressAdView with the given ad unit ID, width, height and
        // position.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a NativeExpressAdView with the given ad unit ID, width, height and
        // custom position.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);
        void LoadAd(AdRequest request);

        // Shows the NativeExpressAdView created using CreateNativeExpressAdView().
        void ShowNativeExpressAdView();

        // Hides the NativeExpressAdView created using CreateNativeExpressAdView().
        void HideNativeExpressAdView();

        // Destroys the NativeExpressAdView created using CreateNativeExpressAdView().
        void DestroyNativeExpressAdView();
    }
}
