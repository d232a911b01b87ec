/*
 * A boss that walks the floor path and throws an avalanche chunk every fixed step. Each chunk is
 * aimed at the spot about 50 steps of movement ahead, using a speed clamped to 0.01–0.1.
 */
using UnityEngine;

public class Level20Boss : Boss
{
	private Object puff;

	private Object snow;

	public void Start()
	{
		puff = Resources.Load("Textures/Effects/WSmokePrefab");
		snow = Resources.Load("Models/Level20/Level20SnowPrefab");
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
        if (Level.suspended) return;
		base.transform.position = floor.posRot(tileNum + pos, out rot);
		base.transform.rotation = Quaternion.Euler(0f, 90f + rot, 0f);
		int targetTile = tileNum;
		float pace = ((speed < 0.01f) ? 0.01f : ((speed > 0.1f) ? 0.1f : speed));
		// Example: pace 0.03 at pos 0.4 gives targetPos 1.9, which the loop turns into one tile
		// further with 0.9.
		float targetPos = pos + 50f * pace;
		while (targetPos > 1f)
		{
			targetTile++;
			targetPos -= 1f;
		}
		float targetRot;
		Vector3 target = floor.posRot(targetTile + targetPos, out targetRot);
		((GameObject)Object.Instantiate(snow)).AddComponent<Avalanche>().Init(base.transform, target, pace, puff);
	}
}
