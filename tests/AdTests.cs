using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

public class AdTests {
    /// <summary>From the intro on to a start that is due an ad.</summary>
    const string IntroToThirdStart = Script.ToMenu + Script.ToThirdStart;

    [Fact]
    public void TheCommercialPlaysAReadyAdToItsEndAndRecordsIt() {
        // Offline, the ads are never set up: no ad is ready and the level starts at once.
        Game g = new Game();
        g.Play(IntroToThirdStart);
        Assert.Equal(new[] { "Commercial", "Level" }, g.Scenes().Skip(g.Scenes().LastIndexOf("Commercial")));
        Assert.Equal("2018:1:1:0:0", g.Save()["LA"]);
        // Set up by the test's own call: the ad runs to its end, and its time is recorded.
        g = new Game();
        DateTime before = DateTime.Now;
        g.Play(IntroToThirdStart, "--ads");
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
        string wait = Script.Escape + "#pause 545\n" + Script.ToBrowser + Script.Play + "wait 3\n";
        Game buy = new Game(), back = new Game();
        Task buying = Task.Run(() => buy.Play(IntroToThirdStart + wait
            // Too few coins: the shop, and back to the browser; then 30 + 2 days for 140,000.
            + "tap 0.4 0.5\nwait 3\n" + Script.BuyBiggestPack + Script.ShopBack + Script.Play + "wait 3\n"
            + "tap 0.6 0.5\nwait 3\n" + Script.Escape + Script.ToBrowser + Script.Play + "wait 3\n", "--ads", "--pay"));
        Task leaving = Task.Run(() => back.Play(IntroToThirdStart + wait + "tap 0.9 0.9\nwait 3\n", "--ads"));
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

/// <summary>
/// Commercial.Init sets the ads up only once a test page can be fetched. The proxy setting points
/// the game's web requests at this test, which refuses the first two and answers the third.
/// </summary>
public class AdSetUpTests {
    [Fact]
    public async Task AFailedSetUpIsRetriedOnTheNextPageAfterOneMinuteThenTwo() {
        TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        List<(DateTime at, string request)> requests = new List<(DateTime, string)>();
        Task serving = Task.Run(() => {
            try {
                for (;;) using (TcpClient c = proxy.AcceptTcpClient()) {
                    StreamReader r = new StreamReader(c.GetStream());
                    requests.Add((DateTime.Now, r.ReadLine()));
                    while (r.ReadLine().Length > 0) { }
                    StreamWriter w = new StreamWriter(c.GetStream());
                    w.Write((requests.Count < 3 ? "HTTP/1.1 503 Unavailable" : "HTTP/1.1 200 OK") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    w.Flush();
                }
            } catch (SocketException) { }
        });
        Game g = new Game();
        g.Environment["http_proxy"] = "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port;
        // Every scene's start calls Init: the intro's tries, then a shop visit each 65 seconds;
        // the second of them falls in the two-minute wait, as do the menus started between.
        string visit = "#pause 65\n" + Script.ToShop + Script.ShopBack;
        g.Play(Script.ToMenu + visit + visit + visit + Script.ToThirdStart, "--online");
        proxy.Stop();
        await serving;

        Assert.Equal(new[] { "GET http://www.google.com/ HTTP/1.1", "GET http://www.apple.com/ HTTP/1.1", "GET http://www.cnn.com/ HTTP/1.1" },
            requests.Select(q => q.request));
        Assert.True(requests[1].at - requests[0].at >= TimeSpan.FromMinutes(1));
        Assert.True(requests[2].at - requests[1].at >= TimeSpan.FromMinutes(2));
        // Set up by the game itself, the ads play at the third start's commercial.
        Assert.Equal(new[] { "Commercial", "Level" }, g.Scenes().Skip(g.Scenes().LastIndexOf("Commercial")));
        Assert.NotEqual("2018:1:1:0:0", g.Save()["LA"]);
    }
}
