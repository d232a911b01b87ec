/*
 * Sets up a level with a cloud skybox, a fairy chaser and a mime boss running over a Level23Floor.
 */
using UnityEngine;

public class Level23 : Level
{
    private static BossCreator bi;

    public Level23()
    {
    }

    public override Object getChaser()
    {
        return Resources.Load("Models/Chasers/FairyPrefab");
    }

    /// <summary>
    /// Gives the chaser loaded by getChaser its floating behaviour.
    /// </summary>
    public override void configureChaser(GameObject g)
    {
        g.AddComponent<FloatingChaserFairy>();
    }

    public override void Start()
    {
        base.Start();
        SetEnvironment("Skyboxes/Clouds/SkyboxClouds", new Color(0f, 0.7294118f, 0.85882354f, 1f));
        SetLight(60.0f, -70.0f, new Color(1.0f, 0.95f, 0.9f), new Color(0.3f, 0.25f, 0.2f));

        Floor f = new Level23Floor();
        // The delegate creates the boss on demand, scaled to 1.5 on every axis.
        SetupFloor(f, new FollowDrone(f, new CamSettings(7f, 6f, 12f), new CamSettings(7f, 1f, 0f), 0f, 1f, 20f), delegate () {
            RunningBoss c = ((GameObject)Instantiate(Resources.Load("Models/French/PersonMimePrefab"))).AddComponent<RunningBoss>();
            c.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            return c;
        }, 0, 0);
    }
}
