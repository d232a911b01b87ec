/*
 * Decorates a stairs segment: it sets bump on the tile and places the stairs or stairs-hole mesh
 * at the segment start. It adds a blocker at the segment middle when asked, with both points
 * lifted by dy.
 */
using UnityEngine;

public class FrenchStairsDecorator : Decorator {

    private FrenchDecorator decos;

    public FrenchStairsDecorator(FrenchDecorator d)
    {
        decos = d;
       	path = new Vector4(1.5f, -1, 0, 0); 
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 p_ = path.mid.t;
        p_.y += dy;
        Quaternion q = path.m1.q;
        t.bump = true;
        if (hole)
            t.AddMesh(p, q, decos.FrenchStairsHolePrefab);
        else
            t.AddMesh(p, q, decos.FrenchStairsPrefab);
        if (blocker)
            decos.AddBlocker(t, p_, path.mid.q);
    }

}
