/*
 * Places the Wall Street corner floor or its hole variant at the segment start, and a blocker at
 * the segment middle when asked. Both points are raised by dy. Unlike the stairs decorator it
 * leaves the tile's bump flag alone.
 */
using UnityEngine;

public class WallstreetCornerDecorator : Decorator {
    
    private WallstreetDecorator decos;
	
    public WallstreetCornerDecorator(WallstreetDecorator d)
    {
        decos = d;
        path = new Vector4(1, 0, -1, 90);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 p_ = path.mid.t;
        p_.y += dy;
        Quaternion q = path.m1.q;
        if (hole)
            t.AddMesh(p, q, decos.WallstreetCornerHolePrefab);
        else
            t.AddMesh(p, q, decos.WallstreetCornerPrefab);
		if (blocker)
			decos.AddBlocker(t, p_, path.mid.q);
    }
}
