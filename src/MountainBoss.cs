/*
 * Rolls a jumping boss along the floor path at height h plus hop height. It turns 112.5 degrees
 * per tile of distance.
 */
using UnityEngine;

public class MountainBoss : AbstractJumpingBoss
{
	public float h = 0.75f;

	public MountainBoss()
	{
	}

	/// <summary>
	/// Scales h together with the model, so the resting height matches the new size.
	/// </summary>
	public void Scale(float f)
	{
		this.h *= f;
		base.gameObject.transform.localScale = base.gameObject.transform.localScale * f;
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		base.transform.position = this.floor.posRot(this.tileNum + this.pos, out this.rot, 0.25f) + new Vector3(0f, this.h + this.jumpHeight, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, 90f + this.rot + 40f * Mathf.Sin(this.wiggle), 0f);
		// The roll is proportional to the continuous tile position. After 4 tiles the boss has
		// turned 450 degrees.
		base.transform.rotation = base.transform.rotation * Quaternion.Euler(-(this.tileNum + this.pos) * 90f * 1.25f, 0f, 0f);
		if (this.shake > 0.05f)
		{
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 30f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 30f * Mathf.Cos(this.time * 947f));
		}
	}
}
