using System;
using UnityEngine;

/// <summary>
/// Mine pursuer pulling two trailing cars, lamps on the front and last cars.
/// </summary>
public class MineBoss : AbstractJumpingBoss
{
	public MineBoss()
	{
	}

	public void Start()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Mine/MineBossPrefab"));
		// 180 turns the middle car around.
		gameObject.AddComponent<MineBossFollower>().Init(this, 0.8f, 180f);
		GameObject gameObject1 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Mine/MineBossPrefab"));
		gameObject1.AddComponent<MineBossFollower>().Init(this, 1.6f, 0f);
		UnityEngine.Object obj = Resources.Load("Models/Mine/MineDecoLampPrefab");
		GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(obj);
		// Lamp child of the pursuer itself.
		gameObject2.transform.parent = base.gameObject.transform;
		gameObject2.transform.localPosition = new Vector3(-0.85f, 0f, 0.35f);
		gameObject2.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		GameObject gameObject3 = (GameObject)UnityEngine.Object.Instantiate(obj);
		// Second lamp on the last car, mirrored on x.
		gameObject3.transform.parent = gameObject1.transform;
		gameObject3.transform.localPosition = new Vector3(0.85f, 0f, 0.35f);
		gameObject3.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		Vector3 vector3 = this.floor.posRot((float)this.tileNum + this.pos, out this.rot, 0.25f);
		base.transform.position = vector3 + new Vector3(0f, this.jumpHeight, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, this.rot, 0f);
		if (this.shake > 0.05f)
		{
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 10f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 10f * Mathf.Cos(this.time * 947f));
		}
	}
}
