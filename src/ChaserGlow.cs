/*
 * A billboard glow that faces the camera, pulses in size and spins about the view axis. place puts
 * it 0.5 units further from the camera than the given point.
 */
using UnityEngine;

public class ChaserGlow : MonoBehaviour
{
	private float t;

	public void place(Vector3 p)
	{
		Vector3 away = (p - Camera.main.transform.position).normalized;
		base.transform.position = p + 0.5f * away;
	}

	private void FixedUpdate()
	{
		base.transform.rotation = Quaternion.identity;
		base.transform.LookAt(Camera.main.transform.position);
		t += 0.81f;
		// The size swings between 2.0 and 3.0 before the 0.75 factor, so the final scale runs from
		// 1.5 to 2.25.
		float size = 2.5f + 0.5f * Mathf.Sin(t * 0.073f);
		size *= 0.75f;
		base.transform.localScale = new Vector3(size, size, size);
		base.transform.rotation *= Quaternion.Euler(0f, 0f, t);
	}
}
