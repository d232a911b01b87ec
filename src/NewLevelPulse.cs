/*
 * Pulses the uniform scale between 0.23 and 0.27 on a slow sine.
 */
using UnityEngine;

class NewLevelPulse : MonoBehaviour {

    float f;

    void FixedUpdate () {
        f += 0.05f;
        float s = 0.25f + 0.02f * Mathf.Sin(f);
        transform.localScale = new Vector3(s,s,s);
    }
}
