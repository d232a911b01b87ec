/*
 * Configures the castle level: a FrogPrefab chaser given a JumpingChaser, a black backdrop with no
 * skybox, the castle floor with a follow camera, and a factory for the cauldron boss.
 */
using UnityEngine;

public class Level13 : Level
{
    public Level13() { }

	public override Object getChaser() {
		return Resources.Load("Models/Chasers/FrogPrefab");
	}
	public override void configureChaser(GameObject g) {
		g.AddComponent<JumpingChaser>();
	}

	public override void Start()
	{
		base.Start();
		SetEnvironment(null, Color.black);
		SetLight(60, 30, new Color(1f, 1f, 0.95f), new Color(0.3f, 0.2f, 0.2f));
		Floor floor = new CastleFloor();
		// The boss comes from a delegate, so it is created only when that delegate is invoked, not
		// here.
		SetupFloor(floor, new FollowDrone(floor, new CamSettings(2f, 8f, 0f), new CamSettings(3f, 2f, 0f), 0f, 0.5f, 0f), () => { return ((GameObject)GameObject.Instantiate(Resources.Load("Models/Level13/Level13BossPrefab"))).AddComponent<CauldronBoss>(); });
	}
}
