/*
 * Configures this level with a pigeon chaser given FloatingChaser, a gladiator boss given
 * RunningBoss, a black environment with warm light, and a CircusFloor tracked by a FollowDrone
 * camera.
 */
using UnityEngine;

public class Level15 : Level
{


	public Level15()
	{
	}
	
	
	public override Object getChaser()
	{
		return Resources.Load("Models/Chasers/PigeonPrefab");
	}
	
	public override void configureChaser(GameObject g)
	{
		g.AddComponent<FloatingChaser>();
	}
	
	
	/// <summary>
	/// Instantiates a fresh gladiator on each call and returns its newly added RunningBoss.
	/// </summary>
	private static Level.BossCreator bossCreator = 
		() => { return  ((GameObject)GameObject.Instantiate(Resources.Load("Models/Level15/PersonGladiatorPrefab"))).AddComponent<RunningBoss>(); };
	
	public override void Start()
	{
		base.Start();
		SetEnvironment(null, Color.black);
		SetLight(35f, 30f, new Color(1f, 1f, 0.95f), new Color(0.3f, 0.2f, 0.2f));
		Floor f = new CircusFloor();

		SetupFloor(f,
			new FollowDrone(f, new CamSettings(3,8,10),new CamSettings(3,2,0), 0f, 0.8f, 0f),
			bossCreator	
		);
		
	}
	
}
