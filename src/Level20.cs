/*
 * Sets up the ski level on an AlpineFloor with a loop drone camera, and replaces the hero run and
 * land sounds outside demo mode.
 */
using UnityEngine;

public class Level20 : Level
{
    static BossCreator boss = () => new GameObject().AddComponent<Level20Boss>();

    public Level20()
    {
    }

    public override void Start()
    {
        base.Start();
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.HeroRun, "hero_ski", 0.35f, true, 0.8f);
            Sound.Set(Sound.Fx.HeroLand, "swipe_right", 1, false, 0.6f);
        }
        SetEnvironment("Skyboxes/Mountains/SkyboxMountains", new Color(0.9f, 0.95f, 1f));
        SetLight(45, 30, new Color(0.9f, 0.95f, 1f), new Color(0.1f, 0.2f, 0.2f));
        Floor f = new AlpineFloor();
        heroPrefab = "Models/Hero/HeroSkiPrefab";
        SetupFloor(f, new LoopDrone(f, new CamSettings(7, 6, 0), new CamSettings(7, 2, 0)), boss);
        // The snow radius is the diagonal of the floor's bounds, read after SetupFloor. Each of
        // the 1000 flakes instantiates the snow prefab and is tied to the main camera's height.
        float size = (f.boundMax - f.boundMin).magnitude;
        for (int i = 0; i < 1000; i++)
        {
            ((GameObject)Instantiate(Resources.Load("Textures/Effects/SnowPrefab"))).AddComponent<SnowFlake>().Init(f.boundCenter, size,
            Camera.main.transform);
        }
    }
}
