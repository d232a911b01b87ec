/*
 * Blocking item that, when hit, can fling debris and swap itself for a smashed prefab.
 * SmashableBlockerDebris fixes the piece count on construction and spawns the pieces in Fly. Each
 * piece gets a FallingDebris that applies drag and gravity and destroys it after 150 steps.
 */
using UnityEngine;

public class FallingDebris : MonoBehaviour {
    public Vector3 v;
    public Quaternion rot;
    private int time = 150;

    public void FixedUpdate() {
        transform.position += v;
        transform.rotation *= rot;
        // Velocity loses 3% each step and then gains 0.008 downward.
        v *= 0.97f;
        v.y -= 0.008f;
        if ((time -= 1) == 0) Destroy(gameObject);
    }
}

public class SmashableBlockerDebris {
    private Object prefab;
    private int num;
    private Vector3 away;
    private bool both;

    public SmashableBlockerDebris(Object pf, int min, int max, Vector3 a, bool b = false) {
        prefab = pf;
        // The +1 makes max inclusive, since the integer Random.Range excludes its upper bound.
        num = Random.Range(min, max+1);
        away = a;
        both = b;
    }

    public void Fly(Vector3 p) {
        // num counts down to 0, so a second Fly call spawns nothing.
        while (num > 0) {
            GameObject go = (GameObject) Object.Instantiate(prefab);
            go.transform.position = p + Random.insideUnitSphere*0.25f + new Vector3(0, 0.25f, 0);
            go.transform.rotation = Item.RandomQuaternion(180f);
            FallingDebris f = go.AddComponent<FallingDebris>();
            f.rot = Item.RandomQuaternion(7f);
            f.v = away*0.1f;
            // With both set, about half the pieces fly opposite to away.
            if (both) if (Random.Range(0, 2) == 0) f.v *= -1;
            f.v += Random.insideUnitSphere * 0.05f;
            num--;
        }
    }
}

public class SmashableBlocker : Item {
    private Object smashed;
    private SmashableBlockerDebris debris;
    protected Sound.Fx fx;

    public override bool IsBlocking() {
        return true;
    }

    public static GameObject AddToTile(Sound.Fx s, Tile t, Vector3 p, Quaternion q, Object prefab, Object smashedPrefab, SmashableBlockerDebris d=null) {
        GameObject go = t.AddItem(p, q, prefab);
        SmashableBlocker sb = go.AddComponent<SmashableBlocker>();
        sb.smashed = smashedPrefab;
        sb.debris = d;
        sb.fx = s;
        return go;
    }

    /// <summary>
    /// Debris flies if given. With a smashed prefab the replacement is returned; otherwise the
    /// blocker just vanishes and null is returned.
    /// </summary>
    private GameObject Smash() {
        if (debris != null) debris.Fly(transform.position);
        if (smashed != null) {
            GameObject go = (GameObject) Instantiate(smashed);
            go.transform.position = transform.position;
            go.transform.rotation = transform.rotation;
            Destroy(gameObject);
            return go;
        }
        Destroy(gameObject);
        return null;
    }

    public override GameObject TouchedByHero(Hero hero) {
        hero.HitByBlocker(transform.position);
        Sound.PlayR(fx);
        return Smash();
    }

    public override GameObject RunOverByBoss(Boss boss) {
        Sound.PlayDist(fx, transform.position, 1f, 1f);
        Item.LaunchDustSmall(transform.position);
        return Smash();
    }
}
