/*
 * A jumping train boss. Start spawns four carriages 0.6, 1.1, 1.6 and 2.1 tiles behind, with every
 * second one turned 180 degrees. Each fixed step places the engine on the path with a decaying
 * shake and puffs white smoke in bursts.
 */
using UnityEngine;

public class Level21Boss : AbstractJumpingBoss
{
	private Object smoke;

	private int t;

	public void Start()
	{
		smoke = Resources.Load("Textures/Effects/SmokePrefab");
		((GameObject)Object.Instantiate(Resources.Load("Models/Level21/Level21Train2Prefab"))).AddComponent<Level21BossFollower>().Init(this, 0.6f, 0f);
		((GameObject)Object.Instantiate(Resources.Load("Models/Level21/Level21Train3Prefab"))).AddComponent<Level21BossFollower>().Init(this, 1.1f, 180f);
		((GameObject)Object.Instantiate(Resources.Load("Models/Level21/Level21Train3Prefab"))).AddComponent<Level21BossFollower>().Init(this, 1.6f, 0f);
		((GameObject)Object.Instantiate(Resources.Load("Models/Level21/Level21Train3Prefab"))).AddComponent<Level21BossFollower>().Init(this, 2.1f, 180f);
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
        if (Level.suspended) return;
		Vector3 position = floor.posRot(tileNum + pos, out rot);
		base.transform.position = position + new Vector3(0f, jumpHeight + 0.15f, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, rot, 0f);
		if (shake > 0.05f)
		{
			// Shake decays by 5% per step and stops being applied at 0.05. The followers read the
			// same value.
			shake *= 0.95f;
			base.transform.rotation *= Quaternion.Euler(shake * 10f * Mathf.Sin(time * 1113f), 0f, shake * 10f * Mathf.Cos(time * 947f));
		}
		// t counts up, so (t & 63) < 16 holds for 16 steps out of every 64. Smoke therefore comes
		// in bursts of 16 steps followed by a 48-step pause.
		if ((++t & 63) < 16)
		{
			GameObject puff = (GameObject)Object.Instantiate(smoke);
			puff.transform.position = base.gameObject.transform.TransformPoint(new Vector3(-0.61376f, 0f, 1.8f));
			SmokeMover smokeMover = puff.AddComponent<SmokeMover>();
			// TransformDirection turns the local negative x offset into world space, scaled to
			// four times the boss speed.
			smokeMover.v = base.gameObject.transform.TransformDirection(-speed * 4f, 0f, 0f);
			smokeMover.col = Color.white;
			smokeMover.vel = 2.5f;
		}
	}
}
