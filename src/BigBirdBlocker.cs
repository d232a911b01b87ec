/*
 * A blocker bird that waits frozen until the hero comes within one and a half floors, then idles.
 * Once the hero touches it or the boss runs it over, it plays its run animation and flies off on a
 * rising path until its lifespan runs out. The state field moves only forward, from Inactive to
 * Wait to Run, and only Run moves the bird.
 */
using System;
using UnityEngine;

public class BigBirdBlocker : SmashableBlocker
{
	private int lifespan;
	private Vector3 d;

	public int tileNum;

	public int tileNumActivation;

	public BigBirdBlocker.Anim state;

	protected Animation anim;

	public BigBirdBlocker()
	{
	}

	public static void AddToTile(Sound.Fx s, Floor f, int tn, Tile t, Vector3 p, Quaternion q, UnityEngine.Object prefab)
	{
		GameObject bird = t.AddItem(p, q, prefab);
		BigBirdBlocker bigBirdBlocker = bird.AddComponent<BigBirdBlocker>();
		bigBirdBlocker.tileNum = tn;
		// The lifespan counts Run ticks only, so the bird lives 250 ticks after it is triggered.
		bigBirdBlocker.lifespan = 250;
		bigBirdBlocker.fx = s;
		bigBirdBlocker.anim = bird.GetComponent<Animation>();
		bigBirdBlocker.anim["Inactive"].speed = 0f;
		bigBirdBlocker.anim.Play("Inactive");
		// For example, tn 100 with 20 tiles per floor gives (int)(20 * 1.5) = 30, so the bird
		// wakes once the hero passes tile 70.
		bigBirdBlocker.tileNumActivation = tn - (int)(f.tilesPerFloor * 1.5f);
		// The per-tick drift step is 0.05 along the rotated back direction. Its y component grows
		// while the bird runs.
		bigBirdBlocker.d = q * Vector3.back * 0.05f;
	}

	public override GameObject TouchedByHero(Hero hero)
	{
		Sound.PlayR(this.fx);
		hero.HitByBlocker(base.transform.position);
		this.anim["Run"].speed = 1.5f;
		this.anim.Play("Run");
		this.state = BigBirdBlocker.Anim.Run;
		return null;
	}

	public override GameObject RunOverByBoss(Boss boss)
	{
		Sound.PlayDist(this.fx, base.transform.position, 1f, 1f);
		Item.LaunchDustBig(base.transform.position);
		this.anim["Run"].speed = 1.5f;
		this.anim.Play("Run");
		this.state = BigBirdBlocker.Anim.Run;
		return null;
	}

	private void FixedUpdate()
	{
		if (this.state == BigBirdBlocker.Anim.Inactive)
		{
			if (Level.hero.tileNum > this.tileNumActivation)
			{
				this.anim["Idle"].speed = 0.4f;
				this.anim.Play("Idle");
				this.state = BigBirdBlocker.Anim.Wait;
			}
			return;
		}
		if (this.state == BigBirdBlocker.Anim.Wait)
		{
			return;
		}
		// Destruction happens on the 250th Run tick, because the count reaches zero before the
		// move.
		this.lifespan--;
		if (this.lifespan == 0)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		// Adding 0.001 each tick makes the flight path curve upward.
		this.d.y = this.d.y + 0.001f;
		base.transform.position += this.d;
	}

	public enum Anim
	{
		Inactive,
		Wait,
		Run
	}
}
