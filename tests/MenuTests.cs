using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class MenuTests {
    const string LeftArrow = "tap 0.1 0.5\nwait 1.5\n";
    const string RightArrow = "tap 0.9 0.5\nwait 1.5\n";

    /// <summary>The texts printed after the line, one letter a line joined.</summary>
    internal static string Letters(IEnumerable<string> lines) {
        return string.Concat(lines.Where(l => l.Contains("] text ") && l.Length == l.IndexOf("] text ") + 8)
            .Select(l => l[l.Length - 1]));
    }

    /// <summary>A level's name as its globe shows it: each letter drawn with its shadow.</summary>
    internal static string Globe(int level) {
        return string.Concat(State.getLevelInfo(level).name.Select(c => "" + c + c));
    }

    internal static List<string> Sounds(IEnumerable<string> lines) {
        return lines.Where(l => l.Contains("] sound ")).Select(l => l.Substring(l.IndexOf("] sound ") + 8)).ToList();
    }

    [Fact]
    public void RoomsAreBrowsedByDraggingAndByTheArrowsOnceTheRoomHasSettled() {
        Game g = new Game();
        // Drag to the shop; an arrow tapped before the room settles does nothing; arrows to the
        // credits and the settings; the leftmost room has no left arrow; back right by arrow and
        // by dragging.
        g.Play(Script.ToMenu + "drag 0.2 0.5 0.8 0.5 0.3\nwait 0.5\n" + LeftArrow + LeftArrow + LeftArrow + LeftArrow
            + RightArrow + "drag 0.8 0.5 0.2 0.5 0.3\nwait 2\n");
        Assert.Equal(new[] { "swipe_left", "swipe_left", "swipe_left", "swipe_right", "swipe_right" }, Sounds(g.After("scene Menu").Skip(1)));
        Assert.Equal(1, g.Lines.Count(l => l.EndsWith("scene Menu")));
    }

    [Fact]
    public void SettingsToggleSoundAndMusicAndHoldAfterARestart() {
        Game g = new Game();
        g.Play(Script.ToMenu + Script.ToSettings + "tap 0.3 0.5\nwait 0.5\ntap 0.7 0.5\nwait 0.5\n");
        // The sound goes off first, so neither tap's click is heard.
        Assert.Equal(new[] { "DownMenu", "swipe_left", "swipe_left", "swipe_left" }, Sounds(g.After("scene Menu")));
        Assert.Equal("0", g.Save()["SN"]);
        Assert.Equal("0", g.Save()["MU"]);
        g.Play(Script.ToMenu + Script.ToSettings);
        Assert.Empty(Sounds(g.Lines));
        g.Play(Script.ToMenu + Script.ToSettings + "tap 0.3 0.5\nwait 0.5\ntap 0.7 0.5\nwait 0.5\n");
        Assert.Equal(new[] { "select", "DownMenu", "select" }, Sounds(g.After("scene Menu")));
        Assert.Equal("1", g.Save()["SN"]);
        Assert.Equal("1", g.Save()["MU"]);
    }

    [Fact]
    public void TheTutorialIsToggledOnceItHasBeenSeen() {
        Game g = new Game();
        g.Play(Script.ToMenu + Script.ToSettings + "tap 0.5 0.5\nwait 0.5\n");
        Assert.Equal("0", g.Save()["SC"]);
        g.Play(Script.ToMenu + Script.FirstLevel + Script.Escape + Script.ToSettings + "tap 0.5 0.5\nwait 0.5\n");
        Assert.Equal("2", g.Save()["SC"]);
        g.Play(Script.ToMenu + Script.ToSettings + "tap 0.5 0.5\nwait 0.5\n");
        Assert.Equal("1", g.Save()["SC"]);
    }

    [Fact]
    public void TheCreditsAreShown() {
        Game g = new Game();
        g.Play(Script.ToMenu + "wait 20\n");
        Assert.Contains("Idea & Design: Alex Sample", Letters(g.After("scene Menu")));
    }

    [Fact]
    public void TheNewLevelsSignShowsWhenMoreLevelsAreReleasedThanAtTheLastStart() {
        Game g = new Game();
        g.Play(Script.ToMenu);
        Assert.DoesNotContain(g.Lines, l => l.Contains("Released"));
        Assert.Equal("25", g.Save()["LR"]);
        File.WriteAllText(System.IO.Path.Combine(g.Data, "state"), StateCipher.Encode("Down;C:0;LR:23") + "\n");
        g.Play(Script.ToMenu);
        Assert.Contains(g.Lines, l => l.EndsWith("] text New levels\\nReleased"));
        g.Play(Script.ToMenu);
        Assert.DoesNotContain(g.Lines, l => l.Contains("Released"));
    }

    [Fact]
    public void TheBrowserShowsOneLevelAtATimeAsALiveDemo() {
        Game g = new Game();
        // In: the first level; on by arrow and by dragging; back by dragging; Escape.
        g.Play(Script.ToMenu + Script.ToBrowser + Script.NextLevel + "drag 0.8 0.5 0.2 0.5 0.3\nwait 2\n"
            + "drag 0.2 0.5 0.8 0.5 0.3\nwait 2\n" + Script.Escape);
        List<string> loads = g.Lines.Where(l => l.EndsWith("scene Level") || l.EndsWith("scene Menu")).Select(l => l.Substring(l.IndexOf(' ') + 1)).ToList();
        Assert.Equal(new[] { "scene Menu", "scene Level", "scene Level", "scene Level", "scene Level", "scene Menu" }, loads);
        string[] shown = string.Join("\n", g.Lines).Split("] scene Level").Skip(1).Select(s => Letters(s.Split('\n'))).ToArray();
        Assert.StartsWith(Globe(0), shown[0]);
        Assert.StartsWith(Globe(17), shown[1]);
        Assert.StartsWith(Globe(4), shown[2]);
        Assert.StartsWith(Globe(17), shown[3]);
        // Back past the first level: the menu again.
        g.Play(Script.ToMenu + Script.ToBrowser + "drag 0.2 0.5 0.8 0.5 0.3\nwait 3\n");
        Assert.EndsWith("scene Menu", g.Lines.Last(l => l.Contains("] scene ")));
        // A tap that ends in the frame the camera settles on the next room: that room's level is loaded.
        g.Play(Script.ToMenu + Script.ToBrowser + "tap 0.9 0.5\nwait 0.36\ntap 0.2 0.8\nwait 2\n");
        Assert.Equal(new[] { "Intro", "Menu", "Level", "Level" }, g.Scenes());
        Assert.StartsWith(Globe(17), Letters(g.Lines.Skip(g.Lines.FindLastIndex(l => l.EndsWith("scene Level")))));
    }
}

public class BrowserTapTests {
    const string ToFourth = Script.ToBrowser + Script.NextLevel + Script.NextLevel + Script.NextLevel;

    [Fact]
    public void ALockedLevelYouCannotAffordSendsYouToTheShopAndBack() {
        Game g = new Game();
        g.Play(Script.ToMenu + ToFourth + "tap 0.5 0.5\nwait 3\n" + Script.ShopBack);
        Assert.Equal(new[] { "Intro", "Menu", "Level", "Level", "Level", "Level", "Shop", "Level" }, g.Scenes());
        Assert.StartsWith(MenuTests.Globe(5), MenuTests.Letters(g.After("scene Shop").SkipWhile(l => !l.EndsWith("scene Level"))));
    }

    [Fact]
    public void ALockedLevelYouCanAffordIsUnlockedInTheConfirmDialog() {
        Game g = new Game();
        // The right half cancels, the left half unlocks; then the level starts.
        g.Play(Script.ToMenu + Script.BuyCoins(1) + ToFourth + "tap 0.5 0.5\nwait 1\ntap 0.6 0.5\nwait 1.5\n"
            + Script.Unlock + Script.Play + "wait 2\n", "--pay");
        List<string> browser = g.After("scene Menu").SkipWhile(l => !l.EndsWith("scene Menu")).ToList();
        Assert.Equal(new[] { "ask", "cancel", "ask", "powerup", "select" }, MenuTests.Sounds(browser).Where(s => !s.Contains("swipe")).Take(5));
        Assert.Equal("School", g.Scenes().Last());
        Dictionary<string, string> save = g.Save();
        Assert.Equal("5", save["U"]);
        Assert.Equal((180000 - 40000).ToString(), save["C"]);
    }

    [Fact]
    public void AnUnlockedLevelStartsTheTutorialTwiceThenTheAdOrTheLevel() {
        Game g = new Game();
        // With an ad ready: after it no ad is due for a while, so the next start is the level's.
        g.Play(Script.ToMenu + Script.ToThirdStart + Script.Escape + Script.ToBrowser + Script.Play + "wait 3\n", "--ads");
        List<string> started = g.Scenes().Where(s => s != "Level" && s != "Menu").ToList();
        Assert.Equal(new[] { "Intro", "School", "School", "Commercial" }, started);
        Assert.Equal(new[] { "Commercial", "Level", "Menu", "Level", "Level" }, g.Scenes().SkipWhile(s => s != "Commercial"));
    }
}
