/// <summary>
/// Defines a level floor that gets its pickups from Level25PowerupManager and its layout from a
/// fixed sequence of 28 path segments. CreatePlan shares one Level25Decorator among the right,
/// left, plain and stairs decorators. It passes a single Path.Offset by ref into every Path
/// constructor, so each segment is built from the offset the previous one left. The order of the
/// Add calls is therefore the order of the track.
/// </summary>
public class Level25Floor : Floor
{
	public Level25Floor()
		: base(new Level25PowerupManager())
	{
	}

	public override void CreatePlan()
	{
		Level25Decorator level25Decorator = new Level25Decorator(this);
		Decorator r = new Level25RightDecorator(level25Decorator);
		Decorator l = new Level25LeftDecorator(level25Decorator);
		Decorator o = new Level25PlainDecorator(level25Decorator);
		Decorator s = new Level25StairsDecorator(level25Decorator);
		Path.Offset offset = new Path.Offset();
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, l));
		paths.Add(new Path(ref offset, r));
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, r));
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, r));
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, s));
		paths.Add(new Path(ref offset, l));
		paths.Add(new Path(ref offset, r));
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, s));
		paths.Add(new Path(ref offset, r));
		paths.Add(new Path(ref offset, l));
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, r));
		paths.Add(new Path(ref offset, s));
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, r));
		paths.Add(new Path(ref offset, l));
		paths.Add(new Path(ref offset, r));
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, s));
		paths.Add(new Path(ref offset, r));
		paths.Add(new Path(ref offset, o));
		paths.Add(new Path(ref offset, l));
	}
}
