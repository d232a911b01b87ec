/*
 * Spawns FallingWater drops from a point 1.7 units down the pipe's local y axis; the point is
 * cached at Start and shifted by Relocate. After a random delay of 0 to 9 fixed steps it emits one
 * drop. Emission starts once that point is higher than 10 below the hero, and the pipe destroys
 * itself once the point is more than 10 above.
 */
using UnityEngine;

internal class WaterPipe : MonoBehaviour, Relocatable
{
	private int t;

	private Vector3 p;

	private Vector3 d;

	public Object foam;

	private bool active;

	public void Relocate(Vector3 dy)
	{
		p += dy;
	}

	private void Start()
	{
		p = base.transform.TransformPoint(new Vector3(0f, -1.7f, 0f));
		d = base.transform.TransformDirection(new Vector3(0f, -0.025f, 0f));
		base.gameObject.AddComponent<Relocator>().r = this;
	}

	private void FixedUpdate()
	{
		if (t <= 0)
		{
			if (p.y > Level.hero.transform.position.y + 10f)
			{
				Object.Destroy(base.gameObject);
				return;
			}
			t = Random.Range(0, 10);
			if (!active)
			{
				if (p.y > Level.hero.transform.position.y - 10f)
				{
					active = true;
				}
				else
				{
					// While still inactive, the timer is reset but no drop is spawned.
					return;
				}
			}
			GameObject drop = (GameObject)Object.Instantiate(foam);
			drop.transform.position = p;
			drop.AddComponent<FallingWater>().d = d + Random.insideUnitSphere * 0.005f;
		}
		else
		{
			t--;
		}
	}
}
