/*
 * A camera-facing spark. Init places it with a velocity spread by power. Each fixed step it moves
 * under quadratic drag and a constant downward pull, spins, shrinks by 5% and dims until its
 * brightness counter runs out.
 */
using UnityEngine;

public class Sparkle : MonoBehaviour
{
	public Vector3 v;

	private float alpha;

	private float r;

	private float o;

	private Material m;

	private Color col;

	public void Init(Vector3 p, Vector3 vel, float power, Color c)
	{
		m  = base.gameObject.GetComponent<MeshRenderer>().material;
		m.SetColor("_TintColor", c);
		col = c;
		base.transform.position = p;
		v = vel + Random.onUnitSphere * (power * 0.5f);
		// alpha is a brightness multiplier starting at 4.5–5.5, so colours begin oversaturated. It
		// drops by 0.1 per step, which gives about 45–55 steps of life.
		alpha = Random.Range(4.5f, 5.5f);
		r = Random.Range(0f, 360f);
		o = Random.Range(-2f, 2f);
		// Doubles whatever scale the prefab already has instead of setting an absolute size.
		base.transform.localScale *= 2f;
	}

	private float damp(float v)
	{
		float square = v * v;
		if (v > 0f)
		{
			return v - square * 0.03f;
		}
		return v + square * 0.03f;
	}

	public void FixedUpdate()
	{
		alpha -= 0.1f;
		if (alpha <= 0f)
		{
			Object.Destroy(base.gameObject);
			return;
		}
		// Only RGB is scaled; this Color constructor leaves alpha at 1.
		m.SetColor("_TintColor", new Color(col.r * alpha, col.g * alpha, col.b * alpha));
		base.transform.position += v;
		v = new Vector3(damp(v.x), damp(v.y), damp(v.z));
		v.y -= 0.025f;
		r += o;
		base.transform.rotation = Quaternion.identity;
		base.transform.LookAt(Camera.main.transform.position);
		base.transform.rotation *= Quaternion.Euler(0f, 0f, r);
		base.transform.localScale *= 0.95f;
	}
}
