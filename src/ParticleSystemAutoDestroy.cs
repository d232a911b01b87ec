/*
 * Destroys its object once the ParticleSystem is no longer alive; an object without a
 * ParticleSystem is left alone.
 */
using UnityEngine;


public class ParticleSystemAutoDestroy : MonoBehaviour
{
	private ParticleSystem ps;

	public void Start()
	{
		ps = GetComponent<ParticleSystem>();
	}

	public void Update()
	{
		if (ps != null)
		{
			if (!ps.IsAlive())
			{
				Destroy(gameObject);
			}
		}
	}
}
