/*
 * Builds a floor of 36 identical segments, each decorated by CircusPlainDecorator, whose path w
 * values sum to 360. CircusDecorator loads every prefab once in its constructor, registers blocker
 * and boss sounds unless in demo mode, and is shared by all segments for random scenery and
 * blocker choice.
 */
using UnityEngine;

public class CircusDecorator
{
	public Object CircusPlainHolePrefab;
	public Object CircusPlainPrefab;
	
	private Object[] person;
		
	private Object[] deco;
		
	private Object blocker;
	private Object blockerSmashed;

	private Object fire;
	
	/// <summary>
	/// Indexed with the same value as person in AddBlocker: 0 pairs Blocker3 with the toga person
	/// and 1 pairs Blocker2 with the soldier.
	/// </summary>
	private Sound.Fx[] fx = new Sound.Fx[] {Sound.Fx.Blocker3, Sound.Fx.Blocker2 };
	
	public Floor floor;
	
	public CircusDecorator(Floor f)
	{
		floor = f;
		
		CircusPlainHolePrefab = Resources.Load("Models/Level15/Level15PlainHolePrefab");
		CircusPlainPrefab = Resources.Load("Models/Level15/Level15PlainPrefab");
		
		deco = new Object[7];
		deco[0] = Resources.Load("Models/Level15/Level15DecoBlanketPrefab");
		deco[1] = Resources.Load("Models/Level15/Level15DecoCurtainPrefab");
		deco[2] = Resources.Load("Models/Level15/Level15DecoDrapesPrefab");
		deco[3] = Resources.Load("Models/Level15/Level15DecoGrapesPrefab");
		deco[4] = Resources.Load("Models/Level15/Level15DecoSailPrefab");
		deco[5] = Resources.Load("Models/Level15/Level15DecoSPQRPrefab");
		deco[6] = Resources.Load("Models/Level15/Level15DecoBandPrefab");
		
		blocker = Resources.Load("Models/Level15/Level15BlockerPrefab");
		blockerSmashed = Resources.Load("Models/Level15/Level15BlockerCPrefab");
				
		fire = Resources.Load("Textures/Effects/FirePrefab");
			
		person = new Object[2];
		person[0] = Resources.Load("Models/Level15/PersonTogaPrefab");
		person[1] = Resources.Load("Models/Level15/PersonSoldierPrefab");
		
		if ( !State.demo )
		{
			Sound.Set(Sound.Fx.Blocker1, "blocker_metal", 1f, false,1);
			Sound.Set(Sound.Fx.Blocker2, "blocker_man", 1f, false,1);
			Sound.Set(Sound.Fx.Blocker3, "blocker_woman", 1f, false,1);
			
			Sound.Set(Sound.Fx.BossRun, "boss_run",1,true);
			Sound.Set(Sound.Fx.BossIdle, "boss_idle",1,true);
			Sound.Set(Sound.Fx.BossHop, "boss_samurai_hop",1,false,1);
		}
	}
	
	public void AddDeco(Tile t, Vector3 p, Quaternion q)
	{
		// Integer Range excludes the max, so rand is 0 to 39 and only 0 to 6 pick a deco: about 7
		// tiles in 40 get one, e.g. 5 places deco[5] and 12 places nothing.
		int rand = UnityEngine.Random.Range(0, 40);
		
		if ( rand < deco.Length)
		{
			t.AddMesh(p, q, deco[rand]);
		}
	}
	
	public void AddBlocker(Tile t, Vector3 p, Quaternion q)
	{
		// rand is 0, 1 or 2; 2 gives a smashable metal blocker with a torch, while 0 and 1 give a
		// running person, so fx and person need at least two entries.
		int rand = UnityEngine.Random.Range(0, 3);
			
		
		if ( rand == 2 )
		{
			GameObject smashable = SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t, p, q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0),
				blocker, blockerSmashed);
			GameObject go = new GameObject();
			go.transform.parent = smashable.transform;
			// The torch sits 1.8 units along the blocker's local z and, being parented, moves and
			// is destroyed with it.
			go.transform.localPosition = new Vector3(0f,0f,1.8f);
			Torch torch = go.AddComponent<Torch>();
			torch.fire = fire;
			torch.r = 0.2f;
		}
		else
		{
			RunningBlocker.AddToTile(fx[rand], floor, floor.nextTile, t, p, q * Quaternion.Euler(0, UnityEngine.Random.Range(-30f, 30f), 0), person[rand]);
		}
	}
}



public class CircusPlainDecorator : Decorator
{
	private CircusDecorator decos;
	
	public CircusPlainDecorator(CircusDecorator d)
	{
		decos = d;
		path = new Vector4(2.952019f, -0.15f, -0.2582682f, 10f);
	}

	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
		Vector3 v = path.m1.t;
		v.y += dy;
		Vector3 cv = path.mid.t;
		cv.y += dy;

		Quaternion q = path.m1.q;
		
		t.AddMesh(v, q, hole ? decos.CircusPlainHolePrefab : decos.CircusPlainPrefab);

		if ( blocker )
		{
			decos.AddBlocker(t, cv, path.mid.q);
		}
		
		// Deco is rolled on every segment, holes and blocker tiles included, at the tile's m1
		// pose.
		decos.AddDeco(t, v, q);
	}
}

public class CircusFloor : Floor
{
	public CircusFloor() : base(null) {}
	
	public override void CreatePlan()
	{
		CircusDecorator decos = new CircusDecorator(this);

		Decorator p = new CircusPlainDecorator(decos);
		
		Path.Offset offset = new Path.Offset();
		for (int i=0; i < 36; ++i)
		{
			paths.Add( new Path(ref offset, p) );
		}
	}

}
