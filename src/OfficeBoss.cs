/*
 * An office boss leading a crowd. Start creates the Animator link and four followers. Each tick
 * the boss sets its animation state from its speed and places itself on the path. The public state
 * field is the value the followers copy, so it must stay in step with the Animator.
 */
using System;
using UnityEngine;

public class OfficeBoss : AbstractJumpingBoss
{
    Animator animator;

    /// <summary>
    /// 1 while slow or paused, 2 while running.
    /// </summary>
    public int state;

    private void setState(int s)
    {
        state = s;
        // This writes the Animator every tick, even when the state has not changed.
        animator.SetInteger("AnimStateNumber", state);
    }

    public void Start()
    {
        animator = GetComponent<Animator>();
        setState(1);

        // Followers trail at 0.4, 0.8, 1.2 and 1.6 tiles, alternating sides at widening offsets of
        // 0.25 and 0.5.
        GameObject o = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Wallstreet/PersonOfficeBossPrefab2"));
        o.AddComponent<OfficeBossFollower>().Init(this, 0.4f, -0.25f);
        o = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Wallstreet/PersonOfficeBossPrefab"));
        o.AddComponent<OfficeBossFollower>().Init(this, 0.8f, 0.25f);
        o = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Wallstreet/PersonOfficeBossPrefab2"));
        o.AddComponent<OfficeBossFollower>().Init(this, 1.2f, -0.5f);
        o = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Wallstreet/PersonSalesmanPrefab"));
        o.AddComponent<OfficeBossFollower>().Init(this, 1.6f, 0.5f);
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
        if (Level.suspended) return;
        // After a catch the speed is negative, so the boss shows state 1 while it pauses.
        if (speed <= 0.02f)
            setState(1);
        else
            setState(2);
        Vector3 p = floor.posRot(tileNum + pos, out rot, 0.25f);
        transform.position = p + new Vector3(0, jumpHeight, 0);
        // Faces 270 degrees plus the path yaw, swaying up to 10 degrees with wiggle.
        transform.rotation = Quaternion.Euler(0, 270 + rot + 10 * Mathf.Sin(wiggle), 0);
        if (shake > 0.05f)
        {
            shake *= 0.95f;
            transform.rotation = transform.rotation * Quaternion.Euler(
                shake * 30 * Mathf.Sin(time * 1113), 0,
                shake * 30 * Mathf.Cos(time * 947));
        }
    }
}
