/*
 * Blocking item that, when the hero touches it or the boss runs over it, plays its sound and swaps
 * itself for a new copy of its prefab, which Deflate flattens into the ground.
 */
using UnityEngine;

public class Deflate : MonoBehaviour {
    private float s = 1;

    /// <summary>
    /// Each step, s drops by 0.02 and the object sinks 0.02 while x and y widen as z shrinks; the
    /// first step gives scale (1.01, 1.01, 0.98). It stops once s falls below 0.05, after about 48
    /// steps.
    /// </summary>
    public void FixedUpdate() {
        if (s < 0.05f) return;
        s -= 0.02f;
        transform.position += new Vector3(0, -0.02f, 0);
        transform.localScale = new Vector3(1.5f-s/2, 1.5f-s/2, s);
    }
}

public class DeflatingBlocker : Item {
    private Object prefab;
    private Sound.Fx fx;

    public override bool IsBlocking() {
        return true;
    }

    public static void AddToTile(Sound.Fx s, Tile t, Vector3 p, Quaternion q, Object pf) {
        GameObject go = t.AddItem(p, q, pf);
        DeflatingBlocker db = go.AddComponent<DeflatingBlocker>();
        db.prefab = pf;
        db.fx = s;
    }

    private GameObject Smash() {
        GameObject go = (GameObject) Instantiate(prefab);
        go.AddComponent<Deflate>();
        go.transform.position = transform.position;
        go.transform.rotation = transform.rotation;
        Destroy(gameObject);
        return go;
    }

    public override GameObject TouchedByHero(Hero hero) {
        Sound.PlayR(fx);
        hero.HitByBlocker(transform.position);
        return Smash();
    }

    public override GameObject RunOverByBoss(Boss boss) {
        Sound.PlayDist(fx, transform.position, 1f, 1f);
        Item.LaunchDustSmall(transform.position);
        return Smash();
    }
}
