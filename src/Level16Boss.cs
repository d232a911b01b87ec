/*
 * A jumping boss that spawns a follower 0.6 tiles behind it in Start. Each fixed step it places
 * itself on the floor path, applies a decaying shake and emits one smoke puff from a fixed local
 * point.
 */
using UnityEngine;

public class Level16Boss : AbstractJumpingBoss
{
    Object smoke;
	public void Start()
    {
        GameObject follower = (GameObject)Object.Instantiate(Resources.Load("Models/Level16/Level16BossFPrefab"));
        follower.AddComponent<Level16BossFollower>().Init(this, 0.6f);
        smoke = Resources.Load("Textures/Effects/SmokePrefab");
    }

	public override void FixedUpdate()
	{
        base.FixedUpdate();
        if (Level.suspended) return;
        Vector3 position = floor.posRot(tileNum + pos, out rot);
        transform.position = position + new Vector3(0f, jumpHeight, 0f);
        transform.rotation = Quaternion.Euler(-90f, rot, 0f);
        if (shake > 0.05f)
        {
            shake *= 0.95f;
            // The large multipliers on time make the shake jitter quickly. The follower copies
            // this formula but does not reduce shake itself, so its shake dies down only because
            // this class reduces it.
            transform.rotation *= Quaternion.Euler(shake * 10f * Mathf.Sin(time * 1113), 0f, shake * 10f * Mathf.Cos(time * 947));
        }
        // Smoke spawns on every step, and its drift runs along the boss's local negative x axis at
        // four times its speed.
        GameObject smoke2 = (GameObject)Object.Instantiate(smoke);
        smoke2.transform.position = gameObject.transform.TransformPoint(new Vector3(0.1924f, -0.84414f, 2.92492f));
        SmokeMover sm = smoke2.AddComponent<SmokeMover>();
        sm.v = gameObject.transform.TransformDirection(-speed * 4, 0f, 0f);
    }
}
