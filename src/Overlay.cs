/*
 * Builds and animates the heads-up display as objects parented to the main camera on layer 8:
 * hearts for lives at the top left, a star total at the top right, challenge icons at the bottom
 * right, and floating score numbers. Overlay computes the corner anchors once in its constructor
 * from the screen's aspect ratio. Small MonoBehaviours attached to the spawned objects animate
 * them on each physics step: PopIn grows an object to a target scale, PopOutAndDie swells it and
 * then destroys it, and ExplodeAndFall scatters shards. SetChallenge fills the challenge fields,
 * and FallThroughHole or CountChallengeObjective counts them down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swells an object and then shrinks and destroys it. The random start of t puts pieces spawned
/// together out of step.
/// </summary>
class PopOutAndDie : MonoBehaviour {
  float t;
  Vector3 scale;

  public virtual void Start () {
    scale = gameObject.transform.localScale;
    t = UnityEngine.Random.Range (0f, 0.75f);
  }

  public virtual void FixedUpdate () {
    t += 0.12f;
    // Peaks at 1/0.33, about 3, when t = 1. For example, t = 0 gives 1/0.99, about 1.01, and t = 4
    // gives 1/6.27, about 0.16.
    float s = 1f / ((t - 1) * (t - 1) * 0.66f + 0.33f);
    transform.localScale = s * scale;
    // With steps of 0.12 from a start between 0 and 0.75, the object lasts about 28 to 34 fixed
    // steps.
    if (t > 4) Destroy (gameObject);
  }
}

/// <summary>
/// Holds a world point in pos and re-projects it every step, so the popping number stays over that
/// point as the camera moves.
/// </summary>
class PopOutAndDieScreen : PopOutAndDie, Relocatable {
  public Vector3 pos;

  public void Relocate (Vector3 dy) {
    pos += dy;
  }

  public override void Start () {
    base.Start ();
    // Hands this component to a new Relocator through its r field. Relocate is the way pos gets
    // shifted.
    gameObject.AddComponent<Relocator> ().r = this;
  }

  public override void FixedUpdate () {
    // Perspective divide by depth, then scale by 0.3 to land on the overlay plane at z 0.3. This
    // needs p.z > 0, meaning the point is in front of the camera.
    Vector3 p = Camera.main.transform.InverseTransformPoint (pos);

    p.x /= p.z;
    p.y /= p.z;
    p *= 0.3f;
    p.z = 0.3f;

    transform.localPosition = p;

    base.FixedUpdate ();
  }
}

/// <summary>
/// Mirrors PopOutAndDie's curve: t counts down from between 3.25 and 4 past zero, overshooting the
/// target near t = 1. Callers set scale right after AddComponent.
/// </summary>
class PopIn : MonoBehaviour {
  float t;
  public Vector3 scale;

  public void Start () {
    t = 4 - UnityEngine.Random.Range (0f, 0.75f);
  }

  public void FixedUpdate () {
    if (t < 0) return;
    t -= 0.12f;

    float s = 1f / ((t - 1) * (t - 1) * 0.66f + 0.33f);
    // Snaps to exactly scale once t passes zero, because the formula just below zero gives about
    // 0.94 rather than 1.
    if (t < 0) transform.localScale = scale;
    else       transform.localScale = s * scale;
  }
}

/// <summary>
/// Gives a random kick in the camera plane (z zeroed), damps x, applies 0.001 of gravity per step
/// and a fixed random spin. Since speed.y starts within ±0.01, the shard is destroyed after about
/// 90 to 110 steps.
/// </summary>
class ExplodeAndFall : MonoBehaviour {
  Quaternion rot;
  Vector3 speed;

  public void Start () {
    speed = UnityEngine.Random.onUnitSphere * 0.01f;
    speed.z = 0;
    rot = Item.RandomQuaternion (10f);
  }

  public void FixedUpdate () {
    speed.x *= 0.95f;
    speed.z *= 0.95f;
    speed.y  = speed.y - 0.001f;

    transform.localPosition += speed;
    transform.localRotation *= rot;

    if (speed.y < -0.1f) Destroy (gameObject);
  }
}

/// <summary>
/// Spins its object by r on each step, by default 1.5 degrees about z. The setters replace r rather
/// than adding an axis.
/// </summary>
class StarRotate : MonoBehaviour {
  public Quaternion r = Quaternion.Euler (0f, 0f, 1.5f);

  public void setSpeedZ (float s) {
    r = Quaternion.Euler (0f, 0f, s);
  }

  public void setSpeedY (float s) {
    r = Quaternion.Euler (0f, s, 0f);
  }

  public void FixedUpdate () {
    transform.localRotation *= r;
  }
}

public class Overlay {
  List <GameObject> digits = new List <GameObject> ();
  List <GameObject> hearts = new List <GameObject> ();
  List <GameObject> challengeIcons = new List <GameObject> ();
  List <GameObject> challengeFrames = new List <GameObject> ();
  UnityEngine.Object pfHeart, pfStar;
  /// <summary>
  /// Corner anchors on the camera-space plane at z 0.3, with x scaled by the aspect ratio so they
  /// follow the screen width.
  /// </summary>
  Vector3 nw, ne, se;
  /// <summary>
  /// Counts every FallThroughHole call, whether or not it scores.
  /// </summary>
  public int totalHoles = 0;
  public int starCount = 0;

  int challengeScore;
  /// <summary>
  /// Number of objectives left. Zero means no active challenge, which makes CountChallengeObjective
  /// return at once.
  /// </summary>
  int challengeObjectives = 0;
  UnityEngine.Object challengePf;
  bool challengeHoleType;

  /// <summary>
  /// Not a MonoBehaviour, so it must be constructed after Camera.main exists, because everything
  /// here is parented to it.
  /// </summary>
  public Overlay () {
    // Screen coordinates of corners

    float ratio = ((float) UnityEngine.Screen.width) / UnityEngine.Screen.height;

    nw = new Vector3 (-0.165f * ratio,  0.16f, 0.3f);
    ne = new Vector3 ( 0.165f * ratio,  0.16f, 0.3f);
    se = new Vector3 ( 0.165f * ratio, -0.16f, 0.3f);

    // load prefabs

    pfHeart = Resources.Load ("Models/Hero/HeartPrefab");
    pfStar  = Resources.Load ("Models/Hero/StarPrefab");

    // add light

    GameObject lg = new GameObject ("OverlayLight");
    Light l = lg.AddComponent <Light> ();
    l.type = LightType.Directional;
    l.transform.SetParent (Camera.main.transform);
    l.transform.localRotation = Quaternion.Euler (45, 45, 0);
    // Mask 256 is bit 8, so this light affects only layer 8, the layer every overlay object is put
    // on.
    l.cullingMask = 256;

    // add star

    GameObject s = (GameObject) UnityEngine.Object.Instantiate (pfStar);
    // Rotation is taken from the prefab's own rotation before reparenting and then applied as the
    // local rotation.
    Quaternion sr = s.transform.localRotation * Quaternion.Euler (-20, 0, 20);
    s.transform.SetParent (Camera.main.transform);
    s.transform.localPosition = ne;
    s.transform.localScale = new Vector3 (0.025f, 0.025f, 0.025f);
    s.transform.localRotation = sr;
    s.layer = 8;

    StarRotate r = s.AddComponent <StarRotate> ();

    // set score

    AddStars (0);

    // set lives

    AddLives (6);
  }

  public void SceneScore (Vector3 p, int score) {
    // add score text for a hole that just fell through

    GameObject scoree = new GameObject ();
    scoree.transform.SetParent (Camera.main.transform);
    scoree.transform.localRotation = Quaternion.Euler (0f, 180f, 0f);
    scoree.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
    PopOutAndDieScreen pog = scoree.AddComponent <PopOutAndDieScreen> ();
    pog.pos = p;
    scoree.layer = 8;

    // Digits go out ones-first while dp roughly centres them. With 3 digits dp starts at -2,
    // giving x of -0.34, 0 and 0.34. The parent's 180° turn about y puts higher digits on the
    // left. Four or more digits start at -2 too, so they drift off-centre.
    int sc = score;
    int dp = 0;
    if      (score >= 100) dp = -2;
    else if (score >=  10) dp = -1;

    do {
      GameObject sd = Digits.get (sc % 10);
      sd.transform.SetParent (scoree.transform);
      sd.transform.localScale = new Vector3 (1f, 1f, 1f);
      sd.transform.localPosition = new Vector3 (dp * 0.17f, 0f, 0f);
      sd.transform.localRotation = Quaternion.Euler (90, 0, 0);
      sd.layer = 8;

      sc /= 10;
      dp += 2;
    } while (sc > 0);
  }

  /// <summary>
  /// Score climbs 1, 2, 5, 10, 20, 50 and so on as the streak rises. For example, streak 6 becomes
  /// 5; one subtraction of 3 leaves 2 with score 10, and ×5 gives 50. A streak of 0 or less scores
  /// nothing.
  /// </summary>
  public void FallThroughHole (Vector3 pos, int streak) {
    totalHoles++;
    if (challengeHoleType) CountChallengeObjective ();
    if (streak > 0) {
      streak -= 1;
      int score = 1;
      while (streak >= 3) {
        streak -= 3;
        score *= 10;
      }
      if (streak == 1) score *= 2;
      if (streak == 2) score *= 5;
      AddStars (score);
      SceneScore (pos, score);
    }
  }

  /// <summary>
  /// Each unit of offset moves the digit 0.018 to the left of ne. The digit is kept in digits so
  /// AddStars can destroy it on redraw.
  /// </summary>
  void SetStarDigit (float offset, int i) {
    GameObject sd = Digits.get (i);
    sd.transform.SetParent (Camera.main.transform);
    sd.transform.localPosition = ne + new Vector3 (offset * -0.018f, 0f, 0f);
    sd.transform.localScale = new Vector3 (0.035f, 0.035f, 0.035f);
    sd.transform.localRotation = Quaternion.Euler (70, 0, 150);
    sd.layer = 8;
    digits.Add (sd);
  }

  public int lives () {
    // In demo mode lives always reads 1, and AddLives and AddStars change nothing.
    if (State.demo) return 1;
    return hearts.Count;
  }

  /// <summary>
  /// Copies are placed at g's local pose under the camera, so they match g's spot only when g is
  /// itself a direct child of the camera.
  /// </summary>
  public void Explode (GameObject g, UnityEngine.Object pf, float scale, int count) {
    Sound.Play (Sound.Fx.Glass, UnityEngine.Random.Range (0.9f, 1.1f));
    while (count > 0) {
      count--;
      GameObject s = (GameObject) UnityEngine.Object.Instantiate (pf);
      s.transform.SetParent (Camera.main.transform);
      s.transform.localPosition = g.transform.localPosition;
      s.transform.localRotation = g.transform.localRotation;
      s.transform.localScale = new Vector3 (scale, scale, scale);
      s.layer = 8;
      s.AddComponent <ExplodeAndFall> ();
    }
  }

  public void AddLives (int i) {
    if (State.demo) return;
    if (i < 0) {
      // Fires when exactly one heart remains at the start of a loss, whatever the size of the
      // loss.
      if (hearts.Count == 1) Level.current.snapshotDue = 3;
      // Takes hearts from the end of the list, stopping early if none are left. Each removed heart
      // pops out while 10 shards burst from it.
      for (;i < 0 && hearts.Count > 0;i++) {
        GameObject h = hearts [hearts.Count - 1];
        hearts.RemoveAt (hearts.Count - 1);
        h.AddComponent <PopOutAndDie> ();
        Explode (h, pfHeart, 0.0075f, 10);
      }
      return;
    }
    for (; i > 0; i--) {
      GameObject h = (GameObject) UnityEngine.Object.Instantiate (pfHeart);
      h.transform.SetParent (Camera.main.transform);
      int l = hearts.Count;
      // Rows of 16 hearts, 0.02 apart, go down from nw, with odd rows shifted half a step. For
      // example, l = 16 sits at (0.01, -0.02) and l = 17 at (0.03, -0.02).
      Vector3 d = new Vector3 (0.02f * (l % 16) + ((l / 16) & 1) * 0.01f, -0.02f * (l / 16), 0f);
      h.transform.localPosition = nw + d;
      h.transform.localRotation = Quaternion.identity;
      h.transform.localScale = new Vector3 (0.001f, 0.001f, 0.001f);
      PopIn p = h.AddComponent <PopIn> ();
      p.scale = new Vector3 (0.01f, 0.01f, 0.01f);
      h.layer = 8;
      hearts.Add (h);
    }
  }

  /// <summary>
  /// Redraws the whole total from scratch: ones digit at offset 1.35 and each higher digit one unit
  /// further left. For example, 205 puts 5 at 1.35, 0 at 2.35 and 2 at 3.35.
  /// </summary>
  public void AddStars (int i) {
    if (State.demo) return;
    starCount += i;
    i = starCount;
    foreach (GameObject o in digits) UnityEngine.Object.Destroy (o);
    digits.Clear ();

    float offset = 1.35f;
    SetStarDigit (offset, i % 10);

    while (i >= 10) {
      i /= 10;
      offset += 1;
      SetStarDigit (offset, i % 10);
    }
  }

  public void CountChallengeObjective () {
    if (challengeObjectives == 0) return;
    // SetChallenge adds runner icons last, so objectives take them from the end, leftmost runner
    // first.
    GameObject k = challengeIcons [challengeIcons.Count - 1];
    challengeIcons.RemoveAt (challengeIcons.Count - 1);

    Transform p = k.transform.parent;
    // Moving k to the camera detaches it from its frame, so Explode reads a camera-local pose and
    // the parent's first child can be shown at full size.
    k.transform.parent = Camera.main.transform;
    p.GetChild (0).localScale = new Vector3 (1f, 1f, 1f);

    k.AddComponent <PopOutAndDie> ();
    Explode (k, challengePf, 0.02f, 10);

    challengeObjectives--;

    Item.LaunchSparkles (Level.hero.transform.position);

    // Pitch rises as objectives run out. For example, 3 left gives 0.82, and the last one plays at
    // 1.
    float pitch = 1f - challengeObjectives * 0.06f;
    Sound.Play (Sound.Fx.Achieve, pitch, pitch);

    if (challengeObjectives == 0) {
      Sound.Play (Sound.Fx.Success);
      AddStars (challengeScore);
      SceneScore (Level.hero.transform.position, challengeScore);
      PowerupGiftbox.ongoingChallenge.Kill ();
    }
  }

  /// <summary>
  /// Pops out every challenge object, including the star and reward digits. The zeroed count turns
  /// later objective calls into no-ops.
  /// </summary>
  public void ClearChallenge () {
    foreach (GameObject k in challengeIcons) k.AddComponent <PopOutAndDie> ();
    foreach (GameObject k in challengeFrames) k.AddComponent <PopOutAndDie> ();
    challengeIcons.Clear ();
    challengeFrames.Clear ();
    challengeObjectives = 0;
  }

  /// <summary>
  /// Lays out right to left from se: a star, the reward digits ones-first 0.018 apart, then holes
  /// frames spaced by width, each with a zero-scaled tick and a spinning icon. Each icon faces a
  /// different way through holes × 45°.
  /// </summary>
  public void SetChallenge (int score, int holes, UnityEngine.Object pf, UnityEngine.Object pfFrame, UnityEngine.Object pfTick, float width, bool holeChallenge) {
    challengeScore = score;
    challengeObjectives = holes;
    challengeHoleType = holeChallenge;
    challengePf = pf;

    Vector3 cp = se;

    // Add star icon

    GameObject s = (GameObject) UnityEngine.Object.Instantiate (pfStar);
    challengeIcons.Add (s);
    Quaternion sr = s.transform.localRotation * Quaternion.Euler (20, 0, 20);
    s.transform.SetParent (Camera.main.transform);
    s.transform.localPosition = cp;
    s.transform.localScale = new Vector3 (0.0025f, 0.0025f, 0.0025f);
    s.transform.localRotation = sr;
    s.layer = 8;

    StarRotate r = s.AddComponent <StarRotate> ();
    PopIn p = s.AddComponent <PopIn> ();
    p.scale = new Vector3 (0.025f, 0.025f, 0.025f);

    cp.x -= 0.02f;

    // Add number: digit by digit

    do {
      GameObject sd = Digits.get (score % 10);
      sd.transform.SetParent (Camera.main.transform);
      sd.transform.localPosition = cp;
      cp.x -= 0.018f;
      sd.transform.localScale = new Vector3 (0.0035f, 0.0035f, 0.0035f);
      sd.transform.localRotation = Quaternion.Euler (110f, 0, 150);
      sd.layer = 8;
      PopIn pp = sd.AddComponent <PopIn> ();
      pp.scale = new Vector3 (0.035f, 0.035f, 0.035f);
      challengeIcons.Add (sd);

      score /= 10;
    } while (score > 0);

    // Add icons

    while (holes > 0) {
      GameObject f = (GameObject) UnityEngine.Object.Instantiate (pfFrame);
      f.transform.SetParent (Camera.main.transform);
      f.transform.localPosition = cp;
      cp.x -= width;
      f.transform.localRotation = Quaternion.Euler (-80, 0, 10);
      f.transform.localScale = new Vector3 (0.002f, 0.002f, 0.002f);
      PopIn pp = f.AddComponent <PopIn> ();
      pp.scale = new Vector3 (0.02f, 0.02f, 0.02f);
      f.layer = 8;

      challengeFrames.Add (f);

      GameObject t = (GameObject) UnityEngine.Object.Instantiate (pfTick);
      t.transform.SetParent (f.transform);
      t.transform.localPosition = Vector3.zero;
      t.transform.localScale = Vector3.zero;
      t.transform.localRotation = Quaternion.Euler (0, 0, 0);
      t.layer = 8;

      GameObject h = (GameObject) UnityEngine.Object.Instantiate (pf);
      h.transform.SetParent (f.transform);
      h.transform.localPosition = new Vector3 (0, 0.3f, -0.3f);
      h.transform.localScale = new Vector3 (1f, 1f, 1f);
      h.transform.localRotation = Quaternion.Euler (90, 0, 0) * Quaternion.Euler (0, holes * 45, 0);
      h.AddComponent <ChaserRotate> ().speed = UnityEngine.Random.Range (1.4f, 1.6f);
      h.layer = 8;
      challengeIcons.Add (h);

      holes--;
    }
  }
}

/// <summary>
/// Needs an Animation component with a "Run" clip. It plays the clip at a random speed and spins
/// the object by speed degrees about y on each step.
/// </summary>
class ChaserRotate : MonoBehaviour {
  public float speed = 1.5f;

  public void Start () {
    Animation a = GetComponent <Animation> ();
    a.Play ("Run");
    a ["Run"].speed = UnityEngine.Random.Range (1.5f, 2f);
  }

  public void FixedUpdate () {
    transform.localRotation *= Quaternion.Euler (0, speed, 0);
  }
}

class ScaleUpCanvas : MonoBehaviour {
  public float s;

  public void FixedUpdate () {
    // From 0, s goes 0.011, 0.023, 0.036 and so on, reaching the 0.87 clamp after about 23 steps.
    // Scale is stretched 2.5 : 1.8 : 1.
    if (s < 0.87f) {
      s += 0.01f;
      s *= 1.1f;
      if (s > 0.87f) s = 0.87f;
      transform.localPosition = new Vector3 (0f, 1.8f, 0f);
      transform.localScale = new Vector3 (s * 2.5f, s * 1.8f, s * 1f);
    }
  }
}

class DemoCamZoom : MonoBehaviour {
  public void FixedUpdate () {
    // Moves 0.2 along local forward on every fixed step, with no limit.
    gameObject.transform.localPosition += Vector3.forward * 0.2f;
  }
}

class DenyPopOut : MonoBehaviour {
  /// <summary>
  /// t runs from π down to 0 in about 30 steps of 6°, so the scale grows from 0.3 to 0.8 at the
  /// midpoint and back before the object is destroyed.
  /// </summary>
  float t = Mathf.PI;

  public void FixedUpdate () {
    t -= 0.10471976f; // 6deg
    if (t < 0) Destroy (gameObject);
    else {
      float s = 0.3f + 0.5f * Mathf.Sin (t);
      gameObject.transform.localScale = new Vector3 (s, s, s);
    }
  }
}

/// <summary>
/// Grows itself and a sibling safeHolder, which shows a boss model, a coin and State.coins, from 0
/// to 0.35 over 15 steps. After die, it shrinks both back over the remaining t steps and destroys
/// them.
/// </summary>
class ConfirmDialog : MonoBehaviour {
  int t;
  bool d;
  GameObject safeHolder;

  /// <summary>
  /// Rebuilds the holder so the coin count is re-read, copying the old scale to avoid a jump before
  /// the shrink begins.
  /// </summary>
  public void die () {
    Vector3 s = safeHolder.transform.localScale;
    Destroy (safeHolder);
    addSafe ();
    safeHolder.transform.localScale = s;
    d = true;
  }

  void addSafe () {
    safeHolder = new GameObject ();
    // As a sibling rather than a child, the holder must be scaled separately, which FixedUpdate
    // does.
    safeHolder.transform.parent = transform.parent;
    safeHolder.transform.localPosition = new Vector3 (1.225f, 1.005f, -1.226f);
    safeHolder.transform.localScale = Vector3.zero;
    safeHolder.layer = Menu.MenuLayerNonReflected;

    GameObject v = (GameObject) UnityEngine.Object.Instantiate (Resources.Load ("Models/Highrise/HighriseBossPrefab"));
    v.layer = Menu.MenuLayerNonReflected;
    v.transform.parent = safeHolder.transform;
    v.transform.localPosition = Vector3.zero;
    v.transform.localRotation = Quaternion.Euler (-110, -130, -3);
    v.transform.localScale = new Vector3 (1.25f, 1.25f, 1.25f);

    GameObject c = (GameObject) UnityEngine.Object.Instantiate (Resources.Load ("Models/Hero/CoinPrefab"));
    c.layer = Menu.MenuLayerNonReflected;
    c.transform.parent = safeHolder.transform;
    Vector3 cp = new Vector3 (0.31f, 0.169f, -0.773f);
    c.transform.localPosition = cp;
    c.transform.localRotation = Quaternion.Euler (-70.3f, 30f, 0f);
    c.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);

    // Digits start ones-first at x -0.19, 0.3 apart. For example, 42 puts 2 at -0.19 and 4 at
    // -0.49.
    cp.x -= 0.5f;

    int i = State.coins;
    do {
      GameObject sd = Digits.get (i % 10);
      sd.layer = Menu.MenuLayerNonReflected;
      sd.transform.parent = safeHolder.transform;
      sd.transform.localPosition = cp;
      sd.transform.localRotation = Quaternion.Euler (110, -338, 173);
      sd.transform.localScale = new Vector3 (0.75f, 0.75f, 0.75f);
      i /= 10;
      cp.x -= 0.3f;
    } while (i > 0);
  }

  public void Start () {
    addSafe ();
  }

  public void FixedUpdate () {
    if (d) {
      t--;
      float s = 0.35f * t / 15f;
      transform.localScale = new Vector3 (s, s, s);
      safeHolder.transform.localScale = new Vector3 (s, s, s);
      if (t <= 0) {
        // Remove self
        Destroy (safeHolder);
        Destroy (gameObject);
      }
    } else if (t < 15) {
      t++;
      float s = 0.35f * t / 15f;
      transform.localScale = new Vector3 (s, s, s);
      safeHolder.transform.localScale = new Vector3 (s, s, s);
    }
  }
}
