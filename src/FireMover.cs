/*
 * A flame particle that drifts at a small random constant velocity and always faces the main
 * camera. It spins at a random rate and shrinks from a random size until it is destroyed.
 */
using System;
using UnityEngine;

public class FireMover : MonoBehaviour
{
	private Vector3 v;

	private float r;

	private float o;

	private float s;

	public FireMover()
	{
	}

	private void Start()
	{
		this.v = UnityEngine.Random.insideUnitSphere * 0.004f;
		this.r = UnityEngine.Random.Range(0f, 360f);
		this.o = UnityEngine.Random.Range(-2f, 2f);
		this.s = UnityEngine.Random.Range(1f, 3f);
	}

	private void FixedUpdate()
	{
		base.transform.position = base.transform.position + this.v;
		this.r += this.o;
		// The rotation is reset before LookAt, so the spin angle r is applied fresh on top of the
		// camera-facing orientation each tick.
		base.transform.rotation = Quaternion.identity;
		base.transform.LookAt(Camera.main.transform.position);
		base.transform.rotation = base.transform.rotation * Quaternion.Euler(0f, 0f, this.r);
		base.transform.localScale = new Vector3(this.s, this.s, this.s);
		// A flame that starts at size 3 lasts 120 ticks.
		this.s -= 0.025f;
		if (this.s <= 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
