/*
 * Builds the mine floor. MineFloor.CreatePlan maps each character of a fixed string to one of five
 * decorators, and all five share one MineDecorator that holds the loaded prefabs. Each decorator
 * places its segment prefab (the hole variant if needed), adds a blocker at the segment midpoint
 * when asked, then calls AddDeco. AddDeco rolls independent random chances for gold, lamps, bats,
 * rocks and machinery. Outside demo mode the constructor also registers the blocker sounds,
 * including the one the bats use.
 */
using UnityEngine;

public class MineDecorator
{
  public Object plain, plainHole, left, leftHole, right, rightHole, up, upHole, down, downHole;
  public Object blocker, blockerSmashed;
  public Object blocker2, blockerSmashed2;
  public Object plank, gold, lamp, pipe, fire;
  public Object girder;
  public Object stone, blockerSign, bat;

  /// <summary>
  /// Two rock meshes, picked with equal odds in AddDeco.
  /// </summary>
  public Object[] decoRock;

  /// <summary>
  /// Read only for nextTile when a bat is spawned.
  /// </summary>
  Floor floor;

  public MineDecorator(Floor f)
  {
    floor = f;
    plain = Resources.Load("Models/Mine/MinePlainPrefab");
    plainHole = Resources.Load("Models/Mine/MinePlainHolePrefab");
    up = Resources.Load("Models/Mine/MinePlainUpPrefab");
    upHole = Resources.Load("Models/Mine/MinePlainUpHolePrefab");
    down = Resources.Load("Models/Mine/MinePlainDownPrefab");
    downHole = Resources.Load("Models/Mine/MinePlainDownHolePrefab");
    left = Resources.Load("Models/Mine/MineLeftPrefab");
    leftHole = Resources.Load("Models/Mine/MineLeftHolePrefab");
    right = Resources.Load("Models/Mine/MineRightPrefab");
    rightHole = Resources.Load("Models/Mine/MineRightHolePrefab");
    blocker = Resources.Load("Models/Highrise/HighriseBlockerBoxPrefab");
    blockerSmashed = Resources.Load("Models/Highrise/HighriseBlockerBoxCPrefab");
    blocker2 = Resources.Load("Models/Mine/MineBlockerPrefab");
    blockerSmashed2 = Resources.Load("Models/Mine/MineBlockerSmashedPrefab");
    plank = Resources.Load("Models/Mountain/MountainDecoPlankPrefab");
    decoRock = new Object[2];
    decoRock[0] = Resources.Load("Models/Mine/MineDeco1Prefab");
    decoRock[1] = Resources.Load("Models/Mine/MineDeco2Prefab");
    gold = Resources.Load("Models/Mine/MineDecoGoldPrefab");
    lamp = Resources.Load("Models/Mine/MineDecoLampPrefab");
    pipe = Resources.Load("Models/Mine/MineLavaPipePrefab");
    fire = Resources.Load("Textures/Effects/FirePrefab");
    girder = Resources.Load("Models/Mine/MineDecoGirderPrefab");
    stone = Resources.Load("Models/Canyon/CanyonDecoStonePrefab");
    blockerSign = Resources.Load("Models/Mountain/MountainBlockerSignPrefab");
    bat = Resources.Load("Models/Chasers/BatPrefab");

        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_stone", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_wood", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker3, "blocker_metal", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker4, "bat", 1f, false, 1f);
        }

    }

    /// <summary>
    /// Three equally likely smashable kinds, each with a random yaw and debris sent along q * back:
    /// the box with planks, the mine blocker with stones, or the sign with planks, which reuses the
    /// box's smashed prefab.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        switch (Random.Range(0, 3))
        {
        case 0:
            SmashableBlocker.AddToTile(Sound.Fx.Blocker2, t, p, q * Quaternion.Euler(0, Random.Range(0, 360), 0),
                                          blocker, blockerSmashed, 
					  new SmashableBlockerDebris(plank,
					  1, 3, q * Vector3.back, false));
            break;
	case 1:
            SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t, p, q * Quaternion.Euler(0, Random.Range(0, 360), 0),
                                          blocker2, blockerSmashed2,
					  new SmashableBlockerDebris(stone,
					  1, 3, q * Vector3.back, false));
            break;
	case 2:
            SmashableBlocker.AddToTile(Sound.Fx.Blocker3, t, p, q * Quaternion.Euler(0, Random.Range(0, 360), 0),
                                          blockerSign, blockerSmashed, 
					  new SmashableBlockerDebris(plank,
					  1, 3, q * Vector3.back, false));
            break;
        }  
    }

    /// <summary>
    /// Gold (1 in 16) can appear even over holes; every later item needs a solid segment. Lamps and
    /// bats are 1 in 16 each, rocks 1 in 2. Machinery is only reached after a rock, so it comes to
    /// 1 in 48 per solid segment: a pipe 1 in 144 and a girder 1 in 72.
    /// </summary>
    public void AddDeco(Tile t, Path path, float dy, bool hole)
    {
      if (Random.Range(0, 16) == 0)
	{
	  // Gold
	  Vector3 goldPos = path.mid.t;
	  goldPos.y += dy;
	  t.AddMesh(goldPos, path.mid.q, gold);
	}

      if (hole)
	return;

      if (Random.Range(0, 16) == 0)
	{
	  // Lamps
	  Vector3 lampPos = path.mid.t + path.mid.q * new Vector3(0,dy - 2, -0.3f);
	  t.AddMesh(lampPos, path.mid.q * Quaternion.Euler(Random.Range(-10, 10), 
						     Random.Range(0, 360), 0), 
		    lamp);	  
	}

      if (Random.Range(0, 16) == 0)
	{
	  // Bats
	  GameObject go = t.AddMesh(path.mid.t + new Vector3(Random.Range(-0.3f, 0.3f),
							     dy + 0.1f,
							     Random.Range(-0.3f, 0.3f)),
				    path.mid.q, bat);
	  FlyingDeco b = go.AddComponent<FlyingDeco>();
	  // The bat is tied to the tile index the floor will assign next and plays the Blocker4 sound.
	  b.tileNum = floor.nextTile;
	  b.fx = Sound.Fx.Blocker4;
	}

      if (Random.Range(0, 2) != 0)
	return;

      // Rocks
      float a = Random.Range(0.2f, 0.8f);
      Vector3 v
	= path.m1.t * a + path.m2.t * (1 - a);
      v.y += dy;
      Quaternion q = path.mid.q;
      // Half the rocks are lowered 0.75 and flipped 180 degrees about x; the rest are raised 0.2.
      // Both are pushed back along local z.
      if (Random.Range(0, 2) == 0)
	{
	  v += q * new Vector3(0, -0.75f, -0.65f);
	  q *= Quaternion.Euler(180, 0, 0); 
	}
      else
	{
	  v += q * new Vector3(0, 0.2f, -0.8f);
	}
      q *= Quaternion.Euler(0, Random.Range(0, 360), 0);
      GameObject rock = t.AddMesh(v, q, decoRock[Random.Range(0, 2)]);
      // x and y share one scale from 0.5 to 1, while z varies on its own from 0.4 to 1.2.
      float sx = Random.Range(0.5f, 1.0f);
      rock.transform.localScale = new Vector3(sx, sx, Random.Range(0.4f, 1.2f));

      // Machinery
      if (Random.Range(0, 24) == 0)
	{
	  if (Random.Range(0, 3) == 0)
	    {
	      // Horizontal pipes
	      Vector3 v2 = path.mid.t;
	      v2.y += dy - 1;
	      // The integer Range gives a yaw of 170 to 189 degrees added to the midpoint rotation.
	      q = path.mid.q * Quaternion.Euler(0, Random.Range(170, 190), 0);
	      GameObject go = t.AddMesh(v2, q, pipe);
	      WaterPipe wp = go.AddComponent<WaterPipe>();
	      wp.foam = fire;
	    }
	  else
	    {
	      // Girders
	      Vector3 v2 = path.mid.t;
	      v2.y += dy;
	      q = path.mid.q;
	      t.AddMesh(v2, q, girder);
	    }
	}
    }
}

public class MinePlainDecorator : Decorator
{
  MineDecorator decos;

  public MinePlainDecorator(MineDecorator d)
    {
    decos = d;
    path = new Vector4(2, -0.1f, 0, 0);
  }

  /// <summary>
  /// The five mine decorators differ only in their prefab pair and path vector; Left and Right
  /// differ only in the sign of the last two components.
  /// </summary>
  protected override void Decorate(Path path, float dy, Tile t,
				   bool hole, bool blocker)
    {
      Vector3 v = path.m1.t;
      v.y += dy;
      Quaternion q = path.m1.q;
      if (hole)
	{
	  t.AddMesh(v, q, decos.plainHole);
	}
      else
	{
	  t.AddMesh(v, q, decos.plain);
	}

      if (blocker)
        decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

      decos.AddDeco(t, path, dy, hole);
  }
}

public class MineUpDecorator : Decorator
{
  MineDecorator decos;

  public MineUpDecorator(MineDecorator d)
    {
    decos = d;
    path = new Vector4(2, 0.3f, 0, 0);
  }

  protected override void Decorate(Path path, float dy, Tile t, 
				   bool hole, bool blocker)
    {
      Vector3 v = path.m1.t;
      v.y += dy;
      Quaternion q = path.m1.q;
      if (hole)
	{
	  t.AddMesh(v, q, decos.upHole);
	}
      else
	{
	  t.AddMesh(v, q, decos.up);
	}

      if (blocker)
        decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

      decos.AddDeco(t, path, dy, hole);
  }
}

public class MineDownDecorator : Decorator
{
  MineDecorator decos;

  public MineDownDecorator(MineDecorator d)
    {
    decos = d;
    path = new Vector4(2, -0.5f, 0, 0);
  }

  protected override void Decorate(Path path, float dy, Tile t, 
				   bool hole, bool blocker)
    {
      Vector3 v = path.m1.t;
      v.y += dy;
      Quaternion q = path.m1.q;
      if (hole)
	{
	  t.AddMesh(v, q, decos.downHole);
	}
      else
	{
	  t.AddMesh(v, q, decos.down);
	}

      if (blocker)
        decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

      decos.AddDeco(t, path, dy, hole);
  }
}

public class MineLeftDecorator : Decorator
{
  MineDecorator decos;

  public MineLeftDecorator(MineDecorator d)
    {
    decos = d;
    path = new Vector4(1.847759f, -0.1f, 0.7653668f, -45);
  }

  protected override void Decorate(Path path, float dy, Tile t, 
				  bool hole, bool blocker)
    {
      Vector3 v = path.m1.t;
      v.y += dy;
      Quaternion q = path.m1.q;
      if (hole)
	{
	  t.AddMesh(v, q, decos.leftHole);
	}
      else
	{
	  t.AddMesh(v, q, decos.left);
	}

      if (blocker)
        decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

      decos.AddDeco(t, path, dy, hole);
  }
}

public class MineRightDecorator : Decorator
{
  MineDecorator decos;

  public MineRightDecorator(MineDecorator d)
    {
    decos = d;
    path = new Vector4(1.847759f, -0.1f, -0.7653668f, 45);
  }

  protected override void Decorate(Path path, float dy, Tile t,
				   bool hole, bool blocker)
    {
      Vector3 v = path.m1.t;
      v.y += dy;
      Quaternion q = path.m1.q;
      if (hole)
	{
	  t.AddMesh(v, q, decos.rightHole);
	}
      else
	{
	  t.AddMesh(v, q, decos.right);
	}

      if (blocker)
        decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

      decos.AddDeco(t, path, dy, hole);
    }
}  

public class MineFloor : Floor
{
    public MineFloor()
        : base(null)
    {
    }

    /// <summary>
    /// Every character adds exactly one segment in string order, and characters outside r, l, u, d
    /// and - add none, so the 40 characters give 40 segments.
    /// </summary>
    public override void CreatePlan()
    {
      MineDecorator decos = new MineDecorator(this);
      Decorator lD = new MineLeftDecorator(decos);
      Decorator pD = new MinePlainDecorator(decos);
      Decorator rD = new MineRightDecorator(decos);
      Decorator uD = new MineUpDecorator(decos);
      Decorator dD = new MineDownDecorator(decos);

      Path.Offset offset = new Path.Offset();

      string s = "r-ldrlr-rrlururl-r--r-lrdl-rr-rlr-urlrd-";
      foreach (var c in s)
	{
	  switch (c)
	    {
	    case 'r':
	      paths.Add(new Path(ref offset, rD));
	      break;
	    case 'l':
	      paths.Add(new Path(ref offset, lD));
	      break;
	    case 'u':
	      paths.Add(new Path(ref offset, uD));
	      break;
	    case 'd':
	      paths.Add(new Path(ref offset, dD));
	      break;
	    case '-':
	      paths.Add(new Path(ref offset, pD));
	      break;
	    }
	}
    }
}
