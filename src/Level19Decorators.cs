/*
 * Defines three of the Level19 track pieces and the plan that chains them. Each decorator keeps a
 * reference to one shared Level19Decorator, which holds the prefabs, the Bx() and AddBlocker
 * helpers and the deck counter. Level19Floor.CreatePlan builds that helper and one instance of
 * each piece type, then appends Paths in a fixed order with one Path.Offset passed by reference.
 * The stairs piece is the only one here that changes the shared helper, stepping decos.deck on
 * every call.
 */
using UnityEngine;

public class Level19StairsDecorator : Decorator
{
    Level19Decorator decos;

    public Level19StairsDecorator(Level19Decorator d)
    {
        decos = d;
        path = new Vector4(2, -1f, 0, 0);
    }

    /// <summary>
    /// Marks the tile with bump and places the stairs mesh or its hole variant at the lifted first
    /// point. It then adds two railing2 meshes, one unit either side of the midpoint along its
    /// local z axis.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        t.bump = true;
        t.AddMesh(path.m1.t + new Vector3(0, dy, 0), path.m1.q,
            hole ? decos.Level19StairsHolePrefab : decos.Level19StairsPrefab);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q, false);
        t.AddMesh(path.mid.t + path.mid.q*new Vector3(0, dy, 1), path.mid.q, decos.railing2);
        t.AddMesh(path.mid.t + path.mid.q*new Vector3(0, dy, -1), path.mid.q, decos.railing2);

        // decos.deck is shared by every stairs segment and sets the side deck's extra height. It
        // is reset when above 5 and incremented after use, so starting from 0 six calls give 0, 1,
        // 2, 3, 4, 5 and the seventh wraps to 0. The plan's run of six stairs matches that cycle.
        if (decos.deck > 5) decos.deck = 0;
        // The deck sits 2 units ahead along the first point's local z, raised by dy plus the
        // counter. The railing and Bx() mesh are offset from this position, so they rise with it.
        Vector3 pos = path.m1.t + path.m1.q*new Vector3(0, dy + decos.deck, 2);
        t.AddMesh(pos, path.m1.q, decos.Level19PlainPrefab);
        t.AddMesh(pos + path.m1.q*new Vector3(1, 0, -1), path.m1.q, decos.railing);
        t.AddMesh(pos + path.m1.q*new Vector3(0, 0, 2), path.m1.q, decos.Bx());
        decos.deck++;
    }
}

public class Level19CornerR2Decorator : Decorator
{
    Level19Decorator decos;

    public Level19CornerR2Decorator(Level19Decorator d)
    {
        decos = d;
        path = new Vector4(1, 0, -1, 90);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        t.AddMesh(path.m1.t + new Vector3(0, dy, 0), path.m1.q,
            hole ? decos.Level19PlainHolePrefab : decos.Level19PlainPrefab);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q, true);
        // dy sits inside the local vector before rotation, so it is a pure vertical lift only when
        // m1.q turns about y alone. This mesh takes m2's rotation rather than m1's.
        t.AddMesh(path.m1.t + path.m1.q*new Vector3(3, dy, 1), path.m2.q, decos.Bx());
    }
}

public class Level19PreCornerLDecorator : Decorator
{
    Level19Decorator decos;

    public Level19PreCornerLDecorator(Level19Decorator d)
    {
        decos = d;
        path = new Vector4(2, 0, 0, 0);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        t.AddMesh(path.m1.t + new Vector3(0, dy, 0), path.m1.q,
            hole ? decos.Level19PlainHolePrefab : decos.Level19PlainPrefab);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q, true);
        t.AddMesh(path.mid.t + path.mid.q*new Vector3(0, dy, -1), path.mid.q, decos.railing);
        t.AddMesh(path.m1.t + path.m1.q*new Vector3(0, dy, 2), path.m1.q, decos.bc);
    }
}

public class Level19Floor : Floor
{
    public Level19Floor() : base(null)
    {
    }

    /// <summary>
    /// The order of the Add calls is the order the segments are built, all threaded through the one
    /// offset o.
    /// </summary>
    public override void CreatePlan()
    {
        Level19Decorator decos = new Level19Decorator(this);
        Decorator p = new Level19PlainDecorator(decos);
        Decorator lp = new Level19CornerRDecorator(decos);
        Decorator lp2 = new Level19CornerLDecorator(decos);
        Decorator lfp = new Level19StairsDecorator(decos);
        Decorator rfp2 = new Level19CornerR2Decorator(decos);
        Decorator lcp = new Level19PreCornerLDecorator(decos);
        Decorator rcp = new Level19PostCornerLDecorator(decos);
        Path.Offset o = new Path.Offset();
        // spiral up
        paths.Add(new Path(ref o, lp));
        paths.Add(new Path(ref o, lp2));
        paths.Add(new Path(ref o, lfp));
        paths.Add(new Path(ref o, lfp));
        paths.Add(new Path(ref o, lfp));
        paths.Add(new Path(ref o, lfp));
        paths.Add(new Path(ref o, lfp));
        paths.Add(new Path(ref o, lfp));
        paths.Add(new Path(ref o, lp2));
        // level 1 - square
        paths.Add(new Path(ref o, rfp2));
        // Each lcp, lp2, rcp triple is one of the square's four turns, and the straight runs
        // between them are 3, 8 and 3 plain segments.
        paths.Add(new Path(ref o, lcp));
        paths.Add(new Path(ref o, lp2));
        paths.Add(new Path(ref o, rcp));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, lcp));
        paths.Add(new Path(ref o, lp2));
        paths.Add(new Path(ref o, rcp));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, lcp));
        paths.Add(new Path(ref o, lp2));
        paths.Add(new Path(ref o, rcp));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, lcp));
        paths.Add(new Path(ref o, lp2));
        paths.Add(new Path(ref o, rcp));
    }
}
