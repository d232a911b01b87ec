/*
 * Builds a castle stair tile flagged as a bump: the stair mesh, or its hole variant, plus a second
 * fixed stair piece at the same marker, an optional blocker and no random props.
 */
using UnityEngine;

public class CastleStairs1Decorator : Decorator
{
	private CastleDecorator decos;
	public CastleStairs1Decorator(CastleDecorator d) 
	{
		decos = d;
		path = new Vector4(1.8786798f, -1, -2.1213202f, 45);
	}
	
	
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 tp = path.m1.t;
		tp.y += dy;
		Vector3 tpm = path.mid.t;
		tpm.y += dy;
		Quaternion q = path.m1.q;
		t.bump = true;
        t.AddMesh(tp, q, hole ? decos.CastleStairs1HolePrefab : decos.CastleStairs1Prefab);
        t.AddMesh(tp, q, decos.CastleStairs0Prefab);
		if (blocker) decos.AddBlocker(t, tpm, path.mid.q);
	}
}
