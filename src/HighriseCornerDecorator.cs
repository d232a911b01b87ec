/*
 * Decorates a highrise corner segment: the solid or hole corner mesh goes at m1 raised by dy, a
 * blocker at the mid point if one is requested, then one throttled deco request to the shared
 * HighriseDecorator.
 */
using UnityEngine;

public class HighriseCornerDecorator : Decorator
{
    HighriseDecorator decos;

    public HighriseCornerDecorator(HighriseDecorator d)
    {
        decos = d;
        path = new Vector4(1f, 0f, -1f, 90f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 m1 = path.m1.t;
        m1.y += dy;
        Vector3 mid = path.mid.t;
        mid.y += dy;
        Quaternion q = path.m1.q;
        if (hole)
        {
            t.AddMesh(m1, q, decos.HighriseCornerHolePrefab);
        }
        else
        {
            t.AddMesh(m1, q, decos.HighriseCornerPrefab);
        }
        if (blocker)
            decos.AddBlocker(t, mid, path.mid.q);

        // Hole tiles offer only chains; solid tiles offer planks as well.
        if (!hole)
            decos.add(t, m1, mid, q, new HighriseDecorator.Deco[] { HighriseDecorator.Deco.Plank, HighriseDecorator.Deco.Chains});
        else
            decos.add(t, m1, mid, q, new HighriseDecorator.Deco[] { HighriseDecorator.Deco.Chains });
    }
}
