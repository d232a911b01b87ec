/*
 * Sets up the space level and its roaming drone. After the scene and floor are configured, the
 * drone glides toward random points near the floor's center; as its countdown nears zero it starts
 * a looping strobe sound and flashes its spotlight, then picks a new target. Relocate moves the
 * pending target by a given offset.
 */
using UnityEngine;
using System;

public class Level14 : Level
{
    public Level14() { }

	public override UnityEngine.Object getChaser() {
		return Resources.Load("Models/Chasers/AlienPrefab");
	}
	public override void configureChaser(GameObject g) {
		g.AddComponent<JumpingChaserGlow>();
	}


	public override void Start()
	{
		base.Start();
		SetEnvironment("Skyboxes/Space/SkyboxSpace", Color.black);
		SetLight(60, 30, Color.white, new Color(0.1f, 0.2f, 0.3f));
		Floor floor = new Level14Floor();
		heroPrefab = "Models/Hero/HeroSpacePrefab";
		FollowDrone followDrone = new FollowDrone(floor, new CamSettings(6, 7, 0), new CamSettings(6, 4, 0), 0, 1, 0);
		SetupFloor(floor, followDrone, () => { return ((GameObject)GameObject.Instantiate(Resources.Load("Models/Level14/Level14BossPrefab"))).AddComponent<Level14Boss>();});
		if (!State.demo) {
			Sound.Set(Sound.Fx.Laser, "laser", 0.5f, false, 1);
			Sound.Set(Sound.Fx.Strobo, "strobo", 0.7f, true, 1);
		}

		((GameObject)GameObject.Instantiate(Resources.Load ("Models/Level14/DronePrefab"))).AddComponent<Level14Drone>().Init(this.floor, hero);
	}
}

public class Level14DroneSpinner : MonoBehaviour
{
	public void FixedUpdate() {
		transform.localRotation *= Quaternion.Euler(0, 0, 12);
	}
}

public class Level14Drone : MonoBehaviour, Relocatable
{
	Floor floor;
	Hero hero;
	Light spotlight;
	Vector3 target;
	int count;
    public  Level14Drone() { }

    int count2;
	float dir;

    /// <summary>
    /// Start runs after Init has already picked a first target, which is why selectTarget must cope
    /// with a null spotlight.
    /// </summary>
    public void Start() {
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Models/Level14/DroneInnerPrefab"));
		go.transform.parent = transform;
		go.AddComponent<Level14DroneSpinner>();
		gameObject.AddComponent<Relocator>().r = this;
		GameObject sl = new GameObject("Dronespot");
		sl.transform.parent = transform;
		sl.transform.localRotation = Quaternion.Euler(-120f, 0, 0);
		spotlight = sl.AddComponent<Light>();
		spotlight.color = Color.white;
		spotlight.type = LightType.Spot;
		spotlight.spotAngle = 60;
		spotlight.range = 30;
		spotlight.intensity = 10;
		spotlight.cullingMask = 255;
		spotlight.shadows = LightShadows.None;
		spotlight.enabled = false;
	}

	public void Relocate(Vector3 dy) {
		target += dy;
	}

	/// <summary>
	/// Centers a circle two floor heights below the hero at the floor's bound center, with a radius
	/// of 45 to 60 percent of the horizontal distance to boundMax, and aims at a random
	/// whole-degree heading on it; count becomes 200, 250, 300 or 350 ticks.
	/// </summary>
	void selectTarget() {
		Vector3 h = floor.boundCenter;
		h.y = hero.transform.position.y - 2 * floor.floorHeight;
		Vector3 d = floor.boundMax - h;
		d.y = 0;
		float r = d.magnitude * UnityEngine.Random.Range(0.45f, 0.6f);
		dir = UnityEngine.Random.Range(0, 360);
		d = Quaternion.Euler(0, dir, 0) * new Vector3(0, 0, -r);
		target = h + d;
		count = UnityEngine.Random.Range(4, 8) * 50;
		if (spotlight != null) spotlight.enabled = false;
	}
	public void Init(Floor f, Hero h) {
		floor = f;
		hero = h;
		selectTarget();
	}

    public void Update() {
		// Below 75 the light follows bit 1 of count, so it is on for two ticks and off for two:
		// off at 74, on at 73 and 72, off at 71 and 70.
		if (count < 75) {
			count2++;
			spotlight.enabled = (count & 2) == 0;
		}
	}
	public void FixedUpdate() {
		if (--count <= 0) {
            Sound.Stop(Sound.Fx.Strobo);
			selectTarget();
		}
		if (count == 75) Sound.Start(Sound.Fx.Strobo);
		// Each tick covers 1 percent of the remaining distance, capped at 0.1: from 50 units away
		// the step is 0.1, from 5 units it is 0.05.
		Vector3 d = (target - transform.position) * 0.01f;
		float l = d.magnitude;
		if (l > 0.1f) {
			d *= (0.1f/l);
		}
		transform.position += d;
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(-90f, dir, 0f), 0.01f);
    }
}
