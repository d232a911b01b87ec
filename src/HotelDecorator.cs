/*
 * Builds the hotel floor. HotelFloor.CreatePlan lays out a fixed run of path segments, and each
 * segment is bound to a plain, corner or stairs decorator. All three decorators share one
 * HotelDecorator. When a segment is decorated, its decorator places the segment prefab (the hole
 * variant when the segment has a hole). It then passes HotelDecorator.add the decoration kinds
 * allowed there, and calls AddBlocker if the segment carries a blocker. HotelDecorator loads every
 * prefab once in its constructor and keeps a step counter plus the step at which each kind was
 * last used, so spacing applies across all three decorator types.
 */
using UnityEngine;

public class HotelDecorator
{
/// <summary>
/// Values double as indexes into LastDeco and as the range of the random pick in add, so NumDecos
/// is a count rather than a decoration and must stay last. The C entries are corner placements that
/// add an x offset to the usual one.
/// </summary>
public enum Deco
{
    Exitsign,
    Lamp1,
    Lamp2,
    Painting,
    Plant1,
    Plant2,
    Trashcan,
    Ventilation1,
    Ventilation2,
    Wallclock,
	Lamp2C,
	PlantC,
	TrashcanC,
	NumDecos,
};

public Object exitsign;
public Object lamp1;
public Object lamp2;
public Object painting;
public Object ventilation;
public Object wallclock;
public Object plant;
public Object trashcan;
public Object HotelPlainHolePrefab;
public Object HotelPlain2Prefab;
public Object HotelPlainPrefab;
public Object HotelCornerHolePrefab;
public Object HotelCornerPrefab;
public Object HotelStairsHolePrefab;
public Object HotelStairsPrefab;
/// <summary>
/// Used only when AddBlocker rolls 4, which gives a smashable blocker without debris.
/// </summary>
Object blocker;
Object blockerSmashed;
/// <summary>
/// Indexed by the same roll of 0..3 as fx, so both arrays need four entries in matching order.
/// </summary>
Object[] person = new Object[4];
public Floor floor;
/// <summary>
/// Counts every call to add, including calls that place nothing; the spacing test in add compares
/// LastDeco against it.
/// </summary>
int step;

/// <summary>
/// Sound per person index: index 2 (HotelWomanPrefab) gets Blocker3 and the other three get
/// Blocker2.
/// </summary>
Sound.Fx[] fx = new Sound.Fx[] {Sound.Fx.Blocker2,
	Sound.Fx.Blocker2, Sound.Fx.Blocker3, Sound.Fx.Blocker2};

/// <summary>
/// Every entry starts at 0, so calls 1 to 4 all fail the spacing test (for example 4 - 0 = 4 &lt;
/// 5) and nothing can appear before the fifth call.
/// </summary>
public int[] LastDeco = new int[(int)Deco.NumDecos];

    public HotelDecorator(Floor f)
	{
		floor = f;
        HotelPlainHolePrefab = Resources.Load("Models/Hotel/HotelPlainHolePrefab");
        HotelPlain2Prefab = Resources.Load("Models/Hotel/HotelPlain2Prefab");
        HotelPlainPrefab = Resources.Load("Models/Hotel/HotelPlainPrefab");
        HotelCornerHolePrefab = Resources.Load("Models/Hotel/HotelCornerHolePrefab");
        HotelCornerPrefab = Resources.Load("Models/Hotel/HotelCornerPrefab");
        HotelStairsHolePrefab = Resources.Load("Models/Hotel/HotelStairsHolePrefab");
        HotelStairsPrefab = Resources.Load("Models/Hotel/HotelStairsPrefab");

        exitsign = Resources.Load("Models/Hotel/HotelDecoExitSignPrefab");
        lamp1 = Resources.Load("Models/Hotel/HotelDecoLamp1Prefab");
        lamp2 = Resources.Load("Models/Hotel/HotelDecoLamp2Prefab");
        painting = Resources.Load("Models/Hotel/HotelDecoPaintingPrefab");
        ventilation = Resources.Load("Models/Hotel/HotelDecoVentilationPrefab");
        wallclock = Resources.Load("Models/Hotel/HotelDecoWallClockPrefab");
        plant = Resources.Load("Models/Hotel/HotelDecoPlantPrefab");
        trashcan = Resources.Load("Models/Hotel/HotelDecoTrashcanPrefab");

        blocker = Resources.Load("Models/Hotel/HotelBlockerPrefab");
        blockerSmashed = Resources.Load("Models/Hotel/HotelBlockerSmashedPrefab");

        person[0] = Resources.Load("Models/Wallstreet/PersonSalesmanPrefab");
        person[1] = Resources.Load("Models/Wallstreet/PersonSalesmanPrefab2");
        person[2] = Resources.Load("Models/Hotel/HotelWomanPrefab");
        person[3] = Resources.Load("Models/Hotel/HotelManPrefab");

        // Sounds are registered only outside demo mode; BossIdle is cleared and BossImpact reuses
        // the hop clip with a different third argument from BossHop.
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_stone", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_man", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker3, "blocker_woman", 1f, false, 1f);

            Sound.None(Sound.Fx.BossIdle);
            Sound.Set(Sound.Fx.BossRun, "boss_piano_run", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossHop, "boss_piano_hop", 1f / 4f, false, 1f);
            Sound.Set(Sound.Fx.BossImpact, "boss_piano_hop", 1f / 2f, false, 1f);
        }
	}

    /// <summary>
    /// Rolls one kind uniformly over all NumDecos kinds, not only over d, and places nothing if the
    /// roll is outside d or was used within the last four steps. A list like {Lamp1} therefore
    /// succeeds on at most 1 in 13 calls; at most one mesh is added per call.
    /// </summary>
    public void add(Tile t, Vector3 mid, Quaternion q, Deco[] d)
    {
		++step;
        // ql only rotates the offset vectors into the segment's frame; qt, q turned -90 about y,
        // is the mesh rotation for wall-mounted kinds such as the exit sign, painting, vents and
        // clock.
        Quaternion ql = q * Quaternion.Euler(-90, 0, 0);
        Quaternion qt = q * Quaternion.Euler(0, -90, 0);

        // The integer Range excludes its upper bound, so r is 0..12. Spacing example: a painting
        // placed at step 12 is refused at step 16 (16 - 12 = 4) and allowed again at step 17.
        int r = Random.Range(0, (int)Deco.NumDecos);

		// Space out our Decorations
		if (step - LastDeco[r] < 5)
			return;

		// Membership test against the caller's list; duplicates in d change nothing.
		bool ok = false;
		for (int i = 0; i < d.Length; ++i)
		{
			if ((int)d[i] == r)
			{
				ok = true;
			}
		}

		if (!ok)
			return;

        // Recorded only after both checks pass, so refused rolls don't restart a kind's spacing.
        LastDeco[r] = step;

        // Lamp1 is the one case whose offset, 4 straight down in world space, is not rotated by
        // ql.
        switch (r)
        {
        case (int)Deco.Exitsign:
            t.AddMesh(mid + ql * new Vector3(0, -1f, 1.7f), qt, exitsign);
            break;
        case (int)Deco.Lamp1:
            t.AddMesh(mid + new Vector3(0, -4f, 0), q, lamp1);
            break;
        case (int)Deco.Lamp2:
            t.AddMesh(mid + ql * new Vector3(0, -0.6f, 0), q, lamp2);
            break;
        case (int)Deco.Painting:
            t.AddMesh(mid + ql * new Vector3(0, -1f, 1.5f), qt, painting);
            break;
        case (int)Deco.Plant1:
            t.AddMesh(mid + ql * new Vector3(0, 0.7f, 0), q, plant);
            break;
        case (int)Deco.Plant2:
            t.AddMesh(mid + ql * new Vector3(0, -0.7f, 0), q, plant);
            break;
        case (int)Deco.Trashcan:
            t.AddMesh(mid + ql * new Vector3(0, -0.7f, 0), qt, trashcan);
            break;
        case (int)Deco.Ventilation1:
            t.AddMesh(mid + ql * new Vector3(0, -1f, 0.6f), qt, ventilation);
            break;
        case (int)Deco.Ventilation2:
            t.AddMesh(mid + ql * new Vector3(0, -1f, 2f), qt, ventilation);
            break;
        case (int)Deco.Wallclock:
            t.AddMesh(mid + ql * new Vector3(0, -1f, 1.5f), qt, wallclock);
            break;
		// The corner variants add 0.6 or 0.7 along local x to shift the item sideways; otherwise
		// they match Lamp2, Plant2 and Trashcan.
		case (int)Deco.Lamp2C:
			t.AddMesh(mid + ql * new Vector3(0.6f, -0.6f, 0), q, lamp2);
			break;
		case (int)Deco.PlantC:
			t.AddMesh(mid + ql * new Vector3(0.7f, -0.7f, 0), q, plant);
			break;
		case (int)Deco.TrashcanC:
			t.AddMesh(mid + ql * new Vector3(0.6f, -0.6f, 0), qt, trashcan);
			break;
        }
    }

    /// <summary>
    /// r is 0..4. A roll of 4 (1 in 5) places a smashable blocker with any yaw from 0 to 360. Rolls
    /// 0..3 pick person[r] with sound fx[r] as a running blocker, given the floor's nextTile and a
    /// yaw within ±30 degrees.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        int r = Random.Range(0, 5);
        if (r == 4)
        {
            SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t, p, q * Quaternion.Euler(0, Random.Range(0, 360), 0),
                                                  blocker, blockerSmashed, null);
        }
        else
        {
            RunningBlocker.AddToTile(fx[r], floor, floor.nextTile, t, p, q * Quaternion.Euler(0, Random.Range(-30f, 30f), 0),
                                    person[r]);
        }
    }
}

public class HotelPlainDecorator : Decorator
{
    HotelDecorator decos;

    public HotelPlainDecorator(HotelDecorator d)
	{
        decos = d;
		path = new Vector4(2, 0, 0, 0);
	}

    /// <summary>
    /// v is the m1 point raised by dy and anchors the segment mesh; m is the mid point raised by dy
    /// and anchors decorations and blockers. Hole segments offer no Lamp1, Lamp2 or Plant1, and the
    /// blocker step runs for hole segments too.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t,
				bool hole, bool blocker)
	{
        Vector3 v = path.m1.t;
        v.y += dy;
        Vector3 m = path.mid.t;
        m.y += dy;
        Quaternion q = path.m1.q;
        if (hole)
        {
            t.AddMesh(v, q, decos.HotelPlainHolePrefab);
            decos.add(t, m, q, new HotelDecorator.Deco[] {HotelDecorator.Deco.Exitsign,
                                            HotelDecorator.Deco.Painting,
                                            HotelDecorator.Deco.Plant2,
                                            HotelDecorator.Deco.Trashcan,
                                            HotelDecorator.Deco.Ventilation1,
                                            HotelDecorator.Deco.Ventilation2,
                                            HotelDecorator.Deco.Wallclock});
        }
        else
        {
            // Even odds: half the solid segments use the Plain2 mesh and can only receive Lamp1.
            if (Random.Range(0, 2) == 0)
            {
                t.AddMesh(v, q, decos.HotelPlain2Prefab);
                decos.add(t, m, q, new HotelDecorator.Deco[] {HotelDecorator.Deco.Lamp1});
            }
            else
            {
                t.AddMesh(v, q, decos.HotelPlainPrefab);
                if (!blocker)
                {
                    decos.add(t, m, q, new HotelDecorator.Deco[] {HotelDecorator.Deco.Exitsign,
                                                    HotelDecorator.Deco.Lamp1,
                                                    HotelDecorator.Deco.Lamp2,
                                                    HotelDecorator.Deco.Painting,
                                                    HotelDecorator.Deco.Plant1,
                                                    HotelDecorator.Deco.Plant2,
                                                    HotelDecorator.Deco.Trashcan,
                                                    HotelDecorator.Deco.Ventilation1,
                                                    HotelDecorator.Deco.Ventilation2,
                                                    HotelDecorator.Deco.Wallclock});
                }
                else
                {
                    // With a blocker present, Lamp2, both plants and the trashcan are dropped from
                    // the list.
                    decos.add(t, m, q, new HotelDecorator.Deco[] {HotelDecorator.Deco.Exitsign,
                                                    HotelDecorator.Deco.Lamp1,
                                                    HotelDecorator.Deco.Painting,
                                                    HotelDecorator.Deco.Ventilation1,
                                                    HotelDecorator.Deco.Ventilation2,
                                                    HotelDecorator.Deco.Wallclock});
                }
            }
        }
        // Uses the mid rotation rather than m1's, so the blocker's base orientation can differ
        // from the segment mesh's.
        if (blocker)
            decos.AddBlocker(t, m, path.mid.q);
	}
}

public class HotelCornerDecorator : Decorator
{
    HotelDecorator decos;

    public HotelCornerDecorator(HotelDecorator d)
	{
        decos = d;
		path = new Vector4(1, 0, -1, 90);
	}

    /// <summary>
    /// Unlike the plain decorator, the decoration list here is the same for hole and solid corners,
    /// and it is the only one offering the C variants.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t,
				bool hole, bool blocker)
	{
        Vector3 v = path.m1.t;
        v.y += dy;
        Vector3 m = path.mid.t;
        m.y += dy;
        Quaternion q = path.m1.q;
        if (hole)
        {
            t.AddMesh(v, q, decos.HotelCornerHolePrefab);
        }
        else
        {
            t.AddMesh(v, q, decos.HotelCornerPrefab);
        }
        if (blocker)
            decos.AddBlocker(t, m, path.mid.q);
        decos.add(t, m, q, new HotelDecorator.Deco[] {HotelDecorator.Deco.Exitsign,
                                        HotelDecorator.Deco.Painting,
                                        HotelDecorator.Deco.Ventilation1,
                                        HotelDecorator.Deco.Ventilation2,
                                        HotelDecorator.Deco.Wallclock,
                                        HotelDecorator.Deco.Lamp2C,
                                        HotelDecorator.Deco.PlantC,
                                        HotelDecorator.Deco.TrashcanC});
	}
}

public class HotelStairsDecorator : Decorator
{
    HotelDecorator decos;

    public HotelStairsDecorator(HotelDecorator d)
	{
        decos = d;
		path = new Vector4(2, -1, 0, 0);
	}

    protected override void Decorate(Path path, float dy, Tile t,
				bool hole, bool blocker)
	{
        Vector3 v = path.m1.t;
        v.y += dy;
        Vector3 m = path.mid.t;
        m.y += dy;
        Quaternion q = path.m1.q;
	// Every stairs tile is marked with bump, whether or not it has a hole.
	t.bump = true;
        if (hole)
        {
            t.AddMesh(v, q, decos.HotelStairsHolePrefab);
        }
        else
        {
            t.AddMesh(v, q, decos.HotelStairsPrefab);
        }
        if (blocker)
            decos.AddBlocker(t, m, path.mid.q);
        decos.add(t, m, q, new HotelDecorator.Deco[] {HotelDecorator.Deco.Exitsign,
                                        HotelDecorator.Deco.Painting,
                                        HotelDecorator.Deco.Ventilation1,
                                        HotelDecorator.Deco.Ventilation2,
                                        HotelDecorator.Deco.Wallclock});
	}
}

public class HotelFloor : Floor
{
    public HotelFloor()
        : base(null)
    {
    }

    /// <summary>
    /// A fresh HotelDecorator is made per call and shared by all three decorators, so one step
    /// counter spans the whole floor. The 24 segments form two identical halves of 12: six plain,
    /// corner, plain, two stairs, plain, corner. offset is passed by reference so each Path
    /// constructor can update it for the next.
    /// </summary>
    public override void CreatePlan()
    {
        HotelDecorator decos = new HotelDecorator(this);
        Decorator cD = new HotelCornerDecorator(decos);
        Decorator pD = new HotelPlainDecorator(decos);
        Decorator sD = new HotelStairsDecorator(decos);
        Path.Offset offset = new Path.Offset();

        paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, pD));
		paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, cD));
		paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, sD));
        paths.Add(new Path(ref offset, sD));
		paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, cD));
        paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, pD));
		paths.Add(new Path(ref offset, pD));
		paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, cD));
        paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, sD));
		paths.Add(new Path(ref offset, sD));
        paths.Add(new Path(ref offset, pD));
        paths.Add(new Path(ref offset, cD));
    }
}
