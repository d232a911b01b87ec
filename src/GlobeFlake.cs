/*
 * Moves a flake round a circle of random radius and speed, tumbling it by a fixed random rotation
 * each step. Its depth bobs, and its orbit widens and shifts outward over the first hundred steps.
 */
using UnityEngine;

public class GlobeFlake : MonoBehaviour {

    float s, v, h, r, hv;
    Quaternion q;
    Material m;
    float t;

    void Start () {
        s =  Random.Range(0.6f,1.4f);
        v = Random.Range(0.0f,Mathf.PI * 2);
        float a = Random.Range(-1.0f,1.0f);
        h = Mathf.Sin(a);
        r = Random.Range(1.1f,1.3f) * Mathf.Cos(a);
        q = Item.RandomQuaternion(8f);
        float scale = Random.Range(0.01f,0.1f);
        transform.localScale = new Vector3(scale,scale,scale);
        gameObject.layer = Menu.MenuLayerNonReflected;
        m = gameObject.GetComponent<MeshRenderer>().material;
        hv = Random.Range(0.0f,Mathf.PI*2);
    }

    void FixedUpdate () {
        transform.localRotation *= q;
        v += s * 0.03f;
        hv += 0.05f;
        // t reaches 1 after about 100 steps, growing the radius from half to full.
        if (t < 1)
            t += 0.01f;
        float r1 = r * (0.5f + t * 0.5f);
        transform.localPosition = new Vector3(r1 * Mathf.Cos (v),r1 * Mathf.Sin (v),t * h + 0.9f + t + 0.1f * Mathf.Cos(hv));
        // Flakes below y 0 draw in queue 3003 and those above in 3005, changing their order
        // against anything queued between.
        if (transform.localPosition.y < 0)
            m.renderQueue = 3003;
        else
            m.renderQueue = 3005;
    }
}
