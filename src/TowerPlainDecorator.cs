/*
 * Decorates every tower segment on its own, loading its prefabs in the constructor and, outside
 * demo mode, its sounds. Decorate places the solid or hole mesh at m1 raised by dy, adds a running
 * tourist at the mid point when a blocker is requested, then rolls once for a piece of scenery.
 */
using UnityEngine;

public class TowerPlainDecorator : Decorator
{
    Floor floor;
    /// <summary>
    /// Index-aligned with person: one random index picks both, so person 0 and 1 use Blocker1 and
    /// person 2 and 3 use Blocker2.
    /// </summary>
    Sound.Fx[] fx = new Sound.Fx[] { Sound.Fx.Blocker1, Sound.Fx.Blocker1, Sound.Fx.Blocker2, Sound.Fx.Blocker2};
    Object[] person;
    Object hole, plain, flag, poster1, poster2, ivy, umbrella, pigeon;

    public TowerPlainDecorator(Floor f)
    {
        floor = f;
        path = new Vector4(1.96157f, -0.25f, 0.39018f, -22.5f);
        person = new Object[4];
        person[0] = Resources.Load("Models/Tower/PersonTouristPrefab");
        person[1] = Resources.Load("Models/Tower/PersonTouristPrefab2");
        person[2] = Resources.Load("Models/Tower/PersonFTouristPrefab");
        person[3] = Resources.Load("Models/Tower/PersonFTouristPrefab2");
        hole = Resources.Load("Models/Tower/TowerHolePrefab");
        plain = Resources.Load("Models/Tower/TowerPlainPrefab");
        flag = Resources.Load("Models/Tower/TowerDecoFlagPrefab");
        poster1 = Resources.Load("Models/Tower/TowerDecoPoster1Prefab");
        poster2 = Resources.Load("Models/Tower/TowerDecoPoster2Prefab");
        ivy = Resources.Load("Models/Tower/TowerDecoIvyPrefab");
        umbrella = Resources.Load("Models/Tower/TowerDecoUmbrellaPrefab");
        pigeon = Resources.Load("Models/Chasers/PigeonPrefab");
        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_man", 1, false, 1);
            Sound.Set(Sound.Fx.Blocker2, "blocker_woman", 1, false, 1);
            Sound.None(Sound.Fx.BossIdle);
            Sound.Set(Sound.Fx.BossRun, "boss_rock_run", 1, true, 2f);
            Sound.None(Sound.Fx.BossHop);
            Sound.Set(Sound.Fx.BossImpact, "boss_castle_impact", 1, false, 1);
        }
    }

    protected override void Decorate(Path path, float dy, Tile t, bool h, bool blocker)
    {
        Vector3 m1 = path.m1.t;
        m1.y += dy;
        Quaternion q = path.m1.q;
        if (h)
        {
            t.AddMesh(m1, q, hole);
        }
        else
        {
            t.AddMesh(m1, q, plain);
        }
        if (blocker)
        {
            int i = Random.Range(0, 4);
            // Unlike m1, the mid point is not raised beforehand, so dy is added here.
            RunningBlocker.AddToTile(fx[i], floor, floor.nextTile, t, path.mid.t + new Vector3(0, dy, 0),
                path.mid.q * Quaternion.Euler(0, Random.Range(-30f, 30f), 0), person[i]);
        }

        // Twenty outcomes: cases 0 to 5 each have a 1 in 20 chance, and the other fourteen add no
        // scenery.
        switch (Random.Range(0, 20))
        {
            case 0:
                // The flag sits 1.3 units behind m1 in the path's frame and is turned to face the
                // other way.
                t.AddMesh(m1 + q * new Vector3(0, 0, -1.3f), q * Quaternion.Euler(0, 180, 0), flag);
                break;
            case 1:
                t.AddMesh(m1, q, poster1);
                break;
            case 2:
                t.AddMesh(m1, q, poster2);
                break;
            case 3:
                t.AddMesh(m1, q, ivy);
                break;
            case 4:
                // The umbrella is jittered up to 0.2 units in x and z, lifted 0.1, and given a
                // random yaw.
                t.AddMesh(m1 + new Vector3(Random.Range(-0.2f, 0.2f), 0.1f, Random.Range(-0.2f, 0.2f)),
                    q * Quaternion.Euler(0, Random.Range(0, 360), 0), umbrella);
                break;
            case 5:
                // Pigeons are withheld on hole and blocker tiles, leaving case 5 empty there.
                if (!blocker && !h)
                {
                    FlyingDeco r = t.AddMesh(m1 + new Vector3(Random.Range(-0.3f, 0.3f), 0.100f, Random.Range(-0.3f, 0.3f)), q, pigeon).AddComponent<FlyingDeco>();
                    r.tileNum = floor.nextTile;
                    r.fx = Sound.Fx.Pigeon;
                }
                break;
        }
    }
}
