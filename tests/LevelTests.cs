/*
 * Tests the game in two ways. Most of them build a script of steps from Script's pieces plus
 * "wait" and "hold x y t" lines and pass it, with flags, to Game.Play. They then check the logged
 * lines, the saved key/value pairs and, with "--probe", the Probe values. SpaceRun plays one long
 * run that all SpaceRunTests share. RuleTests instead call the game's classes directly and share
 * static State and the one placeholder main camera that NewOverlay creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class LevelTests {
    /// <summary>Level indices in the order the browser lists them on a first start.</summary>
    static readonly int[] releaseOrder = { 0, 17, 4, 5, 1, 10, 15, 3, 8, 2, 6, 19, 11, 18, 16, 7, 13, 14, 24, 9, 22, 12, 21, 23, 20 };

    [Fact]
    public void EveryLevelPlaysARunFromItsStartToTheEndScene() {
        // Coins bought for the locked levels; each level played in the browser's order: the hero
        // runs, then a touch is held so that he backs into the boss, then the continue offer is
        // declined.
        string script = Script.ToMenu + Script.BuyCoins(9);
        for (int k = 0; k < releaseOrder.Length; k++) {
            // The browser is reopened for every level and NextLevel is repeated k times to reach
            // entry k of releaseOrder; for example, k = 3 steps three times to level 5.
            script += Script.ToBrowser + string.Concat(Enumerable.Repeat(Script.NextLevel, k));
            // Unlock is added only for levels whose price from State.getLevelInfo is above zero,
            // so free levels take no unlock step.
            if (State.getLevelInfo(releaseOrder[k]).price > 0) script += Script.Unlock;
            script += Script.Play + (k == 0 ? Script.FirstSchool : k == 1 ? Script.SecondSchool : "");
            script += Script.LevelIn + "wait 15\nhold 0.6 0.4 130\nwait 25\n";
        }
        Game g = new Game();
        g.Play(script, "--pay");
        // Each run that reaches its end logs one line ending in "] scene End", so 25 such lines
        // mean every level was finished.
        List<string> runs = g.Lines.Where(l => l.EndsWith("] scene End")).ToList();
        Assert.Equal(25, runs.Count);
        Dictionary<string, string> save = g.Save();
        // Sorted, the colon-separated L entry must be exactly 0 to 24, so every level index is
        // recorded once and none twice.
        Assert.Equal(Enumerable.Range(0, 25), save["L"].Split(':').Select(int.Parse).OrderBy(i => i));
        Assert.Equal(22, save["U"].Split(':').Length);
        // In each run the hero fell through holes, collected stars and was hit; its best is recorded.
        string[] segments = string.Join("\n", g.Lines).Split("] scene End");
        foreach (string sound in new[] { "sound hero_hole", "sound star", "sound hero_impact" }) {
            // Sounds are searched only after the segment's last Level scene line, so menu and
            // school sounds don't count; a segment with no such line makes Substring throw and the
            // test fail.
            Assert.All(segments.Take(25), s => Assert.Contains(sound, s.Substring(s.LastIndexOf("] scene Level"))));
        }
        // H holds two values per level, and the other tests read the second value of a pair as the
        // best, so 50 values mean 25 recorded levels.
        Assert.Equal(25, save["H"].Split(':').Length / 2);
    }
}

public class RunTests {
    /// <summary>
    /// Every script starts from the menu, and "--probe" is always appended so that Probe can be
    /// read afterwards.
    /// </summary>
    static Game Run(string script, params string[] flags) {
        Game g = new Game();
        g.Play(Script.ToMenu + script, flags.Append("--probe").ToArray());
        return g;
    }

    [Fact]
    public void HoldingATouchMakesTheHeroBackUpOnlyWhileHeIsAheadOfTheBoss() {
        Dictionary<string, double> running = Run(Script.FirstLevel + "wait 10\n").Probe();
        Dictionary<string, double> backing = Run(Script.FirstLevel + "wait 7\nhold 0.6 0.4 3\n").Probe();
        Assert.True(backing["hero"] < running["hero"]);
        // Held on, he backs until the boss is at his tile, and is run over until no life is left.
        Game held = Run(Script.FirstLevel + "wait 7\nhold 0.6 0.4 20\n");
        Dictionary<string, double> caught = held.Probe();
        Assert.Equal(0, caught["lives"]);
        Assert.True(caught["hero"] >= caught["boss"]);
        // Six impacts match the six lives an Overlay starts with, as
        // LivesStartAtSixAndTheLastOneLostDueTheEndSnapshot checks.
        Assert.Equal(6, held.Lines.Count(l => l.EndsWith("sound hero_impact")));
    }

    [Fact]
    public void OnDeathWithCoinsTheRunPausesAndOffersToContinueAtARisingPrice() {
        string bought = Script.BuyCoins(1) + Script.FirstLevel;
        // Held at the dialog's left half: the release after the death continues.
        Game once = Run(bought + "hold 0.4 0.4 60\nwait 1\n", "--pay");
        Dictionary<string, double> probe = once.Probe();
        Assert.Equal(3, probe["lives"]);
        Assert.Equal(0, probe["suspended"]);
        // The expected coins take 180000 after BuyCoins(1), less 300 for the single continue.
        Assert.Equal((180000 - 300).ToString(), once.Save()["C"]);
        // Five continues (300, 500, 700, 900, 900), then the right half ends the run.
        Game g = Run(bought + "wait 30\n" + string.Concat(Enumerable.Repeat("hold 0.4 0.4 30\n", 5)) + "hold 0.6 0.4 30\nwait 10\n", "--pay");
        // One ask sound is logged per offer: the five that were accepted and the sixth, which was
        // declined.
        Assert.Equal(6, g.Between("scene Level", "scene End").Count(l => l.EndsWith("sound ask")));
        Assert.Single(g.Between("scene Level", "scene End"), l => l.EndsWith("sound cancel"));
        Dictionary<string, string> save = g.Save();
        // 300 + 500 + 700 + 900 + 900 = 3300 is spent on continues, and the run's best from H
        // comes back as coins, as on a first run in the next test.
        Assert.Equal(180000 - 3300 + int.Parse(save["H"].Split(':')[1]), int.Parse(save["C"]));
    }

    [Fact]
    public void TheEndOfARunRecordsItAndANewBestShowsTheAchievement() {
        // A first run: the End scene saves stars and holes as coins at once, then the new best
        // shows the level's name with fireworks before the menu.
        string run = Script.ToMenu + Script.FirstLevel + "wait 7\nhold 0.6 0.4 20\n";
        Game g = new Game();
        // The short wait stops the game soon after the run ends; the second game below waits long
        // enough to pass through the Achievement scene to the Menu.
        g.Play(run + "wait 2\n");
        // At gives a line's position in the log and gives -1 when the line is absent, as the
        // Escape test relies on.
        Assert.True(g.At("scene End") > g.At("scene School"));
        Dictionary<string, string> save = g.Save();
        int best = int.Parse(save["H"].Split(':')[1]);
        Assert.True(best > 0);
        // The game starts with no coins, so after one run the coins equal exactly the best that
        // was recorded.
        Assert.Equal(best.ToString(), save["C"]);
        g = new Game();
        g.Play(run + "wait 20\n");
        List<string> achievement = g.Between("scene Achievement", "scene Menu");
        // The first word of the line is cut off so that only the text line itself is compared.
        Assert.Equal("text Brooklyn Hotel", achievement[0].Substring(achievement[0].IndexOf(' ') + 1));
        Assert.Contains(achievement, l => l.Contains("sound rocket"));
    }

    [Fact]
    public void EscapeDuringARunReturnsToTheMenuAndRecordsNothing() {
        Game g = Run(Script.FirstLevel + "wait 10\n" + Script.Escape);
        Assert.Equal(-1, g.At("scene End"));
        Assert.Contains(g.After("sound cancel"), l => l.EndsWith("scene Menu"));
        Dictionary<string, string> save = g.Save();
        // Escape leaves the saved coins at "0" and writes no H entry, so the aborted run counts
        // for nothing.
        Assert.Equal("0", save["C"]);
        Assert.False(save.ContainsKey("H"));
    }
}

/// <summary>A long run of the space level, which the hero survives: bought, unlocked and played for 300 s.</summary>
public class SpaceRun {
    /// <summary>
    /// xUnit creates one SpaceRun for all of SpaceRunTests, so the 300 s run plays only once and
    /// its log is shared.
    /// </summary>
    public readonly Game Game = new Game();

    public SpaceRun() {
        // Four NextLevel steps reach the browser's fifth level, which needs Unlock and the coins
        // bought before it.
        Game.Play(Script.ToMenu + Script.BuyCoins(1) + Script.ToBrowser + string.Concat(Enumerable.Repeat(Script.NextLevel, 4))
            + Script.Unlock + Script.Play + Script.FirstSchool + Script.LevelIn + "wait 300\n", "--pay", "--probe");
    }
}

public class SpaceRunTests : IClassFixture<SpaceRun> {
    readonly Game g;
    readonly List<string> run;

    public SpaceRunTests(SpaceRun space) {
        g = space.Game;
        // The run starts at the first Level scene line after the School scene, so school sounds
        // are left out.
        run = g.After("scene School").SkipWhile(l => !l.EndsWith("scene Level")).ToList();
    }

    /// <summary>
    /// Lines are matched as a suffix after "] ", so "sound star" doesn't also count "sound star3".
    /// </summary>
    int Count(string line) { return run.Count(l => l.EndsWith("] " + line)); }

    [Fact]
    public void PickUpsTakeEffect() {
        Dictionary<string, double> probe = g.Probe();
        // A star3 counts 3 stars, so the probed stars can exceed the count of plain star sounds.
        Assert.True(Count("sound star") > 0 && probe["stars"] >= Count("sound star"));
        // Only a medipack adds lives: the hero was never hit.
        Assert.Equal(0, Count("sound hero_impact"));
        // 9 lives mean 6 at the start plus 3 from pickups, since no impact took any away.
        Assert.Equal(9, probe["lives"]);
        Assert.Equal(1, Count("sound shield"));
        // The x3 sweep triples the stars ahead, which then count 3 each.
        int x3 = run.FindIndex(l => l.EndsWith("sound tripple"));
        // hero_run sounds are logged between the other sounds, so they are skipped to find the
        // sound just before the tripple one; if none is left, Last throws.
        Assert.EndsWith("sound powerup", run.Take(x3).Last(l => !l.Contains("sound hero_run")));
        Assert.True(Count("sound star3") > 0);
        // A gift box's challenge: its clock ticks, each objective met is cheered, a lapsed one fails.
        Assert.True(Count("sound tick") > 0 && Count("sound achieve") > 0 && Count("sound failure") > 0);
    }

    [Fact]
    public void TheFixedStepShrinksWithTheLevelsAgeAndTheWorldIsRelocatedEveryTwentyFloors() {
        Dictionary<string, double> p = g.Probe();
        // Updated every 64 steps: 0.02 / (1 + 1.5 * age / 480) for the age at the last update.
        Assert.InRange(p["step"], 0.02 / (1 + 1.5 * p["age"] / 480), 0.02 / (1 + 1.5 * (p["age"] - 1) / 480));
        Assert.True(p["relocated"] >= 20 && p["relocated"] % 20 == 0);
        // The floor of the next tile, less the floors relocated, must lie within 21, so the world
        // ahead stays within 21 floors of the last relocation.
        Assert.InRange(p["nextTile"] / p["tilesPerFloor"] - p["relocated"], 0, 21);
        // After each relocation, the hero's height stays between 21 floors down and zero.
        Assert.InRange(p["heroY"], -21 * p["floorHeight"], 0);
    }
}

/// <summary>Rules run in this process, on the game's own classes.</summary>
public class RuleTests {
    static Overlay NewOverlay() {
        State.demo = false;
        // The camera is created only once, so later tests reuse it together with everything
        // earlier overlays attached to it.
        if (Camera.main == null) EngineLoop.Placeholder("Main Camera").AddComponent<Camera>();
        Sound.None(Sound.Fx.Glass);
        return new Overlay();
    }

    [Fact]
    public void HoleStreaksScoreOnAOneTwoFiveScale() {
        Overlay o = NewOverlay();
        // One-two-five scale by streak: streak 3 adds 5, streak 6 adds 50, and streak 0 adds
        // nothing.
        int[] scores = { 0, 1, 2, 5, 10, 20, 50 };
        for (int streak = 0; streak < scores.Length; streak++) {
            int before = o.starCount;
            o.FallThroughHole(Vector3.zero, streak);
            Assert.Equal(scores[streak], o.starCount - before);
        }
        // totalHoles counts every fall, including the streak 0 fall that scored nothing.
        Assert.Equal(scores.Length, o.totalHoles);
    }

    [Fact]
    public void TheScoreStarSitsAtTheOverlaysCornerWhereverTheCameraIs() {
        NewOverlay();
        Camera.main.transform.position = new Vector3(0f, 5f, 0f);
        new Overlay();
        Transform star = null;
        // Earlier overlays left stars on the shared camera; the loop keeps the last one in child
        // order, which is the one the newest Overlay added.
        foreach (Transform t in Camera.main.transform) if (t.name == "StarPrefab(Clone)") star = t;
        // The x offset assumes a 1920 by 1080 screen: 0.165 * 1920 / 1080 is about 0.2933.
        Assert.Equal(new Vector3(0.165f * 1920 / 1080, 0.16f, 0.3f), star.localPosition);
    }

    [Fact]
    public void TheChallengeClockShowsAMiddleZero() {
        NewOverlay();
        Challenge c = new GameObject().AddComponent<Challenge>();
        c.Setup(105);
        c.Start();
        Transform screen = null;
        // The last clock in child order is the one this test added; its first child holds the
        // digits.
        foreach (Transform t in Camera.main.transform) if (t.name == "ClockPrefab(Clone)") screen = t.GetChild(0);
        List<string> digits = new List<string>();
        List<float> offsets = new List<float>();
        foreach (Transform d in screen) { digits.Add(d.name); offsets.Add(d.localPosition.x); }
        Assert.Equal(new[] { "Letter1Prefab(Clone)", "Letter0Prefab(Clone)", "Letter5Prefab(Clone)" }, digits);
        // 105 is shown left to right as 1, 0, 5, placed 0.5 apart, with the zero in the middle.
        Assert.Equal(new[] { 0.5f, 0f, -0.5f }, offsets);
    }

    [Fact]
    public void TheMenusReflectionFillsTheScreensWidth() {
        NewOverlay();
        ReflectionCamera r = new GameObject().AddComponent<ReflectionCamera>();
        // Start is not public, so it is called through reflection.
        typeof(ReflectionCamera).GetMethod("Start", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(r, null);
        GameObject quad = System.Array.Find(Object.FindObjectsOfType<GameObject>(), o => o.name == "ReflectionQuad(Clone)");
        // The quad must be twice the aspect ratio wide: 2 * 1920 / 1080 is about 3.5556, checked
        // to four decimals.
        Assert.Equal(2f * 1920 / 1080, quad.transform.localScale.x, 4);
    }

    [Fact]
    public void LivesStartAtSixAndTheLastOneLostDueTheEndSnapshot() {
        Overlay o = NewOverlay();
        Assert.Equal(6, o.lives());
        o.AddLives(3);
        Assert.Equal(9, o.lives());
        Level level = new GameObject().AddComponent<Level1>();
        // 9 - 8 leaves one life, and no snapshot is due yet; losing that last life sets
        // snapshotDue to 3.
        o.AddLives(-8);
        Assert.Equal(0, level.snapshotDue);
        o.AddLives(-1);
        Assert.Equal(3, level.snapshotDue);
        o.AddLives(-5);
        // Taking 5 from zero lives still reports 0, so the count does not go below zero.
        Assert.Equal(0, o.lives());
        State.demo = true;
        o.AddLives(2);
        // In demo mode, adding 2 to no lives reports 1; once demo is cleared, 0 is reported again.
        Assert.Equal(1, o.lives());
        State.demo = false;
        Assert.Equal(0, o.lives());
    }

    [Fact]
    public void APurchaseThatNoOneWaitsForStaysPending() {
        Store store = Store.GetInstance();
        // With no purchase under way, the store leaves the purchase pending and buying stays
        // false.
        Assert.Equal(UnityEngine.Purchasing.PurchaseProcessingResult.Pending, store.ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs()));
        Assert.False(store.buying);
    }

    static void Bought(System.DateTime day, int days) {
        State.NoAdsBoughtYear = day.Year;
        State.NoAdsBoughtMonth = day.Month;
        State.NoAdsBoughtDay = day.Day;
        State.NoAdsDaysLeft = days;
    }

    static void LastAd(System.DateTime at) {
        State.LastAdYear = at.Year;
        State.LastAdMonth = at.Month;
        State.LastAdDay = at.Day;
        State.LastAdHour = at.Hour;
        State.LastAdMinute = at.Minute;
    }

    /// <summary>
    /// shouldShowAd can rewrite the purchase date, which is why the tests read it back through this
    /// method.
    /// </summary>
    static System.DateTime BoughtOn() {
        return new System.DateTime(State.NoAdsBoughtYear, State.NoAdsBoughtMonth, State.NoAdsBoughtDay);
    }

    [Fact]
    public void AdFreeDaysCountDownByCalendarDayAndAClockSetBackRestartsTheCount() {
        System.DateTime today = System.DateTime.Now.Date;
        // The last ad lies far in the past, so any ad that is not shown is held back only by
        // ad-free days.
        LastAd(new System.DateTime(2018, 1, 1));
        Bought(today, 3);
        Assert.False(State.shouldShowAd());
        Assert.Equal(3, State.NoAdsDaysLeft);
        // Two days later one is left, counted from today.
        Bought(today.AddDays(-2), 3);
        Assert.False(State.shouldShowAd());
        Assert.Equal(1, State.NoAdsDaysLeft);
        Assert.Equal(today, BoughtOn());
        // Past the last day none is left, and the ad is due again.
        Bought(today.AddDays(-5), 3);
        Assert.True(State.shouldShowAd());
        Assert.Equal(0, State.NoAdsDaysLeft);
        // A clock one day behind the purchase is tolerated; further back, the count restarts today.
        Bought(today.AddDays(1), 3);
        Assert.False(State.shouldShowAd());
        Assert.Equal(today.AddDays(1), BoughtOn());
        // Three days ahead is beyond that tolerance, so the full 3 days start again from today.
        Bought(today.AddDays(3), 3);
        Assert.False(State.shouldShowAd());
        Assert.Equal(3, State.NoAdsDaysLeft);
        Assert.Equal(today, BoughtOn());
    }

    [Fact]
    public void AdFreeDaysAreBoughtWithCoinsAndExtendARunningPeriod() {
        System.DateTime today = System.DateTime.Now.Date;
        // The period bought 40 days ago has no days left, so the next purchase starts a new one.
        Bought(today.AddDays(-40), 0);
        State.coins = 30000;
        // 30000 coins are fewer than the price of 40000, so the purchase fails and changes
        // nothing.
        Assert.False(State.buyNoAds(9, 40000));
        Assert.Equal(30000, State.coins);
        Assert.Equal(0, State.NoAdsDaysLeft);
        State.coins = 200000;
        Assert.True(State.buyNoAds(9, 40000));
        Assert.Equal(160000, State.coins);
        Assert.Equal(9, State.NoAdsDaysLeft);
        Assert.Equal(today, BoughtOn());
        // Buying during a running period adds to it: 9 + 32 = 41 days, and 160000 - 140000 = 20000
        // coins are left.
        Assert.True(State.buyNoAds(32, 140000));
        Assert.Equal(20000, State.coins);
        Assert.Equal(41, State.NoAdsDaysLeft);
    }

    [Fact]
    public void AnAdIsDueWhenMoreThanEightMinutesHavePassedOrTheClockWentBack() {
        State.NoAdsDaysLeft = 0;
        System.DateTime now = System.DateTime.Now;
        LastAd(now.AddMinutes(-5));
        Assert.False(State.shouldShowAd());
        LastAd(now.AddMinutes(-10));
        Assert.True(State.shouldShowAd());
        // A last ad in the future means the clock went back, and an ad is due at once.
        LastAd(now.AddDays(2));
        Assert.True(State.shouldShowAd());
    }
}
