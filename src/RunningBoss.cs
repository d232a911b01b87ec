/*
 * An animated runner boss. Each tick it shows animation state 1 at speeds up to 0.02 and state 2
 * above that, and it stands on the path at hop height.
 */
using UnityEngine;

public class RunningBoss : AbstractJumpingBoss
{
	private Animator animator;

	public RunningBoss()
	{
	}

	public virtual void Start()
	{
		this.animator = base.GetComponent<Animator>();
		this.animator.SetInteger("AnimStateNumber", 1);
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		// After a catch the speed is negative, so the idle state shows during the pause.
		if (this.speed <= 0.02f)
		{
			this.animator.SetInteger("AnimStateNumber", 1);
		}
		else
		{
			this.animator.SetInteger("AnimStateNumber", 2);
		}
		base.transform.position = this.floor.posRot(this.tileNum + this.pos, out this.rot, 0.25f) + new Vector3(0f, this.jumpHeight, 0f);
		// Faces 270 degrees plus the path yaw, swaying up to 10 degrees with wiggle.
		base.transform.rotation = Quaternion.Euler(0f, 270f + this.rot + 10f * Mathf.Sin(this.wiggle), 0f);
		if (this.shake > 0.05f)
		{
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 30f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 30f * Mathf.Cos(this.time * 947f));
		}
	}
}
