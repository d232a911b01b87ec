/*
 * Runs a chaser along the floor's tile path near the hero. Start randomises speed, path offset and
 * run animation, then calls Start2 for subclasses. FixedUpdate advances the fractional position
 * tile by tile and can jump the chaser a floor's worth of tiles ahead at holes. Once grace has run
 * out and the chaser reaches the hero's tile, it is removed from the challenge. updatePos, which
 * subclasses override, turns tileNum plus pos into a world placement.
 */
using UnityEngine;

public class JumpingChaser : MonoBehaviour
{
	protected int tileNum;

	protected float pos;

	protected float speed;

	protected Vector3 offset;

	/// <summary>
	/// The number of fixed steps during which hit never fires. It is set to 10000 after a hit, so
	/// the chaser cannot count twice.
	/// </summary>
	protected int grace = 100;

	protected virtual void Start2()
	{
	}

	private void Start()
	{
		speed = Random.Range(1.05f, 2f);
		tileNum = Level.hero.tileNum + 1;
		pos = Random.Range(0f, 0.5f);
		Animation animation = GetComponent<Animation>();
		animation.Play("Run");
		animation["Run"].speed = 1.5f * speed;
		animation["Run"].time = Random.Range(0f, 5f);
		// The animation speed uses the raw 1.05–2 value. The movement speed is then scaled to
		// 0.0735–0.14 tiles per step.
		speed *= 0.07f;
		offset = new Vector3(Random.Range(-0.25f, 0.25f), 0f, Random.Range(-0.25f, 0.25f));
		Start2();
	}

	/// <summary>
	/// Returns true only when grace has run out and the chaser is on the given tile. It then
	/// removes the chaser from the challenge list, counts the objective, makes it pop out and slows
	/// it to a quarter.
	/// </summary>
	private bool hit(int h)
	{
		if(grace > 0 || h != tileNum)
        {
			return false;
        }
        PowerupGiftbox.ongoingChallenge.chasers.Remove(gameObject);
        Level.current.overlay.CountChallengeObjective();
        gameObject.AddComponent<PopOutAndDie>();
		speed *= 0.25f;
		grace = 10000;
		return true;
	}

    private void FixedUpdate()
    {
        if (Level.suspended) return;
        int tilesPerFloor = Level.current.floor.tilesPerFloor;
        // While the chaser is still above the floor after a hole jump (offset.y > 0), it advances
        // at a quarter of its speed.
        pos += ((offset.y > 0f) ? speed*0.25f : speed);
        int hheroLoc = Level.hero.tileNum;
        if (hit(hheroLoc)) return;
        // Each whole tile crossed is checked against the hero separately, so a fast step cannot
        // skip past the hero's tile.
        while (pos > 1f)
        {
            pos -= 1f;
            ++tileNum;
            if (hit(hheroLoc)) return;
            Tile tile = Level.current.floor.GetTile(tileNum);
            if (tile != null && tile.hole)
            {
                int i = tileNum - hheroLoc;
                // Example with 20 tiles per floor: a chaser more than 30 tiles behind the hero
                // always takes the hole. One that is fewer than 10 tiles ahead takes it one time
                // in four.
                if (i < -1.5 * tilesPerFloor || (i < tilesPerFloor * 0.5 && Random.Range(0, 4) == 0))
                {
                    tileNum += tilesPerFloor;
                    offset.y = Level.current.floor.floorHeight;
                }
            }
        }
        updatePos();
        --grace;
		// Speed decays slowly toward 0.0735, which is the lowest value Start can produce.
		if(speed > 0.0735f) { speed -= 0.00007f; }
        // Lowers the raised height by 0.2 per step after a hole jump.
        if (offset.y > 0f) { offset.y -= 0.2f; }
    }

	protected virtual void updatePos()
	{
		float rot;
		Vector3 position = Level.current.floor.posRot(tileNum + pos, out rot);
		base.transform.position = position + offset;
		base.transform.rotation = Quaternion.Euler(0f, 90f + rot, 0f);
	}
}
