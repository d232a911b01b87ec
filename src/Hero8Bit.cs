/*
 * Blocky variant of the hero. It swaps whole prefab poses instead of driving an animator, snaps
 * position to half tiles and whole units of height, and recolors the environment on each hole
 * fall. Init builds the colors and poses before calling the base, then replaces the shield prefab
 * the base loaded.
 */
using UnityEngine;

// an 8 bit version of the hero
public class Hero8Bit : Hero {

    GameObject visible, idle, fall, dead;
    GameObject[] run;

    /// <summary>
    /// Shows one pose and hides the previous one by scaling to zero. This relies on visible never
    /// being null.
    /// </summary>
    void setVisible(GameObject o) {
        if (o == visible) return;
        visible.transform.localScale = Vector3.zero;
        visible = o;
        visible.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    GameObject load(string pf) {
        GameObject o = (GameObject) Instantiate(Resources.Load(pf));
        o.transform.parent = gameObject.transform;
        o.transform.localScale = Vector3.zero;
        return o;
    }

    public override void Init(Level lev, Boss b, int startTile) {
        cols = new Color[8];
        cols[0] = new Color(0, 0.25f, 0);
        cols[1] = new Color(0, 0, 0);
        cols[2] = new Color(0.25f, 0, 0.25f);
        cols[3] = new Color(0.25f, 0, 0);
        cols[4] = new Color(0.25f, 0.25f, 0);
        cols[5] = new Color(0, 0, 0.25f);
        cols[6] = new Color(0, 0.25f, 0.25f);
        cols[7] = new Color(0.25f, 0.25f, 0.25f);

        run = new GameObject[4];
        idle = load("Models/Level25/HeroIdlePrefab");
        fall = load("Models/Level25/HeroFallPrefab");
        dead = load("Models/Level25/HeroDeadPrefab");
        run[0] = load("Models/Level25/HeroRun1Prefab");
        run[1] = load("Models/Level25/HeroRun2Prefab");
        run[2] = load("Models/Level25/HeroRun3Prefab");
        run[3] = load("Models/Level25/HeroRun4Prefab");
        // visible is set to dead, which load already hid, so the first setVisible has an object to
        // hide.
        visible = dead;
        setVisible(idle);

        base.Init(lev, b, startTile);
        shieldSpherePrefab = Resources.Load("Models/Hero/Shield25Prefab");
        Sound.Start(Sound.Fx.HeroIdle);
        Sound.Stop(Sound.Fx.HeroRun);
    }

    int count;
    protected override void Place(Anim anim) {
        count++;
        switch (anim) {
        case Anim.Idle: setVisible(idle); break;
        case Anim.Fall: setVisible(fall); break;
        case Anim.Dead:
        case Anim.Tumble: setVisible(dead); break;
        default:
            // The run pose advances every 16 Place calls, cycling through 4 frames.
            setVisible(run[(count >> 4) & 3]);
            break;
        }

        if (anim == Anim.Run) { 
            Sound.Stop(Sound.Fx.HeroIdle);
            Sound.Start(Sound.Fx.HeroRun);
        } else {
            Sound.Stop(Sound.Fx.HeroRun);
            Sound.Start(Sound.Fx.HeroIdle);
        }

        // Snaps to 0.25 in the first half of a tile and 0.75 in the second. Example: pos 0.6 gives
        // (int)1.2 = 1, so p = 0.75.
        float p = 0.25f + ((int)(pos * 2) & 1) * 0.5f;
        // The height is truncated to whole units, so falls drop in steps.
        Vector3 np = floor.posRot(tileNum + p, out baseRot, 0.25f); np.y += (int) (altitude + height);
        transform.position = np;
        transform.rotation = Quaternion.Euler(0, baseRot + rot, 0);
    }

    Color[] cols;
    int lastCol;

    protected override void FallThroughHole(int streak) {
        base.FallThroughHole(streak);
        // Adds 1–7 modulo 8, so the new color always differs from the last one.
        lastCol = (lastCol + Random.Range(1, 8)) & 7;
        Level.current.SetEnvironment(null, cols[lastCol]);
    }

    protected override void Dust(Vector3 p) {
        Level25.LaunchDust(p);
    }
    protected override void DustSmall(Vector3 p) {
        Level25.LaunchDustSmall(p);
    }

    protected override void HandleShield() {
        --shield;
        if(shield == 0) {
            Sound.Stop(Sound.Fx.HeroShield);
            Sound.Play(Sound.Fx.HeroShieldOut);
            Destroy(shieldSphere);
            return;
        }
        shieldSphere.transform.position = transform.position + new Vector3(0, 0.7f, 0);
        // The sphere is re-randomized only every 8 steps, and its size stays fixed at 1.
        if ((shield & 7) == 0)
            shieldSphere.transform.rotation = Item.RandomQuaternion(180);
        float s = 1f;
        if (shield < 200) { // start to flash, and warning beeps
            if((shield & 16)==16) s = 0;
            if((shield & 31)==0) Sound.Play(Sound.Fx.HeroShieldWarn);
        }

        shieldSphere.transform.localScale = new Vector3(s, s, s);
    }
}
