/*
 * Places the chaser at one of two fixed spots per tile, 0.25 or 0.75, switching every half tile.
 * It truncates the height offset to whole units and drops the sideways offset.
 */
using UnityEngine;

public class JumpingChaser8Bit : JumpingChaser
{
	protected override void updatePos()
	{
		float rot;
		float tile = 0.25f + 0.5f*(((int)(pos*2)) & 1);
		Vector3 position = Level.current.floor.posRot(tileNum + tile, out rot);
		base.transform.position = position + new Vector3(0f, (int)offset.y, 0f);
		base.transform.rotation = Quaternion.Euler(0f, 90f + rot, 0f);
	}
}
