using UnityEngine;

/// <summary>
/// A submarine boss. It sits 0.75 forward along its heading and sprays water dust in proportion to
/// the distance it travels.
/// </summary>
public class SubBoss : AbstractJumpingBoss
{
	private float f;

	public SubBoss()
	{
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		Vector3 p = this.floor.posRot(this.tileNum + this.pos, out this.rot, 0.25f);
		base.transform.rotation = Quaternion.Euler(0f, this.rot, 0f);
		base.transform.position = p + new Vector3(0f, this.jumpHeight, 0f) + base.transform.rotation * new Vector3(0f, 0f, 0.75f);
		// The accumulator gives about one puff per half tile. At speed 0.2, puffs fall on ticks 1
		// and 3, then 6 and 8.
		this.f += this.speed;
		while (this.f > 0f)
		{
			this.f -= 0.5f;
			// The spray point is rotated with the boss, so it stays at the same local spot as the
			// heading turns.
			Item.LaunchWaterDustSmall(base.transform.position + base.transform.rotation * new Vector3(-2f, 0.25f, 0f));
		}
		if (this.shake > 0.05f)
		{
			this.shake *= 0.95f;
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.shake * 20f * Mathf.Sin(this.time * 1113f), 0f, this.shake * 20f * Mathf.Cos(this.time * 947f));
		}
	}
}
