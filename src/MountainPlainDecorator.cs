/*
 * Builds straight mountain tiles, placing the hole, plain2 or plain model at m1 and a requested
 * blocker at the dy-raised midpoint.
 */
using UnityEngine;

public class MountainPlainDecorator : Decorator
{
    private MountainDecorator decos;

    public MountainPlainDecorator(MountainDecorator d)
    {
        decos = d;
        path = new Vector4(2f, -0.1f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        Vector3 p = path.m1.t;
        p.y += dy;
        Quaternion q = path.m1.q;
        if (hole)
        {
            t.AddMesh(p, q, decos.plainHole);
        }
        else if (Random.Range(0, 16) == 0)
        {
            t.AddMesh(p, q, decos.plain2);
        }
        else
        {
            t.AddMesh(p, q, decos.plain);
            // Props are skipped when a blocker is requested, so the two never share a midpoint.
            if (!blocker)
            {
                decos.AddDeco(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
            }
        }
        if (blocker)
        {
            decos.AddBlocker(t, path.mid.t + new Vector3(0f, dy, 0f), path.mid.q);
        }
    }
}
