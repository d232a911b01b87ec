/*
 * A flared giftbox. On touch it either awards points or starts a timed challenge, then finishes
 * through Powerup.TouchedByHero for the collect animation. ongoingChallenge is the static slot for
 * the running Challenge, which Challenge.Kill sets to null.
 */
using UnityEngine;

public class PowerupGiftbox : Powerup
{
    public PowerupGiftbox()
        : base(new Color(0.32226562f, 0.49023438f, 0.49804688f, 0.5f))
    {
    }

    static public Challenge ongoingChallenge = null;

    public override GameObject TouchedByHero(Hero hero)
    {
        // A running challenge, or one roll in three, gives points instead of starting another
        // challenge.
        if (ongoingChallenge || Random.Range(0, 3) == 0)
        {
            // yield points
            int stars = Random.Range(0, 30);
            // The roll runs 0 to 29: 0 gives 200, 1–3 give 100, 4–9 give 50, and the remaining 20
            // values give 25.
            int points = stars < 1 ? 200 : stars < 4 ? 100 : stars < 10 ? 50 : 25;
	        Level.current.overlay.AddStars(points);
            Level.current.overlay.SceneScore(transform.position, points);
        }
        else
        {
            if (pfFrame == null) pfFrame = Resources.Load("Models/Hero/TickFramePrefab");
            if (pfTick == null) pfTick = Resources.Load("Models/Hero/TickPrefab");

            if (Random.Range(0, 2) == 0)
            {
                // setup chaser challenge
                Object chaserPrefab = Level.current.getChaser();

                ongoingChallenge = new GameObject().AddComponent<Challenge>();
                ongoingChallenge.Setup(Level.current.floor.tilesPerFloor);
                // Two to four chasers. For 4, SetChallenge receives 80 and 4, and four chasers are
                // spawned.
                int chaserCount = Random.Range(2, 5);
                Level.current.overlay.SetChallenge(chaserCount * 20, chaserCount, chaserPrefab, pfFrame, pfTick, 0.025f, false);
                for (; chaserCount > 0; chaserCount--)
                {
                    Level.current.configureChaser(ongoingChallenge.SpawnChaser(chaserPrefab));
                }
            }
            else
            {
                // setup holes challenge
                if (pfHoleIcon == null) pfHoleIcon = Resources.Load("Models/Hero/HoleIconPrefab");

                ongoingChallenge = new GameObject().AddComponent<Challenge>();
                ongoingChallenge.Setup(Level.current.floor.tilesPerFloor);
                // Number runs 0 to 3, giving SetChallenge 40–100 and a count of 6–9.
                int number = Random.Range(0, 4);
                Level.current.overlay.SetChallenge(40 + number * 20, 6 + number, pfHoleIcon, pfFrame, pfTick, 0.018f, true);
            }
        }

        return base.TouchedByHero(hero);
    }

    /// <summary>
    /// Loaded on the first challenge and shared by all instances.
    /// </summary>
    static Object pfHoleIcon;
    static Object pfFrame;
    static Object pfTick;


}
