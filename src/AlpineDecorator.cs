/*
 * Builds the ski level's track from a string of step codes. AlpineFloor.CreatePlan creates one
 * AlpineDecorator, which loads every prefab and, outside demo mode, the level's sound slots, and
 * hands it to nine small Decorator subclasses, one per track piece. Each character of the step
 * string picks a decorator and appends a Path built with it, and all Paths share one Path.Offset
 * passed by reference. Each decorator's Decorate places its piece's solid or hole mesh at the
 * path's first point lifted by dy. It then asks the shared AlpineDecorator for random flags and,
 * when asked, a random smashable blocker at the path's midpoint.
 */
using UnityEngine;

/**
 * Common shared decorator methods and resources.
 */
public class AlpineDecorator
{
	/// <summary>
	/// Piece prefabs come in pairs, a plain mesh and its Hole variant, and each Mx or MxBy
	/// decorator reads exactly one pair, choosing by its hole argument.
	/// </summary>
	public Object m1;
    public Object m1Hole;
    public Object m2;
    public Object m2Hole;
    public Object m3;
    public Object m3Hole;
    public Object m1b1;
    public Object m1b1Hole;
    public Object m1b2;
    public Object m1b2Hole;
    public Object m1b3;
    public Object m1b3Hole;
    public Object m1b4;
    public Object m1b4Hole;
    public Object m2b2;
    public Object m2b2Hole;
    public Object m2b3;
    public Object m2b3Hole;

    /// <summary>
    /// Blocker prefabs are also paired, intact and smashed, and AddBlocker hands each pair to
    /// SmashableBlocker.AddToTile: treeC goes with tree, blockerSmashed with blocker, and
    /// shedSmashed (loaded from the Highrise folder) with shed.
    /// </summary>
    public Object tree;
    public Object treeC;
    public Object blocker;
    public Object blockerSmashed;
    public Object shed;
    public Object shedSmashed;

    /// <summary>
    /// Used only by AddDeco.
    /// </summary>
    public Object flag1;
    public Object flag2;
    public Object flag3;

    /// <summary>
    /// Resources.Load returns null for a path it cannot find rather than throwing, so a wrong path
    /// is not reported here.
    /// </summary>
    public AlpineDecorator()
    {
        m1 = Resources.Load("Models/Level20/M1Prefab");
        m2 = Resources.Load("Models/Level20/M2Prefab");
        m3 = Resources.Load("Models/Level20/M3Prefab");

        m1b1 = Resources.Load("Models/Level20/M1B1Prefab");
        m1b2 = Resources.Load("Models/Level20/M1B2Prefab");
        m1b3 = Resources.Load("Models/Level20/M1B3Prefab");
        m1b4 = Resources.Load("Models/Level20/M1B4Prefab");
        m2b2 = Resources.Load("Models/Level20/M2B2Prefab");
        m2b3 = Resources.Load("Models/Level20/M2B3Prefab");

        m1Hole = Resources.Load("Models/Level20/M1HolePrefab");
        m2Hole = Resources.Load("Models/Level20/M2HolePrefab");
        m3Hole = Resources.Load("Models/Level20/M3HolePrefab");

        m1b1Hole = Resources.Load("Models/Level20/M1B1HolePrefab");
        m1b2Hole = Resources.Load("Models/Level20/M1B2HolePrefab");
        m1b3Hole = Resources.Load("Models/Level20/M1B3HolePrefab");
        m1b4Hole = Resources.Load("Models/Level20/M1B4HolePrefab");
        m2b2Hole = Resources.Load("Models/Level20/M2B2HolePrefab");
        m2b3Hole = Resources.Load("Models/Level20/M2B3HolePrefab");

        tree = Resources.Load("Models/Level20/TreePrefab");
        treeC = Resources.Load("Models/Level20/TreeCPrefab");
        blocker = Resources.Load("Models/Level20/RockPrefab");
        blockerSmashed = Resources.Load("Models/Mountain/MountainBlockerSmashedPrefab");
        shed = Resources.Load("Models/Mountain/MountainDecoShedPrefab");
        shedSmashed = Resources.Load("Models/Highrise/HighriseBlockerBoxCPrefab");

        flag1 = Resources.Load("Models/Level20/Level20Flag1Prefab");
        flag2 = Resources.Load("Models/Level20/Level20Flag2Prefab");
        flag3 = Resources.Load("Models/Level20/Level20Flag3Prefab");

        // Sound.Set is static and keyed by Fx value. Blocker1, Blocker2 and Blocker3 are the
        // values AddBlocker passes for the rock, shed and tree, so these lines pair the stone,
        // wood and tree sounds with those blockers. In demo mode the slots are left as they were.
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_stone", 1.0f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_wood", 1.0f);
            Sound.Set(Sound.Fx.Blocker3, "blocker_tree", 1.0f);
            Sound.Set(Sound.Fx.BossIdle, "boss_avalanche_idle", 1.0f, true, 1.0f);
            Sound.Set(Sound.Fx.BossRun, "boss_avalanche_run", 1.0f, true, 1.0f);
            Sound.Set(Sound.Fx.BossHop, "boss_avalanche_hop", 1.0f, false, 1.0f);
            // BossImpact is given the same clip as BossHop.
            Sound.Set(Sound.Fx.BossImpact, "boss_avalanche_hop", 1.0f, false, 1.0f);
        }
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so this yields 0 to 5. A 0 (1 in 6) gives
    /// a shed with the wood sound, a 1 (1 in 6) gives a rock with the stone sound, and 2 to 5 (4 in
    /// 6) give a tree.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        switch (UnityEngine.Random.Range(0, 6))
        {
            case 0:
                // The extra yaw is multiplied after q, so it turns the shed about the vertical
                // within the track's own frame, by -20 to 19 whole degrees, and the shed keeps
                // roughly the track's heading.
                SmashableBlocker.AddToTile(Sound.Fx.Blocker2, t, p,
                    q*Quaternion.Euler(0, UnityEngine.Random.Range(-20, 20), 0), shed, shedSmashed);
                break;

            case 1:
                // Rocks and trees may face any way from 0 to 359 degrees.
                SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t, p,
                    q*Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), blocker, blockerSmashed);
                break;

            default:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker3, t, p,
                    q*Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), tree, treeC);
                break;
        }
    }

    /// <summary>
    /// Rolls 0 to 149 once per call. Values 0-9 place flag1 and 10-19 place flag2, 10 in 150 each
    /// (about 6.7%). Exactly 20 places flag3 (1 in 150), and the other 129 values place nothing.
    /// </summary>
    public void AddDeco(Tile t, Vector3 p, Quaternion q)
    {
        int v = UnityEngine.Random.Range(0, 150);
        if (v < 10)
        {
            // flag1 sits 0.45 back along the segment's local z axis and flag2 sits 0.45 forward,
            // and both get a random yaw.
            t.AddMesh(p + (q*new Vector3(0, 0, -0.45f)), q*Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), flag1);
        }
        else if (v < 20)
        {
            t.AddMesh(p + (q*new Vector3(0, 0, 0.45f)), q*Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), flag2);
        }
        else if (v == 20)
        {
            // flag3 uses the segment pose unchanged, with no offset and no random yaw.
            t.AddMesh(p, q, flag3);
        }
    }
}

// Common M1 stairs
public class M1Decorator : Decorator
{
	/// <summary>
	/// Every decorator made in the same CreatePlan shares this one instance, so the prefabs and
	/// sounds are loaded once per plan.
	/// </summary>
	private AlpineDecorator decos;

	public M1Decorator(AlpineDecorator d)
	{
		decos = d;
		// The path vector is stored on the Decorator base and read there. M1 and M2 differ only in
		// the sign of the third component and of the angle, and M3 uses the same values as M2.
		path = new Vector4(1.91342f, -0.2f, 0.3806f, -22.5f);
	}

	/// <summary>
	/// Lifts the first point by dy and adds this piece's mesh, using the hole variant when hole is
	/// true. It then rolls flags at that same pose. Only when blocker is true does it add a blocker
	/// at the midpoint, lifted by the same dy so it stays level with the mesh.
	/// </summary>
	protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
	{
        Vector3 pos = path.m1.t;
        pos.y += dy;
        Quaternion rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1Hole : decos.m1);
        decos.AddDeco(t, pos, rot);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

// Common M2 stairs
public class M2Decorator : Decorator
{
    private AlpineDecorator decos;

    public M2Decorator(AlpineDecorator d)
    {
        decos = d;
        path = new Vector4(1.91342f, -0.2f, -0.3806f, 22.5f);
    }

    /// <summary>
    /// Same steps as M1Decorator.Decorate, using the m2 pair.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 pos = path.m1.t;
        pos.y += dy;
        Quaternion rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m2Hole : decos.m2);
        decos.AddDeco(t, pos, rot);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

// Common M3 stairs
public class M3Decorator : Decorator
{
    private AlpineDecorator decos;

    public M3Decorator(AlpineDecorator d)
    {
        decos = d;
        path = new Vector4(1.91342f, -0.2f, -0.3806f, 22.5f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 pos = path.m1.t;
        pos.y += dy;
        Quaternion rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m3Hole : decos.m3);
        decos.AddDeco(t, pos, rot);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

// Common M1B1 same height decorator
public class M1B1Decorator : Decorator
{
    private AlpineDecorator decos;

    public M1B1Decorator(AlpineDecorator d)
    {
        decos = d;
        // Every MxBy decorator uses this straight vector, with zero third component and zero
        // angle, unlike the stairs pieces.
        path = new Vector4(2.5f, -0.2f, 0, 0);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 pos = path.m1.t;
        pos.y += dy;
        Quaternion rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1b1Hole : decos.m1b1);
        decos.AddDeco(t, pos, rot);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
};

// Common M1B2 same height decorator
public class M1B2Decorator : Decorator
{
    private AlpineDecorator decos;

    public M1B2Decorator(AlpineDecorator d)
    {
        decos = d;
        path = new Vector4(2.5f, -0.2f, 0, 0);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 pos = path.m1.t;
        pos.y += dy;
        Quaternion rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1b2Hole : decos.m1b2);
        decos.AddDeco(t, pos, rot);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
};

// Common M1B3 same height decorator
public class M1B3Decorator : Decorator
{
    private AlpineDecorator decos;

    public M1B3Decorator(AlpineDecorator d)
    {
        decos = d;
        path = new Vector4(2.5f, -0.2f, 0, 0);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 pos = path.m1.t;
        pos.y += dy;
        Quaternion rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1b3Hole : decos.m1b3);
        decos.AddDeco(t, pos, rot);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
};

// Common M1B4 same height decorator
public class M1B4Decorator : Decorator
{
    private AlpineDecorator decos;

    public M1B4Decorator(AlpineDecorator d)
    {
        decos = d;
        path = new Vector4(2.5f, -0.2f, 0, 0);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 pos = path.m1.t;
        pos.y += dy;
        Quaternion rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1b4Hole : decos.m1b4);
        decos.AddDeco(t, pos, rot);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
};

// Common M2B2 same height decorator
public class M2B2Decorator : Decorator
{
    private AlpineDecorator decos;

    public M2B2Decorator(AlpineDecorator d)
    {
        decos = d;
        path = new Vector4(2.5f, -0.2f, 0, 0);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 pos = path.m1.t;
        pos.y += dy;
        Quaternion rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m2b2Hole : decos.m2b2);
        decos.AddDeco(t, pos, rot);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
};

// Common M2B3 same height decorator
public class M2B3Decorator : Decorator
{
    private AlpineDecorator decos;

    public M2B3Decorator(AlpineDecorator d)
    {
        decos = d;
        path = new Vector4(2.5f, -0.2f, 0, 0);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 pos = path.m1.t;
        pos.y += dy;
        Quaternion rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m2b3Hole : decos.m2b3);
        decos.AddDeco(t, pos, rot);
        if (blocker)
            decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
};

public class AlpineFloor : Floor
{
    public AlpineFloor() : base(null)
    {
    }

    /// <summary>
    /// Builds one decorator per piece type up front and reuses it for every segment of that type.
    /// All of them share the single AlpineDecorator.
    /// </summary>
    public override void CreatePlan()
    {
        AlpineDecorator decos = new AlpineDecorator();
        Decorator M1 = new M1Decorator(decos);
        Decorator M2 = new M2Decorator(decos);
        Decorator M3 = new M3Decorator(decos);
        Decorator M1B1 = new M1B1Decorator(decos);
        Decorator M1B2 = new M1B2Decorator(decos);
        Decorator M1B3 = new M1B3Decorator(decos);
        Decorator M1B4 = new M1B4Decorator(decos);
        Decorator M2B2 = new M2B2Decorator(decos);
        Decorator M2B3 = new M2B3Decorator(decos);
        // The same offset goes by reference to every Path constructor, so whatever one constructor
        // writes to it is what the next one starts from.
        Path.Offset o = new Path.Offset();
        // Codes: l is M1, r is M2, R is M3, digits 1-4 are M1B1 to M1B4, 5 is M2B2 and 6 is M2B3.
        // The forty characters give forty segments in string order, and a character with no case
        // adds nothing.
        string steps = "llR1lllllllllR1lll1234rrrr4rrrrrrrr44561";
        foreach (char n in steps)
        {
            switch (n)
            {
                case 'R':
                    paths.Add(new Path(ref o, M3));
                    break;
                case 'r':
                    paths.Add(new Path(ref o, M2));
                    break;
                case 'l':
                    paths.Add(new Path(ref o, M1));
                    break;
                case '1':
                    paths.Add(new Path(ref o, M1B1));
                    break;
                case '2':
                    paths.Add(new Path(ref o, M1B2));
                    break;
                case '3':
                    paths.Add(new Path(ref o, M1B3));
                    break;
                case '4':
                    paths.Add(new Path(ref o, M1B4));
                    break;
                case '5':
                    paths.Add(new Path(ref o, M2B2));
                    break;
                case '6':
                    paths.Add(new Path(ref o, M2B3));
                    break;
            }
        }
    }
}
