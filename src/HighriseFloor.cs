/// <summary>
/// Builds 32 highrise paths: four rounds of three plain, one stairs, three plain and one corner
/// segment.
/// </summary>
public class HighriseFloor : Floor
{
    public HighriseFloor() : base(null) { }

    public override void CreatePlan()
    {
        // One HighriseDecorator serves all three decorators, so the five-call deco spacing in add
        // applies across the whole floor.
        HighriseDecorator decos = new HighriseDecorator(this);
        Decorator c1 = new HighriseCornerDecorator(decos);
        Decorator p1 = new HighrisePlainDecorator(decos);
        Decorator s1 = new HighriseStairsDecorator(decos);

        Path.Offset offset = new Path.Offset();
        for (int i = 0; i < 4; i++)
        {
            paths.Add(new Path(ref offset, p1));
            paths.Add(new Path(ref offset, p1));
            paths.Add(new Path(ref offset, p1));
            paths.Add(new Path(ref offset, s1));
            paths.Add(new Path(ref offset, p1));
            paths.Add(new Path(ref offset, p1));
            paths.Add(new Path(ref offset, p1));
            paths.Add(new Path(ref offset, c1));
        }
    }
}
