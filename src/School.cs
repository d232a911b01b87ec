/*
 * Plays a looping scripted tutorial on a scrolling road: a timed cue list drives a virtual finger
 * press, the hero's direction, incoming stars and a rolling boss. FixedUpdate advances the cue
 * timer only while Running. Every step it also eases the finger, steers heroSpeed from the
 * finger's state, moves boss, stars and road against the hero, and sets the run animation and
 * sound. HandleAction applies each cue. SceneUpdate turns a tap on the skip tick into Proceed to
 * the "Level" scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class School : Scene {

    GameObject hat;
    GameObject hero;
    GameObject tick;
    GameObject road;
    GameObject finger;
    GameObject hold;
    Animator animator;
    bool skip;

    enum Anim {
        Idle = 0,
        Run = 1,
        Fall = 2,
        Tumble = 3,
        Dead = 4
    }

    enum Action {
        Start,
        Tap,
        Untap,
        StarIn,
        BossIn,
        BossOut,
        TickEarly,
        TickLate
    }

    /// <summary>
    /// time is the gap in seconds after the previous cue fires, not an absolute time, and 0 fires
    /// on the next step.
    /// </summary>
    struct Cue {
        public readonly Action action;
        public readonly float time;

        public Cue (Action a, float t) {
            action = a;
            time = t;
        }

    }

    /// <summary>
    /// The gaps add up to 19.75 seconds per loop, after which the cues repeat from the first.
    /// </summary>
    Cue[] script = new Cue[] {
        new Cue(Action.Start,1f),
        new Cue(Action.Tap,2f),
        new Cue(Action.Untap,2f),
        new Cue(Action.TickEarly,0f),
        new Cue(Action.Tap,2f),
        new Cue(Action.Untap,2f),
        new Cue(Action.Tap,1f),
        new Cue(Action.StarIn,1.2f),
        new Cue(Action.StarIn,0.25f),
        new Cue(Action.StarIn,0.25f),
        new Cue(Action.StarIn,0.25f),
        new Cue(Action.BossIn,1.0f),
        new Cue(Action.Untap,0.2f),
        new Cue(Action.BossOut,1.6f),
        new Cue(Action.Tap,4f),
        new Cue(Action.TickLate,0f),
        new Cue(Action.Untap,1f)
    };
    
    float timeTowardsNextCue;
    int nextCue;

    float heroPos;
    float heroSpeed;
    float heroSpeedTgt;
    float fingerPos;
    GameObject boss;

    float pos;
    List<GameObject> stars = new List<GameObject>();

    /// <summary>
    /// bossSpeed is the target, and bossSpeed0 the eased speed actually applied.
    /// </summary>
    float bossSpeed = 0.8f;
    float bossSpeed0 = 0.8f;

	public School () : base ("Level") {}

    public override void Start () {
        base.Start();
        Sound.Set(Sound.Fx.Confirm,"powerup",1,false,1);
        Sound.Set(Sound.Fx.Select,"select",1,false,1);
        Sound.Set(Sound.Fx.Star,"star",1,false,1);
        Sound.Set(Sound.Fx.HeroRun,"hero_run",0.4f,false,1);
        Sound.Set(Sound.Fx.SwipeRight,"swipe_right",0.4f,false,1);

        // Objects are matched by exact name, and all six must exist, as they are used without
        // checks.
        foreach(GameObject g in FindObjectsOfType<GameObject>())  {
            if (g.name == "Hat")
                hat = g;
            else if (g.name == "Tick")
                tick = g;
            else if (g.name == "Road")
                road = g;
            else if (g.name == "Hero")
                hero = g;
            else if (g.name == "Finger")
                finger = g;
            else if (g.name == "Hold")
                hold = g;
        }
        hat.AddComponent<HatRotate>();

        animator = hero.GetComponent<Animator>();
        animator.SetInteger("BootState",(int)Anim.Idle);
        Vector3 p= tick.transform.position;
        // z is scaled by the aspect over 1.6, e.g. 16:10 leaves it unchanged and 16:9 multiplies
        // it by about 1.11.
        p.z *= Screen.width / 1.6f /  Screen.height;
        tick.transform.position = p;
        p = hat.transform.position;
        p.z *= Screen.width / 1.6f /  Screen.height;
        hat.transform.position = p;

        Music.Play(Music.Tune.Game);
    }

    public override void SceneUpdate() {
        // Skip needs skip set and a release without drag at x over 0.85 and y under 0.2; touch y
        // counts from the screen bottom.
        if (skip && touchEnded) {
            touchEnded = false;
            if (!touchDragging)
                if (touchX > 0.85f && touchY < 0.2) {
                    State.schoolWasShown();
                    Sound.Play(Sound.Fx.Select);
                    Proceed();
                }
        }
    }

    void FixedUpdate () {  
        if (mode == Mode.Running) {
            timeTowardsNextCue += 0.02f;
            // At most one cue fires per step, and nextCue wraps to loop the script.
            if (timeTowardsNextCue >= script[nextCue].time) {
                timeTowardsNextCue = 0;
                HandleAction(script[nextCue].action);
                nextCue++;
                if (nextCue >= script.Length)
                    nextCue = 0;
            }
        }

        // A Tap's −1 target eases the finger 20% of the way toward 1 each step, and otherwise it
        // decays 20% toward 0. From 0 it passes 0.98 after about 18 steps.
        if (heroSpeedTgt == -1)
            fingerPos += (1.0f - fingerPos) * 0.2f;
        else
            fingerPos = fingerPos * 0.8f;
        finger.transform.localPosition = new Vector3(-2.5f + fingerPos,-2.3f + fingerPos,3);
        if (fingerPos > 0.98f)       
            hold.transform.localScale = new Vector3(0.03f,0.05f,1);
        else
            hold.transform.localScale = Vector3.zero;

        // Direction follows the finger: pressed means −1 and released +1, in 0.05 steps. Nothing
        // moves until Start sets a target, and a full reversal from 1 to −1 takes 40 steps.
        if (heroSpeedTgt != 0) {
            float tgt = fingerPos > 0.98f ? -1 : 1;
            if (heroSpeed > tgt)
                heroSpeed -= 0.05f;
            else if (heroSpeed < tgt)
                heroSpeed += 0.05f;
        }

        if (boss != null) {
            // Speed eases 4% per step toward the target, and the boss moves by its own speed minus
            // the hero's. It is destroyed once it drifts back past z −10.5, behind its spawn at
            // −10.
            bossSpeed0 += (bossSpeed - bossSpeed0) * 0.04f;
            Vector3 p = boss.transform.position;
            p.z -= heroSpeed * 0.2f;
            p.z += bossSpeed0 * 0.2f;
            boss.transform.position = p;
            boss.transform.rotation *= Quaternion.Euler(bossSpeed0 * 10,0,0);
            if (p.z < -10.5f) {
                Object.Destroy(boss);
                boss = null;
                bossSpeed = 0.8f;
            }
        }

        // Run animation and looping run sound play only above 0.3 in either direction.
        if (Mathf.Abs(heroSpeed) > 0.3f) {
            animator.SetInteger("BootState",(int)Anim.Run);
            Sound.Start(Sound.Fx.HeroRun);
        }
        else  {
            animator.SetInteger("BootState",(int)Anim.Idle);
            Sound.Stop(Sound.Fx.HeroRun);
        }

        // Speed +1 faces 0°, 0 faces 90° and −1 faces 180°.
        hero.transform.rotation = Quaternion.Euler(0,90-90 * heroSpeed,0);

        heroPos += heroSpeed;

        int i = 0;
        while (i < stars.Count) {
            GameObject g = stars[i];
            Vector3 p = g.transform.position;
            p.z -= heroSpeed * 0.2f;            
            g.transform.position = p;
            // A star passing z 0 counts as collected and is replaced by a burst drifting at a
            // tenth of the hero's speed.
            if (p.z > 0) {
                Sound.Play(Sound.Fx.Star);
                stars.RemoveAt(i);
                Object.Destroy(g);
                GameObject s = Item.LaunchStars(p).gameObject;
                StarsWithSpeed ss = s.AddComponent<StarsWithSpeed>();
                ss.speed = new Vector3(0,0,-heroSpeed * 0.1f);
            } else
                i++;
        }

        // Keeps pos within −2 to 2 by 4-unit jumps, e.g. −2.1 becomes 1.9.
        pos -= heroSpeed * 0.2f;
        if (pos < -2)
            pos += 4;
        else if (pos > 2)
            pos -= 4;
        road.transform.position = new Vector3(0,0,pos);
    }

    void HandleAction(Action action) {
        switch (action) {
            case Action.Start:
                heroSpeedTgt = 1;
                break;
            case Action.Tap:
                // Zeroing forward speed makes the hero turn from a standstill; Untap does the same
                // for backward speed.
                if (heroSpeed > 0)
                    heroSpeed = 0;
                Sound.Play(Sound.Fx.SwipeRight,0.5f,0.5f);
                heroSpeedTgt = -1;
                break;
            case Action.Untap:
                if (heroSpeed < 0)
                    heroSpeed = 0;
                heroSpeedTgt = 1;
                break;
            case Action.StarIn: {
                    GameObject g = (GameObject) GameObject.Instantiate(Resources.Load("Models/Hero/StarPrefab"));
                    g.transform.position = new Vector3(0,1,-10);
                    stars.Add(g);
                    g.AddComponent<StarRotate>();
                }
                break;
            case Action.BossIn:
                boss = (GameObject) GameObject.Instantiate(Resources.Load("Models/Canyon/CanyonBossPrefab"));
                boss.transform.position = new Vector3(0,0.75f,-10);
                bossSpeed = 1.2f;
                break;
            case Action.BossOut:
                bossSpeed = 0.5f;
                break;
            case Action.TickEarly:
                // TickEarly shows the skip tick only when State.school is 1, and TickLate always
                // does. skip makes the confirm sound play only the first time.
                if (State.school == 1) {
                    if (!skip)
                        Sound.Play(Sound.Fx.Confirm);
                    skip = true;
                    tick.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                }
                break;
            case Action.TickLate:
                if (!skip)
                    Sound.Play(Sound.Fx.Confirm);
                skip = true;
                tick.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                break;
        }
    }
}
