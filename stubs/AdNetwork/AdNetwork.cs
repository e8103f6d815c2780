// Stand-in for the ad network's provider behind the framework's AdManager (an ad service, not
// rebuilt): a video ad shows, finishes and closes at once; an interstitial is printed.
using System;

namespace Lanretor.Ads
{
    public class AdNetwork : AdManager
    {
        public override void ShowVideoAd()
        {
            DidShowVideoAd();
            DidFinishVideoAd();
            DidCloseVideoAd();
        }

        public override void ShowInterstitialAd() { Console.WriteLine("ad network: interstitial"); }
    }
}
