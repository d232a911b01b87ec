/*
 * A car that follows a RollerCoasterBoss a fixed distance back. It takes its own track slope from
 * its trailing position and shares the boss's hop height and shake.
 */
using UnityEngine;

public class RollerCoasterBossFollower : MonoBehaviour
{
	RollerCoasterBoss boss;
	float behind;
	float side;

	public RollerCoasterBossFollower() :
		base()
	{ }

	public void Init(RollerCoasterBoss bos, float beh, float sid)
	{
		this.boss = bos;
		this.behind = beh;
		this.side = sid;
	}

	public void FixedUpdate()
	{
		if (Level.suspended)
		{
			return;
		}
		float rad = 0f;
		int tileNum = this.boss.tileNum;
		float pos = this.boss.pos - this.behind;
		// Backs up a tile while the offset is negative. Tile 10 at 0.3 with behind 2.1 gives tile
		// 8 at 0.2.
		while (pos < 0f)
		{
			pos++;
			tileNum--;
		}
		Vector3 p = this.boss.floor.posRot(tileNum + pos, out rad, 0.25f);
		Vector3 behindPos = this.boss.floor.pos(tileNum + pos - 0.5f);
		// The pitch uses the same slope rule as the lead car, measured at this car's own point, so
		// each car tilts to its own stretch of track.
		float pitch = Mathf.Atan((p.y - behindPos.y) / 1.5f) * Mathf.Rad2Deg;
		base.transform.position = p + new Vector3(0f, this.boss.jumpHeight, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, this.side + rad, 0f) * Quaternion.Euler(0f, pitch, 0f);
		if (this.boss.shake > 0.05f)
		{
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.boss.shake * 10f * Mathf.Sin(this.boss.time * 1113f), 0f, this.boss.shake * 10f * Mathf.Cos(this.boss.time * 947f));
		}
	}
}
