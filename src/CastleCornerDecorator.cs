/*
 * Dresses one castle corner tile: the corner mesh, or its hole variant, goes at the path's first
 * marker, a blocker goes at the mid marker when asked, and one random roll may add a single extra
 * prop.
 */
using UnityEngine;


public class CastleCornerDecorator : Decorator
{
	private CastleDecorator decos;
	public CastleCornerDecorator(CastleDecorator d) 
	{
		decos = d;
		path = new Vector4(1, 0, -1, 90);
	}
	
	
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 tp = path.m1.t;
		tp.y += dy;
		Vector3 tpm = path.mid.t;
		tpm.y += dy;
		Quaternion q = path.m1.q;
		t.AddMesh(tp, q, hole ? decos.CastleCornerHolePrefab : decos.CastleCornerPrefab);
		if (blocker) decos.AddBlocker(t, tpm, path.mid.q);
        // Range(0, 20) yields 0 to 19: torch and chains come up 1 time in 20, the standing torch
        // and the chest 2 in 20 each, and 7 to 19 add nothing.
        switch (Random.Range(0, 20)) {
		case 0:
			decos.AddTorch(t.AddMesh(tp, q, decos.torch));
			break;
		case 1:
				t.AddMesh(tp, q, decos.chains);
			break;
		case 2:
		case 5:
			decos.AddTorch2(t.AddMesh(tp + q * new Vector3(2, 0, 1), q * Quaternion.Euler(0, Random.Range(0, 360), 0), decos.torch2));
			break;
		case 3:
			if (!hole) {
				t.AddMesh(tpm + new Vector3(0, -0.5f, 0), q * Quaternion.Euler(0, Random.Range(0, 360), 0), decos.lamp);
			}
			break;
		case 4:
		case 6:
				t.AddMesh(tp + q * new Vector3(2, 0, 1), q * Quaternion.Euler(0, Random.Range(0, 360), 0), decos.chest);
			break;
		}
	}
}
