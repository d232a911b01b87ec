/*
 * Mirrors SubLeftDecorator: its path vector differs only in the signs of the last two components,
 * and AddDeco runs even on hole tiles.
 */
using UnityEngine;


public class SubRightDecorator : Decorator
{
	SubDecorator decos;
	public SubRightDecorator(SubDecorator d) 
	{
		decos = d;
		path = new Vector4(1.847759f, -0.1f, -0.7653668f, 45);
		
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 tp = path.m1.t;
		tp.y += dy;
		Quaternion q = path.m1.q;
		if (hole)
		{
			t.AddMesh(tp, q, decos.rightHole);
		}
		else
		{
			t.AddMesh(tp, q, decos.right);
		}
		if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

		decos.AddDeco(t, path, dy, hole);
	}
}
