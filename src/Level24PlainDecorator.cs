/*
 * Decorates straight tiles through a shared Level24Decorator. Solid tiles get the plain mesh, a
 * random prop, a 1-in-20 lamp and a 1-in-30 extra deco[5] at the tile origin. Every tile, hole or
 * not, then goes through AddWall and, when flagged, AddBlocker.
 */
using UnityEngine;

public class Level24PlainDecorator : Decorator
{
    private Level24Decorator decos;
    private bool bar;

    public Level24PlainDecorator(Level24Decorator d, bool b)
    {
        // Passed to AddWall to allow or forbid bars on these tiles.
        bar = b;
        decos = d;
        path = new Vector4(3f, 0f, 0f, 0f);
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
            t.AddMesh(p, q, decos.Level24PlainHolePrefab);
        }
        else
        {
            t.AddMesh(p, q, decos.Level24PlainPrefab);
            decos.AddDeco(t, p1, path.mid.q);
            if (0 == Random.Range(0, 20))
            {
                t.AddMesh(p1, q * Quaternion.Euler(0f,
                    Random.Range(0, 360), 0f), decos.lamp[Random.Range(0, 2)]);
            }
            if (0 == Random.Range(0, 30))
            {
                t.AddMesh(p, q, decos.deco[5]);
            }
        }
        // Called for holes too, so the shared bar countdown advances on every plain tile.
        decos.AddWall(t, p, q, bar);
        if (blocker)
        {
            decos.AddBlocker(t, p1, path.mid.q);
        }
    }
}
