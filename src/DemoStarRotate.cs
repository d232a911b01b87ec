/*
 * Sets the rotation to the starting Euler angles plus demoTick times the per-axis rates in s.
 */
using UnityEngine;

public class DemoStarRotate : MonoBehaviour {

    public Vector3 q;
    public Vector3 s;
    
    void Start () {
        q = transform.localRotation.eulerAngles;
    }

    void FixedUpdate () {
        transform.localRotation = Quaternion.Euler(q + new Vector3(Level.demoTick * s.x,Level.demoTick * s.y,Level.demoTick * s.z));
    }
}
