/*
 * A blocking item that starts burning once the hero is within 13 units above it, and then spawns
 * flames at random for good. If the hero hits it, the hero is hurt and five black smoke puffs
 * rise. If the hero or the boss hits it, it is swapped for a fresh instance of its own prefab.
 */
using System;
using UnityEngine;

public class BurningBlocker : Item
{
	private UnityEngine.Object prefab;
	private Sound.Fx fx;
	private UnityEngine.Object smoke;
	private UnityEngine.Object fire;
	private bool active;

	public BurningBlocker()
	{
	}

	public override bool IsBlocking()
	{
		return true;
	}

	public static void AddToTile(Sound.Fx s, Tile t, Vector3 p, Quaternion q, UnityEngine.Object pf)
	{
		GameObject obj = t.AddItem(p, q, pf);
		BurningBlocker burningBlocker = obj.AddComponent<BurningBlocker>();
		burningBlocker.prefab = pf;
		burningBlocker.fx = s;
	}

	private GameObject Smash()
	{
		// The new object takes over the position and rotation, and the original is destroyed. The
		// caller receives the replacement.
		GameObject smashed = (GameObject)UnityEngine.Object.Instantiate(this.prefab);
		smashed.transform.position = base.transform.position;
		smashed.transform.rotation = base.transform.rotation;
		UnityEngine.Object.Destroy(base.gameObject);
		return smashed;
	}

	public void Start()
	{
		// Both effect prefabs are loaded here, so TouchedByHero and FixedUpdate rely on Start
		// having run.
		this.smoke = Resources.Load("Textures/Effects/SmokePrefab");
		this.fire = Resources.Load("Textures/Effects/FirePrefab");
	}

	public override GameObject TouchedByHero(Hero hero)
	{
		hero.HitByBlocker(base.transform.position);
		Sound.PlayR(this.fx);
		for (int i = 0; i < 5; i++)
		{
			GameObject puff = (GameObject)UnityEngine.Object.Instantiate(this.smoke);
			puff.transform.position = base.transform.position;
			SmokeMover smokeMover = puff.AddComponent<SmokeMover>();
			smokeMover.col = Color.black;
			smokeMover.vel = 1.5f;
			smokeMover.sz = 1f;
		}
		return this.Smash();
	}

	public override GameObject RunOverByBoss(Boss boss)
	{
		Sound.PlayDist(this.fx, base.transform.position, 1f, 1f);
		Item.LaunchDustSmall(base.transform.position);
		return this.Smash();
	}

	private void FixedUpdate()
	{
		if (!this.active)
		{
			// Activation is one-way. Once the hero drops within 13 units above, the fire keeps
			// burning even after the hero moves off.
			if (Level.hero.gameObject.transform.position.y > base.transform.position.y + 13f)
			{
				return;
			}
			this.active = true;
		}
		// The integer Range excludes its upper bound, giving 0..4, so a flame spawns on one tick
		// in five on average.
		if (UnityEngine.Random.Range(0, 5) == 0)
		{
			GameObject flame = (GameObject)UnityEngine.Object.Instantiate(this.fire);
			flame.transform.position = base.transform.position;
			flame.AddComponent<TorchFire>().s = 4f;
		}
	}
}
