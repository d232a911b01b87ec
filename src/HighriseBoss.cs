using UnityEngine;

/// <summary>
/// Pursuer that tumbles 90 degrees per tile.
/// </summary>
public class HighriseBoss : AbstractJumpingBoss
{
	public HighriseBoss()
	{
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		Vector3 vector3 = this.floor.posRot((float)this.tileNum + this.pos, out this.rot, 0.25f);
		base.transform.position = vector3 + new Vector3(0f, 0.75f + this.jumpHeight, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, 90f + this.rot + 40f * Mathf.Sin(this.wiggle), 0f);
		// Smoothstep eases each quarter turn, e.g. pos 0.5 gives 0.5 and pos 0.25 gives about
		// 0.16.
		float single = 3f * this.pos * this.pos - 2f * this.pos * this.pos * this.pos;
		float tileNum = (float)this.tileNum + single;
		base.transform.rotation = base.transform.rotation * Quaternion.Euler(-tileNum * 90f, 0f, 0f);
		if (this.shake > 0.05f)
		{
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 30f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 30f * Mathf.Cos(this.time * 947f));
		}
	}
}
