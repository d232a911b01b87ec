/*
 * Opposite-turn corner where the walk floor and a fence share one spot and the same -90 degree
 * yaw, so the two pieces line up.
 */
using UnityEngine;

public class WS_D : WS {
    public WS_D(WallstreetDecorator d) : base(d) {
        path = new Vector4(1, 0, 1, -90);
    }

    protected override void Decorate(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool hole, bool blocker) {
        t.AddMesh(p + dx, q * Quaternion.Euler(0, -90, 0), decos.hole(hole));
        t.AddMesh(p + dx, q * Quaternion.Euler(0, -90, 0), decos.WallstreetDecoFencePrefab);
    }
}
