/*
 * A mountain boss that emits something every fixed step from a random point within half a unit of
 * its centre. With even odds it is either a black smoke puff drifting against the path direction
 * or a torch flame.
 */
using UnityEngine;

public class Level19Boss : MountainBoss
{
	private Object smoke;

	private Object fire;

	public void Start()
	{
		smoke = Resources.Load("Textures/Effects/SmokePrefab");
		fire = Resources.Load("Textures/Effects/FirePrefab");
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
        if (Level.suspended) return;
        Vector3 drift = Quaternion.Euler(0f, rot, 0f) * new Vector3(-speed, 0f, 0f);
		// The random offset is applied before TransformPoint, so the spread is in local units and
		// scales with the boss.
		Vector3 origin = base.transform.TransformPoint(Vector3.zero + 0.5f * Random.insideUnitSphere);
		if (Random.Range(0, 2) == 0)
		{
			GameObject puff = (GameObject)Object.Instantiate(smoke);
			puff.transform.position = origin;
			SmokeMover smokeMover = puff.AddComponent<SmokeMover>();
			smokeMover.v = drift;
			smokeMover.col = Color.black;
			smokeMover.vel = 0.5f;
			smokeMover.sz = 4f;
		}
		else
		{
			GameObject flame = (GameObject)Object.Instantiate(fire);
			flame.transform.position = origin;
			flame.AddComponent<TorchFire>().s = 3f;
		}
	}
}
