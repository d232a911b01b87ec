/*
 * Adds three lives through the hero's level overlay, then runs the shared collect animation.
 */
using UnityEngine;

public class PowerupMedipack : Powerup
{
    public PowerupMedipack()
        : base(new Color(0.49804688f, 0.25976562f, 0f, 0.5f))
    {
    }

    public override GameObject TouchedByHero(Hero hero)
    {
		Level.hero.level.overlay.AddLives (3);

		return base.TouchedByHero(hero);
    }
}
