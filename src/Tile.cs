/*
 * Holds one tile's hole and bump flags, the mesh objects and optional item made for it. Hero
 * contact and boss run-overs are passed to the item's Item component, and item becomes whatever
 * that call returns. Kill destroys everything and nulls meshes, so a killed tile must not be used
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tile
{
	public bool hole;
	public bool bump;
	public GameObject item;
	public List<GameObject> meshes = new List<GameObject>();

	public Tile()
	{
	}

	public void Drift()
	{
		foreach (GameObject m in meshes) {
			m.AddComponent<Drifter>();
		}
	}
	
	public GameObject AddMesh(Vector3 t, Quaternion q, Object prefab)
	{
		GameObject g = (GameObject)Object.Instantiate(prefab);
		g.transform.position = t;
		// The given rotation is applied on top of the prefab's own rotation.
		g.transform.rotation = q * g.transform.rotation;
		meshes.Add(g);
		return g;
	}

	public GameObject AddItem(Vector3 t, Quaternion q, Object prefab)
	{
		item = (GameObject)Object.Instantiate(prefab);
		item.transform.position = t;
		item.transform.rotation = q * item.transform.rotation;
		return item;
	}

	public void TouchedByHero(Hero hero)
	{
		if (item == null) {
			return;
		}
		Item i = item.GetComponent<Item>();
		if (i == null)
			return;
		item = i.TouchedByHero(hero);
	}

	/// <summary>
	/// Reports whether the item was blocking before the boss hit it, since the call may replace the
	/// item.
	/// </summary>
	public bool RunOverByBoss(Boss boss)
	{
		if (item == null) {
			return false;
		}
		Item i = item.GetComponent<Item>();
		if (i == null)
			return false;
		bool found = i.IsBlocking();
		item = i.RunOverByBoss(boss);
		return found;
	}

	public void Kill()
	{
		foreach (GameObject m in meshes) {
			Object.Destroy(m);
		}
		meshes = null;
		if (item != null) {
			Object.Destroy(item);
			item = null;
		}
	}
}
