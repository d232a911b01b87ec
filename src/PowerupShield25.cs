/*
 * Gives a 1500 shield on touch and launches dust and a sound. It picks a new random rotation every
 * eighth step and never rescales. It destroys itself about 34 steps after the touch.
 */
using UnityEngine;

public class PowerupShield25 : Powerup
{
	public PowerupShield25()
		: base(Color.black, false)
	{
	}

	int tick;

	void FixedUpdate()
	{
		tick++;
		// (tick & 7) is zero once every 8 ticks.
		if ((tick & 7) == 0) {
			transform.rotation = Item.RandomQuaternion (180f);
		}

		if (collected) {
			t += 0.12f;
			if (t > 4f) {
				Destroy (gameObject);
			}
		}
	}

	public override GameObject TouchedByHero(Hero hero)
	{
		Level.hero.AddShield (1500);

		collected = true;
		Level25.LaunchDust (transform.position);
		Sound.Play (Sound.Fx.Powerup);

		t = 0;

		return null;
	}
}
