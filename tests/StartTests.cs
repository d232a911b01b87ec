/*
 * Checks the intro timing, tap-to-skip, and how the save file is written, loaded and restored from
 * its backup. Each test plays a script of waits and taps on a fresh Game, then reads event times
 * through At and saved values through Save. The save tests write files into the game's data folder
 * before a play to control what the next start loads.
 */
using System.IO;
using Xunit;

public class StartTests {
    [Fact]
    public void IntroPlaysWithItsSoundsAndHandsOverToTheMenu() {
        Game g = new Game();
        g.Play("wait 12\n");
        Assert.Equal(0, g.At("scene Intro"));
        foreach (string clip in new[] { "LogoFootstep", "LogoTrumpet", "LogoSqueeze", "LogoPop" }) {
            // Each logo sound is heard no earlier than time zero and no later than the menu
            // appears.
            Assert.InRange(g.At("sound " + clip), 0, g.At("scene Menu"));
        }
        Assert.InRange(g.At("scene Menu"), 8.5, 10);
        // With the default save, music starts as the first line after the menu scene.
        Assert.Contains("sound DownMenu", g.After("scene Menu")[0]);
    }

    [Fact]
    public void ATapAfterTheFirstSecondSkipsToTheEndOfTheIntro() {
        Game g = new Game();
        // The tap at 0.5 s falls inside the first second and changes nothing; the tap at 1.5 s
        // skips.
        g.Play("wait 0.5\ntap 0.5 0.5\nwait 1\ntap 0.5 0.5\nwait 4\n");
        // The trumpet is not heard yet, so the skip plays it, once.
        Assert.Single(g.Lines, l => l.EndsWith("sound LogoTrumpet"));
        // The trumpet lands at the second tap, about 1.5 s in.
        Assert.InRange(g.At("sound LogoTrumpet"), 1.5, 1.6);
        Assert.InRange(g.At("scene Menu"), 2, 4);
        Assert.InRange(g.At("sound LogoPop"), 1.5, 1.6);
    }
}

public class SaveTests {
    [Fact]
    public void TheFirstStartWritesTheSaveFileAndTheNextStartLoadsIt() {
        Game g = new Game();
        g.Play("wait 11\n");
        // The first start writes zero coins and music on.
        Assert.Equal("0", g.Save()["C"]);
        Assert.Equal("1", g.Save()["MU"]);
        // The same save with the music off: the next start loads it and plays no music.
        string musicOff = StateCipher.Encode("Down;C:0;MU:0;SN:1;BCALU:0;SC:0;LR:-1");
        File.WriteAllText(System.IO.Path.Combine(g.Data, "state"), musicOff + "\n");
        g.Play("wait 12\n");
        Assert.True(g.At("scene Menu") > 0);
        // At gives -1 when no such line was recorded, so no menu music played.
        Assert.Equal(-1, g.At("sound DownMenu"));
        Assert.Equal("0", g.Save()["MU"]);
    }

    [Fact]
    public void ADamagedSaveFileIsRestoredFromTheBackup() {
        Game g = new Game();
        Directory.CreateDirectory(g.Data);
        string musicOff = StateCipher.Encode("Down;C:0;MU:0;SN:1;BCALU:0;SC:0;LR:-1");
        File.WriteAllText(System.IO.Path.Combine(g.Data, "state0"), musicOff + "\n");
        // The main file is unreadable while state0 holds a valid music-off save.
        File.WriteAllText(System.IO.Path.Combine(g.Data, "state"), "damaged\n");
        g.Play("wait 1\n");
        Assert.Equal("0", g.Save()["MU"]);
        // The backup keeps the music-off value after the restore.
        Assert.Equal("0", g.Save("state0")["MU"]);
    }
}
