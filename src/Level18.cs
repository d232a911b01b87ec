/*
 * Configures a level: a seagull chaser given a JumpingChaser, ocean skybox and lighting, a
 * SandFloor followed by a FollowDrone camera, and a boss factory.
 */
using UnityEngine;

public class Level18 : Level {
    public Level18() { }

    public override Object getChaser() {
        return Resources.Load("Models/Chasers/SeagullPrefab");
    }

    public override void configureChaser(GameObject g) {
        g.AddComponent<JumpingChaser>();
    }

    public override void Start() {
        base.Start();
        SetEnvironment("Skyboxes/Ocean/Ocean", new Color(229f/255f, 242f/255f, 254f/255f));
        SetLight(70f, -60f, new Color(255f/255f, 240f/255f, 215f/255f), new Color(100f/255f, 75f/255f, 50f/255f));
        Floor f = new SandFloor();
        // The boss is created inside a delegate, so its prefab is instantiated only when that
        // delegate is invoked.
        SetupFloor(f, new FollowDrone(f, new CamSettings(3f, 3f, 0f), new CamSettings(4f, 2f, 0f), 0f, 1f, 0f),
            () => ((GameObject)Object.Instantiate(Resources.Load("Models/Level18/Level18BossPrefab"))).AddComponent<MountainBoss>());
    }
}
