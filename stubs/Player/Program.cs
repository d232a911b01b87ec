// The start: plays the part of the engine's player. It builds each scene, runs the frame loop of the
// engine stand-in and feeds it the input script read from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {
    /// <summary>Each scene's script, and the placeholder objects the scripts look up by name.</summary>
    private static readonly string[][] scenes = {
        new[] { "Intro", "Intro" },
        new[] { "Menu", "Menu" },
        new[] { "Level", "LevelBootStrapper" },
        new[] { "End", "End" },
        new[] { "Achievement", "Achievement", "LevelName", "Flare" },
        new[] { "Shop", "Shop" },
        new[] { "School", "School", "Hat", "Tick", "Road", "Hero", "Finger", "Hold" },
        new[] { "Commercial", "Commercial" },
        new[] { "AdPromo", "AdPromo" },
    };

    private static void Build(string name) {
        string[] scene = Array.Find(scenes, s => s[0] == name);
        GameObject camera = EngineLoop.Placeholder("Main Camera");
        camera.AddComponent<Camera>().orthographic = name == "Intro";
        EngineLoop.Placeholder("Light").AddComponent<Light>();
        for (int i = 2; i < scene.Length; i++) EngineLoop.Placeholder(scene[i]);
        camera.AddComponent(typeof(Scene).Assembly.GetType(scene[1]));
    }

    private static Touch At(float x, float y, TouchPhase phase) {
        return new Touch { position = new Vector2(x * Screen.width, y * Screen.height), phase = phase };
    }

    private static void Run(double seconds, Func<double, Touch[]> touches) {
        double start = EngineLoop.time;
        do {
            EngineLoop.SetInput(touches((EngineLoop.time - start) / Math.Max(seconds, 1e-9)), new KeyCode[0]);
            EngineLoop.Frame();
        } while (EngineLoop.time - start < seconds - 1e-6);
    }

    public static int Main(string[] args) {
        // The data folder is taken from the first argument, or the working folder if there is
        // none; in Unity, Application.persistentDataPath is read-only and the engine chooses it
        // for each platform.
        Application.persistentDataPath = args.Length > 0 ? args[0] : ".";
        Directory.CreateDirectory(Application.persistentDataPath);
        StreamWriter output = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = false };
        EngineLoop.SetOutput(output);
        EngineLoop.sceneBuilder = Build;
        EngineLoop.Print("scene Intro");
        Build("Intro");
        Touch[] none = new Touch[0];
        string line;
        while ((line = Console.ReadLine()) != null) {
            int hash = line.IndexOf('#');
            string[] w = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            float[] n = Array.ConvertAll(w, s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0);
            switch (w[0]) {
                case "wait":
                    Run(n[1], t => none);
                    break;
                case "tap":
                    Run(0, t => new[] { At(n[1], n[2], TouchPhase.Began) });
                    Run(0, t => new[] { At(n[1], n[2], TouchPhase.Ended) });
                    break;
                case "hold":
                    Run(0, t => new[] { At(n[1], n[2], TouchPhase.Began) });
                    Run(n[3], t => new[] { At(n[1], n[2], TouchPhase.Stationary) });
                    Run(0, t => new[] { At(n[1], n[2], TouchPhase.Ended) });
                    break;
                case "drag":
                    Run(0, t => new[] { At(n[1], n[2], TouchPhase.Began) });
                    Run(n[5], t => new[] { At(n[1] + (n[3] - n[1]) * (float)t, n[2] + (n[4] - n[2]) * (float)t, TouchPhase.Moved) });
                    Run(0, t => new[] { At(n[3], n[4], TouchPhase.Ended) });
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                    Run(0, t => none);
                    EngineLoop.SetInput(none, new[] { key });
                    EngineLoop.Frame();
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + line);
                    break;
            }
        }
        output.Flush();
        return 0;
    }
}
