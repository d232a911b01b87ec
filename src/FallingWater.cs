/*
 * Animates one water drop spawned by WaterPipe. Each physics step moves the drop by d and faces it
 * toward the main camera with a fixed random roll. It then grows the drop, damps d and pulls it
 * downward, and lowers the tint alpha until the drop destroys itself.
 */
using UnityEngine;

internal class FallingWater : MonoBehaviour
{
    public Vector3 d;

    private Material m;

    private float r;

    private float s;

    private float fade = 0.5f;

    private void Start()
    {
        m = base.gameObject.GetComponent<MeshRenderer>().material;
        r = Random.Range(0, 360);
        s = Random.Range(0.1f, 0.2f);
        base.transform.localScale = new Vector3(s, s, s);
    }

    private void FixedUpdate()
    {
        base.transform.position += d;
        base.transform.rotation = Quaternion.identity;
        base.transform.LookAt(Camera.main.transform.position);
        base.transform.rotation *= Quaternion.Euler(0f, 0f, r);
        base.transform.localScale = new Vector3(s, s, s);
        s += 0.025f;
        d = d * 0.98f;
        d.y -= 0.002f;
        m.SetColor("_TintColor", new Color(0.72156864f, 0.8627451f, 1f, fade));
        // Alpha starts at 0.5 and drops 0.004 per step, so a drop lasts about 125 fixed steps.
        fade -= 0.004f;
        if (fade <= 0f)
        {
            Object.Destroy(base.gameObject);
        }
    }
}
