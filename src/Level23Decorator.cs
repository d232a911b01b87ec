/*
 * Decorates every tile of a level with playing-card meshes and, on blocker tiles, one of three
 * obstacle types. All prefabs are loaded once in the constructor, and sounds are registered unless
 * in demo mode. Decorate is called per tile and keeps two pieces of state across calls, the
 * previous tile's blocker flag and a running tile count. These decide where the card "gates" go.
 * Every tile that is not a hole gets two side cards, nudged and flipped at random by pertube and
 * flip.
 */
using UnityEngine;

public class Level23Decorator : Decorator
{
    /// <summary>
    /// Eleven card prefabs; every pick uses Random.Range(0, 11), whose integer upper bound is
    /// exclusive, so indexes 0 to 10 are all reachable.
    /// </summary>
    private Object[] card;
    private Object ball;
    private Object mb;
    private Object mbc;
    private Object drum;
    /// <summary>
    /// Blocker flag of the tile decorated just before the current one; lets a gate avoid sitting
    /// next to a blocker.
    /// </summary>
    private bool prevBlocker = false;
    /// <summary>
    /// Counts every Decorate call, holes included, so its low bits alternate per tile whatever the
    /// tile holds.
    /// </summary>
    private int count;

    public Level23Decorator()
    {
        path = new Vector4(3.09017f, -0.21f, 0.48943484f, -18f);
        card = new Object[11];
        card[0] = Resources.Load("Models/Level23/CardAPrefab");
        card[1] = Resources.Load("Models/Level23/Card2Prefab");
        card[2] = Resources.Load("Models/Level23/Card3Prefab");
        card[3] = Resources.Load("Models/Level23/Card4Prefab");
        card[4] = Resources.Load("Models/Level23/Card5Prefab");
        card[5] = Resources.Load("Models/Level23/Card6Prefab");
        card[6] = Resources.Load("Models/Level23/Card7Prefab");
        card[7] = Resources.Load("Models/Level23/Card8Prefab");
        card[8] = Resources.Load("Models/Level23/CardJPrefab");
        card[9] = Resources.Load("Models/Level23/CardQPrefab");
        card[10] = Resources.Load("Models/Level23/CardKPrefab");
        ball = Resources.Load("Models/Level23/Level23BallPrefab");
        mb = Resources.Load("Models/Level23/Level23MBPrefab");
        mbc = Resources.Load("Models/Level23/Level23MBCPrefab");
        drum = Resources.Load("Models/Level23/Level23BossPrefab");
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_drum", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_flat", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker3, "blocker_musicbox", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossIdle, "boss_bike_idle", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossRun, "boss_bike_run", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossHop, "boss_bike_hop", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossImpact, "boss_bike_hop", 1f, false, 1f);
        }
    }

    /// <summary>
    /// Shifts p along the rotated local z by a jitter in [-0.5, 0.5] plus 0.75 when d is true or
    /// -0.75 when false. The card therefore lands 0.25 to 1.25 units to one side or -1.25 to -0.25
    /// to the other.
    /// </summary>
    private Vector3 pertube(Vector3 p, Quaternion q, bool d)
    {
        return p + q * new Vector3(0f, 0f, Random.Range(-0.5f, 0.5f) + (d
            ? 0.75f : -0.75f));
    }

    /// <summary>
    /// In 19 of 20 calls the card is turned 180° about x; it then always gets a random yaw in [-10,
    /// 10]°.
    /// </summary>
    private Quaternion flip(Quaternion q)
    {
        if (Random.Range(0, 20) != 0)
        {
            q *= Quaternion.Euler(180f, 0f, 0f);
        }
        q *= Quaternion.Euler(0f, Random.Range(-10f, 10f), 0f);
        return q;
    }

    /// <summary>
    /// Places two cards yawed ±30° by rot, 2.1 up and 1.2 to either side, pitched 240° and -60°
    /// respectively. Each pitch independently has a 1-in-20 chance of an extra 180°.
    /// </summary>
    private void gate(Tile t, Vector3 p, Quaternion q, bool rot)
    {
        var offset = Quaternion.Euler(0f, rot ? 30 : -30, 0f);
        q *= offset;
        t.AddMesh(p + q * new Vector3(0f, 2.1f, 1.2f),
            q * Quaternion.Euler(240 + (Random.Range(0, 20) == 0
            ? 180 : 0), 0f, 0f), card[Random.Range(0, 11)]);
        t.AddMesh(p + q * new Vector3(0f, 2.1f, -1.2f),
            q * Quaternion.Euler(-60 + (Random.Range(0, 20) == 0
            ? 180 : 0), 0f, 0f), card[Random.Range(0, 11)]);
    }

    protected override void Decorate(Path path, float dy, Tile t,
        bool h, bool b)
    {
        // Read the old flag before overwriting it so this call sees the previous tile's blocker
        // state.
        var res = prevBlocker;
        prevBlocker = b;
        count++;
        // Holes get no cards, but the state updates above still happen so the parity stays in
        // step.
        if (h) return;
        Vector3 p = path.m1.t;
        p.y += dy;
        Quaternion q = path.m1.q;
        // Gate only on even counts, and only when neither this tile nor the previous one has a
        // blocker. (count & 2) alternates the yaw direction: count 2 gives false, count 4 gives
        // true, count 6 gives false.
        if ((count & 1) == 0 && !b && !res) gate (t, p, q, (count & 2) == 0);
        var p2 = p + q * new Vector3(
            0.78459096f, -0.0525f, 0.030826664f);
        var q2 = q * Quaternion.Euler(0f, -4.5f, 0f);
        t.AddMesh(pertube(p2, q2, true), flip(q2),
            card[Random.Range(0, 11)]);
        var p3 = p + q * new Vector3(
            2.3344536f, -0.1575f, 0.2763008f);
        var q3 = q * Quaternion.Euler(0f, -13.5f, 0f);
        t.AddMesh(pertube(p3, q3, false), flip(q3),
            card[Random.Range(0, 11)]);

        if (b)
        {
            var p1 = path.mid.t;
            p1.y += dy + 0.1f;
            var q1 = path.mid.q;
            // Values 0 to 4: two in five give a deflating ball, two in five a music-box smashable,
            // and one in five a drum with debris thrown backwards.
            switch (Random.Range(0, 5))
            {
                case 0:
                case 1:
                    DeflatingBlocker.AddToTile(Sound.Fx.Blocker2, t,
                        p1 + new Vector3(0f, 1f, 0f),
                        q1 * Quaternion.Euler(0f, Random.Range(0, 360), 0f),
                        ball);
                    break;
                case 2:
                case 3:
                    SmashableBlocker.AddToTile(Sound.Fx.Blocker3, t, p1,
                        q1 * Quaternion.Euler(0f, Random.Range(0, 360), 0f),
                        mb, mbc);
                    break;
                default:
                    SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t,
                        p1 + new Vector3(0f, 1f, 0f),
                        q1 * Quaternion.Euler(0f, Random.Range(0, 360), 0f),
                        drum, null, new SmashableBlockerDebris(drum, 1, 1,
                            q1 * (2f * Vector3.back), true));
                    break;
            }
        }
    }
}
