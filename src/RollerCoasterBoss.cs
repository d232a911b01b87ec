/*
 * A roller-coaster boss. Start attaches four cars, and each tick the lead car is pitched along the
 * track slope and sometimes launches a rocket.
 */
using System;
using UnityEngine;

public class RollerCoasterBoss : AbstractJumpingBoss
{
	private int timeToRocket = 10;

	public RollerCoasterBoss()
	{
	}

	public void Start()
	{
		// The cars follow at 0.7-tile spacing, up to 2.8 tiles behind.
		UnityEngine.Object car = Resources.Load("Models/Level17/RollerCoasterBossFPrefab");
		((GameObject)UnityEngine.Object.Instantiate(car)).AddComponent<RollerCoasterBossFollower>().Init(this, 0.7f, 0f);
		((GameObject)UnityEngine.Object.Instantiate(car)).AddComponent<RollerCoasterBossFollower>().Init(this, 1.4f, 0f);
		((GameObject)UnityEngine.Object.Instantiate(car)).AddComponent<RollerCoasterBossFollower>().Init(this, 2.1f, 0f);
		((GameObject)UnityEngine.Object.Instantiate(car)).AddComponent<RollerCoasterBossFollower>().Init(this, 2.8f, 0f);
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		Vector3 p = this.floor.posRot(this.tileNum + this.pos, out this.rot, 0.25f);
		Vector3 behindPos = this.floor.pos(this.tileNum + this.pos - 0.5f);
		// The slope comes from the height difference to the point half a tile back, over 1.5. A
		// rise of 1.5 gives 45 degrees.
		float pitch = Mathf.Atan((p.y - behindPos.y) / 1.5f) * Mathf.Rad2Deg;
		base.transform.position = p + new Vector3(0f, this.jumpHeight, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, this.rot, 0f) * Quaternion.Euler(0f, pitch, 0f);
		if (this.shake > 0.05f)
		{
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 10f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 10f * Mathf.Cos(this.time * 947f));
		}
		// The first rocket comes after 10 ticks, then after a random 0 to 249 ticks. A draw of 0
		// fires again on the next tick.
		this.timeToRocket--;
		if (this.timeToRocket <= 0)
		{
			this.timeToRocket = UnityEngine.Random.Range(0, 250);
			new GameObject().AddComponent<Rocket>();
		}
	}
}
