/*
 * Builds a castle stair tile whose Decorate matches CastleStairs2Decorator line for line; only the
 * path vector given to the base differs.
 */
using UnityEngine;

public class CastleStairs3Decorator : Decorator
{
    private CastleDecorator decos;
    public CastleStairs3Decorator(CastleDecorator d) {
        decos = d;
        path = new Vector4(2.828427f, -1, 0.17157292f, 45f);
    }
	
	
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 tp = path.m1.t;
		tp.y += dy;
		Vector3 tpm = path.mid.t;
		tpm.y += dy;
        // The mesh shifts one unit back in the marker's frame and turns -90 degrees; the blocker
        // uses the unshifted mid marker.
        tp += path.m1.q * Vector3.back;
        Quaternion q = path.m1.q * Quaternion.Euler(0, -90, 0);
		t.bump = true;
        t.AddMesh(tp, q, hole ? decos.CastleStairs1HolePrefab : decos.CastleStairs1Prefab);
		if (blocker) decos.AddBlocker(t, tpm, path.mid.q);
	}
}
