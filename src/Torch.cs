/*
 * Fire effect for torches: Torch counts down a random 1 to 20 physics ticks between puffs and
 * spawns each puff at a random point near itself. Every TorchFire puff drifts upward, faces the
 * main camera, grows and fades over about 50 ticks, then destroys itself and its material.
 */
using UnityEngine;

class TorchFire : MonoBehaviour {
	
	float r;
	public float s = 1;
	float fade = 0.5f;
	Material m;

	void Start() {
		// Reading renderer.material gives this puff its own material copy, which is why that copy
		// is destroyed along with the object.
		m = gameObject.GetComponent<MeshRenderer>().material;
		r = Random.Range(0, 360);
		s *= Random.Range(0.1f, 0.2f);
		transform.localScale = new Vector3(s, s, s);
	}
	void FixedUpdate() {
		transform.position += new Vector3(Random.Range(-0.02f, 0.02f), 0.02f, Random.Range(-0.02f, 0.02f)); 
		transform.rotation = Quaternion.identity;
		transform.LookAt(Camera.main.transform.position);
		transform.rotation *= Quaternion.Euler(0, 0, r);
		transform.localScale = new Vector3(s, s, s);
		s += 0.03f;
		m.SetColor ("_TintColor", new Color(0.7215686f, 0.8627451f, 1.0f, fade));
		fade -= 0.01f;
		if (fade <= 0) {
			Destroy(m);
			Destroy(gameObject);
		}
	}
}


class Torch : MonoBehaviour
{
    int t;
	public float r;
	public Object fire;
	public float s = 1;
	
	void FixedUpdate() {
        if (t <= 0) {
            t = Random.Range(0, 20);
            GameObject go = (GameObject)GameObject.Instantiate(fire);
			go.transform.position = transform.TransformPoint(Vector3.zero + Random.insideUnitSphere * r);
			TorchFire tf = go.AddComponent<TorchFire>();
			tf.s = s;
        }
        else { 
            t--;
        }
	}
	
}
