/*
 * Blockers that move on their own. Blocker spins and is destroyed after hitting the hero. Meteor
 * slides along a tilted axis toward a spot set by the hero's height relative to it. It blocks only
 * near the middle of that axis and drifts away once hit. Satellite adds a red pulsing glow that
 * follows it.
 */
using UnityEngine;

public class Blocker : Item {
    public override bool IsBlocking() {
        return true;
    }

    void FixedUpdate() {
        transform.rotation *= Quaternion.Euler(0, 0, 4);
    }

    public override GameObject TouchedByHero(Hero hero) {
        hero.HitByBlocker(transform.position);
        Destroy(gameObject);
        return null;
    }
}

public class Meteor : Blocker, Relocatable {
    public Sound.Fx fx;

    private float pos = -20;
    private Quaternion rot;
    private Vector3 axis, basePos;
    private float dampening;
    private bool hit;

    public void Relocate(Vector3 dy) {
        basePos += dy;
    }

    protected virtual void FixedUpdate() {
        if (hit) {
            pos += 0.05f;
        } else {
            // The target is -4 times the height gap in floors, so a hero one floor above gives -4.
            // pos then covers a 0.015 to 0.03 fraction of the remaining distance each step.
            float targetPos = -4*(Level.hero.transform.position.y - transform.position.y)/LevelBootStrapper.level.floor.floorHeight;
            pos += (targetPos - pos) * dampening;
        }
        transform.rotation *= rot;
        transform.position = basePos + pos*axis;
    }

    public virtual void Start() {
        dampening = Random.Range(0.015f, 0.03f);
        axis = transform.rotation * new Vector3(Random.Range(0, 2) == 0 ? -0.1f : 0.1f, 0.5f, 0);
        rot = RandomQuaternion(2.5f);
        basePos = transform.position;
        basePos.y += 1;
        transform.position = basePos - axis;
        gameObject.AddComponent<Relocator>().r = this;
    }

    public override bool IsBlocking() {
        return !hit && Mathf.Abs(pos) < 0.9f;
    }

    public override GameObject TouchedByHero(Hero hero) {
        // A hit needs |pos| under 0.75, a narrower window than the 0.9 in IsBlocking, and only the
        // first hit counts.
        if (!hit && Mathf.Abs(pos) < 0.75f) {
            Sound.PlayR(fx);
            hero.HitByBlocker(transform.position);
            hit = true;
        }
        return gameObject;
    }

    public override GameObject RunOverByBoss(Boss boss) {
        Sound.PlayDist(fx, transform.position, 1f, 1f);
        hit = true;
        return gameObject;
    }
}

public class SatelliteGlow : MonoBehaviour {
    private float t;

    public void place(Vector3 p) {
        // Puts the glow 0.5 units past p on the line from the camera, so it sits behind the object
        // as the camera sees it.
        Vector3 n = (p - Camera.main.transform.position).normalized;
        transform.position = p + 0.5f*n;
    }

    private void FixedUpdate() {
        transform.rotation = Quaternion.identity;
        transform.LookAt(Camera.main.transform.position);
        t += 0.81f;
        // Scale pulses between 2 and 3 with a period of about 106 steps, since t grows 0.81 per
        // step. Meanwhile the glow faces the camera and spins t degrees.
        float a = 2.5f + 0.5f*Mathf.Sin(t * 0.073f);
        transform.localScale = new Vector3(a, a, a);
        transform.rotation *= Quaternion.Euler(0, 0, t);
    }
}

public class Satellite : Meteor {
    private SatelliteGlow glow;

    protected override void FixedUpdate() {
        base.FixedUpdate();
        glow.place(transform.position);
    }

    public override void Start() {
        base.Start();
        GameObject go = (GameObject) Instantiate(Resources.Load("Models/Space/BlobPrefab"));
        go.GetComponent<MeshRenderer>().material.SetColor("_TintColor", Color.red);
        glow = go.AddComponent<SatelliteGlow>();
        glow.transform.SetParent(transform);
    }
}
