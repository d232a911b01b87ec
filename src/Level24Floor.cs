/*
 * Lays out 24 consecutive paths in a fixed pattern, repeated twice: three plain tiles with bars
 * allowed, three without, a corner, stairs, two plain, stairs, corner. Every decorator receives
 * the same Level24Decorator. Wall pattern and bar countdown therefore continue across paths. A bar
 * placed on the third bar-allowed tile suppresses walls on the following plain tiles.
 */
using UnityEngine;

public class Level24Floor : Floor
{
    public Level24Floor() : base(null)
    {
    }

    public override void CreatePlan()
    {
        Level24Decorator main = new Level24Decorator(this);
        Decorator corner = new Level24CornerDecorator(main);
        // true lets AddWall place bars; normal1 passes false.
        Decorator over1 = new Level24PlainDecorator(main, true);
        Decorator normal1 = new Level24PlainDecorator(main, false);
        Decorator stairs = new Level24StairsDecorator(main);
        Path.Offset offset = new Path.Offset();

        // offset goes by reference to each Path, so changes made by one Path constructor carry
        // into the next.
        paths.Add(new Path(ref offset, over1));
        paths.Add(new Path(ref offset, over1));
        paths.Add(new Path(ref offset, over1));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, corner));

        paths.Add(new Path(ref offset, stairs));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, stairs));
        paths.Add(new Path(ref offset, corner));

        paths.Add(new Path(ref offset, over1));
        paths.Add(new Path(ref offset, over1));
        paths.Add(new Path(ref offset, over1));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, corner));

        paths.Add(new Path(ref offset, stairs));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, normal1));
        paths.Add(new Path(ref offset, stairs));
        paths.Add(new Path(ref offset, corner));
    }
}
