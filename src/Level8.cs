/*
 * Sets up level 8: a money chaser with a FloatingChaser component and a WallstreetFloor followed
 * by a FollowDrone camera with an office boss. It also adds a backdrop plane that keeps a fixed
 * depth below the camera.
 */
using UnityEngine;

public class Level8 : Level {

    public Level8() {
    }

	public override Object getChaser() { return Resources.Load("Models/Chasers/MoneyPrefab") as Object; }
    public override void configureChaser(GameObject g) { g.AddComponent<FloatingChaser>(); }

	public override void Start() {
		base.Start();
        SetEnvironment("Skyboxes/City2/SkyboxCity2", Color.black);
        SetLight(60,30,new Color(1,1,0.95f),new Color(0.3f,0.2f,0.2f));
        Floor f = new WallstreetFloor();
        // The lambda is passed unevaluated, so each call to it instantiates a fresh boss object
        // with an OfficeBoss component.
        SetupFloor(f, new FollowDrone(f, new CamSettings(10, 7, 0), new CamSettings(10, 3, 0), 0, 0.2f, 0), () => ((GameObject)Object.Instantiate(Resources.Load("Models/Wallstreet/PersonOfficeBossPrefab"))).AddComponent<OfficeBoss>(), -3, 0);

        // The backdrop sits 50 below the floor's bound centre and is scaled to the floor's x and z
        // extents plus 10. A floor spanning x -20 to 20 gives an x scale of 50.
        GameObject go = (GameObject)Object.Instantiate(Resources.Load("Models/Wallstreet/RockBottom"));
        go.transform.position = f.boundCenter + new Vector3(0, -50, 0);
        go.transform.localScale = new Vector3(10 + f.boundMax.x - f.boundMin.x, 10 + f.boundMax.z - f.boundMin.z, 1);
        go.AddComponent<RockBottomController>();
	}

}

/// <summary>
/// LateUpdate runs after every Update in a frame, so the plane reads the camera height after
/// Update-driven moves. Only y changes, to fogEndDistance below the camera.
/// </summary>
class RockBottomController : MonoBehaviour {
    public void LateUpdate()
    {
        Vector3 p = gameObject.transform.position;
        p.y = Camera.main.transform.position.y - RenderSettings.fogEndDistance;
        gameObject.transform.position = p;
    }
}
