/*
 * A slow boss capped at 0.15 speed. As it enters each tile, it makes the tile two behind drift. It
 * trails one flame per tick.
 */
using System;
using UnityEngine;

public class SpaceBoss : Boss
{
	private UnityEngine.Object firePrefab;

	public SpaceBoss()
	{
		this.overallSpeedLimit = 0.15f;
	}

	protected override void EnterTile(Tile t, int tileNum)
	{
		// Tiles before the start may return null, so they are skipped.
		Tile tile = this.floor.GetTile(tileNum - 2);
		if (tile != null)
		{
			tile.Drift();
		}
	}

	public void Start()
	{
		this.firePrefab = Resources.Load("Textures/Effects/FirePrefab");
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Level.suspended)
		{
			return;
		}
		base.transform.position = this.floor.posRot(this.tileNum + this.pos, out this.rot, 0.25f);
		GameObject fire = (GameObject)UnityEngine.Object.Instantiate(this.firePrefab);
		// The flame spawns half a unit below the boss, plus a random offset at radius 0.5.
		fire.transform.position = base.transform.position - new Vector3(0f, 0.5f, 0f) + 0.5f * UnityEngine.Random.onUnitSphere;
		fire.AddComponent<FireMover>();
	}
}
