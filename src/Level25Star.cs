/*
 * A level-25 star lifted half a unit above its spawn point that turns 45 degrees every 11 fixed
 * steps. Touching it adds one star, or three once Tripple has run.
 */
using UnityEngine;

public class Level25Star : Item
{
	public override bool isStar()
	{
		return true;
	}

	void FixedUpdate()
	{
		// Count reaches 11 before resetting, so the turn happens on every 11th step.
		if (++count < 11)
			return;
		count = 0;
		transform.rotation *= Quaternion.Euler(0f, 0f, 45f);
	}

	public void Start()
	{
		Vector3 pos = transform.position;
		pos.y += 0.5f;
		transform.position = pos;
		// The starting yaw is (x + z) * 45, so neighbouring stars start at different angles.
		transform.rotation = Quaternion.Euler(0f, (pos.x + pos.z) * 45f, 0f) * transform.rotation;
	}

	public override GameObject TouchedByHero(Hero hero)
	{
		Level25.LaunchDustSmall (transform.position);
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
		// Repeated Tripple calls do nothing after the first.
		if (trippled)
			return;

		trippled = true;
		Level25.LaunchDustSmall(transform.position);

		Sound.Play(Sound.Fx.StarTripple);

		for (int i = 0; i < 3; i++)
		{
			GameObject child = (GameObject)Instantiate(Resources.Load("Models/Level25/Level25StarPrefab"));
			child.transform.SetParent(transform);
			// Steps of 0.667π (about 120 degrees) place three children evenly on a radius of 0.5.
			// As children, they are destroyed with this star when it is touched.
			float angle = i * Mathf.PI * 0.667f;
			child.transform.localPosition = new Vector3(0.5f * Mathf.Sin(angle), 0.5f * Mathf.Cos(angle), 0);
			child.transform.localRotation = Quaternion.identity;
		}

		gameObject.GetComponent<MeshRenderer>().enabled = false;
	}

	bool trippled;
	int count;
}
