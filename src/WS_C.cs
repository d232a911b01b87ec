/*
 * Corner segment that places only the walk floor or hole, turned 180 degrees one step right of p,
 * and a window at p.
 */
using UnityEngine;

public class WS_C : WS {
    public WS_C(WallstreetDecorator d) : base(d) {
        path = new Vector4(1, 0, -1, 90);
    }

    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker) {
        t.AddMesh(p + dx, q * Quaternion.Euler(0, 180, 0), decos.hole(hole));
        t.AddMesh(p, q, decos.WallstreetDecoWindowPrefab);
    }
}
