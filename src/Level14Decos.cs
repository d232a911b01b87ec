/*
 * Holds the space level's prefabs and sound bindings and defines the decorator for outer tiles.
 * Level14Decos loads everything once and, outside demo mode, rebinds the blocker and boss sounds
 * while clearing the idle and hop sounds. Level14OuterDecorator uses it on every tile to place a
 * floor mesh, a random wall and, when asked, a running blocker.
 */
using UnityEngine;

public class Level14Decos
{
    public Object outerPlain;
    public Object outerHole;
    public Object stairsPlain;
    public Object stairsHole;
    public Object bridgePlain;
    public Object bridgeHole;
    public Object innerPlain;
    public Object innerHole;
    public Object command;
    public Object[] wall;
    public Object blocker;
    Floor floor;
    public Level14Decos(Floor f)
    {
        floor = f;
        {
            outerHole = Resources.Load("Models/Level14/Level14HoleOuterPrefab");
            outerPlain = Resources.Load("Models/Level14/Level14PlainOuterPrefab");
            innerHole = Resources.Load("Models/Level14/Level14HoleInnerPrefab");
            innerPlain = Resources.Load("Models/Level14/Level14PlainInnerPrefab");
            stairsHole = Resources.Load("Models/Level14/Level14StairsHolePrefab");
            stairsPlain = Resources.Load("Models/Level14/Level14StairsPrefab");
            bridgeHole = Resources.Load("Models/Level14/Level14BridgeHolePrefab");
            bridgePlain = Resources.Load("Models/Level14/Level14BridgePrefab");
            wall = new Object[] 
			{
                Resources.Load("Models/Level14/Level14WallPrefab"),
                Resources.Load("Models/Level14/Level14Wall2Prefab"), Resources.Load("Models/Level14/Level14Wall3Prefab"), 
                Resources.Load("Models/Level14/Level14Wall4Prefab"), Resources.Load("Models/Level14/Level14Wall5Prefab"), Resources.Load("Models/Level14/Level14Wall6Prefab")
            };
            command = Resources.Load("Models/Level14/Level14CommandPrefab");
            blocker = Resources.Load("Models/Level14/Level14BlockerPrefab");
		}
		if (!State.demo) {
			Sound.Set(Sound.Fx.Blocker1, "blocker_robot", 0.4f, false, 1);
            Sound.None(Sound.Fx.BossIdle);
            Sound.Set(Sound.Fx.BossRun, "boss_robot_run", 1, true, 1);
            Sound.None(Sound.Fx.BossHop);
            Sound.Set(Sound.Fx.BossImpact, "blocker_robot", 1, false, 0.6f);
        }
    }
    /// <summary>
    /// Range(0, 6) yields 0 to 5, so each of the six walls has equal odds and the array must keep
    /// six entries.
    /// </summary>
    public Object getWall() { return wall[Random.Range(0, 6)]; }

	/// <summary>
	/// The blocker receives the floor and its next tile number and is yawed a random -30 to 30
	/// degrees off the marker's heading.
	/// </summary>
	public void AddBlocker(Tile t, Vector3 p, Quaternion q) {
		RunningBlocker.AddToTile(Sound.Fx.Blocker1, floor, floor.nextTile, t, p, q * Quaternion.Euler(0, Random.Range(-30f, 30f), 0), blocker);
	}
}

public class Level14OuterDecorator : Decorator
{
    private Level14Decos decos;
    public Level14OuterDecorator(Level14Decos d)
    {
        decos = d;
        path = new Vector4(2.897777f, 0, -0.3815f, 15f);
    }

    /// <summary>
    /// h and b are the hole and blocker flags.
    /// </summary>
    protected override void Decorate(Path path, float dy, Tile t, bool h, bool b)
    {
        Vector3 tp = path.m1.t;
        tp.y += dy;
        t.AddMesh(tp, path.m1.q, h ? decos.outerHole : decos.outerPlain);
        t.AddMesh(tp, path.m1.q, decos.getWall());
        // The blocker is raised by dy like the mesh, but it sits at the mid marker rather than m1.
        if (b) decos.AddBlocker(t, path.mid.t + new Vector3(0, dy, 0), path.mid.q);
    }
}
