/*
 * Builds a winding floor from a character string, where '-' adds a straight segment and 'l' and
 * 'r' add turning ones, each decorated by one of three decorators sharing a single
 * Level16Decorator. That shared object loads prefabs once, registers blocker sounds unless in demo
 * mode, picks random blockers and scenery, and holds tankRow, which all three decorators update,
 * so the tank prop depends on the order segments are decorated.
 */
using UnityEngine;

public class Level16Decorator
{
	public Object plain;
	public Object plainHole;
	public Object left;
	public Object leftHole;
	public Object right;
	public Object rightHole;
	
	public Object blocker;
	public Object blockerSmashed;

	public Object plank;

	public Object stone;

	public Object blockerSign;
	public Object blockerSignSmashed;
	public Object tank;
	
	public Object sign;
	public Object box;
	
	public Object tlight;
	public Object exitsign;
	
	/// <summary>
	/// Count of consecutive solid straight tiles since the last hole, turn or tank; holes, left and
	/// right tiles and a placed tank reset it to 0.
	/// </summary>
	public int tankRow;
	
	public Level16Decorator()
	{
		
		plain = Resources.Load("Models/Level16/Level16PlainPrefab");
		plainHole = Resources.Load("Models/Level16/Level16PlainHolePrefab");
		left = Resources.Load("Models/Level16/Level16LeftPrefab");
		leftHole = Resources.Load("Models/Level16/Level16LeftHolePrefab");
		right = Resources.Load("Models/Level16/Level16RightPrefab");
		rightHole = Resources.Load("Models/Level16/Level16RightHolePrefab");
		
		tank = Resources.Load("Models/Level16/Level16DecoTankPrefab");
		blocker = Resources.Load("Models/Canyon/CanyonBlockerPrefab");
		
		blockerSign = Resources.Load("Models/Mountain/MountainBlockerSignPrefab");
		
		blockerSmashed = Resources.Load("Models/Canyon/CanyonBlockerSmashedPrefab");
		blockerSignSmashed = Resources.Load("Models/Highrise/HighriseBlockerBoxCPrefab");
		
		plank = Resources.Load("Models/Canyon/CanyonDecoPlankPrefab");
		box = Resources.Load("Models/Highrise/HighriseBlockerBoxPrefab");
		
		stone = Resources.Load("Models/Canyon/CanyonDecoStonePrefab");
		sign = Resources.Load("Models/Mountain/MountainDecoSignPrefab");

		tlight = Resources.Load("Models/Level16/Level16DecoTLightPrefab");
		exitsign = Resources.Load("Models/Level16/Level16DecoSignPrefab");
		
		if ( !State.demo )
		{
			Sound.Set(Sound.Fx.Blocker1, "blocker_metal",1,false,1);
			Sound.Set(Sound.Fx.Blocker2, "blocker_stone",1,false,1);
			Sound.Set(Sound.Fx.Blocker3, "blocker_wood",1,false,1);
		}
		
	}
	
	public void AddBlocker(Tile t, Vector3 p, Quaternion q)
	{
		// rand is 0 to 3: 0 is a sign with a metal sound, 1 a box with a wood sound, and 2 and 3
		// both fall to the default stone blocker, so stone comes up half the time.
		int rand = UnityEngine.Random.Range(0, 4);
			
		
		switch( rand )
		{
		case 0: 
			SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t, p, q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0),
				blockerSign, blockerSignSmashed, new SmashableBlockerDebris(plank, 1, 3, q * Vector3.back));
			break;
		case 1: 
			SmashableBlocker.AddToTile(Sound.Fx.Blocker3,  t, p, q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0),
				box, blockerSmashed, new SmashableBlockerDebris(plank, 1, 3, q * Vector3.back));
			break;
		default:
			SmashableBlocker.AddToTile(Sound.Fx.Blocker2, t, p, q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0),
				blocker, blockerSmashed, new SmashableBlockerDebris(stone, 1, 3, q * Vector3.back));
			break;
		}
		
	}
	
	public void AddDeco(Tile t, Vector3 p2, Quaternion q2, Vector3 p, Quaternion q)
	{
		// rand is 0 to 19 and only 0 to 5 place anything: 1 in 20 a plank, 3 in 20 a stone, 1 in
		// 20 a sign, 1 in 20 a light or exit sign, and 14 in 20 nothing. p2 and q2 are struct
		// copies, so the jitter does not reach the caller.
		int rand = UnityEngine.Random.Range(0, 20);
		
		switch(rand)
		{
		case 0:
			p2.x += UnityEngine.Random.Range(-0.5f, 0.5f);
			p2.z += UnityEngine.Random.Range(-0.5f, 0.5f);
			q2 *= Quaternion.Euler(0,UnityEngine.Random.Range(0,360), 0);
			t.AddMesh(p2, q2, plank);
			break;
		case 1:
		case 2:
		case 3:
			p2.x += UnityEngine.Random.Range(-0.7f, 0.7f);
			p2.z += UnityEngine.Random.Range(-0.7f, 0.7f);
			q2 *= Quaternion.Euler(0,UnityEngine.Random.Range(0,360), 0);
			t.AddMesh(p2, q2, stone);
			break;
		case 4:
			// The sign is pushed 1.8 back in q2's frame and spun 160 to 199 degrees (integer
			// Range), so it faces roughly the other way, with a small roll of -10 to 9.
			p2 += q2 * new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f),0,-1.8f);
			q2 *= Quaternion.Euler(0, UnityEngine.Random.Range(160, 200), UnityEngine.Random.Range(-10,10));
			t.AddMesh(p2, q2, sign);
			break;
		case 5:
			// Uses the tile pose p, q rather than the mid pose used by the other cases.
			t.AddMesh(p, q, UnityEngine.Random.Range(0, 2) == 0 ? exitsign: tlight);
			break;
		}
	}
}

public class Level16PlainDecorator : Decorator
{
	private Level16Decorator decos;
	
	public Level16PlainDecorator(Level16Decorator d)
	{
		decos = d;
		path = new Vector4(4f, -0.15f, 0f, 0f);

	}
	

	
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 v = path.m1.t;
		v.y += dy;

		Quaternion q = path.m1.q;
		
		if (hole)
		{
			// Trace: hole sets 0, then three solid plains give 1, 2, 3, and only from the third
			// may a tank appear.
			decos.tankRow = 0;
			t.AddMesh(v, q, decos.plainHole);
		}
		else
		{
			decos.tankRow += 1;
			t.AddMesh(v, q, decos.plain);
			// Scenery is skipped where a blocker stands, so the two never share a tile.
			if ( !blocker)
			{
				decos.AddDeco(t,path.mid.t + new Vector3(0f,dy,0f), path.mid.q, v, q);
			}

			// A 1-in-16 roll per eligible tile; placing a tank restarts the count, so two tanks
			// are at least three tiles apart.
			if (decos.tankRow >= 3 && UnityEngine.Random.Range(0,16) == 0)
			{
				t.AddMesh(v, q, decos.tank);
				decos.tankRow = 0;
			}
		}
		
		if ( blocker )
		{
			decos.AddBlocker(t,path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}

public class Level16LeftDecorator : Decorator
{
	private Level16Decorator decos;
	
	public Level16LeftDecorator(Level16Decorator d)
	{
		decos = d;
		path = new Vector4(3.695518f, -0.15f, 1.5307336f, -45f);


	}
	
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 v = path.m1.t;
		v.y += dy;

		Quaternion q = path.m1.q;
		
		// Turning tiles always break the run, so tanks only appear on straight stretches.
		decos.tankRow = 0;
		
		if (hole)
		{
			t.AddMesh(v, q, decos.leftHole);
		}
		else
		{
			t.AddMesh(v, q, decos.left);
			if (!blocker)
			{
				decos.AddDeco(t, path.mid.t + new Vector3(0f,dy,0f), path.mid.q, v, q);
			}
		}
		
		
		if (blocker)
		{
			decos.AddBlocker(t,path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}


public class Level16RightDecorator : Decorator
{
	private Level16Decorator decos;
	
	public Level16RightDecorator(Level16Decorator d)
	{
		decos = d;
		path = new Vector4(3.695518f, -0.15f, -1.5307336f, 45f);


	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 v = path.m1.t;
		v.y += dy;

		Quaternion q = path.m1.q;
		
		decos.tankRow = 0;
		
		if (hole)
		{
			t.AddMesh(v, q, decos.rightHole);
		}
		else
		{
			t.AddMesh(v, q, decos.right);
			if (!blocker)
			{
				decos.AddDeco(t, path.mid.t + new Vector3(0f,dy,0f), path.mid.q, v, q);
			}
		}
		
		
		if (blocker)
		{
			decos.AddBlocker(t,path.mid.t + new Vector3(0f,dy,0f), path.mid.q);
		}
	}
}
public class Level16Floor : Floor
{
	public Level16Floor() : base(null) {}
	
	public override void CreatePlan()
	{
		Level16Decorator decos = new Level16Decorator();
		
		Decorator l = new Level16LeftDecorator(decos);
		Decorator p = new Level16PlainDecorator(decos);
		Decorator r = new Level16RightDecorator(decos);

		Path.Offset offset = new Path.Offset();
		
		// 40 characters: 20 straight, 14 left and 6 right; with left w of -45 and right w of 45
		// the turns sum to -360. Any other character adds no segment.
		string s = "-ll-----llrrll--lr---ll---ll----lrrr--ll";
		
		foreach( char c in s )
		{
			switch(c)
			{
			case 'r':
				paths.Add( new Path(ref offset, r) );
				break;
			case 'l':
				paths.Add( new Path(ref offset, l) );
				break;
			case '-':
				paths.Add( new Path(ref offset, p) );
				break;
			}
		}

	}

}
