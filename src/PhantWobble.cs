/*
 * Rocks the object about a fixed −90, 180 orientation on two sines of demoTick.
 */
using UnityEngine;

public class PhantWobble : MonoBehaviour {

    public int offset;
    public float scale = 1;
    
    void FixedUpdate () {
        int d = offset + Level.demoTick;
        transform.localRotation = Quaternion.Euler(-90.0f + scale * 10 * Mathf.Sin(d / 87.0f),180,scale * 4 * Mathf.Sin(d / 61.0f));
    }
}
