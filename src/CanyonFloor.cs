/// <summary>
/// Lays out the canyon floor as a sequence of Paths read from a fixed plan string, with all three
/// decorators sharing one CanyonDecorator.
/// </summary>
public class CanyonFloor : Floor
{
    public CanyonFloor() : base(null) { }

    public override void CreatePlan()
    {
        CanyonDecorator decos = new CanyonDecorator(this);
        Decorator d1 = new CanyonLeftDecorator(decos);
        Decorator d2 = new CanyonPlainDecorator(decos);
        Decorator d3 = new CanyonRightDecorator(decos);
        Path.Offset offset = new Path.Offset();
        // Each character is one segment: 'r' right, 'l' left, '-' plain; any other character adds
        // nothing.
        string plan = "rrrllllrr--lrr--r-r-r-llrr-rrlllrr--r-r-";
        foreach (char c in plan)
        {
            switch (c)
            {
                case 'r':
                    paths.Add(new Path(ref offset, d3)); break;
                case 'l':
                    paths.Add(new Path(ref offset, d1)); break;
                case '-':
                    paths.Add(new Path(ref offset, d2)); break;
            }
        }
    }
}
