/*
 * Holds one set of loaded Wall Street prefabs and sound settings that a floor's segment decorators
 * share, and builds random office scenery from them. AddDeco1 to AddDeco4 nest: they fill strips
 * along dx of 2, 4, 6 and 8 steps. The larger ones split their strip among smaller calls at even
 * offsets, so the pieces land side by side. The int overload of UnityEngine.Random.Range excludes
 * its upper bound, which sets every probability below.
 */
using UnityEngine;

public class WallstreetDecorator
{
	/// <summary>
	/// Kept for AddBlocker, which passes the floor and its nextTile on.
	/// </summary>
	public Floor floor;
    public Object WallstreetPlainHolePrefab, WallstreetPlainPrefab, WallstreetCornerHolePrefab, WallstreetCornerPrefab, WallstreetStairsHolePrefab, WallstreetStairsPrefab, WallstreetDecoFencePrefab, WallstreetDecoWindowPrefab;
    public Object WallstreetDecoCouchPrefab, WallstreetDecoChairPrefab, WallstreetDecoTablePrefab, WallstreetDecoRoomPrefab, WallstreetDecoCoolerPrefab, WallstreetDecoBoardPrefab;
    public Object WallstreetDecoDesk1Prefab, WallstreetDecoDesk2Prefab, WallstreetDecoDiplomaPrefab, WallstreetDecoPaper1Prefab, WallstreetDecoPaper2Prefab, WallstreetDecoTVPrefab, WallstreetDecoCopierPrefab, WallstreetDecoHangerPrefab;
    public Object wallclock, plant, plant2, lamp, vent;
    /// <summary>
    /// pickPerson chooses among these three models for blockers.
    /// </summary>
    public Object person1, person2, person3;
    
	/// <summary>
	/// Every asset is loaded once here. Resources.Load returns null for a path it cannot find, so a
	/// missing asset shows up as a null field, not an error at this point.
	/// </summary>
	public WallstreetDecorator(Floor f) {
		floor = f;
        WallstreetPlainHolePrefab = Resources.Load("Models/Wallstreet/WallstreetPlainHolePrefab");
        WallstreetPlainPrefab = Resources.Load("Models/Wallstreet/WallstreetPlainPrefab");
        WallstreetCornerHolePrefab = Resources.Load("Models/Wallstreet/WallstreetCornerHolePrefab");
        WallstreetCornerPrefab = Resources.Load("Models/Wallstreet/WallstreetCornerPrefab");
        WallstreetStairsHolePrefab = Resources.Load("Models/Wallstreet/WallstreetStairsHolePrefab");
        WallstreetStairsPrefab = Resources.Load("Models/Wallstreet/WallstreetStairsPrefab");
        WallstreetDecoFencePrefab = Resources.Load("Models/Wallstreet/WallstreetDecoFencePrefab");
        WallstreetDecoWindowPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoWindowPrefab");
        WallstreetDecoCouchPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoCouchPrefab");
        WallstreetDecoChairPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoChairPrefab");
        WallstreetDecoTablePrefab = Resources.Load("Models/Wallstreet/WallstreetDecoTablePrefab");
        WallstreetDecoRoomPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoRoomPrefab");
        WallstreetDecoCoolerPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoCoolerPrefab");
        WallstreetDecoBoardPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoBoardPrefab");
        WallstreetDecoDesk1Prefab = Resources.Load("Models/Wallstreet/WallstreetDecoDesk1Prefab");
        WallstreetDecoDesk2Prefab = Resources.Load("Models/Wallstreet/WallstreetDecoDesk2Prefab");
        WallstreetDecoDiplomaPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoDiplomaPrefab");
        WallstreetDecoPaper1Prefab = Resources.Load("Models/Wallstreet/WallstreetDecoPaper1Prefab");
        WallstreetDecoPaper2Prefab = Resources.Load("Models/Wallstreet/WallstreetDecoPaper2Prefab");
        WallstreetDecoTVPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoTVPrefab");
        WallstreetDecoCopierPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoCopierPrefab");
        WallstreetDecoHangerPrefab = Resources.Load("Models/Wallstreet/WallstreetDecoHangerPrefab");

        wallclock = Resources.Load("Models/Hotel/HotelDecoWallClockPrefab");
        plant = Resources.Load("Models/Hotel/HotelDecoPlantPrefab");
        plant2 = Resources.Load("Models/Hotel/HotelBlockerPrefab");
        lamp = Resources.Load("Models/Hotel/HotelDecoLamp2Prefab");
        vent = Resources.Load("Models/Hotel/HotelDecoVentilationPrefab");
        
        person1 = Resources.Load("Models/Wallstreet/PersonSalesmanPrefab");
        person2 = Resources.Load("Models/Wallstreet/PersonSalesmanPrefab2");
        person3 = Resources.Load("Models/Wallstreet/PersonCapShortsPrefab");

        // Sounds are registered only outside demo mode. BossImpact reuses the hop clip.
        if (!State.demo) {
            Sound.Set(Sound.Fx.Blocker1, "blocker_man", 1);
            Sound.Set(Sound.Fx.BossIdle, "boss_wallstreet_idle", 1, true);
            Sound.Set(Sound.Fx.BossRun, "boss_wallstreet_run", 1, true);
            Sound.Set(Sound.Fx.BossHop, "boss_wallstreet_hop", 0.5f);
            Sound.Set(Sound.Fx.BossImpact, "boss_wallstreet_hop");
        }
	}

    /// <summary>
    /// Returns the hole variant of the plain floor when h is true and the solid one otherwise.
    /// </summary>
    public Object hole(bool h) {
        return h ? WallstreetPlainHolePrefab : WallstreetPlainPrefab;
    }
    
    /// <summary>
    /// Random.Range(0, 3) yields 0, 1 or 2, so each model has a one in three chance.
    /// </summary>
    public Object pickPerson() {
        switch (Random.Range(0, 3)) {
        case 0: return person1;
        case 1: return person2;
        default: return person3;
        }
    }

	/// <summary>
	/// Places a running blocker on tile t at p, turned by a random yaw from -30 to 30 degrees. It
	/// uses a random person model and the floor's next tile.
	/// </summary>
	public void AddBlocker(Tile t, Vector3 p, Quaternion q) {
		RunningBlocker.AddToTile(Sound.Fx.Blocker1, floor, floor.nextTile, t, p, q * Quaternion.Euler(0, Random.Range(-30f, 30f), 0), pickPerson());
	}
    
    public void AddLitter(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q) {
        // Litter is centred one step along dx from p, the same spot AddDeco1 uses.
        p += dx;
        // One call in four drops paper, and Random.Range(1, 3) picks 1 or 2 sheets. Each sheet
        // lands within 0.7 of the spot and 0.02 above the previous one, so two sheets sit at +0.02
        // and +0.04.
        if (Random.Range(0, 4) == 0) {
            for (int i = Random.Range(1, 3); i > 0; i--) {
                p.y += 0.02f;
                t.AddMesh(p + new Vector3(Random.Range(-0.7f, 0.7f), 0, Random.Range(-0.7f, 0.7f)), q * Quaternion.Euler(0, Random.Range(0, 360), 0), Random.Range(0, 2) == 0 ? WallstreetDecoPaper1Prefab : WallstreetDecoPaper2Prefab);
            }
        }
    }
    
    /// <summary>
    /// Places one item one step along dx, filling a two-step slot. Of 16 rolls, cases 0 to 8 give a
    /// cooler, copier, enlarged plant, flattened plant2, board (3 in 16), hanger or lamp. The other
    /// 7 in 16 give a desk pair.
    /// </summary>
    public void AddDeco1(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q) {
        p += dx;
        switch (Random.Range(0, 16)) {
        case 0:
                // Freestanding items get up to 0.3 of random shift on x and z plus a full random
                // yaw. The board and plant2 keep the exact spot and get only the yaw.
                p += new Vector3(Random.Range(-0.3f, 0.3f), 0, Random.Range(-0.3f, 0.3f));
                t.AddMesh(p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), WallstreetDecoCoolerPrefab);
            break;
        case 1:
                p += new Vector3(Random.Range(-0.3f, 0.3f), 0, Random.Range(-0.3f, 0.3f));
                t.AddMesh(p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), WallstreetDecoCopierPrefab);
            break;
        case 2:
                p += new Vector3(Random.Range(-0.3f, 0.3f), 0, Random.Range(-0.3f, 0.3f));
                t.AddMesh(p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), plant).transform.localScale = new Vector3(2, 2, 2);
            break;
        case 3:
                t.AddMesh(p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), plant2).transform.localScale = new Vector3(0.75f, 0.75f, 1);
            break;
        case 4:
        case 5:
        case 6:
                t.AddMesh(p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), WallstreetDecoBoardPrefab);
            break;
        case 7:
                p += new Vector3(Random.Range(-0.3f, 0.3f), 0, Random.Range(-0.3f, 0.3f));
                t.AddMesh(p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), WallstreetDecoHangerPrefab);
            break;
        case 8:
                p += new Vector3(Random.Range(-0.3f, 0.3f), 0, Random.Range(-0.3f, 0.3f));
                t.AddMesh(p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), lamp);
            break;
        default:
                // Random.Range(0, 2) adds 0 or 180, so the desk turns 80 to 99 degrees or 260 to
                // 279. Both halves share q, and the second is sunk up to 0.6 below the first.
                q *= Quaternion.Euler(0, Random.Range(80, 100) + 180 * Random.Range(0, 2), 0);
                t.AddMesh(p, q, WallstreetDecoDesk1Prefab);
                t.AddMesh(p + new Vector3(0, Random.Range(-0.6f, 0), 0), q, WallstreetDecoDesk2Prefab);
            break;
        }
    }
    
    /// <summary>
    /// Fills a four-step slot around p + dx and p + 3dx with one of: two facing chairs, a centred
    /// couch, or chair, table and paper (1 in 16 each). Otherwise it builds a room when allowed, or
    /// else makes two AddDeco1 calls at p and p + 2dx.
    /// </summary>
    public void AddDeco2(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool room = false) {
        switch (Random.Range(0, 16)) {
        case 0:
                t.AddMesh(p + dx, q * Quaternion.Euler(0, Random.Range(70, 110), 0), WallstreetDecoChairPrefab);
                t.AddMesh(p + 3 * dx, q * Quaternion.Euler(0, Random.Range(-110, -70), 0), WallstreetDecoChairPrefab);
            break;
        case 1:
                t.AddMesh(p + 2 * dx, q * Quaternion.Euler(0, Random.Range(-30, 30), 0), WallstreetDecoCouchPrefab);
            break;
        case 2:
                t.AddMesh(p + 1 * dx, q * Quaternion.Euler(0, Random.Range(70, 110), 0), WallstreetDecoChairPrefab);
                t.AddMesh(p + 3 * dx, q * Quaternion.Euler(0, Random.Range(-45, 45), 0), WallstreetDecoTablePrefab);
                t.AddMesh(p + 2.5f * dx + new Vector3(0, 0.63f, 0), q * Quaternion.Euler(0, Random.Range(0, 360), 0), WallstreetDecoPaper2Prefab);
            break;
        default:
            // With room true, half of the 13 default rolls build a room: two room pieces, then
            // TVs, clocks or diplomas one step along dz, then a vent.
            if (room && Random.Range(0, 2) == 0) {
                t.AddMesh(p + dx, q, WallstreetDecoRoomPrefab);
                t.AddMesh(p + 3 * dx, q * Quaternion.Euler(0, 90, 0), WallstreetDecoRoomPrefab);
                switch (Random.Range(0, 3)) {
                    case 0:
                        // i & 1 picks the column and i & 2 the row, so the four TVs form a 2 by 2
                        // grid at 2.6 and 3.4 steps, 1.25 and 1.75 up.
                        for (int i = 0; i < 4; i++)
                            t.AddMesh(p + ((i & 1) * 0.8f + 2.6f) * dx + dz + new Vector3(0, 1.25f + (i & 2) * 0.25f, 0), q * Quaternion.Euler(0, 180 * Random.Range(0, 2), 0), WallstreetDecoTVPrefab);
                        break;
                    case 1:
                        // Three clocks at 2.4, 3.0 and 3.6 steps, 1.5 up.
                        for (int i = 0; i < 3; i++)
                            t.AddMesh(p + (i * 0.6f + 2.4f) * dx + dz + new Vector3(0, 1.5f, 0), q * Quaternion.Euler(0, 90, 0), wallclock);
                        break;
                    case 2:
                        // Four diplomas at 2.4, 2.8, 3.2 and 3.6 steps, 1.6 up, pushed 1.02 along
                        // dz instead of 1.
                        for (int i = 0; i < 4; i++)
                            t.AddMesh(p + (i * 0.4f + 2.4f) * dx + dz * 1.02f + new Vector3(0, 1.6f, 0), q * Quaternion.Euler(0, -90, -90), WallstreetDecoDiplomaPrefab);
                        break;
                }
                // The vent lands at a random point from 2.3 to 3.7 steps and is scaled to 0.6.
                t.AddMesh(p + Random.Range(2.3f, 3.7f) * dx + dz + new Vector3(0, 0.4f, 0), q * Quaternion.Euler(0, 90, 0), vent).transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            } else {
                AddDeco1(t, p, dx, dz, q);
                AddDeco1(t, p + 2 * dx, dx, dz, q);
            }
            break;
        }
    }

    /// <summary>
    /// Fills a six-step slot from 12 rolls. One roll gives chair, table and chair at 1, 3 and 5.
    /// One gives a couch at 2 and a chair at 5. Five give AddDeco2 then AddDeco1 at 4, and five
    /// give AddDeco1 then AddDeco2 at 2. The room flag passes on to AddDeco2.
    /// </summary>
    public void AddDeco3(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool room = false) {
        switch (Random.Range(0, 12)) {
        case 0:
                t.AddMesh(p + dx, q * Quaternion.Euler(0, Random.Range(70, 110), 0), WallstreetDecoChairPrefab);
                t.AddMesh(p + 3 * dx, q * Quaternion.Euler(0, Random.Range(-15, 15), 0), WallstreetDecoTablePrefab);
                t.AddMesh(p + 5 * dx, q * Quaternion.Euler(0, Random.Range(-110, -70), 0), WallstreetDecoChairPrefab);
                // The papers sit 0.63 up at 2.6 and 3.4 steps, either side of the table at 3.
                t.AddMesh(p + 2.6f * dx + new Vector3(0, 0.63f, 0), q * Quaternion.Euler(0, Random.Range(0, 360), 0), WallstreetDecoPaper1Prefab);
                t.AddMesh(p + 3.4f * dx + new Vector3(0, 0.63f, 0), q * Quaternion.Euler(0, Random.Range(0, 360), 0), WallstreetDecoPaper2Prefab);
            break;
        case 1:
                t.AddMesh(p + 2 * dx, q * Quaternion.Euler(0, Random.Range(20, 30), 0), WallstreetDecoCouchPrefab);
                t.AddMesh(p + 5 * dx, q * Quaternion.Euler(0, Random.Range(-80, -40), 0), WallstreetDecoChairPrefab);
            break;
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
                AddDeco2(t, p, dx, dz, q, room);
                AddDeco1(t, p + 4 * dx, dx, dz, q);
            break;
        default:
                AddDeco1(t, p, dx, dz, q);
                AddDeco2(t, p + 2 * dx, dx, dz, q, room);
            break;
        }
    }

    /// <summary>
    /// Fills an eight-step slot using one of four equally likely splits: 2 + 6, 6 + 2, 4 + 4, or 2
    /// + 4 + 2. Each part starts where the previous one ends.
    /// </summary>
    public void AddDeco4(Tile t, Vector3 p, Vector3 dx, Vector3 dz, Quaternion q, bool room = false) {
        switch (Random.Range(0, 4)) {
        case 0:
                AddDeco1(t, p, dx, dz, q);
                AddDeco3(t, p + 2 * dx, dx, dz, q, room);
            break;
        case 1:
                AddDeco3(t, p, dx, dz, q, room);
                AddDeco1(t, p + 6 * dx, dx, dz, q);
            break;
        case 2:
                AddDeco2(t, p, dx, dz, q, room);
                AddDeco2(t, p + 4 * dx, dx, dz, q, room);
            break;
        default:
                AddDeco1(t, p, dx, dz, q);
                AddDeco2(t, p + 2 * dx, dx, dz, q, room);
                AddDeco1(t, p + 6 * dx, dx, dz, q);
            break;
        }
    }
}
