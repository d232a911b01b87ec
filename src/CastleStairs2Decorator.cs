/*
 * Builds a castle stair tile flagged as a bump, reusing the Stairs1 meshes instead of having its
 * own.
 */
using UnityEngine;

public class CastleStairs2Decorator : Decorator
{
	private CastleDecorator decos;
	public CastleStairs2Decorator(CastleDecorator d) 
	{
		decos = d;
		path = new Vector4(2.1213202f, -1, 0.87867975f, -45f);
	}
	
	
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 tp = path.m1.t;
		tp.y += dy;
		Vector3 tpm = path.mid.t;
		tpm.y += dy;
        // The mesh is moved one unit back in the marker's frame and yawed -90 degrees, while the
        // blocker keeps the unshifted mid marker.
        tp += path.m1.q * Vector3.back;
        Quaternion q = path.m1.q * Quaternion.Euler(0, -90, 0);
		t.bump = true;
        t.AddMesh(tp, q, hole ? decos.CastleStairs1HolePrefab : decos.CastleStairs1Prefab);
		if (blocker) decos.AddBlocker(t, tpm, path.mid.q);
	}
}
