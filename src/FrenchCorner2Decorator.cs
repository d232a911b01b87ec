/*
 * Places the French corner piece for one path segment, or its hole variant, on the tile and adds
 * an optional blocker at the segment middle. Both points are raised by dy first. Solid corners
 * sometimes also get scattered leaves.
 */
using UnityEngine;

public class FrenchCorner2Decorator : Decorator {

    private FrenchDecorator decos;

    public FrenchCorner2Decorator(FrenchDecorator d)
    {
        decos = d;
        path = new Vector4(1.25f, 0, -1.25f, 90); 
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 p_ = path.mid.t;
        p_.y += dy;
        Quaternion q = path.m1.q;
        if (hole)
            t.AddMesh(p, q, decos.FrenchCorner2HolePrefab);
        else
            t.AddMesh(p, q, decos.FrenchCorner2Prefab);
        if (blocker)
            decos.AddBlocker(t, p_, path.mid.q);
        // One solid corner in four gets leaves, since the int Random.Range(0, 4) gives 0 to 3. The
        // loop then places 1 to 3 leaves within 0.5 of p, each with a random yaw.
        if (!hole && Random.Range(0, 4) == 0) {
            for (int i = Random.Range(1, 4); i > 0; i--)
                t.AddMesh(p + new Vector3(Random.Range(-0.5f, 0.5f), 0, Random.Range(-0.5f, 0.5f)), q * Quaternion.Euler(0, Random.Range(0, 360), 0), decos.Leaves);
        }
    }
}
