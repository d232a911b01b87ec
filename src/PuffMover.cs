/*
 * A camera-facing puff that spins at a random rate. It grows by 0.04 per step from a random start
 * of 0.1–0.5, fades as it grows and destroys itself at size 6.
 */
using UnityEngine;

public class PuffMover : MonoBehaviour
{
	private float r;

	private float o;

	private float s;

	private Material m;

	private void Start()
	{
		r = Random.Range(0f, 360f);
		o = Random.Range(-2f, 2f);
		s = Random.Range(0.1f, 0.5f);
		m  = base.gameObject.GetComponent<MeshRenderer>().material;
		m.SetColor("_TintColor", Color.white);
	}

	private void FixedUpdate()
	{
		r += o;
		// Alpha falls linearly with size, from about 0.98 at 0.1 to zero at 6.
		m.SetColor("_TintColor",  new Color(1f, 1f, 1f, 1f - s / 6f));
		base.transform.rotation = Quaternion.identity;
		base.transform.LookAt(Camera.main.transform.position);
		base.transform.rotation *= Quaternion.Euler(0f, 0f, r);
		base.transform.localScale = new Vector3(s, s, s);
		s += 0.04f;
		if (s >= 6f)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
