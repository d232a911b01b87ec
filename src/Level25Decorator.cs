/*
 * Holds prefabs for one level and a blocker helper shared by its tile decorators. The constructor
 * loads eight tile prefabs and three blocker prefabs. Unless in demo mode, it also replaces the
 * blocker, boss, result, hole and hero-run sounds with 8-bit clips and clears the hero idle sound.
 * AddBlocker places one of the three blocker prefabs at a random yaw.
 */
using UnityEngine;

public class Level25Decorator
{
    public Object Level25PlainHolePrefab;
    public Object Level25PlainPrefab;
    public Object Level25RightHolePrefab;
    public Object Level25RightPrefab;
    public Object Level25LeftHolePrefab;
    public Object Level25LeftPrefab;
    public Object Level25StairsHolePrefab;
    public Object Level25StairsPrefab;
    public Object[] blocker;
    public Floor floor;

    public Level25Decorator(Floor f)
    {
        floor = f;
        Level25PlainHolePrefab = Resources.Load(
            "Models/Level25/Level25PlainHolePrefab");
        Level25PlainPrefab = Resources.Load(
            "Models/Level25/Level25PlainPrefab");
        Level25RightHolePrefab = Resources.Load(
            "Models/Level25/Level25RightHolePrefab");
        Level25RightPrefab = Resources.Load(
            "Models/Level25/Level25RightPrefab");
        Level25LeftHolePrefab = Resources.Load(
            "Models/Level25/Level25LeftHolePrefab");
        Level25LeftPrefab = Resources.Load(
            "Models/Level25/Level25LeftPrefab");
        Level25StairsHolePrefab = Resources.Load(
            "Models/Level25/Level25StairsHolePrefab");
        Level25StairsPrefab = Resources.Load(
            "Models/Level25/Level25StairsPrefab");
        blocker = new Object[3];
        blocker[0] = Resources.Load(
            "Models/Level25/Level25Blocker1Prefab");
        blocker[1] = Resources.Load(
            "Models/Level25/Level25Blocker2Prefab");
        blocker[2] = Resources.Load(
            "Models/Level25/Level25Blocker3Prefab");
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_8bit", 1f, false, 1f);
            Sound.Set(Sound.Fx.BossRun, "boss_8bit", 1f, true, 1f);
            Sound.Set(Sound.Fx.BossImpact, "boss_hit_8bit", 1f, false, 1f);
            Sound.Set(Sound.Fx.Failure, "failure_8bit", 1f, false, 1f);
            Sound.Set(Sound.Fx.Success, "success_8bit", 1f, false, 1f);
            Sound.Set(Sound.Fx.Achieve, "achieve_8bit", 1f, false, 1f);
            Sound.Set(Sound.Fx.HeroHole, "hero_hole_8bit", 1f, false, 1f);
            // Hero idle gets no sound at all rather than an 8-bit clip.
            Sound.None(Sound.Fx.HeroIdle);
            // Looping run sound at quarter volume.
            Sound.Set(Sound.Fx.HeroRun, "hero_run_8bit", 0.25f, true, 1f);
        }
    }

    /// <summary>
    /// Uses the 8-bit smashable blocker with no debris argument. The prefab index is 0 to 2 with
    /// equal odds.
    /// </summary>
    public void AddBlocker(Tile t, Vector3 p, Quaternion q)
    {
        SmashableBlocker8Bit.AddToTile(Sound.Fx.Blocker1, t, p,
            q * Quaternion.Euler(0f, Random.Range(0, 360), 0f),
            blocker[Random.Range(0, 3)]);
    }
}
