/*
 * Decorates stair tiles through a shared Level24Decorator. Every stair tile is marked as a bump
 * before either the stairs or the stairs-hole mesh is placed. Solid tiles may get a lamp (1 in 20)
 * but no props and no wall. Blockers use the stairs variant of AddBlocker.
 */
using UnityEngine;

public class Level24StairsDecorator : Decorator
{
    private Level24Decorator decos;

    public Level24StairsDecorator(Level24Decorator d)
    {
        decos = d;
        path = new Vector4(3f, -1.5f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t,
        bool hole, bool blocker)
    {
        Vector3 p = path.m1.t;
        p.y += dy;
        Vector3 p1 = path.mid.t;
        p1.y += dy;
        Quaternion q = path.m1.q;
        // Set on hole tiles as well as solid ones.
        t.bump = true;
        if (hole)
        {
            t.AddMesh(p, q, decos.Level24StairsHolePrefab);
        }
        else
        {
            t.AddMesh(p, q, decos.Level24StairsPrefab);
            if (0 == Random.Range(0, 20))
            {
                t.AddMesh(p1, q * Quaternion.Euler(0f,
                    Random.Range(0, 360), 0f), decos.lamp[Random.Range(0, 2)]);
            }
        }
        if (blocker)
        {
            // true excludes the blocker variant that carries props at radius 0.6.
            decos.AddBlocker(t, p1, path.mid.q, true);
        }
    }
}
