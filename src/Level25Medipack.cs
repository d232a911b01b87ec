/*
 * Adds three lives on touch, then launches dust and a sound. It then shrinks away or turns in
 * 45-degree steps, the same way as the level-25 giftbox.
 */
using UnityEngine;

public class Level25Medipack : Powerup
{
	public Level25Medipack()
		: base(Color.black, false)
	{
	}
		
	public override GameObject TouchedByHero(Hero hero)
	{
		Level.hero.level.overlay.AddLives (3);

		collected = true;
		Level25.LaunchDust (transform.position);
		Sound.Play (Sound.Fx.Powerup);
		// Resetting t restarts the collect curve at a scale of about 1, peaking near 3 at t=1.
		t = 0;

		return null;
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
