/*
 * Celebration scene: Start paints the background red, writes the current level's name into the
 * LevelName object, makes each Flare object spin and builds score plus holes from 3D digits. Each
 * fixed step then swings the camera along an arc and launches Rocket2 fireworks at random gaps. On
 * step 250 it calls Proceed.
 */
using UnityEngine;

public class Achievement : Scene {
    private const int total = 250;

    private int t;
    private int timeToRocket = 2;

    public Achievement() : base("Menu") {
    }

    public override void Start() {
        base.Start();
        Camera.main.backgroundColor = Color.red;
        GameObject[] objects = FindObjectsOfType<GameObject>();
        foreach (GameObject go in objects) {
            if (go.name == "LevelName") go.GetComponent<TextMesh>().text = State.getLevelInfo(State.level).name;
            else if (go.name == "Flare") go.AddComponent<FlareRotate>();
        }
        SetCount(State.score + State.holes);

        Music.Play(Music.Tune.Highscore);
        Sound.Set(Sound.Fx.Rocket1, "rocket1", 0.6f, false, 1f);
        Sound.Set(Sound.Fx.Rocket2, "rocket2", 0.5f, false, 1f);
    }

    /// <summary>
    /// Places one digit at offset and moves offset 0.24 toward negative x, so repeated calls lay a
    /// number out from its ones digit toward its higher digits.
    /// </summary>
    private void SetDigit(ref Vector3 offset, int i) {
        GameObject digit = Digits.get(i);
        digit.transform.position = offset;
        digit.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 180));
        digit.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        offset += new Vector3(-0.24f, 0, 0);
    }

    /// <summary>
    /// The first loop shifts the start right by 0.12 per extra digit, which centres the number on x
    /// = 0. For example, 345 puts 5 at x 0.24, 4 at 0 and 3 at -0.24. Zero still yields one digit.
    /// </summary>
    private void SetCount(int i) {
        Vector3 pos = new Vector3(0, -0.25f, -0.35f);
        int j = i;
        while (j >= 10) {
            j /= 10;
            pos.x += 0.12f;
        }
        SetDigit(ref pos, i % 10);
        while (i >= 10) {
            i /= 10;
            SetDigit(ref pos, i % 10);
        }
    }

    private void FixedUpdate() {
        t++;
        float f = t / (float) total;

        Camera.main.transform.position = new Vector3(-Mathf.Sin(f-0.5f)*3, f-1, -Mathf.Cos(f-0.5f)*4);
        Camera.main.transform.LookAt(new Vector3(0, 0.5f+f*0.25f, -0.5f));

        // The first rocket fires on the second step. After that, a draw of 0 to 49 sets the wait,
        // and draws of 0 or 1 both fire on the very next step.
        if ((timeToRocket -= 1) <= 0) {
            timeToRocket = Random.Range(0, 50);
            new GameObject().AddComponent<Rocket2>();
        }

        if (t == total) Proceed(null);
    }
}

public class FlareRotate : MonoBehaviour {
    private void FixedUpdate() {
        transform.rotation *= Quaternion.Euler(0, 0, -0.2f);
    }
}

public class Rocket2 : MonoBehaviour {
    private Object sparkle;
    private Vector3 v, a;
    private int t;

    public void Start() {
        sparkle = Resources.Load("Textures/Effects/FirePrefab");
        t = Random.Range(20, 50);
        transform.position = new Vector3(Random.Range(-20, 20), -10, Random.Range(10, 30));
        a = new Vector3(0, 0.05f, 0) + 0.04f*Random.insideUnitSphere;
        Sound.Play(Sound.Fx.Rocket1, Random.Range(0.9f, 1.1f), 1f);
    }

    /// <summary>
    /// Quadratic drag toward zero: 0.03 times v squared is taken off the magnitude, so 0.5 becomes
    /// 0.4925 and -0.5 becomes -0.4925.
    /// </summary>
    private float damp(float v) {
        float f = v * v;
        if (v > 0) return v - f * 0.03f;
        return v + f * 0.03f;
    }

    public void FixedUpdate() {
        if ((t -= 1) <= 0) {
            // x is 1 to 7, a non-zero three-bit mask, so at least one of the red, blue and white
            // bursts always fires; 5 gives red and white. Each burst has its own 25 to 49 sparkles
            // and its own size, and carries the rocket's velocity.
            int x = Random.Range(1, 8);
            if ((x & (1<<0)) != 0) {
                float size = Random.Range(0.75f, 1.25f);
                for (int i=Random.Range(25, 50); i>0; i--) ((GameObject) Instantiate(sparkle)).AddComponent<Sparkle>().Init(transform.position, v, size, new Color(1, 0.5f, 0.5f));
            }
            if ((x & (1<<1)) != 0) {
                float size = Random.Range(0.75f, 1.25f);
                for (int i=Random.Range(25, 50); i>0; i--) ((GameObject) Instantiate(sparkle)).AddComponent<Sparkle>().Init(transform.position, v, size, new Color(0.5f, 0.5f, 1));
            }
            if ((x & (1<<2)) != 0) {
                float size = Random.Range(0.75f, 1.25f);
                for (int i=Random.Range(25,50); i>0; i--) ((GameObject) Instantiate(sparkle)).AddComponent<Sparkle>().Init(transform.position, v, size, Color.white);
            }
            Sound.Play(Sound.Fx.Rocket2, Random.Range(0.9f, 1.1f), 1f);
            Destroy(gameObject);
        } else {
            v += a;
            transform.position += v;
            v = new Vector3(damp(v.x), damp(v.y), damp(v.z));
            ((GameObject) Instantiate(sparkle)).AddComponent<Sparkle>().Init(transform.position, v-2*a, 0.03f, Color.yellow);
            ((GameObject) Instantiate(sparkle)).AddComponent<Sparkle>().Init(transform.position, v-2*a, 0.03f, Color.yellow);
        }
    }
}
