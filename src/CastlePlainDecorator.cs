/*
 * Dresses a plain castle tile with its floor mesh, a wall from the shared alternating pattern, an
 * optional blocker and one random prop roll.
 */
using UnityEngine;

public class CastlePlainDecorator : Decorator
{
	private CastleDecorator decos;
	public CastlePlainDecorator(CastleDecorator d) 
	{
		decos = d;
		path = new Vector4(2, 0, 0, 0);
	}
	
	
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 tp = path.m1.t;
		tp.y += dy;
		Vector3 tpm = path.mid.t;
		tpm.y += dy;
		Quaternion q = path.m1.q;
		t.AddMesh(tp, q, hole ? decos.CastlePlainHolePrefab : decos.CastlePlainPrefab);
		decos.AddWall(t, tp, q);
		if (blocker) decos.AddBlocker(t, tpm, path.mid.q);
		// Of 0 to 19, values 0 to 5 pick a prop and 6 to 19 add nothing; cases 2 to 5 are skipped
		// on hole tiles.
		switch(Random.Range(0, 20)) {
		case 0:
			decos.AddTorch(t.AddMesh(tp, q, decos.torch));
			break;
		case 1:
				t.AddMesh(tp, q, decos.chains);
			break;
		case 2:
			if (!hole) {
				decos.AddTorch2(t.AddMesh(tp + q * new Vector3(0, 0, -0.7f), q * Quaternion.Euler(0, -22.5f, 0), decos.torch2));
			}
			break;
		case 3:
			if (!hole) {
				t.AddMesh(tpm + new Vector3(0, -0.5f, 0), q * Quaternion.Euler(0, Random.Range(0, 360), 0), decos.lamp);
			}
			break;
		case 4:	
			if (!hole) {
				// The web is stretched 1 to 4 times along its depth and 1 to 2 in the other axes,
				// then placed either as is or flipped 180 degrees.
				float s = Random.Range(1f, 4f);
				float s2 = Random.Range(1f, 2f);
				t.AddMesh(tpm + path.mid.q * new Vector3(0, -0.5f, -0.95f), path.mid.q * Quaternion.Euler(0, Random.Range(0, 2) == 0 ? 0 : 180, 0), decos.web).transform.localScale = new Vector3(s2, s2, s);
			}
			break;
		case 5:
			// The bat is also skipped when a blocker shares the tile; it is tagged with the
			// floor's next tile number and the bat sound bound as Blocker4.
			if (!hole && !blocker) {
				FlyingDeco fd = t.AddMesh(tpm + new Vector3(Random.Range(-0.3f, 0.3f), 0.1f, Random.Range(-0.3f, 0.3f)), path.mid.q, decos.bat).AddComponent<FlyingDeco>();
				fd.tileNum = decos.floor.nextTile;
				fd.fx = Sound.Fx.Blocker4;
			}
			break;
		}
	}
}
