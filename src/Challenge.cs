/*
 * Runs the countdown for a timed challenge. Setup stores the seconds and Start reads them, so
 * Setup has to be called first; the giftboxes call it right after AddComponent. Start builds a
 * clock under the main camera, with a child screen that holds the digit objects rebuilt by Set.
 * Each fixed step, FixedUpdate subtracts 0.02. When the whole second changes it redraws the digits
 * and plays a tick. It also wobbles the clock and pulses the screen in the last ten seconds. Below
 * zero it calls Kill, which clears PowerupGiftbox.ongoingChallenge and destroys the clock, every
 * chaser from SpawnChaser and itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge : MonoBehaviour
{
	Object pfClock;
	List<GameObject> digits = new List<GameObject>();
	GameObject clock;
	GameObject clockScreen;
	Quaternion clockRotation;
	float time;
	public List<GameObject> chasers = new List<GameObject>();

    public void Setup(int seconds)
    {
        time = seconds;
    }



	void AddDigit(int value, float offset)
	{
		GameObject obj = Digits.get(value);
		obj.transform.SetParent(clockScreen.transform);
		// One unit of offset moves the digit half a unit along negative local x. Set passes
		// offsets centred on zero, so three digits use -1, 0 and 1.
		obj.transform.localPosition = new Vector3(offset * -0.5f, 0.3f, 0);
		obj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		obj.transform.localRotation = Quaternion.identity;
		obj.layer = 8;
		digits.Add(obj);
	}

    /// <summary>
    /// Splits s into hundreds, tens and ones: 125 gives h=1, m=2, s=5. The old digit objects are
    /// destroyed first, so the list only holds the current number.
    /// </summary>
    void Set(int s)
    {
		foreach (GameObject digit in digits) Destroy (digit);
		digits.Clear ();

		int h = s / 100;
		s -= h * 100;
		int m = s / 10;
		s -= m * 10;

		// The start offset centres the number. For 42, h=0 and m=4, so the tens sit at -0.5 and
		// the ones at 0.5.
		float offset = h > 0 ? -1 : (m > 0 ? -0.5f : 0);

		if (h > 0)
		{
			AddDigit(h, offset);
			offset++;
		}
		// The tens digit is kept whenever hundreds are shown, so 105 still draws its middle zero.
		if (h > 0 || m > 0)
		{
			AddDigit(m, offset);
			offset++;
		}
		AddDigit(s, offset);
    }


    public void Start()
    {
		// setup clock
        clock = (GameObject)Instantiate(Resources.Load("Models/UI/ClockPrefab"));
		// The tilted base rotation is stored so FixedUpdate can add a yaw wobble without the
		// rotations building up.
		clockRotation = clock.transform.localRotation * Quaternion.Euler(-20f, 0f, 50f);

        clock.transform.SetParent(Camera.main.transform);
        // X is scaled by the aspect ratio so the clock keeps its place near the left edge on wider
        // screens.
        float scale = (float)Screen.width / (float)Screen.height;
        clock.transform.localPosition = new Vector3(-0.14f * scale, -0.13f, 0.3f);
        clock.transform.localScale = new Vector3(0.025f, 0.025f, 0.025f);
		clock.layer = 8;

		// The digits go on a separate child so the last-ten-seconds pulse scales them without
		// scaling the clock.
		clockScreen = new GameObject ();
		clockScreen.transform.SetParent (clock.transform);
		clockScreen.transform.localPosition = Vector3.zero;
		clockScreen.transform.localRotation = Quaternion.identity;
		clockScreen.transform.localScale = new Vector3 (1f, 1f, 1f);

        Set((int)time);
    }

	/// <summary>
	/// Maps a phase t in [0,1) to a yaw. It holds 10, smoothsteps down to -10, holds -10, then
	/// smoothsteps back to 10, so t=1 matches t=0. At t=0.375, u=0.5 gives a yaw of 0.
	/// </summary>
	float tilt(float t)
	{
		if (t < 0.25f)
			return 10f;
		if (t < 0.5f)
		{
			float u = (t - 0.25f) / 0.25f;
			return (1f - 2f * u * u * (3f - 2f * u)) * 10f; // quick smooth from 10 down to -10
		}
		if (t < 0.75f)
			return -10f;
		
		float u2 = (t - 0.75f) / 0.25f;
		return (-1f + 2f * u2 * u2 * (3f - 2f * u2)) * 10f; // to make it go up to 10 so it wraps perfectly
	}

    public void Kill()
    {
		clock.AddComponent<PopOutAndDie>();
		Sound.Play(Sound.Fx.Failure);

		PowerupGiftbox.ongoingChallenge = null;
        Level.current.overlay.ClearChallenge();
		foreach (GameObject o in chasers) {
			Item.LaunchDustBig (o.transform.position);
			Destroy (o);
		}
		Destroy (gameObject);
    }
        
    public void FixedUpdate()
    {
		// A negative time means Kill has already run, so it is not run again.
		if (Level.suspended || time < 0)
			return;

		// Assumes Unity's default fixed timestep of 0.02 s, so time counts seconds.
		const float step = 0.02f;

		int prevTime = (int)time;
		time -= step;

        if (time < 0)
        {
			Kill ();
        }
        else
        {
            int newTime = (int)time;
            if (prevTime != newTime)
            {
				Set((int)time);
				// Pitch is 0.4 at ten seconds or more and rises to 1 at zero. At 5 s it is 1 - 0.6
				// * 0.5 = 0.7.
				float pitch = 1f - 0.6f * Mathf.Min(1f, time / 10f);
                // The second argument alternates between 1.1 and 0.9 on even and odd seconds.
                Sound.Play(Sound.Fx.Tick, (newTime & 1) == 0 ? 1.1f : 0.9f, pitch);
            }

			// One wobble cycle takes two seconds. At time 3.25, t = 2.125, and the fractional
			// 0.125 gives a yaw of 10.
			float t = time / 2f + 0.5f;
			t -= (int)t;
			clock.transform.localRotation = clockRotation * Quaternion.Euler(0f, tilt(t), 0f);

			if (time <= 10f)
			{
				// Growth goes from 0 to 1 as time falls from 10 to 0. The cosine term is 0 on
				// whole seconds and 2 on half seconds. At 4.5 s the scale is 1 + 1.5 * 0.55 * 2 =
				// 2.65.
				float t2 = (10f - time)  / 10f;
				t2 *= 1f - Mathf.Cos (time * Mathf.PI * 2f);
				t2 = 1f + 1.5f * t2;
				
				clockScreen.transform.localScale = new Vector3 (t2, t2, t2);
			}
        }
    }

    /// <summary>
    /// Registering the chaser here means Kill destroys it along with the clock.
    /// </summary>
    public GameObject SpawnChaser(Object prefab)
    {
		GameObject chaser = (GameObject)Instantiate(prefab);
        chasers.Add(chaser);
        return chaser;
    }
}
