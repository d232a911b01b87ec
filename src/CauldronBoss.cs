/*
 * Places a jumping boss on the floor path each fixed step and spins it steadily about its vertical
 * axis, with a wobble and a decaying shake. It emits green smoke and tinted bubbles from a point
 * in front of it, and these drift against the path direction.
 */
using UnityEngine;

public class CauldronBoss : AbstractJumpingBoss
{
	private float t;

	private Object smoke;

	public void Start()
	{
		smoke = Resources.Load("Textures/Effects/SmokePrefab");
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
        if (Level.suspended) return;
		// posRot returns the world position for a fractional tile index and writes the path
		// heading into rot. The rotation and the drift below both reuse that heading.
		Vector3 position = floor.posRot(tileNum + pos, out rot);
		base.transform.position = position + new Vector3(0f, jumpHeight + 0.25f, 0f);
		// t grows by 4 degrees per step, which gives a continuous spin; it is never wrapped.
		t += 4f;
		base.transform.rotation = Quaternion.Euler(-90f + 15f * Mathf.Sin(wiggle), 270f + rot + t, 0f);
		if (shake > 0.05f)
		{
			shake *= 0.95f;
			base.transform.rotation *= Quaternion.Euler(shake * 30f * Mathf.Sin(time * 1113f), 0f, shake * 30f * Mathf.Cos(time * 947f));
		}
		// drift points against the path heading and is scaled by speed, so emitted effects trail
		// backward.
		Vector3 drift = Quaternion.Euler(0f, rot, 0f) * new Vector3(-speed * 2f, 0f, 0f);
		// About one step in five spawns smoke, and separately about one in three spawns a bubble.
		if (Random.Range(0, 5) == 0)
		{
			GameObject puff = (GameObject)Object.Instantiate(smoke);
			puff.transform.position = base.gameObject.transform.TransformPoint(new Vector3(0f, 0f, 1.3f));
			SmokeMover smokeMover = puff.AddComponent<SmokeMover>();
			smokeMover.v = drift;
			smokeMover.col = new Color(0.7f, 1f, 0.5f);
			smokeMover.vel = 0.5f;
			smokeMover.sz = 4f;
		}
		if (Random.Range(0, 3) == 0)
		{
			Vector2 offset = Random.insideUnitCircle * 0.7f;
			GameObject bubble = Item.LaunchBubble(base.gameObject.transform.TransformPoint(new Vector3(offset.x, offset.y, 1.3f)), Random.Range(0.1f, 0.2f));
			BubbleMover2 bubbleMover = bubble.AddComponent<BubbleMover2>();
			bubbleMover.v = drift * 0.5f;
			bubbleMover.gameObject.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.35f, 0.5f, 0.25f));
		}
	}
}
