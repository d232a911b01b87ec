/*
 * A collectible that hops ahead of the hero along the floor path. pickTarget picks a landing tile.
 * FixedUpdate then flies it from p0 to p1, and after landing it waits before hopping again. The
 * hero collects it by standing on its tile while it is landed and not airborne high. Relocate
 * shifts both endpoints.
 */
using UnityEngine;

public class FloatingChaser : MonoBehaviour, Relocatable {
    private int tileNum;
    private bool collected;
    private float df;
    private float flying;
    /// <summary>
    /// The flight runs from p0 to p1. After a landing, p1 holds the spot where it stands.
    /// </summary>
    private Vector3 p0, p1; // we fly from p0 to p1
    private Animation anim;
    private int waiting;

    public void Relocate(Vector3 dy) {
        p0 += dy; p1 += dy;
    }

    private void stopAnim() {
        anim.Play("Idle");
        anim["Idle"].time = 0;
    }

    private void startAnim() {
        anim.Play("Run");
        anim["Run"].speed = Random.Range(1.5f, 2);
        anim["Run"].time = Random.Range(0f,5);
    }

    /// <summary>
    /// Scans forward from 8 to 20 tiles past the hero, plus one extra floor with a 1 in 3 chance.
    /// It skips holes and tiles holding an item that is not a star. If the scan runs past the last
    /// tile, the chaser keeps its current state.
    /// </summary>
    private void pickTarget() {
        int t = Level.hero.tileNum + Random.Range(7, 20);
        Floor f = Level.current.floor;
        if (Random.Range(0, 3) == 0) t += f.tilesPerFloor;
        Tile tile;
        bool bad;
        do {
            t++;
            tile = f.GetTile(t);
            if (tile == null) return; // end of level
            bad = tile.hole;
            if (!bad) {
                Item item = tile.item == null ? null : tile.item.GetComponent<Item>();
                if (item != null && !item.isStar()) bad = true; }
        } while (bad); 

        // The previous destination becomes the start of the new flight.
        p0 = p1;
        tileNum = t;
        p1 = f.pos(tileNum + Random.Range(0.25f, 0.75f)) +
            new Vector3(Random.Range(-.25f, .25f), Random.Range(.1f, .2f), Random.Range(-.25f, .25f));
        flying = 1f;
        // flying falls from 1 to 0 by df each step, so a flight lasts about 100 to 200 steps.
        df = Random.Range(0.005f, 0.01f);
        startAnim();
        transform.rotation = Quaternion.Euler(0, 
            Mathf.Atan2(p1.x - p0.x, p1.z - p0.z) * Mathf.Rad2Deg + 180f, 0);
    }

    void Start() {
        anim = GetComponent<Animation>();
        gameObject.AddComponent<Relocator>().r = this;
        tileNum = Level.hero.tileNum + 1;
        p1 = Level.current.floor.pos(tileNum);
        transform.position = p1;
        transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
        pickTarget();
    }

    /// <summary>
    /// Only a landed chaser can be caught, on the hero's tile, with the hero at altitude 1 or
    /// lower, and once only.
    /// </summary>
    bool hit(int h) {
        if (flying > 0f || h != tileNum || collected) return false;
            if (Level.hero.altitude > 1f) return false;
        PowerupGiftbox.ongoingChallenge.chasers.Remove(gameObject);

        Level.current.overlay.CountChallengeObjective();
        gameObject.AddComponent<PopOutAndDie>();
        collected = true;
        return true;
    }

    void FixedUpdate() {
        if (Level.suspended) return;
        if (hit(Level.hero.tileNum)) return;
        if(flying > 0f) {
            flying -= df;
            if(flying <= 0f) {
                flying = 0f;
                waiting = Random.Range(150, 400);
                stopAnim();
                transform.rotation *= Quaternion.Euler(0, Random.Range(-60, 60), 0);
            } else
            if (Level.hero.tileNum > tileNum + 20) {
                p1 = transform.position;
                pickTarget();
            }

            // flying goes from 1 to 0, so the lerp starts at p0 and ends at p1.
            transform.position = Vector3.Lerp(p1, p0, flying);
            updatePos();
            return;
        }
        --waiting;
        // Once the hero is more than 10 tiles past it, the wait drains 6 per step instead of 1.
        if (Level.hero.tileNum > tileNum + 10) waiting -= 5;
        transform.position = p1;
        if (waiting <= 0) pickTarget();
        updatePos();
    }

    protected virtual void updatePos() {
    }
}
