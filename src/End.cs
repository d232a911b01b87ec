/*
 * Runs the end-of-game tally screen. Start puts the level snapshot on the camera's EndBoard, adds
 * a waving backdrop and a boss model, and builds icon-and-digit counters for coins, stars and
 * holes. It saves the final coin total to State at once, so the later animation is only display.
 * FixedUpdate then steps through Pre, Stars, Mid, Holes and Post, moving stars and then holes into
 * the coin counter a batch per step with a coin sound. In Post it proceeds to "Achievement" when
 * State.gotHighScore is set, otherwise to the default next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class End : Scene
{
	/// <summary>
	/// Euler-angle offsets added to each counter's digit rotation, so each row of digits can tilt
	/// differently.
	/// </summary>
	private Vector3 coinAdjust = new Vector3(20f, 40f, 0);
	private Vector3 starAdjust = new Vector3(-10f, 40f, 0);
	private Vector3 holeAdjust = new Vector3(-10f, 40f, 0);
	/// <summary>
	/// Number of fixed steps given to the star and hole tallies, also used to size the per-step
	/// batch.
	/// </summary>
	private const int starTime = 100;
	private const int holeTime = 75;

	enum Stage {
		Pre, Stars, Mid, Holes, Post
	}

	private Vector3 coinPos;
	private Vector3 starPos;
	private Vector3 holePos;
	private Object pfCoin;
	private Object pfStar;
	private Object pfHole;
	/// <summary>
	/// Current digit objects for each counter, so that SetCount can destroy them before drawing the
	/// new value.
	/// </summary>
	private List<GameObject> starCount = new List<GameObject>();
	private List<GameObject> holeCount = new List<GameObject>();
	private List<GameObject> coinCount = new List<GameObject>();
	private int coins;
	private int stars;
	private int holes;
	private int count;
	private Stage stage;
	private int starsPerTick;
	private int holesPerTick;

	public End () : base ("Menu") {
	}

	public override void Start ()
	{
		base.Start();
		Sound.Set(Sound.Fx.Coin, "coin");
		foreach (Transform child in Camera.main.transform) {
			if (child.gameObject.name == "EndBoard") {
				MeshRenderer mr = child.gameObject.GetComponent<MeshRenderer>();
				Material[] mats = mr.materials;
				// The materials array is edited and assigned back, because the getter returns a
				// copy of the array.
				mats[1].mainTexture = Level.snapshotTexture;
				mr.materials = mats;
			}
		}
		// X positions scale with the aspect ratio so the counters keep their place relative to the
		// screen width.
		float ratio = (float)Screen.width / (float)Screen.height;
		starPos = new Vector3(0.15f*ratio, 0.14f, 0.3f);
		holePos = new Vector3(0.15f*ratio, 0.09f, 0.3f);
		coinPos = new Vector3(0.15f*ratio, -0.115f, 0.3f);
		Vector3 heroPos = new Vector3(0.14f*ratio, -0.12f, 0.3f);

		GameObject velvet = (GameObject)Object.Instantiate(Resources.Load("Models/Hero/VelvetPrefab"));
		velvet.transform.parent = Camera.main.transform;
		velvet.transform.rotation = Quaternion.Euler(180f, 0f, 0f);
		velvet.transform.position = new Vector3(0f, 0f, 25f);
		velvet.transform.localScale = new Vector3(ratio*23f, 23f, 1f);
		velvet.AddComponent<Wave>();

		Camera.main.clearFlags = CameraClearFlags.SolidColor;
		Camera.main.backgroundColor = Color.black;
		RenderSettings.fogColor = Color.black;
		RenderSettings.ambientLight = new Color(0.15f, 0.2f, 0.25f);
		RenderSettings.ambientIntensity = 0.2f;
		RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;

		pfCoin = Resources.Load("Models/Hero/CoinPrefab");
		pfStar = Resources.Load("Models/Hero/StarPrefab");
		pfHole = Resources.Load("Models/Hero/HoleIconPrefab");
		coins = State.coins;
		stars = State.score;
		holes = State.holes;
		// Saved before the animation, so leaving early still keeps the full award.
		State.SetCoinsAfterGame(State.coins + State.score + State.holes);
		starsPerTick = 0;
		// Smallest batch that finishes within starTime steps, that is ceil(stars/100) with a
		// minimum of 1. For 250 stars the loop stops at 3, and the tally ends after 84 steps.
		do { starsPerTick++; } while (stars > starTime*starsPerTick);
		holesPerTick = 0;
		do { holesPerTick++; } while (holes > holeTime*holesPerTick);
		SetIcon(ref coinPos, pfCoin);
		SetIcon(ref starPos, pfStar);
		// The hole icon alone is drawn 0.02 lower. The y shift is undone so its digits line up
		// with the row, while SetIcon's 0.05 leftward x shift is kept.
		holePos.y -= 0.02f;
		SetIcon(ref holePos, pfHole).setSpeedY(1.25f);
		holePos.y += 0.02f;
		SetCount(coins, coinPos, coinCount, coinAdjust);
		SetCount(stars, starPos, starCount, starAdjust);
		SetCount(holes, holePos, holeCount, holeAdjust);

		GameObject boss = (GameObject)Object.Instantiate(Resources.Load("Models/Highrise/HighriseBossPrefab"));
		boss.transform.parent = Camera.main.transform;
		boss.transform.localPosition = heroPos * 18f;
		boss.transform.localRotation = Quaternion.Euler(-110f, -130f, -3f);
		Music.Play(Music.Tune.End);
	}

	/// <summary>
	/// Places one digit in camera space and moves offset 0.03 to the left, so the next, more
	/// significant digit sits to its left.
	/// </summary>
	private GameObject SetDigit(ref Vector3 offset, int i, Vector3 adjust)
	{
		GameObject o = Digits.get(i);
		o.transform.SetParent(Camera.main.transform);
		o.transform.localPosition = offset;
		offset += new Vector3(-0.03f, 0f, 0f);
		o.transform.localScale = new Vector3(0.07f, 0.07f, 0.07f);
		o.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 180f)+adjust);
		o.layer = 8;
		return o;
	}

	/// <summary>
	/// Keeps the prefab's own rotation across the reparenting, moves pos left past the icon for the
	/// digits, and adds a StarRotate spinner.
	/// </summary>
	private StarRotate SetIcon(ref Vector3 pos, Object prefab)
	{
		GameObject o = (GameObject)Object.Instantiate(prefab);
		Quaternion q = o.transform.localRotation;
		o.transform.SetParent(Camera.main.transform);
		o.transform.localPosition = pos;
		o.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		o.transform.localRotation = q;
		o.layer = 8;
		pos += new Vector3(-0.05f, 0f, 0f);
		return o.AddComponent<StarRotate>();
	}

	private void SetCount(int i, Vector3 pos, List<GameObject> digits, Vector3 adjust)
	{
		foreach(GameObject d in digits) {
			Destroy(d);
		}
		// Digits are emitted from least significant upward, so 305 gives 5, 0 and 3 placed right
		// to left. Zero still draws a single 0.
		digits.Add(SetDigit(ref pos, i%10, adjust));
		while (i >= 10){
			i /= 10;
			digits.Add(SetDigit(ref pos, i%10, adjust));
		}
	}

	public void FixedUpdate ()
	{
		switch (stage) {
		case Stage.Pre:
			// Pre waits starTime+1 steps before tallying begins.
			if (++count > starTime) {
				count = 0;
				stage = Stage.Stars;
			}
			break;
		case Stage.Stars:
			int inc = starsPerTick;
			// Clamps the batch to what remains, so the last step never takes the count below zero.
			if (inc > stars)
				inc = stars;
			if (inc > 0) {
				// The coin sound plays only on steps where count is a multiple of 4, not on every
				// step.
				if ((count & 0x03) == 0x00) {
					Sound.Play(Sound.Fx.Coin);
				}
				stars -= inc;
				coins += inc;
				SetCount(coins, coinPos, coinCount, coinAdjust);
				SetCount(stars, starPos, starCount, starAdjust);
			}
			// Stars lasts a fixed starTime+1 steps. The batch size guarantees the tally ends
			// within that time.
			if (++count > starTime) {
				count = 0;
				stage = Stage.Mid;
			}
			break;
		case Stage.Mid:
			// A pause of 51 steps between the two tallies.
			if (++count > 50) {
				count = 0;
				stage = Stage.Holes;
			}
			break;
		case Stage.Holes:
			inc = holesPerTick;
			if (inc > holes)
				inc = holes;
			if (inc > 0) {
				if ((count & 0x03) == 0x00) {
					Sound.Play(Sound.Fx.Coin);
				}
				holes -= inc;
				coins += inc;
				SetCount(coins, coinPos, coinCount, coinAdjust);
				SetCount(holes, holePos, holeCount, holeAdjust);
			}
			if (++count > holeTime) {
				count = 0;
				stage = Stage.Post;
			}
			break;
		case Stage.Post:
			// Checking equality makes Proceed run exactly once, even though count keeps rising
			// afterwards.
			if (++count == 50) {
				if (State.gotHighScore)
					Proceed("Achievement");
				else
					Proceed(null);
			}
			break;
		}
	}
}
