/*
 * Builds a level of twenty consecutive paths, all decorated by one shared Level23Decorator.
 * Sharing it means its previous-blocker flag and tile count run across path boundaries. The same
 * offset value is passed by reference to every Path constructor, so any change one constructor
 * makes to it is seen by the next.
 */
using UnityEngine;

public class Level23Floor : Floor
{
    public Level23Floor() : base(null)
    {
    }

    public override void CreatePlan()
    {
        // One instance for all paths; a new instance per path would reset the gate parity at every
        // path.
        Decorator main = new Level23Decorator();
        Path.Offset offset = new Path.Offset();

        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));

        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
        paths.Add(new Path(ref offset, main));
    }
}
