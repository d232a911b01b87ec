/*
 * Base class for objects on tiles that a hero or the boss can touch. The default hooks destroy the
 * item and return null, and Tripple does nothing until a subclass overrides it. Static helpers
 * spawn effect prefabs at a given position. Each prefab is loaded from Resources on first use
 * through prep and kept in a static field for later launches. Particle effects get
 * ParticleSystemAutoDestroy, so they remove themselves once finished. The bubble quad is only
 * scaled and gets no such component.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	/// <summary>
	/// Each Euler angle is uniform in [-a, a]; the default 180 allows any orientation.
	/// </summary>
	public static Quaternion RandomQuaternion(float a = 180)
	{
		return Quaternion.Euler (
			Random.Range(-a, a), Random.Range(-a, a), Random.Range(-a, a)
		);
	}

    // is not a dude one can walk onto
    public virtual bool IsBlocking()
    {
        return false;
    }
    

    // Handle if a hero touches this item
    public virtual GameObject TouchedByHero(Hero hero)
    {
        Destroy(gameObject);
        return null;
    }

    public virtual GameObject RunOverByBoss(Boss boss)
    {
        Destroy(gameObject);
        return null;
    }

    public virtual void Tripple(Tile t) 
    {
    }


    public virtual bool isStar()
    {
        return false;
    }


    // -------------------------------------------------------

    static Object stars;
    static Object sparkles;
    static Object dustMini;
    static Object dustSmall;
    static Object dustBig;
    static Object dustHuge;
	static Object bossImpact;
	static Object sparks;
	static Object bubble;
	static Object waterDustSmall;

	/// <summary>
	/// Unity's bool test on Object also treats a destroyed asset as missing. If the path fails to
	/// load, o stays null and the next call tries again.
	/// </summary>
	static Object prep(ref Object o, string name)
	{
		if (!o)
			o = Resources.Load (name);
		return o;
	}

	/// <summary>
	/// The rotation is reset to identity, overriding the rotation stored in the prefab.
	/// </summary>
	static GameObject LaunchPS(Vector3 pos, Object prefab)
	{
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.transform.position = pos;
		obj.transform.rotation = Quaternion.identity;
		obj.AddComponent<ParticleSystemAutoDestroy>();
		return obj;
	}

	/// <summary>
	/// Size scales all three axes equally.
	/// </summary>
	static GameObject LaunchQuad(Vector3 pos, float size, Object prefab)
	{
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.transform.position = pos;
		obj.transform.rotation = Quaternion.identity;
		obj.transform.localScale = new Vector3 (size, size, size);
		return obj;
	}

	public static GameObject LaunchStars(Vector3 pos)
	{
		return LaunchPS (pos, prep (ref stars, "Models/Hero/StarCollectPrefab"));
	}

	public static GameObject LaunchSparkles(Vector3 pos)
	{
		return LaunchPS (pos, prep (ref sparkles, "Models/Hero/PowerupCollectPrefab"));
	}

	public static GameObject LaunchDustMini(Vector3 pos)
	{
		return LaunchPS (pos, prep (ref dustMini, "Textures/Effects/DustMini"));
	}

	public static GameObject LaunchDustSmall(Vector3 pos)
	{
		return LaunchPS (pos, prep (ref dustSmall, "Textures/Effects/DustSmall"));
	}
	public static GameObject LaunchWaterDustSmall(Vector3 pos)
	{
		return LaunchPS (pos, prep (ref waterDustSmall, "Textures/Effects/WaterDustSmall"));
	}

	public static GameObject LaunchDustBig(Vector3 pos)
	{
		return LaunchPS (pos, prep (ref dustBig, "Textures/Effects/DustBig"));
	}

	public static GameObject LaunchDustHuge(Vector3 pos)
	{
		return LaunchPS (pos, prep (ref dustHuge, "Textures/Effects/DustHuge"));
	}

	public static GameObject LaunchBossImpact(Vector3 pos)
	{
		return LaunchPS (pos, prep (ref bossImpact, "Textures/Effects/BossImpact"));
	}

	public static GameObject LaunchSparks(Vector3 pos)
	{
		return LaunchPS (pos, prep (ref sparks, "Textures/Effects/Sparks"));
	}
		
	/// <summary>
	/// The caller sets the bubble's size, and nothing here removes it later.
	/// </summary>
	public static GameObject LaunchBubble(Vector3 pos, float size)
	{
		return LaunchQuad (pos, size, prep (ref bubble, "Textures/Effects/BubblePrefab"));
	}
}
