/*
 * Shared prop library for the castle level: the constructor loads every mesh prefab from Resources
 * and, outside demo mode, binds the level's sound effects. One instance is handed to all castle
 * decorators, which call its helpers to attach torches, blockers and walls to tiles. Because of
 * that sharing, the wall counter runs across the whole floor rather than per decorator.
 */
using UnityEngine;

public class CastleDecorator
{
	public Object CastlePlainHolePrefab;
	public Object CastlePlainPrefab;
	public Object CastleCornerHolePrefab;
	public Object CastleCornerPrefab;

	public Object CastleStairsHolePrefab;
	public Object CastleStairsPrefab;

	public Object CastleStairs1HolePrefab;
	public Object CastleStairs1Prefab;
	public Object CastleStairs0Prefab;
	public Object[] wall;

	/// <summary>
	/// The blocker prefabs stay private and are reached only through AddBlocker.
	/// </summary>
	Object blocker;
	Object blocker2;
	Object blocker3;
    Object blocker3c;
    Object rubble;

	public Object chest;
	public Object chains;
	
	public Object torch;
	public Object torch2;
	public Object lamp;
	public Object fire;
	
	public Object web;
	public Object bat;
	
	/// <summary>
	/// Kept so decorators can read floor.nextTile, as the bat decoration in CastlePlainDecorator
	/// does.
	/// </summary>
	public Floor floor;
	
	public CastleDecorator(Floor f)
	{
		floor = f;
		CastlePlainHolePrefab = Resources.Load("Models/Level13/Level13PlainHolePrefab");
		CastlePlainPrefab = Resources.Load("Models/Level13/Level13PlainPrefab");
		
		CastleCornerHolePrefab = Resources.Load("Models/Level13/Level13CornerHolePrefab");
		CastleCornerPrefab = Resources.Load("Models/Level13/Level13CornerPrefab");
		
		CastleStairsHolePrefab = Resources.Load("Models/Level13/Level13StairsHolePrefab");
		CastleStairsPrefab = Resources.Load("Models/Level13/Level13StairsPrefab");
		
		CastleStairs1HolePrefab = Resources.Load("Models/Level13/Level13Stairs1HolePrefab");
		CastleStairs1Prefab = Resources.Load("Models/Level13/Level13Stairs1Prefab");
		CastleStairs0Prefab = Resources.Load("Models/Level13/Level13Stairs0Prefab");
		wall = new Object[]{
			Resources.Load("Models/Level13/Level13Wall0Prefab"),
			Resources.Load("Models/Level13/Level13Wall1Prefab"),
			Resources.Load("Models/Level13/Level13Wall2Prefab")
		};

		chest = Resources.Load("Models/Level13/Level13DecoChestPrefab");
		chains = Resources.Load("Models/Level13/Level13DecoChainsPrefab");
		
		torch = Resources.Load("Models/Level13/Level13DecoTorchPrefab");
		torch2 = Resources.Load("Models/Level13/Level13DecoTorch2Prefab");
		lamp = Resources.Load("Models/Level13/Level13DecoLampPrefab");
		fire = Resources.Load("Textures/Effects/FirePrefab");
		
		web = Resources.Load ("Models/Level13/Level13DecoWebPrefab");
		bat = Resources.Load ("Models/Chasers/BatPrefab");
		
		blocker = Resources.Load("Models/Level13/Level13BlockerPrefab");
        blocker2 = Resources.Load("Models/Level13/Level13Blocker2Prefab");
        blocker3 = Resources.Load("Models/Level13/Level13Blocker3Prefab");
        blocker3c = Resources.Load("Models/Level13/Level13Blocker3CPrefab");
        rubble = Resources.Load("Models/Level13/Level13RubblePrefab");

		if (!State.demo)
		{
			Sound.Set(Sound.Fx.Blocker1, "blocker_ghost", 1, false, 1);
			Sound.Set(Sound.Fx.Blocker2, "blocker_stone", 1, false, 1);
			Sound.Set(Sound.Fx.Blocker3, "blocker_pumpkin", 1, false, 1);
			Sound.Set(Sound.Fx.Blocker4, "bat", 1, false, 1);
			Sound.Set(Sound.Fx.BossIdle, "boss_castle_idle", 1, true, 1);
			Sound.Set(Sound.Fx.BossRun, "boss_castle_run", 1, true, 1);
			Sound.Set(Sound.Fx.BossHop, "boss_castle_hop", 1, false, 1);
			Sound.Set(Sound.Fx.BossImpact, "boss_castle_impact", 1, false, 1);
		}
	}
    /// <summary>
    /// Hangs a flame emitter on a wall torch: a child object at a fixed offset in the torch's local
    /// space carries a Torch component that spawns fire puffs within radius 0.05 at scale factor
    /// 0.6.
    /// </summary>
    public void AddTorch(GameObject t) {
        GameObject tgo = new GameObject();
        tgo.transform.parent = t.transform;
        tgo.transform.localPosition = new Vector3(0.1f, -0.58f, 2.8f);
        Torch to = tgo.AddComponent<Torch>();
        to.fire = fire;
        to.r = 0.05f;
        to.s = 0.6f;
    }
	
	/// <summary>
	/// Works like AddTorch for the standing torch, but two units along local z, with a wider 0.2
	/// spawn radius and the default scale of 1.
	/// </summary>
	public void AddTorch2(GameObject t) {
		GameObject tgo = new GameObject();
		tgo.transform.parent = t.transform;
		tgo.transform.localPosition = new Vector3(0, 0, 2);
		Torch to = tgo.AddComponent<Torch>();
        to.fire = fire;
		to.r = 0.2f;
	}

	/// <summary>
	/// Picks one of three blocker kinds with equal odds; both smashable kinds throw debris toward q
	/// * back, the first reusing its own prefab as debris and the third breaking into rubble.
	/// </summary>
	public void AddBlocker(Tile t, Vector3 p, Quaternion q) {
        switch (Random.Range(0, 3)) {
        case 0:
            SmashableBlocker.AddToTile(Sound.Fx.Blocker3, t, p + new Vector3(0, 0.2f, 0), q * Quaternion.Euler(0, Random.Range(130, 230), 0), blocker, null, new SmashableBlockerDebris(blocker, 1, 1, q * Vector3.back, false));
			break;
			
		case 1:
			t.AddItem(p, q, blocker2).AddComponent<SubJellyBlocker>();
			break;
        case 2:
            SmashableBlocker.AddToTile(Sound.Fx.Blocker2, t, p, q * Quaternion.Euler(0, Random.Range(0, 360), 0), blocker3, blocker3c, new SmashableBlockerDebris(rubble, 1, 3, q * Vector3.back, false));
            break;
		}
		
	}
	/// <summary>
	/// Counts AddWall calls from every decorator sharing this instance.
	/// </summary>
	int c;
	public void AddWall(Tile t, Vector3 p, Quaternion q) {
		c++;
		// Even calls always use wall[0] and odd calls draw from all three, so calls 1 to 4 give
		// random, wall[0], random, wall[0], and wall[0] ends up about two thirds of the time.
		if ((c & 1) == 0) {
			t.AddMesh(p, q, wall[0]);
		}
		else {
			t.AddMesh(p, q, wall[Random.Range(0, 3)]);
		}
	}
}
