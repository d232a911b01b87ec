/*
 * Animates one snowflake that drifts down and tumbles, wrapping so it stays within h units above
 * or below the camera.
 */
using UnityEngine;

public class SnowFlake : MonoBehaviour
{
	private const float h = 10;
	private const float vel = 0.03f;

	private Transform cam;
	private Vector3 v;
	private Quaternion q;
	private int t;

	public SnowFlake()
	{
	}

    /// <summary>
    /// Must run before the first FixedUpdate, which reads cam. The random sphere point sets x and
    /// z, and y is then replaced by a height within h of the camera.
    /// </summary>
    public void Init(Vector3 c, float r, Transform t, float scale = 1)
    {
        cam = t;
        Vector3 p = c + r * Random.insideUnitSphere;
        p.y = cam.position.y + UnityEngine.Random.Range(-h, h);
        transform.position = p;
        q = Item.RandomQuaternion(1.0f);
        float z = Random.Range(0.05f * scale, 0.1f * scale);
        transform.localScale = new Vector3(z, z, z);
    }

    public void FixedUpdate()
	{
		// t starts at 0, so the first step picks a velocity of 0.03 down per step plus up to 0.003
		// of jitter, held for 100 to 499 steps.
		if (t == 0)
		{
			t = UnityEngine.Random.Range(100, 500);
			v = new Vector3(0, -vel, 0) + 0.10f * vel * UnityEngine.Random.insideUnitSphere;
		}
		--t;
		Vector3 pos = transform.position;
		pos += v;
		// Wrapping moves the flake by 2h = 20, so a flake that falls below the band reappears near
		// its top.
		if (pos.y < cam.position.y - h)
        {
            pos.y += 2 * h;
        } else if (pos.y > cam.position.y + h)
        {
            pos.y -= 2 * h;
        }
        transform.position = pos;
        transform.rotation *= q;
	}
}
