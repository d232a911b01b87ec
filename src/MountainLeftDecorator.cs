/*
 * Builds left-turn mountain tiles. Decorate places the hole or solid left model at m1, then either
 * a blocker at the midpoint or, on solid tiles without a blocker, a random prop.
 */
using UnityEngine;

public class MountainLeftDecorator : Decorator
{
	private MountainDecorator decos;

	public MountainLeftDecorator(MountainDecorator d)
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
