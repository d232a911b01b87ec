/*
 * Decorates a highrise stairs segment: marks the tile as bump, places the solid or hole stairs
 * mesh, offers chains, and adds a blocker when one is requested.
 */
using UnityEngine;

public class HighriseStairsDecorator : Decorator
{
    HighriseDecorator decos;

    public HighriseStairsDecorator(HighriseDecorator d)
    {
        decos = d;
        path = new Vector4(2f, -1f, 0, 0);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 m1 = path.m1.t;
        m1.y += dy;
        Vector3 mid = path.mid.t;
        mid.y += dy;
        Quaternion q = path.m1.q;
        t.bump = true;
        if (hole)
        {
            t.AddMesh(m1, q, decos.HighriseStairsHolePrefab);
        }
        else
        {
            t.AddMesh(m1, q, decos.HighriseStairsPrefab);
        }
        // Chains are offered on hole tiles too, since this request does not depend on hole.
        decos.add(t, m1, mid, q, new HighriseDecorator.Deco[] { HighriseDecorator.Deco.Chains });
        if (blocker)
            decos.AddBlocker(t, mid, path.mid.q);
    }
}
