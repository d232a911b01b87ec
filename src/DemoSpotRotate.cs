/*
 * Sways the object sideways around its start and aims it at a point drifting in a loop, both
 * following Level.demoTick.
 */
using UnityEngine;

public class DemoSpotRotate : MonoBehaviour {

    public Vector3 target;
    Vector3 p;

    void Start () {
        p = transform.position;
    }

    void FixedUpdate () {
        float a = Level.demoTick / 50.0f;
        transform.position = p + new Vector3(-Mathf.Cos(a),0,0);
        Vector3 t = target + new Vector3(Mathf.Cos(a) * 1.5f,0,-0.5f + 0.5f * Mathf.Sin(a));
        transform.LookAt(t);
    }
}
