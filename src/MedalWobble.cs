/*
 * Bobs the object above target on a sine of demoTick, with the downward half of each swing halved.
 * setTarget places it at once.
 */
using UnityEngine;

public class MedalWobble : MonoBehaviour {

    public Vector3 target;
    float scale;

    /// <summary>
    /// s scales the height, e.g. a peak of 0.25 at s 1.
    /// </summary>
    public void setTarget(Vector3 t, float s = 1) {
        scale = s;
        target = t;
        float y = Mathf.Sin(Level.demoTick / 25.0f) * s * 0.25f;
        if (y < 0)
            y *= 0.5f;
        transform.localPosition = target + new Vector3(0,y,0);
    }

    void FixedUpdate () {
        float y = Mathf.Sin(Level.demoTick / 25.0f) * scale * 0.25f;
        if (y < 0)
            y *= 0.5f;
        transform.localPosition = target + new Vector3(0,y,0);
    }
}
