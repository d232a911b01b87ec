/*
 * Scrolls the credits text as single letters on a circle of radius 6 around this object, spawning
 * one character at a time and cycling the text forever. Each Letter advances its angle every fixed
 * step, fades in after entering, fades out before leaving, and then destroys its object.
 * FixedUpdate first moves and removes letters, then counts trail down as the angular gap still
 * needed before the next character may spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class Credits : MonoBehaviour {

    class Letter {
        public GameObject g;
        TextMesh textMesh;
        const float cut = 0.75f;

        float v;

        /// <summary>
        /// Places the character at angle v0 plus the fade margin and returns an angular width from
        /// its rendered half-width, read before parenting and scaling; the caller uses it as
        /// spacing.
        /// </summary>
        public float Create(char ch,  Object pf, float v0, Transform parent) {
            v = v0 + cut;
            g = (GameObject)Instantiate(pf);
            textMesh = g.GetComponent<TextMesh>();
            textMesh.text = "" + ch;
            float extents = g.GetComponent<Renderer>().bounds.extents.x;
            g.transform.parent = parent;
            g.transform.localScale = new Vector3(0.1f,0.2f,0.1f);     
            g.layer =  Menu.MenuLayerReflected;
            Update(0);
            return extents * 0.035f;
        }

        public bool Update(float dv) {
            v += dv;
            g.transform.localPosition = new Vector3(-Mathf.Sin(v) * 6f,3,-Mathf.Cos(v) * 6f);
            g.transform.localRotation = Quaternion.Euler(0, v * Mathf.Rad2Deg,0);
            // Alpha rises from 0 at angle cut to 1 at 2·cut, and falls back to 0 over the last
            // 2·cut before 2π−cut; with cut 0.75 a letter is fully opaque from 1.5 to about 4.78
            // rad.
            if (v >= Mathf.PI * 2 - 2 * cut)                
                textMesh.color = new Color(1,1,1,((Mathf.PI * 2 - cut) - v) / cut);
            else
                textMesh.color = new Color(1,1,1,Mathf.Min(1f, (v - cut) / cut));
            // Past 2π−cut the letter is fully transparent, so its object is destroyed and false
            // tells the caller to drop it.
            if (v >= Mathf.PI * 2 - cut) {                
                Object.Destroy(g);
                g = null;
                textMesh = null;
                return false;
            }
            return true;
        }

    }

    static string credits = "Idea & Design: Alex Sample\n" +
                           "Programming: Alex Sample\n" +
                           "2D & 3D Artwork: Alex Sample\n" +
                           "Music & Sound Effects: Alex Sample\n" +
                           "Producer: Alex Sample\n" +
                           "\n" +
                           "© Copyright 2019 by Sample Studio\n" +
                           "All Rights Reserved\n" +
                           "www.samplestudio.example\n" +
                           "\n";

    Object pf;
    int n;
    List<Letter> letters = new List<Letter>();
    float trail;

    void Start () {
        pf = Resources.Load("Models/Menu/Letter2Prefab");
    }
    
    void FixedUpdate () {
        int i = 0;
        while (i < letters.Count) {
            if (!letters[i].Update(0.02f))
                letters.RemoveAt(i);
            else
                i++;
        }
        // This matches the 0.02 rad each letter moves per step, so trail measures the remaining
        // gap in radians.
        trail -= 0.02f;
        if (trail <= 0) {
            Letter l = new Letter();
            if (credits[n] == '\n') {
                // A newline spawns nothing and just leaves a 0.5 rad gap.
                trail += 0.5f;
            } else {
                // −trail is the overshoot past zero, so the letter starts that far along. trail
                // then gets the letter's full width, and the letter is pulled back by half of it,
                // centring it in its slot.
                float t = l.Create(credits[n],pf,-trail,this.gameObject.transform);
                trail += t;
                l.Update(-t * 0.5f);          
                letters.Add(l);
            }
            n++;
            // Wrapping to 0 restarts the text.
            if (n >= credits.Length)
                n = 0;
        }
    }

}
