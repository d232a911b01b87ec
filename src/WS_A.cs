/*
 * Fills a straight WS segment: the walk floor or hole one step right of p, a plain floor two steps
 * back, a window, and two fences at right angles. AddDeco3 then places a row of furniture along
 * that back strip.
 */
using UnityEngine;

public class WS_A : WS {
    public WS_A(WallstreetDecorator d) : base(d) {
        path = new Vector4(2, 0, 0, 0);
    }

    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker) {
        t.AddMesh(p + dx, q * Quaternion.Euler(0, 180, 0), decos.hole(hole));
        t.AddMesh(p + dx - 2 * dz, q, decos.WallstreetPlainPrefab);
        t.AddMesh(p, q, decos.WallstreetDecoWindowPrefab);
        t.AddMesh(p + dx - 2 * dz, q, decos.WallstreetDecoFencePrefab);
        t.AddMesh(p + dx - 2 * dz, q * Quaternion.Euler(0, 90, 0), decos.WallstreetDecoFencePrefab);
        decos.AddDeco3(t, p - dz * 2, dx, dz, q);
    }
}
