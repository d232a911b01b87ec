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
        // Backward drift along the path heading at the boss's speed.
        Vector3 vector = Quaternion.Euler(0f, rot, 0f) * new Vector3(0f - speed * 1f, 0f, 0f);
		Vector3 vector2 = base.transform.TransformPoint(Vector3.zero + 0.5f * Random.insideUnitSphere);
		// Each step emits either black smoke or fire, each with even odds, from a random point
		// within 0.5 of the centre.
		if (Random.Range(0, 2) == 0)
		{
			GameObject gameObject = (GameObject)Object.Instantiate(smoke);
			gameObject.transform.position = vector2;
			SmokeMover smokeMover = gameObject.AddComponent<SmokeMover>();
			smokeMover.v = vector;
			smokeMover.col = Color.black;
			smokeMover.vel = 0.5f;
			smokeMover.sz = 4f;
		}
		else
		{
			GameObject gameObject2 = (GameObject)Object.Instantiate(fire);
			gameObject2.transform.position = vector2;
			gameObject2.AddComponent<TorchFire>().s = 3f;
		}
	}
}
