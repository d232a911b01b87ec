/*
 * Configures the mountain level. The chaser is loaded from SkunkPrefab and given
 * JumpingChaserSmoke, and Start sets a mountain skybox and light after base.Start. It then hands
 * SetupFloor a MountainFloor, a FollowDrone camera, and a boss factory that instantiates the
 * Bigfoot prefab and adds RunningBoss.
 */
using UnityEngine;

public class Level3 : Level
{
    public Level3()
    {
    }

    public override Object getChaser()
    {
        return Resources.Load("Models/Chasers/SkunkPrefab");
    }

    public override void configureChaser(GameObject g)
    {
        g.AddComponent<JumpingChaserSmoke>();
    }

    public override void Start()
    {
        base.Start();
        SetEnvironment("Skyboxes/Mountains/SkyboxMountains", new Color(0.9f, 0.95f, 1f));
        SetLight(45f, 30f, new Color(0.9f, 0.95f, 1f), new Color(0.1f, 0.2f, 0.2f));
        Floor floor = new MountainFloor();
        SetupFloor(floor, new FollowDrone(floor, new CamSettings(7f, 6f, 0f), new CamSettings(7f, 2f, 0f), 0f, 1f, 0f), new BossCreator(() => ((GameObject)Object.Instantiate(Resources.Load("Models/Mountain/BigfootPrefab"))).AddComponent<RunningBoss>()), 0, 0);
    }
}
