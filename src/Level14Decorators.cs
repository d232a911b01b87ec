/*
 * Lays out this level's track as an ordered list of Path segments, each paired with a Decorator
 * subclass that places floor meshes, walls and optional blockers on a Tile. All decorators share
 * one Level14Decos for prefabs, getWall() and AddBlocker. Where a decorator places extra pieces
 * itself, it steps by an (x, z) offset and a yaw that equal another decorator's path values, e.g.
 * (1.0606601, 0.43933982) and -45 for Level14Inner. Level14Floor.CreatePlan fixes the segment
 * order and threads one Path.Offset by ref through every Path.
 */
using UnityEngine;

public class Level14StairsDecorator : Decorator
{
	private Level14Decos decos;
	
	public Level14StairsDecorator(Level14Decos d)
	{
		decos = d;
		// Same x, z and 15-degree turn as the per-piece step that Level14Outer2Bridge chains by
		// hand, but with a y of -2.
		path = new Vector4(2.897777f, -2.0f, -0.3815f, 15f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{

		Vector3 v = path.m1.t;
		// Vector3 is a struct, so this lifts a copy of path.m1.t and the Path is untouched;
		// blockers at path.mid get the same dy lift.
		v.y += dy;
		t.AddMesh(v, path.m1.q, hole ? decos.stairsHole : decos.stairsPlain );
		t.AddMesh(v, path.m1.q, decos.getWall());
			
		if ( blocker )
		{
			decos.AddBlocker(t, path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}


public class Level14Outer2Bridge : Decorator
{
	private Level14Decos decos;
	
	public Level14Outer2Bridge(Level14Decos d)
	{
		decos = d;
		path = new Vector4(1.3705728f, 0f, -0.78561693f, 97.5f);
	}

	/// <summary>
	/// Static, so one counter is shared by every Level14Outer2Bridge instance and keeps counting
	/// for the life of the process, across floors.
	/// </summary>
	private static int floor = 0;
	
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		floor += 1;
		Vector3 v = path.m1.t;
		v.y += dy;
		t.AddMesh(v, path.m1.q, hole ? decos.outerHole : decos.outerPlain );
		t.AddMesh(v, path.m1.q, decos.getWall());

		Quaternion q = path.m1.q;
		
		// Every fourth call takes this branch: calls 1 to 3 give floor & 3 of 1, 2 and 3, and call
		// 4 gives 0.
		if ((floor & 3) == 0)
		{
			// Move along the current heading first, then left-multiply a 15-degree yaw so the turn
			// is about world up; swapping these lines would offset each piece along the
			// already-turned heading.
			v += q * new Vector3(2.897777f,0f,-0.3815f);
			q = Quaternion.Euler(0f, 15f, 0f) * q;
			
			t.AddMesh(v, q, decos.outerPlain );
			t.AddMesh(v, q, decos.getWall());

						
			v += q * new Vector3(2.897777f,0f,-0.3815f);
			q = Quaternion.Euler(0f, 15f, 0f) * q;
			
			t.AddMesh(v, q, decos.outerPlain );
			// In this branch the second chained piece carries decos.command instead of a wall, and
			// the third and fourth get no wall.
			t.AddMesh(v, q, decos.command );

			v += q * new Vector3(2.897777f,0f,-0.3815f);
			q = Quaternion.Euler(0f, 15f, 0f) * q;

			t.AddMesh(v, q, decos.outerPlain );			
			

			v += q * new Vector3(2.897777f,0f,-0.3815f);
			q = Quaternion.Euler(0f, 15f, 0f) * q;

			t.AddMesh(v, q, decos.outerPlain );			


			v += q * new Vector3(2.897777f,0f,-0.3815f);
			q = Quaternion.Euler(0f, 15f, 0f) * q;
			
			t.AddMesh(v, q, decos.outerPlain );
			t.AddMesh(v, q, decos.getWall());
						

		}
		else
		{
			// Five chained pieces after the first make six, each with plain floor and a wall,
			// turning 15 degrees per piece.
			for (int i=0; i<5; ++i)
			{
				v += q * new Vector3(2.897777f,0f,-0.3815f);
				q = Quaternion.Euler(0f, 15f, 0f) * q;
				
				t.AddMesh(v, q, decos.outerPlain );
				t.AddMesh(v, q, decos.getWall());			
			}
		}
			
		if ( blocker )
		{
			decos.AddBlocker(t, path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}


public class Level14Bridge : Decorator
{
	private Level14Decos decos;
	
	public Level14Bridge(Level14Decos d)
	{
		decos = d;
		path = new Vector4(2.84f, 0f, 0f, 0f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{

		Vector3 v = path.m1.t;
		v.y += dy;
		t.AddMesh(v, path.m1.q, hole ? decos.bridgeHole : decos.bridgePlain );
			
		if ( blocker )
		{
			decos.AddBlocker(t, path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}


public class Level14Bridge2Inner : Decorator
{
	private Level14Decos decos;
	
	public Level14Bridge2Inner(Level14Decos d)
	{
		decos = d;
		path = new Vector4(0.6f,0f,-0.574025f,67.5f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{

		Vector3 v = path.m1.t;
		v.y += dy;
		// The offset in m1's frame mirrors the path vector's z (0.574025 against -0.574025), and
		// the 112.5-degree yaw is right-multiplied, so it turns in the piece's local frame.
		t.AddMesh(v + path.m1.q * new Vector3(0.6f,0f,0.574025f), path.m1.q * Quaternion.Euler(0f,112.5f,0f), hole ? decos.innerHole : decos.innerPlain);
			
		if ( blocker )
		{
			decos.AddBlocker(t, path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}


public class Level14Inner : Decorator
{
	private Level14Decos decos;
	
	public Level14Inner(Level14Decos d)
	{
		decos = d;
		path = new Vector4(1.0606601f, 0f, 0.43933982f, -45f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 v = path.m1.t;
		v.y += dy;
		t.AddMesh(v, path.m1.q, hole ? decos.innerHole : decos.innerPlain);
			
		if ( blocker )
		{
			decos.AddBlocker(t, path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}


public class Level14Inner2Bridge : Decorator
{
	private Level14Decos decos;
	
	public Level14Inner2Bridge(Level14Decos d)
	{
		decos = d;
		path = new Vector4(0.75994015f, 0f, -0.33465782f, 67.5f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 v = path.m1.t;
		v.y += dy;
		t.AddMesh(v, path.m1.q, hole ? decos.innerHole : decos.innerPlain);
		Quaternion q = path.m1.q;
		// Second piece repeats Level14Inner's step and -45-degree turn from the first piece's
		// pose, and is always plain even when hole is true.
		v += q * new Vector3(1.0606601f, 0f, 0.43933982f);
		q = Quaternion.Euler(0f, -45f, 0f) * q;
		t.AddMesh(v, q, decos.innerPlain);
			
		if ( blocker )
		{
			decos.AddBlocker(t, path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}


public class Level14Bridge2Outer : Decorator
{
	private Level14Decos decos;
	
	public Level14Bridge2Outer(Level14Decos d)
	{
		decos = d;
		path = new Vector4(0.6f,0,-1.461391f,97.5f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 v = path.m1.t;
		v.y += dy;
		v += path.m1.q * new Vector3(0.6f,0,1.461391f);
		Quaternion q = Quaternion.Euler(0f, 82.5f, 0f) * path.m1.q;
		t.AddMesh(v, q, hole ? decos.outerHole : decos.outerPlain );
		t.AddMesh(v, q, decos.getWall());
			
		if ( blocker )
		{
			decos.AddBlocker(t, path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}




public class Level14Floor : Floor
{
	public Level14Floor() : base(null) {}
	
	public override void CreatePlan()
	{
		Level14Decos decos = new Level14Decos(this);

		Decorator os = new Level14OuterDecorator(decos);
		Decorator o2 = new Level14Outer2Bridge(decos);
		Decorator ob = new Level14Bridge(decos);
		Decorator bi = new Level14Bridge2Inner(decos);
		Decorator i = new Level14Inner(decos);
		Decorator i2 = new Level14Inner2Bridge(decos);
		Decorator bo = new Level14Bridge2Outer(decos);
		Decorator st = new Level14StairsDecorator(decos);

		// Passed by ref to every Path constructor, so any update one constructor makes is seen by
		// the next; reordering the Adds changes the layout.
		Path.Offset offset = new Path.Offset();
		
		// 32 segments in all: three runs of three outer pieces each ending in stairs, two outer,
		// outer-to-bridge, three bridges, bridge-to-inner, five inner, inner-to-bridge, three
		// bridges, bridge-to-outer, two outer and a final stairs.
		for (int i1 = 0; i1 < 3; ++i1 )
		{
			paths.Add( new Path(ref offset, os) );			
		}
		paths.Add( new Path(ref offset, st) );
		for (int i1 = 0; i1 < 3; ++i1 )
		{
			paths.Add( new Path(ref offset, os) );			
		}
		paths.Add( new Path(ref offset, st) );
		for (int i1 = 0; i1 < 3; ++i1 )
		{
			paths.Add( new Path(ref offset, os) );			
		}
		paths.Add( new Path(ref offset, st) );
		for (int i1 = 0; i1 < 2; ++i1 )
		{
			paths.Add( new Path(ref offset, os) );			
		}
		
		paths.Add( new Path(ref offset, o2) );
		
		for (int i1 = 0; i1 < 3; ++i1 )
		{
			paths.Add( new Path(ref offset, ob) );			
		}

		paths.Add( new Path(ref offset, bi) );
		
		for (int i1 = 0; i1 < 5; ++i1 )
		{
			paths.Add( new Path(ref offset, i) );			
		}

		paths.Add( new Path(ref offset, i2) );

		for (int i1 = 0; i1 < 3; ++i1 )
		{
			paths.Add( new Path(ref offset, ob) );			
		}

		paths.Add( new Path(ref offset, bo) );
		
		paths.Add( new Path(ref offset, os) );
		paths.Add( new Path(ref offset, os) );
		paths.Add( new Path(ref offset, st) );
	}

}
