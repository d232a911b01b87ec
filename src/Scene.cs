/*
 * Serves as a base scene with a lifecycle: fade in, run, fade out, load next. It counts scene age
 * and reduces touches to one tracked finger with normalized position, drag and pulse flags. Update
 * advances the mode and touch state, then calls SceneUpdate. OnGUI calls SceneGUI, then steps and
 * draws a black overlay whose alpha is shared by every scene. Proceed starts the fade-out, after
 * which Update loads next.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene : MonoBehaviour {
    /// <summary>
    /// Pre waits for alpha 0, Post waits for alpha 1, and Limbo follows the load request.
    /// </summary>
    protected enum Mode {
        Pre,
        Running,
        Post,   
        Limbo
    }

    protected Mode mode = Mode.Pre;
    protected string next;

    public double sceneAge = 0;

    bool pauseSceneAge;

    /// <summary>
    /// The first Update after creation ignores touches.
    /// </summary>
    bool skipInput = true;
    protected int touchFinger = -1;

    protected float touchFirstX;
    protected float touchFirstY;
    protected float touchX;
    protected float touchY;
    protected bool touchDragging;
    protected bool touchBegan;
    protected bool touchEnded;
    protected bool touchActive;
    protected float touchTime;

    protected Scene (string _next) {
        next = _next;
    }

    /// <summary>
    /// Being static, the fade state outlives a scene load, so a new scene starts from the previous
    /// fade-out's black.
    /// </summary>
    static float dAlpha = 0;
    protected static float alpha = 1;
	static Texture2D tex = null;

    protected void PauseSceneAgeProgress (bool pause) {
        pauseSceneAge = pause;
    }

    public virtual void Start () {
        Commercial.Init();
        Store.GetInstance();
        Application.targetFrameRate = 50;
        Time.fixedDeltaTime = 0.02f;
        sceneAge = 0;
        Camera.main.clearFlags = CameraClearFlags.SolidColor;
        Camera.main.backgroundColor = Color.black;
        // demoFade counts demo scenes that still fade. Other demo scenes start Running with no
        // fade-in, and Fade(−1) clears the black in one second.
        if (State.demoFade > 0) {
            State.demoFade--;
            Fade(-1);
        } else if (State.demo) {
            mode = Mode.Running;
        } else
            Fade(-1);
        State.LoadPersistedData();
        Sound.StopLoops();
    }

    public virtual void Update () {
        if (!pauseSceneAge)
            sceneAge += Time.deltaTime;

        if (mode == Mode.Pre) {
            if (alpha == 0) {
                mode = Mode.Running;
            }
        } else  if (mode == Scene.Mode.Post) {
            if (alpha == 1) {
                SceneManager.LoadScene(next);
                mode = Mode.Limbo;
            }
        }

        // These are one-frame pulses, cleared on every Update.
        touchEnded = false;
        touchBegan = false;
        if (skipInput) {
            skipInput = false;
        } else {
            foreach (Touch t in Input.touches) {
                // Any new touch takes over tracking, even if another finger is still down.
                if (t.phase == TouchPhase.Began) {
                    touchFinger = t.fingerId;
                    touchFirstX = touchX = t.position.x / Screen.width;
                    touchFirstY = touchY = t.position.y / Screen.height;
                    touchDragging = false;
                    touchBegan = true;
                    touchActive = true;
                    touchTime = 0;
                } else if (t.fingerId == touchFinger && touchActive) {
                    touchBegan = false;
                    touchTime += Time.deltaTime;
                    touchX = t.position.x / Screen.width;
                    touchY = t.position.y / Screen.height;
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
                        touchActive = false;
                        touchEnded = true;
                        touchFinger = -1;
                    } else {
                        // A drag needs a summed x and y move over 0.02 of the screen, e.g. 0.015
                        // across plus 0.01 up, and stays set until the next touch.
                        if (!touchDragging)
                            if (Mathf.Abs(touchX - touchFirstX) + Mathf.Abs(touchY - touchFirstY) > 0.02f)
                                touchDragging = true;
                    }
                }
            }
        }
        SceneUpdate();
    }

    protected void Proceed (string scene = null) {
        // Calls after fade-out has begun are ignored, so the fade is not restarted.
        if (mode != Mode.Pre && mode != Mode.Running)
            return;
        if (scene != null)
            next = scene;
        if (State.demoFade > 0) {
            State.demoFade--;
            Fade(1);
            mode = Mode.Post;
        } else if (State.demo) {
            SceneManager.LoadScene(next);
            mode = Mode.Limbo;
        } else {
            Fade();
            mode = Scene.Mode.Post;
        }
    }

    /// <summary>
    /// duration is seconds for a full fade: positive darkens, negative clears, 0 stops. Fade(2)
    /// changes alpha by 0.5 per second.
    /// </summary>
    public static void Fade (float duration = 1) {
        dAlpha = (duration == 0) ? 0 : 1 / duration;
    }

    public virtual void OnGUI () {
        SceneGUI();
        if (dAlpha != 0) {
			float a = alpha + dAlpha * Time.deltaTime;
			alpha = Mathf.Clamp01(a);
			// Clamping means an end was reached, so the fade stops and Update sees exactly 0 or 1.
			if (a != alpha)
				dAlpha = 0;
        }
		if (alpha > 0) {			   
			// One 1×1 texture is reused, and the overlay is drawn after SceneGUI, covering it.
			if (tex == null)
				tex = new Texture2D(1,1);
			tex.SetPixel(0,0,new Color(0,0,0,alpha));
			tex.Apply();
			GUI.skin.box.normal.background = tex;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),GUIContent.none);
		}
    }

    public virtual void SceneGUI () {}
    public virtual void SceneUpdate () {}

}
