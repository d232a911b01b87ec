/*
 * Sets up the holiday level with a Jack chaser using JumpingChaser, a train boss, the mountain
 * skybox and light, a HolidayFloor and a loop drone camera.
 */
using System;
using UnityEngine;

public class Level21 : Level
{
    static BossCreator boss = () => ((GameObject)Instantiate(Resources.Load("Models/Level21/Level21Train1Prefab"))).AddComponent<Level21Boss>();

    public Level21()
    {
    }

    public override UnityEngine.Object getChaser()
    {
        return Resources.Load("Models/Chasers/JackPrefab");
    }

    public override void configureChaser(GameObject g)
    {
        g.AddComponent<JumpingChaser>();
    }

    public override void Start()
    {
        base.Start();
        SetEnvironment("Skyboxes/Mountains/SkyboxMountains", new Color(0.9f, 0.95f, 1f));
        SetLight(45, 30, new Color(0.9f, 0.95f, 1f), new Color(0.1f, 0.2f, 0.2f));
        Floor f = new HolidayFloor();
        heroPrefab = "Models/Hero/HeroHolidayPrefab";
        SetupFloor(f, new LoopDrone(f, new CamSettings(7, 6, 0), new CamSettings(7, 2, 0)), boss);
        // The snow radius is 0.4 of the floor's bounds diagonal. Passing a scale of 4 makes each
        // flake 0.2 to 0.4 units wide instead of 0.05 to 0.1.
        float size = (f.boundMax - f.boundMin).magnitude * 0.4f;
        for (int i = 0; i < 1000; i++)
        {
            ((GameObject)Instantiate(Resources.Load("Textures/Effects/SnowPrefab"))).AddComponent<SnowFlake>().Init(f.boundCenter, size,
            Camera.main.transform, 4);
        }
    }
}
