/*
 * Runs one gameplay level, or, in demo mode, a live preview of a level shown on a canvas inside a
 * menu scene where the player swipes between rooms and picks a level. Start registers sounds and
 * builds the demo's render texture, canvas mesh and side rooms, and subclasses then call
 * SetupFloor to create the hero, boss and drone. FixedUpdate drives both modes each physics tick:
 * it animates the menu camera in demo mode or speeds up play in normal mode, then feeds tiles to
 * the floor, shifts the world every 20 floors, releases the hero after a countdown and runs the
 * drone. When the hero dies, Die offers a paid continue once through AskSuspend, and SceneUpdate
 * routes the player's tap to Continue or Die. Static fields (current, hero, boss, suspended and
 * the two textures) share this state with other classes.
 */
using UnityEngine;
using System;

public class Level : Scene {
    public Floor floor;
    public Overlay overlay;
    /// <summary>
    /// True while the continue offer is on screen; Die reads it so a second call declines the offer
    /// instead of reopening it.
    /// </summary>
    public static bool suspended = false;
    /// <summary>
    /// Coins charged for a continue; Continue raises it by 200 while it is below 800, giving 300,
    /// 500, 700 and then a fixed 900.
    /// </summary>
    private int ContinuePrice = 300;
    private GameObject extender;
    /// <summary>
    /// Decremented once per demo SceneUpdate; while positive, Escape and every click outside an
    /// open unlock dialog are ignored.
    /// </summary>
    private int grace = 7;
    private GameObject demoCam;
    /// <summary>
    /// Static so the next Start can release the texture a previous demo level created.
    /// </summary>
    private static RenderTexture canvasTexture;
    private GameObject menuScene;
    private GameObject arrowLeft;
    private GameObject arrowRight;
    /// <summary>
    /// Counts up to 50 before the menu arrows appear; 0 restarts the delay, and large negative
    /// values keep the arrows hidden until something resets it.
    /// </summary>
    private int arrowTimer;
    /// <summary>
    /// Camera positions measured in room widths: camPos slides toward camTarget (-1, 0 or 1), and
    /// camFakePos is the decaying drag offset added on top.
    /// </summary>
    private float camTarget;
    private float camPos;
    private float camFakePos;
    /// <summary>
    /// Previewed rooms to the left of, at, and to the right of the current level.
    /// </summary>
    private GameObject room0;
    private GameObject room1;
    private GameObject room2;
    /// <summary>
    /// Non-null while the unlock confirmation dialog is open; navigation and level clicks are
    /// blocked until it closes.
    /// </summary>
    private GameObject confirmUnlock;
    public static Hero hero;
    public static Boss boss;
    public Drone drone;
    private int tick = 0;
    /// <summary>
    /// Ticks left before CreateSnapshot runs; while it is nonzero, taps on the continue dialog are
    /// ignored.
    /// </summary>
    public int snapshotDue = 0;
    public static int demoTick;
    /// <summary>
    /// Sweep state for Tripple: while trippling, one tile per tick from nextTripple is processed.
    /// </summary>
    private bool trippling = false;
    private int nextTripple;
    public static RenderTexture snapshotTexture;
    public string heroPrefab = "Models/Hero/HeroPrefab";
    /// <summary>
    /// Start countdown in ticks: at 200 the drone stops focusing the hero, and at 0 the hero
    /// becomes active and the drone focuses it again.
    /// </summary>
    private int initialState = 300;

    /// <summary>
    /// Registers this instance as current and clears suspended, so a new level never starts in the
    /// continue state of the previous one.
    /// </summary>
    public Level() : base("End") {
        current = this;
        Level.suspended = false;
    }
    public static Level current = null;

    public delegate Boss BossCreator();

    /// <summary>
    /// Default chaser prefab; subclasses can override this and configureChaser together to use
    /// another chaser.
    /// </summary>
    public virtual UnityEngine.Object getChaser() {
        return Resources.Load("Models/Chasers/BunnyPrefab");
    }

    public virtual void configureChaser(GameObject g) {
        g.AddComponent<JumpingChaser>();
    }

    /// <summary>
    /// Pauses scene age and shows the continue offer as a child of the main camera, 0.3 units in
    /// front, on layer 8, with the price written in 3D digits.
    /// </summary>
    public void AskSuspend() {
        Level.suspended = true;
        this.PauseSceneAgeProgress(true);
        Sound.Play(Sound.Fx.Ask, 1.0f);

        extender = (GameObject) Instantiate(Resources.Load("Models/Hero/ExtendPrefab"));
        extender.transform.SetParent(Camera.main.transform);
        extender.transform.localPosition = new Vector3(0.0f, 0.0f, 0.3f);
        extender.transform.localScale = new Vector3(3.0f / 1000.0f, 3.0f / 1000.0f, 3.0f / 1000.0f);
        extender.transform.localRotation = Quaternion.Euler(180.0f, 0.0f, 180.0f);
        extender.layer = 8;
        // PopIn's scale is ten times the initial local scale set above.
        extender.AddComponent<PopIn>().scale = new Vector3(1.0e-2f * 3.0f, 1.0e-2f * 3.0f, 1.0e-2f * 3.0f);

        GameObject digits = new GameObject();
        digits.transform.SetParent(extender.transform);
        digits.transform.localPosition = new Vector3(-1.0f, 0.57f, 0.61f);
        digits.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -14.0f);
        digits.transform.localScale = new Vector3(3.8f / 2, 3.8f / 2, 3.8f / 2);
        digits.layer = 8;

        // Digits are placed least significant first, stepping p by 2 (0.36 units) per digit; for
        // 300, the digits 0, 0 and 3 go to x = -0.36, 0 and 0.36. The do-while places at least one
        // digit, so a price of 0 still shows "0".
        int n = ContinuePrice;
        int p = n >= 100 ? -2 : (n >= 10 ? -1 : 0);
        do {
            GameObject digit = Digits.get(n % 10);
            digit.transform.SetParent(digits.transform);
            digit.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            digit.transform.localPosition = new Vector3(p * 0.18f, 0.0f, 0.0f);
            digit.transform.localRotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
            digit.layer = 8;
            n = n / 10;
            p += 2;
        } while (n > 0);
    }

    /// <summary>
    /// Accepts the offer: charges the current price, then raises it for the next death, idles the
    /// hero, grants 3 lives and resumes scene age.
    /// </summary>
    public void Continue() {
        extender.AddComponent<PopOutAndDie>();

        State.SetCoinsAfterGame(State.coins - ContinuePrice);
        if (ContinuePrice < 800) {
            ContinuePrice += 200;
        }

        hero.state = Hero.Anim.Idle;
        overlay.AddLives(3);
        this.PauseSceneAgeProgress(false);

        Sound.Play(Sound.Fx.Confirm, 1.0f);

        Level.suspended = false;
    }

    public void Die() {
        // Offers a continue only when none is pending and the player can pay; a call while
        // suspended means the player declined, and it falls through to end the run.
        if (!Level.suspended && State.coins >= ContinuePrice) {
            AskSuspend();
            return;
        }

        if (extender != null) {
            Sound.Play(Sound.Fx.Cancel, 1.0f);
            extender.AddComponent<PopOutAndDie>();
            extender = null;
        }

        // Scene age is unpaused here because AskSuspend may have paused it.
        this.PauseSceneAgeProgress(false);

        // Records the stars and holes from the overlay before leaving the scene.
        State.achieved(overlay.starCount, overlay.totalHoles);
        Proceed(null);
    }

    public static void ReleaseCanvasTexture() {
        if (Level.canvasTexture == null)
            return;
        Level.canvasTexture.Release();
        Level.canvasTexture = null;
    }

    /// <summary>
    /// Frees any canvas left by an earlier demo level before base setup runs.
    /// </summary>
    public override void Start() {
        ReleaseCanvasTexture();
        base.Start();

        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogStartDistance = 10.0f;

        overlay = new Overlay();

        Camera mainCamera = Camera.main;

        // 511 covers layers 0 to 8, so the camera also draws the layer-8 continue offer; the demo
        // path narrows this to 255, layers 0 to 7.
        mainCamera.cullingMask = 511;

        Sound.Set(Sound.Fx.Cancel,  "cancel",  1.0f);
        Sound.Set(Sound.Fx.Confirm, "powerup", 1.0f);
        Sound.Set(Sound.Fx.Ask,     "ask",     1.0f);

        // Normal play registers the gameplay sounds and game music; the demo path silences them
        // all, so the background level plays quietly behind the menu.
        if (!State.demo) {
            State.setLatest();

            Sound.Set(Sound.Fx.Tick, "tick", 1.0f);
            Sound.Set(Sound.Fx.Powerup, "powerup", 1.0f);

            Sound.Set(Sound.Fx.Star, "star", 1.0f, false, 0.8f);
            Sound.Set(Sound.Fx.Star3, "star3", 1.0f, false, 0.8f);
            Sound.Set(Sound.Fx.StarTripple, "tripple", 0.5f, false, 1.0f);

            Sound.Set(Sound.Fx.Failure, "failure", 1.0f, false, 1.0f);
            Sound.Set(Sound.Fx.Success, "success", 1.0f, false, 1.0f);

            Sound.None(Sound.Fx.HeroIdle);
            Sound.Set(Sound.Fx.HeroRun, "hero_run", 0.4f);
            Sound.Set(Sound.Fx.HeroHole, "hero_hole", 0.3f);
            Sound.Set(Sound.Fx.HeroLand, "hero_land");
            Sound.Set(Sound.Fx.HeroImpact, "hero_impact");
            Sound.Set(Sound.Fx.HeroShield, "shield", 0.4f, true, 1.3f);
            Sound.Set(Sound.Fx.HeroShieldOut, "shield_out");
            Sound.Set(Sound.Fx.HeroShieldWarn, "shield_warn");

            Sound.Set(Sound.Fx.Achieve, "achieve");

            Sound.Set(Sound.Fx.Glass, "glass", 0.7f);

            Sound.Set(Sound.Fx.Seagull, "seagull");
            Sound.Set(Sound.Fx.Pigeon, "pigeon");

            Music.Play(Music.Tune.Game);
        }
        else {
            Sound.Set(Sound.Fx.SwipeLeft,  "swipe_left", 1.0f);
            Sound.Set(Sound.Fx.SwipeRight, "swipe_right", 1.0f);
            Sound.Set(Sound.Fx.Select,     "select", 1.0f);
            Sound.Set(Sound.Fx.Deny,       "failure", 1.0f);

            Sound.None(Sound.Fx.Tick);
            Sound.None(Sound.Fx.Powerup);

            Sound.None(Sound.Fx.Star);
            Sound.None(Sound.Fx.Star3);
            Sound.None(Sound.Fx.StarTripple);

            Sound.None(Sound.Fx.Failure);
            Sound.None(Sound.Fx.Success);

            Sound.None(Sound.Fx.HeroIdle);
            Sound.None(Sound.Fx.HeroRun);
            Sound.None(Sound.Fx.HeroHole);
            Sound.None(Sound.Fx.HeroLand);
            Sound.None(Sound.Fx.HeroImpact);
            Sound.None(Sound.Fx.HeroShield);
            Sound.None(Sound.Fx.HeroShieldOut);
            Sound.None(Sound.Fx.HeroShieldWarn);

            Sound.None(Sound.Fx.Achieve);

            Sound.None(Sound.Fx.Glass);

            Sound.None(Sound.Fx.Laser);
            Sound.None(Sound.Fx.Strobo);
            Sound.None(Sound.Fx.Rocket1);
            Sound.None(Sound.Fx.Rocket2);

            Sound.None(Sound.Fx.Seagull);
            Sound.None(Sound.Fx.Pigeon);

            Sound.None(Sound.Fx.Blocker1);
            Sound.None(Sound.Fx.Blocker2);
            Sound.None(Sound.Fx.Blocker3);
            Sound.None(Sound.Fx.Blocker4);

            Sound.None(Sound.Fx.BossRun);
            Sound.None(Sound.Fx.BossIdle);
            Sound.None(Sound.Fx.BossImpact);
            Sound.None(Sound.Fx.BossHop);

            // In demo mode the main camera renders the level into this 768x512 texture, which is
            // shown on a canvas in the menu scene. The menu camera has depth one higher, so it
            // draws after the main camera.
            Level.canvasTexture = new RenderTexture(768, 512, 16);

            if (!canvasTexture.Create()) {
                Debug.LogError("Failed to create rendertexture");
                return;
            }

            canvasTexture.wrapMode = TextureWrapMode.Clamp;
            Camera.main.targetTexture = canvasTexture;
            Camera.main.cullingMask = 255;
            Camera.main.clearFlags = CameraClearFlags.Skybox;

            menuScene = new GameObject();
            // The menu scene is a root object that CheckRelocate excludes in demo mode, so it
            // stays put while the level shifts.
            menuScene.transform.position = new Vector3(1000.0f, 0.0f, 0.0f);
            menuScene.layer = Menu.MenuLayerNonReflected;
            Menu.setupMenuLight(menuScene);

            demoCam = new GameObject();
            demoCam.transform.parent = menuScene.transform;
            demoCam.transform.localPosition = new Vector3(0.0f, 2.0f, -3.0f);
            demoCam.transform.localRotation = Quaternion.Euler(10.0f, 0.0f, 0.0f);
            demoCam.layer = Menu.MenuLayerNonReflected;

            Camera menuCamera = demoCam.AddComponent<Camera>();
            menuCamera.clearFlags = CameraClearFlags.Color;
            menuCamera.backgroundColor = Color.black;
            menuCamera.depth = Camera.main.depth + 1.0f;
            menuCamera.cullingMask = Menu.MenuLayerReflectedMask;
            demoCam.AddComponent<MenuDemoCamera>().cam = menuCamera;

            // Rooms sit 12 units apart, which matches the 12 * cam camera offset in FixedUpdate;
            // index -5 fills the two outermost slots.
            room1 = Menu.populateRoom(Menu.levelIndex, menuScene, Vector3.zero);
            Menu.spinUpSnowFlakes(menuScene.transform.FindChild("Globe").gameObject);
            Menu.switchLight(room1, true);
            room0 = Menu.populateRoom(Menu.levelIndex - 1, menuScene, new Vector3(-12.0f, 0.0f, 0.0f));
            room2 = Menu.populateRoom(Menu.levelIndex + 1, menuScene, new Vector3(12.0f, 0.0f, 0.0f));
            Menu.populateRoom(-5, menuScene, new Vector3(-24.0f, 0.0f, 0.0f));
            Menu.populateRoom(-5, menuScene, new Vector3(24.0f, 0.0f, 0.0f));

            GameObject canvas = (GameObject) Instantiate(Resources.Load("Models/Menu/CanvasPrefab"));
            canvas.transform.parent = menuScene.transform;
            canvas.transform.localPosition = new Vector3(2.7f, 3.6f, 1.0f);
            canvas.transform.localScale = Vector3.zero;
            canvas.AddComponent<ScaleUpCanvas>();
            canvas.layer = Menu.MenuLayerNonReflected;

            MeshRenderer r = canvas.GetComponent<MeshRenderer>();
            // Only materials whose name starts with CanvasMaterial get the level texture; the
            // other materials of the canvas keep their own.
            foreach (Material material in r.materials) {
                if (material.name.StartsWith("CanvasMaterial")) {
                    material.mainTexture = canvasTexture;
                    material.renderQueue = 3004;
                    material.color = new Color(1.75f, 1.75f, 1.75f, 1.0f);
                }
            }

            // Builds a 4x4 vertex grid (9 quads, 18 triangles) spanning -0.5 to 0.5. The four
            // inner vertices get alpha 0.75 and the border ones 0, so the picture fades toward its
            // edges.
            Vector3[] vertex = new Vector3[16];
            Vector3[] normal = new Vector3[16];
            Vector2[] uv = new Vector2[16];
            Color[] colors = new Color[16];

            int[] triangles = {
                0,1,5, 0,5,4,
                1,2,5, 5,2,6,
                2,3,6, 6,3,7,
                4,5,8, 8,5,9,
                5,6,9, 9,6,10,
                6,7,10, 7,11,10,
                8,9,12, 9,13,12,
                9,10,13, 10,14,13,
                10,11,15, 10,15,14
            };

            for (int i = 0; i < 16; i++) {
                int x = i % 4;
                int y = i / 4;
                float alpha = (x > 0 && x < 3 && y > 0 && y < 3) ? 0.75f : 0.0f;
                vertex[i] = new Vector3((-1.5f + x) / 3, (-1.5f + y) / 3, 0.0f);
                normal[i] = new Vector3(0.0f, 0.0f, -1.0f);
                uv[i] = new Vector2(x / 3.0f, y / 3.0f);
                colors[i] = new Color(1.0f, 1.0f, 1.0f, alpha);
            }

            // Corner vertices and their UVs are pulled toward the centre by 5/6; for example,
            // vertex 0 moves from (-0.5, -0.5) to about (-0.417, -0.417).
            foreach (int i in new int[] { 0, 3, 12, 15 }) {
                vertex[i] *= 5.0f / 6.0f;
                uv[i] = (uv[i] - new Vector2(0.5f, 0.5f)) * (5.0f / 6.0f) + new Vector2(0.5f, 0.5f);
            }

            // Inner UVs are pulled toward the centre by 1.1; for example, vertex 5 goes from 1/3
            // to about 0.348, so the centre samples a slightly zoomed image.
            foreach (int i in new int[] { 5, 6, 9, 10 }) {
                uv[i] = (uv[i] - new Vector2(0.5f, 0.5f)) / 1.1f + new Vector2(0.5f, 0.5f);
            }

            Mesh mesh = new Mesh();
            mesh.vertices = vertex;
            mesh.triangles = triangles;
            mesh.normals = normal;
            mesh.colors = colors;
            mesh.uv = uv;
            mesh.RecalculateBounds();

            canvas.GetComponentInChildren<MeshFilter>().mesh = mesh;

            arrowLeft = Menu.AddArrow(menuCamera, -1.0f);
            arrowRight = Menu.AddArrow(menuCamera, 1.0f);
            arrowTimer = 0;
        }
    }

    /// <summary>
    /// While arrowTimer is below 50, the arrows are held at zero scale. At exactly 50 they are
    /// shown at 0.05 scale, the right one only when levelIndex is below 24. Above 50 the scale is
    /// left alone, and negative values keep the arrows hidden longer.
    /// </summary>
    private void UpdateArrowVisibility() {
        if (arrowTimer < 50) {
            arrowTimer++;
            if (arrowTimer == 50) {
                Vector3 newScale = new Vector3(0.05f, 0.05f, 0.05f);
                if (Menu.levelIndex < 24) {
                    arrowRight.transform.localScale = newScale;
                }
                arrowLeft.transform.localScale = newScale;
            } else {
                arrowLeft.transform.localScale = Vector3.zero;
                arrowRight.transform.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// A null skybox switches to a solid colour. Fog always takes the background colour, so distant
    /// geometry fades into it.
    /// </summary>
    public void SetEnvironment(String skybox, Color c) {
        if (skybox != null) {
            Camera.main.clearFlags = CameraClearFlags.Skybox;
            RenderSettings.skybox = (Material) Resources.Load(skybox, typeof(Material));
        }
        else
            Camera.main.clearFlags = CameraClearFlags.SolidColor;

        Camera.main.backgroundColor = c;
        RenderSettings.fogColor = c;
    }

    /// <summary>
    /// Needs a scene object named "Light". The 255 culling mask keeps this light off layer 8, where
    /// the continue offer lives.
    /// </summary>
    protected void SetLight(float down, float heading, Nullable<Color> color, Nullable<Color> ambient) {
        GameObject lightObject = GameObject.Find("Light");
        lightObject.transform.rotation = Quaternion.Euler(down, heading, 0.0f);
        Light lightComponent = lightObject.GetComponent<Light>();
        lightComponent.cullingMask = 255;
        lightComponent.color = color.HasValue ? color.Value : Color.white;
        RenderSettings.ambientLight = ambient.HasValue ? ambient.Value : Color.black;
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
    }

    /// <summary>
    /// After every further 20 floors of tiles, all root objects move by 20 floor heights along y.
    /// For example, with 10 tiles per floor this triggers once nextTile passes 200, then 400.
    /// Objects with a Relocator are told the offset, and the drone gets its own call.
    /// </summary>
    void CheckRelocate() {
        if (floor.nextTile > (floor.floorsRelocated + 20) * floor.tilesPerFloor) {
            floor.floorsRelocated += 20;
            Vector3 relocate = new Vector3(0.0f, floor.floorHeight * 20.0f, 0.0f);

            if (State.demo) {
                GameObject[] allObjects = UnityEngine.Object.FindObjectsOfType<GameObject>();
                foreach (GameObject g in allObjects) {
                    if (g.transform.parent == null && g != menuScene) {
                        g.transform.position += relocate;
                        Relocator r = g.GetComponent<Relocator>();
                        if (r != null)
                            r.Relocate(relocate);
                    }
                }
            }
            else {
                GameObject[] allObjects = UnityEngine.Object.FindObjectsOfType<GameObject>();
                foreach (GameObject g in allObjects) {
                    if (g.transform.parent == null) {
                        g.transform.position += relocate;
                        Relocator r = g.GetComponent<Relocator>();
                        if (r != null)
                            r.Relocate(relocate);
                    }
                }
            }

            drone.Relocate(relocate);
        }
    }

    /// <summary>
    /// Starts a slide to the left room. camPos takes over the drag offset so the camera continues
    /// from where the drag left it. Clearing the touch flags stops the same drag from triggering
    /// again. There is no left bound here; FixedUpdate leaves for the Menu when sliding off level
    /// 0.
    /// </summary>
    bool GoLeft() {
        if (confirmUnlock) {
            return false;
        }
        camTarget = -1.0f;
        Menu.switchLight(room0, true);
        camPos = camFakePos;
        camFakePos = 0.0f;
        touchActive = false;
        touchEnded = false;
        touchDragging = false;
        Sound.Play(Sound.Fx.SwipeLeft, 1.0f);
        arrowTimer = 0;
        return true;
    }

    bool GoRight() {
        if (confirmUnlock) {
            return false;
        }
        // Refuses to move past the last level.
        if (Menu.levelIndex >= State.numLevels - 1) {
            return false;
        }
        camTarget = 1.0f;
        Menu.switchLight(room2, true);
        camPos = camFakePos;
        camFakePos = 0.0f;
        touchActive = false;
        touchEnded = false;
        touchDragging = false;
        Sound.Play(Sound.Fx.SwipeRight, 1.0f);
        arrowTimer = 0;
        return true;
    }

    /// <summary>
    /// x and y are screen fractions. An open unlock dialog takes every click: the centre box's left
    /// half buys and the right half cancels, and clicks outside the box leave the dialog open.
    /// </summary>
    void HandleClick(float x, float y) {
        int l = Menu.levelSequence[Menu.levelIndex];

        if (confirmUnlock != null) {
            if (x < 0.25f || x > 0.75f)
                return;
            if (y < 0.30f || y > 0.7f)
                return;
            if (x < 0.5f) {
                // After a successful purchase, the level's PriceTag under the Globe is replaced by
                // sparkles.
                if (State.unlockLevel(l)) {
                    Sound.Play(Sound.Fx.Confirm, 1.0f);
                    foreach (Transform t in menuScene.transform) {
                        if (t.name == "Globe") {
                            foreach (Transform u in t.transform) {
                                if (u.name == "PriceTag" + l) {
                                    Bounds b = u.gameObject.GetComponent<MeshRenderer>().bounds;
                                    GameObject sparks = Item.LaunchSparkles(b.center);
                                    sparks.layer = Menu.MenuLayerNonReflected;
                                    sparks.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                                    Destroy(u.gameObject);
                                }
                            }
                        }
                    }
                }
            }
            else {
                Sound.Play(Sound.Fx.Cancel, 1.0f);
            }
            confirmUnlock.GetComponent<ConfirmDialog>().die();
            confirmUnlock = null;
            arrowTimer = 0;
            return;
        }

        if (grace > 0)
            return;
        
        // Arrow taps count only when the arrows are fully shown, in the middle band at the screen
        // edges; a refused move falls through to the centre check.
        if (arrowTimer == 50) {
            if (y > 0.4f && y < 0.6f) {
                if (x < 0.15f) {
                    if (GoLeft())
                        return;
                }
                else if (x > 0.85f) {
                    if (GoRight())
                        return;
                }
            }
        }

        if (x < 0.25f || x > 0.75f)
            return;
        if (y < 0.30f || y > 0.7f)
            return;

        // Levels with days left before release bounce the calendar and show a deny pop-out.
        if (State.daysToRelease(l) > 0) {
            GameObject calendar = menuScene.transform.FindChild("Calendar").gameObject;
            calendar.GetComponent<CalendarBounce>().Bounce();
            GameObject off = (GameObject) Instantiate(Resources.Load("Models/Menu/OffPrefab"));
            off.transform.parent = menuScene.transform;
            off.layer = Menu.MenuLayerNonReflected;
            off.transform.localPosition = new Vector3(0.0f, 2.0f, -0.756f);
            off.transform.localScale = Vector3.zero;
            off.AddComponent<DenyPopOut>();
            Sound.Play(Sound.Fx.Deny, 1.0f);
        }
        else if (!State.unlockedLevel(l)) {
            int price = State.getLevelInfo(l).price;
            // An affordable locked level opens the confirm dialog, and -100000 keeps the arrows
            // hidden until the dialog closes. An unaffordable one goes to the Shop, which is told
            // which level to return to.
            if (price <= State.coins) {
                confirmUnlock = (GameObject) Instantiate(Resources.Load("Models/Menu/ConfirmPrefab"));
                confirmUnlock.transform.parent = menuScene.transform;
                confirmUnlock.layer = Menu.MenuLayerNonReflected;
                confirmUnlock.transform.localPosition = new Vector3(0.0f, 2.0f, -0.756f);
                confirmUnlock.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
                confirmUnlock.transform.localScale = Vector3.zero;
                Digits.add(price, confirmUnlock, new Vector3(-1.532f, 0.844f, 0.648f), Quaternion.Euler(-93.5f, 270.0f, -90.0f), new Vector3(1.5f, 1.5f, 1.5f));
                confirmUnlock.AddComponent<ConfirmDialog>();
                Sound.Play(Sound.Fx.Ask, 1.0f);
                arrowTimer = -100000;
            }
            else {
                State.demoFade = 2;
                Shop.onReturn = l;
                Proceed("Shop");
                arrowTimer = 0;
                Sound.Play(Sound.Fx.Select, 1.0f);
            }
        }
        else {
            // Leaves demo mode and starts the chosen level: School first while school is below 2.
            // Otherwise, when an ad is due, AdPromo is shown when adsShownThisSession modulo 4 is
            // 1 (1, 5, 9...) and Commercial at other counts.
            State.demo = false;
            State.level = Menu.levelSequence[Menu.levelIndex];
            Sound.Play(Sound.Fx.Select, 1.0f);
            demoCam.AddComponent<DemoCamZoom>();
            arrowTimer = -10000;
            if (State.school < 2)
                Proceed("School");
            else if (State.shouldShowAd()) {
                if ((State.adsShownThisSession & 3) == 1)
                    Proceed("AdPromo");
                else
                    Proceed("Commercial");
            }
            else
                Proceed("Level");
        }
    }

    /// <summary>
    /// Called per scene update. In demo mode a tap is handled only once the camera has settled;
    /// touchEnded stays set during a slide, so a tap made mid-slide is handled when the slide ends.
    /// </summary>
    public override void SceneUpdate() {
        if (State.demo) {
            if (grace > 0) { 
                grace--;
            }
            if (Input.GetKeyUp(KeyCode.Escape) && grace == 0) {
                State.demoFade = 2;
                Sound.Play(Sound.Fx.Select, 1.0f);
                Proceed("Menu");
            }
            if (camTarget == camPos && touchEnded) {
                if (!touchDragging)
                    HandleClick(touchX, touchY);
                touchEnded = false;
            }
        }
        else {
            if (touchEnded) {
                touchEnded = false;
                // if suspended and not doing snapshots and clicking inside the suspended menu
                if (!touchDragging && suspended && snapshotDue == 0 && touchY > 0.25f && touchY < 0.5f && touchX > 0.25f && touchX < 0.75f) {
                    if (touchX < 0.5f)
                        Continue();
                    else
                        Die();
                    return;
                }
            }

            if (Input.GetKeyUp(KeyCode.Escape)) {
                State.demo = false;
                Sound.Play(Sound.Fx.Cancel, 1.0f);
                Proceed("Menu");
            }
        }
    }

    /// <summary>
    /// A null heroPrefab gives an 8-bit hero on an empty object. The boss is created after the hero
    /// so each can be initialised with the other. The hero starts 4 floors in and the boss 2 floors
    /// in; with 10 tiles per floor that is tiles 40 and 20, before the adjustments. Fog ends 6.5
    /// floor heights away.
    /// </summary>
    protected void SetupFloor(Floor f, Drone d, BossCreator bc, int adjustStartHero = 0, int adjustStartBoss = 0) {
        floor = f;
        if (heroPrefab != null) {
            GameObject heroObject = (GameObject) Instantiate(Resources.Load(heroPrefab));
            hero = heroObject.AddComponent<Hero>();
        }
        else {
            GameObject s = new GameObject();
            hero = s.AddComponent<Hero8Bit>();
        }
        boss = bc();
        hero.Init(this, boss, 4 * floor.tilesPerFloor + adjustStartHero);
        boss.Init(this, hero, 2 * floor.tilesPerFloor + adjustStartBoss);
        drone = d;
        d.SetTargets(hero, boss);
        RenderSettings.fogEndDistance = 6.5f * floor.floorHeight;
    }

    void FixedUpdate() {
        tick++;

        if (State.demo && this.mode == Mode.Running) {
            UpdateArrowVisibility();
            demoTick++;

            // Index -1 returns to the menu. A changed level index reloads the whole scene with the
            // new level, so each demo scene previews exactly one level.
            if (Menu.levelIndex == -1) {
                Proceed("Menu");
                return;
            }
            if (State.level != Menu.levelSequence[Menu.levelIndex]) {
                State.level = Menu.levelSequence[Menu.levelIndex];
                Proceed("Level");
                return;
            }

            // The drag offset decays by 0.8 per tick, for example 0.5, 0.4, 0.32.
            camFakePos *= 0.8f;

            // Slides move 0.05 per tick, so about 20 ticks per room. Reaching the target changes
            // levelIndex, which reloads the scene on the next tick via the check above.
            if (camPos < camTarget) {
                camPos += 0.05f;
                if (camPos >= camTarget) {
                    Menu.switchLight(room1, false);
                    Menu.levelIndex++;
                    camPos = camTarget;
                }
            }
            else if (camPos > camTarget) {
                camPos -= 0.05f;
                if (camPos <= camTarget) {
                    Menu.switchLight(room1, false);
                    Menu.levelIndex--;
                    camPos = camTarget;
                }
                else if (camPos < -0.5f && Menu.levelIndex == 0) {
                    Menu.enterFromLevel = true;
                    Menu.enterFromLevelCamPos = camPos;
                    arrowTimer = 0;
                    Proceed("Menu");
                }
            }
            else if (touchActive && touchDragging) {
                // delta is the horizontal drag times 1.5, clamped to ±1; at the last level,
                // dragging toward the right room is blocked. A fast swipe (|delta / touchTime| >
                // 0.75) picks a direction at once. Otherwise a slow drag must pass 0.35: dragging
                // 0.3 of the screen right gives delta 0.45, camFakePos -0.45, and GoLeft.
                float delta = (touchX - touchFirstX) * 1.5f;
				if (delta > 1.0f) {
					delta = 1.0f;
				} else if (delta < -1.0f) {
					delta = -1.0f;
				}
                if (Menu.levelIndex >= State.numLevels - 1 && delta < 0.0f) {
                    delta = 0.0f;
                }
                camFakePos = -delta;
                if (touchTime > 0.0f && Mathf.Abs(delta / touchTime) > 0.75f) { // swept
                    if (delta > 0.0f)
                        GoLeft();
                    else
                        GoRight();
                }
                else if (camFakePos > 0.35f) {
                    GoRight();
                }
                else if (camFakePos < -0.35f) {
                    GoLeft();
                }
            }

            // Clamps to ±1 and applies smoothstep 3c² - 2c³ mirrored for negatives; c = 0.25 gives
            // about 0.156 and c = 0.5 gives 0.5. The result times 12 is the room spacing.
            float cam = camPos + camFakePos;
            if (cam < 0.0f) {
                if (cam < -1.0f)
                    cam = -1.0f;
                cam = -cam;
                cam = 3 * cam * cam - 2 * cam * cam * cam;
                cam = -cam;
            }
            else {
                if (cam > 1.0f)
                    cam = 1.0f;
                cam = 3 * cam * cam - 2 * cam * cam * cam;
            }
            demoCam.transform.localPosition = new Vector3(12.0f * cam, 2.0f, -3.0f);
            demoCam.transform.localRotation = Quaternion.Euler(10.0f, 0.0f, 0.0f);
        }
        else {
            if (snapshotDue > 0) {
                snapshotDue--;
                if (snapshotDue == 0) {
                    CreateSnapshot();
                }
            }
            // Every 64 ticks, speed rises with sceneAge until it caps at 480. At sceneAge 240,
            // speedup is 0.5, fixedDeltaTime is 0.02 / 1.75 ≈ 0.0114 and music pitch is 1.375. At
            // the cap, the step is 0.008 and the pitch 1.75.
            if ((tick & 63) == 0) {
                float speedup = (float) (sceneAge / 480.0);
                if (speedup > 1.0f)
                    speedup = 1.0f;
                Time.fixedDeltaTime = 0.02f / (1.0f + 1.5f * speedup);
                Music.Pitch(1.0f + speedup * 0.75f);
            }
        }

        // Every other tick asks the floor for tiles 7 floors ahead of the hero, then checks
        // whether the world needs shifting.
        if ((tick & 1) == 0) {
            floor.AddTiles(hero.tileNum + 7 * floor.tilesPerFloor, 1);
            CheckRelocate();
        }

        if (initialState > 0) {
            initialState--;
            if (initialState == 0) {
                hero.active = true;
                drone.focusHero(true);
            }
            else if (initialState == 200) {
                drone.focusHero(false);
            }
        }

        // Processes one tile per tick from nextTripple until it reaches the floor's nextTile;
        // tiles without an Item component are skipped.
        if (trippling) {
            Tile tile = floor.GetTile(nextTripple);
            if (tile != null && tile.item != null) {
                Item item = tile.item.GetComponent<Item>();
                if (item != null) {
                    item.Tripple(tile);
                }
            }
            nextTripple++;
            if (nextTripple >= floor.nextTile)
                trippling = false;
        }

        drone.Update();
    }

    /// <summary>
    /// A request made while a sweep is running is ignored.
    /// </summary>
    public void Tripple(int pos) {
        if (trippling)
            return;
        trippling = true;
        nextTripple = pos;
    }

	/// <summary>
	/// Renders one frame at half screen size into a new texture, aimed 0.5 units above the hero at
	/// the hero's height. The camera's mask, field of view, pose and clear flags are saved first
	/// and restored afterwards. The view angle is atan(1 / distance) times 120; a distance of 2
	/// gives about 55.6.
	/// </summary>
	private void CreateSnapshot() {
		ReleaseSnapshotTexture();
		RenderTexture newSnapshot = new RenderTexture(Screen.width / 2, Screen.height / 2, 16);
		if (!newSnapshot.Create()) {
            Debug.LogError("Failed to create rendertexture");
            return;
        }

		int culling = Camera.main.cullingMask;
		float fov = Camera.main.fieldOfView;
		Vector3 campos = Camera.main.transform.position;
		Quaternion camrot = Camera.main.transform.rotation;
		CameraClearFlags clear = Camera.main.clearFlags;

        Camera.main.targetTexture = newSnapshot;
		Camera.main.cullingMask = 255;

		Vector3 heroPosition = hero.transform.position + new Vector3(0, 0.5f, 0);

		Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, heroPosition.y, Camera.main.transform.position.z);

		Camera.main.fieldOfView = Mathf.Atan(1.0f / ((Camera.main.transform.position - hero.transform.position).magnitude)) * 120.0f;
		Camera.main.transform.LookAt(heroPosition);
		if (this is Level6)
			Camera.main.clearFlags = CameraClearFlags.Skybox;
		Camera.main.Render();

		// targetTexture goes back to null rather than a saved value, so the main camera renders to
		// the screen again afterwards.
		Camera.main.targetTexture = null;
		Camera.main.cullingMask = culling;
		Camera.main.fieldOfView = fov;
		Camera.main.transform.position = campos;
		Camera.main.transform.rotation = camrot;
		if (this is Level6)
			Camera.main.clearFlags = clear;

		snapshotTexture = newSnapshot;
	}

	/// <summary>
	/// Frees the last snapshot's GPU memory and clears the static reference so it is not released
	/// twice.
	/// </summary>
	public static void ReleaseSnapshotTexture() {
		if (snapshotTexture == null)
			return;
        snapshotTexture.Release();
		snapshotTexture = null;
	}
}
