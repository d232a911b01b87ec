/*
 * Builds a track floor from a plan string by turning each character into a Path. Each Path's
 * decorator places one segment prefab and, on some segments, random roadside props and smashable
 * blockers. HolidayFloor.CreatePlan creates one HolidayDecorator, which loads every prefab and
 * sets the sound slots, and hands that shared instance to nine Decorator subclasses. Each
 * subclass's Decorate puts its segment mesh, or its hole variant, at the path's m1 transform
 * lifted by dy, then calls back into HolidayDecorator.AddDeco and AddBlocker at the path's mid
 * transform. PoleSpinner is attached to pole props and turns them on every physics step.
 */
using UnityEngine;

/// <summary>
/// Holds the prefabs used by all decorators of this floor, plus a counter that thins out ginger
/// props; CreatePlan builds one instance and shares it.
/// </summary>
public class HolidayDecorator
{
    /// <summary>
    /// Segment prefabs come in pairs, a plain one and its Hole variant, and each decorator picks
    /// between them from its hole flag.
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
    public Object tree;
    public Object treeC;
    public Object blocker;
    public Object blockerSmashed;
    public Object shed;
    public Object shedSmashed;
    public Object[] ginger;
    public Object cane;
    public Object lamppost;
    public Object pole;
    public Object tree2;

    /// <summary>
    /// Incremented on every AddDeco call; ginger props may only appear when the count is odd, so at
    /// most every other call can place one.
    /// </summary>
    private int gingerToggle;

    public HolidayDecorator()
    {
        m1 = Resources.Load("Models/Level21/XM1Prefab");
        m2 = Resources.Load("Models/Level21/XM2Prefab");
        m3 = Resources.Load("Models/Level21/XM3Prefab");
        m1b1 = Resources.Load("Models/Level21/XM1B1Prefab");
        m1b2 = Resources.Load("Models/Level21/XM1B2Prefab");
        m1b3 = Resources.Load("Models/Level21/XM1B3Prefab");
        m1b4 = Resources.Load("Models/Level21/XM1B4Prefab");
        m2b2 = Resources.Load("Models/Level21/XM2B2Prefab");
        m2b3 = Resources.Load("Models/Level21/XM2B3Prefab");

        m1Hole = Resources.Load("Models/Level21/XM1HolePrefab");
        m2Hole = Resources.Load("Models/Level21/XM2HolePrefab");
        m3Hole = Resources.Load("Models/Level21/XM3HolePrefab");
        m1b1Hole = Resources.Load("Models/Level21/XM1B1HolePrefab");
        m1b2Hole = Resources.Load("Models/Level21/XM1B2HolePrefab");
        m1b3Hole = Resources.Load("Models/Level21/XM1B3HolePrefab");
        m1b4Hole = Resources.Load("Models/Level21/XM1B4HolePrefab");
        m2b2Hole = Resources.Load("Models/Level21/XM2B2HolePrefab");
        m2b3Hole = Resources.Load("Models/Level21/XM2B3HolePrefab");

        // Blockers come in intact and smashed pairs that are passed together to
        // SmashableBlocker.AddToTile; some of them are loaded from other levels' folders.
        tree = Resources.Load("Models/Level20/TreePrefab");
        treeC = Resources.Load("Models/Level20/TreeCPrefab");
        blocker = Resources.Load("Models/Level20/RockPrefab");
        blockerSmashed = Resources.Load("Models/Mountain/MountainBlockerSmashedPrefab");
        shed = Resources.Load("Models/Mountain/MountainDecoShedPrefab");
        shedSmashed = Resources.Load("Models/Highrise/HighriseBlockerBoxCPrefab");

        ginger = new Object[4] {
            Resources.Load ("Models/Level21/Ginger1Prefab"),
            Resources.Load ("Models/Level21/Ginger2Prefab"),
            Resources.Load ("Models/Level21/Ginger3Prefab"),
            Resources.Load ("Models/Level21/Ginger4Prefab")};
        cane = Resources.Load("Models/Level21/CanePrefab");
        lamppost = Resources.Load("Models/Level21/LampPostPrefab");
        pole = Resources.Load("Models/Level21/PolePrefab");
        tree2 = Resources.Load("Models/Level21/XTreePrefab");

        // Binds the blocker and boss effect slots to this floor's clips; in demo mode none of them
        // are set here.
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_stone", 1.0f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_wood", 1.0f);
            Sound.Set(Sound.Fx.Blocker3, "blocker_tree", 1.0f);

            Sound.Set(Sound.Fx.BossIdle, "boss_steam_idle", 1.0f, true);
            Sound.Set(Sound.Fx.BossRun, "boss_steam_run", 1.0f, true);
            Sound.Set(Sound.Fx.BossHop, "boss_steam_hop", 1.0f);
            Sound.Set(Sound.Fx.BossImpact, "boss_steam_impact", 1.0f);
        }
    }

    /// <summary>
    /// Picks one of three smashable blockers with Random.Range(0, 6), whose upper bound is
    /// exclusive: 0 gives the shed (1 in 6), 1 the rock (1 in 6), and 2 to 5 fall to default, the
    /// tree (4 in 6). The shed's extra yaw is limited to -20..19 degrees, while the rock and tree
    /// get any whole-degree turn.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        switch (Random.Range(0, 6))
        {
            case 0:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker2, t, p, q * Quaternion.Euler(0, Random.Range(-20, 20), 0), shed, shedSmashed, null);
                break;
            case 1:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t, p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), blocker, blockerSmashed, null);
                break;
            default:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker3, t, p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), tree, treeC, null);
                break;
        }
    }

    /// <summary>
    /// Rolls 0..19 and places at most one prop: 0 to 2 a random ginger prop, 3 a cane, 4 a
    /// lamppost, 5 a spinning pole and 6 a tree. Rolls 7 to 19 place nothing, so 13 in 20 calls add
    /// no prop. Offsets run along q's local Z, so each prop sits beside the path point rather than
    /// on it.
    /// </summary>
    public void AddDeco(Tile t, Vector3 p, Quaternion q)
    {
        gingerToggle++;

        switch (Random.Range(0, 20))
        {
            case 0:
            case 1:
            case 2:
                // Example: the first call raises gingerToggle to 1 (odd), so a roll of 0 to 2
                // places ginger; the second call makes it 2, and the same roll places nothing.
                if ((gingerToggle & 1) == 0) break;
                // Ginger sits 1.3 back along local Z and leans -15 degrees about X. The other
                // props sit at 1.7 with a random yaw; cane, pole and tree also get some random
                // tilt, and the lamppost gets none.
                t.AddMesh(p + q * new Vector3(0f, 0f, -1.3f), q * Quaternion.Euler(-15f, 0f, 0f), ginger[Random.Range(0, 4)]);
                break;
            case 3:
                t.AddMesh(p + q * new Vector3(0f, 0f, -1.7f), q * Quaternion.Euler(Random.Range(-20f, 20f), Random.Range(0f, 360f), Random.Range(-20f, 20f)), cane);
                break;
            case 4:
                t.AddMesh(p + q * new Vector3(0f, 0f, -1.7f), q * Quaternion.Euler(0f, Random.Range(0f, 360f), 0f), lamppost);
                break;
            case 5:
                // The object AddMesh returns is given a PoleSpinner directly, so only poles spin.
                t.AddMesh(p + q * new Vector3(0f, 0f, -1.7f), q * Quaternion.Euler(Random.Range(-10f, 10f), Random.Range(0f, 360f), 0f), pole).AddComponent<PoleSpinner>();
                break;
            case 6:
                t.AddMesh(p + q * new Vector3(0f, 0f, -1.7f), q * Quaternion.Euler(Random.Range(-10f, 10f), Random.Range(0f, 360f), 0f), tree2);
                break;
        }
    }
}

/// <summary>
/// Turns its object by a fixed 10 degrees about its own Z axis on every physics step, in a
/// direction chosen once at start.
/// </summary>
public class PoleSpinner : MonoBehaviour
{
    private Quaternion q;

    public void Start()
    {
        // Either -10 or 10 degrees with even odds, since Random.Range(0, 2) returns only 0 or 1.
        q = Quaternion.Euler(0, 0, (Random.Range(0, 2) == 0) ? -10 : 10);
    }

    public void FixedUpdate()
    {
        // Multiplying on the right applies the step in local space, so the spin stays about the
        // object's own tilted axis.
        transform.rotation *= q;
    }
}

/// <summary>
/// Places the m1 pair. Its path vector matches XM2's except for the sign of the last two
/// components. The deco is turned 180 degrees about Y, while the blocker keeps the unturned mid
/// rotation.
/// </summary>
public class XM1Decorator : Decorator
{
    private HolidayDecorator decos;

    public XM1Decorator(HolidayDecorator d)
    {
        decos = d;
        path = new Vector4(3.82684f, -0.2f, 0.7612f, -22.5f);
    }

    /// <summary>
    /// The mesh goes at m1 and the deco and blocker at mid, all lifted by the same dy, so the whole
    /// segment shifts together vertically.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1Hole : decos.m1);
        decos.AddDeco(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q * Quaternion.Euler(0f, 180f, 0f));
        if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

/// <summary>
/// Same placement as XM1Decorator but with the m2 pair, and the deco keeps the mid rotation without
/// a flip.
/// </summary>
public class XM2Decorator : Decorator
{
    private HolidayDecorator decos;

    public XM2Decorator(HolidayDecorator d)
    {
        decos = d;
        path = new Vector4(3.82684f, -0.2f, -0.7612f, 22.5f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m2Hole : decos.m2);
        decos.AddDeco(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
        if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

/// <summary>
/// Uses the same path vector as XM2Decorator, yet flips its deco 180 degrees like XM1Decorator.
/// </summary>
public class XM3Decorator : Decorator
{
    private HolidayDecorator decos;

    public XM3Decorator(HolidayDecorator d)
    {
        decos = d;
        path = new Vector4(3.82684f, -0.2f, -0.7612f, 22.5f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m3Hole : decos.m3);
        decos.AddDeco(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q * Quaternion.Euler(0f, 180f, 0f));
        if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

/// <summary>
/// First of the decorators sharing the path vector (5, -0.2, 0, 0); this one flips its deco 180
/// degrees.
/// </summary>
public class XM1B1Decorator : Decorator
{
    private HolidayDecorator decos;

    public XM1B1Decorator(HolidayDecorator d)
    {
        decos = d;
        path = new Vector4(5f, -0.2f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1b1Hole : decos.m1b1);
        decos.AddDeco(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q * Quaternion.Euler(0f, 180f, 0f));
        if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

/// <summary>
/// Adds only the segment and an optional blocker, with no roadside deco; XM1B3, XM2B2 and XM2B3 do
/// the same.
/// </summary>
public class XM1B2Decorator : Decorator
{
    private HolidayDecorator decos;

    public XM1B2Decorator(HolidayDecorator d)
    {
        decos = d;
        path = new Vector4(5f, -0.2f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1b2Hole : decos.m1b2);
        if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

    }
}

public class XM1B3Decorator : Decorator
{
    private HolidayDecorator decos;

    public XM1B3Decorator(HolidayDecorator d)
    {
        decos = d;
        path = new Vector4(5f, -0.2f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1b3Hole : decos.m1b3);
        if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

    }
}

/// <summary>
/// Adds its deco without the 180-degree flip.
/// </summary>
public class XM1B4Decorator : Decorator
{
    private HolidayDecorator decos;

    public XM1B4Decorator(HolidayDecorator d)
    {
        decos = d;
        path = new Vector4(5f, -0.2f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m1b4Hole : decos.m1b4);
        decos.AddDeco(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
        if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

public class XM2B2Decorator : Decorator
{
    private HolidayDecorator decos;

    public XM2B2Decorator(HolidayDecorator d)
    {
        decos = d;
        path = new Vector4(5f, -0.2f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m2b2Hole : decos.m2b2);
        if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

public class XM2B3Decorator : Decorator
{
    private HolidayDecorator decos;

    public XM2B3Decorator(HolidayDecorator d)
    {
        decos = d;
        path = new Vector4(5f, -0.2f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.m2b3Hole : decos.m2b3);
        if (blocker) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}

public class HolidayFloor : Floor
{

    public HolidayFloor() : base(null)
    {
    }

    public override void CreatePlan()
    {
        // All nine decorators share this one instance, so gingerToggle counts AddDeco calls across
        // the whole floor rather than per segment type.
        var d = new HolidayDecorator();
        Decorator d1 = new XM1Decorator(d);
        Decorator d2 = new XM2Decorator(d);
        Decorator d3 = new XM3Decorator(d);
        Decorator d4 = new XM1B1Decorator(d);
        Decorator d5 = new XM1B2Decorator(d);
        Decorator d6 = new XM1B3Decorator(d);
        Decorator d7 = new XM1B4Decorator(d);
        Decorator d8 = new XM2B2Decorator(d);
        Decorator d9 = new XM2B3Decorator(d);

        // The same offset is passed by reference to every Path, so the constructor can carry it
        // from one segment to the next; the plan string's order is the order in which Paths are
        // appended.
        Path.Offset o = new Path.Offset();

        // Each character selects a decorator: l is XM1, r is XM2 and R is XM3, while 1 to 6 are
        // XM1B1, XM1B2, XM1B3, XM1B4, XM2B2 and XM2B3.
        string p = "llR1lllllllllR1lll1234rrrr4rrrrrrrr44561";

        foreach (char c in p)
        {
            // A character with no matching case adds no Path.
            switch (c)
            {
                case 'R':
                    paths.Add(new Path(ref o, d3));
                    break;
                case 'r':
                    paths.Add(new Path(ref o, d2));
                    break;
                case 'l':
                    paths.Add(new Path(ref o, d1));
                    break;
                case '1':
                    paths.Add(new Path(ref o, d4));
                    break;
                case '2':
                    paths.Add(new Path(ref o, d5));
                    break;
                case '3':
                    paths.Add(new Path(ref o, d6));
                    break;
                case '4':
                    paths.Add(new Path(ref o, d7));
                    break;
                case '5':
                    paths.Add(new Path(ref o, d8));
                    break;
                case '6':
                    paths.Add(new Path(ref o, d9));
                    break;
            }

        }
    }
}
