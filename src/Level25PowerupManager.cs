/*
 * Loads the five level-25 pickup prefabs once: four from the Level25 folder and the shield from
 * the Hero folder. Each add method spawns its prefab on the tile through AddItem. It then attaches
 * the matching behaviour component to the returned object, so a pickup's effect comes from that
 * component rather than from the model.
 */
using UnityEngine;

public class Level25PowerupManager : PowerupManager
{
	private Object medipack;

	private Object x3;

	private Object giftbox;

	private Object star;

	private Object shield;

	public Level25PowerupManager()
	{
		medipack = Resources.Load("Models/Level25/Level25MedipackPrefab");
		x3 = Resources.Load("Models/Level25/Level25X3Prefab");
		giftbox = Resources.Load("Models/Level25/Level25GiftboxPrefab");
		star = Resources.Load("Models/Level25/Level25StarPrefab");
		shield = Resources.Load("Models/Hero/Shield25Prefab");
	}

	public void addMedipack(Tile t, UnityEngine.Vector3 p, UnityEngine.Quaternion q)
	{
		t.AddItem(p, q, medipack).AddComponent<Level25Medipack>();
	}

	public void addX3(Tile t, UnityEngine.Vector3 p, UnityEngine.Quaternion q)
	{
		t.AddItem(p, q, x3).AddComponent<Level25X3>();
	}

	public void addGiftbox(Tile t, UnityEngine.Vector3 p, UnityEngine.Quaternion q)
	{
		t.AddItem(p, q, giftbox).AddComponent<Level25Giftbox>();
	}

	public void addStar(Tile t, UnityEngine.Vector3 p, UnityEngine.Quaternion q)
	{
		t.AddItem(p, q, star).AddComponent<Level25Star>();
	}

	public void addShield(Tile t, UnityEngine.Vector3 p, UnityEngine.Quaternion q)
	{
		t.AddItem(p, q, shield).AddComponent<PowerupShield25>();
	}
}
