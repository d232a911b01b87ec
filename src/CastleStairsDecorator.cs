/*
 * Builds a straight castle stair tile flagged as a bump, with its stair mesh, a wall from the
 * shared alternating pattern, an optional blocker and a random prop roll.
 */
using UnityEngine;

public class CastleStairsDecorator : Decorator
{
	private CastleDecorator decos;
	public CastleStairsDecorator(CastleDecorator d) 
	{
		decos = d;
		path = new Vector4(2, -1f, 0, 0);
	}
	
	
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 tp = path.m1.t;
		tp.y += dy;
		Vector3 tpm = path.mid.t;
		tpm.y += dy;
		Quaternion q = path.m1.q;
		t.bump = true;
        t.AddMesh(tp, q, hole ? decos.CastleStairsHolePrefab : decos.CastleStairsPrefab);
		decos.AddWall(t, tp, q);
		if (blocker) decos.AddBlocker(t, tpm, path.mid.q);
		// With no case 2, only 0, 1 and 3 place a prop, so 17 of 20 rolls add nothing; the lamp is
		// skipped on holes.
		switch(Random.Range(0, 20)) {
		case 0:
			decos.AddTorch(t.AddMesh(tp, q, decos.torch));
			break;
		case 1:
				t.AddMesh(tp, q, decos.chains);
			break;
		case 3:
			if (!hole) {
				t.AddMesh(tpm + new Vector3(0, -0.5f, 0), q * Quaternion.Euler(0, Random.Range(0, 360), 0), decos.lamp);
			}
			break;
		}
	}
}
