/*
 * Configures the tower level: a jumping doll chaser, city sky and light, a TowerFloor followed by
 * a FollowDrone, and a boss built from the tower mesh.
 */
using UnityEngine;

public class Level6 : Level
{
    static Level.BossCreator bu =
        () =>
        {
            GameObject bossObject = Object.Instantiate(Resources.Load("Models/Tower/Meshes/TowerBoss")) as GameObject;
            MountainBoss boss = bossObject.AddComponent<MountainBoss>();
            // The tower mesh is driven by a MountainBoss component and scaled up by half.
            boss.Scale(1.5f);
            return boss;
        };
    override public Object getChaser() 
    { 
        return Resources.Load("Models/Chasers/DollPrefab"); 
    }

    override public void configureChaser(GameObject g)
    {
        g.AddComponent<JumpingChaser>();
    }

    override public void Start()
    {
        base.Start();
        SetEnvironment("Skyboxes/City/SkyboxCity", new Color(0.6f, 0.6f, 0.7f));
        SetLight(60, -70, new Color(1, 0.95f, 0.9f), new Color(0.25f, 0.25f, 0.3f));
        // SkyCamera
        if (!State.demo)
        {
            // Outside demo mode, an extra camera with SkyboxCamera draws the sky behind the main
            // camera.
            GameObject skyObject = new GameObject();
            skyObject.AddComponent<Camera>();
            skyObject.AddComponent<SkyboxCamera>();
        }

        Floor floor = new TowerFloor();
        SetupFloor(floor, new FollowDrone(floor, new CamSettings(7, 8, 0), new CamSettings(7, 1, 0), 0f, 1f, 20), bu);
    }
}
