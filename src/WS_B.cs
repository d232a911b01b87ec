/*
 * Builds the same layout as WS_A but without the second fence and the furniture row. It places the
 * walk floor or hole, the back plain floor, a window and one fence.
 */
using UnityEngine;

public class WS_B : WS {
    public WS_B(WallstreetDecorator d) : base(d) {
        path = new Vector4(2, 0, 0, 0);
    }

    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker) {
        t.AddMesh(p + dx, q * Quaternion.Euler(0, 180, 0), decos.hole(hole));
        t.AddMesh(p + dx - 2 * dz, q, decos.WallstreetPlainPrefab);
        t.AddMesh(p, q, decos.WallstreetDecoWindowPrefab);
        t.AddMesh(p + dx - 2 * dz, q, decos.WallstreetDecoFencePrefab);
    }
}
