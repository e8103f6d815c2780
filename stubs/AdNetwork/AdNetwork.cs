// Stand-in for the ad network's provider behind the framework's AdManager (an ad service, not
// rebuilt): an interstitial is printed.
using System;

namespace Lanretor.Ads
{
    public class AdNetwork : AdManager
    {
        public override void ShowInterstitialAd() { Console.WriteLine("ad network: interstitial"); }
    }
}
