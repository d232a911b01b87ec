/*
 * Builds the space level track. SpaceFloor.CreatePlan appends sixteen Paths: the first is drawn by
 * SpacePlainDecoratorCenter and the rest by one shared SpacePlainDecorator. Each decorator
 * instance loads its own prefabs and, outside demo mode, sets the space sound slots, so building
 * the plan does both twice. A segment gets a random plain mesh or a hole with sparks, an
 * occasional deco panel, and, when asked, a meteor or satellite blocker.
 */
using UnityEngine;

/**
 * Common shared decorator methods and resources.
 */
public class SpacePlainDecorator : Decorator
{
    Object hole;
    Object plain1, plain2, plain3, plain4;
    Object panel;
    Object blocker, blocker2;
    Object[] plain;

    /// <summary>
    /// A per-instance countdown, first drawn from 8 to 39 because the integer Range excludes 40.
    /// The center decorator and the plain decorator count separately.
    /// </summary>
    int panelDist = UnityEngine.Random.Range(8, 40);

    public SpacePlainDecorator()
    {
        path = new Vector4(1.96157f, -0.25f, -0.39018f, 22.5f);

        hole = Resources.Load("Models/Space/SpacePlainHolePrefab");
        plain = new Object[4];
        plain[0] = Resources.Load("Models/Space/SpacePlainPrefab");
        plain[1] = Resources.Load("Models/Space/SpacePlain2Prefab");
        plain[2] = Resources.Load("Models/Space/SpacePlain3Prefab");
        plain[3] = Resources.Load("Models/Space/SpacePlain4Prefab");
        panel = Resources.Load("Models/Space/SpaceDecoPanelPrefab");
        blocker = Resources.Load("Models/Space/SpaceBlockerPrefab");
        blocker2 = Resources.Load("Models/Space/SpaceBlocker2Prefab");

        if (!State.demo)
        {
            Sound.Set(Sound.Fx.Blocker1, "blocker_stone", 1.0f);
            Sound.Set(Sound.Fx.Blocker2, "blocker_robot", 0.4f);
            Sound.Set(Sound.Fx.BossIdle, "boss_space_idle", 1.0f, true, 1.0f);
            Sound.Set(Sound.Fx.BossRun, "boss_space_run", 1.0f, true, 1.0f);
            // Hop and impact sounds are cleared for this level.
            Sound.None(Sound.Fx.BossHop);
            Sound.None(Sound.Fx.BossImpact);
        }
    }

    protected override void Decorate(Path path, float dy, Tile t, bool h, bool b)
    {
        Vector3 p = path.m1.t;
        p.y += dy;
        Quaternion q = path.m1.q;
        if (h)
        {
            GameObject g = t.AddMesh(p, q, hole);
            // The sparks start half a unit below the lifted midpoint and are parented to the hole
            // mesh, so they move with it and are destroyed with it.
            Item.LaunchSparks(path.mid.t + new Vector3(0, dy - 0.5f, 0)).transform.SetParent(g.transform);
        }
        else
        {
            t.AddMesh(p, q, plain[Random.Range(0, 4)]);
        }

        // A panel goes on the segment where the countdown reaches zero, and then a new 8 to 39 is
        // drawn. For example, a first draw of 8 puts the panel on this decorator's eighth segment.
        panelDist--;
        if (panelDist == 0)
        {
            panelDist = UnityEngine.Random.Range(8, 40);
            t.AddMesh(p, q, panel);
        }

        if (b)
        {
            // Range(0, 3) yields 0, 1 or 2. Two blockers in three are meteors using blocker2 with
            // the Blocker1 sound, and one in three is a satellite using blocker with the Blocker2
            // sound.
            if (UnityEngine.Random.Range(0, 3) != 0)
            {
                t.AddItem(path.mid.t + new Vector3(0, dy, 0), path.mid.q, blocker2).AddComponent<Meteor>().fx = Sound.Fx.Blocker1;
            }
            else {
                t.AddItem(path.mid.t + new Vector3(0, dy, 0), path.mid.q, blocker).AddComponent<Satellite>().fx = Sound.Fx.Blocker2;
            }
        }
    }
};

public class SpacePlainDecoratorCenter : SpacePlainDecorator
{
    Object center;

    public SpacePlainDecoratorCenter()
    {
        path = new Vector4(1.96157f, -0.25f, -0.39018f, 22.5f);
        center = Resources.Load("Models/Space/SpaceDecoCenterPrefab");
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 p = path.m1.t;
        p.y += dy;
        Quaternion q = path.m1.q;
        // The full plain logic runs first, so the center mesh is added on top of the plain or hole
        // mesh at the same pose.
        base.Decorate(path, dy, t, hole, blocker);
        t.AddMesh(p, q, center);
    }
};

public class SpaceFloor : Floor
{
    public SpaceFloor() : base(null)
    {
    }

    public override void CreatePlan()
    {
        Decorator pcp = new SpacePlainDecoratorCenter();
        Decorator p = new SpacePlainDecorator();
        Path.Offset o = new Path.Offset();
        paths.Add(new Path(ref o, pcp));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
        paths.Add(new Path(ref o, p));
    }
}
