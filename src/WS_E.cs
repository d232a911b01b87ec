/*
 * Straight segment with the walk floor beside p and a second strip two steps forward holding two
 * plain floors, windows and furniture.
 */
using UnityEngine;

public class WS_E : WS {
    public WS_E(WallstreetDecorator d) : base(d) {
        path = new Vector4(2, 0, 0, 0);
    }

    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker) {
        t.AddMesh(p + dx, q, decos.hole(hole));
        t.AddMesh(p + dx + 2 * dz, q * Quaternion.Euler(0, 180, 0), decos.WallstreetPlainPrefab);
        t.AddMesh(p + 3 * dx + 2 * dz, q * Quaternion.Euler(0, 180, 0), decos.WallstreetPlainPrefab);
        t.AddMesh(p + dz * 2, q, decos.WallstreetDecoWindowPrefab);
        t.AddMesh(p + dx * 2 + dz * 2, q, decos.WallstreetDecoWindowPrefab);
        t.AddMesh(p + dx * 3 + dz * 3, q * Quaternion.Euler(0, 90, 0), decos.WallstreetDecoWindowPrefab);
        // Passing -dx, -dz and a 180 degree turn makes AddDeco2 walk backwards from four steps
        // right. Its p + dx lands on p + 3dx + 2dz and its p + 3dx lands on p + dx + 2dz, which
        // are the two plain floors above.
        decos.AddDeco2(t, p + dz * 2 + dx * 4, -dx, -dz, q * Quaternion.Euler(0, 180, 0), true);
    }
}
