/*
 * Launches one firework. Start places it below the camera near the floor bounds with an upward,
 * randomly tilted thrust. Each fixed step accelerates it, applies quadratic drag and leaves two
 * yellow trail sparkles until its fuse runs out. It then bursts into one to three coloured sparkle
 * shells, removes itself and plays the burst sound.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
	private Object sparkle;

	private int t;

	private Vector3 v;

	private Vector3 a;

	public void Start()
	{
		sparkle = Resources.Load("Textures/Effects/FirePrefab");
		Floor floor = Level.current.floor;
		t = Random.Range(20, 50);
		// The horizontal position spans up to 1.2 times the half-extent of the floor bounds on
		// each side of their centre. The height is seven floor heights below the camera.
		base.transform.position = new Vector3(floor.boundCenter.x + Random.Range(-1.2f, 1.2f) * (floor.boundMax.x - floor.boundCenter.x), Camera.main.transform.position.y - floor.floorHeight * 7f, floor.boundCenter.z + Random.Range(-1.2f, 1.2f) * (floor.boundMax.z - floor.boundCenter.z));
		a = new Vector3(0f, 0.05f, 0f) + 0.04f * Random.insideUnitSphere;
        Sound.Play(Sound.Fx.Rocket1, Random.Range(0.9f, 1.1f), 1f);
    }

	/// <summary>
	/// Drag that moves v toward zero by 0.03 v². For example, 0.5 becomes 0.4925 and -0.5 becomes
	/// -0.4925.
	/// </summary>
	private float damp(float v)
	{
		float square = v * v;
		if (v > 0f)
		{
			return v - square * 0.03f;
		}
		return v + square * 0.03f;
	}

	public void FixedUpdate()
	{
		if (--t <= 0)
		{
			// colours is 1 to 7 and works as a bit mask: 1 is red, 2 is blue and 4 is white. At
			// least one shell always bursts, and 7 fires all three.
			int colours = Random.Range(1, 8);
			if ((colours & 1) != 0)
			{
				float power = Random.Range(0.75f, 1.25f);
				// Each shell holds 25 to 49 sparkles, which spread from the rocket's current
				// velocity.
				int count = Random.Range(25, 50);
				while (count > 0)
				{
					((GameObject)Object.Instantiate(sparkle)).AddComponent<Sparkle>().Init(base.transform.position, v, power, new Color(1f, 0.5f, 0.5f));
					count--;
				}
			}
			if ((colours & 2) != 0)
			{
				float power = Random.Range(0.75f, 1.25f);
				int count = Random.Range(25, 50);
				while (count > 0)
				{
					((GameObject)Object.Instantiate(sparkle)).AddComponent<Sparkle>().Init(base.transform.position, v, power, new Color(0.5f, 0.5f, 1f));
					count--;
				}
			}
			if ((colours & 4) != 0)
			{
				float power = Random.Range(0.75f, 1.25f);
				int count = Random.Range(25, 50);
				while (count > 0)
				{
					((GameObject)Object.Instantiate(sparkle)).AddComponent<Sparkle>().Init(base.transform.position, v, power, Color.white);
					count--;
				}
			}
			// Destroy is deferred to the end of the frame, so the sound call after it still runs.
			Object.Destroy(base.gameObject);
            Sound.Play(Sound.Fx.Rocket2, Random.Range(0.9f, 1.1f), 1f);
            return;
		}
		v += a;
		base.transform.position += v;
		// The trail sparkles spawned next get this damped velocity minus twice the thrust, with a
		// spread of only 0.015, so they lag behind the rocket.
		v = new Vector3(damp(v.x), damp(v.y), damp(v.z));
		((GameObject)Object.Instantiate(sparkle)).AddComponent<Sparkle>().Init(base.transform.position, v - a * 2f, 0.03f, Color.yellow);
		((GameObject)Object.Instantiate(sparkle)).AddComponent<Sparkle>().Init(base.transform.position, v - a * 2f, 0.03f, Color.yellow);
	}
}
