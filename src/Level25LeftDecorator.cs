/// <summary>
/// Builds left-turn level-25 tiles with a -90 angle, where the canyon left turn uses -45. Decorate
/// places the hole or solid left model at m1 and, when asked, a blocker at the dy-raised midpoint,
/// but never a random prop.
/// </summary>
public class Level25LeftDecorator : Decorator
{
	private Level25Decorator decos;

	public Level25LeftDecorator(Level25Decorator d)
	{
		decos = d;
		path = new UnityEngine.Vector4(1f, 0f, 1f, -90f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		UnityEngine.Vector3 p = path.m1.t;
		p.y += dy;
		UnityEngine.Vector3 p2 = path.mid.t;
		p2.y += dy;
		UnityEngine.Quaternion q = path.m1.q;
		if (hole)
		{
			t.AddMesh(p, q, decos.Level25LeftHolePrefab);
		}
		else
		{
			t.AddMesh(p, q, decos.Level25LeftPrefab);
		}
		if (blocker)
		{
			decos.AddBlocker(t, p2, path.mid.q);
		}
	}
}
