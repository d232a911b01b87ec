/*
 * Player avatar on a floor path. Actor exposes a path position, tile index plus fraction, that the
 * cameras follow. Hero runs a per-physics-step state machine: Idle runs forward, or backward while
 * a touch is held; Fall drops through consecutive holes; Tumble slides after a hit. Place turns
 * the path position into a transform and sets the animator and sounds. Init must run before
 * FixedUpdate, because it supplies level, floor and boss.
 */
using UnityEngine;

public class Actor : MonoBehaviour {
    public virtual float target() { return 0; }
}

public class Hero : Actor {

    public enum Anim { Idle, Run, Fall, Tumble, Dead}
    public Level level;
    public Floor floor;
    public int tileNum;
    protected float speed;
    protected float rot;
    public Anim state;
    protected int shield;
    protected GameObject shieldSphere;
    /// <summary>
    /// pos is the fraction within tileNum, kept between 0 and 1 by wrapping into tileNum.
    /// </summary>
    protected float pos = 0.5f; public float height = 0.1f;
    protected Object shieldSpherePrefab;
    protected Animator animator;

    public float altitude, daltitude;
    protected float baseRot;
    bool reverse, reverseTouch;
    AudioClip ding, powerup, land, foot;
    public bool active;
    Boss boss;
    private int streak;
    public const float maxSpeed = 0.07f;
    private const float animRunSpeed = 0.02f;
    private const float acc = 0.002f;

    /// <summary>
    /// Moves the start forward past any holes, and removes items from the start tile and the 3
    /// after it.
    /// </summary>
    public virtual void Init(Level lev, Boss b, int startTile) {
        level = lev; floor = lev.floor;
        boss = b;

        tileNum = startTile;
        Tile t = floor.GetTile(tileNum);
        while (t.hole) t = floor.GetTile(++tileNum);
        for(int a = 0; a < 4; a++) {
            t = floor.GetTile(a + tileNum);
            if (t.item != null) { Destroy(t.item); t.item = null; }
        }

        transform.position = floor.posRot(tileNum + pos, out baseRot, 0.25f);
        shieldSpherePrefab = Resources.Load("Models/Hero/ShieldPrefab");
        animator = GetComponent<Animator>();
        Sound.Start(Sound.Fx.HeroIdle);
        Sound.Stop(Sound.Fx.HeroRun);
    }

    public override float target() { return tileNum + pos; }

    public void AddShield(int t) {
        shield += t;
        if(shieldSphere == null) {
            shieldSphere = (GameObject) Instantiate(shieldSpherePrefab);
            Sound.Start(Sound.Fx.HeroShield);
        }
    }

    /// <summary>
    /// shield counts physics steps remaining. At 0 the sphere is destroyed.
    /// </summary>
    protected virtual void HandleShield() {
        --shield;
        if(shield == 0) {
            Sound.Stop(Sound.Fx.HeroShield);
            Sound.Play(Sound.Fx.HeroShieldOut);
            Destroy(shieldSphere);
            return;
        }
        shieldSphere.transform.position = transform.position + new Vector3(0, 0.7f, 0);
        shieldSphere.transform.rotation = Item.RandomQuaternion(180);
        // Normal scale pulses between 0.65 and 0.75.
        float s = 0.7f + 0.05f * Mathf.Sin(shield / 10.0f);
        if (shield < 200) { // start to flash, and warning beeps
            // Below 200 steps, bit 16 hides the sphere for 16 steps out of every 32, and a warning
            // beep plays each time the low 5 bits are zero.
            if((shield & 16)==16) s = 0;
            if((shield & 31)==0) Sound.Play(Sound.Fx.HeroShieldWarn);
        }

        shieldSphere.transform.localScale = new Vector3(s, s, s);
    }

    protected virtual void Dust(Vector3 p) {
        Item.LaunchDustBig(p);
    }
    protected virtual void DustSmall(Vector3 p) {
        Item.LaunchDustMini(p);
    }

    public virtual void Update() {
        if (State.demo) return;

        bool pressdown = false, pressup = false;
        foreach (Touch t in Input.touches) {
            if (t.phase == TouchPhase.Began) pressdown = true;
            else if (t.phase == TouchPhase.Ended) pressup = true;
        }
        // A touch starting this frame wins over one ending in the same frame.
        if (pressdown) {
            reverseTouch = true;
        } else if (pressup) {
            reverseTouch = false;
        }
    }

    public void HitByBlocker(Vector3 p) {
        // Dust appears halfway between hero and blocker, raised 0.5 above the hero. It appears
        // even when a shield blocks the penalty.
        Vector3 d = (transform.position + p) * 0.5f; d.y = transform.position.y + 0.5f;
        Dust(d);

        if (shield > 0) return; // shield! ha ha ha
        Sound.Play(Sound.Fx.HeroImpact, Random.Range(.95f, 1.05f));
        // Knockback goes away from the side of the tile the hero is on.
        if (pos < 0.5f) speed = -maxSpeed; else speed = maxSpeed;
        state = Anim.Tumble;
        level.overlay.AddLives(-1);
        Sound.Start(Sound.Fx.HeroIdle);
        Sound.Stop(Sound.Fx.HeroRun);
    }

    protected virtual void FallThroughHole(int streak) {
        level.overlay.FallThroughHole(floor.pos(tileNum + 0.5f), streak);
    }

    void FixedUpdate() {
        if (state == Anim.Dead || Level.suspended) return;

        int rt = 0; Anim canime = Anim.Idle;
        if (state == Anim.Idle) {
            if (active) {
                bool backward = false;
                // Backing up is only allowed while the hero is ahead of the boss tile.
                if (reverse || reverseTouch) {
                    if (tileNum > boss.tileNum) {
                        backward = true;
                        // Reversing direction drops speed to zero first. From rest, speed grows by
                        // 0.002 per step, and the Run animation starts on step 11 (0.022 > 0.02).
                        if (speed > 0) speed = 0;
                        speed -= acc; if (speed < -maxSpeed) speed = -maxSpeed;
                        pos += speed;
                        if (pos < 0) {
                            pos++;
                            tileNum--;
                        }
                        // Prevents backing off the start of the path.
                        if (tileNum == 0 && pos < 0.5f) pos = 0.5f;
                        rt = 90;
                        if (speed < -animRunSpeed) canime = Anim.Run;
                    }
                }
                if (!backward) {
                    if (speed < 0f) speed = 0f;
                    speed += acc; if (speed > maxSpeed) speed = maxSpeed;
                    pos += speed;
                    if (pos > 1f) {
                        pos--;
                        tileNum++;
                    }
                    rt = -90;
                    if (speed > animRunSpeed) canime = Anim.Run;
                }
            }

            // A tile is only tested when the hero is in its middle half, so it can cross tile
            // edges without triggering holes.
            if (pos >= 0.25f && pos <= 0.75f) {
                Tile tile = floor.GetTile(tileNum);
                if (tile != null) {
                    tile.TouchedByHero(this);
                    if (tile.hole) {
                        Sound.Play(Sound.Fx.HeroHole, Random.Range(.95f, 1.05f));
                        Sound.Start(Sound.Fx.HeroIdle);
                        Sound.Stop(Sound.Fx.HeroRun);
                        state = Anim.Fall;
                        streak = 0;
                        FallThroughHole(streak);
                        // Adding one floor's tile count moves to the same spot on the floor below.
                        // The hero then starts at one floor height and falls to 0.
                        tileNum += floor.tilesPerFloor;
                        altitude = floor.floorHeight;
                        speed = 0;
                    }
                }
            }
        } else if (state == Anim.Fall) {
            // While falling, pos eases 10% per step toward the tile center.
            pos += (0.5f - pos) * 0.1f;
            speed += acc; if (speed > maxSpeed) speed = maxSpeed;
            altitude -= 3f * speed;
            if (altitude < 0) {
                Tile tile = floor.GetTile(tileNum);
                if (tile != null) {
                    tile.TouchedByHero(this);
                    if (tile.hole) {
                        streak++;
                        Sound.Play(Sound.Fx.Star3, 0.7f + streak * 0.2f);
                        FallThroughHole(streak);
                        tileNum += floor.tilesPerFloor;
                        // Adds instead of resets, so a fall through several holes keeps the
                        // overshoot below 0.
                        altitude += floor.floorHeight;
                    } else {
                        DustSmall(transform.position);
                        Sound.Play(Sound.Fx.HeroLand);
                        state = Anim.Idle;
                        speed = 0; altitude = 0;
                    }
                }
            }
            canime = Anim.Fall;
            rt = 0;
        } else if (state == Anim.Tumble) {
            // Speed decays 5% per step and moves at half rate. From maxSpeed it drops below 0.0014
            // after 77 steps, and then the hero recovers or dies depending on lives left.
            speed = speed * 0.95f;
            if (speed < 0) {
                pos += speed * 0.5f;
                if(pos < 0f) {
                    pos++;
                    tileNum--;
                }
                if (-speed < 0.0014f) {
                    if (level.overlay.lives() > 0) state = Anim.Idle;
                    else { state = Anim.Dead; level.Die(); }
                }
                rt = 45;
            } else {
                pos += speed * 0.5f;
                if(pos > 1f) {
                    pos--;
                    tileNum++;
                }
                if (speed < 0.0014f) {
                    if (level.overlay.lives() > 0) state = Anim.Idle;
                    else { state = Anim.Dead; level.Die(); }
                }
                rt = -45;
            }
            canime = Anim.Tumble;
        }

        // Body yaw eases 10% per step toward ±90 when running, ±45 when tumbling and 0 when
        // falling.
        rot += (rt - rot) * 0.1f;
        Place(canime);
        if (shield > 0) HandleShield();
    }

    protected virtual void Place(Anim anim) {
        animator.SetInteger("BootState", (int)anim);
        if (anim == Anim.Run) { 
            Sound.Stop(Sound.Fx.HeroIdle);
            Sound.Start(Sound.Fx.HeroRun);
        } else {
            Sound.Stop(Sound.Fx.HeroRun);
            Sound.Start(Sound.Fx.HeroIdle);
        }

        // Height is the fall altitude plus a fixed offset above the path surface.
        Vector3 np = floor.posRot(tileNum + pos, out baseRot, 0.25f); np.y += altitude + height;
        transform.position = np;
        transform.rotation = Quaternion.Euler(0, baseRot + rot, 0);
    }

    /// <summary>
    /// Even with a shield, the hero is pushed forward at full speed and any fall height is cleared.
    /// </summary>
    public void HitByBoss() {
        speed = maxSpeed;
        altitude = 0;
        Sound.Play(Sound.Fx.HeroImpact, Random.Range(.95f, 1.05f));
        if (shield > 0) return; // shield! ha ha ha
        state = Anim.Tumble;
        level.overlay.AddLives(-1);
        Sound.Start(Sound.Fx.HeroIdle);
        Sound.Stop(Sound.Fx.HeroRun);
    }
}
