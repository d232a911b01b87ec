/*
 * Loads the canyon prefab set once and places those models on tiles for the three canyon path
 * decorators. The three decorators share one instance and call AddDeco and AddBlocker with a
 * tile's midpoint pose, already raised by dy. Both placement methods draw from UnityEngine.Random,
 * so the props and blockers differ on every run. The constructor also binds the blocker and boss
 * sound slots that the canyon blockers use.
 */
using UnityEngine;

public class CanyonDecorator
{
    /// <summary>
    /// Kept only for the vulture blocker, which is handed both this floor and its nextTile at the
    /// moment of placement.
    /// </summary>
    private Floor floor;

    public Object plain;

    public Object plain2;

    public Object plainHole;

    public Object left;

    public Object leftHole;

    public Object right;

    public Object rightHole;

    public Object blocker;

    public Object blockerSmashed;

    public Object plank;

    public Object stone;

    public Object sign;

    public Object tree;

    public Object pipe;

    public Object foam;

    public Object fence;

    public Object bridge;

    public Object blockerSign;

    public Object blockerSignSmashed;

    public Object cactus;

    public Object vulture;

    /// <summary>
    /// Every Resources.Load runs here, so the prefabs are loaded once per decorator. A path that
    /// matches no asset leaves its field null, and that null is what the later AddMesh or blocker
    /// call receives.
    /// </summary>
    public CanyonDecorator(Floor f)
    {
        floor = f;
        plain = Resources.Load("Models/Canyon/CanyonPlainPrefab");
        plain2 = Resources.Load("Models/Canyon/CanyonPlain2Prefab");
        plainHole = Resources.Load("Models/Canyon/CanyonPlainHolePrefab");
        left = Resources.Load("Models/Canyon/CanyonLeftPrefab");
        leftHole = Resources.Load("Models/Canyon/CanyonLeftHolePrefab");
        right = Resources.Load("Models/Canyon/CanyonRightPrefab");
        rightHole = Resources.Load("Models/Canyon/CanyonRightHolePrefab");
        blocker = Resources.Load("Models/Canyon/CanyonBlockerPrefab");
        blockerSmashed = Resources.Load("Models/Canyon/CanyonBlockerSmashedPrefab");
        plank = Resources.Load("Models/Canyon/CanyonDecoPlankPrefab");
        stone = Resources.Load("Models/Canyon/CanyonDecoStonePrefab");
        sign = Resources.Load("Models/Canyon/CanyonDecoSignPrefab");
        tree = Resources.Load("Models/Canyon/CanyonDecoTreePrefab");
        pipe = Resources.Load("Models/Canyon/CanyonDecoPipePrefab");
        foam = Resources.Load("Textures/Effects/FoamPrefab");
        fence = Resources.Load("Models/Canyon/CanyonDecoFencePrefab");
        bridge = Resources.Load("Models/Canyon/CanyonDecoBridgePrefab");
        // The sign blocker and its smashed model come from the Mountain and Highrise folders, so
        // this level reuses other levels' models for that blocker.
        blockerSignSmashed = Resources.Load("Models/Highrise/HighriseBlockerBoxCPrefab");
        blockerSign = Resources.Load("Models/Mountain/MountainBlockerSignPrefab");
        cactus = Resources.Load("Models/Canyon/CanyonDecoCactusPrefab");
        vulture = Resources.Load("Models/Canyon/CanyonBlockerVulturePrefab");

        // Sound slots are rebound only outside demo mode. BossIdle and BossHop are cleared here,
        // and MountainDecorator writes the same Blocker and Boss slots with its own clips.
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_metal", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_bigbird", 1f, false, 1.5f);
            Sound.Set(Sound.Fx.Blocker3, "blocker_stone", 1f, false, 1f);
            Sound.None(Sound.Fx.BossIdle);
            Sound.Set(Sound.Fx.BossRun, "boss_rock_run", 1f, true, 1f);
            Sound.None(Sound.Fx.BossHop);
            Sound.Set(Sound.Fx.BossImpact, "blocker_stone", 1f, false, 1f);
        }
    }

    /// <summary>
    /// Places exactly one blocker at pose p,q on tile t.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        // Range(0, 5) yields 0 to 4. The sign blocker and the vulture each take 1 in 5, and the
        // stone blocker takes the remaining 3 in 5 through default.
        switch (Random.Range(0, 5))
        {
            case 0:
                // The sign gets a full random yaw, and its debris uses planks with q *
                // Vector3.back, the tile's backward direction.
                SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t, p, q * Quaternion.Euler(0f, Random.Range(0, 360), 0f), blockerSign, blockerSignSmashed, new SmashableBlockerDebris(plank, 1, 3, q * Vector3.back, false));
                break;
            case 1:
                // The vulture's yaw stays within 30 degrees of the tile heading instead of taking
                // a full turn.
                BigBirdBlocker.AddToTile(Sound.Fx.Blocker2, floor, floor.nextTile, t, p, q * Quaternion.Euler(0f, Random.Range(-30f, 30f), 0f), vulture);
                break;
            default:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker3, t, p, q * Quaternion.Euler(0f, Random.Range(0, 360), 0f), blocker, blockerSmashed, new SmashableBlockerDebris(stone, 1, 3, q * Vector3.back, false));
                break;
        }
    }

    /// <summary>
    /// Adds at most one random prop near p2,q2. These are value copies, so the offsets below never
    /// reach the caller. Outcomes 10 to 19 match no case, so half of all calls add nothing.
    /// </summary>
    public void AddDeco(Tile t, Vector3 p2, Quaternion q2)
    {
        switch (Random.Range(0, 20))
        {
            case 0:
                // This jitter runs along world x and z, not the tile's rotated axes, up to 0.5
                // each way.
                p2.x += Random.Range(-0.5f, 0.5f);
                p2.z += Random.Range(-0.5f, 0.5f);
                q2 *= Quaternion.Euler(0f, Random.Range(0, 360), 0f);
                t.AddMesh(p2, q2, plank);
                break;
            case 1:
            case 2:
            case 3:
                // Stones take three of the twenty outcomes, making them the most common prop at 3
                // in 20.
                p2.x += Random.Range(-0.7f, 0.7f);
                p2.z += Random.Range(-0.7f, 0.7f);
                q2 *= Quaternion.Euler(0f, Random.Range(0, 360), 0f);
                t.AddMesh(p2, q2, stone);
                break;
            case 4:
                // The offset is in the tile's frame: 0.8 along local -z plus up to 0.2 sideways.
                // The sign is then turned 160 to 199 degrees and leaned up to 10 degrees.
                p2 += q2 * new Vector3(Random.Range(-0.2f, 0.2f), 0f, -0.8f);
                q2 *= Quaternion.Euler(0f, Random.Range(160, 200), Random.Range(-10, 10));
                t.AddMesh(p2, q2, sign);
                break;
            case 5:
                p2 += q2 * new Vector3(Random.Range(-0.2f, 0.2f), 0f, -0.8f);
                q2 *= Quaternion.Euler(0f, Random.Range(0, 360), Random.Range(-10, 10));
                t.AddMesh(p2, q2, tree);
                break;
            case 6:
                // An extra 1 in 4 gate applies, so a pipe appears on only 1 of 80 calls.
                if (Random.Range(0, 4) != 0)
                {
                    break;
                }
                // The pipe sinks 1 unit below the midpoint and is pitched 20 to 39 degrees. The
                // WaterPipe added next receives the foam prefab that it spawns as drops.
                p2 += q2 * new Vector3(0f, -1f, Random.Range(0f, 1f));
                q2 *= Quaternion.Euler(Random.Range(20, 40), Random.Range(160, 200), 0f);
                t.AddMesh(p2, q2, pipe).AddComponent<WaterPipe>().foam = foam;
                break;
            case 7:
                t.AddMesh(p2, q2, fence);
                break;
            case 8:
                // The bridge passes the same 1 in 4 gate, so it also appears on 1 of 80 calls.
                if (Random.Range(0, 4) != 0)
                {
                    break;
                }
                t.AddMesh(p2, q2, bridge);
                break;
            case 9:
                // A cactus appears on 1 of 60 calls, placed 0.75 back in the tile frame. It gets
                // one random scale between 0.4 and 1 on all three axes.
                if (Random.Range(0, 3) == 0)
                {
                    float size = Random.Range(0.4f, 1f);
                    t.AddMesh(p2 + q2 * new Vector3(0f, 0f, -0.75f), q2 * Quaternion.Euler(0f, Random.Range(0, 360), 0f), cactus).transform.localScale = new Vector3(size, size, size);
                }
                break;
        }
    }
}
