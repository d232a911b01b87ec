using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SchoolTests {
    [Fact]
    public void TheLessonLoopsUntilItsTickIsTappedAndIsRecorded() {
        Game g = new Game();
        // First showing: taps elsewhere, before and after the tick, do nothing; two loops of the
        // lesson, then the tick. Second showing: the tick comes early. Third: no lesson. Then the
        // settings turn it back on.
        g.Play(Script.ToMenu + Script.ToBrowser + Script.Play + "wait 10\ntap 0.5 0.5\nwait 1\ntap 0.9 0.5\nwait 33\n"
            + "tap 0.5 0.1\nwait 1\ntap 0.9 0.3\nwait 1\ntap 0.9 0.1\n" + Script.LevelIn + Script.Escape
            + Script.ToBrowser + Script.Play + "wait 8\ntap 0.9 0.1\n" + Script.LevelIn + Script.Escape
            + Script.ToBrowser + Script.Play + Script.LevelIn + Script.Escape + Script.ToSettings + "tap 0.5 0.5\nwait 1\n"
            + "tap 0.9 0.5\nwait 1.5\ntap 0.9 0.5\nwait 1.5\ntap 0.9 0.5\nwait 1.5\n" + Script.ToBrowser + Script.Play + "wait 8\ntap 0.9 0.1\n" + Script.LevelIn);
        string[] scenes = g.Scenes().Where(s => s != "Level" && s != "Menu").ToArray();
        Assert.Equal(new[] { "Intro", "School", "School", "Commercial", "School" }, scenes);
        string[] lessons = string.Join("\n", g.Lines).Split("] scene School").Skip(1).Select(s => s.Split("] scene ")[0]).ToArray();
        List<string> first = lessons[0].Split('\n').ToList();
        double start = g.At("scene School");
        double tick = Game.Time(first.First(l => l.EndsWith("sound powerup")));
        Assert.InRange(tick - start, 19, 21);
        Assert.Equal(8, first.Count(l => l.EndsWith("sound star")));
        Assert.Single(first, l => l.EndsWith("sound powerup"));
        // Only the last tap, on the tick, went on to the level.
        Assert.InRange(Game.Time(first.Single(l => l.EndsWith("sound select"))) - start, 44, 46);
        foreach (string again in new[] { lessons[1], lessons[2] }) {
            double early = Game.Time(again.Split('\n').First(l => l.EndsWith("sound powerup")));
            Assert.InRange(early - Game.Time(again.Split('\n')[1]), 5.5, 6.5);
        }
        Assert.Equal("2", g.Save()["SC"]);
    }
}
