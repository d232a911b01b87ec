/// <summary>
/// Defines the mountain floor with no powerup manager, passing null to the base. CreatePlan builds
/// the track from a layout string in which each 'l', 'r' or '-' adds a left, right or plain segment
/// in order. All segments share one MountainDecorator and one Path.Offset passed by ref, and any
/// other character is skipped.
/// </summary>
public class MountainFloor : Floor
{
    public MountainFloor() : base(null) 
    {
    }

    public override void CreatePlan()
    {
        MountainDecorator mountainDecorator = new MountainDecorator(this);
        Decorator l = new MountainLeftDecorator(mountainDecorator);
        Decorator o = new MountainPlainDecorator(mountainDecorator);
        Decorator r = new MountainRightDecorator(mountainDecorator);
        Path.Offset offset = new Path.Offset();
        string text = "l-r-lrl-llr-l-lr-l--l-rl-r-ll-lrl--lrl--";
        foreach (char c in text)
        {
            switch (c)
            {
                case 'r':
                    paths.Add(new Path(ref offset, r));
                    break;
                case 'l':
                    paths.Add(new Path(ref offset, l));
                    break;
                case '-':
                    paths.Add(new Path(ref offset, o));
                    break;
            }
        }
    }
}
