/*
 * Configures a level: a newspaper chaser given a JumpingChaser, ocean skybox, lighting, a
 * Level19Floor with a FollowDrone camera, and a deferred boss factory.
 */
using System;

using UnityEngine;

public class Level19 : Level {
    public Level19() { }

    /// <summary>
    /// With System imported, a bare Object would be ambiguous between System.Object and
    /// UnityEngine.Object, so the Unity type is named in full here and in the boss factory.
    /// </summary>
    public override UnityEngine.Object getChaser() {
        return Resources.Load("Models/Chasers/NewspaperPrefab");
    }

    public override void configureChaser(GameObject g) {
        g.AddComponent<JumpingChaser>();
    }

    public override void Start() {
        base.Start();
        SetEnvironment("Skyboxes/Ocean/Ocean", new Color(229f/255f, 242f/255f, 254f/255f));
        SetLight(45f, -70f, new Color(197f/255f, 212f/255f, 227f/255f), new Color(75f/255f, 120f/255f, 120f/255f));
        Floor f = new Level19Floor();
        SetupFloor(f, new FollowDrone(f, new CamSettings(7f, 6f, 15f), new CamSettings(7f, 3f, 0f), 0f, 1f, 0f),
            () => ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Level19/Level19BossPrefab"))).AddComponent<Level19Boss>());
    }
}
