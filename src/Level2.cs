/*
 * Configures the space level with an alien chaser using JumpingChaserGlow, a space skybox and
 * light, a SpaceFloor, the space hero and an orbiting drone camera. base.Start runs first, and
 * heroPrefab is set before SetupFloor receives the floor, drone and boss creator.
 */
using System;
using UnityEngine;

public class Level2 : Level
{
    static BossCreator boss = () => ((GameObject)Instantiate(Resources.Load("Models/Space/SpaceBossPrefab"))).AddComponent<SpaceBoss>();

    public Level2()
    {
    }

    public override UnityEngine.Object getChaser()
    {
        return Resources.Load("Models/Chasers/AlienPrefab");
    }

    public override void configureChaser(GameObject g)
    {
        g.AddComponent<JumpingChaserGlow>();
    }

    public override void Start()
    {
        base.Start();
        SetEnvironment("Skyboxes/Space/SkyboxSpace", Color.black);
        SetLight(20, 200, Color.white, new Color(0.05f, 0.1f, 0.15f));
        Floor f = new SpaceFloor();
        heroPrefab = "Models/Hero/HeroSpacePrefab";
        SetupFloor(f, new OrbitDrone(f, new CamSettings(8, 5, 0), new CamSettings(8, 5, 0), 2), boss);
    }
}
