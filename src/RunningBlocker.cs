/*
 * Smashable blocker that stands still until the hero comes within one and a half floors of tiles,
 * then plays a waiting animation. It starts running toward lower tile numbers only once the hero
 * touches it or the boss runs over it. It is destroyed after its lifespan in tiles or past tile 0.
 */
using UnityEngine;

public class RunningBlocker : SmashableBlocker {
    public enum Anim {
        Inactive, Wait, Run
    }

    private const float acc = 0.002f;
    private Floor floor;
    private int lifespan;
    private float baseRot;
    public int tileNum, tileNumActivation;
    private float speed, pos=0.5f;
    public Anim state;
    protected Animator animator;

    public static void AddToTile(Sound.Fx s, Floor f, int tn, Tile t, Vector3 p, Quaternion q, Object prefab) {
        q *= Quaternion.Euler(90, 0, 180);
        GameObject go = t.AddItem(p, q, prefab);
        RunningBlocker rb = go.AddComponent<RunningBlocker>();
        rb.floor = f;
        rb.tileNum = tn;
        rb.fx = s;
        // With 20 tiles per floor, lifespan is 30 tiles and activation comes once the hero passes
        // tile tn - 30.
        rb.lifespan = (int) (f.tilesPerFloor*1.5f);
        rb.animator = go.GetComponent<Animator>();
        rb.animator.SetInteger("AnimStateNumber", (int) Anim.Inactive);
        rb.tileNumActivation = tn - (int) (f.tilesPerFloor*1.5f);
    }

    public override GameObject TouchedByHero(Hero hero) {
        Sound.PlayR(fx);
        hero.HitByBlocker(transform.position);
        animator.SetInteger("AnimStateNumber", (int) Anim.Run);
        state = Anim.Run;
        return null;
    }

    public override GameObject RunOverByBoss(Boss boss) {
        Sound.PlayDist(fx, transform.position, 1f, 1f);
        Item.LaunchDustBig(transform.position);
        animator.SetInteger("AnimStateNumber", (int) Anim.Run);
        state = Anim.Run;
        return null;
    }

    private void FixedUpdate() {
        if (state == Anim.Inactive) {
            if (Level.hero.tileNum > tileNumActivation) {
                animator.SetInteger("AnimStateNumber", (int) Anim.Wait);
                state = Anim.Wait;
            }
            return;
        }

        if (state == Anim.Wait) return;

        // Speed rises 0.002 per step and stops after 53 steps at about 0.106 tiles per step. pos
        // is the fraction within the current tile, and each wrap below 0 moves one tile back.
        if (speed < 0.105f) speed += acc;
        pos -= speed;
        if (pos < 0) {
            pos += 1;
            tileNum--;
            lifespan--;
            if (lifespan == 0 || tileNum < 0) {
                Destroy(gameObject);
                return;
            }
        }
        transform.position = floor.posRot(tileNum+pos, out baseRot, 0.25f);
        transform.rotation = Quaternion.Euler(0, baseRot + 90, 0);
    }
}
