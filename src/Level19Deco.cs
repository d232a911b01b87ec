/*
 * Supplies prefabs and per-segment dressing for a track. Level19Decorator loads all assets once,
 * registers sounds outside demo mode, and keeps two pieces of state shared by every decorator
 * using it: the last Bx choice and a grace counter that spaces out exterior scenery. Four
 * Decorator subclasses each place a solid or hole prefab at the segment start and an optional
 * blocker at the midpoint. They then add different combinations of railing, Bx piece and AddDeco
 * call; only Level19PlainDecorator calls AddDeco, so only plain segments can spawn seagulls or
 * exterior pieces or advance the grace counter.
 */
using UnityEngine;

public class Level19Decorator {
    public Object Level19PlainHolePrefab;
    public Object Level19PlainPrefab;
    public Object Level19CornerHolePrefab;
    public Object Level19CornerPrefab;
    public Object Level19StairsHolePrefab;
    public Object Level19StairsPrefab;
    public Object[] exterior;
    public Object railing;
    public Object railing2;
    public Object bc;
    public Object blocker;
    public Object seagull;
    public Object[] b;

    Object[] person;
    public float deck = 0f;
    public Floor floor;

    public Level19Decorator(Floor f) {
        floor = f;
        Level19PlainHolePrefab = Resources.Load("Models/Level19/Level19PlainHolePrefab");
        Level19PlainPrefab = Resources.Load("Models/Level19/Level19PlainPrefab");
        Level19CornerHolePrefab = Resources.Load("Models/Level19/Level19CornerHolePrefab");
        Level19CornerPrefab = Resources.Load("Models/Level19/Level19CornerPrefab");
        Level19StairsHolePrefab = Resources.Load("Models/Level19/Level19StairsHolePrefab");
        Level19StairsPrefab = Resources.Load("Models/Level19/Level19StairsPrefab");
        railing = Resources.Load("Models/Level19/Level19RailingPrefab");
        railing2 = Resources.Load("Models/Level19/Level19Railing2Prefab");
        b = new Object[4];
        b[0] = Resources.Load("Models/Level19/Level19PlainB1Prefab");
        b[1] = Resources.Load("Models/Level19/Level19PlainB2Prefab");
        b[2] = Resources.Load("Models/Level19/Level19PlainB3Prefab");
        b[3] = Resources.Load("Models/Level19/Level19PlainB4Prefab");
        bc = Resources.Load("Models/Level19/Level19PlainBCPrefab");
        blocker = Resources.Load("Models/Level19/Level19DecoOilPrefab");
        seagull = Resources.Load("Models/Chasers/SeagullPrefab");
        person = new Object[2];
        person[0] = Resources.Load("Models/Highrise/PersonWorkerPrefab");
        person[1] = Resources.Load("Models/Highrise/PersonWorkerPrefab2");
        exterior = new Object[3];
        exterior[0] = Resources.Load("Models/Level19/Level19DecoCranePrefab");
        exterior[1] = Resources.Load("Models/Level19/Level19DecoAntennaPrefab");
        exterior[2] = Resources.Load("Models/Level19/Level19DecoBoatPrefab");
        if (!State.demo) {
            Sound.Set(Sound.Fx.Blocker1, "blocker_man", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_puff", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossIdle, "boss_space_idle", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossRun, "boss_barrel_run", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossHop, "boss_rise_hop", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossImpact, "boss_rise_hop", 1f, false, 1f);
        }
    }

    /// <summary>
    /// When allowOil is true, one call in five places a burning blocker with any whole-degree yaw.
    /// Otherwise one of the two worker prefabs, picked at random, runs facing the segment with up
    /// to 30 degrees of jitter.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q, bool allowOil = true) {
        if (allowOil && Random.Range(0, 5) == 0) {
            BurningBlocker.AddToTile(Sound.Fx.Blocker2, t, p, q * Quaternion.Euler(0f, Random.Range(0, 360), 0f),
                blocker);
        } else {
            RunningBlocker.AddToTile(Sound.Fx.Blocker1, floor, floor.nextTile, t, p, q * Quaternion.Euler(0f, Random.Range(-30f, 30f), 0f),
                person[Random.Range(0, 2)]);
        }
    }

    int last = -1;

    /// <summary>
    /// Returns one of the four b prefabs, never the same as on the previous call, by redrawing
    /// until the value differs; last starts at -1, so the first call accepts any. Each draw
    /// succeeds with chance 3/4, so the loop takes 4/3 draws on average, and each of the other
    /// three prefabs is equally likely.
    /// </summary>
    public Object Bx() {
        int i;
        do {
            i = Random.Range(0, 4);
        } while (i == last);
        last = i;
        return b[i];
    }

    int grace = 0;

    public void AddDeco(Tile t, Vector3 p, Quaternion q, bool hole, bool blocker) {
        // A flying seagull appears one time in twenty, only on a solid segment without a blocker,
        // and is tagged with floor.nextTile and the seagull sound.
        if (!hole && !blocker && Random.Range(0, 20) == 0) {
            var g = t.AddMesh(p, q, seagull);
            FlyingDeco fd = g.AddComponent(typeof(FlyingDeco)) as FlyingDeco;
            fd.tileNum = floor.nextTile;
            fd.fx = Sound.Fx.Seagull;
        }
        // After an exterior piece is placed, the next five calls only count grace down from 5 to
        // 0; the sixth call is eligible again with chance 1/4. Holes and blockers do not pause
        // this count.
        if (grace > 0) {
            grace--;
        } else if (Random.Range(0, 4) == 0) {
            t.AddMesh(p, q, exterior[Random.Range(0, 3)]);
            grace = 5;
        }
    }
}

public class Level19PlainDecorator : Decorator {
    Level19Decorator decos;

    public Level19PlainDecorator(Level19Decorator d) {
        decos = d;
        path = new Vector4(2f, 0, 0, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, hole ? decos.Level19PlainHolePrefab : decos.Level19PlainPrefab);
        if (blocker) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
        // Offsets are rotated by the segment's rotation, so -1 on z lies behind the midpoint in
        // the segment's own frame. dy is rotated too, so it stays vertical only while that
        // rotation has no pitch or roll.
        t.AddMesh(path.mid.t + (path.mid.q * new Vector3(0f, dy, -1f)), path.mid.q, decos.railing);
        // The Bx piece sits two units ahead of the segment start in the segment's own frame.
        t.AddMesh(path.m1.t + (path.m1.q * new Vector3(0f, dy, 2f)), path.m1.q, decos.Bx());
        decos.AddDeco(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q, hole, blocker);
    }
}

/// <summary>
/// Same segment prefab, blocker and railing as the plain decorator, but with no Bx piece and no
/// AddDeco, so it neither draws scenery nor advances the grace counter.
/// </summary>
public class Level19PostCornerLDecorator : Decorator {
    Level19Decorator decos;

    public Level19PostCornerLDecorator(Level19Decorator d) {
        decos = d;
        path = new Vector4(2f, 0, 0, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, hole ? decos.Level19PlainHolePrefab : decos.Level19PlainPrefab);
        if (blocker) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
        t.AddMesh(path.mid.t + (path.mid.q * new Vector3(0f, dy, -1f)), path.mid.q, decos.railing);
    }
}

/// <summary>
/// Uses the plain segment prefabs despite its turning path vector, and adds a Bx piece but no
/// railing.
/// </summary>
public class Level19CornerRDecorator : Decorator {
    Level19Decorator decos;

    public Level19CornerRDecorator(Level19Decorator d) {
        decos = d;
        path = new Vector4(1f, 0, -1, 90f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, hole ? decos.Level19PlainHolePrefab : decos.Level19PlainPrefab);
        if (blocker) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
        t.AddMesh(path.m1.t + (path.m1.q * new Vector3(0f, dy, 2f)), path.m1.q, decos.Bx());
    }
}

/// <summary>
/// Uses the corner prefabs and two railings. One sits at (1, dy, -1) in the start frame with the
/// start rotation; the other sits at (2, dy, 0) but takes the end rotation m2.q.
/// </summary>
public class Level19CornerLDecorator : Decorator {
    Level19Decorator decos;

    public Level19CornerLDecorator(Level19Decorator d) {
        decos = d;
        path = new Vector4(1f, 0, 1, -90f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, hole ? decos.Level19CornerHolePrefab : decos.Level19CornerPrefab);
        if (blocker) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
        t.AddMesh(path.m1.t + (path.m1.q * new Vector3(1f, dy, -1f)), path.m1.q, decos.railing);
        t.AddMesh(path.m1.t + (path.m1.q * new Vector3(2f, dy, 0f)), path.m2.q, decos.railing);
    }
}
