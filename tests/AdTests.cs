using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

public class AdTests {
    const string Escape = "key Escape\nwait 3\n";
    /// <summary>The tutorial twice, then a start that is due an ad.</summary>
    const string ToThirdStart = Script.ToMenu + Script.FirstLevel + Escape + Script.ToBrowser + Script.Play + Script.SecondSchool
        + Script.LevelIn + Escape + Script.ToBrowser + Script.Play + "wait 3\n";

    [Fact]
    public void TheCommercialPlaysAReadyAdToItsEndAndRecordsIt() {
        // Offline, the ads are never set up: no ad is ready and the level starts at once.
        Game g = new Game();
        g.Play(ToThirdStart);
        Assert.Equal(new[] { "Commercial", "Level" }, g.Scenes().Skip(g.Scenes().LastIndexOf("Commercial")));
        Assert.Equal("2018:1:1:0:0", g.Save()["LA"]);
        // Set up by the test's own call: the ad runs to its end, and its time is recorded.
        g = new Game();
        DateTime before = DateTime.Now;
        g.Play(ToThirdStart, "--ads");
        Assert.Equal(new[] { "Commercial", "Level" }, g.Scenes().Skip(g.Scenes().LastIndexOf("Commercial")));
        int[] shown = g.Save()["LA"].Split(':').Select(int.Parse).ToArray();
        DateTime at = new DateTime(shown[0], shown[1], shown[2], shown[3], shown[4], 0);
        Assert.InRange(at, before.AddMinutes(-1), DateTime.Now);
    }

    /// <summary>
    /// The offer comes when an ad is due and one ad has been shown in the session: after the ad of
    /// the third start, nine minutes of wall-clock time pass before the next start.
    /// </summary>
    [Fact]
    public async Task AfterTheFirstAdOfASessionTheNextDueAdOffersAdFreeDays() {
        string wait = Escape + "#pause 545\n" + Script.ToBrowser + Script.Play + "wait 3\n";
        Game buy = new Game(), back = new Game();
        Task buying = Task.Run(() => buy.Play(ToThirdStart + wait
            // Too few coins: the shop, and back to the browser; then 30 + 2 days for 140,000.
            + "tap 0.4 0.5\nwait 3\n" + Script.BuyBiggestPack + Script.ShopBack + Script.Play + "wait 3\n"
            + "tap 0.6 0.5\nwait 3\n" + Escape + Script.ToBrowser + Script.Play + "wait 3\n", "--ads", "--pay"));
        Task leaving = Task.Run(() => back.Play(ToThirdStart + wait + "tap 0.9 0.9\nwait 3\n", "--ads"));
        await Task.WhenAll(buying, leaving);

        List<string> afterPause = buy.Scenes().Skip(buy.Scenes().LastIndexOf("Commercial") + 3).ToList();
        Assert.Equal(new[] { "Level", "AdPromo", "Shop", "Level", "AdPromo", "Level", "Menu", "Level", "Level" }, afterPause);
        Dictionary<string, string> save = buy.Save();
        DateTime today = DateTime.Now;
        Assert.Equal($"{today.Year}:{today.Month}:{today.Day}:32", save["NA"]);
        Assert.Equal((180000 - 140000).ToString(), save["C"]);

        Assert.Equal(new[] { "Level", "AdPromo", "Commercial", "Level" }, back.Scenes().Skip(back.Scenes().IndexOf("Commercial") + 3));
    }
}
