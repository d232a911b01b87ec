/*
 * Configures an 8-bit styled level: burger chaser, 8-bit sounds (skipped in demo), dim green
 * environment, panning camera, and a boss built on an empty GameObject. It also offers static dust
 * effects. Each effect prefab is loaded on first use and cached, and each spawned dust object is
 * driven by Level25Dust.
 */
using UnityEngine;

public class Level25 : Level
{
    private static Object dust;
    private static Object dustSmall;
    private static BossCreator bm;

    public Level25()
    {
    }

    public override Object getChaser()
    {
        return Resources.Load("Models/Chasers/BurgerPrefab");
    }

    public override void configureChaser(GameObject g)
    {
        g.AddComponent<JumpingChaser8Bit>();
    }

    public override void Start()
    {
        base.Start();
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Powerup, "powerup_8bit", 1f, false, 1f);
            Sound.Set(Sound.Fx.Star, "star_8bit", 1f, false, 1f);
            Sound.Set(Sound.Fx.Star3, "star3_8bit", 1f, false, 1.5f);
            // Same clip as Powerup but at quarter volume; the last argument is 3 instead of 1.
            Sound.Set(Sound.Fx.StarTripple, "powerup_8bit", 0.25f, 
                false, 3f);
        }

        SetEnvironment(null, new Color(0f, 0.25f, 0f));
        SetLight(60f, 30f, new Color(0.25f, 0.25f,
            0.25f), new Color(0.75f, 0.75f, 0.75f));
        Floor f = new Level25Floor();
        heroPrefab = null;
        SetupFloor(f, new PanDrone(f,
            new CamSettings(8f,6f,0f),
            new CamSettings(8f,2f,0f)),
            new BossCreator(() =>
        {
            // No prefab is loaded; the boss is a bare GameObject carrying RunningBoss8Bit.
            return new GameObject().AddComponent<RunningBoss8Bit>();
        }));
    }

    /// <summary>
    /// Loads the prefab only when the static cache is null, then spawns one dust object at p with
    /// the default lifetime of 5 snaps.
    /// </summary>
    public static void LaunchDust(Vector3 p)
    {
        if (dust == null)
        {
            dust = Resources.Load("Models/Level25/Level25DustPrefab");
        }
        GameObject o = (GameObject)GameObject.Instantiate(dust);
        o.transform.position = p;
        o.AddComponent<Level25Dust>();
    }

    public static void LaunchDustSmall(Vector3 p)
    {
        if (dustSmall == null)
        {
            dustSmall = Resources.Load("Models/Level25/Level25DustSmallPrefab");
        }
        GameObject o = (GameObject)GameObject.Instantiate(dustSmall);
        o.transform.position = p;
        // Three snaps instead of five, so small dust disappears sooner.
        o.AddComponent<Level25Dust>().t = 3;
    }
}

/// <summary>
/// Snaps the object to a random 90° orientation every 11 fixed steps and destroys it on the t-th
/// snap. c starts at 0, so the first FixedUpdate snaps at once. With t = 5, snaps fall on fixed
/// steps 1, 12, 23, 34 and 45, and the object is destroyed on step 45.
/// </summary>
class Level25Dust : MonoBehaviour
{
    public int t = 5;
    private int c;

    public void FixedUpdate()
    {
        if (--c < 0)
        {
            c = 10;
            transform.rotation = Quaternion.Euler(
                Random.Range(0, 4)*90, Random.Range(0, 4)*90, 
                Random.Range(0, 4)*90);
            if (0 == --t)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }
}
