/*
 * Base for powerups. Start lifts the object one unit and, when enabled, spawns a flare tinted
 * through the material. While idle it pulses and spins. After TouchedByHero it grows, then
 * shrinks, and destroys itself. The field t drives both phases, so a touch resets it to 0. The
 * flare is not parented, so it is removed separately on touch and in OnDestroy.
 */
using UnityEngine;

public class Powerup : Item
{
    protected float t;
    GameObject flare;
    protected bool collected;
    Color tint;
    bool useFlare;

    /// <summary>
    /// Subclasses pass their tint and flare flag here; the constructor only stores them.
    /// </summary>
    public Powerup(Color c, bool _useFlare = true)
    {
        useFlare = _useFlare;
        tint = c;
    }
    // Use this for initialization
    public void Start()
    {
        Vector3 position = transform.position;
		position.y += 1f;
		transform.position = position;


		if (!useFlare)
			return;

		flare = (GameObject)Instantiate(Resources.Load("Models/Hero/FlarePrefab"));
		flare.AddComponent<Flare>();
		flare.transform.position = position;
		flare.GetComponent<MeshRenderer>().material.SetColor("_TintColor", tint);
    }

    void FixedUpdate()
    {
		if (collected) {
			t += 0.12f;
			float size = 1f / ((t - 1f) * (t - 1f) * 0.66f + 0.33f);
			transform.localScale = new Vector3 (size, size, Mathf.Min(1f, size * 2f));

			if (t > 4f) {
				Destroy (gameObject);
				return;
			}
		} else {
			t += 0.09f;
			// The idle pulse runs from 0.9 to 1.1 on x and y, while z stays 1.
			float size = 0.9f + 0.2f * Mathf.Abs (Mathf.Sin (t));
			transform.rotation *= Quaternion.Euler (0f, 0f, 1.3f);
			transform.localScale = new Vector3 (size, size, 1f);
		}
    }

    public override GameObject TouchedByHero(Hero hero)
    {
    	collected = true;
		Item.LaunchSparkles (transform.position);
		Sound.Play (Sound.Fx.Powerup);
		if (flare)
			Destroy (flare);
		flare = null;
        t = 0;

        return null;
    }

	void OnDestroy()
	{
		if (flare)
			Destroy (flare);
		flare = null;
	}
}
