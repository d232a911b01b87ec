/*
 * Lays out the castle level as a fixed list of 28 path segments that all draw on one shared
 * CastleDecorator. Each Path takes the same Offset by reference, so each new Path can advance it
 * and the order of the Add calls is part of the layout: inserting or reordering entries changes
 * every segment after it.
 */
using UnityEngine;

public class CastleFloor : Floor
{
    public CastleFloor () : base(null) {}

    public override void CreatePlan()
    {
		// All six decorators share this instance, so the loaded prefabs and the alternating wall
		// counter are common to the whole floor.
		CastleDecorator decos = new CastleDecorator(this);
		Decorator corner = new CastleCornerDecorator(decos);
		Decorator plain = new CastlePlainDecorator(decos);
		Decorator stairs = new CastleStairsDecorator(decos);
        Decorator stairs1 = new CastleStairs1Decorator(decos);
        Decorator stairs2 = new CastleStairs2Decorator(decos);
        Decorator stairs3 = new CastleStairs3Decorator(decos);
        Path.Offset t = new Path.Offset();
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, stairs1));
		paths.Add(new Path(ref t, stairs2));
		paths.Add(new Path(ref t, stairs2));
		paths.Add(new Path(ref t, stairs3));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, corner));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, stairs));
		paths.Add(new Path(ref t, stairs));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, corner));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, stairs));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, corner));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, stairs));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, plain));
		paths.Add(new Path(ref t, corner));
    }

}
