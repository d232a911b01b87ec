/*
 * Builds left-turn canyon tiles from the shared CanyonDecorator. Decorate puts the hole or solid
 * left model at m1, then a blocker at the midpoint or, on solid tiles without a blocker, a random
 * prop, never both.
 */
using UnityEngine;

public class CanyonLeftDecorator : Decorator
{
	private CanyonDecorator decos;

	public CanyonLeftDecorator(CanyonDecorator d)
	{
		decos = d;
		path = new Vector4(1.847759f, -0.1f, 0.7653668f, -45f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 p = path.m1.t;
		p.y += dy;
		Quaternion q = path.m1.q;
		if (hole)
		{
			t.AddMesh(p, q, decos.leftHole);
		}
		else
		{
			t.AddMesh(p, q, decos.left);
			if (!blocker)
			{
				decos.AddDeco(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
			}
		}
		if (blocker)
		{
			decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
		}
	}
}
