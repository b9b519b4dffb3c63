/*
 * Each test starts the game through EngineTest, calls the same handlers a button press would, then
 * reads coins, PlayerPrefs and the static counters that the billing and ad types expose. Flags
 * such as OpenIAB.payForTests, AdMob.fill and Advertisement.resultForTests are set before a call
 * to choose which branch it takes. Only the analytics test skips StartGame; it reads the URLs
 * queued on IAS_Manager.Instance.
 */
using System.Linq;
using ChartboostSDK;
using EngineHost;
using GoogleMobileAds.Api;
using OnePF;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests : EngineTest
{
    /// <summary>
    /// Host.Step lets one frame pass, so the purchase screen opened by the click exists before
    /// FindObject looks for its PurchaseManager.
    /// </summary>
    static PurchaseManager OpenShop()
    {
        StartGame();
        Host.Find("Coins").GetComponent<UIButtonCS>().OnClickPurchaseCoins();
        Host.Step();
        return Host.FindObject<PurchaseManager>();
    }

    [Fact]
    public void UnpaidPurchasesGiveNothingAndPaidOnesAddTheirProductsAmount()
    {
        PurchaseManager shop = OpenShop();
        Assert.True(OpenIAB.initialized);
        // With payForTests still off, the purchase is never paid, so coins stay at the starting
        // 1000 and nothing is consumed.
        shop.OnIAPPressed(0);
        Assert.Equal(1000, GameInfo.CoinAmount);
        Assert.Empty(OpenIAB.consumed);

        OpenIAB.payForTests = true;
        // Indices 1 and 6 buy the second and seventh products. Together they add 30000 coins,
        // taking 1000 to 31000, plus 100 diamonds, and each product is consumed in press order.
        shop.OnIAPPressed(1);
        shop.OnIAPPressed(6);
        Assert.Equal(31000, GameInfo.CoinAmount);
        Assert.Equal(31000, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(100, PlayerPrefs.GetInt("Diamonds"));
        Assert.Equal(new[] { OpenIABTest.PRODUCT_2_ID, OpenIABTest.PRODUCT_7_ID }, OpenIAB.consumed);

        // BuyCoin adds straight to the saved total with no store call: 31000 + 250 = 31250.
        shop.BuyCoin(250);
        Assert.Equal(31250, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void AdNetworksTheSupportLoggerAndTheKeptManagersStartOnceAndStayAcrossScenes()
    {
        StartGame();
        AdsSettings first = Host.FindObject<AdsSettings>();
        SupportLogging logger = Host.Find("PunSupportLogger").GetComponent<SupportLogging>();
        Assert.NotNull(MyAdmobScript.interstitial);
        // Pointing the Profile button at the first scene reloads that scene, so the checks below
        // show the kept objects are neither duplicated nor replaced.
        Host.Find("Profile").GetComponent<UIButtonCS>().sceneName = Scenes.First;
        Host.Find("Profile").GetComponent<UIButtonCS>().OnClickThisButton();
        Host.Step();
        Assert.Same(first, Host.FindObject<AdsSettings>());
        Assert.Same(logger, Host.Find("PunSupportLogger").GetComponent<SupportLogging>());
        Assert.Single(Host.FindObjects<PUNMenu>());
        Assert.Single(Host.FindObjects<WebManager>());
        Assert.Single(Host.FindObjects<UnityAds>());
        Assert.Single(Host.FindObjects<AudioController>());
        Assert.Single(Host.LoadedScenes);
        Assert.True(first);
    }

    [Fact]
    public void InterstitialsShowFromAdMobWhenLoadedElseChartboostAndAtGameOver()
    {
        StartGame();
        AdsSettings.showInterstitialCombination();
        Assert.Equal(1, AdMob.interstitialsShown);
        Assert.True(MyAdmobScript.interstitial.IsLoaded());

        // Turning fill off and requesting again leaves AdMob with nothing loaded, so the next
        // interstitial goes to Chartboost.
        AdMob.fill = false;
        MyAdmobScript.RequestInterstial();
        AdsSettings.showInterstitialCombination();
        Assert.Equal(1, AdMob.interstitialsShown);
        Assert.Equal(1, Chartboost.interstitialsShown);

        AdMob.fill = true;
        MyAdmobScript.RequestInterstial();
        // Loading the GameOver scene shows an interstitial by itself, which raises the AdMob count
        // to 2.
        Host.LoadScene("GameOver");
        Host.Step();
        Assert.Equal(2, AdMob.interstitialsShown);
    }

    [Fact]
    public void AWatchedRewardedVideoFromEitherNetworkAdds250Coins()
    {
        StartGame();
        UIButtonCS video = Host.Find("Video").GetComponent<UIButtonCS>();
        video.OnClickVideoPlaying();
        Assert.Equal(1, AdMob.videosShown);
        Assert.Equal(1250, GameInfo.CoinAmount);

        // Without an AdMob video, the same button falls back to Chartboost, which pays another
        // 250.
        AdMob.fill = false;
        MyAdmobScript.RequestAdmobRewardBasedVideo();
        video.OnClickVideoPlaying();
        Assert.Equal(1, Chartboost.videosShown);
        Assert.Equal(1500, GameInfo.CoinAmount);
    }

    [Theory]
    [InlineData(ShowResult.Finished, 1250)]
    [InlineData(ShowResult.Skipped, 1000)]
    [InlineData(ShowResult.Failed, 1000)]
    public void UnityAdsRewardOnlyAFinishedVideo(ShowResult result, int coins)
    {
        StartGame();
        Advertisement.resultForTests = result;
        // Both calls show an ad, but only the rewarded one pays, and only when the result is
        // Finished: 1000 + 250 = 1250.
        UnityAds.instance.ShowRewardedAd();
        UnityAds.instance.ShowAd();
        Assert.Equal(coins, GameInfo.CoinAmount);
        Assert.Equal(2, Advertisement.shown);
    }

    [Fact]
    public void TheBannerIsRequestedShownHiddenAndDestroyed()
    {
        StartGame();
        AdsSettings.showBanner();
        Assert.True(MyAdmobScript.bannerView.shown);
        AdsSettings.HideBannerAd();
        Assert.False(MyAdmobScript.bannerView.shown);
        MyAdmobScript.DestroyBanner();
        Assert.True(MyAdmobScript.bannerView.destroyed);
    }

    [Fact]
    public void AnalyticsEventsAndErrorsBuildTheCollectUrl()
    {
        IAS_Analytics analytics = new IAS_Analytics();
        // The null label is sent as an empty el, spaces become plus signs, and the value 5 is sent
        // as ev=5.
        analytics.LogEvent("Menu", "Play Now", null, 5);
        analytics.LogError("no coins & no ads", true);
        string[] urls = IAS_Manager.Instance.requests.ToArray();
        Assert.Equal("http://www.google-analytics.com/collect?v=1&ul=english&t=event&sr=1280x720&an=com.example.ludo"
            + "&tid=YOUR_ANALYTICS_TRACKING_ID&aid=com.example.ludo&cid=host-device-0001&_u=.sB&av=1.0&_v=ma1b3"
            + "&ec=Menu&ea=Play+Now&ev=5&el=&qt=2500&z=185", urls[0]);
        // The second request is an exception hit: the ampersands in the message are escaped as
        // %26, and the fatal flag true becomes exf=1.
        Assert.Contains("&t=exception&", urls[1]);
        Assert.EndsWith("&exd=no+coins+%26+no+ads&exf=1&qt=2500&z=185", urls[1]);
    }
}
