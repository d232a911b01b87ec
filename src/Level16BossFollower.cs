/*
 * Places a trailing model a fixed number of tiles behind a Level16Boss and copies its jump height
 * and shake, so the two move together. Init must run before the first FixedUpdate, because boss is
 * read there.
 */
using UnityEngine;

public class Level16BossFollower : MonoBehaviour
{
	private Level16Boss boss;

	private float behind;

    public void Init(Level16Boss bos, float beh)
    {
		boss = bos;
		behind = beh;
    }

	public void FixedUpdate()
    {
        if (Level.suspended) return;
        float rot;
        int tile = boss.tileNum;
        float posInTile = boss.pos - behind;
        // Borrows whole tiles while the offset is negative. For example, boss at tile 10 with pos
        // 0.2 and behind 0.6 gives tile 9 with pos 0.6.
        while (posInTile<0f) { posInTile++; tile--; }
        Vector3 position = boss.floor.posRot(tile + posInTile, out rot);
        transform.position = position + new Vector3(0f, boss.jumpHeight, 0f);
        transform.rotation = Quaternion.Euler(-90f, rot, 0f);
        if (boss.shake > 0.05f)
        {
            transform.rotation *= Quaternion.Euler(boss.shake * 10f * Mathf.Sin(boss.time * 1113), 0f, boss.shake * 10f * Mathf.Cos(boss.time * 947));
        }
    }
}
