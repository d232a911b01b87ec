/*
 * A crowd member trailing an OfficeBoss. It copies the boss's animation state at random intervals,
 * so the crowd does not switch in unison. It lags further behind as the boss speeds up and stands
 * to one side of the path.
 */
using UnityEngine;

public class OfficeBossFollower :
    MonoBehaviour
{
    OfficeBoss boss;

    int state = 1;

    float behind;
    float side;

    Animator animator;
    int checkState = 0;

    public OfficeBossFollower() :
        base()
    { }

    public void Init(OfficeBoss bos, float beh, float sid)
    {
        boss = bos;
        behind = beh;
        side = sid;
    }

    public void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetInteger("AnimStateNumber", state);
        // The first state check comes after 3 to 19 ticks. The integer Range excludes its upper
        // bound.
        checkState = Random.Range(3, 20);
    }

    public void FixedUpdate()
    {
        if (Level.suspended) return;
        if (checkState == 0)
        {
            if (state != boss.state)
            {
                state = boss.state;
                animator.SetInteger("AnimStateNumber", state);
            }
            // Later checks come every 5 to 29 ticks.
            checkState = Random.Range(5, 30);
        }
        else checkState--;
        float rad = 0;
        int tileNum = boss.tileNum;
        float posInTile = boss.pos - behind;
        // The follower lags five ticks' travel further. At speed 0.1 that adds half a tile.
        if (boss.speed > 0) posInTile -= boss.speed * 5;
        while (posInTile < 0)
        {
            posInTile++;
            tileNum--;
        }
        Vector3 pos = boss.floor.posRot(tileNum + posInTile, out rad, 0.25f);
        // The sideways offset direction comes from the path yaw. At yaw 0 the angle is 90 degrees,
        // which puts the full side offset on z.
        float sideAngle = (90 - rad) * Mathf.Deg2Rad;
        transform.position = pos + new Vector3(0, boss.jumpHeight, 0)
            + new Vector3(side * Mathf.Cos(sideAngle), 0, side * Mathf.Sin(sideAngle));
        transform.rotation = Quaternion.Euler(0, 270 + rad + 10 * Mathf.Sin(boss.wiggle), 0);
        if (boss.shake > 0.05f) transform.rotation = transform.rotation * Quaternion.Euler(boss.shake * 30 * Mathf.Sin(boss.time * 1113),
                0, boss.shake * 30 * Mathf.Cos(boss.time * 947));
    }
}
