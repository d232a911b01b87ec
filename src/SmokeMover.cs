/*
 * A camera-facing smoke puff. The caller sets drift v, colour, vel and sz before Start runs. Start
 * adds jitter and lift scaled by vel and picks a size. Each fixed step moves, slows, grows and
 * spins the puff while alpha fades over 50 steps.
 */
using UnityEngine;

public class SmokeMover : MonoBehaviour
{
	private float r;

	private float o;

	private float s;

	private Material m;

	private int t = 50;

	public Vector3 v = Vector3.zero;

	public Color col = Color.black;

	public float vel = 1f;

	public float sz = 1f;

	private void Start()
	{
		m  = base.gameObject.GetComponent<MeshRenderer>().material;
		m.SetColor("_TintColor", col);
		v += vel * Random.insideUnitSphere * 0.01f;
		v.y += 0.05f * vel;
		r = Random.Range(0f, 360f);
		o = Random.Range(-2f, 2f);
		s = Random.Range(0.2f, 0.4f) * vel * sz;
		base.transform.localScale = new Vector3(s, s, s);
	}

	private void FixedUpdate()
	{
		// t starts at 50, so the puff is drawn for 49 steps with alpha from 49/50 down to 1/50.
		// The material instance made by .material is destroyed along with it.
		if (--t == 0)
		{
			Object.Destroy(m);
			Object.Destroy(base.gameObject);
			return;
		}
		m.SetColor("_TintColor", new Color(col.r, col.g, col.b, t / 50f));
		base.transform.position += v;
		base.transform.rotation = Quaternion.identity;
		base.transform.LookAt(Camera.main.transform.position);
		base.transform.rotation *= Quaternion.Euler(0f, 0f, r);
		base.transform.localScale = new Vector3(s, s, s);
		// Velocity loses 7% and size grows 5% per step, so the drift stops early while the puff
		// keeps swelling.
		v *= 0.93f;
		s *= 1.05f;
		r += o;
	}
}
