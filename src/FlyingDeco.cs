/*
 * Idle decoration that loops out and back from a fixed spot. It flies along a path keyed by a
 * decreasing angle, then lands and waits. It takes off again after a random delay, or at once when
 * the hero reaches its tileNum, and plays its sound either way.
 */
using UnityEngine;

public class FlyingDeco : MonoBehaviour, Relocatable {
    public Sound.Fx fx;
    private float df;
    /// <summary>
    /// Angle in degrees along the loop, counting down to 0. Zero or below means the decoration is
    /// landed.
    /// </summary>
    private float flying;
    private Vector3 p;
    private Vector3 dx, dz;
    private int waiting = 100;
    private Animation anim;
    public int tileNum;

    public void Relocate(Vector3 dy) {
        p += dy;
    }

    private void stopAnim() {
        anim.Play("Idle");
        anim["Idle"].speed = Random.Range(.75f, 1f);
        anim["Idle"].time = Random.Range(0f,5);
    }

    private void startAnim() {
        anim.Play("Run");
        anim["Run"].speed = Random.Range(1.5f, 2);
        anim["Run"].time = Random.Range(0f,5);
    }

    /// <summary>
    /// The angle is mapped to −180..180. At 0 the offset is zero, so the decoration sits at p. At
    /// ±180 the dz term is 3, so it is 3·dz away at the far end of the loop. The sin term swings it
    /// sideways along dx.
    /// </summary>
    private Vector3 pos(float v) {
        if (v > 180) v -= 360;
        return p + dz * (1f + Mathf.Min(1f, Mathf.Abs(v) / 45) - Mathf.Cos(v * Mathf.Deg2Rad))
            + dx * Mathf.Sin(v * Mathf.Deg2Rad);
    }

    void Start() {
        anim = GetComponent<Animation>();
        gameObject.AddComponent<Relocator>().r = this;
        // It starts mid-loop at a random angle, so several decorations do not move in sync.
        flying = Random.Range(1, 360);
        df = Random.Range(2f, 4f);
        startAnim();
        p = transform.position;
        dz = Random.Range(2f, 3f) * transform.TransformDirection(Vector3.back);
        dx = Random.Range(2f, 3f) * transform.TransformDirection(
            Random.Range(0, 2) == 0 ? Vector3.right : Vector3.left);
    }

    void FixedUpdate() {
        if(flying > 0f) {
            flying -= df;
            if(flying <= 0f) {
                waiting = Random.Range(100, 300);
                stopAnim();
                transform.position = p;
                transform.rotation *= Quaternion.Euler(0, Random.Range(-90, 90), 0f);
            } else {
                Vector3 op = transform.position;
                transform.position = pos(flying);
                // Faces along the step just taken, plus 180°.
                transform.rotation = Quaternion.Euler(0,
                    Mathf.Atan2(transform.position.x - op.x, transform.position.z - op.z) *
                        Mathf.Rad2Deg + 180f, 0f);
            }
        } else {
            --waiting;
            transform.position = p; 
            if(waiting <= 0 || Level.hero.tileNum == tileNum) {
                // Full volume when the hero is on its tile. Otherwise the volume depends on
                // distance from this position.
                if (Level.hero.tileNum == tileNum) Sound.Play(fx, 1f);
                else Sound.PlayDist(fx, transform.position, 1f, 0.5f);
                startAnim();
                flying = 360f;
                df = Random.Range(2f, 4f);
            }
        }
    }
}
