/*
 * Loads the smoke prefab in Start2. After each base placement, about one step in five, it spawns a
 * pale green smoke puff in front of the chaser with no drift of its own.
 */
using UnityEngine;

public class JumpingChaserSmoke : JumpingChaser
{
	private Object smoke;

	protected override void Start2()
	{
		smoke = Resources.Load("Textures/Effects/SmokePrefab");
	}

	protected override void updatePos()
	{
		base.updatePos();
		if (Random.Range(0, 5) == 0)
		{
			GameObject puff = (GameObject)Object.Instantiate(smoke);
			puff.transform.position = base.gameObject.transform.TransformPoint(new Vector3(0f, 0f, 1.3f));
			SmokeMover smokeMover = puff.AddComponent<SmokeMover>();
			smokeMover.v = Vector3.zero;
			smokeMover.col = new Color(0.7f, 1f, 0.5f);
			smokeMover.vel = 0.5f;
			smokeMover.sz = 2f;
		}
	}
}
