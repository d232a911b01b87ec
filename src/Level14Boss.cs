/*
 * A running boss that fires laser shots every 10 to 199 fixed steps. Each shot starts one unit
 * above the boss and aims at a random point one unit from the hero.
 */
using UnityEngine;

public class Level14Boss : RunningBoss
{
	private int t;

	private Object shot;

	public override void Start()
	{
		base.Start();
		shot = Resources.Load("Models/Level14/ShotPrefab");
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		// t starts at zero, so the first shot fires on the first fixed step.
		if (--t <= 0)
		{
			t = Random.Range(10, 200);
			Vector3 aim = Level.hero.transform.position + Random.onUnitSphere;
			Vector3 position = base.transform.position + new Vector3(0f, 1f, 0f);
			GameObject laser = (GameObject)Object.Instantiate(shot);
			laser.transform.position = position;
			laser.transform.LookAt(aim);
			laser.AddComponent<LaserShot>();
            Sound.Play(Sound.Fx.Laser, Random.Range(0.95f, 1.05f), 1f);
        }
	}
}
