/*
 * Configures the highrise level: a newspaper chaser with floating behaviour, city sky and light,
 * and a HighriseFloor watched by an OrbitDrone.
 */
using UnityEngine;

public class Level5 : Level
{
    /// <summary>
    /// Static factory passed to SetupFloor; it instantiates the highrise boss prefab and attaches a
    /// HighriseBoss component to it.
    /// </summary>
    static Level.BossCreator bs = 
        () =>
        {
            GameObject bossObject = Object.Instantiate(Resources.Load("Models/Highrise/HighriseBossPrefab")) as GameObject;
            HighriseBoss boss = bossObject.AddComponent<HighriseBoss>();
            return boss;
        };
    override public Object getChaser() 
    { 
        return Resources.Load("Models/Chasers/NewspaperPrefab"); 
    }

    override public void configureChaser(GameObject g)
    {
        g.AddComponent<FloatingChaser>();
    }

    override public void Start()
    {
        base.Start();
        SetEnvironment("Skyboxes/City2/SkyboxCity2", new Color(0.6f, 0.6f, 0.7f));
        SetLight(60, -70, new Color(1, 0.95f, 0.9f), new Color(0.25f, 0.25f, 0.3f));

        Floor floor = new HighriseFloor();
        SetupFloor(floor, new OrbitDrone(floor, new CamSettings(8, 6, 0), new CamSettings(4, 0, 0), 0), bs);
    }
}
