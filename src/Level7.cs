/*
 * Configures the French level: a floating balloon chaser, Paris sky and warm light, a FrenchFloor
 * followed by a FollowDrone, and a chef boss.
 */
using UnityEngine;

public class Level7 : Level
{
    static Level.BossCreator bw =
        () =>
        {
            // The boss is the chef person prefab driven by a RunningBoss component.
            GameObject bossObject = Object.Instantiate(Resources.Load("Models/French/PersonChefPrefab")) as GameObject;
            RunningBoss boss = bossObject.AddComponent<RunningBoss>();
            return boss;
        };
    override public Object getChaser() 
    { 
        return Resources.Load("Models/Chasers/BalloonPrefab"); 
    }

    override public void configureChaser(GameObject g)
    {
        g.AddComponent<FloatingChaser>();
    }

    override public void Start()
    {
        base.Start();
        SetEnvironment("Skyboxes/Paris/SkyboxParis", new Color(0.5f, 0.4f, 0.3f));
        SetLight(60, 30, new Color(1, 1, 0.95f), new Color(0.3f, 0.2f, 0.2f));

        Floor floor = new FrenchFloor();
        SetupFloor(floor, new FollowDrone(floor, new CamSettings(2, 8, 0), new CamSettings(3, 2, 0), 0, 0.5f, 0), bw);
    }
}
