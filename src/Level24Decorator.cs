/*
 * Holds the prefabs for one level and shared placement helpers used by the plain, corner and
 * stairs decorators. Those classes keep one instance between them. Its private counters, barCount
 * and lastWall, therefore carry across every tile and path of the floor, making wall choice depend
 * on call order. AddBlocker creates smashable blockers and can pile extra objects on them via
 * AddSubDeco. AddDeco scatters table props, and AddWall picks wall, bar or piano meshes.
 */
using UnityEngine;

public class Level24Decorator
{
    public Object Level24PlainHolePrefab;
    public Object Level24PlainPrefab;
    public Object Level24CornerHolePrefab;
    public Object Level24CornerPrefab;
    public Object Level24StairsHolePrefab;
    public Object Level24StairsPrefab;
    public Object Level24BarPrefab;
    public Object[] blocker;
    public Object[] wall;
    public Object[] deco;
    public Object[] lamp;
    public Object piano;
    public Floor floor;
    /// <summary>
    /// Number of upcoming AddWall calls to skip after a bar is placed; set to 3 and counted down
    /// one per call.
    /// </summary>
    private int barCount;
    /// <summary>
    /// Index 0 to 3 of the last patterned wall, stored so the next pick always differs from it.
    /// </summary>
    private int lastWall;

    public Level24Decorator(Floor f)
    {
        floor = f;
        Level24PlainHolePrefab = Resources.Load(
            "Models/Level24/Level24PlainHolePrefab");
        Level24PlainPrefab = Resources.Load(
            "Models/Level24/Level24PlainPrefab");
        Level24CornerHolePrefab = Resources.Load(
            "Models/Level24/Level24CornerHolePrefab");
        Level24CornerPrefab = Resources.Load(
            "Models/Level24/Level24CornerPrefab");
        Level24StairsHolePrefab = Resources.Load(
            "Models/Level24/Level24StairsHolePrefab");
        Level24StairsPrefab = Resources.Load(
            "Models/Level24/Level24StairsPrefab");
        Level24BarPrefab = Resources.Load("Models/Level24/Level24BarPrefab");
        wall = new Object[5];
        wall[0] = Resources.Load("Models/Level24/Level24Wall1Prefab");
        wall[1] = Resources.Load("Models/Level24/Level24Wall2Prefab");
        wall[2] = Resources.Load("Models/Level24/Level24Wall3Prefab");
        wall[3] = Resources.Load("Models/Level24/Level24Wall4Prefab");
        wall[4] = Resources.Load("Models/Level24/Level24Wall5Prefab");
        blocker = new Object[3];
        blocker[0] = Resources.Load("Models/Level24/Level24Blocker1Prefab");
        blocker[1] = Resources.Load("Models/Level24/Level24Blocker2Prefab");
        blocker[2] = Resources.Load("Models/Level24/Level24Blocker3Prefab");
        deco = new Object[6];
        deco[0] = Resources.Load("Models/Level24/Level24DecoHatPrefab");
        deco[1] = Resources.Load("Models/Level24/Level24DecoCardsPrefab");
        deco[2] = Resources.Load("Models/Level24/Level24DecoBottlePrefab");
        deco[3] = Resources.Load("Models/Level24/Level24DecoGlassPrefab");
        deco[4] = Resources.Load("Models/Level24/Level24DecoGunPrefab");
        deco[5] = Resources.Load("Models/Level24/Level24DecoSaddlePrefab");
        lamp = new Object[2];
        lamp[0] = Resources.Load("Models/Level24/Level24Lamp1Prefab");
        lamp[1] = Resources.Load("Models/Level24/Level24Lamp2Prefab");
        piano = Resources.Load("Models/Hotel/HotelBossPrefab");
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_wood", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossRun, "boss_run", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossIdle, "boss_idle", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossHop, "boss_cowboy_hop", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossImpact, "boss_cowboy_impact", 1f, false, 1f);
        }
    }

    /// <summary>
    /// Spreads 1 to 3 props evenly around a circle at height h above p. The start angle is random,
    /// and each radius is in [d/2, d). Example: n = 3 gives a = 120, and with s = 10 the props go
    /// at 130°, 250° and 370°. Props are parented to p so they follow its transform.
    /// </summary>
    public void AddSubDeco(GameObject p, float h, float d)
    {
        float s = Random.Range(0, 360);
        int n = Random.Range(1, 4);
        float a = 360f / n;
        while (n > 0)
        {
            float r = Random.Range(d * 0.5f, d);
            n--;
            s += a;
            GameObject o = (GameObject)GameObject.Instantiate(
                deco[Random.Range(0, 5)]);
            o.transform.position = p.transform.position + new Vector3(r * Mathf.Cos(s * Mathf.Deg2Rad), h, r * Mathf.Sin(s * Mathf.Deg2Rad));
            o.transform.rotation = p.transform.rotation *
                Quaternion.Euler(0f, 0f, Random.Range(0, 360));
            o.transform.parent = p.transform;
        }
    }

    /// <summary>
    /// stairs raises the lower bound to 1, removing case 0, the blocker[0] variant topped with
    /// props at radius 0.6. Cases 2 and 4 lay their prefab on its side (90° pitch) at a lower
    /// height. Cases 0 and 3 hang props on the returned blocker object.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q, bool stairs = false)
    {
        int r = Random.Range(stairs ? 1 : 0, 5);
        switch (r)
        {
            case 0:
                AddSubDeco(SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t,
                    p + new Vector3(Random.Range(-0.1f, 0.1f), 0.75f,
                        Random.Range(-0.1f, 0.1f)),
                    q * Quaternion.Euler(0f, Random.Range(0, 360), 0f),
                    blocker[0], null,
                    new SmashableBlockerDebris(blocker[0], 1,
                        1, q * (1.5f * Vector3.back), false)), 0.7f, 0.6f);
                break;
            case 1:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t,
                    p + new Vector3(Random.Range(-0.3f, 0.3f), 0.75f,
                        Random.Range(-0.3f, 0.3f)),
                    q * Quaternion.Euler(0f, Random.Range(0, 360), 0f),
                    blocker[1], null,
                    new SmashableBlockerDebris(blocker[1], 1,
                        1, q * (1.5f * Vector3.back), false));
                break;
            case 2:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t,
                    p + new Vector3(Random.Range(-0.3f, 0.3f), 0.4f,
                        Random.Range(-0.3f, 0.3f)),
                    q * Quaternion.Euler(90f, Random.Range(0, 360), 0f),
                    blocker[1], null,
                    new SmashableBlockerDebris(blocker[1], 1,
                        1, q * (1.5f * Vector3.back), false));
                break;
            case 3:
                AddSubDeco(SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t,
                    p + new Vector3(Random.Range(-0.3f, 0.3f), 0.75f,
                        Random.Range(-0.3f, 0.3f)),
                    q * Quaternion.Euler(0f, Random.Range(0, 360), 0f),
                    blocker[2], null,
                    new SmashableBlockerDebris(blocker[2], 1,
                        1, q * (1.5f * Vector3.back), false)), 0.7f, 0.3f);
                break;
            case 4:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t,
                    p + new Vector3(Random.Range(-0.3f, 0.3f), 0.5f,
                        Random.Range(-0.3f, 0.3f)),
                    q * Quaternion.Euler(90f, Random.Range(0, 360), 0f),
                    blocker[2], null,
                    new SmashableBlockerDebris(blocker[2], 1,
                        1, q * (1.5f * Vector3.back), false));
                break;
        }
    }

    public void AddDeco(Tile t, Vector3 p, Quaternion q)
    {
        // Jitter is added in world x and z, not along q, so it is independent of path direction.
        p.x += Random.Range(-0.75f, 0.75f);
        p.z += Random.Range(-0.75f, 0.75f);
        // Out of 20: values 0 to 4 place deco[r] upright, and 5 and 6 lay deco[2] or deco[3] on
        // its side 0.13 higher. The other 13 values place nothing.
        int r = Random.Range(0, 20);
        switch (r)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                t.AddMesh(p, q * Quaternion.Euler(0f,
                    Random.Range(0, 360), 0f), deco[r]);
                break;
            case 5:
            case 6:
                p.y += 0.13f;
                t.AddMesh(p, q * Quaternion.Euler(90f,
                    Random.Range(0, 360), 0f), deco[r - 3]);
                break;
        }
    }

    /// <summary>
    /// Called once per plain tile. While barCount is positive the call only counts down, so a bar
    /// is followed by three tiles with no wall mesh.
    /// </summary>
    public void AddWall(Tile t, Vector3 p, Quaternion q, bool bar)
    {
        if (barCount > 0)
        {
            barCount--;
            return;
        }
        // r of 3 to 5 (half the cases) keeps the plain wall[0]. r of 0 to 2 may place a bar when
        // bar is set (1 in 4), otherwise a patterned wall.
        var r = Random.Range(0, 6);
        var g = wall[0];
        if (r < 3)
        {
            if (bar && 0 == Random.Range(0, 4))
            {
                barCount = 3;
                t.AddMesh(p, q, Level24BarPrefab);
                return;
            }
            // Steps lastWall by 1 to 3 modulo 4, so it never repeats. Example: lastWall 2 with r =
            // 1 gives (2 + 2) & 3 = 0, which selects wall[1].
            lastWall = (lastWall + 1 + r) & 3;
            g = wall[1 + lastWall];
        }
        t.AddMesh(p, q, g);
        // The piano only stands beside a plain wall, 1 time in 16, turned -90° and offset within
        // the tile.
        if (g == wall[0] && 0 == Random.Range(0, 16))
        {
            t.AddMesh(p + q * new Vector3(1.5f, .75f, 1.3f),
                q * Quaternion.Euler(0f, -90f, 0f), piano);
        }
    }
}
