using System.Collections.Generic;
using System.Linq;
using Xunit;

public class LevelTests {
    /// <summary>Level indices in the order the browser lists them on a first start.</summary>
    static readonly int[] releaseOrder = { 0, 17, 4, 5, 1, 10, 15, 3, 8, 2, 6, 19, 11, 18, 16, 7, 13, 14, 24, 9, 22, 12, 21, 23, 20 };

    [Fact]
    public void EveryLevelPlaysARunFromItsStartToTheEndScene() {
        // Coins bought for the locked levels; each level played in the browser's order, holding a
        // touch so that the hero backs into the boss, then declining the continue offer.
        string script = Script.ToMenu + Script.BuyCoins(9);
        for (int k = 0; k < releaseOrder.Length; k++) {
            script += Script.ToBrowser + string.Concat(Enumerable.Repeat(Script.NextLevel, k));
            if (State.getLevelInfo(releaseOrder[k]).price > 0) script += Script.Unlock;
            script += Script.Play + (k == 0 ? Script.FirstSchool : k == 1 ? Script.SecondSchool : "");
            script += Script.LevelIn + "hold 0.6 0.4 140\nwait 25\n";
        }
        Game g = new Game();
        g.Play(script, "--pay");
        List<string> runs = g.Lines.Where(l => l.EndsWith("] scene End")).ToList();
        Assert.Equal(25, runs.Count);
        Dictionary<string, string> save = g.Save();
        Assert.Equal(Enumerable.Range(0, 25), save["L"].Split(':').Select(int.Parse).OrderBy(i => i));
        Assert.Equal(22, save["U"].Split(':').Length);
        // Each run: the hero was hit, and the run's best is recorded.
        string[] segments = string.Join("\n", g.Lines).Split("] scene End");
        Assert.All(segments.Take(25), s => Assert.Contains("sound hero_impact", s.Substring(s.LastIndexOf("] scene Level"))));
        Assert.Equal(25, save["H"].Split(':').Length / 2);
    }
}
