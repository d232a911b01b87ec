/*
 * Builds French-themed track segments. FrenchDecorator loads the French prefabs, the tourist and
 * mime models and, outside demo mode, the blocker and boss sounds, and is shared by the plain and
 * corner decorators. Each Decorate call places the solid or hole variant of its mesh at the path's
 * m1 point raised by dy, asks the shared object for a blocker at the mid point when one is
 * requested, and then rolls for random scenery.
 */
using UnityEngine;

public class FrenchDecorator {

    public Floor floor;
    public Object FrenchPlainHolePrefab;
    public Object FrenchPlainPrefab;
    public Object FrenchCorner1HolePrefab;
    public Object FrenchCorner1Prefab;
    public Object FrenchCorner2HolePrefab;
    public Object FrenchCorner2Prefab;
    public Object FrenchStairsHolePrefab;
    public Object FrenchStairsPrefab;
    public Object FrenchPlatformHolePrefab;
    public Object FrenchPlatformPrefab;
    public Object Flag;
    public Object Leaves;
    public Object Restaurant;
    public Object Pigeon;
    /// <summary>
    /// Index-aligned with fx: AddBlocker uses one index for both, so entries 0 to 3 pair the
    /// tourists with Blocker1 or Blocker2, and entry 4, the mime, pairs with Blocker3.
    /// </summary>
    public Object[] person;
    Sound.Fx[] fx = new Sound.Fx[] { Sound.Fx.Blocker1, Sound.Fx.Blocker1, Sound.Fx.Blocker2, Sound.Fx.Blocker2, Sound.Fx.Blocker3};

    public FrenchDecorator(Floor f)
    {
        floor = f;
        FrenchPlainHolePrefab = Resources.Load("Models/French/FrenchPlainHolePrefab");
        FrenchPlainPrefab = Resources.Load("Models/French/FrenchPlainPrefab");
        FrenchCorner1HolePrefab = Resources.Load("Models/French/FrenchCorner1HolePrefab");
        FrenchCorner1Prefab = Resources.Load("Models/French/FrenchCorner1Prefab");
        FrenchCorner2HolePrefab = Resources.Load("Models/French/FrenchCorner2HolePrefab");
        FrenchCorner2Prefab = Resources.Load("Models/French/FrenchCorner2Prefab");
        FrenchStairsHolePrefab = Resources.Load("Models/French/FrenchStairsHolePrefab");
        FrenchStairsPrefab = Resources.Load("Models/French/FrenchStairsPrefab");
        FrenchPlatformHolePrefab = Resources.Load("Models/French/FrenchPlatformHolePrefab");
        FrenchPlatformPrefab = Resources.Load("Models/French/FrenchPlatformPrefab");
        Flag = Resources.Load("Models/French/FrenchDecoFlagPrefab");
        Leaves = Resources.Load("Models/French/FrenchDecoLeavesPrefab");
        Restaurant = Resources.Load("Models/French/FrenchRestaurantPrefab");
        Pigeon = Resources.Load("Models/Chasers/PigeonPrefab");
        person = new Object[5];
        person[0] = Resources.Load("Models/Tower/PersonTouristPrefab");
        person[1] = Resources.Load("Models/Tower/PersonTouristPrefab2");
        person[2] = Resources.Load("Models/Tower/PersonFTouristPrefab");
        person[3] = Resources.Load("Models/Tower/PersonFTouristPrefab2");
        person[4] = Resources.Load("Models/French/PersonMimePrefab");
        // Sound registration is skipped entirely in demo mode.
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_man", 1, false, 1);
            Sound.Set(Sound.Fx.Blocker2, "blocker_woman", 1, false, 1);
            Sound.Set(Sound.Fx.Blocker3, "boss_bike_hop", 1, false, 1);
            Sound.Set(Sound.Fx.BossRun, "boss_run", 1, true, 1);
            Sound.Set(Sound.Fx.BossIdle, "boss_idle", 1, true, 1);
        }
    }

    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        // The integer overload excludes the upper bound, giving 0 to 4, which matches the five
        // entries of fx and person.
        int i = Random.Range(0,5);
        // The blocker faces along q turned by a random yaw of up to 30 degrees either way, and is
        // tied to floor.nextTile.
        RunningBlocker.AddToTile(fx[i], floor, floor.nextTile, t, p, q * Quaternion.Euler(0, Random.Range(-30f, 30f), 0), person[i]);
    }
}

public class FrenchPlainDecorator : Decorator
{
    FrenchDecorator decos;
    /// <summary>
    /// Restaurants are only considered when this is true; it defaults to false.
    /// </summary>
    public bool center;

    public FrenchPlainDecorator(FrenchDecorator d)
    {
        decos = d;
        path = new Vector4(2.5f, 0f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        // Vector3 is a struct, so m1 and mid are local copies and adding dy does not change the
        // path's own points.
        Vector3 m1 = path.m1.t;
        m1.y += dy;
        Vector3 mid = path.mid.t;
        mid.y += dy;
        Quaternion q = path.m1.q;
        if (hole)
        {
            t.AddMesh(m1, q, decos.FrenchPlainHolePrefab);
        }
        else
        {
            t.AddMesh(m1, q, decos.FrenchPlainPrefab);
        }
        if (blocker)
            decos.AddBlocker(t, mid, path.mid.q);

        // Randomize decos
        switch (Random.Range(0, 10))
        {
            case 0:
                // The offset is given in the path's frame and rotated by q, so the flag keeps the
                // same place relative to the segment whichever way it turns.
                t.AddMesh(m1 + q * new Vector3( 0.15f, 1, 1.3f), q, decos.Flag);
                break;
            case 1:
                t.AddMesh(m1 + q * new Vector3(Random.Range(1f, 1.5f), 1, -1.3f), q * Quaternion.Euler(0, 180, 0), decos.Flag);
                break;
            case 2:
                // Pigeons are kept off hole and blocker tiles, where case 2 adds nothing.
                if (!blocker && !hole)
                {
                    FlyingDeco r = t.AddMesh(mid + new Vector3(Random.Range(-0.3f,0.3f), 0.100f, Random.Range(-0.3f, 0.3f)), path.mid.q, decos.Pigeon).AddComponent<FlyingDeco>();
                    r.tileNum = decos.floor.nextTile;
                    r.fx = Sound.Fx.Pigeon;
                }
                break;
        }

        // One solid tile in four gets leaves; Range(1, 4) yields 1 to 3 of them, scattered up to
        // half a unit in x and z.
        if (!hole && Random.Range(0, 4) == 0)
        {
            for (int i = Random.Range(1, 4); i > 0; i--)
            {
                t.AddMesh(m1 + new Vector3(Random.Range(-0.5f, 0.5f), 0, Random.Range(-0.5f, 0.5f)),
                    q * Quaternion.Euler(0, Random.Range(0, 360), 0), decos.Leaves);
            }
        }
        if (center && Random.Range(0, 8) == 0)
        {
            GameObject r = t.AddMesh(m1 + q * new Vector3(1.25f, 0, -1.25f), q, decos.Restaurant);
            // Renderer.materials returns per-renderer material instances, so the tint below
            // changes only this restaurant; the loop stops at the first material whose name starts
            // with FrenchNeon.
            foreach (Material material in r.GetComponent<MeshRenderer>().materials)
            {
                if (material.name.StartsWith("FrenchNeon"))
                {
                    material.SetColor("_TintColor", new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f)));
                    break;
                }
            }
        }
    }
}

public class FrenchCorner1Decorator : Decorator
{
    FrenchDecorator decos;

    public FrenchCorner1Decorator (FrenchDecorator d)
    {
        decos = d;
        path = new Vector4(1.25f, 0f, -1.25f, 90);
    }

    /// <summary>
    /// Same steps as the plain decorator for mesh, blocker and leaves, but without flags, pigeons
    /// or restaurants.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 m1 = path.m1.t;
        m1.y += dy;
        Vector3 mid = path.mid.t;
        mid.y += dy;
        Quaternion q = path.m1.q;
        if (hole)
        {
            t.AddMesh(m1, q, decos.FrenchCorner1HolePrefab);
        }
        else
        {
            t.AddMesh(m1, q, decos.FrenchCorner1Prefab);
        }
        if (blocker)
            decos.AddBlocker(t, mid, path.mid.q);

        if (!hole && Random.Range(0, 4) == 0)
        {
            for (int i = Random.Range(1, 4); i > 0; i--)
            {
                t.AddMesh(m1 + new Vector3(Random.Range(-0.5f, 0.5f), 0, Random.Range(-0.5f, 0.5f)),
                    q * Quaternion.Euler(0, Random.Range(0, 360), 0), decos.Leaves);
            }
        }
    }
}
