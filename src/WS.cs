/*
 * Base for the WS_ segment decorators. It lifts the segment start by dy and derives local right
 * and forward axes from its rotation. It then adds any blocker and random litter and hands off to
 * the overload that subclasses fill in.
 */
using UnityEngine;

public class WS : Decorator {

    protected WallstreetDecorator decos;

    public WS(WallstreetDecorator d) {
        decos = d;
    }

    /// <summary>
    /// The path parameter hides the inherited path field, so path.m1 and path.mid here read the
    /// segment passed in.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        Vector3 p = path.m1.t;
        p.y += dy;
        Quaternion q = path.m1.q;
        Vector3 dx = q * Vector3.right;
        Vector3 dz = q * Vector3.forward;
		if (blocker)
			decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
		if (!hole)
			decos.AddLitter(t, p, dx, dz, q);
        Decorate(t, p, dx, dz, q, hole, blocker);
    }

    protected virtual void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker) {
    }
}
