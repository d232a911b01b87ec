/*
 * Builds a jail-themed floor out of wall pieces and scatters random props and blockers along it.
 * JailDecorator loads every prefab once and owns the rules for picking a decoration. Its add
 * method rolls one random kind per call. It places that kind only if the caller allows it and the
 * same kind was not placed within the last five calls. The plain, corner and stairs decorators
 * each put one wall mesh at the path anchor, then hand the tile to the shared JailDecorator for
 * blockers and props. JailFloor.CreatePlan makes a single JailDecorator, so its counters span the
 * whole floor, and chains the pieces through one Offset.
 */
using System;
using UnityEngine;

public class JailDecorator {
    /// <summary>
    /// Values 0 to 6 index LastDeco, and the switch in add compares against their integer values.
    /// NumDecos is the exclusive upper bound for the random pick, so it must stay last.
    /// </summary>
    public enum Deco {
        Tray,
        Ventilation1,
        Ventilation2,
        Poster,
        Sign,
        Phone,
        Fluor,
        NumDecos
    }
    
    public UnityEngine.Object ventilation;
    public UnityEngine.Object tray;

    public UnityEngine.Object JailPlainHolePrefab;
    public UnityEngine.Object JailPlainPrefab;
    public UnityEngine.Object JailPlainDoorPrefab;
    public UnityEngine.Object JailCornerHolePrefab;
    public UnityEngine.Object JailCornerPrefab;
    public UnityEngine.Object JailStairsHolePrefab;
    public UnityEngine.Object JailStairsPrefab;
    public UnityEngine.Object JailDecoLampPrefab;

    public UnityEngine.Object blocker;
    public UnityEngine.Object blockerSmashed;
    public UnityEngine.Object prisoner;
    public UnityEngine.Object poster;
    public UnityEngine.Object sign;
    public UnityEngine.Object phone;
    public UnityEngine.Object fluor;
    public Floor floor;
    /// <summary>
    /// Counts every call to add, including calls that place nothing. It is the clock that LastDeco
    /// is measured against.
    /// </summary>
    private int step;
    /// <summary>
    /// Holds the step at which each kind was last placed, indexed by Deco. The length must equal
    /// NumDecos. Because every entry starts at 0, nothing can be placed until step 5 (for example,
    /// 5 - 0 = 5 is not below 5).
    /// </summary>
    public int[] LastDeco = new int[7];

    /// <summary>
    /// Loads every mesh from Resources up front; the ventilation mesh comes from the Hotel folder.
    /// The floor is kept so that running blockers can be given the floor and its next tile.
    /// </summary>
    public JailDecorator(Floor f)
    {
        floor = f;
        JailPlainHolePrefab = Resources.Load("Models/Jail/JailPlainHolePrefab");
        JailPlainDoorPrefab = Resources.Load("Models/Jail/JailPlainDoorPrefab");
        JailPlainPrefab = Resources.Load("Models/Jail/JailPlainPrefab");
        JailCornerHolePrefab = Resources.Load("Models/Jail/JailCornerHolePrefab");
        JailCornerPrefab = Resources.Load("Models/Jail/JailCornerPrefab");
        JailStairsHolePrefab = Resources.Load("Models/Jail/JailStairsHolePrefab");
        JailStairsPrefab = Resources.Load("Models/Jail/JailStairsPrefab");
        JailDecoLampPrefab = Resources.Load("Models/Jail/JailDecoLampPrefab");
        ventilation = Resources.Load("Models/Hotel/HotelDecoVentilationPrefab");
        tray = Resources.Load("Models/Jail/JailDecoTrayPrefab");
        blocker = Resources.Load("Models/Jail/JailBlockerPrefab");
        blockerSmashed = Resources.Load("Models/Jail/JailBlockerSmashedPrefab");
        prisoner = Resources.Load("Models/Jail/PersonPrisonerPrefab");
        poster = Resources.Load("Models/Jail/JailDecoPosterPrefab");
        sign = Resources.Load("Models/Jail/JailDecoSignPrefab");
        phone = Resources.Load("Models/Jail/JailDecoPhonePrefab");
        fluor = Resources.Load("Models/Jail/JailDecoFluorPrefab");

        // Blocker and boss sounds are registered only outside demo mode.
        if (!State.demo) {
            Sound.Set(Sound.Fx.Blocker1, "blocker_man", 1.0f, false, 1f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_metal", 1.0f, false, 1f);
            Sound.Set(Sound.Fx.BossRun, "boss_run", 1.0f, true, 1f);
            Sound.Set(Sound.Fx.BossIdle, "boss_idle", 1.0f, true, 1f);
        }
    }
    
    /// <summary>
    /// Tries to place at most one prop around mid on tile t. It picks a random kind and gives up if
    /// that kind was used too recently or is not in d.
    /// </summary>
    public void add(Tile t, Vector3 mid, Quaternion q, Deco[] d)
    {
        step++;
        
        // x is q tilted -90 degrees about X and is used only to rotate the ventilation offsets. y
        // is q turned -90 degrees about Y and becomes the ventilation's own rotation.
        Quaternion x = q * Quaternion.Euler(  -90, 0, 0);
        Quaternion y = q * Quaternion.Euler(  0, -90, 0);
        // Worked example: say Poster (3) is placed at step 10. At step 14 a roll of 3 gives 14 -
        // 10 = 4 < 5, so nothing is placed. From step 15 on, a Poster is allowed again.
        int deco = UnityEngine.Random.Range(0, (int) Deco.NumDecos);
        if (step - LastDeco[deco] < 5) return;
        
        bool ok = false;
        // Any match sets ok, so duplicate entries are harmless. An empty array means nothing is
        // ever placed.
        for (int i = 0; i < d.Length; i++)
            if ((int) d[i] == deco) ok = true;
        if (!ok) return;
        
        // The step is recorded before the switch, so a Poster that loses its 1-in-4 roll still
        // blocks another Poster for five steps.
        LastDeco[deco] = step;
        switch (deco) {
        case (int) JailDecorator.Deco.Tray:
            // The tray's offset of up to ±0.5 in x and z is in world axes, not rotated by q. Its
            // yaw is a random whole degree from 0 to 359.
            t.AddMesh(mid + new Vector3(UnityEngine.Random.Range(-0.5f,0.5f), 0, UnityEngine.Random.Range(-0.5f,0.5f)), q * Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 0f), tray);
            break;
        case (int) JailDecorator.Deco.Ventilation1:
            // The two ventilation variants differ only in the distance along the rotated z axis:
            // 0.6 here and 2.0 below.
            t.AddMesh(mid + x*new Vector3( 0f, -1f, 0.6f), y, ventilation);
            break;
        case (int) JailDecorator.Deco.Ventilation2:
            t.AddMesh(mid + x*new Vector3( 0f, -1f, 2.0f), y, ventilation);
            break;
        case (int) JailDecorator.Deco.Poster:
            if (UnityEngine.Random.Range(0,4) == 0)
                t.AddMesh(mid + q*new Vector3( -1f, 0f, 0f), q, poster);
            break;
        case (int) JailDecorator.Deco.Sign:
            t.AddMesh(mid + q*new Vector3( -1f, 0f, 0f), q, sign);
            break;
        case (int) JailDecorator.Deco.Phone:
            t.AddMesh(mid + q*new Vector3( -1f, 0f, 0f), q, phone);
            break;
        case (int) JailDecorator.Deco.Fluor:
            t.AddMesh(mid, q, fluor);
            break;
        }
    }

    /// <summary>
    /// Each choice has an even chance. Choice 0 is a smashable blocker with the metal sound; choice
    /// 1 is a running prisoner with the man sound.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        switch (UnityEngine.Random.Range(0,2)) {
        case 0: SmashableBlocker.AddToTile(Sound.Fx.Blocker2, t, p, q, blocker, blockerSmashed, null); break;
        // The running prisoner gets the floor and the floor's next tile, and its facing is
        // jittered by up to 30 degrees either way.
        case 1: RunningBlocker.AddToTile(Sound.Fx.Blocker1, floor, floor.nextTile, t, p, 
                                         q*Quaternion.Euler(0f, UnityEngine.Random.Range(-30f, 30f), 0f), 
                                         prisoner); break;
        }
    }
}

/// <summary>
/// Straight jail segment. When allowLamp is set, a lamp can also appear on segments that have no
/// hole.
/// </summary>
public class JailPlainDecorator : Decorator {
    private JailDecorator decos;
    public bool allowLamp;

    public JailPlainDecorator (JailDecorator d) : base ()
    {
        decos = d;
        // The corner decorator (1, 0, -1, 90) and the stairs decorator (2, -1, 0, 0) set other
        // values in this inherited path vector.
        path = new Vector4(2.0f, 0.0f, 0f, 0f);
    }
    
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        // The wall mesh is anchored at path.m1 and props at path.mid, both raised by dy. The
        // rotation q comes from m1.
        Vector3 p = path.m1.t;
        p.y = p.y + dy;
        Vector3 mid = path.mid.t;
        mid.y += dy;
        Quaternion q = path.m1.q;
        if (hole) {
            t.AddMesh(p, q, decos.JailPlainHolePrefab);
            decos.add(t, mid, q, new [] { 
                    JailDecorator.Deco.Ventilation1, JailDecorator.Deco.Ventilation2,
                    JailDecorator.Deco.Poster, JailDecorator.Deco.Sign,
                    JailDecorator.Deco.Phone, JailDecorator.Deco.Fluor
                        });
        }
        else {
            // The random roll is drawn before blocker is tested, so the random sequence advances
            // either way. A door appears only on half of the non-blocker tiles and allows only a
            // tray.
            if (UnityEngine.Random.Range(0,2) == 0 && !blocker) {
                t.AddMesh(p, q, decos.JailPlainDoorPrefab);
                decos.add(t, mid, q, new [] { JailDecorator.Deco.Tray });
            }
            else {
                t.AddMesh(p, q, decos.JailPlainPrefab);
                // When a plain wall tile carries a blocker, it gets no prop.
                if (!blocker)
                    decos.add(t, mid, q, new [] { 
                            JailDecorator.Deco.Tray,
                            JailDecorator.Deco.Ventilation1, JailDecorator.Deco.Ventilation2, 
                            JailDecorator.Deco.Poster, JailDecorator.Deco.Sign, 
                            JailDecorator.Deco.Phone, JailDecorator.Deco.Fluor
                                });
            }
            // A lamp has a 1-in-4 chance and is only possible on non-hole tiles of a decorator
            // with allowLamp set.
            if (allowLamp && UnityEngine.Random.Range(0,4) == 0)
                t.AddMesh(mid, q, decos.JailDecoLampPrefab);
        }
        if (blocker) {
            // Blockers face along path.mid.q, not the m1 rotation used for the walls.
            decos.AddBlocker(t, mid, path.mid.q);
        }
    }
}

public class JailCornerDecorator : Decorator {
    private JailDecorator decos;

    public JailCornerDecorator (JailDecorator d) : base ()
    {
        decos = d;
        // Differs from the plain vector in its first component and in its -1 and 90 entries.
        path = new Vector4(1.0f, 0.0f, -1f, 90f);
    }
    
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 p = path.m1.t;
        p.y = p.y + dy;
        Vector3 mid = path.mid.t;
        mid.y += dy;
        Quaternion q = path.m1.q;
        if (hole) {
            t.AddMesh(p, q, decos.JailCornerHolePrefab);
        }
        else {
            t.AddMesh(p, q, decos.JailCornerPrefab);
        }

        // A corner always uses a running prisoner. It calls RunningBlocker directly instead of
        // AddBlocker, so a corner blocker is never smashable.
        if (blocker) {
            RunningBlocker.AddToTile(Sound.Fx.Blocker1, 
                                     decos.floor, decos.floor.nextTile, t, mid, 
                                     path.mid.q*Quaternion.Euler(0f, UnityEngine.Random.Range(-30f, 30f), 0f),
                                     decos.prisoner);
        }

        // Trays are left out only when the tile has a hole and no blocker. Any other corner,
        // including a hole corner with a blocker, may get a tray.
        if (hole && !blocker) {
            decos.add(t, mid, q, new [] { 
                    JailDecorator.Deco.Ventilation1, JailDecorator.Deco.Ventilation2, 
                    JailDecorator.Deco.Poster, JailDecorator.Deco.Sign, 
                    JailDecorator.Deco.Phone, JailDecorator.Deco.Fluor
                        });
        }
        else {
            decos.add(t, mid, q, new [] {
                    JailDecorator.Deco.Ventilation1, JailDecorator.Deco.Ventilation2, 
                    JailDecorator.Deco.Tray,
                    JailDecorator.Deco.Poster, JailDecorator.Deco.Sign, 
                    JailDecorator.Deco.Phone, JailDecorator.Deco.Fluor
                        });

        }
    }
}

public class JailStairsDecorator : Decorator {
    private JailDecorator decos;

    public JailStairsDecorator (JailDecorator d) : base ()
    {
        decos = d;
        // The -1 in the second component is the only difference from the plain segment's vector.
        path = new Vector4(2.0f, -1f, 0f, 0f);
    }
    
    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 p = path.m1.t;
        p.y = p.y + dy;
        Vector3 mid = path.mid.t;
        mid.y += dy;
        Quaternion q = path.m1.q;
        // Every stairs tile is flagged with bump, whether or not it has a hole or a blocker.
        t.bump = true;
        
        if (hole) {
            t.AddMesh(p, q, decos.JailStairsHolePrefab);
        }
        else {
            t.AddMesh(p, q, decos.JailStairsPrefab);
        }
        if (blocker) {
            decos.AddBlocker(t, mid, path.mid.q);
        }
        // A prop is attempted even when a blocker was placed; trays are never allowed here.
        decos.add(t, mid, q, new [] { 
                JailDecorator.Deco.Ventilation1, JailDecorator.Deco.Ventilation2,
                JailDecorator.Deco.Poster, JailDecorator.Deco.Sign, 
                JailDecorator.Deco.Phone, JailDecorator.Deco.Fluor
                    });
    }
}

public class JailFloor : Floor
{
    /// <summary>
    /// The base is given null, and the layout is built later in CreatePlan.
    /// </summary>
    public JailFloor() : base(null)
    {

    }

    /// <summary>
    /// Each new Path takes o by ref, so the order of the calls sets the layout. There are two
    /// identical runs of 16 pieces: nine plain, one lamp-enabled plain, one plain, a corner, three
    /// stairs and a corner.
    /// </summary>
    public override void CreatePlan()
    {
        JailDecorator d = new JailDecorator(this);
        Decorator c = new JailCornerDecorator(d);
        Decorator a = new JailPlainDecorator(d);
        JailPlainDecorator a2 = new JailPlainDecorator(d);
        a2.allowLamp = true;
        Decorator s = new JailStairsDecorator(d);

        Path.Offset o = new Path.Offset();

        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a2));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, c));
        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, c));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, a2));
        paths.Add(new Path(ref o, a));
        paths.Add(new Path(ref o, c));
        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, s));
        paths.Add(new Path(ref o, c));
    }
}
