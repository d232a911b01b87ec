/*
 * Builds the French floor plan as a fixed loop of decorated path segments. All the segments share
 * one FrenchDecorator, so they draw prefabs and blockers from the same loaded set.
 */
using UnityEngine;

public class FrenchFloor : Floor {

	public FrenchFloor() : base(null)
	{
	}
	
	public override void CreatePlan() {
        FrenchDecorator decos = new FrenchDecorator(this);

        Decorator cornerDecorator = new FrenchCorner1Decorator(decos);
        Decorator inverseCornerDecorator = new FrenchCorner2Decorator(decos);
        Decorator straightDecorator = new FrenchPlainDecorator(decos);
        // This is a separate instance because it carries center = true. Setting that on
        // straightDecorator would also change the two plain segments that share that object.
        FrenchPlainDecorator centeredDecorator = new FrenchPlainDecorator(decos);
        centeredDecorator.center = true;
        Decorator stairsDecorator = new FrenchStairsDecorator(decos);
        Decorator platformDecorator = new FrenchPlatformDecorator(decos);

        // One offset is passed by reference to every Path in order, so any change a constructor
        // makes to it is what the next segment starts from. Four rounds of 8 segments give 32
        // paths.
        Path.Offset offset = new Path.Offset();
        for (int i = 0; i < 4; i++)
        {
            paths.Add(new Path(ref offset, cornerDecorator));
            paths.Add(new Path(ref offset, straightDecorator));
            paths.Add(new Path(ref offset, centeredDecorator));
            paths.Add(new Path(ref offset, straightDecorator));
            paths.Add(new Path(ref offset, inverseCornerDecorator));
            paths.Add(new Path(ref offset, stairsDecorator));
            paths.Add(new Path(ref offset, platformDecorator));
            paths.Add(new Path(ref offset, stairsDecorator));
        }
	}
}
