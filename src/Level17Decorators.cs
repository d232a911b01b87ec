/*
 * Builds a level's track from a fixed sequence of path segments and dresses each segment with
 * meshes. Level17Floor.CreatePlan creates one shared Level17Decos, which loads every prefab once,
 * and passes it to five Decorator subclasses. Those subclasses differ only in their path vector
 * and the pair of segment prefabs they place. Each subclass's Decorate places its solid or hole
 * prefab at the segment start, adds a running blocker at the midpoint when asked, then delegates
 * to Level17Decos.Decorate for lamps and poles. All decorators share that one instance, so its
 * pole counter runs across the whole track rather than per segment type.
 */
using UnityEngine;

public class Level17Decos {
    public Object plain, plainHole;
    public Object up2, up2Hole;
    public Object down2, down2Hole;
    public Object down4, down4Hole;
    public Object turn, turnHole;
    public Object pole;
    public Object lamp;
    public Object[] person;
    Floor floor;
    /// <summary>
    /// Sound per blocker kind; index i here matches person[i], so AddBlocker keeps each person's
    /// sound paired with its model.
    /// </summary>
    Sound.Fx[] fx = new Sound.Fx[] { Sound.Fx.Blocker3, Sound.Fx.Blocker1, Sound.Fx.Blocker2 };

    /// <summary>
    /// Loads each prefab once per instance; person[0] comes from the Models/French folder rather
    /// than Level17, so this level depends on that asset too.
    /// </summary>
    public Level17Decos(Floor f) {
        floor = f;
        plain = Resources.Load("Models/Level17/Level17PlainPrefab");
        plainHole = Resources.Load("Models/Level17/Level17PlainHolePrefab");
        up2 = Resources.Load("Models/Level17/Level17Up2Prefab");
        up2Hole = Resources.Load("Models/Level17/Level17Up2HolePrefab");
        down2 = Resources.Load("Models/Level17/Level17Down2Prefab");
        down2Hole = Resources.Load("Models/Level17/Level17Down2HolePrefab");
        down4 = Resources.Load("Models/Level17/Level17Down4Prefab");
        down4Hole = Resources.Load("Models/Level17/Level17Down4HolePrefab");
        turn = Resources.Load("Models/Level17/Level17TurnPrefab");
        turnHole = Resources.Load("Models/Level17/Level17TurnHolePrefab");
        pole = Resources.Load("Models/Level17/Level17PolePrefab");
        person = new Object[3];    
        person[0] = Resources.Load("Models/French/PersonMimePrefab");
        person[1] = Resources.Load("Models/Level17/PersonBearPrefab");
        person[2] = Resources.Load("Models/Level17/PersonClownPrefab");
        lamp = Resources.Load("Models/Level17/Level17LampPrefab");
    }

    public void AddBlocker(Tile t, Vector3 p, Quaternion q) {
        // Random.Range with int arguments excludes the upper bound, so i is 0, 1 or 2, each with
        // chance one in three, and it selects both the sound and the person prefab.
        int i = Random.Range(0, 3);
        RunningBlocker.AddToTile(fx[i], floor, floor.nextTile, t, p, q * Quaternion.Euler(0f, Random.Range(-30f, 30f), 0f),
            person[i]);
    }

    int c;

    /// <summary>
    /// Adds per-segment dressing: four lamps on non-hole segments, and a pole on every fourth call
    /// overall. Lamps sit at path fractions i * 0.25 + 0.125, that is 0.125, 0.375, 0.625 and
    /// 0.875, the centres of four equal quarters. Each lamp's rotation is interpolated partway
    /// between the segment's start and end rotations, so the lamps follow turns.
    /// </summary>
    public void Decorate(Path path, float dy, Tile t, bool h) {
        if (!h) {
            for (int i = 0; i < 4; i++) {
                float lam = i * 0.25f + 0.125f;
                Quaternion q = Quaternion.Lerp(path.m1.q, path.m2.q, lam);
                Vector3 p = path.pos(lam) + new Vector3(0f, dy, 0f);
                // This local Color c shadows the int field c only inside the loop; the ++c below
                // refers to the field.
                Color c = Color.white;
                // Random.Range(0, 7) yields 0 to 6. Cases 0 to 5 give coloured lamps, with case 5
                // orange, and 6 leaves white, so each colour, white included, has a one-in-seven
                // chance.
                switch(Random.Range(0, 7)) {
                    case 0: c = Color.red; break;
                    case 1: c = Color.green; break;
                    case 2: c = Color.yellow; break;
                    case 3: c = Color.blue; break;
                    case 4: c = Color.magenta; break;
                    case 5: c = new Color(1f, 0.5f, 0f, 1f); break;
                }
                ((MeshRenderer)t.AddMesh(p, q, lamp).GetComponent(typeof(MeshRenderer))).material.SetColor("_TintColor", c);
            }
        }
        // Pre-increment before masking: the field starts at 0, so calls 4, 8, 12 and so on place a
        // pole at the segment start. Hole segments also increment it, so holes shift which segment
        // receives the next pole.
        if ((++c & 3) == 0) {
            t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, pole);
        }
    }
  }

/// <summary>
/// Segment using the plain and plainHole prefabs; the other four Level17 decorators repeat this
/// exact sequence with their own prefab pair.
/// </summary>
public class Level17PlainDecorator : Decorator {
    Level17Decos decos;

    public Level17PlainDecorator(Level17Decos d) {
        decos = d;
        // Sets the inherited path vector; the Up2, Down2 and Down4 variants differ from this one
        // only in its second component.
        path = new Vector4(3, 0, 0, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool h, bool b) {
        // h picks the hole prefab. The blocker and the shared dressing are still applied on hole
        // segments, though Level17Decos.Decorate then skips the lamps.
        t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, h ? decos.plainHole : decos.plain);
        if (b) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
        decos.Decorate(path, dy, t, h);
    }
}

/// <summary>
/// Same sequence as Level17PlainDecorator with the up2 prefabs and a second path component of 2.
/// </summary>
public class Level17Up2Decorator : Decorator {
    Level17Decos decos;

    public Level17Up2Decorator(Level17Decos d) {
        decos = d;
        path = new Vector4(3, 2, 0, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool h, bool b) {
        t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, h ? decos.up2Hole : decos.up2);
        if (b) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
        decos.Decorate(path, dy, t, h);
    }
}

/// <summary>
/// Same sequence with the down2 prefabs and a second path component of -2.
/// </summary>
public class Level17Down2Decorator : Decorator {
    Level17Decos decos;

    public Level17Down2Decorator(Level17Decos d) {
        decos = d;
        path = new Vector4(3, -2, 0, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool h, bool b) {
        t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, h ? decos.down2Hole : decos.down2);
        if (b) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
        decos.Decorate(path, dy, t, h);
    }
}

/// <summary>
/// Same sequence with the down4 prefabs and a second path component of -4.
/// </summary>
public class Level17Down4Decorator : Decorator {
    Level17Decos decos;

    public Level17Down4Decorator(Level17Decos d) {
        decos = d;
        path = new Vector4(3, -4, 0, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool h, bool b) {
        t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, h ? decos.down4Hole : decos.down4);
        if (b) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
        decos.Decorate(path, dy, t, h);
    }
}

/// <summary>
/// Same sequence with the turn prefabs; its path vector is the only Level17 one with nonzero third
/// and fourth components.
/// </summary>
public class Level17TurnDecorator : Decorator {
    Level17Decos decos;

    public Level17TurnDecorator(Level17Decos d) {
        decos = d;
        path = new Vector4(2.7716386f, 0f, 0.55131316f, -22.5f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool h, bool b) {
        t.AddMesh(path.m1.t + new Vector3(0f, dy, 0f), path.m1.q, h ? decos.turnHole : decos.turn);
        if (b) {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
        decos.Decorate(path, dy, t, h);
    }
}

/// <summary>
/// Passes null to the base constructor and supplies the track layout through CreatePlan.
/// </summary>
public class Level17Floor : Floor {
    public Level17Floor() : base(null) {}

    public override void CreatePlan() {
        Level17Decos decos = new Level17Decos(this);
        Decorator plainDecorator = new Level17PlainDecorator(decos);
        Decorator up2Decorator = new Level17Up2Decorator(decos);
        Decorator down2Decorator = new Level17Down2Decorator(decos);
        Decorator down4Decorator = new Level17Down4Decorator(decos);
        Decorator turnDecorator = new Level17TurnDecorator(decos);

        // One offset value is passed by ref to every Path constructor, so each constructor can
        // update it before the next reads it; reordering the Add calls changes what every later
        // Path receives.
        Path.Offset o = new Path.Offset();
        // 32 segments: plain, six up2, plain, eight turns, down2, down4, down4, down2, plain,
        // down2, down4, down2, then eight more turns, all reusing the same five decorator
        // instances.
        paths.Add(new Path(ref o, plainDecorator));
        paths.Add(new Path(ref o, up2Decorator));
        paths.Add(new Path(ref o, up2Decorator));
        paths.Add(new Path(ref o, up2Decorator));
        paths.Add(new Path(ref o, up2Decorator));
        paths.Add(new Path(ref o, up2Decorator));
        paths.Add(new Path(ref o, up2Decorator));
        paths.Add(new Path(ref o, plainDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, down2Decorator));
        paths.Add(new Path(ref o, down4Decorator));
        paths.Add(new Path(ref o, down4Decorator));
        paths.Add(new Path(ref o, down2Decorator));
        paths.Add(new Path(ref o, plainDecorator));
        paths.Add(new Path(ref o, down2Decorator));
        paths.Add(new Path(ref o, down4Decorator));
        paths.Add(new Path(ref o, down2Decorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
        paths.Add(new Path(ref o, turnDecorator));
    }
}
