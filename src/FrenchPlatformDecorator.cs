/*
 * Decorates a platform segment: it sets the tile's bump flag and places the platform or
 * platform-hole mesh at the segment start. It also adds an optional blocker at the middle, with
 * both points raised by dy.
 */
using UnityEngine;

public class FrenchPlatformDecorator : Decorator {

    private FrenchDecorator decos;

    public FrenchPlatformDecorator(FrenchDecorator d)
    {
        decos = d;
       	path = new Vector4(0.75f, 0, 0.75f, -90); 
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 p_ = path.mid.t;
        p_.y += dy;
        Quaternion q = path.m1.q;
        t.bump = true;
        if (hole)
            t.AddMesh(p, q, decos.FrenchPlatformHolePrefab);
        else
            t.AddMesh(p, q, decos.FrenchPlatformPrefab);
        if (blocker)
            decos.AddBlocker(t, p_, path.mid.q);
    }
}
