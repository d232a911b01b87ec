/*
 * Defines tile decoration for a museum-themed floor, plus the scene setup, effects and obstacles
 * for a submarine level. MuseumFloor.CreatePlan builds one MuseumDecorator and hands it to four
 * Decorator subclasses, so the shared step counter and LastDeco table space out repeated
 * decorations across every segment type. Each Decorate call lays a floor mesh, then an optional
 * blocker and random decoration attempts. Level12.Start loads effect prefabs into static fields,
 * sets up a SubFloor with a boss and a camera-attached spotlight, and registers level sounds. The
 * mine blocker's Smash calls the static Level12.SubExplosion, which spawns effect objects whose
 * components animate them each FixedUpdate and destroy the fire effects after 25 to 30 ticks.
 */
using UnityEngine;

/// <summary>
/// CreatePlan shares one instance across the four museum decorators, so a decoration type placed on
/// one segment is held back on the next few attempts, whichever segment makes them.
/// </summary>
public class MuseumDecorator
{
    /// <summary>
    /// Values double as the indices rolled in add. NumDecos is the count (8), used as the random
    /// bound and as LastDeco's length, so any new entry has to go before it.
    /// </summary>
    public enum Deco {
        Exitsign    = 0,
        Painting1   = 1,
        Painting2   = 2,
        Painting3   = 3,
        Painting4   = 4,
        Painting5   = 5,
        Plant       = 6,
        Lamp        = 7,
        NumDecos    = 8,
    };

    public Object        exitsign;
    public Object        plant;
    public Object        blocker;
    public Object        blockerSmashed;
    public Object        lamp;

    public Object        MuseumPlainHolePrefab;
    public Object        MuseumPlainPrefab;
    public Object        MuseumCornerHolePrefab;
    public Object        MuseumCornerPrefab;
    public Object        MuseumStairsHolePrefab;
    public Object        MuseumStairsPrefab;
    public Object        MuseumRoundHolePrefab;
    public Object        MuseumRoundPrefab;

    /// <summary>
    /// Five prefabs indexed by AddBlocker's roll of 0 to 4, kept in step with fx.
    /// </summary>
    private Object[]      person;
    private Object[]      painting;
    public Floor          floor;
    /// <summary>
    /// Sound for each person prefab at the same index; fx and person must both stay five entries
    /// long because AddBlocker indexes them with a roll of 0 to 4.
    /// </summary>
    private Sound.Fx[]    fx = new Sound.Fx[] { Sound.Fx.Blocker1, Sound.Fx.Blocker1, Sound.Fx.Blocker2, Sound.Fx.Blocker2, Sound.Fx.Blocker1 };

    /// <summary>
    /// Counts add calls across every decorator sharing this instance and only ever grows.
    /// </summary>
    private int           step;
    /// <summary>
    /// Step at which each Deco was last placed. It starts at zero and step begins at 1, so the
    /// first four add calls fail the spacing test (1-0 up to 4-0 are all below 5) and place
    /// nothing.
    /// </summary>
    public int[]          LastDeco = new int[(int)Deco.NumDecos]; 

    public MuseumDecorator(Floor f)
    {
        floor               = f;

        MuseumPlainHolePrefab       = Resources.Load("Models/Museum/MuseumPlainHolePrefab");
        MuseumPlainPrefab           = Resources.Load("Models/Museum/MuseumPlainPrefab");
        MuseumCornerHolePrefab      = Resources.Load("Models/Museum/MuseumCornerHolePrefab");
        MuseumCornerPrefab          = Resources.Load("Models/Museum/MuseumCornerPrefab");
        MuseumStairsHolePrefab      = Resources.Load("Models/Museum/MuseumStairsHolePrefab");
        MuseumStairsPrefab          = Resources.Load("Models/Museum/MuseumStairsPrefab");
        MuseumRoundHolePrefab       = Resources.Load("Models/Museum/MuseumRoundHolePrefab");
        MuseumRoundPrefab           = Resources.Load("Models/Museum/MuseumRoundPrefab");

        lamp    = Resources.Load("Models/Museum/MuseumDecoLampPrefab");
        exitsign= Resources.Load("Models/Hotel/HotelDecoExitSignPrefab");
        plant   = Resources.Load("Models/Hotel/HotelBlockerPrefab");

        blocker         = Resources.Load("Models/Museum/MuseumBlockerPrefab");
        blockerSmashed  = Resources.Load("Models/Museum/MuseumBlockerSmashedPrefab");

        person          = new Object[] {                            Resources.Load("Models/Tower/PersonTouristPrefab"),
                                                                    Resources.Load("Models/Tower/PersonTouristPrefab2"),
                                                                    Resources.Load("Models/Tower/PersonFTouristPrefab"),
                                                                    Resources.Load("Models/Tower/PersonFTouristPrefab2"),
                                                                    Resources.Load("Models/Jail/PersonGuardPrefab") };
        painting        = new Object[] { Resources.Load("Models/Museum/MuseumPainting1Prefab"),
                                    Resources.Load("Models/Museum/MuseumPainting2Prefab"),
                                    Resources.Load("Models/Museum/MuseumPainting3Prefab"),
                                    Resources.Load("Models/Museum/MuseumPainting4Prefab"),
                                    Resources.Load("Models/Museum/MuseumPainting5Prefab")};

        // Skipped in demo mode. The person blockers play Blocker1 or Blocker2 through fx, and the
        // smashable blocker plays Blocker3.
        if(!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_man",    1.0f, false, 1.0f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_woman",  1.0f, false, 1.0f);
            Sound.Set(Sound.Fx.Blocker3, "blocker_metal",  1.0f, false, 1.0f);
            Sound.Set(Sound.Fx.BossRun,  "boss_run",       0.7f, true,  1.0f);
            Sound.None(Sound.Fx.BossIdle);
            Sound.Set(Sound.Fx.BossImpact, "LogoTrumpet", 1.0f, false, 0.5f);
        }
    }

    /// <summary>
    /// Places at most one decoration. It rolls one of all eight types uniformly, then drops the
    /// attempt if that type was placed fewer than 5 steps ago or is not in d. Only membership in d
    /// is tested, so listing a type several times does not raise its odds. Example: at step 12 a
    /// roll of 6 (Plant) with LastDeco[6]=9 gives 3 &lt; 5, so nothing is placed, but step has
    /// still advanced.
    /// </summary>
    public void add(Tile t, Vector3 mid, Quaternion q, Deco[] d)
    {
        // Incremented before the checks, so rejected attempts still count toward the spacing.
        step++;

        // Offsets below are rotated by qFlat (q tipped -90 degrees about x), not by q itself;
        // qWall turns q -90 degrees about y and orients the exit sign.
        Quaternion qFlat = q * Quaternion.Euler(-90, 0, 0);
        Quaternion qWall = q * Quaternion.Euler( 0,-90, 0);

        // The integer Range excludes its max, so i is 0 to 7 and never NumDecos.
        int i = UnityEngine.Random.Range(0, (int)Deco.NumDecos);

        if(step - LastDeco[i] < 5)
            return;

        bool ok = false;
        for(int n=0; n<d.Length; n++)
            if((int)d[n]==i)
                ok = true;

        if(!ok)
            return;

        // Recorded only on success, so a rejected roll leaves that type's spacing unchanged.
        LastDeco[i] = step;

        switch(i)
        {
            case (int)(Deco.Exitsign)   : t.AddMesh(mid + (qFlat * new Vector3( 0f, -1.25f, 2.0f)), qWall, exitsign);                                  break;
            case (int)(Deco.Painting1)  : t.AddMesh(mid + (qFlat * new Vector3( 0f, -1.25f, 2.2f)), q,     painting[0]);                               break;
            case (int)(Deco.Painting2)  : t.AddMesh(mid + (qFlat * new Vector3( 0f, -1.25f, 2.2f)), q,     painting[1]);                               break;
            case (int)(Deco.Painting3)  : t.AddMesh(mid + (qFlat * new Vector3( 0f, -1.25f, 2.2f)), q,     painting[2]);                               break;
            case (int)(Deco.Painting4)  : t.AddMesh(mid + (qFlat * new Vector3( 0f, -1.25f, 2.2f)), q,     painting[3]);                               break;
            case (int)(Deco.Painting5)  : t.AddMesh(mid + (qFlat * new Vector3( 0f, -1.25f, 2.2f)), q,     painting[4]);                               break;
            // AddMesh returns the placed GameObject, which is then scaled non-uniformly.
            case (int)(Deco.Plant)      : t.AddMesh(mid + (qFlat * new Vector3( 1.25f, 1.1f, 1.0f)), q,    plant).transform.localScale = new Vector3(0.75f, 0.5f, 0.5f);   break;
            // The lamp offset is a plain world-space vector, not rotated by qFlat.
            case (int)(Deco.Lamp)       : t.AddMesh(mid + new Vector3( 0f, -0.4f, 0f),      q,     lamp);                                      break;
        }
    }

    /// <summary>
    /// A roll of 5 places a SmashableBlocker turned to a random right angle plus -10 to 9 degrees
    /// of integer jitter. Rolls 0 to 4 place a RunningBlocker using person[r] and fx[r], turned
    /// within ±30 degrees and tied to floor and floor.nextTile. Example: r=3 uses
    /// PersonFTouristPrefab2 with Blocker2.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        int r = UnityEngine.Random.Range(0, 6);

        if(r == 5)//blocker
            SmashableBlocker.AddToTile(Sound.Fx.Blocker3, t, p, q * Quaternion.Euler(0, UnityEngine.Random.Range(0,4)*90 + UnityEngine.Random.Range(-10,10), 0), blocker, blockerSmashed, null);
        else//person
            RunningBlocker.AddToTile(fx[r], floor, floor.nextTile, t, p, q * Quaternion.Euler(0, UnityEngine.Random.Range(-30f,30f), 0), person[r]);
    }
};

public class MuseumPlainDecorator : Decorator
{
    private MuseumDecorator decos;

    public MuseumPlainDecorator(MuseumDecorator d)
    {
        decos = d;
        path = new Vector4(2.5f,0,0,0);
    }
    
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        // p (m1 lifted by dy) anchors the floor mesh; m (the midpoint, also lifted) anchors
        // decorations and the blocker.
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 m = path.mid.t;
        m.y += dy;

        Quaternion q = path.m1.q;

        if(hole)                t.AddMesh(p, q, decos.MuseumPlainHolePrefab);
        else                    t.AddMesh(p, q, decos.MuseumPlainPrefab);

        // Plant is listed three times, but add tests only membership. Lamp is left out here, so it
        // is only tried in the second call below.
        decos.add(t, m, q, new MuseumDecorator.Deco[] { MuseumDecorator.Deco.Exitsign, MuseumDecorator.Deco.Painting1, MuseumDecorator.Deco.Painting2, MuseumDecorator.Deco.Painting3, MuseumDecorator.Deco.Painting4, MuseumDecorator.Deco.Painting5, MuseumDecorator.Deco.Plant, MuseumDecorator.Deco.Plant, MuseumDecorator.Deco.Plant});

        if(blocker)             decos.AddBlocker(t, m, path.mid.q);
        // This second add call also advances the shared step; hole tiles get no lamp attempt.
        if(!hole)               decos.add(t, m, q, new MuseumDecorator.Deco[] { MuseumDecorator.Deco.Lamp });
    }
};


public class MuseumCornerDecorator : Decorator
{
    private MuseumDecorator decos;
    
    public MuseumCornerDecorator(MuseumDecorator d)
    {
        decos = d;
        path = new Vector4(1.25f,0,-1.25f,90);
    }
    
    /// <summary>
    /// The decoration point is 1.25 units along q's x axis from m1. A coin flip orients it with
    /// m1's or m2's rotation. Only the exit sign and paintings are allowed, and no lamp is tried.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 p = path.m1.t;
        p.y += dy;

        Vector3 m = path.mid.t;
        m.y += dy;

        Quaternion q = path.m1.q;

        if(hole)                t.AddMesh(p, q, decos.MuseumCornerHolePrefab);
        else                    t.AddMesh(p, q, decos.MuseumCornerPrefab);

        if(blocker)             decos.AddBlocker(t, m, path.mid.q);

        if(UnityEngine.Random.Range(0,2) == 0)
            decos.add(t, p + q * new Vector3(1.25f,0,0), q, new MuseumDecorator.Deco[] { MuseumDecorator.Deco.Exitsign, MuseumDecorator.Deco.Painting1, MuseumDecorator.Deco.Painting2, MuseumDecorator.Deco.Painting3, MuseumDecorator.Deco.Painting4, MuseumDecorator.Deco.Painting5});
        else
            decos.add(t, p + q * new Vector3(1.25f,0,0), path.m2.q, new MuseumDecorator.Deco[] { MuseumDecorator.Deco.Exitsign, MuseumDecorator.Deco.Painting1, MuseumDecorator.Deco.Painting2, MuseumDecorator.Deco.Painting3, MuseumDecorator.Deco.Painting4, MuseumDecorator.Deco.Painting5});
    }
};


public class MuseumStairsDecorator : Decorator
{
    private MuseumDecorator decos;
    
    public MuseumStairsDecorator(MuseumDecorator d)
    {
        decos = d;
        path = new Vector4(2.5f,-1,0,0);
    }
    
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 m = path.mid.t;
        m.y += dy;

        Quaternion q = path.m1.q;

        // Set on every stairs tile, hole or not.
        t.bump = true;

        if(hole)                t.AddMesh(p, q, decos.MuseumStairsHolePrefab);
        else                    t.AddMesh(p, q, decos.MuseumStairsPrefab);

        if(blocker)             decos.AddBlocker(t, m, path.mid.q);

        // Only the exit sign and paintings 4 and 5 are allowed, and this runs on hole tiles too.
        decos.add(t, m, q, new MuseumDecorator.Deco[] { MuseumDecorator.Deco.Exitsign, MuseumDecorator.Deco.Painting4, MuseumDecorator.Deco.Painting5});
    }
};


public class MuseumRoundDecorator : Decorator
{
    private MuseumDecorator decos;
    
    public MuseumRoundDecorator(MuseumDecorator d)
    {
        decos = d;
        path = new Vector4(1.25f,0,1.25f,-90f);
    }
    
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 m = path.mid.t;
        m.y += dy;

        Quaternion q = path.m1.q;

        // Set on every round tile, hole or not.
        t.bump = true;

        if(hole)                t.AddMesh(p, q, decos.MuseumRoundHolePrefab);
        else                    t.AddMesh(p, q, decos.MuseumRoundPrefab);

        // Round segments allow only the lamp, and only on solid tiles.
        if(!hole)               decos.add(t, m, q, new MuseumDecorator.Deco[] { MuseumDecorator.Deco.Lamp });

        if(blocker)             decos.AddBlocker(t, m, path.mid.q);
    }
};

public class MuseumFloor : Floor
{
    public MuseumFloor() : base(null) {}

    /// <summary>
    /// offset is passed by ref to each Path constructor, so every segment can start from the state
    /// the previous one left. The 18-segment sequence repeats n=2 times, giving 36 paths; each pass
    /// has 10 plain, 2 round, 4 corner and 2 stairs segments.
    /// </summary>
    public override void CreatePlan()
    {
        MuseumDecorator decos = new MuseumDecorator(this);
                
        Decorator dcor = new MuseumCornerDecorator(decos);
        Decorator dpln = new MuseumPlainDecorator(decos);
        Decorator dstr = new MuseumStairsDecorator(decos);
        Decorator drnd = new MuseumRoundDecorator(decos);

        Path.Offset offset = new Path.Offset();

        int n = 2;

        for(int i=0; i<n; i++)
        {
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, drnd));
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, dcor));
            paths.Add(new Path(ref offset, dstr));
            paths.Add(new Path(ref offset, dstr));
            paths.Add(new Path(ref offset, dcor));
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, drnd));
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, dcor));
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, dpln));
            paths.Add(new Path(ref offset, dcor));
        }
    }
};


public class Level12 : Level
{
    /// <summary>
    /// Loaded in Start and read by the static SubExplosion, so an explosion needs Start to have run
    /// first.
    /// </summary>
    static private Object fireball;
    static private Object pressureball;
    static private Object fire;
    static private BossCreator ai;
    
    /// <summary>
    /// Loads the fish chaser prefab on every call.
    /// </summary>
    public override Object getChaser()                { return Resources.Load("Models/Chasers/FishPrefab"); }
    public override void configureChaser(GameObject g)
    {
        g.AddComponent<FloatingChaser>();
    }

    public override void Start()
    {
        base.Start();

        fireball        = Resources.Load("Models/Sub/SubFireBallPrefab");
        pressureball    = Resources.Load("Models/Sub/SubPressureBallPrefab");
        fire            = Resources.Load("Textures/Effects/FirePrefab");

        SetEnvironment(null, new Color(0.1f, 0.5f, 0.35f));
        SetLight(10.0f, 60.0f, new Color(0.2f, 0.7f, 0.6f), new Color(0.0f, 0.2f, 0.2f));

        // This level builds a SubFloor, not the MuseumFloor defined above.
        Floor floor = new SubFloor();

        heroPrefab = "Models/Hero/HeroSubPrefab";

        // The BossCreator delegate instantiates the sub boss prefab each time it is invoked and
        // attaches SubBoss. The last two arguments scale with tilesPerFloor; for example, 20 tiles
        // per floor gives 40 and (int)50.0 = 50.
        SetupFloor(floor, new FollowDrone(floor, new CamSettings(4.0f, 6.0f, 0), new CamSettings(4.0f, 2.0f, 0), 0.0f, 0.5f, 0), new BossCreator(delegate() { return ((GameObject)Instantiate(Resources.Load("Models/Sub/SubBossPrefab"))).AddComponent<SubBoss>(); }), 2 * floor.tilesPerFloor, (int)(2.5f * floor.tilesPerFloor));

        // Parented to the main camera, so the spotlight follows the view; cullingMask 255 lights
        // layers 0 to 7 only.
        GameObject spot = new GameObject("spot1");
        spot.transform.parent   = Camera.main.transform;
        Light l                 = spot.AddComponent<Light>();
        l.color                 = Color.white;
        l.type                  = LightType.Spot;
        l.spotAngle             = 30.0f;
        l.range                 = 30.0f;
        l.intensity             = 4.0f;
        l.cullingMask           = 255;
        l.shadows               = LightShadows.None;

        RenderSettings.fogStartDistance = 3.0f;

        // The sub blockers play Blocker1 (jelly) and Blocker2 (mine) from these slots.
        if(!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1,    "blocker_bubble",   0.5f, false, 1.0f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_mine",     1.0f, false,   1.0f);

            Sound.Set(Sound.Fx.BossIdle,    "boss_sub_idle",    1.0f, true,  1.0f);
            Sound.Set(Sound.Fx.BossRun,     "boss_sub_run",     1.0f, true,  1.0f);
            Sound.Set(Sound.Fx.BossHop,     "boss_sub_hop",     1.0f, false, 1.0f);
            Sound.Set(Sound.Fx.BossImpact,  "blocker_bubble",   1.0f, false, 1.0f);
        }

        // The hero keeps emitting bubbles for as long as its object lives.
        Level.hero.gameObject.AddComponent<BubbleEmitter>();
    }

    /// <summary>
    /// Spawns one fireball and one pressure ball, both starting at scale 0.01 and grown by their
    /// components, four fire sprites within 0.5 units of p, twenty rising bubbles and a big dust
    /// cloud.
    /// </summary>
    public static void SubExplosion(Vector3 p)
    {
        GameObject m;
        for(int n=0; n<1; n++)
        {
            m                       = (GameObject)Instantiate(fireball);
            m.transform.position    = p;
            m.transform.localScale  = new Vector3(0.01f, 0.01f, 0.01f);
            m.AddComponent<SubFireBall>();
        }
        for(int n=0; n<1; n++)
        {
            m                       = (GameObject)Instantiate(pressureball);
            m.transform.position    = p;
            m.transform.localScale  = new Vector3(0.01f, 0.01f, 0.01f);
            m.AddComponent<SubPressureBall>();
        }
        for(int n=0; n<4; n++)
        {
            m                       = (GameObject)Instantiate(fire);
            m.transform.position    = p + 0.5f * UnityEngine.Random.onUnitSphere;
            m.AddComponent<SubFire>();
        }

        for(int n=0; n<20; n++)
            Item.LaunchBubble(p + 0.5f * UnityEngine.Random.onUnitSphere, UnityEngine.Random.Range(0.1f, 0.2f)).AddComponent<BubbleMover>();
        Item.LaunchDustBig(p);
    }
};

public class SubPressureBall : MonoBehaviour
{
    int t;

    public SubPressureBall() : base() { t = 0; }

    /// <summary>
    /// Scale follows 8·sin(t·π/30): 0 at the start, 8 at t=15, and back near 0 at t=30, when the
    /// object is destroyed. Rotation is re-randomised every tick.
    /// </summary>
    public void FixedUpdate()
    {
        t++;

        gameObject.transform.rotation   = Item.RandomQuaternion(180.0f);

        float z                         = 8.0f * Mathf.Sin(t / 30.0f * Mathf.PI);
        gameObject.transform.localScale = new Vector3(z,z,z);

        if(t == 30) Destroy(gameObject);
    }
};

public class SubFireBall : MonoBehaviour
{
    int t;
    Material m;
    Color c;

    public SubFireBall() : base() { t = 0; }
    
    public void Start()
    {
        // Reading .material gives this renderer its own material instance, so tint changes affect
        // only this fireball.
        m = gameObject.GetComponent<MeshRenderer>().material;
        c = m.GetColor("_TintColor");
    }

    public void FixedUpdate()
    {
        t++;
        gameObject.transform.rotation   = Item.RandomQuaternion(180.0f);
        // z = sin(t·π/25) drives both alpha (1−z) and scale (6z). At t=5, z≈0.59, alpha≈0.41 and
        // scale≈3.5. Near t=12.5 the fireball is largest and most transparent, and it turns opaque
        // again as it shrinks toward destruction at t=25.
        float z                         = Mathf.Sin(t / 25.0f * Mathf.PI);
        c.a                             = 1.0f - z;
        m.SetColor("_TintColor", c);
        z                               = 6.0f * z;
        gameObject.transform.localScale = new Vector3(z,z,z);
        if(t == 25) Destroy(gameObject);
    }
};

public class SubFire : MonoBehaviour
{
    int     t;
    Material m;
    Color   c;
    float   r;

    public SubFire() : base() { t = 0; }
    
    public void Start()
    {
        m = gameObject.GetComponent<MeshRenderer>().material;
        c = m.GetColor("_TintColor");
        // Integer Range, so the roll is a whole degree from 0 to 359.
        r = Random.Range(0,360);
    }

    public void FixedUpdate()
    {
        t++;
        // Billboards toward the camera: rotation is reset, LookAt aims it, then the fixed random
        // roll r is reapplied so each sprite keeps its own spin angle.
        gameObject.transform.rotation   = Quaternion.identity;
        gameObject.transform.LookAt(Camera.main.transform.position);
        gameObject.transform.rotation  *= Quaternion.Euler(0, 0, r);

        // Alpha falls linearly while scale grows from 1 to 5 over 30 ticks; at t=15, alpha is 0.5
        // and scale 3.
        float  z                        = t / 30.0f;
        c.a                             = 1.0f - z;
        m.SetColor("_TintColor", c);
        z                               = 1.0f + z * 4;
        gameObject.transform.localScale = new Vector3(z,z,z);
        if(t == 30) Destroy(gameObject);
    }
};

public class BubbleEmitter : MonoBehaviour
{
    public void FixedUpdate()
    {
        // One chance in three per fixed tick, one unit above the object.
        if(UnityEngine.Random.Range(0,3) == 0)
            Item.LaunchBubble(gameObject.transform.position + new Vector3(0,1,0), UnityEngine.Random.Range(0.1f, 0.2f)).AddComponent<BubbleMover>();
    }
};

public class PlantSway : MonoBehaviour
{
    float t;
    float dt;
    Quaternion q;

    public void Start()
    {
        // Each plant sways at its own rate of 0.02 to 0.04 radians per tick, so a full cycle takes
        // about 157 to 314 ticks. q keeps the placement rotation so the sway stays relative to it.
        dt  = Random.Range(0.02f, 0.04f);
        q   = gameObject.transform.rotation;
    }

    public void FixedUpdate()
    {
        t += dt;
        // Swings ±15 degrees about the local x axis.
        gameObject.transform.rotation = q * Quaternion.Euler(15 * Mathf.Sin(t), 0, 0);
    }
};


public class BubbleMover : MonoBehaviour
{
    Vector3 v;
    Vector3 d;
    int     i;

    void Start()
    {
        // v is a small random drift with a fixed rise of 0.03 per tick. d is a constant horizontal
        // pull of 0.015 per tick toward where the camera was at Start.
        v = UnityEngine.Random.insideUnitSphere * 0.004f;
        v.y = 0.03f;
        d = Camera.main.transform.position - gameObject.transform.position;
        d.y = 0;
        d = d.normalized * 0.015f;
    }

    void FixedUpdate()
    {
        gameObject.transform.position += v + d;
        Vector3 p = Camera.main.transform.position;
        // The drift is picked anew every 10 to 59 ticks.
        if(--i <= 0)
        {
            // i starts at 0, so the first tick already replaces the Start drift, whose sideways
            // range is 0.004 against 0.005 here.
            i = UnityEngine.Random.Range(10, 60);
            v = UnityEngine.Random.insideUnitSphere * 0.005f;
            v.y = 0.03f;
        }
        gameObject.transform.rotation = Quaternion.identity;
        gameObject.transform.LookAt(p);
        // Removed once the bubble rises more than 2 units above the camera's current height.
        if(gameObject.transform.position.y > p.y+2) Destroy(gameObject);
    }
};

public class SubMineWobbler : MonoBehaviour, Relocatable
{
    float       t;
    Quaternion  r;
    Vector3     p;

    public SubMineWobbler() : base() { t = 0; }

    /// <summary>
    /// FixedUpdate rewrites position from p every tick, so a move has to shift p; changing the
    /// transform alone would be undone on the next tick.
    /// </summary>
    public void Relocate(Vector3 dy)
    {
        p += dy;
    }

    public void Start()
    {
        p = gameObject.transform.position;
        // A constant roll of up to half a degree, applied every tick so the mine turns slowly.
        r = Quaternion.Euler(0,0f,UnityEngine.Random.Range(-0.5f, 0.5f));
        // Registers this component as the Relocator's target.
        gameObject.AddComponent<Relocator>().r = this;
    }

    public void FixedUpdate()  
    {
        // Bobs ±0.25 around p; t grows 0.03 per tick, giving a period of about 209 ticks.
        gameObject.transform.position   = p + new Vector3(0, 0.25f * Mathf.Sin(t), 0);
        gameObject.transform.rotation   *= r;
        t += 0.03f;
    }
};

public class SubJellyWobbler : MonoBehaviour, Relocatable
{
    float       t;
    int         i;
    Quaternion  r;
    Vector3     p, d;

    public SubJellyWobbler() : base() { t = 0; }

    public void Relocate(Vector3 dy)
    {
        p += dy;
    }

    public void Start()
    {
        d = Vector3.zero;
        p = gameObject.transform.position;
        r = Quaternion.Euler(0,0f,UnityEngine.Random.Range(-0.1f, 0.1f));
        gameObject.AddComponent<Relocator>().r = this;
    }

    public void FixedUpdate()  
    {
        // d stays zero until escape, so before then the jelly only bobs in place.
        p += d;
        gameObject.transform.position   = p + new Vector3(0, 0.25f * Mathf.Sin(t), 0);
        // Squash and stretch: x and y scale swing between 0.8 and 1.2, a quarter cycle apart.
        gameObject.transform.localScale = new Vector3(1+0.2f*Mathf.Cos(t), 1+0.2f*Mathf.Sin(t), 1);
        gameObject.transform.rotation   *= r;
        t += 0.03f;

        // i is 0 until escape; after that it counts down, and the object is destroyed on the tick
        // it reaches 0.
        if(i > 0)
            if(--i == 0)
                Destroy(gameObject);
    }

    /// <summary>
    /// Starts a 150-tick exit: a horizontal drift of 0.04 per tick toward the camera's current
    /// position plus a rise of 0.1 per tick, so the jelly climbs 15 units before it is destroyed. A
    /// second call restarts the countdown.
    /// </summary>
    public void escape()
    {
        i       = 150;
        d       = Camera.main.transform.position - gameObject.transform.position;
        d.y     = 0;
        d       = d.normalized * 0.04f;
        d.y     = 0.1f;
    }
};

public class SubJellyBlocker : Item
{
    public override bool IsBlocking()
    {
        return true;
    }
    
    public override GameObject TouchedByHero(Hero hero)
    {
        // The jelly is sent away rather than destroyed. GetComponent depends on Start having
        // already added the wobbler.
        Sound.PlayR(Sound.Fx.Blocker1);
        hero.HitByBlocker(transform.position);
        GetComponent<SubJellyWobbler>().escape();
        return null;
    }
    
    public override GameObject RunOverByBoss(Boss boss)
    {
        Sound.PlayDist(Sound.Fx.Blocker1, transform.position, 1, 1);
        GetComponent<SubJellyWobbler>().escape();
        return null;
    }

    public void Start()
    {
        gameObject.AddComponent<SubJellyWobbler>();
    }
};

public class SubMineBlocker : Item
{
    public override bool IsBlocking()
    {
        return true;
    }
    
    /// <summary>
    /// Explodes at the mine's position and destroys the mine.
    /// </summary>
    private GameObject Smash()
    {
        Level12.SubExplosion(transform.position);
        Destroy(gameObject);
        return null;
    }
    
    public override GameObject TouchedByHero(Hero hero)
    {
        Sound.PlayR(Sound.Fx.Blocker2);
        hero.HitByBlocker(transform.position);
        return Smash();
    }
    
    public override GameObject RunOverByBoss(Boss boss)
    {
        Sound.PlayDist(Sound.Fx.Blocker2, transform.position, 1, 1);
        return Smash();
    }

    public void Start()
    {
        gameObject.AddComponent<SubMineWobbler>();
    }
};

public class SubDecorator
{
    public Object plain, plainHole, left, leftHole, right, rightHole, blocker, blockerSmashed;
    public Object mine;
    public Object jelly;
    public Object shell;
    public Object[] plant;

    public SubDecorator()
    {
        plain           = Resources.Load("Models/Mountain/MountainPlainPrefab");
        plainHole       = Resources.Load("Models/Mountain/MountainPlainHolePrefab");
        left            = Resources.Load("Models/Mountain/MountainLeftPrefab");
        leftHole        = Resources.Load("Models/Mountain/MountainLeftHolePrefab");
        right           = Resources.Load("Models/Mountain/MountainRightPrefab");
        rightHole       = Resources.Load("Models/Mountain/MountainRightHolePrefab");
        blocker         = Resources.Load("Models/Highrise/HighriseBlockerBoxPrefab");
        blockerSmashed  = Resources.Load("Models/Highrise/HighriseBlockerBoxCPrefab");
        plant           = new Object[] {Resources.Load("Models/Sub/SubDecoPlantPrefab"), Resources.Load("Models/Sub/SubDecoPlant2Prefab")};
        shell           = Resources.Load("Models/Sub/SubDecoShellPrefab");
        mine            = Resources.Load("Models/Sub/SubBlockerMinePrefab");
        jelly           = Resources.Load("Models/Sub/SubBlockerJellyPrefab");
    }

    /// <summary>
    /// A coin flip chooses between a mine (1 up, 1.5 back) and a jelly (2 up, 0.75 back), with
    /// offsets in q's frame and each spun to a random whole degree. These are added with AddItem
    /// and get blocker components, unlike the floating ones placed by AddDeco.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        if(UnityEngine.Random.Range(0, 2) == 0)
            t.AddItem(p + q * new Vector3(0,1,-1.5f), q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), mine).AddComponent<SubMineBlocker>();
        else
            t.AddItem(p + q * new Vector3(0,2,-0.75f), q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), jelly).AddComponent<SubJellyBlocker>();
    }

    /// <summary>
    /// Odds per call: a background drifter 1 in 20, even on holes; on solid tiles a shell 1 in 12,
    /// otherwise a plant half the time (11/12 × 1/2 ≈ 46%), else nothing on the floor.
    /// </summary>
    public void AddDeco(Tile t, Path path, float dy, bool hole)
    {
        Vector3 m = path.mid.t;
        m.y += dy;

        Quaternion  q   = path.mid.q;

        if(UnityEngine.Random.Range(0, 20) == 0)
        {
            // Placed 3 to 6 units along the midpoint's negative local z and added with AddMesh,
            // carrying only a wobbler, so it does not block.
            Vector3 p1 = m + q * new Vector3(0, 0, UnityEngine.Random.Range(-6f, -3f));
            if(UnityEngine.Random.Range(0, 2) == 0)
                t.AddMesh(p1, q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), mine).AddComponent<SubMineWobbler>();
            else
                t.AddMesh(p1, q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), jelly).AddComponent<SubJellyWobbler>();
        }


        if(hole) return;

        if(UnityEngine.Random.Range(0, 12) == 0) // shell
        {
            // The shell offset is in world x and z, not rotated by q, and lifted 0.05 above the
            // floor.
            GameObject  g   = t.AddMesh(m + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0.05f, UnityEngine.Random.Range(-0.5f, 0.5f)), q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), shell);
            float       s   = UnityEngine.Random.Range(1.0f, 2.0f);
            g.transform.localScale = new Vector3(s,s,s);
        }
        else //plant
        {
            if(UnityEngine.Random.Range(0, 2) == 0)
            {
                // The plant offset is in q's frame, up to 1 unit sideways and 1 back; Range(0,2)
                // picks either plant prefab.
                m               += q * new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, -1);
                float       s   = UnityEngine.Random.Range(0.3f, 1.2f);
                GameObject  g   = t.AddMesh(m, q * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), plant[UnityEngine.Random.Range(0, 2)]);
                g.transform.localScale  = new Vector3(s, s, s);
                g.AddComponent<PlantSway>();
            }
        }
    }
};

public class SubPlainDecorator : Decorator
{
    private SubDecorator  decos;

    public SubPlainDecorator(SubDecorator d)
    :   base()
    {
        decos = d;
        path = new Vector4(2,-0.1f,0,0);
    }

    /// <summary>
    /// AddDeco is given path and dy rather than a point, and works out its own lifted midpoint.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3  p  = path.m1.t;
        p.y        += dy;
        Quaternion q = path.m1.q;

        if(hole)        t.AddMesh(p, q, decos.plainHole);
        else            t.AddMesh(p, q, decos.plain);

        // path.mid.t is used directly here, so dy is added as a vector.
        if(blocker)     decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);

        decos.AddDeco(t, path, dy, hole);
    }
};
