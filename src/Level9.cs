/*
 * Configures the level: a rat chaser that jumps, a dark environment with fixed light colours, and
 * a JailFloor followed by a drone camera. A factory spawns the guard boss. Two coloured spot
 * lights are then placed either side of the floor centre and keep turning at the camera's height.
 */
using System;
using UnityEngine;

public class Level9 : Level
{
    private static BossCreator cb;
    
    public Level9() {
    }
    
    public override UnityEngine.Object getChaser()
    {
        return Resources.Load("Models/Chasers/RatPrefab");
    }
    
    /// <summary>
    /// Gives each chaser object the jumping behaviour.
    /// </summary>
    public override void configureChaser(GameObject g)
    {
        g.AddComponent<JumpingChaser>();
    }
    
    public override void Start()
    {
        base.Start();
        SetEnvironment(null, Color.black);
        SetLight(60f, 30f,
                 new Color(0.60f, 0.65f, 0.70f), 
                 new Color(0.10f, 0.20f, 0.10f));
        
        Floor jailFloor = new JailFloor();
        
        SetupFloor(jailFloor,  new FollowDrone(jailFloor,
                                           new CamSettings(2.0f, 8.0f, 0f), new CamSettings(2.0f, 3.0f, 0f),
                                           0.0f, 0.5f, 0.0f),
                   () => {
            // Called by SetupFloor to make the boss: a new guard instance with RunningBoss added.
            return ((GameObject) Instantiate(Resources.Load("Models/Jail/PersonGuardPrefab"))).AddComponent<RunningBoss>();
        }, 0, 0);

        // The spots are pushed along the longer horizontal half-extent only. For example, (10, 3,
        // 4) has x > z, so it becomes (10, 3, 0), then (5, 1.5, 0), then (5, 0, 0). If x equals z,
        // x is the one zeroed.
        Vector3 push = floor.boundMax - floor.boundCenter;
        if (push.x > push.z) {
            push.z = 0f;
        } else {
            push.x = 0f;
        }
        push *= 0.5f;
        push.y = 0f;

        GameObject g1 = new GameObject("spot1");
        g1.transform.position = floor.boundCenter + push;
        CameraFollower cf1 = g1.AddComponent<CameraFollower>();
        // The two spots turn in opposite directions at different rates: +5 and -3.7 degrees per
        // fixed step.
        cf1.v = 5f;
        Light light = g1.AddComponent<Light>();
        light.color = new Color(0.50f, 0.50f, 1f);
        light.type = LightType.Spot;
        light.spotAngle = 60f;
        light.range = 40;
        light.intensity = 5;
        // A culling mask of 255 makes the light affect layers 0 to 7 only.
        light.cullingMask = 255;
        light.shadows = LightShadows.None;

        GameObject g2 = new GameObject("spot2");
        g2.transform.position = floor.boundCenter - push;
        CameraFollower cf2 = g2.AddComponent<CameraFollower>();
        cf2.v = -3.7f; 
        Light flight = g2.AddComponent<Light>();
        flight.color = new Color(1f, 0.5f, 0.5f);
        flight.type = LightType.Spot;
        flight.spotAngle = 60f;
        flight.range = 40f;
        flight.intensity = 5f;
        flight.cullingMask = 255;
        flight.shadows = LightShadows.None;
    }
}

/// <summary>
/// Keeps its object at the main camera's height and keeps it spinning around the vertical axis. The
/// r field sums v every fixed step.
/// </summary>
public class CameraFollower : MonoBehaviour {
    public float v;
    private float r;

    public CameraFollower() {
    }

    /// <summary>
    /// Requires Camera.main to exist. x and z are kept, so only the height follows the camera. The
    /// pitch stays fixed at 50 degrees while the yaw grows without limit.
    /// </summary>
    public void FixedUpdate() {
        Vector3 pos = transform.position;
        pos.y = Camera.main.transform.position.y;
        transform.position = pos;
        r += v;
        transform.rotation = Quaternion.Euler(50f, r, 0);
    }
}
