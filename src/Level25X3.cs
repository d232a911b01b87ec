/*
 * On touch it calls Tripple on the hero's tile, then pops out like the other level-25 powerups.
 * When a Tripple reaches this item itself, it runs RunOverByBoss on that tile with Level.boss
 * instead.
 */
using UnityEngine;

public class Level25X3 : Powerup
{
	public Level25X3()
		: base(Color.black, false)
	{
	}

	public override GameObject TouchedByHero(Hero hero)
	{
		Level.hero.level.Tripple(hero.tileNum);

		collected = true;
		Level25.LaunchDust (transform.position);
		Sound.Play (Sound.Fx.Powerup);
		t = 0;

		return null;
	}
	public override void Tripple(Tile t)
	{
		t.RunOverByBoss(Level.boss);
	}

		void FixedUpdate()
		{
			if (collected)
			{
				t += 0.12f;
				float size = 1f / ((t - 1f) * (t - 1f) * 0.66f + 0.33f);
				transform.localScale = new Vector3 (size, size, Mathf.Min(1f, size * 2f));

				if (t > 4f)
				{
					Destroy (gameObject);
				}
			}
			else
			{
				if (++count > 25) {
					count = 0;
					transform.rotation *= Quaternion.Euler (0f, 0f, 45f);
				}
			}
		}

    int count;
}
