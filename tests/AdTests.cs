/*
 * Xunit tests that drive the ad code through a TestHost started on the Splash scene, advance it
 * with script commands such as "wait 0.2", and check both the reward callbacks and the text
 * collected in t.Output. Ad network behaviour is steered by static switches
 * (RewardVideoAd.closedBeforeEnd, AdNative.loadError, Advertisement.showResult), which each test
 * sets around a call and then puts back, so later tests see the defaults again. One test reads the
 * private advertisementsOrder field by reflection to check how Init orders the networks.
 */
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests
{
    /// <summary>
    /// The three ids differ, so ConfigMapsIdsAndPlacements can check each placement's round trip;
    /// "next" is also the id expected for the unknown placement.
    /// </summary>
    static AdvertisementConfig Net(string type)
    {
        return new AdvertisementConfig { type = type, gameId = "game", skipLevel = "skip", nextLevel = "next", refreshSubject = "refresh" };
    }

    /// <summary>The Splash scene once ADManager has given up on its config address.</summary>
    static TestHost Splash()
    {
        var t = new TestHost("Splash");
        t.Run("wait 0.2");
        return t;
    }

    [Fact]
    public void WithNoNetworkTheDefaultConfigTurnsAdsOn()
    {
        using var t = Splash();
        Assert.Contains("Error: ADManager.FecthConfig Error:", t.Output);
        Assert.Contains("Reach max retry count 2", t.Output);
        Assert.True(ADManager.NeedShowAD);
    }

    [Fact]
    public void AShownAdCallsBackAndIsLogged()
    {
        using var t = Splash();
        bool? watched = null;
        ADManager.singleton.ShowAD(AdvertisementVideoType.nextLevel, ok => watched = ok, ADManager.singleton);
        t.Run("wait 0.2");
        Assert.True(watched);
        Assert.Contains("ADManager._LogAD: nextLevel - show", t.Output);
        Assert.Contains("ADManager._LogAD: nextLevel - complete", t.Output);
        Assert.Contains("Error: ADManager._LogAD Error:", t.Output);
        Assert.Contains("_LogAD Reach max retry count 3", t.Output);
    }

    [Fact]
    public void AnAdClosedBeforeItsEndOrNotLoadedGivesNoReward()
    {
        using var t = Splash();
        bool? watched = null;
        ByteDance.Union.RewardVideoAd.closedBeforeEnd = true;
        ADManager.singleton.ShowAD(AdvertisementVideoType.skipLevel, ok => watched = ok, ADManager.singleton);
        ByteDance.Union.RewardVideoAd.closedBeforeEnd = false;
        // Asserted before any Run, so the callback must already have fired inside ShowAD.
        Assert.False(watched);
        watched = null;
        ByteDance.Union.AdNative.loadError = "no ad";
        ADManager.singleton.ShowAD(AdvertisementVideoType.refreshSubject, ok => watched = ok, ADManager.singleton);
        ByteDance.Union.AdNative.loadError = null;
        Assert.False(watched);
        Assert.False(ADManager.singleton.NeedPlay);
        t.Run("wait 0.1");
        Assert.Contains("ADManager._LogAD: skipLevel - interrupt", t.Output);
    }

    [Fact]
    public void TheUnityNetworkReportsFinishedSkippedAndFailedAds()
    {
        using var t = Splash();
        ADManager.singleton.Init(new AdvertisementConfigs { advertisements = new[] { Net("unity") } });
        foreach (var (result, said) in new[] { (ShowResult.Finished, "skipLevel - complete"), (ShowResult.Skipped, "skipLevel - interrupt"), (ShowResult.Failed, "Warning: The ad did not finish") })
        {
            Advertisement.showResult = result;
            // Only output written after this point is searched, so a line from an earlier pass
            // cannot satisfy a later one.
            int from = t.Output.Length;
            bool? watched = null;
            ADManager.singleton.ShowAD(AdvertisementVideoType.skipLevel, ok => watched = ok, ADManager.singleton);
            t.Run("wait 0.1");
            // Comparing against a bool? also fails when the callback never ran and watched stayed
            // null.
            Assert.Equal(result == ShowResult.Finished, watched);
            Assert.Contains("ADPlayerUnity.OnUnityAdsDidStart: skip", t.Output.Substring(from));
            Assert.Contains(said, t.Output.Substring(from));
        }
        Advertisement.showResult = ShowResult.Finished;
    }

    [Fact]
    public void InitOrdersTheNetworks()
    {
        using var t = Splash();
        int[] Order(int[] order, params string[] types)
        {
            ADManager.singleton.Init(new AdvertisementConfigs { order = order, advertisements = types.Select(Net).ToArray() });
            return (int[])typeof(ADManager).GetField("advertisementsOrder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ADManager.singleton);
        }
        Assert.Equal(new[] { 0, 1 }, Order(null, "union", "union"));
        // With two networks and order {1, 2, -1}, the test expects entry 1 to be kept and the
        // out-of-range 2 and -1 to come back as 0.
        Assert.Equal(new[] { 1, 0, 0 }, Order(new[] { 1, 2, -1 }, "union", "union"));
        // The unknown type "other" is dropped, leaving only index 0, and an error line naming it
        // is expected.
        Assert.Equal(new[] { 0 }, Order(new[] { 1, 0 }, "union", "other"));
        Assert.Contains("Error AdvertisementType: other", t.Output);
        // With only an unknown network configured, ads are expected to be switched off.
        Order(null, "other");
        Assert.False(ADManager.NeedShowAD);
    }

    [Fact]
    public void ConfigMapsIdsAndPlacements()
    {
        var config = Net("union");
        foreach (var type in new[] { AdvertisementVideoType.skipLevel, AdvertisementVideoType.nextLevel, AdvertisementVideoType.refreshSubject })
        {
            Assert.Equal(type, config.GetADType(config.GetADId(type)));
        }
        Assert.Equal("next", config.GetADId(AdvertisementVideoType.unknown));
        Assert.Equal(AdvertisementVideoType.unknown, config.GetADType("other"));
    }
}
