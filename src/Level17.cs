/*
 * Configures this level with a ghost chaser given FloatingChaser, a roller-coaster boss given
 * RollerCoasterBoss, a night skybox and a Level17Floor tracked by a FollowDrone camera.
 */
using UnityEngine;

/// <summary>
/// Level17 is defined in this file; its floor and decorators are in Level17Decorators.cs.
/// </summary>
public class Level17 : Level
{
	public Level17()
	{
	}
	
	
	public override Object getChaser()
	{
		return Resources.Load("Models/Chasers/GhostPrefab");
	}
	
	public override void configureChaser(GameObject g)
	{
		g.AddComponent<FloatingChaser>();
	}
	
	
	private static Level.BossCreator bossCreator = 
		() => { return  ((GameObject)GameObject.Instantiate(Resources.Load("Models/Level17/RollerCoasterBossPrefab"))).AddComponent<RollerCoasterBoss>(); };

	public override void Start()
	{
		base.Start();
		SetEnvironment("Skyboxes/Night/SkyboxNight", Color.black);
		SetLight(60f, 30f, new Color(1f, 1f, 0.95f), new Color(0.3f, 0.2f, 0.2f));
		Floor f = new Level17Floor();
		
		FollowDrone cam = 
			new FollowDrone(f, new CamSettings(6f,7f,0f),new CamSettings(6f,1,0), 0f, 1f, 0f);
		
		SetupFloor(f, cam,
			bossCreator
		);

		// Sounds are registered after SetupFloor here and skipped in demo mode; Blocker3 reuses a
		// hop clip with Sound.Set's remaining parameters left at their defaults, and BossImpact
		// reuses the boss hop clip.
		if ( !State.demo )
		{
			Sound.Set(Sound.Fx.Rocket1, "rocket1", 0.6f);
			Sound.Set(Sound.Fx.Rocket2, "rocket2");
			Sound.Set(Sound.Fx.Blocker1, "blocker_man",1,false,1);
			Sound.Set(Sound.Fx.Blocker2, "blocker_woman",1,false,1);
			Sound.Set(Sound.Fx.Blocker3, "boss_bike_hop");
			Sound.Set(Sound.Fx.BossIdle, "boss_train_idle",1,true);
			Sound.Set(Sound.Fx.BossRun, "boss_train_run",1,true);
			Sound.Set(Sound.Fx.BossHop, "boss_train_hop",1,false,1);
			Sound.Set(Sound.Fx.BossImpact, "boss_train_hop",1,false,1);
		}
	}
	
}
