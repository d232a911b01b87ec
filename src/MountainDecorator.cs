/*
 * Loads the mountain prefab set once and places those models for the three mountain path
 * decorators. The three decorators share this instance and pass a tile's dy-raised midpoint to
 * AddDeco and AddBlocker. Both methods pick outcomes with UnityEngine.Random, and the eagle
 * blocker also reads the floor's nextTile, which is why the floor is kept. The constructor rebinds
 * the four blocker sound slots and the boss run and idle slots.
 */
using UnityEngine;

public class MountainDecorator
{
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

    public Object shed;

    public Object shedSmashed;

    public Object blockerSign;

    public Object fence;

    public Object eagle;

    public Object nest;

    /// <summary>
    /// All loads happen here. shedSmashed comes from the Highrise folder and serves as the smashed
    /// model for both the shed and the sign blocker.
    /// </summary>
    public MountainDecorator(Floor f)
    {
        floor = f;
        plain = Resources.Load("Models/Mountain/MountainPlainPrefab");
        plain2 = Resources.Load("Models/Mountain/MountainPlain2Prefab");
        plainHole = Resources.Load("Models/Mountain/MountainPlainHolePrefab");
        left = Resources.Load("Models/Mountain/MountainLeftPrefab");
        leftHole = Resources.Load("Models/Mountain/MountainLeftHolePrefab");
        right = Resources.Load("Models/Mountain/MountainRightPrefab");
        rightHole = Resources.Load("Models/Mountain/MountainRightHolePrefab");
        blocker = Resources.Load("Models/Mountain/MountainBlockerPrefab");
        blockerSmashed = Resources.Load("Models/Mountain/MountainBlockerSmashedPrefab");
        plank = Resources.Load("Models/Mountain/MountainDecoPlankPrefab");
        stone = Resources.Load("Models/Mountain/MountainDecoStonePrefab");
        sign = Resources.Load("Models/Mountain/MountainDecoSignPrefab");
        tree = Resources.Load("Models/Mountain/MountainDecoTreePrefab");
        shed = Resources.Load("Models/Mountain/MountainDecoShedPrefab");
        shedSmashed = Resources.Load("Models/Highrise/HighriseBlockerBoxCPrefab");
        blockerSign = Resources.Load("Models/Mountain/MountainBlockerSignPrefab");
        fence = Resources.Load("Models/Mountain/MountainDecoFencePrefab");
        eagle = Resources.Load("Models/Mountain/MountainBlockerEaglePrefab");
        nest = Resources.Load("Models/Mountain/MountainDecoNestPrefab");

        // Outside demo mode, four blocker slots are bound, one for each AddBlocker branch. BossHop
        // and BossImpact are not touched, unlike in CanyonDecorator.
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_wood", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_metal", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker3, "blocker_bigbird", 1f, false, 1f);
            Sound.Set(Sound.Fx.Blocker4, "blocker_stone", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossRun, "boss_run", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossIdle, "boss_idle", 1f, true, 1f);
        }
    }

    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        // Range(0, 6) gives 0 to 5. The shed, the sign and the eagle take 1 in 6 each, and the
        // stone blocker takes 3 in 6 through default.
        switch (Random.Range(0, 6))
        {
            case 0:
                // The shed moves 0.3 back in the tile frame and yaws only up to 20 degrees either
                // way. Its debris call passes 2 and 4 where the other blockers pass 1 and 3.
                SmashableBlocker.AddToTile(Sound.Fx.Blocker1, t, p + q * new Vector3(0f, 0f, -0.3f), q * Quaternion.Euler(0f, Random.Range(-20, 20), 0f), shed, shedSmashed, new SmashableBlockerDebris(plank, 2, 4, q * Vector3.back, false));
                break;
            case 1:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker2, t, p, q * Quaternion.Euler(0f, Random.Range(0, 360), 0f), blockerSign, shedSmashed, new SmashableBlockerDebris(plank, 1, 3, q * Vector3.back, false));
                break;
            case 2:
                // The nest is added as ordinary tile mesh at the same pose, separate from the
                // eagle blocker placed next.
                t.AddMesh(p, q, nest);
                BigBirdBlocker.AddToTile(Sound.Fx.Blocker3, floor, floor.nextTile, t, p, q * Quaternion.Euler(0f, Random.Range(-30f, 30f), 0f), eagle);
                break;
            default:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker4, t, p, q * Quaternion.Euler(0f, Random.Range(0, 360), 0f), blocker, blockerSmashed, new SmashableBlockerDebris(stone, 1, 3, q * Vector3.back, false));
                break;
        }
    }

    /// <summary>
    /// Adds at most one prop. Only outcomes 0 to 6 place anything, so 13 of 20 calls add nothing.
    /// </summary>
    public void AddDeco(Tile t, Vector3 p2, Quaternion q2)
    {
        switch (Random.Range(0, 20))
        {
            case 0:
                // Plank jitter runs along world x and z, up to 0.5 each way, and is followed by a
                // random integer yaw.
                p2.x += Random.Range(-0.5f, 0.5f);
                p2.z += Random.Range(-0.5f, 0.5f);
                q2 *= Quaternion.Euler(0f, Random.Range(0, 360), 0f);
                t.AddMesh(p2, q2, plank);
                break;
            case 1:
            case 2:
            case 3:
                p2.x += Random.Range(-0.7f, 0.7f);
                p2.z += Random.Range(-0.7f, 0.7f);
                q2 *= Quaternion.Euler(0f, Random.Range(0, 360), 0f);
                t.AddMesh(p2, q2, stone);
                break;
            case 4:
                // The sign sits 0.8 back along the tile's local -z, turns 160 to 199 degrees and
                // leans up to 10 degrees.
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
                t.AddMesh(p2, q2, fence);
                break;
        }
    }
}
