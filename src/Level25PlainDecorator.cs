/*
 * Places the plain or plain-hole mesh at the tile origin through a shared Level25Decorator. A
 * blocker is then added at the tile middle when flagged, whether or not the tile is a hole.
 */
using UnityEngine;

public class Level25PlainDecorator : Decorator
{
    private Level25Decorator decos;

    public Level25PlainDecorator(Level25Decorator d)
    {
        decos = d;
        path = new Vector4(2f, 0f, 0f, 0f);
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
            t.AddMesh(p, q, decos.Level25PlainHolePrefab);
        }
        else
        {
            t.AddMesh(p, q, decos.Level25PlainPrefab);
        }
        // A blocker is placed on hole tiles too, using the middle point raised by dy.
        if (blocker)
        {
            decos.AddBlocker(t, p1, path.mid.q);
        }
    }
}
