/*
 * Builds a Tile, marks holes as bumps, then hands it to the overridable Decorate hook for subclass
 * additions.
 */
using UnityEngine;

public class Decorator
{
	virtual protected void Decorate(Path p, float dy, Tile t, bool hole, bool blocker)
	{
	}

	public Vector4 path;

	public Tile CreateTile (Path p, float dy, bool hole, bool blocker)
	{
		Tile t = new Tile();
		t.hole = hole;
		if (hole) t.bump = true;
		Decorate(p, dy, t, hole, blocker);
		return t;
	}

}
