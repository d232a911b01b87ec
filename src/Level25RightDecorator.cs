/*
 * Places the right-turn or right-turn-hole mesh through a shared Level25Decorator. When flagged, a
 * blocker is added at the tile middle, for hole and solid tiles alike.
 */
using UnityEngine;

public class Level25RightDecorator : Decorator
{
    private Level25Decorator decos;

    public Level25RightDecorator(Level25Decorator d)
    {
        decos = d;
        path = new Vector4(1f, 0f, -1f, 90f);
    }

    protected override void Decorate(Path path, float dy, Tile t,
        bool hole, bool blocker)
    {
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 p1 = path.mid.t;
        p1.y += dy;
        Quaternion q = path.m1.q;
        if (hole)
        {
            t.AddMesh(p, q, decos.Level25RightHolePrefab);
        }
        else
        {
            t.AddMesh(p, q, decos.Level25RightPrefab);
        }
        // Independent of the hole branch above, as in the plain decorator.
        if (blocker)
        {
            decos.AddBlocker(t, p1, path.mid.q);
        }
    }
}
