/*
 * Builds straight canyon tiles. Decorate puts the hole model, a rare plain2 variant on 1 in 16
 * solid tiles, or the plain model at m1. Only the plain model can get a random prop, and a
 * requested blocker is always added at the midpoint.
 */
using UnityEngine;

public class CanyonPlainDecorator : Decorator
{
	private CanyonDecorator decos;

	public CanyonPlainDecorator(CanyonDecorator d)
	{
		decos = d;
		path = new Vector4(2f, -0.1f, 0f, 0f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 p = path.m1.t;
		p.y += dy;
		Quaternion q = path.m1.q;
		if (hole)
		{
			t.AddMesh(p, q, decos.plainHole);
		}
		else if (Random.Range(0, 16) == 0)
		{
			t.AddMesh(p, q, decos.plain2);
		}
		else
		{
			t.AddMesh(p, q, decos.plain);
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
