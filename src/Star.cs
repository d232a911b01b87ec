/*
 * A regular star lifted half a unit that turns speed degrees about z each fixed step. Touching it
 * adds one star, or three after Tripple. Tripple hides the star's own mesh and adds three orbiting
 * child stars.
 */
using UnityEngine;

public class Star : Item
{
    bool trippled;
    float speed = 4f;

    void FixedUpdate()
    {
        transform.rotation *= Quaternion.Euler(0f, 0f, speed);
    }
    public override bool isStar()
    {
        return true;
    }

    public void Start()
    {
        Vector3 pos = transform.position;
        pos.y += 0.5f;
        transform.position = pos;
		// The starting yaw is (x + z) * 10, so neighbouring stars are out of phase.
		transform.rotation = Quaternion.Euler(0f, (pos.x + pos.z) * 10f, 0f) * transform.rotation;
    }


    public override GameObject TouchedByHero(Hero hero)
    {
		Item.LaunchStars (transform.position);
        if (trippled)
        {
            Sound.Play(Sound.Fx.Star3);
            hero.level.overlay.AddStars(3);
        }
        else
        {
            Sound.Play(Sound.Fx.Star);
            hero.level.overlay.AddStars(1);
        }

        Destroy(gameObject);

        return null;
    }

    public override void Tripple(Tile t)
    {
        if (trippled)
            return;

        trippled = true;
        Item.LaunchSparkles(transform.position);
        
        // Volume fades with vertical distance to the hero: full at the same height, 0.75 at 5
        // units, and silent at 20 units or more.
        float distY = Mathf.Abs(transform.position.y - Level.hero.transform.position.y) / (20);
        float volume = 1f - distY;
        if (volume > 0)
        {
            Sound.Play(Sound.Fx.StarTripple, volume);
        }


        for (int i = 0; i < 3; i++)
        {
            GameObject child = (GameObject)Instantiate(Resources.Load("Models/Hero/StarPrefab"));
            child.transform.SetParent(transform);
            float angle = i * Mathf.PI * 0.667f;
            child.transform.localPosition = new Vector3(0.5f * Mathf.Sin(angle), 0.5f * Mathf.Cos(angle), 0);
            child.transform.localRotation = Quaternion.identity;
            // The children receive 4, 5 and 6 as their z speed.
            child.AddComponent<StarRotate>().setSpeedZ(4 + i);
        }

        gameObject.GetComponent<MeshRenderer>().enabled = false;
        // The parent's reversed spin swings the children, which sit in its local xy plane, around
        // it.
        speed = -1f;
    }
}
