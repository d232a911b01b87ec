/*
 * Sets up a night level whose floor is made of four repeats of a ten-segment pattern of plain,
 * corner and stair pieces. Level22.Start makes a PalaceFloor, whose CreatePlan builds one
 * PalaceDecorator holding the prefabs, the sound setup and the floor reference, and hands it to
 * four Decorator subclasses. Each Decorate places floor meshes at the path's m1 point lifted by
 * dy, a running blocker at the mid point when asked, and random decorations through AddDeco. Stair
 * segments also add wall pieces and a decoration base, and one decoration gets a PalaceTree that
 * keeps spawning drifting PalaceLeaf objects.
 */
using UnityEngine;

public class Level22 : Level
{
    private static BossCreator bg;

    public Level22()
    {
    }

    public override Object getChaser()
    {
        return Resources.Load("Models/Chasers/DragonPrefab");
    }

    public override void configureChaser(GameObject g)
    {
        g.AddComponent<JumpingChaser>();
    }

    public override void Start()
    {
        base.Start();
        SetEnvironment("Skyboxes/Night/SkyboxNight", Color.black);
        SetLight(60.0f, 30.0f, new Color(0.9f, 0.95f, 1.0f), new Color(0.2f, 0.2f, 0.3f));

        Floor f = new PalaceFloor();
        // The delegate instantiates the samurai prefab and returns the RunningBoss it adds.
        SetupFloor(f, new FollowDrone(f, new CamSettings(0, 4, 0), new CamSettings(0, 2, 0), 0, 2, 0), delegate () {
            var c = ((GameObject)Instantiate(Resources.Load("Models/Level22/PersonSamuraiPrefab")));
            return c.AddComponent<RunningBoss>();
        }, 0, 0);
    }
}

/// <summary>
/// Keeps the floor so that blockers can be placed against floor.nextTile; one instance is shared by
/// every decorator of a PalaceFloor.
/// </summary>
public class PalaceDecorator
{
    public Object PalacePlainHolePrefab;
    public Object PalacePlainPrefab;
    public Object PalaceCornerHolePrefab;
    public Object PalaceCornerPrefab;
    public Object PalaceStairsHolePrefab;
    public Object PalaceStairsPrefab;
    public Object PalaceRoofPlainPrefab;
    public Object PalaceRoofStairsPrefab;
    public Object PalaceRoofCornerOutPrefab;

    public Object[] wall;
    private Object person;

    /// <summary>
    /// Indices 0 to 3 are drawn only by the stairs decorator, and 4 and 5 only by AddDeco.
    /// </summary>
    public Object[] deco;
    public Object DecoPillar;
    public Object DecoBase;

    public Object leaf;

    public Floor floor;

    public PalaceDecorator(Floor f)
    {
        floor = f;

        PalacePlainHolePrefab = Resources.Load("Models/Level22/Level22PlainHolePrefab");
        PalacePlainPrefab = Resources.Load("Models/Level22/Level22PlainPrefab");
        PalaceCornerHolePrefab = Resources.Load("Models/Level22/Level22CornerHolePrefab");
        PalaceCornerPrefab = Resources.Load("Models/Level22/Level22CornerPrefab");
        PalaceStairsHolePrefab = Resources.Load("Models/Level22/Level22StairsHolePrefab");
        PalaceStairsPrefab = Resources.Load("Models/Level22/Level22StairsPrefab");
        PalaceRoofPlainPrefab = Resources.Load("Models/Level22/Level22RoofPlainPrefab");
        PalaceRoofStairsPrefab = Resources.Load("Models/Level22/Level22RoofStairsPrefab");
        PalaceRoofCornerOutPrefab = Resources.Load("Models/Level22/Level22RoofCornerOutPrefab");
        person = (Resources.Load("Models/Level22/PersonNinjaPrefab"));

        wall = new Object[4] { Resources.Load ("Models/Level22/Level22Wall0Prefab"),
                               Resources.Load ("Models/Level22/Level22Wall1Prefab"),
                               Resources.Load ("Models/Level22/Level22Wall2Prefab"),
                               Resources.Load ("Models/Level22/Level22Wall3Prefab")
        };
        deco = new Object[6] { Resources.Load ("Models/Level22/Level22Deco1Prefab"),
                               Resources.Load ("Models/Level22/Level22Deco2Prefab"),
                               Resources.Load ("Models/Level22/Level22Deco3Prefab"),
                               Resources.Load ("Models/Level22/Level22Deco4Prefab"),
                               Resources.Load ("Models/Level22/Level22Deco5Prefab"),
                               Resources.Load ("Models/Level22/Level22Deco6Prefab")
        };
        DecoBase = Resources.Load("Models/Level22/Level22DecoBasePrefab");
        DecoPillar = Resources.Load("Models/Level22/Level22DecoPillarPrefab");

        leaf = Resources.Load("Models/Level22/Level22LeafPrefab");

        // Binds the blocker and boss effect slots to this level's clips unless in demo mode.
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_man", 1.0f);

            Sound.Set(Sound.Fx.BossRun, "boss_run", 1.0f, true);
            Sound.Set(Sound.Fx.BossIdle, "boss_idle", 1.0f, true);
            Sound.Set(Sound.Fx.BossHop, "boss_samurai_hop", 1.0f);
            Sound.Set(Sound.Fx.BossImpact, "boss_samurai_hop", 1.0f);
        }
    }

    /// <summary>
    /// Every blocker is the ninja prefab added as a RunningBlocker, with a random yaw of -30 to 30
    /// degrees on top of q.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        RunningBlocker.AddToTile(Sound.Fx.Blocker1, floor, floor.nextTile, t, p, q * Quaternion.Euler(0f, Random.Range(-30f, 30f), 0f), person);
    }

    /// <summary>
    /// Rolls 0..29: 0 places deco[4] unless the segment has a hole, and 1 places deco[5] unless
    /// corner is set; the other 28 rolls place nothing.
    /// </summary>
    public void AddDeco(Tile t, Vector3 p, Quaternion q, bool hole, bool corner = false)
    {
        switch (Random.Range(0, 30))
        {
            case 0:
                if (!hole) t.AddMesh(p, q, deco[4]);
                break;
            case 1:
                if (!corner) t.AddMesh(p, q, deco[5]);
                break;
        }
    }
}

/// <summary>
/// Moves and spins a leaf by a fixed step on each physics step and destroys it after a set count.
/// </summary>
internal class PalaceLeaf : MonoBehaviour
{
    public Vector3 dir;
    Quaternion r;
    int t = 200;

    void Start()
    {
        // dir arrives already set by PalaceTree, which assigns it right after AddComponent and so
        // before Start runs. Here it gets random jitter of up to 0.5 and is scaled by 0.025, and
        // then its vertical part is replaced by a steady fall of 0.005 per step.
        r = Item.RandomQuaternion(5f);

        dir += Random.insideUnitSphere * 0.5f;
        dir = dir * 0.025f;

        dir.y = -0.005f;
    }

    void FixedUpdate()
    {
        transform.position += dir;
        transform.rotation *= r;

        // t starts at 200 and is decremented before the test, so the leaf is destroyed on its
        // 201st physics step.
        if ((--t) < 0)
        {
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// Emits a leaf every 1 to 7 physics steps while the hero is within 6 units vertically; Init must
/// supply the leaf prefab before the first step.
/// </summary>
public class PalaceTree : MonoBehaviour
{
    private Object leafPrefab;

    private int t;

    public void Init(Object _leaf)
    {
        leafPrefab = _leaf;
    }

    public void FixedUpdate()
    {
        // t starts at 0, so the first step emits at once; after t is set to k, the next emission
        // comes k steps later.
        if (--t > 0) return;

        // The timer resets before the height check, so a step that skips emitting still waits out
        // a full interval.
        t = Random.Range(1, 8);
        var dy = Level.hero.transform.position.y - transform.position.y;

        if (dy < -6f || dy > 6f) return;

        GameObject g = ((GameObject)Instantiate(leafPrefab));

        // The spawn point is 1 along the tree's local X and 1.5 along its local Z, plus up to 0.5
        // of random jitter.
        g.transform.position = transform.position + (transform.rotation * new Vector3(1f, 0f, 1.5f)) + Random.insideUnitSphere * 0.5f;
        g.transform.rotation = Item.RandomQuaternion(180f);
        var l = g.AddComponent<PalaceLeaf>();
        // Set before the leaf's Start runs, which then jitters and scales it.
        l.dir = transform.TransformDirection(new Vector3(0.5f, 0.5f, 0f));
    }
}

/// <summary>
/// Adds the floor and roof at the same spot, a pillar one time in four, then an optional blocker at
/// mid and a deco roll.
/// </summary>
public class PalacePlainDecorator : Decorator
{
    private PalaceDecorator decos;

    public PalacePlainDecorator(PalaceDecorator d)
    {
        decos = d;
        path = new Vector4(2f, 0f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var pos2 = path.mid.t;
        pos2.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.PalacePlainHolePrefab : decos.PalacePlainPrefab);
        t.AddMesh(pos, rot, decos.PalaceRoofPlainPrefab);

        if (Random.Range(0, 4) == 0)
        {
            t.AddMesh(pos, rot, decos.DecoPillar);
        }

        if (blocker) decos.AddBlocker(t, pos2, path.mid.q);
        decos.AddDeco(t, pos, rot, hole);
    }
}

/// <summary>
/// Places the corner with no roof and passes corner = true, so AddDeco never places deco[5] on this
/// segment.
/// </summary>
public class PalaceCornerRDecorator : Decorator
{
    private PalaceDecorator decos;

    public PalaceCornerRDecorator(PalaceDecorator d)
    {
        decos = d;
        path = new Vector4(1f, 0f, -1f, 90f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var pos2 = path.mid.t;
        pos2.y += dy;
        var rot = path.m1.q;
        t.AddMesh(pos, rot, hole ? decos.PalaceCornerHolePrefab : decos.PalaceCornerPrefab);
        if (blocker) decos.AddBlocker(t, pos2, path.mid.q);

        decos.AddDeco(t, pos, rot, hole, true);
    }
}

public class PalaceCornerLDecorator : Decorator
{
    private PalaceDecorator decos;

    public PalaceCornerLDecorator(PalaceDecorator d)
    {
        decos = d;
        path = new Vector4(1f, 0f, 1f, -90f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var pos2 = path.mid.t;
        pos2.y += dy;
        var rot = path.m1.q;
        // Reuses the corner prefab for the left turn by shifting it by (1, 0, 1) in the path frame
        // and turning it 90 degrees about Y; the roof piece stays at the unshifted point.
        t.AddMesh(pos + rot * new Vector3(1, 0, 1), rot * Quaternion.Euler(0, 90, 0), hole ? decos.PalaceCornerHolePrefab : decos.PalaceCornerPrefab);
        t.AddMesh(pos, rot, decos.PalaceRoofCornerOutPrefab);
        if (blocker) decos.AddBlocker(t, pos2, path.mid.q);

        decos.AddDeco(t, pos, rot, hole);
    }
}

public class PalaceStairsDecorator : Decorator
{
    private PalaceDecorator decos;

    public PalaceStairsDecorator(PalaceDecorator d)
    {
        decos = d;
        path = new Vector4(2f, -1f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        var pos = path.m1.t;
        pos.y += dy;
        var pos2 = path.mid.t;
        pos2.y += dy;
        var rot = path.m1.q;
        t.bump = true;
        t.AddMesh(pos, rot, hole ? decos.PalaceStairsHolePrefab : decos.PalaceStairsPrefab);
        t.AddMesh(pos, rot, decos.PalaceRoofStairsPrefab);
        if (blocker) decos.AddBlocker(t, pos2, path.mid.q);

        // Five walls step 2 units apart along the path's local X, starting two steps back, at
        // offsets -4, -2, 0, 2 and 4. After the third wall the height drops by 1, so the last two
        // walls sit one unit lower.
        var incr = rot * new Vector3(2f, 0f, 0);
        pos -= 2 * incr;

        for (int i = 0; i < 5; i++)
        {
            t.AddMesh(pos, rot, decos.wall[Random.Range(0, 4)]);
            if (i == 2) pos.y -= 1;
            pos += incr;
        }

        // The loop leaves pos one step past the last wall, at offset 6 and height -1, where the
        // base and a random deco[0..3] go; deco[2] becomes a leaf-shedding tree.
        t.AddMesh(pos, rot, decos.DecoBase);

        var di = Random.Range(0, 4);
        var go = t.AddMesh(pos, rot, decos.deco[di]);
        if (di == 2)
        {
            go.AddComponent<PalaceTree>().Init(decos.leaf);
        }
    }
}

public class PalaceFloor : Floor
{
    public PalaceFloor() : base(null)
    {
    }

    public override void CreatePlan()
    {
        var decos = new PalaceDecorator(this);
        Decorator d1 = new PalaceCornerRDecorator(decos);
        Decorator d2 = new PalaceCornerLDecorator(decos);
        Decorator d3 = new PalacePlainDecorator(decos);
        Decorator d4 = new PalaceStairsDecorator(decos);

        Path.Offset offset = new Path.Offset();

        // Each pass appends plain, right corner, left corner, plain, left, plain, left, right,
        // plain and stairs, giving 40 Paths in all, in this order through the shared offset.
        for (int i = 0; i < 4; i++)
        {
            paths.Add(new Path(ref offset, d3));

            paths.Add(new Path(ref offset, d1));
            paths.Add(new Path(ref offset, d2));
            paths.Add(new Path(ref offset, d3));
            paths.Add(new Path(ref offset, d2));
            paths.Add(new Path(ref offset, d3));
            paths.Add(new Path(ref offset, d2));
            paths.Add(new Path(ref offset, d1));
            paths.Add(new Path(ref offset, d3));

            paths.Add(new Path(ref offset, d4));
        }
    }
}
