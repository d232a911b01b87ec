/*
 * Places the left mesh or its hole variant, then an optional blocker lifted by dy at the mid
 * marker, and finally shared decorations, which AddDeco receives even for hole tiles along with
 * the hole flag.
 */
using UnityEngine;


public class SubLeftDecorator : Decorator
{
	SubDecorator decos;
	public SubLeftDecorator(SubDecorator d) 
	{
		decos = d;
		path = new Vector4(1.847759f, -0.1f, 0.7653668f, -45);
		
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 tp = path.m1.t;
		tp.y += dy;
		Quaternion q = path.m1.q;
		if (hole)
		{
			t.AddMesh(tp, q, decos.leftHole);		
		}
		else
		{
			t.AddMesh(tp, q, decos.left);
		}
		if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

		decos.AddDeco(t, path, dy, hole);
	}
}
