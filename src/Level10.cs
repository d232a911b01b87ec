/*
 * A level that builds the mine floor with a floating canary chaser and a MineBoss. Start lights
 * the scene, sets up the floor with a follow camera, adds a spotlight carried by the camera, and
 * outside demo mode registers the boss sounds.
 */
using UnityEngine;

public class Level10 : Level
{
    /// <summary>
    /// Each read returns a new delegate; the boss prefab is only instantiated, with MineBoss added,
    /// when the delegate is invoked.
    /// </summary>
    static BossCreator boss
    {
      get
      {
	return () =>
	{
	  return ((GameObject)Instantiate(Resources.Load("Models/Mine/MineBossPrefab"))).AddComponent<MineBoss>();
	};
      }
    }

    public override Object getChaser()
    {
      return Resources.Load("Models/Chasers/CanaryPrefab");
    }

    public override void configureChaser(GameObject g)
    {
      g.AddComponent<FloatingChaser>();
    }    

    public override void Start()
    {
        base.Start();

        SetEnvironment(null, new Color(0.5f, 0.2f, 0));
        SetLight(10f, 60f, new Color(0.8f, 0.6f, 0.4f), new Color(0.1f, 0.3f, 0.2f));
	Floor floor = new MineFloor();
        // The last two arguments scale with the floor length and are truncated to int; if
        // tilesPerFloor were 10 they would be 20 and 25.
        SetupFloor(floor,
                   new FollowDrone(floor, new CamSettings(2, 8, 0), new CamSettings(2, 2, 0),
                                   00, 0.5f, 0), boss, 2 * floor.tilesPerFloor, (int)(2.5f * floor.tilesPerFloor));

        // Parented to the main camera so the light follows the view. cullingMask 0x00ff limits it
        // to layers 0 to 7, and it casts no shadows.
        GameObject g = new GameObject("spot1");
        g.transform.parent = Camera.main.transform;
        Light l = g.AddComponent<Light>();
        l.color = Color.white;
        l.type = LightType.Spot;
        l.spotAngle = 30;
        l.range = 30;
        l.intensity = 4;
        l.cullingMask = 0x00ff;
        l.shadows = LightShadows.None;


        if (!State.demo)
        {
            Sound.Set(Sound.Fx.BossIdle, "boss_train_idle", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossRun, "boss_train_run", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossHop, "boss_train_hop", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossImpact, "boss_train_hop", 1f, false, 1f);
        }

    }
}
