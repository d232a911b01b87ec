/*
 * Moves a bubble along a fixed velocity, which Start gives a small random jitter and upward lift.
 * It keeps the bubble facing the camera and destroys it after 100 fixed steps.
 */
using UnityEngine;

public class BubbleMover2 : MonoBehaviour
{
	private int i;

	public Vector3 v = Vector3.zero;

	private void Start()
	{
		v += Random.insideUnitSphere * 0.004f;
		v.y += 0.015f;
	}

	private void FixedUpdate()
	{
		if (++i > 100)
		{
			Object.Destroy(base.gameObject);
			return;
		}
		base.transform.position += v;
		base.transform.rotation = Quaternion.identity;
		base.transform.LookAt(Camera.main.transform.position);
	}
}
