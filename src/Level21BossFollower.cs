/*
 * Places one carriage a fixed number of tiles behind a Level21Boss, turned by side degrees. It
 * uses the boss's jump height plus the same 0.15 lift and copies the boss's current shake.
 */
using UnityEngine;

public class Level21BossFollower : MonoBehaviour
{
	private Level21Boss boss;

	private float behind;

	private float side;

	public void Init(Level21Boss bos, float beh, float sid)
	{
		boss = bos;
		behind = beh;
		side = sid;
	}

	public void FixedUpdate()
	{
        if (Level.suspended) return;
		float rot;
		int tile = boss.tileNum;
		float posInTile = boss.pos - behind;
        // Negative positions borrow whole tiles. For example, boss at tile 5 with pos 0.3 and
        // behind 1.6 gives -1.3, then -0.3 at tile 4, then 0.7 at tile 3.
        while (posInTile<0f) { posInTile++; tile--; }
        Vector3 position = boss.floor.posRot(tile + posInTile, out rot);
		base.transform.position = position + new Vector3(0f, boss.jumpHeight + 0.15f, 0f);
		base.transform.rotation = Quaternion.Euler(-90f, side + rot, 0f);
		if (boss.shake > 0.05f)
		{
			base.transform.rotation *= Quaternion.Euler(boss.shake * 10f * Mathf.Sin(boss.time * 1113f), 0f, boss.shake * 10f * Mathf.Cos(boss.time * 947f));
		}
	}
}
