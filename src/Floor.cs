using UnityEngine;
using System;
using System.Collections.Generic;

// Floor: Maintains path plans and tile relocation.
// Creates powerups using a PowerupManager
// Subclass Floor, and override CreatePlan() to add path segments.
// The paths list has the plan form, each entry in the list is one segment.

public class Floor {
	
	const int MaxFloors = 10;
	public float floorHeight;
	public int tilesPerFloor;
	public int floorsRelocated;

	protected List<Path> paths = new List<Path>();

	int totalTiles;
	Tile[] tiles;
	public Vector3 boundMin = new Vector3( 9e20f, 9e20f, 9e20f );
	public Vector3 boundMax = new Vector3( -9e20f, -9e20f, -9e20f );
	public Vector3 boundCenter;

	public PowerupManager powerupManager;

	public Floor( PowerupManager pum = null) {
		if (pum == null) {
			pum = new NormalPowerupManager(); // default
		}
		powerupManager = pum;
		CreatePlan();
		foreach (var a in paths) {
			boundMin = Vector3.Min( boundMin, a.s1 );
			boundMax = Vector3.Max( boundMax, a.s1 );
		}
		boundCenter = ( boundMin + boundMax ) * 0.5f;
		tilesPerFloor = paths.Count;
		// Height from the start of the first segment to the end of the last, so one floor's drop;
		// at least one path must exist or paths[0] throws.
		floorHeight = paths[0].m1.t.y - paths[tilesPerFloor-1].m2.t.y;
		totalTiles = MaxFloors * tilesPerFloor;
		tiles = new Tile[totalTiles];
		AddTiles(totalTiles);
	}
	
	public virtual void CreatePlan() {
	}
	
	// Get the 3D position along the path.
	public Vector3 pos(float f) {
		int i = Mathf.FloorToInt(f);
		// Floor index is shifted back by floors already relocated so positions stay near the moved
		// tiles.
		int floor = i/tilesPerFloor - floorsRelocated;
		return paths[i % tilesPerFloor].pos(f - i)
			- new Vector3(0, floorHeight * floor, 0);
	}
	
	// Generate position offset and rotation from path position.
	public Vector3 posRot(float f, out float rot, float dist = 0.25f) {
		int i = Mathf.FloorToInt(f);
		f -= i;
		// Clamp to the last built tile so positions never run ahead of the track.
		if (i >= nextTile) {
			i = nextTile - 1;
		}
		int floor = i/tilesPerFloor - floorsRelocated;
		int j = i % tilesPerFloor;
		Vector3 s1 = pos(j, f-dist);
		Vector3 s2 = pos(j, f+dist);
		// Heading in degrees from a chord 2*dist wide around f, turned 90 degrees to face along
		// the path.
		rot = Mathf.Atan2(s2.x - s1.x, s2.z - s1.z) * (180 / Mathf.PI) + 90;
		return paths[i % tilesPerFloor].pos(f)
			- new Vector3(0, floorHeight * floor, 0);
	}
	
	// Get the 3D position along the path, where the path number is the whole number of f.
	public Vector3 pos(int tile, float f) {
		// Wraps f into 0..1, stepping to the next or previous segment within one floor.
		if (f > 1) {
			do {
				--f;
				++tile;
				tile %= tilesPerFloor;
			} while (f > 1);
		} else if (f < 0) {
			do {
				++f;
				tile += tilesPerFloor-1;
				tile %= tilesPerFloor;
			} while (f < 0);
		}

		return paths[tile].pos(f);
	}

	public Tile GetTile(int step) {
		if (step >= nextTile) {
			return null;
		} else if (step < 0 || step <= nextTile - totalTiles) {
			return null;
		} else {
			int i = step % totalTiles;
			return tiles[i];
		}
	}
	
	public int nextTile;
	int distanceFromHole;
	bool allowStar, allowPowerup;

	int timeToNextBlocker = 5;
	private void AddTile() {
		int floor = nextTile / tilesPerFloor - floorsRelocated;
		Path path = paths[nextTile % tilesPerFloor];
		int itile = nextTile % totalTiles;
		// Ring buffer of MaxFloors floors: the slot's old tile is killed before reuse.
		if (tiles[itile] != null) {
			// reuse tile
			tiles[itile].Kill();
		}
		Tile preTile = GetTile(nextTile - tilesPerFloor);
		bool preTileHole = (preTile != null && preTile.hole);

		// Holes come randomly after two solid tiles, less often above a hole; past three quarters
		// of a floor without one, a hole is forced.
		bool createHole = (
			distanceFromHole > 2 && UnityEngine.Random.Range(0, preTileHole ? 30 : 18) == 0 ||
			distanceFromHole > tilesPerFloor * 0.75f
			);
		distanceFromHole = createHole ? 0 : distanceFromHole + 1;

		// use createHole to determine non-blocker tile
		bool createBlocker = !createHole && preTileHole;
		// create an unexpected bonus blocker
		bool bonusBlocker = false;
		if ( !createHole && !createBlocker ) {
			timeToNextBlocker--;
			if ( timeToNextBlocker == 0 ) {
				bonusBlocker = true;
			}
		}
		// reset next blocker counter
		if ( createHole && timeToNextBlocker <= 0 ) {
			// Only reset once the countdown has run out; e.g. 12 tiles per floor gives a new count
			// of 2 to 5.
			timeToNextBlocker = UnityEngine.Random.Range( 2, 2 + tilesPerFloor/3 );
		}
		// set next blocker not so soon
		if ( createBlocker && timeToNextBlocker > 0 ) {
			// Shrinks the countdown on a blocker; e.g. 9 becomes 3, 1 stays 1.
			timeToNextBlocker = ( timeToNextBlocker + 3 ) / 4;
		}
		// maybe add powerup or star
		if ( bonusBlocker || createBlocker ) {
			allowStar = allowPowerup = false;
		}
		float up = -floor * floorHeight;
		tiles[itile] = path.decorator.CreateTile( path, up, createHole, bonusBlocker );
		if ( allowPowerup && UnityEngine.Random.Range(0,2) == 0 ) {
			allowPowerup = false;
			int schance = UnityEngine.Random.Range(0,3);
			if (schance == 0) {
				// medipack/shield, but only shield if lives >= number
				int maxlives = MaxFloors - (int)Level.current.sceneAge / 40;
				if (maxlives < 1) {
					maxlives = 1;
				}
				if ( Level.current.overlay.lives() < maxlives ) {
					powerupManager.addMedipack( tiles[itile], path.mid.t + new Vector3(0, up, 0), path.mid.q );
				} else {
					powerupManager.addShield( tiles[itile], path.mid.t + new Vector3(0, up, 0), path.mid.q );
				}
			} else if (schance == 1) {
				powerupManager.addX3( tiles[itile], path.mid.t + new Vector3(0, up, 0), path.mid.q );
			} else {
				powerupManager.addGiftbox( tiles[itile], path.mid.t + new Vector3(0, up, 0), path.mid.q );
			}
		} else if ( ( allowStar && UnityEngine.Random.Range(0,5) != 0 ) || ( !bonusBlocker && UnityEngine.Random.Range(0,8) == 0 ) ) {
			powerupManager.addStar( tiles[itile], path.mid.t + new Vector3(0, up, 0), path.mid.q );
		}
		// Pickups follow a bonus blocker: stars are allowed, and a powerup one time in eight,
		// until the next blocker clears both.
		if ( bonusBlocker ) {
			allowStar = true;
			allowPowerup = ( UnityEngine.Random.Range(0,8) == 0 );
		}
		nextTile += 1;
	}

	public void AddTiles(int pos, int max = 0) {
		// max 0 means no limit per call.
		if ( max == 0 ) {
			while (nextTile < pos) {
				AddTile();
			}
		} else {
			while (nextTile < pos && max>0) {
				AddTile();
				max--;
			}
		}
	}
}
