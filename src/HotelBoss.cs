/*
 * A jumping boss that somersaults. A hop starts a 7-degree-per-tick roll, and the roll then runs
 * through a full turn even after landing. Dust is thrown twice per turn.
 */
using UnityEngine;

public class HotelBoss : AbstractJumpingBoss
{
	protected float roll;

	public HotelBoss()
	{
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		// The roll continues while it is nonzero. At -364, on tick 52, it resets to 0, which ends
		// the turn.
		if (this.jumpHeight > 0f || this.roll != 0f)
		{
			float lastRoll = this.roll;
			this.roll -= 7f;
			if (this.roll <= -360f)
			{
				this.roll = 0f;
			}
			// Dust fires on the ticks the roll crosses -90 and -270.
			if (lastRoll > -90f && this.roll <= -90f || lastRoll > -270f && this.roll <= -270f)
			{
				Item.LaunchDustSmall(this.floor.pos(this.tileNum + this.pos));
			}
		}
		base.transform.position = this.floor.posRot(this.tileNum + this.pos, out this.rot, 0.25f) + new Vector3(0f, 0.75f + this.jumpHeight, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, 90f + this.rot + 40f * Mathf.Sin(this.wiggle), 0f);
		if (this.roll != 0f)
		{
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.roll, 0f, 0f);
		}
		if (this.shake > 0.05f)
		{
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 30f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 30f * Mathf.Cos(this.time * 947f));
		}
	}
}
