/*
 * Decorates corner tiles using prefabs and helpers held by a shared Level24Decorator. A hole tile
 * gets only the corner hole mesh. A solid tile gets the corner mesh, a random table decoration
 * and, 1 time in 20, a lamp. The blocker check runs regardless of the hole flag.
 */
using UnityEngine;

public class Level24CornerDecorator : Decorator
{
    private Level24Decorator decos;

    public Level24CornerDecorator(Level24Decorator d)
    {
        decos = d;
        path = new Vector4(1.5f, 0f, -1.5f, 90f);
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
            t.AddMesh(p, q, decos.Level24CornerHolePrefab);
        }
        else
        {
            t.AddMesh(p, q, decos.Level24CornerPrefab);
            decos.AddDeco(t, p1, path.mid.q);
            // One chance in 20 of a lamp with random yaw; lamp index 0 or 1.
            if (0 == Random.Range(0, 20))
            {
                t.AddMesh(p1, q * Quaternion.Euler(0f,
                    Random.Range(0, 360), 0f), decos.lamp[Random.Range(0, 2)]);
            }
        }
        if (blocker)
        {
            decos.AddBlocker(t, p1, path.mid.q);
        }
    }
}
