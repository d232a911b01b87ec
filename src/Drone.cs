/*
 * Computes a chase-camera pose every frame. A Drone follows a path position of the focused actor,
 * which is a tile index plus a fraction. It turns that position, through the floor, into a look-at
 * point and an orbit offset, then eases the real camera toward them. SetTargets must run before
 * Update, because getTarget reads target.actor. Subclasses either rewrite tmpPos between getTarget
 * and UpdateCamera or add yaw through addRot. focusHero swaps between the two CamSettings, and the
 * swap is blended over about 100 calls by the transition counter.
 */
using UnityEngine;

/// <summary>
/// Per-actor camera framing. When distance2 is non-zero, the distance swings slowly between
/// distance and distance2.
/// </summary>
public class CamSettings {
    public Actor actor; // who to focus on
    private float distance;
    private float distance2;
    public float altitude;
    public CamSettings(float d, float a, float d2 = 0) {
        actor = null;
        distance = d;
        altitude = a;
        distance2 = d2;
    }

    /// <summary>
    /// Example: at time 0, near is 1 and the result is distance. At time 10π (about 31.4), near is
    /// 0 and the result is distance2. UpdateCamera adds 0.02 per call, so one full swing takes
    /// about 3142 calls.
    /// </summary>
    public float getDistance(float time) {
        if (distance2 == 0) return distance;
        float near = 0.5f + 0.5f * Mathf.Cos(time / 10);
        return distance * near + distance2 * (1 - near);
    }
}

public class Drone {
    protected Transform cam;
    public Vector3 tmpPos, tmpLookAt;
    protected Vector3 curPos, curLookAt;
    protected Floor floor;
    protected float time;
    /// <summary>
    /// target is one of hero or boss. The rest of the code compares it by reference to hero.
    /// </summary>
    CamSettings hero, boss, target;
    protected float distance, altitude;
    /// <summary>
    /// Path position in tiles. It may sit a whole number of floors away from the actor's own value,
    /// so it can approach from the near side.
    /// </summary>
    protected float pos;
    /// <summary>
    /// Counts down from 1 in steps of 0.01. While it is positive, getTarget eases toward the new
    /// target instead of snapping.
    /// </summary>
    float transition;
    protected float spin;
    bool first = true;

    public Drone(Floor f, CamSettings _hero, CamSettings _boss, float _spin) {
        floor = f;
        spin = _spin;
        cam = Camera.main.transform;
        hero = _hero;
        boss = _boss;
    }

    /// <summary>
    /// Shifts pos by whole floors to within half a floor of the new target. Example: with 40 tiles
    /// per floor, pos 5 and target 50, pos becomes 45, so the camera glides 5 tiles rather than 45.
    /// </summary>
    public void focusHero(bool f) {
        target = f ? hero : boss;
        float p = target.actor.target();
        if (pos > p) { while (pos > p + floor.tilesPerFloor * 0.5f) pos -= floor.tilesPerFloor; }
        else while (pos < p - floor.tilesPerFloor * 0.5f) pos += floor.tilesPerFloor;
        transition = 1f;
    }

    public void SetTargets(Actor h, Actor b) {
        hero.actor = h; boss.actor = b;
        target = hero;
        pos = target.actor.target();
        altitude = target.altitude;
        distance = target.getDistance(time);
    }

    private float clamp(float v, float m) {
        if (v < -m) return -m;
        if (v > m) return m;
        return v;
    }

    /// <summary>
    /// Extra yaw in degrees for a given path position. The base class adds none.
    /// </summary>
    protected virtual float addRot(float pos) { return 0; }

    /// <summary>
    /// Fills tmpLookAt and tmpPos from the current target. Each eased step moves at most 25% of the
    /// gap, capped at 0.3 tiles for pos and 0.2 for distance and altitude.
    /// </summary>
    protected void getTarget() {
        if (transition > 0f) {
            // move around the floor towards the character
            float p = target.actor.target();
            if (pos > p) { while (pos > p + floor.tilesPerFloor) pos -= floor.tilesPerFloor; }
            else while (pos < p - floor.tilesPerFloor) pos += floor.tilesPerFloor;
            pos += clamp((target.actor.target() - pos) * 0.25f, 0.3f);
            distance += clamp((target.getDistance(time) - distance) * 0.1f, 0.2f);
            altitude += clamp((target.altitude - altitude) * 0.1f, 0.2f);
            transition -= 0.01f;
            if (transition < 0f) transition = 0f;
        } else {
            pos = target.actor.target();
            distance = target.getDistance(time);
            altitude = target.altitude;
        }

        float rot;
        // The 0.25 argument and the returned rot come from Floor.posRot. rot is the path heading
        // in degrees.
        tmpLookAt = floor.posRot(pos, out rot, 0.25f);
        rot += addRot(pos);
        // When following the hero, the look-at point rises with the hero's fall height so the
        // camera keeps it framed.
        if (target == hero) tmpLookAt.y += Level.hero.altitude;

        // Converts the heading into the angle of the orbit offset, measured in the XZ plane.
        float rot2 = (90f - rot) * Mathf.Deg2Rad;
        tmpPos = tmpLookAt +
            new Vector3(Mathf.Cos(rot2) * distance, altitude, Mathf.Sin(rot2) * distance);
    }

    public void Relocate(Vector3 dy) {
        tmpPos += dy;   tmpLookAt += dy;
        curPos += dy;   curLookAt += dy;
    }

    public virtual void Update() {
        getTarget();
        UpdateCamera();
    }

    /// <summary>
    /// Exponential smoothing: dh is the share of the old value kept for x and z, and dv the share
    /// kept for y. A dh of 0.7 moves 30% of the gap per call.
    /// </summary>
    Vector3 damp(Vector3 oldv, Vector3 tgt, float dh, float dv) {
        return new Vector3(oldv.x * dh + tgt.x * (1 - dh), oldv.y * dv + tgt.y * (1 - dv), oldv.z * dh + tgt.z * (1 - dh));
    }

    protected void UpdateCamera() {
        time += 0.02f;
        // On the first call the camera jumps straight to the target, so it does not sweep in from
        // the origin.
        if (first) {
            curPos = tmpPos; curLookAt = tmpLookAt;
            first = false;
        } else {
            // Height is damped more heavily than horizontal motion, so vertical jolts from falls
            // reach the camera more slowly.
            curPos = damp(curPos, tmpPos, 0.7f, 0.95f);
            curLookAt = damp(curLookAt, tmpLookAt, 0.85f, 0.92f);
        }
        cam.position = curPos;
        cam.LookAt(curLookAt);
        // Roll about the view axis is applied after LookAt, because LookAt resets roll.
        if(spin != 0) cam.Rotate(Vector3.forward, spin);
    }
}

// top-down, orbits around the hero
public class OrbitDrone : Drone {
    float v, turn;
    public OrbitDrone(Floor f, CamSettings hero, CamSettings boss, float upsideDown = 2f) : base(f, hero, boss, 0f) {
        turn = upsideDown;
    }
    public override void Update() {
        getTarget();

        // Replaces the heading from getTarget with an angle that falls by 0.8 radians per second,
        // so the camera circles the look-at point.
        v -= 0.8f * Time.deltaTime;
        tmpPos = tmpLookAt + 
            new Vector3(Mathf.Cos(v) * distance, altitude, Mathf.Sin(v) * distance);
        
        // turn is added to spin in degrees per second, so the roll applied by UpdateCamera keeps
        // growing.
        if(turn != 0) spin += turn * Time.deltaTime;

        UpdateCamera();
    }
}

// side of floor, following hero
public class FollowDrone : Drone {
    float tilt, centerWeight;
    public FollowDrone(Floor f, CamSettings hero, CamSettings boss, float spin, float _center, float _tilt) : base(f, hero, boss, spin) {
        centerWeight = _center;
        tilt = _tilt;
    }
    public override void Update() {
        getTarget();

        // Pulls the camera horizontally toward the floor's bound center by centerWeight, and keeps
        // its height. A weight of 0.5 puts it halfway.
        if(centerWeight != 1f) {
            Vector3 center = floor.boundCenter;
            center.y = tmpPos.y;
            tmpPos = center + (tmpPos - center) * centerWeight;
        }

        UpdateCamera();

        if(tilt != 0) {
            Vector3 delta = curPos - floor.boundCenter;
            // Horizontal bearing of the camera from the floor center, measured from +Z. The roll
            // is largest at bearings 0° and 180° and zero at ±90°.
            float angle = Mathf.Atan2(delta.x, delta.z);

            float amt = tilt * Mathf.Cos(angle);
            // Rolled after UpdateCamera's LookAt, which would otherwise undo it.
            cam.Rotate(Vector3.forward, amt);
        }
    }
}

// spiral along the floor
public class LoopDrone : Drone {
    public LoopDrone(Floor f, CamSettings hero, CamSettings boss) : base(f, hero, boss, 0f) { }
    /// <summary>
    /// Yaw offset for each tile of a floor. Tiles 0–17 add none and tiles 22–35 add 180°. Tiles
    /// 18–21 ramp 0→180° at 45° per tile, and from tile 36 the ramp runs back 180→0°. Note that pos
    /// here is the parameter, not the field.
    /// </summary>
    protected override float addRot(float pos) {
        int tnum = Mathf.FloorToInt(pos);
        pos -= tnum;
        tnum %= floor.tilesPerFloor;
        if (tnum < 18) return 0;
        if (tnum >= 22 && tnum <= 35) return 180f;
        if (tnum < 22) {
            tnum -= 18;
            // Distance is scaled by 0.25 + 0.75·|2 − x|/2, with x running 0–4 along the ramp. At
            // x=0 the factor is 1, at x=2 it is 0.25, and at x=4 it is 1 again, so the camera
            // swoops in mid-turn.
            distance *= 0.25f + 0.75f * Mathf.Abs(3 - 1 - (pos + tnum)) / 2;
            return (pos + tnum) * 45f;
        } else {
            tnum -= 36;
            distance *= 0.25f + 0.75f * Mathf.Abs(3 - 1 - (pos + tnum)) / 2;
            return 180f - (pos + tnum) * 45f;
        }
    }
}

// wide view
public class PanDrone : Drone {
    public PanDrone(Floor f, CamSettings hero, CamSettings boss) : base(f, hero, boss, 0f) { }

    public override void Update() {
        getTarget();
        tmpPos = tmpLookAt;
        // Doubles the look-at point's X offset from the floor center. The camera therefore swings
        // wider than the hero on either side.
        tmpPos.x = (tmpLookAt.x - floor.boundCenter.x) * 2f + floor.boundCenter.x;
        // Here distance is used as an absolute Z coordinate, not an orbit radius.
        tmpPos.z = distance;
        tmpPos.y += altitude;
        UpdateCamera();
    }
}
