/*
 * A flareless giftbox. On touch it either awards random points or starts a timed challenge, then
 * runs its own pop-out animation. Points are chosen when a challenge is already running, or on one
 * roll in three. Otherwise a chaser or holes challenge is picked with equal odds. The challenge is
 * stored in the static PowerupGiftbox.ongoingChallenge, a slot shared with PowerupGiftbox, and its
 * timer is set to tilesPerFloor seconds.
 */
using UnityEngine;

public class Level25Giftbox : Powerup
{
	public Level25Giftbox()
		: base(Color.black, false)
	{
	}

	public override GameObject TouchedByHero(Hero hero)
	{
		if (PowerupGiftbox.ongoingChallenge || Random.Range(0, 3) == 0)
		{
			// yield points
			int stars = Random.Range(0, 22);
			// The roll runs 0 to 21: 0 gives 200 (1 in 22), 1–3 give 100, 4–9 give 50, and 10–21
			// give 25.
			int points = stars < 1 ? 200 : stars < 4 ? 100 : stars < 10 ? 50 : 25;
			Level.current.overlay.AddStars(points);
			Level.current.overlay.SceneScore(transform.position, points);

			collected = true;
			Level25.LaunchDust (transform.position);
			t = 0;
			Sound.Play (Sound.Fx.Powerup);
		}
		else
		{
			if (pfFrame == null) pfFrame = Resources.Load("Models/Hero/TickFramePrefab");
			if (pfTick == null) pfTick = Resources.Load("Models/Hero/TickPrefab");

			if (Random.Range(0, 2) == 0)
			{
				// setup chaser challenge
				Object chaserPrefab = Level.current.getChaser();
				PowerupGiftbox.ongoingChallenge = new GameObject().AddComponent<Challenge>();
				PowerupGiftbox.ongoingChallenge.Setup(Level.current.floor.tilesPerFloor);
				// Gives 2 to 4 chasers. For 3, SetChallenge receives 60 and 3, and three chasers
				// are spawned and configured.
				int chaserCount = Random.Range(2, 5);
				Level.current.overlay.SetChallenge(chaserCount * 20, chaserCount, chaserPrefab, pfFrame, pfTick, 0.025f, false);
				for (; chaserCount > 0; chaserCount--)
				{
					Level.current.configureChaser(PowerupGiftbox.ongoingChallenge.SpawnChaser(chaserPrefab));
				}
			}
			else
			{
				// setup holes challenge
				if (pfHoleIcon == null) pfHoleIcon = Resources.Load("Models/Hero/HoleIconPrefab");

				PowerupGiftbox.ongoingChallenge = new GameObject().AddComponent<Challenge>();
				PowerupGiftbox.ongoingChallenge.Setup(Level.current.floor.tilesPerFloor);
				// Number runs 0 to 3, so SetChallenge receives 40 to 100 with a count of 6 to 9.
				int number = Random.Range(0, 4);
				Level.current.overlay.SetChallenge(40 + number * 20, 6 + number, pfHoleIcon, pfFrame, pfTick, 0.018f, true);
			}

			collected = true;
			Level25.LaunchDust (transform.position);
			Sound.Play (Sound.Fx.Powerup);
			t = 0;
		}


		return null;
	}

	void FixedUpdate()
	{
		if (collected)
		{
			t += 0.12f;
			// Grow-then-shrink curve: about 1.01 at t=0, 3.03 at the peak at t=1, and 0.16 at t=4.
			// Z is capped at 1.
			float size = 1f / ((t - 1f) * (t - 1f) * 0.66f + 0.33f);
			transform.localScale = new Vector3 (size, size, Mathf.Min(1f, size * 2f));

			// At 0.12 per step, t passes 4 on the 34th step after the touch.
			if (t > 4f)
			{
				Destroy (gameObject);
				return;
			}
		}
		else
		{
			// Count reaches 26 before resetting, so the box turns 45 degrees about z every 26
			// fixed steps.
			if (++count > 25) {
				count = 0;
				transform.rotation *= Quaternion.Euler (0f, 0f, 45f);
			}
		}
	}

	static Object pfHoleIcon;
	static Object pfFrame;
	static Object pfTick;
	int count;
}
