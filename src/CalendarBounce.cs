/*
 * Lifts the object off its start position in three shrinking hops after Bounce is called, then
 * rests.
 */
using UnityEngine;

public class CalendarBounce : MonoBehaviour {

    public Vector3 p;
    float t;

    void Start () {
        p = transform.localPosition;
    }

    public void Bounce () {
        // Starting at 3π gives three |sin| arches, and t reaches zero after 50 steps, about one
        // second.
        t = 3 * Mathf.PI;
    }

    void FixedUpdate () {
        if (t <= 0)
            return;
        transform.localPosition = p + new Vector3(0,Mathf.Abs(Mathf.Sin(t)) * t * 0.05f,0);
        t -= Mathf.PI * 0.06f;
    }
}
