/*
 * Builds right-turn canyon tiles. The path vector mirrors the left turn's by negating its third
 * component and its angle. Decorate places the hole or solid right model at m1, plus a blocker or,
 * on solid tiles only, a prop at the midpoint.
 */
using UnityEngine;

public class CanyonRightDecorator : Decorator
{
	private CanyonDecorator decos;

	public CanyonRightDecorator(CanyonDecorator d)
	{
		decos = d;
		path = new Vector4(1.847759f, -0.1f, -0.7653668f, 45f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 p = path.m1.t;
		p.y += dy;
		Quaternion q = path.m1.q;
		if (hole)
		{
			t.AddMesh(p, q, decos.rightHole);
		}
		else
		{
			t.AddMesh(p, q, decos.right);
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
