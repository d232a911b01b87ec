/*
 * Loads five prefabs once when built, then places pickups: each add method puts its prefab as an
 * item on the given tile at the given position and rotation, and attaches the component that gives
 * that pickup its behaviour. Each add method relies on the prefab loaded in the constructor.
 */
using UnityEngine;
using System;

// NormalPowerupManager: default manager for adding medipacks, X3s, giftboxes, stars and shields.

public class NormalPowerupManager : PowerupManager {

	/// <summary>
	/// Prefab references shared by every item this manager places; they are set only in the
	/// constructor.
	/// </summary>
	UnityEngine.Object medipack, x3, giftbox, star, shield;
	
	public NormalPowerupManager() {
		// Load resources.
		medipack = Resources.Load("Models/Hero/PowerupMedipackPrefab");
		x3 = Resources.Load("Models/Hero/PowerupX3Prefab");
		giftbox = Resources.Load("Models/Hero/PowerupGiftboxPrefab");
		star = Resources.Load("Models/Hero/StarPrefab");
		shield = Resources.Load("Models/Hero/ShieldPrefab");
	}

	public void addMedipack(Tile t, Vector3 p, Quaternion q) {
		t.AddItem(p, q, medipack).AddComponent<PowerupMedipack>();
	}

	public void addX3(Tile t, Vector3 p, Quaternion q) {
		t.AddItem(p, q, x3).AddComponent<PowerupX3>();
	}

	public void addGiftbox(Tile t, Vector3 p, Quaternion q) {
		t.AddItem(p, q, giftbox).AddComponent<PowerupGiftbox>();
	}

	public void addStar(Tile t, Vector3 p, Quaternion q) {
		t.AddItem(p, q, star).AddComponent<Star>();
	}

	public void addShield(Tile t, Vector3 p, Quaternion q) {
		t.AddItem(p, q, shield).AddComponent<PowerupShield>();
	}
}
