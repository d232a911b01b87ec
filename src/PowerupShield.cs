/*
 * Gives a 1500 shield on touch. Its FixedUpdate sets a random rotation every step, both idle and
 * while collecting. The idle scale ranges from 0.65 to 0.75. The collect phase uses the same curve
 * as Powerup and destroys the object after t passes 4.
 */
using UnityEngine;

public class PowerupShield : Powerup
{
    public PowerupShield()
        : base(new Color(0f, 0.49804688f, 0f, 0.5f))
    {
    }

    void FixedUpdate()
    {
		if (collected)
		{
			t += 0.12f;
			float size = 1f / ((t - 1f) * (t - 1f) * 0.66f + 0.33f);
			transform.localScale = new Vector3 (size, size, Mathf.Min(1f, size * 2f));

			transform.rotation = Item.RandomQuaternion (180f);

			if (t > 4f) {
				Destroy (gameObject);
			}
		}
		else
		{
			transform.rotation = Item.RandomQuaternion (180f);

			float size = 0.7f + 0.05f * Mathf.Sin (t);
			transform.localScale = new Vector3 (size, size, size);
			t += 0.1f;
		}
    }
	
    public override GameObject TouchedByHero(Hero hero)
    {
		Level.hero.AddShield (1500);
        return base.TouchedByHero(hero);
    }



}
