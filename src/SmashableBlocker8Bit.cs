/*
 * Blocking item that plays its sound and vanishes when touched by the hero or run over by the
 * boss. The hero is hit, the boss case calls Level25.LaunchDust, and both handlers return null.
 */
using UnityEngine;

public class SmashableBlocker8Bit : Item {
    private Sound.Fx fx;

    public override bool IsBlocking() {
        return true;
    }

    public static GameObject AddToTile(Sound.Fx s, Tile t, Vector3 p, Quaternion q, Object prefab) {
        GameObject go = t.AddItem(p, q, prefab);
        SmashableBlocker8Bit sb = go.AddComponent<SmashableBlocker8Bit>();
        sb.fx = s;
        return go;
    }

    private GameObject Smash() {
        Destroy(gameObject);
        return null;
    }

    public override GameObject TouchedByHero(Hero hero) {
        Sound.PlayR(fx);
        hero.HitByBlocker(transform.position);
        return Smash();
    }

    public override GameObject RunOverByBoss(Boss boss) {
        Sound.PlayDist(fx, transform.position, 1f, 1f);
        Level25.LaunchDust(transform.position);
        return Smash();
    }
}
