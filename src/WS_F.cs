/*
 * Corner segment that places the walk floor or hole one step right of p and a window one step
 * forward of that, turned 90 degrees.
 */
using UnityEngine;

public class WS_F : WS {
    public WS_F(WallstreetDecorator d) : base(d) {
        path = new Vector4(1, 0, -1, 90);
    }

    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker) {
        t.AddMesh(p + dx, q, decos.hole(hole));
        t.AddMesh(p + dx + dz, q * Quaternion.Euler(0, 90, 0), decos.WallstreetDecoWindowPrefab);
    }
}
