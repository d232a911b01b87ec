/*
 * Builds the sub level's path list from a pattern string in which r, l and - add right, left and
 * plain segments in order; any other character adds nothing.
 */
using UnityEngine;

public class SubFloor : Floor
{
    public SubFloor() : base(null) { }

    public override void CreatePlan()
    {
		SubDecorator decos = new SubDecorator();
		Decorator left = new SubLeftDecorator(decos);
		Decorator plain = new SubPlainDecorator(decos);
		Decorator right = new SubRightDecorator(decos);
		Path.Offset t = new Path.Offset();
		// 40 characters: 16 right, 8 left and 16 plain segments.
		string l1 = "r-l-rlr-rrl-r-rl-r--r-lr-l-rr-rlr--rlr--";
		foreach (char c in l1)
		{
			switch(c)
			{
			case 'r':
				paths.Add(new Path(ref t, right));
				break;
			case 'l':
				paths.Add(new Path(ref t, left));
				break;
			case '-':
				paths.Add(new Path(ref t, plain));
				break;
			}
		}

    }

}
