/*
 * Flies forward 0.5 per tick and is destroyed on its 40th tick, after 39 moves.
 */
using System;
using UnityEngine;

public class LaserShot : MonoBehaviour
{
	private int t = 40;

	public LaserShot()
	{
	}

	public void FixedUpdate()
	{
		this.t--;
		if (this.t == 0)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		base.transform.position += base.transform.forward * 0.5f;
	}
}
