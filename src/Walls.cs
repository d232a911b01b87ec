/*
 * Defines more straight and turning pieces for the Wallstreet floor and the plan that chains them.
 * Each piece gets a tile, an anchor p, axis steps dx and dz, and a rotation q. It places the wall
 * returned by decos.hole(hole) plus plain, window and fence meshes at sums of those steps. Some
 * pieces also ask the shared WallstreetDecorator for prop groups. WallstreetFloor.CreatePlan
 * builds one decorator of each kind over a single WallstreetDecorator and strings 32 pieces
 * through one Offset.
 */
using UnityEngine;

public class WS_F2 : WS {
    public WS_F2 (WallstreetDecorator d) : base (d)
    {
        // Same vector as the jail corner piece; WS_H, WS_H2 and WS_J use the mirrored (1, 0, 1,
        // -90).
        path = new Vector4(1.0f, 0.0f, -1f, 90f);
    }
    
    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker)
    {
        // The hole-or-solid wall is turned -90 degrees, and a window one dz further along is
        // turned +90 degrees.
        t.AddMesh(p + dx           , q*Quaternion.Euler  (  0, -90,     0), decos.hole(hole));
        t.AddMesh(p + dx + dz      , q*Quaternion.Euler  (  0,  90,     0), decos.WallstreetDecoWindowPrefab);
    }
}

public class WS_G : WS {
    public WS_G (WallstreetDecorator d) : base (d)
    {
        path = new Vector4(2.0f, 0.0f, 0f, 0f);
    }
    
    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker)
    {
        t.AddMesh(p + dx           , q*Quaternion.Euler  (  0, 180,     0), decos.hole(hole));
        // The plain wall and both fences share the spot p + dx - 2dz. The two fences are at right
        // angles to each other.
        t.AddMesh(p + dx - 2*dz    , q                                   , decos.WallstreetPlainPrefab);
        t.AddMesh(p                , q                                   , decos.WallstreetDecoWindowPrefab);
        t.AddMesh(p + dx - 2*dz    , q                                   , decos.WallstreetDecoFencePrefab);
        t.AddMesh(p + dx - 2*dz    , q*Quaternion.Euler  (  0, -90,     0), decos.WallstreetDecoFencePrefab);
        // The group of four props starts six dx back and two dz back from p, using the piece's own
        // frame.
        decos.AddDeco4(t, p - dx*6 - dz*2, dx, dz, q, false);
    }
}

public class WS_H : WS {
    public WS_H (WallstreetDecorator d) : base (d)
    {
        path = new Vector4(1.0f, 0.0f, 1f, -90f);
    }
    
    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker)
    {
        // Two fence meshes at the same point, one turned -90 degrees, close off two sides.
        t.AddMesh(p + dx           , q*Quaternion.Euler  (  0, -90,     0), decos.hole(hole));
        t.AddMesh(p + dx           , q                                   , decos.WallstreetDecoFencePrefab);
        t.AddMesh(p + dx           , q*Quaternion.Euler  (  0, -90,     0), decos.WallstreetDecoFencePrefab);
    }
}

public class WS_H2 : WS {
    public WS_H2 (WallstreetDecorator d) : base (d)
    {
        path = new Vector4(1.0f, 0.0f, 1f, -90f);
    }
    
    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker)
    {
        t.AddMesh(p + dx           ,q                                    , decos.hole(hole));
        t.AddMesh(p + dx           ,q                                    , decos.WallstreetDecoFencePrefab);
        t.AddMesh(p + dx           ,q*Quaternion.Euler  (  0, -90,     0), decos.WallstreetDecoFencePrefab);
        // Props are laid out from the far side: the origin moves two dz forward, both axes are
        // negated and q is turned 180 degrees. This mirrors the group. Unlike WS_K, it passes
        // true.
        decos.AddDeco2(t, p + 2*dz, -dx, -dz, q * Quaternion.Euler(0f, 180f, 0f), true);
    }
}
public class WS_I : WS {
    public WS_I (WallstreetDecorator d) : base (d)
    {
        path = new Vector4(2.0f, 0.0f, 0f, 0f);
    }
    
    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker)
    {
        t.AddMesh(p + dx           , q                                   , decos.hole(hole));
        // The plain wall faces back toward p, two dz beyond the hole piece.
        t.AddMesh(p + dx + 2*dz    , q*Quaternion.Euler  (  0, 180,     0), decos.WallstreetPlainPrefab);
        t.AddMesh(p + 2*dz         , q                                   , decos.WallstreetDecoWindowPrefab);
        t.AddMesh(p + dx           , q                                   , decos.WallstreetDecoFencePrefab);
    }
}

public class WS_J : WS {
    public WS_J (WallstreetDecorator d) : base (d)
    {
        path = new Vector4(1.0f, 0.0f, 1f, -90f);
    }
    
    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker)
    {
        t.AddMesh(p + dx           ,q                                    , decos.hole(hole));
        t.AddMesh(p + dx           ,q                                    , decos.WallstreetDecoFencePrefab);
        // The single prop uses the same reversed frame as in WS_H2.
        decos.AddDeco1(t, p + dz*2, -dx, -dz, q*Quaternion.Euler(0,180,0));
    }
}

public class WS_K : WS {
    public WS_K (WallstreetDecorator d) : base (d)
    {
        path = new Vector4(2.0f, 0.0f, 0f, 0f);
    }
    
    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker)
    {
        t.AddMesh(p + dx           , q*Quaternion.Euler  (  0, 180,     0), decos.hole(hole));
        t.AddMesh(p + dx - 2*dz    , q                                   , decos.WallstreetPlainPrefab);
        t.AddMesh(p                , q                                   , decos.WallstreetDecoWindowPrefab);
        // The pair of props starts two dx and two dz behind p, in the unflipped frame.
        decos.AddDeco2(t, p - dx*2 -dz*2, dx, dz, q, false);
    }
}

public class WS_L : WS {
    public WS_L (WallstreetDecorator d) : base (d)
    {
        path = new Vector4(1.0f, 0.0f, -1f, 90f);
    }
    
    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker)
    {
        t.AddMesh(p + dx           , q*Quaternion.Euler  (  0, 180,     0), decos.hole(hole));
        t.AddMesh(p                , q                                   , decos.WallstreetDecoWindowPrefab);
        // The second window is one dz along and turned +90 degrees, matching WS_F2's window.
        t.AddMesh(p + dx + dz      , q*Quaternion.Euler  (  0,  90,     0), decos.WallstreetDecoWindowPrefab);
    }
}
public class WS_M : WS {
    public WS_M (WallstreetDecorator d) : base (d)
    {
        path = new Vector4(2.0f, 0.0f, 0f, 0f);
    }
    
    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker)
    {
        // Only the rotated wall and one window; no prop is requested.
        t.AddMesh(p + dx           , q*Quaternion.Euler  (  0, -90,     0), decos.hole(hole));
        t.AddMesh(p                , q, decos.WallstreetDecoWindowPrefab);
    }
}

public class WallstreetFloor : Floor
{
    public WallstreetFloor() : base(null)
    {

    }

    /// <summary>
    /// The order of the calls sets the route. It starts with stairs and ends with a corner, and the
    /// stairs-corner-stairs run appears once in the middle. All 17 decorators are used at least
    /// once.
    /// </summary>
    public override void CreatePlan()
    {
        WallstreetDecorator d = new WallstreetDecorator(this);
        Decorator b = new WallstreetCornerDecorator(d);
        Decorator s = new WallstreetStairsDecorator(d);
        Decorator a = new WS_A(d);
        Decorator say = new WS_B(d);
        Decorator ac = new WS_C(d);
        Decorator ad = new WS_D(d);
        Decorator ae = new WS_E(d);
        Decorator af = new WS_F(d);
        Decorator ag = new WS_F2(d);
        Decorator ah = new WS_G(d);
        Decorator ai = new WS_H(d);
        Decorator aj = new WS_H2(d);
        Decorator ak = new WS_I(d);
        Decorator al = new WS_J(d);
        Decorator am = new WS_K(d);
        Decorator an = new WS_L(d);
        Decorator ap = new WS_M(d);

        Path.Offset o = new Path.Offset();

        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, say));
        paths.Add(new Path(ref o, say));
        paths.Add(new Path(ref o, ac));
        paths.Add(new Path(ref o, ad));
        paths.Add(new Path(ref o, ae));
        paths.Add(new Path(ref o, af));
        paths.Add(new Path(ref o, say));
        paths.Add(new Path(ref o, say));
        paths.Add(new Path(ref o, say));
        paths.Add(new Path(ref o, ah));
        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, b));
        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, ac));
        paths.Add(new Path(ref o, ai));
        paths.Add(new Path(ref o, ak));
        paths.Add(new Path(ref o, al));
        paths.Add(new Path(ref o, ag));
        paths.Add(new Path(ref o, say));
        paths.Add(new Path(ref o, am));
        paths.Add(new Path(ref o, an));
        paths.Add(new Path(ref o, ap));
        paths.Add(new Path(ref o, ac));
        paths.Add(new Path(ref o, ad));
        paths.Add(new Path(ref o, ak));
        paths.Add(new Path(ref o, ak));
        paths.Add(new Path(ref o, aj));
        paths.Add(new Path(ref o, ag));
        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, b));
    }
}
