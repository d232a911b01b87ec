/// <summary>
/// Builds level-25 stair tiles, whose path vector has -1 as its second component where plain tiles
/// use -0.1. Every stair tile is flagged bump, whether it is a hole or not. It then gets the stairs
/// or stairs-hole model at m1 and an optional blocker at the midpoint.
/// </summary>
public class Level25StairsDecorator : Decorator
{
    private Level25Decorator decos;

    public Level25StairsDecorator(Level25Decorator d)
    {
        decos = d;
        path = new UnityEngine.Vector4(2f, -1f, 0f, 0f);
    }

    protected override void Decorate(Path path, float dy, Tile t, bool hole, bool blocker)
    {
        UnityEngine.Vector3 p = path.m1.t;
        p.y += dy;
        UnityEngine.Vector3 p2 = path.mid.t;
        p2.y += dy;
        UnityEngine.Quaternion q = path.m1.q;
        t.bump = true;
        if (hole)
        {
            t.AddMesh(p, q, decos.Level25StairsHolePrefab);
        }
        else
        {
            t.AddMesh(p, q, decos.Level25StairsPrefab);
        }
        if (blocker)
        {
            decos.AddBlocker(t, p2, path.mid.q);
        }
    }
}
