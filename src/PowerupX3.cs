/*
 * On touch it calls Tripple on the hero's tile, then collects like a normal powerup. A Tripple
 * aimed at this item calls RunOverByBoss on its tile with Level.boss.
 */
using UnityEngine;

public class PowerupX3 : Powerup
{
    public PowerupX3()
        : base(new Color(0.49804688f, 0.45898438f, 0.09765625f, 0.5f))
    {
    }

    public override GameObject TouchedByHero(Hero hero)
    {
        Level.hero.level.Tripple(hero.tileNum);
        return base.TouchedByHero(hero);
    }
    public override void Tripple(Tile t)
    {
        t.RunOverByBoss(Level.boss);
    }
}
