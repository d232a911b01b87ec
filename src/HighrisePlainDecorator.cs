/*
 * Decorates a plain highrise segment with the solid or hole mesh, offers scenery to the shared
 * HighriseDecorator, and adds a blocker at the mid point when one is requested.
 */
using UnityEngine;

public class HighrisePlainDecorator : Decorator
{
    HighriseDecorator decos;

    public HighrisePlainDecorator(HighriseDecorator d)
    {
        decos = d;
        path = new Vector4(2f, 0f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 m1 = path.m1.t;
        m1.y += dy;
        Vector3 mid = path.mid.t;
        mid.y += dy;
        Quaternion q = path.m1.q;
        // Hole tiles make no scenery request at all, unlike stairs and corners.
        if (hole)
        {
            t.AddMesh(m1, q, decos.HighrisePlainHolePrefab);
        }
        else
        {
            t.AddMesh(m1, q, decos.HighrisePlainPrefab);
            // When a blocker is present, planks and pigeons are withheld and only girders and
            // chains may be placed.
            if (!blocker)         
                decos.add(t, m1, mid, q, new HighriseDecorator.Deco[] 
                    { HighriseDecorator.Deco.Girder, HighriseDecorator.Deco.Plank,
                        HighriseDecorator.Deco.Pigeon, HighriseDecorator.Deco.Chains});
            else
                decos.add(t, m1, mid, q, new HighriseDecorator.Deco[]
                    { HighriseDecorator.Deco.Girder, HighriseDecorator.Deco.Chains});
        }
        if (blocker)
            decos.AddBlocker(t, mid, path.mid.q);
    }
}
