/// <summary>
/// Builds the tower floor from 16 identical paths that all share one TowerPlainDecorator.
/// </summary>
public class TowerFloor : Floor
{
    public TowerFloor() : base(null) { }

    public override void CreatePlan()
    {
        Decorator d = new TowerPlainDecorator(this);
        // The offset is passed by reference to every Path, so each constructor can carry it
        // forward to the next segment.
        Path.Offset offset = new Path.Offset();
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));
        paths.Add(new Path(ref offset, d));

    }    
}
