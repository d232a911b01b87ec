/*
 * Sound keeps one AudioSource per effect slot, configured by Set with a clip loaded from the
 * Resources "Sounds/" folder; every play, start, stop and volume call reads that slot's clip and
 * settings. A null slot means the effect is silent, and every method except Set and None skips it.
 * Music owns a single source and only reloads when a different tune is requested. All sound
 * effects are gated by State.sound and music by State.music, and both kinds of source survive
 * scene loads.
 */
using UnityEngine;
using System;




public class Sound {

    /// <summary>
    /// NumFx must stay last because its value sizes the slot array, so new effects go above it.
    /// </summary>
    public enum Fx {
        SwipeLeft,
        SwipeRight,
        Cancel,
        Deny,
        Select,
        Confirm,
        Ask,
        Coin,
        Glass,
        Tick,
        Powerup,

        Star,
        Star3,
        StarTripple,
        Achieve,

        Failure,
        Success,

        HeroIdle,
        HeroRun,
        HeroHole,
        HeroLand,
        HeroImpact,
        HeroShield,
        HeroShieldOut,
        HeroShieldWarn,

        Laser,
        Strobo,

        Rocket1,
        Rocket2,

        Seagull,
        Pigeon,

        Blocker1,
        Blocker2,
        Blocker3,
        Blocker4,

        BossRun,
        BossIdle,
        BossImpact,
        BossHop,

        NumFx
    };
    
    /// <summary>
    /// Created on first None or Set and indexed by (int)Fx.
    /// </summary>
    static AudioSource[] fxs = null;

    /// <summary>
    /// Clears the slot so later plays are skipped; the old AudioSource object is left in place.
    /// </summary>
    public static void None(Fx fx) {
        if (fxs == null)
            fxs = new AudioSource[(int)Fx.NumFx];
        fxs [(int)fx] = null;
    }


    public static void Set (Fx fx, string name, float vol=1, bool loop=false, float pitch=1) {

        if (fxs == null)
            fxs = new AudioSource[(int)Fx.NumFx];
        AudioSource s = fxs [(int)fx];
        // The first Set for a slot builds a persistent source; its name starts empty so the
        // comparison below always loads the clip the first time.
        if (s == null) {
            GameObject obj = new GameObject ();
            obj.transform.position = Vector3.zero;
            s = obj.AddComponent<AudioSource> ();
            s.name = string.Empty;
            UnityEngine.Object.DontDestroyOnLoad (obj);
            fxs [(int)fx] = s;
        }
        // The clip is reloaded only when the name changes, so calling Set at every scene start
        // with the same name just refreshes pitch, volume and loop.
        if (name != s.name) {
            s.clip = (AudioClip)Resources.Load ("Sounds/" + name);
            s.name = name;
        }
        s.pitch = pitch;
        s.volume = vol;
        s.loop = loop; 
    }

    public static void StopLoops() {
        if (fxs == null) return;
        for (int i = 0; i < (int)Fx.NumFx; i++)
            if (fxs [i] != null && fxs [i].loop) fxs [i].Stop ();
    }


    /// <summary>
    /// Vertical distance weighs 2.5 times horizontal; e.g. offset (4, 2, 6) gives f = (1 + 0.5) / 5
    /// = 0.3 and volume 0.3 * vol * 0.7 = 0.21 * vol, while f reaching 1 plays nothing.
    /// </summary>
    public static void PlayDist(Fx fx, Vector3 pos, float pitch=1, float vol=1) {
        pos -= Level.hero.transform.position;
        if (pos.x < 0) pos.x = -pos.x;
        if (pos.y < 0) pos.y = -pos.y;
        if (pos.z < 0) pos.z = -pos.z;

        float f = (0.1f * (pos.x + pos.z) + 0.25f * pos.y) / 5;
        if (f >= 1) return;
        Play (fx, pitch * UnityEngine.Random.Range (0.8f, 1.2f), 0.3f * vol * (1-f));
    }

    public static void PlayR(Fx fx) {
        Play (fx, UnityEngine.Random.Range(0.85f, 1.15f), 1);
    }

    /// <summary>
    /// Uses a throwaway source so each shot can have its own pitch (multiplied by the slot pitch)
    /// without changing the shared one; it is destroyed after clip length over pitch, e.g. a 2 s
    /// clip at pitch 0.8 lives 2.5 s.
    /// </summary>
    public static void Play(Fx fx, float pitch, float vol) {
        if (!State.sound) return;

        AudioSource s = fxs [(int)fx];
        if (s == null)
            return;

        GameObject obj = new GameObject ();
        obj.transform.position = Vector3.zero;
        AudioSource s2 = obj.AddComponent<AudioSource> ();
        s2.pitch = pitch * s.pitch;
        
        s2.PlayOneShot (s.clip, vol * s.volume);
        UnityEngine.Object.Destroy (obj, s.clip.length / s2.pitch);
    }

    /// <summary>
    /// Plays on the shared source, so the slot's own pitch applies and its volume scales vol.
    /// </summary>
    public static void Play(Fx fx, float vol=1) {
        if (!State.sound) return;
        if (fxs[(int)fx] == null) return;
        fxs[(int)fx].PlayOneShot (fxs[(int)fx].clip, fxs[(int)fx].volume * vol);               
    }
    /// <summary>
    /// Uses Play for looping sources and does nothing if already playing, so calling it every frame
    /// does not restart the sound.
    /// </summary>
    static public void Start(Fx fx) {
        if (!State.sound) return;
        if (fxs[(int)fx] == null) return;
        if (fxs[(int)fx].isPlaying) return;
        fxs[(int)fx].Play ();        
    }
    static public void Stop(Fx fx) {
        if (!State.sound) return;
        if (fxs[(int)fx] == null) return;
        if (!fxs[(int)fx].isPlaying) return;
        fxs[(int)fx].Stop ();        
    }

    /// <summary>
    /// Changing the slot volume also scales every later one-shot of that effect.
    /// </summary>
    public static void SetVolume(Fx fx, float v) {
        if (!State.sound) return;
        if (fxs[(int)fx] == null) return;
        fxs [(int)fx].volume = v;
    }
    public static void SetVolumeAndPitch(Fx fx, float v, float p) {
        if (!State.sound) return;
        if (fxs[(int)fx] == null) return;
        fxs [(int)fx].volume = v;
        fxs [(int)fx].pitch = p;
    }

}



public class Music {

    public enum Tune {
        None,
        Menu,
        Game,
        End,
        Highscore
    };


    static AudioSource tunePlayer;
    static Tune tune = Tune.None;

    /// <summary>
    /// With music switched off any request becomes None, which stops the current tune; asking for
    /// the tune already set returns without restarting it.
    /// </summary>
    public static void Play(Tune t) {
        if (!State.music) t = Tune.None;
        if (t == tune)
            return;
        if (tunePlayer != null)
            tunePlayer.Stop ();
        else {
            GameObject obj = new GameObject ();
            obj.transform.position = Vector3.zero;
            tunePlayer = obj.AddComponent<AudioSource> ();
            UnityEngine.Object.DontDestroyOnLoad (obj);
        }

        tune = t;
        switch (tune) {
        // None leaves the player stopped with no clip started.
        case Tune.None: return;

        case Tune.Menu: 
            tunePlayer.clip = (AudioClip)Resources.Load ("Music/DownMenu", typeof(AudioClip));
            tunePlayer.loop = true;
            break;

        case Tune.Game:
            tunePlayer.clip = (AudioClip)Resources.Load ("Music/DownGame", typeof(AudioClip));
            tunePlayer.loop = true;
            break;

        case Tune.End:
            tunePlayer.clip = (AudioClip)Resources.Load ("Music/DownEnd", typeof(AudioClip));
            tunePlayer.loop = false;
            break;

        case Tune.Highscore:
            tunePlayer.clip = (AudioClip)Resources.Load ("Music/DownHighscore", typeof(AudioClip));
            tunePlayer.loop = false;
            break;
        }
        // Resets pitch so a value set through Pitch for the previous tune does not carry over.
        tunePlayer.volume = 1;
        tunePlayer.pitch = 1;
        tunePlayer.Play ();
    }

    /// <summary>
    /// Ignored until a tune other than None has been started.
    /// </summary>
    public static void Pitch (float p) {
        if (tunePlayer != null &&  tune != Tune.None)
            tunePlayer.pitch = p;
    }

}
