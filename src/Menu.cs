/*
 * Builds and runs a sideways-scrolling menu: a row of rooms 12 units apart on the x axis, with the
 * camera sliding between them. levelIndex names the room in view: -4 is settings, -3 credits, -2
 * shop, -1 the logo room, and 0 the first level room, where the scene hands over to a demo of that
 * level. Start builds the rooms, lights, camera and arrows. FixedUpdate moves the camera by easing
 * camPos toward camTarget, one room step at a time, and turns each room's spot lights on or off at
 * the halfway point. SceneUpdate passes taps to HandleClick only while the camera is at rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class Menu : Scene
{
	/// <summary>
	/// camTarget is -1, 0 or +1 (a room step left, none, or right) and camPos runs toward it at
	/// 0.05 per tick. camFakePos is the live drag offset, which decays back to zero.
	/// </summary>
	float camTarget, camPos, camFakePos;
	
	/// <summary>
	/// Set by other code before this scene loads. Start clears the flag and begins a leftward move
	/// from the level room, starting at enterFromLevelCamPos.
	/// </summary>
	public static bool enterFromLevel;
	public static float enterFromLevelCamPos;
	
	GameObject arrowLeft, arrowRight;
	/// <summary>
	/// Counts FixedUpdate ticks since the last move. The arrows show, and arrow taps count, only
	/// once it reaches exactly 50.
	/// </summary>
	int arrowTimer; 
	
	/// <summary>
	/// Indexed by -levelIndex, so slot 0 is the first level room and slot 4 the settings room; the
	/// two edge rooms are not stored.
	/// </summary>
	GameObject[] rooms;

	/// <summary>
	/// Static so the static UpdateSoundIcons can reach the overlays that populateRoom creates for
	/// room -4.
	/// </summary>
	static GameObject music, sound;
	static GameObject hatIcon, hatOff;
	
	public Menu() : base("Commercial") {}
	
	public GameObject menuScene;
	
	public static List<int> levelSequence; //list of levelInfo ids on which each index is based
	public static int levelIndex;

	public static int MenuLayerReflected = 10;
	public static int MenuLayerNonReflected = 9;
	/// <summary>
	/// Masks are the bit values of the layer numbers: 1 &lt;&lt; 10 = 1024 and 1 &lt;&lt; 9 = 512,
	/// so the reflected mask covers both layers.
	/// </summary>
	public static int MenuLayerOnlyReflectedMask = 1024;
	public static int MenuLayerReflectedMask = 512 | 1024;
	public static int MenuLayerNonReflectedMask = 512;

	#region start
	public override void Start() 
	{
		State.demo = false;
		Level.ReleaseCanvasTexture();
		Level.ReleaseSnapshotTexture();
		
		base.Start();
		
		// Must run before populateRoom, whose level rooms look up levelSequence[i].
		levelSequence = State.calcLevelSequence();
		
		// -1 puts the logo room in view: the camera x is 12 * (levelIndex + 1), which is 0 here.
		levelIndex = -1;
		
		Sound.Set(Sound.Fx.SwipeLeft, "swipe_left");
		Sound.Set(Sound.Fx.SwipeRight, "swipe_right");
		Sound.Set(Sound.Fx.Select, "select");
		
		Music.Play(Music.Tune.Menu);

		// Starting in level room 0 with camTarget -1 makes FixedUpdate slide the camera back to
		// the logo room. It also switches lights at the halfway point and ends with levelIndex -1.
		if(enterFromLevel)
		{
			enterFromLevel = false;

			camPos = enterFromLevelCamPos;
			camTarget = -1.0f;
			camFakePos = 0.0f;
			levelIndex = 0;
		}
		
		menuScene = new GameObject();
		menuScene.layer = MenuLayerReflected;
		
		// Room k is created with id -k at x = -12k, matching the camera formula 12 * (levelIndex +
		// 1).
		rooms = new GameObject[5];
		rooms[1] = populateRoom(-1, menuScene, Vector3.zero);
		rooms[2] = populateRoom(-2, menuScene, new Vector3(-12, 0, 0));
		rooms[3] = populateRoom(-3, menuScene, new Vector3(-24, 0, 0));
		rooms[4] = populateRoom(-4, menuScene, new Vector3(-36, 0, 0));
		rooms[0] = populateRoom(0, menuScene, new Vector3(12, 0, 0));
		// The id -5 matches no case in populateRoom, so these are bare rooms at each end of the
		// row, seen only during a slide or drag.
		populateRoom(-5, menuScene, new Vector3(-48, 0, 0));
		populateRoom(-5, menuScene, new Vector3(24, 0, 0));
		
		// Spots are created disabled, so only the lights of the starting room are switched on
		// here.
		switchLight(rooms[1], true);
		
		Camera.main.transform.position = new Vector3(0.0f, 2.0f, -3.0f);
		Camera.main.transform.localRotation = Quaternion.Euler(10.0f, 0.0f, 00.0f);
		// The arrows copy this layer in AddArrow. The culling mask takes in both menu layers.
		Camera.main.gameObject.layer = MenuLayerNonReflected;
		Camera.main.cullingMask = MenuLayerReflectedMask; 
		Camera.main.clearFlags = CameraClearFlags.Color;
		Camera.main.backgroundColor = Color.black;
		
		setupMenuLight(menuScene);
		
		RenderSettings.ambientLight = new Color(0.15f,0.125f,0.1f);
		RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogStartDistance = 4;
		RenderSettings.fogEndDistance = 9;
		
		// A positive count shows a sign in the logo room. Its text is singular only when the count
		// is 1.
		int toNewLevelTag = State.NewLevels();
		if(toNewLevelTag > 0)
		{
			Object logoObj = Resources.Load("Models/Menu/NewLevelsPrefab");
			GameObject newObj = (GameObject)Instantiate(logoObj);
			newObj.transform.parent = menuScene.transform;
			newObj.layer = MenuLayerNonReflected;
			newObj.transform.localPosition = new Vector3(1.8f, 2.7f, 0);
			newObj.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 15.0f);
			newObj.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
			newObj.AddComponent<NewLevelPulse>();
			Object letterObject = Resources.Load("Models/Menu/LetterPrefab");
			GameObject letterObj = (GameObject)Instantiate(letterObject);
			letterObj.layer = MenuLayerNonReflected;
			TextMesh textMeshLetter = letterObj.GetComponent<TextMesh>();
			textMeshLetter.color = Color.black;
			textMeshLetter.text = toNewLevelTag==1? "New level\nReleased": "New levels\nReleased";
			textMeshLetter.fontStyle = FontStyle.Bold;
			textMeshLetter.alignment = TextAlignment.Center;
			letterObj.transform.parent = newObj.transform;
			letterObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			letterObj.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 00.0f);
			letterObj.transform.localScale = new Vector3(0.04f, 0.06f, 1.0f);
		}

		// The holder object only carries a ReflectionCamera component, which gets a reference back
		// to this menu.
		GameObject dummyReflectionCamera = new GameObject();
		dummyReflectionCamera.AddComponent<ReflectionCamera>().m = this;
		
		// -1 and +1 pick the side. Both arrows start at scale zero until UpdateArrowVisibility
		// reveals them.
		arrowLeft = AddArrow(Camera.main, -1);
		arrowRight = AddArrow(Camera.main, 1);
		arrowTimer = 0;
	}
	#endregion
	
	/// <summary>
	/// Keeps the arrows hidden while arrowTimer climbs toward 50, then shows them on the tick it
	/// reaches 50. The left arrow stays hidden in the leftmost room (-4). A negative arrowTimer, as
	/// set when opening the shop, keeps them hidden for a very long time.
	/// </summary>
	void UpdateArrowVisibility()
	{
		if(arrowTimer < 50)
		{
			arrowTimer++;
			if(arrowTimer == 50)
			{
				Vector3 scale = new Vector3(0.05f, 0.05f, 0.05f);
				arrowRight.transform.localScale = scale;
				if(levelIndex > -4)
					arrowLeft.transform.localScale = scale;
			}
			else{
				arrowLeft.transform.localScale = arrowRight.transform.localScale = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Places an arrow in front of camera c at local z 1, on the side given by s. The x offset
	/// scales with the aspect ratio; at 16:9, for example, x = 0.524 * 1.778 ≈ ±0.93. The z
	/// rotation of s * -90 turns the two arrows to face opposite ways.
	/// </summary>
	public static GameObject AddArrow(Camera c, float s)
	{
		Object arrowObject = Resources.Load("Models/Menu/ArrowPrefab");
		GameObject a = (GameObject)Instantiate(arrowObject);
		a.transform.parent = c.transform;
		a.layer = c.gameObject.layer;
		a.transform.localPosition = new Vector3(0.524f * s * Screen.width / Screen.height, 0.0f, 1.0f);
		a.transform.localRotation = Quaternion.Euler(180.0f, 0.0f, s * -90.0f);
		a.transform.localScale = Vector3.zero;
		return a;
	}
	
	/// <summary>
	/// Starts a one-room slide left unless the settings room is in view, and returns whether it
	/// did. GoRight mirrors it and refuses once levelIndex reaches 0.
	/// </summary>
	bool GoLeft()
	{
		if(levelIndex <= -4)
			return false;
		camTarget = -1.0f;
		// Taking over the drag offset as the starting camPos lets the slide continue from where
		// the drag left the camera, with no jump.
		camPos = camFakePos;
		camFakePos = 0.0f;
		// Clearing the touch flags stops the same gesture from firing another move or a tap.
		touchActive = false;
		touchEnded = false;
		touchDragging = false;
		Sound.Play(Sound.Fx.SwipeLeft, 1.0f);
		arrowTimer = 0;
		return true;
	}
	
	bool GoRight()
	{
		if(levelIndex >= 0)
			return false;
		camTarget = 1.0f;
		camPos = camFakePos;
		camFakePos = 0.0f;
		touchActive = false;
		touchEnded = false;
		touchDragging = false;
		Sound.Play(Sound.Fx.SwipeRight, 1.0f);
		arrowTimer = 0;
		return true;
	}
	
	/// <summary>
	/// The thresholds treat x and y as fractions of the screen. Arrow taps are tested first, and a
	/// refused arrow move falls through to the central test, which then rejects it.
	/// </summary>
	void HandleClick(float x, float y)
	{
		// Arrow hits need the arrows showing: the middle vertical band with the outer 15% on
		// either side.
		if(arrowTimer == 50)
		{
			if(y > 0.4f && y < 0.6f)
			{
				if(x < 0.15f)
				{
					if(GoLeft())
						return;
				}
				else if(x > 0.85f)
				{
					if(GoRight())
						return;
				}
			}
		}
		// Only the central half of the screen in both directions counts as a tap on a room's
		// contents.
		if(y < 0.3f || y > 0.7f || x < 0.25f || x > 0.75f)
			return;
		// In the settings room, the left part toggles sound and the right part toggles music,
		// matching the speaker at x -1.7 and the music icon at +1.7. The middle toggles school
		// mode, but only when it is enabled.
		if(levelIndex == -4)
		{
			if(x < 0.4f)
			{
				State.toggleSound();
				UpdateSoundIcons();
				Sound.Play(Sound.Fx.Select, 1.0f);
				return;
			}
			else if(x > 0.6f)
			{
				State.toggleMusic();
				Music.Play(Music.Tune.Menu);
				UpdateSoundIcons();
				Sound.Play(Sound.Fx.Select, 1.0f);
				return;
			}
			else if(State.school > 0)
			{
				// Swaps between 1 and 2: 3 - 1 = 2 and 3 - 2 = 1.
				State.school = 3 - State.school;
				State.Persist();
				UpdateSoundIcons();
				Sound.Play(Sound.Fx.Select, 1.0f);
				return;
			}
		}
		else if(levelIndex == -2)
		{
			// Pushes the timer far below 50, so the arrows stay hidden and arrow taps are ignored
			// while the scene changes.
			arrowTimer = -10000;
			Sound.Play(Sound.Fx.Select, 1.0f);
			Proceed("Shop");
		}
	}

	public override void SceneUpdate()
	{
		// The equality holds only at rest, because FixedUpdate resets both values to exactly 0.0f
		// on arrival. A tap that ends mid-slide stays pending until then, unless GoLeft or GoRight
		// clears it.
		if(camTarget == camPos)
		if(touchEnded)
		{
			// A touch that became a drag is not a tap.
			if(!touchDragging)
				HandleClick(touchX, touchY);
			touchEnded = false;
		}
	}
	
	/// <summary>
	/// Adds 150 flakes under the globe, each placed at the world origin with its own GlobeFlake
	/// component.
	/// </summary>
	public static void spinUpSnowFlakes(GameObject globe)
	{
		Object flake = Resources.Load("Textures/Effects/Snow2Prefab");
		for(int i=0; i < 150; i++)
		{
			GameObject f = (GameObject)Object.Instantiate(flake);
			f.transform.parent = globe.transform;
			f.transform.position = Vector3.zero;
			f.AddComponent<GlobeFlake>();
		}
	}
	
	/// <summary>
	/// p is local to parent, and t is a target point in parent's local space. The light is parented
	/// to the room so that switchLight on that room reaches it.
	/// </summary>
	static void createSpot(GameObject parent, Vector3 p, Vector3 t, float a, Color c, bool rotate=true)
	{
		GameObject light = new GameObject("spot");
		light.transform.parent = parent.transform;
		light.transform.localPosition = p;
		// LookAt and DemoSpotRotate take world positions, so the target is converted first.
		t = parent.transform.TransformPoint(t);
		if(rotate)
		{
			light.AddComponent<DemoSpotRotate>().target = t;
			// Aims the spot at the same offset the moving spot would have at the current demoTick
			// phase. At demoTick 0, r = 0 and the offset is (1.5, 0, -0.5).
			float r = Level.demoTick / 50.0f;
			t += new Vector3(Mathf.Cos(r) * 1.5f, 0.0f, -0.5f + 0.5f * Mathf.Sin(r));
		}
		light.transform.LookAt(t);
		light.layer = MenuLayerReflected;
		Light lt = (Light)light.AddComponent(typeof(Light));
		lt.color = c;
		lt.type = LightType.Spot;
		lt.spotAngle = a;
		lt.range = 15.0f;
		lt.intensity = 3.0f;
		lt.cullingMask = MenuLayerReflectedMask;
		lt.shadows = LightShadows.Soft;
		// Lights start off. switchLight turns on the spots of the room in view only.
		lt.enabled = false;
	}
	
	/// <summary>
	/// Sets every Light found under room r, spots included.
	/// </summary>
	public static void switchLight(GameObject r, bool enable)
	{
		Light[] lights = r.transform.GetComponentsInChildren<Light>();
		foreach(Light l in lights)
		{
			l.enabled = enable;
		}
	}

	/// <summary>
	/// An "Off" overlay is hidden (scale zero) while its feature is on and visible while it is off.
	/// For school mode the overlay shows when school is 2. Needs the objects created by
	/// populateRoom(-4).
	/// </summary>
	static void UpdateSoundIcons()
	{
		sound.transform.localScale = State.sound? Vector3.zero: new Vector3(0.5f, 0.5f, 0.5f);
		music.transform.localScale = State.music? Vector3.zero: new Vector3(0.75f, 0.75f, 0.75f);
		if(State.school > 0)
			hatOff.transform.localScale = State.school == 1? Vector3.zero: new Vector3(0.4f, 0.4f, 0.4f);
	}
	
	/// <summary>
	/// Creates a room at local position p under parent and adds the contents for id i. Decorations
	/// are parented to parent, not to the room, so their positions are written as p plus an offset.
	/// Only the spot lights go under the room itself.
	/// </summary>
	public static GameObject populateRoom(int i, GameObject parent, Vector3 p)
	{
		Object roomObject = Resources.Load("Models/Menu/RoomPrefab");
		GameObject r = (GameObject)Instantiate(roomObject);
		r.transform.parent = parent.transform;
		r.transform.localPosition = p;
		r.layer = MenuLayerNonReflected;
		switch(i)
		{
		case -1:
			Object logoObj = Resources.Load("Models/Menu/GameLogoPrefab");
			GameObject logoObjHolder = (GameObject)Instantiate(logoObj);
			logoObjHolder.transform.parent = parent.transform;
			logoObjHolder.transform.localPosition = p + new Vector3(0, 0.25f, 1);
			logoObjHolder.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0.0f);
			logoObjHolder.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			logoObjHolder.layer = MenuLayerReflected;
			PhantWobble w = logoObjHolder.AddComponent<PhantWobble>();
			w.scale = 0.7f;
			MedalWobble m = logoObjHolder.AddComponent<MedalWobble>();
			m.setTarget(logoObjHolder.transform.localPosition, 0.25f);
			
			createSpot(r, new Vector3(0, 1.5f, 4), new Vector3(0, -3, 0), 50, new Color(1.0f, 0.9f, 0.8f), true);
			break;
		case -2:
			Object shopObj = Resources.Load("Models/Menu/ShopPrefab");
			GameObject shopObjHolder = (GameObject)GameObject.Instantiate(shopObj);
			shopObjHolder.transform.parent = parent.transform;
			MedalWobble m2 = shopObjHolder.AddComponent<MedalWobble>();
			// The shop model gets no localPosition here; its position comes only through the
			// MedalWobble target.
			m2.setTarget(p + new Vector3(0.0f, 0.5f, 2), 1);
			shopObjHolder.transform.localRotation = Quaternion.Euler(-80.0f, 165.0f, 0.0f);
			shopObjHolder.layer = MenuLayerReflected;
			
			createSpot(r, new Vector3(0, 1.5f, 4), new Vector3(0, -3, 0), 50, new Color(1.0f, 0.9f, 0.8f), true);
			break;
		case -3:
			Object montreObj = Resources.Load("Models/Menu/MontreFramePrefab");
			GameObject montreObjHolder = (GameObject)GameObject.Instantiate(montreObj);
			montreObjHolder.transform.parent = parent.transform;
			montreObjHolder.transform.localPosition = p + new Vector3(0, 0, 1);
			montreObjHolder.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
			montreObjHolder.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
			montreObjHolder.layer = MenuLayerReflected;
			montreObjHolder.AddComponent<Credits>();
			// Setting a layer does not reach child objects, so each direct child of the frame is
			// set by hand.
			foreach(Transform t in montreObjHolder.transform)
				t.gameObject.layer = MenuLayerReflected;
			Object montrePhantObj = Resources.Load("Models/Menu/MontrePhantPrefab");
			GameObject montrePhantObjHolder = (GameObject)GameObject.Instantiate(montrePhantObj);
			montrePhantObjHolder.transform.parent = parent.transform;
			montrePhantObjHolder.transform.localPosition = p + new Vector3(0, 2, 1);
			montrePhantObjHolder.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
			montrePhantObjHolder.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0.0f);
			montrePhantObjHolder.layer = MenuLayerReflected;
			montrePhantObjHolder.AddComponent<PhantWobble>();
			
			// The credits spot does not move (rotate false), has a narrow 20° cone and a bluish
			// colour.
			createSpot(r, new Vector3(0, 2.5f, 4), new Vector3(0, -3, 0.3f), 20, new Color(0.4f, 0.5f, 0.6f), false);
			break;
		case -4:
			GameObject micObj = (GameObject)GameObject.Instantiate(Resources.Load("Models/Menu/MusicPrefab"));
			micObj.transform.parent = parent.transform;
			micObj.transform.localPosition = p + new Vector3(1.7f, 1.5f, 2);
			micObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			micObj.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0.0f);
			micObj.AddComponent<PhantWobble>();
			micObj.layer = MenuLayerReflected;
			
			music = (GameObject)GameObject.Instantiate(Resources.Load("Models/Menu/OffPrefab"));
			music.transform.parent = micObj.transform;
			music.transform.localPosition = new Vector3(0, -0.2f, 0);
			music.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0.0f);
			music.layer = MenuLayerReflected;
			
			GameObject spkObj = (GameObject)GameObject.Instantiate(Resources.Load("Models/Menu/SoundPrefab"));
			spkObj.transform.parent = parent.transform;
			spkObj.transform.localPosition = p + new Vector3(-1.7f, 1.5f, 2);
			spkObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			spkObj.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0.0f);
			// Its wobble offset differs from the music icon's default.
			spkObj.AddComponent<PhantWobble>().offset = 1000;
			spkObj.layer = MenuLayerReflected;
			
			sound = (GameObject)GameObject.Instantiate(Resources.Load("Models/Menu/OffPrefab"));
			sound.transform.parent = spkObj.transform;
			sound.transform.localPosition = new Vector3(0, -0.2f, 0);
			sound.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0.0f);
			sound.layer = MenuLayerReflected;
			
			// The school hat and its "Off" overlay exist only when school mode was enabled at
			// build time.
			if(State.school > 0)
			{
				hatIcon = (GameObject)Instantiate(Resources.Load("Models/UI/SchoolPrefab"));
				hatIcon.transform.parent = parent.transform;
				hatIcon.transform.localPosition = p + new Vector3(0, 1.5f, 2);
				hatIcon.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
				hatIcon.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0.0f);
				hatIcon.AddComponent<StarRotate>();
				hatIcon.layer = MenuLayerReflected;
				
				hatOff = (GameObject)GameObject.Instantiate(Resources.Load("Models/Menu/OffPrefab"));
				hatOff.transform.parent = parent.transform;
				hatOff.transform.localPosition = p + new Vector3(0, 1.5f, 1.2f);
				hatOff.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
				hatOff.transform.localRotation = Quaternion.Euler(0, 0, 0);
				hatOff.layer = MenuLayerReflected;
			}
			
			createSpot(r, new Vector3(0, 1.75f, 2.5f), new Vector3(0, -3, 0.5f), 60, new Color(1.0f, 0.9f, 0.8f), true);
			
			// Sets the starting state of the overlays just created.
			UpdateSoundIcons();
			break;
		default:
			// Level rooms use i as an index into levelSequence. Any other id, such as -5, leaves a
			// bare room.
			if(i >= 0 && i < State.numLevels)
			{
				// create globe
				Object globePrefab = Resources.Load("Models/Menu/GlobePrefab");
				Object globe1O = Resources.Load("Models/Menu/Globe1Prefab");
				Object globe2O = Resources.Load("Models/Menu/Globe2Prefab");
				
				GameObject globeObj = (GameObject)Object.Instantiate(globePrefab);
				globeObj.name = "Globe";
				globeObj.transform.parent = parent.transform;
				globeObj.transform.localPosition = p + new Vector3(0, 0, 1);
				globeObj.layer = MenuLayerNonReflected;
				
				GameObject globe1Obj = (GameObject)Object.Instantiate(globe1O);
				globe1Obj.transform.parent = parent.transform;
				globe1Obj.transform.localPosition = p + new Vector3(0, 0, 1);
				globe1Obj.layer = MenuLayerNonReflected;
				// The two globe layers and their rotated copies are given explicit transparent
				// render queues: 3001 and 3002, then 3006 and 3007. This fixes the order in which
				// they draw.
				globe1Obj.GetComponent<MeshRenderer>().material.renderQueue = 3001;
				GameObject globe2Obj = (GameObject)Object.Instantiate(globe2O);
				globe2Obj.transform.parent = parent.transform;
				globe2Obj.transform.localPosition = p + new Vector3(0, 0, 1);
				globe2Obj.layer = MenuLayerNonReflected;
				globe2Obj.GetComponent<MeshRenderer>().material.renderQueue = 3002;
				
				GameObject globe2ObjRef = (GameObject)Object.Instantiate(globe2O);
				globe2ObjRef.transform.parent = parent.transform;
				globe2ObjRef.transform.localPosition = p + new Vector3(0, 0, 1);
				globe2ObjRef.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0.0f);
				globe2ObjRef.layer = MenuLayerNonReflected;
				globe2ObjRef.GetComponent<MeshRenderer>().material.renderQueue = 3006;
				GameObject globe1ObjRef = (GameObject)Object.Instantiate(globe1O);
				globe1ObjRef.transform.parent = parent.transform;
				globe1ObjRef.transform.localPosition = p + new Vector3(0, 0, 1);
				globe1ObjRef.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0.0f);
				globe1ObjRef.layer = MenuLayerNonReflected;
				globe1ObjRef.GetComponent<MeshRenderer>().material.renderQueue = 3007;
				
				// Maps the position in the menu to a level id, which is the key for level info,
				// scores, unlocking and release.
				int levelId = levelSequence[i];
				
				CreateText(State.getLevelInfo(levelId).name, State.getLevelInfo(levelId).tag, globeObj);
				int daysToRelease = State.daysToRelease(levelId);
				// A high-score medal shows only for a released level with a stored score above
				// zero.
				if(daysToRelease <= 0)
				{
					if(State.highScores.ContainsKey(levelId))
					{
						int score = State.highScores[levelId];
						if(score > 0)
						{
							GameObject hsObj = (GameObject)Instantiate(Resources.Load("Models/Menu/HighScorePrefab"));
							hsObj.transform.parent = parent.transform;
							MedalWobble m3 = hsObj.AddComponent<MedalWobble>();
							m3.setTarget(p + new Vector3(-1.4f, 1.5f, -0.5f), 0.5f);
							hsObj.transform.localRotation = Quaternion.Euler(-90.0f, 180.0f, 0);
							hsObj.transform.localRotation *= Quaternion.Euler(0, 0, -25);
							hsObj.transform.localRotation *= Quaternion.Euler(-20, 0, 0);
							hsObj.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
							hsObj.layer = MenuLayerNonReflected;
							
							// Centres the digit row: each digit past the first moves the start
							// left by half the 0.1 spacing. For 347 the start is -0.1, and the
							// digits 7, 4 and 3 land at -0.1, 0 and 0.1.
							int ndigits = score;
							Vector3 hpos = new Vector3(0, 0, 0.125f);
							while(ndigits > 9)
							{
								ndigits /= 10;
								hpos.x += -0.05f;
							}
							// Emits the lowest digit first, stepping +0.1 along x each time.
							while(score > 0)
							{
								int d = score % 10;
								GameObject dObj = Digits.get(d);
								dObj.transform.parent = hsObj.transform;
								dObj.layer = MenuLayerNonReflected;
								dObj.transform.localPosition = hpos;
								dObj.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 180.0f);
								dObj.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
								score /= 10;
								hpos.x -= -0.1f;
							}
						}
					}
				}
				
				// Locked levels get a price tag on the globe. This is independent of the release
				// check, so an unreleased level can show both a tag and a calendar.
				if(!State.unlockedLevel(levelId))
				{
					GameObject tagObj = (GameObject)Instantiate(Resources.Load("Models/Menu/TagPrefab"));
					tagObj.name = "PriceTag"+levelId;
					tagObj.layer = MenuLayerNonReflected;
					tagObj.transform.parent = globeObj.transform;
					tagObj.transform.localPosition = Vector3.zero;
					Digits.add(State.getLevelInfo(levelId).price, tagObj, new Vector3(2.141f, 0.691f, 0.885f), Quaternion.Euler(27.6f, -5.34f, 17.67f), new Vector3(0.38f, 0.38f, 0.38f));
				}
				if(daysToRelease > 0)
				{
					GameObject calendarObj = (GameObject)Instantiate(Resources.Load("Models/Menu/CalendarPrefab"));
					calendarObj.name = "Calendar";
					calendarObj.layer = MenuLayerNonReflected;
					calendarObj.transform.parent = parent.transform;
					calendarObj.transform.localPosition = p + new Vector3(-1.746f, 2.075f, -0.113f);
					calendarObj.transform.localRotation = Quaternion.Euler(-174.0f, -42.7f, 180.7f);
					calendarObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					calendarObj.GetComponent<Renderer>().material.SetColor("_Color", new Color(1.5f, 1.5f, 1.5f));
					calendarObj.AddComponent<CalendarBounce>();
					
					Object letterObject = Resources.Load("Models/Menu/LetterPrefab");
					GameObject letterObj = (GameObject)Instantiate(letterObject);
					letterObj.layer = MenuLayerNonReflected;
					TextMesh textMeshLetter = letterObj.GetComponent<TextMesh>();
					textMeshLetter.color = Color.black;
					// Picks a label by days left. For example, 45 days gives "Later", and 7 or
					// fewer gives a red "Very Soon".
					if(daysToRelease <= 7)
					{
						textMeshLetter.text = "Very Soon";
						textMeshLetter.color = new Color(0.7f, 0, 0);
					}
					else if(daysToRelease <= 30)
						textMeshLetter.text = "Soon";
					else if(daysToRelease <= 90)
						textMeshLetter.text = "Later";
					else
						textMeshLetter.text = "Much Later";
					textMeshLetter.fontStyle = FontStyle.Bold;
					letterObj.transform.parent = calendarObj.transform;
					letterObj.transform.localPosition = new Vector3(0.0f, -0.1f, 0.0f);
					letterObj.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 00.0f);
					letterObj.transform.localScale = new Vector3(0.02f, 0.03f, 0.02f);
				}
			}
			break;
		}
		return r;
	}
	
	/// <summary>
	/// Lays out text letter by letter on an arc around globe p, with an optional tag and stars
	/// above it. text needs at least one character, because xs[0] is read.
	/// </summary>
	static void CreateText(string text, string tag, GameObject p)
	{
		Object letterO = Resources.Load("Models/Menu/LetterPrefab");
		// Each letter gets a shadow copy as a child, 0.15 lower, and the letter's render queue is
		// one above the shadow's so the letter draws on top.
		int nLetters = text.Length;
		GameObject[] ls = new GameObject[nLetters];
		float[] xs = new float[nLetters];
		float totalWidth = 0;
		for(int i=0; i < nLetters; i++)
		{
			GameObject letterObj = (GameObject)Instantiate(letterO);
			letterObj.layer = MenuLayerNonReflected;
			ls[i] = letterObj;
			TextMesh textMeshLetter = letterObj.GetComponent<TextMesh>();
			textMeshLetter.text = ""+text[i];
			float xSize = letterObj.GetComponent<Renderer>().bounds.extents.x;
			totalWidth += xSize;
			xs[i] = xSize;
			GameObject letterObjShadow = (GameObject)Instantiate(letterO);
			letterObjShadow.layer = MenuLayerNonReflected;
			TextMesh textMeshLetterShadow = letterObjShadow.GetComponent<TextMesh>();
			textMeshLetterShadow.text = ""+text[i];
			textMeshLetterShadow.color = new Color(0.6f, 0.5f, 0.3f);
			letterObjShadow.transform.parent = letterObj.transform;
			letterObjShadow.transform.localPosition = new Vector3(0.0f, -0.15f, 0.0f);
			letterObj.GetComponent<Renderer>().material.renderQueue = letterObjShadow.GetComponent<Renderer>().material.renderQueue + 1;
		}
		// xs holds half-widths. Starting at minus half their sum plus half the first one, then
		// stepping by the mean of neighbouring half-widths, centres the letters on angle 0. With n
		// letters of half-width h, they run from -(n-1)h/2 to +(n-1)h/2.
		totalWidth = -0.5f * totalWidth + 0.5f*xs[0];
		for(int i=0; i < nLetters; i++)
		{
			if(i > 0)
				totalWidth += 0.5f * (xs[i - 1] + xs[i]);
			GameObject letterObj = ls[i];
			letterObj.transform.parent = p.transform;
			// Arc position becomes an angle in radians. For example, 3.5 gives 0.1 rad and places
			// the letter at (0.125, 1.244) on a circle of radius 1.25.
			float angle = totalWidth/35.0f;
			letterObj.transform.localRotation = Quaternion.Euler(90.0f, 0.0f, 00.0f);
			// Converts that angle to degrees so each letter faces outward along the circle, then
			// tilts it 20°.
			letterObj.transform.localRotation *= Quaternion.Euler(0, -angle * 360.0f/(2*Mathf.PI), 0.0f);
			letterObj.transform.localRotation *= Quaternion.Euler(20.0f, 0.0f, 00.0f);
			letterObj.transform.localPosition = new Vector3(1.25f * Mathf.Sin(angle), 1.25f * Mathf.Cos(angle), 0.42f);
			letterObj.transform.localScale = new Vector3(0.0187f, 0.044f, 1.0f);
		}
		if(tag != null)
		{
			GameObject tagObj = (GameObject)Instantiate(letterO);
			tagObj.layer = MenuLayerNonReflected;
			TextMesh tagText = tagObj.GetComponent<TextMesh>();
			tagText.text = tag;
			tagText.color = new Color(0.8f, 0.6f, 0.0f);
			tagText.fontStyle = FontStyle.BoldAndItalic;
			tagObj.transform.parent = p.transform;
			tagObj.transform.localPosition = new Vector3(0, 1.563f, 2.638f);
			tagObj.transform.localScale = new Vector3(0.015f, 0.03f, 1);
			
			GameObject tagShadow = (GameObject)Instantiate(letterO);
			tagShadow.layer = MenuLayerNonReflected;
			TextMesh tagShadowText = tagShadow.GetComponent<TextMesh>();
			tagShadowText.text = tag;
			tagShadowText.color = Color.black;
			tagShadowText.fontStyle = FontStyle.BoldAndItalic;
			tagShadow.transform.parent = tagObj.transform;
			tagShadow.transform.localPosition = new Vector3(0.15f, -0.15f, 0);
			tagShadow.transform.localScale = new Vector3(1, 1, 1);
			
			// The tag's shadow and text get fixed queues 3020 and 3021, so the text draws over its
			// shadow.
			tagShadow.GetComponent<Renderer>().material.renderQueue = 3020;
			tagObj.GetComponent<Renderer>().material.renderQueue = tagShadow.GetComponent<Renderer>().material.renderQueue + 1;
			
			// World-space bounds of the scaled tag set how wide and how deep the star band
			// spreads.
			float tWidth = tagObj.GetComponent<Renderer>().bounds.extents.x*1.1f;
			float tHeight = tagObj.GetComponent<Renderer>().bounds.extents.y*0.7f;
			Object star = Resources.Load("Models/Hero/StarPrefab");
			
			// Reseeding with 0 gives the same star layout each time. A number drawn before that is
			// used to reseed afterwards, so the shared generator does not stay on seed 0.
			int rand = Random.Range(0, 1000000);
			Random.InitState(0);
			for(int i=0; i <= 50; i++)
			{
				GameObject starObj = (GameObject)Object.Instantiate(star);
				starObj.layer = MenuLayerNonReflected;
				starObj.transform.parent = tagObj.transform.parent;
				starObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				// Fifty-one stars spread evenly, with a little jitter, from -tWidth to +tWidth
				// across the tag: (i - 25) / 25 runs from -1 to 1. Their depth is random within
				// ±tHeight.
				starObj.transform.localPosition = new Vector3(0, 1.563f, 2.538f) + (new Vector3(tWidth * (i + Random.Range(-0.25f, 0.25f) - 25) / 25.0f, 0.1f, tHeight * Random.Range(-1.0f, 1.0f)));
				starObj.transform.localRotation = Item.RandomQuaternion();
				starObj.AddComponent<DemoStarRotate>().s = new Vector3(Random.Range(-5.0f, 5.0f),Random.Range(-5.0f, 5.0f),Random.Range(-5.0f, 5.0f));
			}
			Random.InitState(rand);
		}
	}
	
	/// <summary>
	/// A dim white directional light on both menu layers. It sits under the scene root rather than
	/// a room, so switchLight leaves it on.
	/// </summary>
	public static void setupMenuLight(GameObject parent)
	{
		GameObject lightObj = new GameObject();
		lightObj.transform.parent = parent.transform;
		lightObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0);
		lightObj.transform.localRotation = Quaternion.Euler(30.0f, 20.0f, 0);
		lightObj.layer = MenuLayerReflected;
		Light l = (Light)lightObj.AddComponent(typeof(Light));
		l.color = Color.white;
		l.type = LightType.Directional;
		l.intensity = 0.75f;
		l.cullingMask = MenuLayerReflectedMask;
	}
	
	#region update
	/// <summary>
	/// Runs once per fixed tick. A room step takes 20 ticks at 0.05 each.
	/// </summary>
	public void FixedUpdate()
	{
		Level.demoTick++;
		// Drag offset decays by 10% per tick, so a released drag springs back.
		camFakePos *= 0.9f;
		
		float oldPos = camPos;
		if(camPos < camTarget)
		{
			camPos += 0.05f;
			if(oldPos < 0.5f && camPos >= 0.5f)
			{
				// At the halfway point the current room's lights go off and the next room's come
				// on. For example, moving right from -2 turns rooms[2] off and rooms[1] on.
				switchLight((GameObject)rooms[-levelIndex], false);
				switchLight((GameObject)rooms[-(levelIndex + 1)], true);
			}
			// On arrival, levelIndex takes the step and both values reset to 0, so the position
			// lives in levelIndex alone. Reaching 0 starts the first level in demo mode.
			if(camPos >= camTarget)
			{
				levelIndex++;
				camPos = camTarget = 0.0f;
				if(levelIndex == 0)
				{
					State.demo = true;
					State.level = levelSequence[levelIndex];
					Proceed("Level");
				}
			}
		}
		else if(camPos > camTarget)
		{
			// Leftward moves mirror this. GoLeft refuses at -4, so rooms[5] is never indexed.
			camPos -= 0.05f;
			if(oldPos > -0.5f && camPos <= -0.5f)
			{
				switchLight((GameObject)rooms[-levelIndex], false);
				switchLight((GameObject)rooms[-(levelIndex - 1)], true);
			}
			if(camPos <= camTarget)
			{
				levelIndex--;
				camPos = camTarget = 0.0f;
			}
		}
		else if(touchActive && touchDragging)
		{
			// A drag of 2/3 of the screen or more maps to a full room step. At the settings room,
			// rightward drags (which would show further left) are held at 0.
			float x = (touchX - touchFirstX) * 1.5f;
			if(x > 1) x = 1;
			else if(x < -1) x = -1;
			
			if(levelIndex <= -4 && x > 0)
				x = 0;
			camFakePos = -x;
			// A fast flick (more than 0.75 room steps per unit of touchTime) moves at once in the
			// drag's direction. Otherwise the drag must pass 0.35 of a step, and dragging right
			// moves left. The touchTime check avoids dividing by zero.
			if(touchTime > 0 && Mathf.Abs(x / touchTime) > 0.75f)
			{
				if(x > 0) GoLeft();
				else GoRight();
			}
			else if(camFakePos > 0.35f)
				GoRight();
			else if(camFakePos < -0.35f)
				GoLeft();
		}
		
		// Applies smoothstep 3c² - 2c³ to |cp|, clamped to 1, and keeps the sign. For example,
		// 0.25 becomes 0.15625 and 0.5 stays 0.5.
		float cp = camPos + camFakePos;
		if(cp < 0)
		{
			if(cp < -1)
				cp = -1;
			cp = -cp;
			cp = 3.0f * cp * cp - 2.0f * cp * cp * cp;
			cp = -cp;
		}
		else
		{
			if(cp > 1)
				cp = 1;
			cp = 3.0f * cp * cp - 2.0f * cp * cp * cp;
		}
		// Example: levelIndex -2 with an eased 0.5 gives x = 12 * (-1 + 0.5) = -6, halfway between
		// the shop room at -12 and the logo room at 0.
		Camera.main.transform.localPosition = new Vector3(12 * (levelIndex + 1 + cp), 2.0f, -3.0f);
		Camera.main.transform.localRotation = Quaternion.Euler(10.0f, 0.0f, 0.0f);
		UpdateArrowVisibility();
	}
	#endregion
}
