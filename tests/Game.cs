using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Runs the player in a process of its own on a data folder, with a script of touches. This
/// assembly is also the host: "--pay" sets the billing stand-in to pay and "--ads" initialises the
/// ads stand-in, each by the test's own call, before the player starts; "--online" sets the engine
/// stand-in's network reachable, for a test that points the game's web requests at itself through
/// the proxy setting (Environment); "--probe" prints the
/// running level's state when the script has ended.
/// </summary>
public class Game {
    public static int Main(string[] args) {
        int i = 0;
        for (; i < args.Length && args[i].StartsWith("--"); i++) {
            if (args[i] == "--pay") UnityEngine.Purchasing.UnityPurchasing.SetPaysForTest(true);
            if (args[i] == "--ads") UnityEngine.Advertisements.Advertisement.Initialize("test");
            if (args[i] == "--online") UnityEngine.Application.SetReachableForTest(true);
        }
        int result = Program.Main(args.Skip(i).ToArray());
        if (args.Contains("--probe")) {
            Level l = Level.current;
            Console.WriteLine(FormattableString.Invariant($"probe age={l.sceneAge} step={UnityEngine.Time.fixedDeltaTime} lives={l.overlay.lives()} stars={l.overlay.starCount} holes={l.overlay.totalHoles} hero={Level.hero.tileNum} boss={Level.boss.tileNum} heroY={Level.hero.transform.position.y} relocated={l.floor.floorsRelocated} tilesPerFloor={l.floor.tilesPerFloor} floorHeight={l.floor.floorHeight} nextTile={l.floor.nextTile} suspended={(Level.suspended ? 1 : 0)}"));
        }
        return result;
    }

    /// <summary>The numbers of the probe's line.</summary>
    public Dictionary<string, double> Probe() {
        string line = Lines.Last(l => l.StartsWith("probe "));
        return line.Split(' ').Skip(1).ToDictionary(p => p.Split('=')[0],
            p => double.Parse(p.Split('=')[1], System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>The lines printed from the first that ends with the text up to the next one that ends with the other.</summary>
    public List<string> Between(string from, string to) {
        return After(from).TakeWhile(l => !l.EndsWith("] " + to)).ToList();
    }

    public readonly string Data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
    public List<string> Lines = new List<string>();
    /// <summary>Settings added to the player process's environment.</summary>
    public Dictionary<string, string> Environment = new Dictionary<string, string>();

    /// <summary>Plays the script; fails on an exception line. Returns the printed lines.</summary>
    public List<string> Play(string script, params string[] flags) {
        ProcessStartInfo p = new ProcessStartInfo("dotnet") {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
        };
        foreach (KeyValuePair<string, string> e in Environment) p.Environment[e.Key] = e.Value;
        p.ArgumentList.Add(typeof(Game).Assembly.Location);
        foreach (string f in flags) p.ArgumentList.Add(f);
        p.ArgumentList.Add(Data);
        using (Process proc = Process.Start(p)) {
            // A "#pause SECONDS" line holds the rest of the script back for that long of wall-clock
            // time, while the player waits for its next line.
            System.Threading.Tasks.Task<string> output = proc.StandardOutput.ReadToEndAsync();
            foreach (string line in script.Split('\n')) {
                if (line.StartsWith("#pause ")) {
                    proc.StandardInput.Flush();
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(double.Parse(line.Substring(7))));
                }
                proc.StandardInput.WriteLine(line);
            }
            proc.StandardInput.Close();
            proc.WaitForExit();
            Assert.Equal(0, proc.ExitCode);
            Lines = output.Result.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
        }
        Assert.DoesNotContain(Lines, l => l.Contains("] exception "));
        return Lines;
    }

    /// <summary>The game time of the first line that ends with the text, or -1.</summary>
    public double At(string text) {
        string line = Lines.FirstOrDefault(l => l.EndsWith("] " + text));
        return line == null ? -1 : Time(line);
    }

    /// <summary>The game time a line was printed at.</summary>
    public static double Time(string line) {
        return double.Parse(Regex.Match(line, @"^\[([0-9.]+)\]").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>The scenes built, in order.</summary>
    public List<string> Scenes() {
        return Lines.Where(l => l.Contains("] scene ")).Select(l => l.Substring(l.IndexOf("] scene ") + 8)).ToList();
    }

    /// <summary>The lines printed after the first one that ends with the text.</summary>
    public List<string> After(string text) {
        return Lines.SkipWhile(l => !l.EndsWith("] " + text)).Skip(1).ToList();
    }

    /// <summary>The save file's records, decoded with the game's own cipher.</summary>
    public Dictionary<string, string> Save(string file = "state") {
        string plain = StateCipher.Decode(File.ReadAllLines(System.IO.Path.Combine(Data, file))[0]);
        Assert.NotNull(plain);
        return plain.Split(';').ToDictionary(r => r.Split(':')[0], r => r.Contains(':') ? r.Substring(r.IndexOf(':') + 1) : "");
    }
}
