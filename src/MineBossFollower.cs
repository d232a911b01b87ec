/*
 * A car that trails a MineBoss by a fixed number of tiles on the same path. It copies the boss's
 * hop height and shake each tick.
 */
using UnityEngine;

public class MineBossFollower : MonoBehaviour
{
	MineBoss boss;
	float behind;
	float side;

	public MineBossFollower() :
		base()
	{ }

	public void Init(MineBoss bos, float beh, float sid)
	{
		this.boss = bos;
		this.behind = beh;
		this.side = sid;
	}

	public void FixedUpdate()
	{
		if (Level.suspended) return;
		float rad = 0;
		int tileNum = this.boss.tileNum;
		float posInTile = this.boss.pos - this.behind;
		// Backs up a tile while the offset is negative. For example, tile 10 with pos 0.3 and
		// behind 0.8 gives tile 9 at 0.5.
		while (posInTile < 0f)
		{
			posInTile += 1f;
			tileNum--;
		}
		Vector3 pos = this.boss.floor.posRot(tileNum + posInTile, out rad, 0.25f);
		base.transform.position = pos + new Vector3(0f, this.boss.jumpHeight, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, this.side + rad, 0f);
		if (this.boss.shake > 0.05f)
		{
			// Only the boss decays shake, so all cars jitter in step.
			base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.boss.shake * 10f * Mathf.Sin(this.boss.time * 1113f), 0f, this.boss.shake * 10f * Mathf.Cos(this.boss.time * 947f));
		}
	}
}
