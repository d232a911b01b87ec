/*
 * Configures the canyon level. The chaser is NewspaperPrefab with FloatingChaser, and the
 * environment gets no skybox and a gray color. SetupFloor receives a CanyonFloor, a FollowDrone
 * camera, and a factory that adds MountainBoss to the canyon boss prefab.
 */
using UnityEngine;

public class Level4 : Level
{
    public Level4()
    {
    }

    public override Object getChaser()
    {
        return Resources.Load("Models/Chasers/NewspaperPrefab");
    }

    public override void configureChaser(GameObject g)
    {
        g.AddComponent<FloatingChaser>();
    }

    public override void Start()
    {
        base.Start();
        SetEnvironment(null, Color.gray);
        SetLight(60f, 30f, new Color(1f, 0.9f, 0.8f), new Color(0.3f, 0.2f, 0.1f));
        Floor f = new CanyonFloor();
        SetupFloor(f, new FollowDrone(f, new CamSettings(4f, 8f, 0f), new CamSettings(4f, 3f, 0f), 0f, 1f, 0f), new BossCreator(() => ((GameObject)Object.Instantiate(Resources.Load("Models/Canyon/CanyonBossPrefab"))).AddComponent<MountainBoss>()), 0, 0);
    }
}
