/*
 * Holds the highrise prefabs and sounds shared by the plain, stairs and corner decorators and
 * rations their scenery. Each decorator calls add with the deco kinds it allows; add counts every
 * call, picks one kind at random and places it only if that kind is allowed and was last placed at
 * least five calls earlier. AddBlocker picks between running workers and smashable props, and
 * GirderSway gives chain meshes a slow sway.
 */
using UnityEngine;

public class HighriseDecorator
{
    public Floor floor;
    public Object girder;
    public Object plank;
    public Object chains;
    public Object HighrisePlainHolePrefab;
    public Object HighrisePlainPrefab;
    public Object HighriseCornerHolePrefab;
    public Object HighriseCornerPrefab;
    public Object HighriseStairsHolePrefab;
    public Object HighriseStairsPrefab;
    public Object box;
    public Object boxSmashed;
    public Object bricks;
    public Object brick;
    public Object person1;
    public Object person2;
    public Object person3;
    public Object pigeon;
    public enum Deco
    {
        Girder,
        Plank,
        Chains,
        Pigeon,
        /// <summary>
        /// Used as a count: it sizes LastDeco and bounds the random pick in add.
        /// </summary>
        NumDecos
    };
    /// <summary>
    /// Counts add calls across all decorators sharing this instance, whether or not anything is
    /// placed.
    /// </summary>
    private int step;
    /// <summary>
    /// Step of each kind's last placement; because every entry starts at 0, nothing can be placed
    /// during the first four calls.
    /// </summary>
    public int[] LastDeco = new int[(int)Deco.NumDecos];
    public HighriseDecorator(Floor f)
    {
        floor = f;
        HighrisePlainHolePrefab = Resources.Load("Models/Highrise/HighrisePlainHolePrefab");
        HighrisePlainPrefab = Resources.Load("Models/Highrise/HighrisePlainPrefab");
        HighriseCornerHolePrefab = Resources.Load("Models/Highrise/HighriseCornerHolePrefab");
        HighriseCornerPrefab = Resources.Load("Models/Highrise/HighriseCornerPrefab");
        HighriseStairsHolePrefab = Resources.Load("Models/Highrise/HighriseStairsHolePrefab");
        HighriseStairsPrefab = Resources.Load("Models/Highrise/HighriseStairsPrefab");
        girder = Resources.Load("Models/Highrise/HighriseDecoGirderPrefab");
        plank = Resources.Load("Models/Mountain/MountainDecoPlankPrefab");
        chains = Resources.Load("Models/Highrise/HighriseDecoChainsPrefab");
        bricks = Resources.Load("Models/Highrise/HighriseBlockerBricksPrefab");
        box = Resources.Load("Models/Highrise/HighriseBlockerBoxPrefab");
        boxSmashed = Resources.Load("Models/Highrise/HighriseBlockerBoxCPrefab");
        brick = Resources.Load("Models/Highrise/HighriseDecoBrickPrefab");
        person1 = Resources.Load("Models/Highrise/PersonWorkerPrefab");
        person2 = Resources.Load("Models/Highrise/PersonWorkerPrefab2");
        person3 = Resources.Load("Models/Wallstreet/PersonCapShortsPrefab");
        pigeon = Resources.Load("Models/Chasers/PigeonPrefab");
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_man", 1, false, 1);
            Sound.Set(Sound.Fx.Blocker2, "blocker_stone", 1, false, 1);
            Sound.Set(Sound.Fx.Blocker3, "blocker_wood", 1, false, 1);
            Sound.None(Sound.Fx.BossIdle);
            Sound.Set(Sound.Fx.BossRun, "boss_rise_run", 1, true, 1);
            Sound.Set(Sound.Fx.BossHop, "boss_rise_hop", 1, false, 1);
            Sound.Set(Sound.Fx.BossImpact, "boss_rise_hop", 1, false, 1);
        }
    }

    public void add(Tile t, Vector3 m1, Vector3 mid, Quaternion q, Deco[] d)
    {
        step++;
        Quaternion qd = q * Quaternion.Euler(-90, 0, 0);
        // The kind is drawn from all four before the allowed list is checked, so a narrow list
        // lowers the chance instead of redirecting it: a list of only Chains gives at most 1 in 4
        // per call.
        int c = Random.Range(0, (int)Deco.NumDecos);
        if (step - LastDeco[c] < 5)
            return;
        bool hd = false;
        for (int i = 0; i < d.Length; i++)
            if (((int)d[i]) == c)
                hd = true;
        if (!hd)
            return;
        LastDeco[c] = step;

        switch (c)
        {
            case (int)Deco.Girder:
                // Random.Range(0, 2) * 2 - 1 is -1 or 1; rotated by qd, this unit offset shifts
                // the girder to one side or the other of mid along q's local z axis.
                t.AddMesh(mid + qd * new Vector3(0, Random.Range(0, 2) * 2 - 1, 0), q, girder);
                break;
            case (int)Deco.Plank:
                t.AddMesh(mid, q * Quaternion.Euler(0, Random.Range(0, 360), 0), plank);
                break;
            case (int)Deco.Chains:
                // Integer Range(-30, 30) gives -30 to 29 degrees, and the extra 0 or 180 flips the
                // chains to face either way.
                t.AddMesh(m1, q * Quaternion.Euler(0, Random.Range(-30, 30) + Random.Range(0, 2) * 180, 0), chains)
                    .AddComponent<GirderSway>();
                break;
            case (int)Deco.Pigeon:
                FlyingDeco r = t.AddMesh(mid, q, pigeon).AddComponent<FlyingDeco>();
                r.tileNum = floor.nextTile;
                r.fx = Sound.Fx.Pigeon;
                break;

        }
    }

    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        // Six outcomes: 0 and 1 are running workers, 2 and 3 a smashable box, and 4 and 5 a
        // smashable brick pile, so each of the three comes up one time in three.
        switch (Random.Range(0, 6))
        {
            case 0:
                RunningBlocker.AddToTile(Sound.Fx.Blocker1, floor, floor.nextTile, t, p, q * Quaternion.Euler(0, Random.Range(-30f, 30f), 0), person1);
                break;
            case 1:
                // Within case 1, person3 is used one time in four and person2 otherwise.
                if (Random.Range(0, 4)==0)
                    RunningBlocker.AddToTile(Sound.Fx.Blocker1, floor, floor.nextTile, t, p, q * Quaternion.Euler(0, Random.Range(-30f, 30f), 0), person3);
                else
                    RunningBlocker.AddToTile(Sound.Fx.Blocker1, floor, floor.nextTile, t, p, q * Quaternion.Euler(0, Random.Range(-30f, 30f), 0), person2);
                break;
            case 2:
            case 3:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker3, t, p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), box, boxSmashed,
                    new SmashableBlockerDebris(plank, 1, 3, q * Vector3.back, true));
                break;
            case 4:
            case 5:
                SmashableBlocker.AddToTile(Sound.Fx.Blocker2, t, p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), bricks, boxSmashed,
                    new SmashableBlockerDebris(brick, 1, 4, q * Vector3.back, true));
                break;
        }
    }
}

class GirderSway : MonoBehaviour
{
    /// <summary>
    /// Sway phase; Start randomizes it so neighbouring chains do not move in step.
    /// </summary>
    public float t;

    public void Start() { t = Random.Range(0f, 2.0f*Mathf.PI); }

    public void FixedUpdate()
    {
        t += 0.02f;
        // The rotation is added every fixed step, so the angle is a running sum of 0.5·sin(t)
        // degrees; with t advancing 0.02 per step, that sum swings through about 50 degrees over
        // about 314 steps.
        transform.localRotation *= Quaternion.Euler(0, 0, 0.5f*Mathf.Sin(t));
    }
}
