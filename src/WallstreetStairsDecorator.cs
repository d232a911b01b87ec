/*
 * Places the Wall Street stairs piece or its hole variant at the segment start and sets the tile's
 * bump flag. It adds a blocker at the middle when asked, with both points lifted by dy.
 */
using UnityEngine;

public class WallstreetStairsDecorator : Decorator {
    
    private WallstreetDecorator decos;
	
    public WallstreetStairsDecorator(WallstreetDecorator d)
    {
        decos = d;
       	path = new Vector4(2f, -1, 0, 0); 
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 p_ = path.mid.t;
        p_.y += dy;
        Quaternion q = path.m1.q;
        t.bump = true;
        if (hole)
            t.AddMesh(p, q, decos.WallstreetStairsHolePrefab);
        else
            t.AddMesh(p, q, decos.WallstreetStairsPrefab);
		if (blocker)
			decos.AddBlocker(t, p_, path.mid.q);
    }
}
