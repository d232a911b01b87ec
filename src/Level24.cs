/*
 * Configures a level: a calf chaser with a jumping behaviour, a black environment with warm light,
 * a Level24Floor, a following camera, and a boss factory. The boss prefab is instantiated and
 * given a RunningBoss component, and the factory returns that component.
 */
using UnityEngine;

public class Level24 : Level
{
    private static BossCreator bk;

    public Level24()
    {
    }

    public override Object getChaser()
    {
        return Resources.Load("Models/Chasers/CalfPrefab");
    }

    public override void configureChaser(GameObject g)
    {
        g.AddComponent<JumpingChaser>();
    }

    public override void Start()
    {
        base.Start();

        SetEnvironment(null, Color.black);
        SetLight(30f, 30f, new Color(1f, 1f, 0.95f), new Color(0.3f, 0.2f, 0.2f));
        Floor f = new Level24Floor();
        SetupFloor(f, new FollowDrone(f,
            new CamSettings(4f,8f,0f),
            new CamSettings(4f,2f,0f),
            0f,0.5f,0f),
            new BossCreator(() =>
        {
            // The cast assumes the loaded resource is a GameObject prefab; the new component is
            // what the factory hands back.
            return ((GameObject)GameObject.Instantiate(
                Resources.Load("Models/Level24/Level24BossPrefab"))).
                AddComponent<RunningBoss>();
        }));
    }
}
