/*
 * Supplies the meshes, blockers and scenery for a sand track. SandDecorator loads every prefab
 * once, registers blocker and boss sounds outside demo mode, and offers AddBlocker and AddDeco.
 * Three Decorator subclasses place a plain, left or right segment prefab and call those helpers at
 * the segment midpoint. SandFloor.CreatePlan wires one shared SandDecorator into the three
 * decorators and lays out a fixed run of 24 segments. On each segment a blocker and random scenery
 * exclude each other, and a hole replaces the segment prefab and suppresses scenery but not a
 * blocker.
 */
using UnityEngine;

public class SandDecorator {
    public Object plain, plain2, plain3, plainHole;
    public Object left, left2, leftHole;
    public Object right, rightHole;
    public Object deco1, deco2;
    public Object[] blocker;
    public Object[] person;
    Floor floor;
    /// <summary>
    /// fx and person are indexed together: persons 0 and 1 use Blocker1, persons 2 and 3 use
    /// Blocker2; fx2 pairs with the two smashable blocker prefabs.
    /// </summary>
    Sound.Fx[] fx = new Sound.Fx[] {Sound.Fx.Blocker1, Sound.Fx.Blocker1, Sound.Fx.Blocker2, Sound.Fx.Blocker2};
    Sound.Fx[] fx2 = new Sound.Fx[] {Sound.Fx.Blocker3, Sound.Fx.Blocker4};

    public SandDecorator(Floor f) {
        floor = f;
        plain = Resources.Load("Models/Level18/Level18PlainPrefab");
        plain2 = Resources.Load("Models/Level18/Level18Plain2Prefab");
        plain3 = Resources.Load("Models/Level18/Level18Plain3Prefab");
        plainHole = Resources.Load("Models/Level18/Level18PlainHolePrefab");
        left = Resources.Load("Models/Level18/Level18LeftPrefab");
        left2 = Resources.Load("Models/Level18/Level18Left2Prefab");
        leftHole = Resources.Load("Models/Level18/Level18LeftHolePrefab");
        right = Resources.Load("Models/Level18/Level18RightPrefab");
        rightHole = Resources.Load("Models/Level18/Level18RightHolePrefab");
        blocker = new Object[2];
        blocker[0] = Resources.Load("Models/Level18/Level18Blocker1Prefab");
        blocker[1] = Resources.Load("Models/Level18/Level18Blocker2Prefab");
        person = new Object[4];
        person[0] = Resources.Load("Models/Tower/PersonTouristPrefab");
        person[1] = Resources.Load("Models/Tower/PersonTouristPrefab2");
        person[2] = Resources.Load("Models/Tower/PersonFTouristPrefab");
        person[3] = Resources.Load("Models/Tower/PersonFTouristPrefab2");
        deco1 = Resources.Load("Models/Level18/Level18Deco1Prefab");
        deco2 = Resources.Load("Models/Level18/Level18Deco2Prefab");
        // Sound registration is skipped in demo mode; BossIdle and BossRun are silenced, and the
        // hop and impact share one clip.
        if (!State.demo) {
            Sound.Set(Sound.Fx.Blocker1, "blocker_man", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_woman", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker3, "blocker_metal", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker4, "blocker_flat", 1f, false, 1f);
            Sound.None(Sound.Fx.BossIdle);
            Sound.None(Sound.Fx.BossRun);
            Sound.Set(Sound.Fx.BossImpact, "blocker_drum", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossHop, "blocker_drum", 1f, false, 1f);
        }
    }

    public void AddBlocker(Tile t, Vector3 p, Quaternion q) {
        // One draw of 0 to 15 decides both the kind and the variant. Multiples of four (0, 4, 8,
        // 12), a one-in-four chance, give a running person indexed by i >> 2, so each person has
        // chance 1/16. The other twelve values give a smashable blocker chosen by bit 2: i = 5
        // gives (5 >> 2) & 1 = 1, blocker[1] with Blocker4; i = 9 gives 0.
        int i = Random.Range(0, 16);
        if ((i & 0x3) == 0) {
            RunningBlocker.AddToTile(fx[(i >> 2) & 0x3], floor, floor.nextTile, t, p, q * Quaternion.Euler(0f, Random.Range(-30f, 30f), 0f),
                person[(i >> 2) & 0x3]);
        } else {
            Object go = blocker[(i >> 2) & 0x1];
            // Smashable blockers are lifted one unit and given a whole-degree yaw from 0 to 359,
            // since Random.Range has int arguments here; their debris is built with the segment's
            // backward vector.
            SmashableBlocker.AddToTile(fx2[(i >> 2) & 0x1], t, p + new Vector3(0f, 1f, 0f), q * Quaternion.Euler(0f, Random.Range(0, 360), 0f), go, null,
                new SmashableBlockerDebris(go, 1, 1, q * Vector3.back, false));
        }
    }

    public void AddDeco(Tile t, Vector3 p, Quaternion q) {
        // Chance per call: 1/16 for deco1, 4/16 for deco2, and the remaining 11/16 (values 5 to
        // 15) place nothing.
        switch (Random.Range(0, 16)) {
            case 0:
                // deco1 is scaled uniformly between 0.5 and 2, jittered up to half a unit in x and
                // z, tilted up to 5 degrees and given a random yaw.
                float s = Random.Range(0.5f, 2f);
                t.AddMesh(p + new Vector3(Random.Range(-0.5f, 0.5f), 0f, Random.Range(-0.5f, 0.5f)),
                    q * Quaternion.Euler(Random.Range(-5f, 5f), Random.Range(0, 360), Random.Range(-5f, 5f)),
                    deco1).transform.localScale = new Vector3(s, s, s);
                break;
            case 1: case 2: case 3: case 4:
                // deco2 gets the same jitter and tilt but is stretched only along its local x
                // axis, by 1 to 3.
                s = Random.Range(1f, 3f);
                t.AddMesh(p + new Vector3(Random.Range(-0.5f, 0.5f), 0f, Random.Range(-0.5f, 0.5f)),
                    q * Quaternion.Euler(Random.Range(-5f, 5f), Random.Range(0, 360), Random.Range(-5f, 5f)),
                    deco2).transform.localScale = new Vector3(s, 1f, 1f);
                break;
        }
    }
  }

public class SandPlainDecorator : Decorator {
    SandDecorator decos;

    public SandPlainDecorator(SandDecorator d) {
        decos = d;
        // Sets the inherited path vector; the left and right decorators use opposite signs in
        // their third and fourth components.
        path = new Vector4(2f, -0.25f, 0, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        Vector3 p = path.m1.t;
        p.y += dy;
        Quaternion q = path.m1.q;
        // A hole replaces the segment prefab and suppresses scenery; a blocker is still added
        // below when requested.
        if (hole) {
            t.AddMesh(p, q, decos.plainHole);
        } else {
            // Values 0 and 1 pick plain2 and plain3, while 2 and 3 fall to plain, so plain appears
            // half the time.
            switch (Random.Range(0, 4)) {
                case 0: t.AddMesh(p, q, decos.plain2); break;
                case 1: t.AddMesh(p, q, decos.plain3); break;
                default: t.AddMesh(p, q, decos.plain); break;
            }
            // Scenery is added only where no blocker stands, so the two never share the midpoint.
            if (!blocker) {
                decos.AddDeco(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
            }
        }
        if (blocker) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
    }
}

public class SandLeftDecorator : Decorator {
    SandDecorator decos;

    public SandLeftDecorator(SandDecorator d) {
        decos = d;
        path = new Vector4(1f, 0f, 1, -90f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        Vector3 p = path.m1.t;
        p.y += dy;
        Quaternion q = path.m1.q;
        if (hole) {
            t.AddMesh(p, q, decos.leftHole);
        } else {
            // Only value 0 picks left2, giving it one chance in four; plain left covers the other
            // three.
            switch (Random.Range(0, 4)) {
                case 0: t.AddMesh(p, q, decos.left2); break;
                default: t.AddMesh(p, q, decos.left); break;
            }
            if (!blocker) {
                decos.AddDeco(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
            }
        }
        if (blocker) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
    }
}

public class SandRightDecorator : Decorator {
    SandDecorator decos;

    public SandRightDecorator(SandDecorator d) {
        decos = d;
        path = new Vector4(1f, 0, -1, 90f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker) {
        Vector3 p = path.m1.t;
        p.y += dy;
        Quaternion q = path.m1.q;
        if (hole) {
            t.AddMesh(p, q, decos.rightHole);
        } else {
            // The right segment has a single non-hole prefab, so there is no random choice here.
            t.AddMesh(p, q, decos.right);
            if (!blocker) {
                decos.AddDeco(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
            }
        }
        if (blocker) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
    }
}

public class SandFloor : Floor {
    public SandFloor() : base(null) {}

    /// <summary>
    /// All three decorators share one SandDecorator, which also registers the sounds once per plan.
    /// </summary>
    public override void CreatePlan() {
        SandDecorator decos = new SandDecorator(this);
        Decorator left = new SandLeftDecorator(decos);
        Decorator plain = new SandPlainDecorator(decos);
        Decorator right = new SandRightDecorator(decos);

        // The offset is passed by ref into every Path constructor, so reordering the Add calls
        // changes what each later Path receives. The layout is 24 segments: 16 plain, 6 left and 2
        // right.
        Path.Offset o = new Path.Offset();
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, left));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, left));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, right));
        paths.Add(new Path(ref o, left));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, left));
        paths.Add(new Path(ref o, right));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, left));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, plain));
        paths.Add(new Path(ref o, left));
    }
}
