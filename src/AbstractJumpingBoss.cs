/*
 * Gives a Boss a vertical hop. Jump starts a rise only while the boss is at rest, FixedUpdate
 * carries jumpHeight until it falls below zero, and Land runs both at takeoff and at touchdown.
 */
using UnityEngine;

public class AbstractJumpingBoss : Boss
{
	private float upspeed;

	public float jumpHeight;

	public AbstractJumpingBoss()
	{
	}

	protected override void Jump()
	{
		if (this.upspeed == 0f && this.jumpHeight == 0f)
		{
			this.upspeed = 0.1f;
			this.Land();
		}
	}

	protected virtual void Land()
	{
		Item.LaunchDustSmall(this.floor.pos(this.tileNum + this.pos));
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		if (this.upspeed != 0f || this.jumpHeight > 0f)
		{
			this.jumpHeight += this.upspeed;
			// Gravity is 0.01 per tick, so a hop that starts at 0.1 peaks near 0.55 after about
			// ten ticks.
			this.upspeed -= 0.01f;
			if (this.jumpHeight < 0f)
			{
				this.jumpHeight = 0f;
				this.upspeed = 0f;
				this.Land();
			}
		}
	}
}
