/*
 * Billboard sprite that keeps a fixed anchor point. Each physics step it sits 0.3 units from the
 * anchor toward the camera, faces the camera, spins about its view axis and pulses in size.
 */
using UnityEngine;

public class Flare : MonoBehaviour, Relocatable {
    Vector3 c;
    float t;
    bool isSet;

    public void Relocate(Vector3 dy) {
        c += dy;
    }

    public void Start() {
        gameObject.AddComponent<Relocator>().r = this;
    }

    void FixedUpdate () {
        // The anchor is captured on the first physics step, after spawn placement. Relocate then
        // shifts it.
        if (!isSet) {
            isSet = true;
            c = transform.position;
        }
        Vector3 dv = (c - Camera.main.transform.position).normalized;
        transform.position = c + dv * 0.3f;
        transform.rotation = Quaternion.identity;
        transform.LookAt(Camera.main.transform.position);
        t += 0.81f;
        // Scale oscillates between 1.5 and 2.0.
        float s = 1.75f + 0.25f * Mathf.Sin(t * 0.073f);
        transform.localScale = new Vector3(s, s, s);
        // Roll is applied after LookAt, because LookAt would overwrite it.
        transform.rotation *= Quaternion.Euler(0, 0, t);
    }
}
