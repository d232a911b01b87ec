/*
 * Chases the hero along the floor's tile sequence. Position is kept as tileNum plus a fractional
 * pos, and subclasses place their models from these. Each tick FixedUpdate turns the hero's lead
 * into a target speed, using a following gap that swings over time and is capped by a shrinking
 * relaxDistance. It then advances tile by tile, calling EnterTile, RunOverByBoss and Jump on the
 * tiles it crosses. When the boss catches the hero it bounces back and pauses, and the engine
 * sounds follow the boss's speed and distance.
 */
using UnityEngine;

public class Boss : Actor
{
	/// <summary>
	/// This caps the following gap. It falls by 0.001 per tick from 20 to 3.5, about 16500 ticks,
	/// so the chase tightens over time.
	/// </summary>
	private float relaxDistance = 20f;

	protected Level level;

	public Floor floor;

	public int tileNum;

	public float pos;

	private int pause;

	public float wiggle;

	public float speed;

	public float time;

	public float shake;

	protected float rot;

	private float overdrive = 1f;

	private int tick;

	private Hero hero;

	protected float overallSpeedLimit = 0.8f;

	private double lastJump = -10.0;

	public Boss()
	{
	}

	public void Init(Level lev, Hero h, int startTile)
	{
		this.level = lev;
		this.floor = lev.floor;
		this.hero = h;
		this.tileNum = startTile;
		Sound.Stop(Sound.Fx.BossRun);
		Sound.Start(Sound.Fx.BossIdle);
	}

	public override float target()
	{
		// The tile position the boss will reach after ten more ticks at its current speed.
		return this.tileNum + this.pos + 10f * this.speed;
	}

	protected virtual void EnterTile(Tile t, int tileNum)
	{
	}

	protected virtual void Jump()
	{
	}

	protected virtual void HitPlayer(Vector3 p)
	{
		Item.LaunchDustBig(p);
		Item.LaunchBossImpact(p);
	}

	public virtual void FixedUpdate()
	{
		if (Level.suspended)
		{
			return;
		}
		this.wiggle += 0.1f * Mathf.Abs(this.speed / 0.07f);
		if (this.relaxDistance > 3.5f)
		{
			this.relaxDistance -= 0.001f;
		}
		// The step is pi/3000, and cos² has period pi, so the gap swings from 1.75 to 31.75 and
		// back every 3000 ticks before the cap applies.
		this.time += 0.0010471976f;
		float gap = Mathf.Cos(this.time);
		gap = 1.75f + 30f * gap * gap;
		if (gap > this.relaxDistance)
		{
			gap = this.relaxDistance;
		}
		this.tick++;
		// Every 100 ticks outside demo mode, overdrive is recomputed. A sceneAge of 210 gives 0.5,
		// so overdrive becomes 1.0175. After 420, it grows by 0.0001 at each check.
		if (this.tick == 100 && !State.demo)
		{
			this.tick = 0;
			float sceneAge = (float)(Level.current.sceneAge / 420.0);
			if (sceneAge < 1f)
			{
				this.overdrive = 1f + sceneAge * 0.035f;
			}
			else
			{
				this.overdrive += 0.0001f;
			}
		}
		float baseSpeed = 0.07f * this.overdrive;
		float lead = this.hero.tileNum - this.tileNum;
		// Speed grows with the hero's lead relative to the gap. A lead of 10 with a gap of 5 at
		// base 0.07 gives 0.14. The result is clamped between baseSpeed and overallSpeedLimit, so
		// a negative lead still gives baseSpeed.
		float targetSpeed = lead / gap * baseSpeed;
		if (targetSpeed < baseSpeed)
		{
			targetSpeed = baseSpeed;
		}
		else if (targetSpeed > this.overallSpeedLimit)
		{
			targetSpeed = this.overallSpeedLimit;
		}
		// During a pause the boss slides on its reversed speed, which decays by 5% per tick. It
		// steps back a tile when pos goes negative and triggers no tile events.
		if (this.pause != 0)
		{
			this.pause--;
			this.pos = this.pos + this.speed;
			if (this.pos < 0f)
			{
				this.pos++;
				this.tileNum--;
			}
			this.speed *= 0.95f;
		}
		else
		{
			this.pos = this.pos + this.speed;
			// Each whole tile crossed is entered in turn, so its items and bumps are never
			// skipped.
			while (this.pos > 1f)
			{
				this.pos--;
				this.tileNum++;
				Tile tile = this.floor.GetTile(this.tileNum);
				if (tile != null)
				{
					this.EnterTile(tile, this.tileNum);
					if (tile.RunOverByBoss(this))
					{
						this.speed *= 0.75f;
					}
					if (tile.bump)
					{
						this.Jump();
						// Jump runs on every bump, but the hop sound plays at most once per 1.5
						// units of scene age.
						if (Level.current.sceneAge >= this.lastJump + 1.5)
						{
							this.lastJump = Level.current.sceneAge;
							Sound.Play(Sound.Fx.BossHop, 1f);
						}
					}
				}
			}
			// Speed drops to the target at once but rises toward it by only 0.00125 per tick.
			if (this.speed >= targetSpeed)
			{
				this.speed = targetSpeed;
			}
			else
			{
				this.speed += 0.00125f;
			}
			// Contact means the hero is on the boss's tile or behind it. The boss then bounces
			// back for 120 ticks.
			if (this.hero.tileNum <= this.tileNum)
			{
				this.pause = 120;
				this.speed = -this.speed;
				this.hero.HitByBoss();
				this.HitPlayer((base.transform.position + this.hero.transform.position) * 0.5f);
				Sound.Play(Sound.Fx.BossImpact, 1f);
				this.shake = 1f;
			}
			else if (this.hero.tileNum > this.tileNum + 2.75f * this.floor.tilesPerFloor)
			{
				this.tileNum = this.tileNum + this.floor.tilesPerFloor;
			}
		}
		this.shake *= 0.95f;
		if (this.pause == 0)
		{
			Sound.Stop(Sound.Fx.BossIdle);
			Sound.Start(Sound.Fx.BossRun);
		}
		else
		{
			Sound.Stop(Sound.Fx.BossRun);
			Sound.Start(Sound.Fx.BossIdle);
		}
		Vector3 offset = base.transform.position - Level.current.drone.tmpLookAt;
		if (offset.x < 0f)
		{
			offset.x = -offset.x;
		}
		if (offset.y < 0f)
		{
			offset.y = -offset.y;
		}
		if (offset.z < 0f)
		{
			offset.z = -offset.z;
		}
		// Fade grows with distance from the drone's look-at point, with vertical distance weighted
		// four times the horizontal, in units of floor height. It is capped at 1, which gives
		// silence.
		float fade = (0.1f * (offset.x + offset.z) + 0.4f * offset.y) / this.floor.floorHeight;
		if (fade >= 1f)
		{
			fade = 1f;
		}
		// Pitch follows speed relative to the base 0.07. A speed of 0.21 gives (3 - 1) / 4 + 1 =
		// 1.5, clamped to 1..2.
		float pitch = this.speed / 0.07f;
		pitch = (pitch - 1f) / 4f + 1f;
		if (pitch < 1f)
		{
			pitch = 1f;
		}
		else if (pitch > 2f)
		{
			pitch = 2f;
		}
		Sound.SetVolumeAndPitch(Sound.Fx.BossIdle, 1f - fade, pitch);
		Sound.SetVolumeAndPitch(Sound.Fx.BossRun, 1f - fade, pitch);
		Sound.SetVolume(Sound.Fx.BossHop, 1f - fade);
	}
}
