/*
 * Drives one thrown chunk. Init puts it at a random sideways offset from the launching transform,
 * with a random spin and size, and aims its velocity at a target point. FixedUpdate then moves it
 * under a downward pull with horizontal damping and destroys it when its lifetime ends. Chunks
 * near the centre sometimes carry a PuffMover that follows them while they move.
 */
using UnityEngine;

public class Avalanche : MonoBehaviour
{
	private const float v0 = 0.1f;

	private float a = -0.004f;

	private Vector3 v;

	private Quaternion r;

	private int falltime;

	private int lifetime = 150;

	private PuffMover puff;

	public void Init(Transform t, Vector3 target, float speed, Object puffPrefab)
	{
		float offset = Random.Range(-0.8f, 0.8f);
		base.transform.position = t.position + t.transform.TransformDirection(Vector3.right * offset);
		base.transform.rotation = Item.RandomQuaternion();
		r = Item.RandomQuaternion(10f);
		// Dividing by 50 makes the horizontal velocity cover the distance to the target in about
		// 50 fixed steps. The upward component is then replaced by v0.
		v = (target - t.transform.position) / 50f;
		v.y = v0;
		// Chunks with an offset under 0.7 move for 50 steps. Outer ones move for 150 steps, which
		// is the whole lifetime.
		falltime = ((Mathf.Abs(offset) < 0.7f) ? 50 : 150);
		float size = Random.Range(0.5f, 1.5f);
		base.transform.localScale = new Vector3(size, size, size);
		if (Mathf.Abs(offset) < 0.7f && Random.Range(0, 6) == 0)
		{
			GameObject puffObject = (GameObject)Object.Instantiate(puffPrefab);
			puffObject.transform.localScale = Vector3.zero;
			puff = puffObject.AddComponent<PuffMover>();
		}
	}

	public void FixedUpdate()
	{
		if (falltime > 0)
		{
			base.transform.rotation *= r;
			base.transform.position += v;
			falltime--;
			if (puff)
			{
				puff.transform.position = base.transform.position;
			}
		}
		// Velocity keeps changing after falltime ends, but position is no longer updated, so the
		// chunk stays where it is until lifetime runs out.
		v.y += a;
		v.x *= 0.99f;
		v.z *= 0.99f;
		if (--lifetime <= 0)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
