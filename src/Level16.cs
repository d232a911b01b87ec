/*
 * Sets up this level with a fuel chaser given JumpingChaser, a boss given Level16Boss, a mountain
 * skybox and a Level16Floor tracked by a FollowDrone camera, swapping the hero to a car prefab and
 * registering car and truck sounds unless in demo mode.
 */
using UnityEngine;

public class Level16 : Level
{


	public Level16()
	{
	}
	
	
	public override Object getChaser()
	{
		return Resources.Load("Models/Chasers/FuelPrefab");
	}
	
	public override void configureChaser(GameObject g)
	{
		g.AddComponent<JumpingChaser>();
	}
	
	private static Level.BossCreator bossCreator = 
		() => { return ((GameObject)GameObject.Instantiate(Resources.Load("Models/Level16/Level16BossPrefab"))).AddComponent<Level16Boss>(); };
	
	public override void Start()
	{
		base.Start();
		SetEnvironment("Skyboxes/Mountains/SkyboxMountains", new Color(0.9f,0.95f,1f));
		SetLight(60f, 30f, new Color(1f, 0.9f, 0.8f), new Color(0.3f, 0.2f, 0.1f));
		Floor f = new Level16Floor();
		
		heroPrefab = "Models/Hero/HeroCarPrefab";
		
		if ( !State.demo )
		{
			Sound.Set(Sound.Fx.HeroIdle, "hero_car_idle", 0.3f, false, 1);
			Sound.Set(Sound.Fx.HeroRun, "hero_car_run", 0.3f, false, 1);
			Sound.Set(Sound.Fx.HeroLand, "hero_car_land", 0.5f, false, 1);
		
			Sound.Set(Sound.Fx.BossIdle, "boss_truck_idle",1,true);
			Sound.Set(Sound.Fx.BossRun, "boss_truck_run",1,true);
			Sound.Set(Sound.Fx.BossHop, "boss_truck_hop",1,false,1);
			Sound.Set(Sound.Fx.BossImpact, "boss_truck_hop",1,false,1);
		}
		
		SetupFloor(f,
			new FollowDrone(f, new CamSettings(7,6,14),new CamSettings(7,3,0), 0f, 1f, 0f),
			bossCreator	
		);
		
		// heroPrefab is assigned before SetupFloor, while hero.height is changed only after it.
		hero.height = 0.25f;
		
	}
	
}
