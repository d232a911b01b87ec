/*
 * A level that builds the museum floor with a floating bat chaser and a RunningBoss, using a black
 * environment and a follow camera.
 */
using UnityEngine;

public class Level11 : Level
{
    static BossCreator boss
    {
      get
      {
	return () =>
	{
	  // The boss prefab is only instantiated, with RunningBoss attached, when the returned
	  // delegate is invoked.
	  return ((GameObject)Instantiate(Resources.Load("Models/Museum/MuseumBossPrefab"))).AddComponent<RunningBoss>();
	};
      }
    }


    public Level11()
    {

    }
    
    public override Object getChaser()
    {
      return Resources.Load("Models/Chasers/BatPrefab");
    }

    public override void configureChaser(GameObject g)
    {
      g.AddComponent<FloatingChaser>();
    }    

    public override void Start()
    {
        base.Start();

        SetEnvironment(null, Color.black);
        SetLight(60f, 30, new Color(0.75f, 0.75f, 0.6f), 
		 new Color(0.33f, 0.33f, 0.2f));
	Floor floor = new MuseumFloor();
        SetupFloor(floor,
                   new FollowDrone(floor, new CamSettings(3, 6, 0), new CamSettings(3, 4, 0),
                                   0, -0.2f, 0), boss, 0, 0);
    }
}
