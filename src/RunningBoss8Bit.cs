/*
 * A two-frame sprite boss. Two child models swap visibility every 22 ticks to show steps. The boss
 * snaps to tile centres and ignores the hop height, so it moves in whole-tile steps with no
 * landing dust. Hitting the hero throws a burst of level-style dust.
 */
using System;
using UnityEngine;

public class RunningBoss8Bit : AbstractJumpingBoss
{
	private GameObject step1;

	private GameObject step2;

	private GameObject visible;

	private int animtick;

	public RunningBoss8Bit()
	{
	}

	/// <summary>
	/// Hides the old frame by scaling it to zero, so exactly one frame is shown at a time.
	/// </summary>
	private void setVisible(GameObject o)
	{
		if (o == this.visible)
		{
			return;
		}
		this.visible.transform.localScale = Vector3.zero;
		this.visible = o;
		this.visible.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	public virtual void Start()
	{
		this.step1 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Level25/Level25Boss1Prefab"));
		this.step2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Level25/Level25Boss2Prefab"));
		this.step1.transform.parent = base.gameObject.transform;
		this.step2.transform.parent = base.gameObject.transform;
		// Setting visible before the call lets setVisible hide step1 and show step2.
		this.visible = this.step1;
		this.setVisible(this.step2);
	}

	protected override void HitPlayer(Vector3 p)
	{
		for (int i = 0; i < 4; i++)
		{
			// Four dust puffs, each 0.75 up from the hit point plus a random offset within a unit
			// sphere.
			Level25.LaunchDust(p + new Vector3(0f, 0.75f, 0f) + UnityEngine.Random.insideUnitSphere);
		}
	}

	protected override void Land()
	{
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		this.animtick++;
		// Ticks 0 to 21 show step1, 22 to 43 show step2, and so on.
		this.setVisible(((this.animtick / 22 & 1) == 0 ? this.step1 : this.step2));
		// The position uses the tile centre, not pos, and no jumpHeight.
		base.transform.position = this.floor.posRot(this.tileNum + 0.5f, out this.rot, 0.25f);
		base.transform.rotation = Quaternion.Euler(0f, 270f + this.rot + 10f * Mathf.Sin(this.wiggle), 0f);
		if (this.shake > 0.05f)
		{
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 30f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 30f * Mathf.Cos(this.time * 947f));
		}
	}
}
