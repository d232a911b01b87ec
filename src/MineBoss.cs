/*
 * A mine-train boss. Start builds two trailing cars and two lamps, and each tick places the lead
 * car on the path at hop height with a milder shake.
 */
using System;
using UnityEngine;

public class MineBoss : AbstractJumpingBoss
{
	public MineBoss()
	{
	}

	public void Start()
	{
		GameObject middleCar = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Mine/MineBossPrefab"));
		// The middle car trails 0.8 tiles and is turned 180 degrees. The last car trails 1.6 tiles
		// with no turn.
		middleCar.AddComponent<MineBossFollower>().Init(this, 0.8f, 180f);
		GameObject lastCar = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Mine/MineBossPrefab"));
		lastCar.AddComponent<MineBossFollower>().Init(this, 1.6f, 0f);
		UnityEngine.Object lamp = Resources.Load("Models/Mine/MineDecoLampPrefab");
		GameObject frontLamp = (GameObject)UnityEngine.Object.Instantiate(lamp);
		// The front lamp is parented to the lead car and the other lamp to the last car, at
		// mirrored x offsets, so each moves with its car.
		frontLamp.transform.parent = base.gameObject.transform;
		frontLamp.transform.localPosition = new Vector3(-0.85f, 0f, 0.35f);
		frontLamp.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		GameObject lastLamp = (GameObject)UnityEngine.Object.Instantiate(lamp);
		lastLamp.transform.parent = lastCar.transform;
		lastLamp.transform.localPosition = new Vector3(0.85f, 0f, 0.35f);
		lastLamp.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		// Unlike the other jumping bosses, this adds no base height, only jumpHeight.
		base.transform.position = this.floor.posRot(this.tileNum + this.pos, out this.rot, 0.25f) + new Vector3(0f, this.jumpHeight, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, this.rot, 0f);
		if (this.shake > 0.05f)
		{
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 10f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 10f * Mathf.Cos(this.time * 947f));
		}
	}
}
