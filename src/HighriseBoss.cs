/*
 * Places a jumping boss on the floor path, raised by 0.75 plus the hop height. It yaws with the
 * path plus a wiggle sway of up to 40 degrees and tumbles forward a quarter turn per tile.
 */
using UnityEngine;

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
		base.transform.position = this.floor.posRot(this.tileNum + this.pos, out this.rot, 0.25f) + new Vector3(0f, 0.75f + this.jumpHeight, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, 90f + this.rot + 40f * Mathf.Sin(this.wiggle), 0f);
		// Smoothstep easing of pos: 0.25 gives 0.15625 and 0.5 gives 0.5. Because 0 maps to 0 and
		// 1 to 1, each tile ends exactly on a quarter turn with no jump at tile boundaries.
		float ease = 3f * this.pos * this.pos - 2f * this.pos * this.pos * this.pos;
		float turns = this.tileNum + ease;
		base.transform.rotation = base.transform.rotation * Quaternion.Euler(-turns * 90f, 0f, 0f);
		if (this.shake > 0.05f)
		{
			// Shake decays here as well as in Boss.FixedUpdate, so it fades twice as fast per
			// tick.
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 30f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 30f * Mathf.Cos(this.time * 947f));
		}
	}
}
