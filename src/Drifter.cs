/*
 * Gives an object a tiny random velocity and spin at start, then applies both every physics step.
 */
using UnityEngine;

public class Drifter : MonoBehaviour {
	private Vector3 v;
	private Quaternion r;

	private void Start()
	{
		v = UnityEngine.Random.insideUnitSphere * 0.001f;
		r = Item.RandomQuaternion(0.2f);
	}

	private void FixedUpdate()
	{
		transform.position += v;
		transform.rotation *= r;
	}
}
