/*
 * Plays the animated logo intro. Start fixes a timeline and a world Scale, then builds a text mesh
 * and its shadow from ten letter quads, a row of swaying bamboo quads, and positions the logo.
 * SceneUpdate reads sceneAge every frame. Footstep sounds alternately bounce the left and right
 * letter groups, and the logo hops on its own schedule. From timelineSqueeze the letters skew and
 * slide apart and the logo grows, the pop at timelinePop moves the logo forward, and the scene
 * proceeds after timelineEnd. A touch between one second and the pop jumps straight to the pop.
 */
using UnityEngine;

public class Intro : Scene
{

	/// <summary>
	/// Center is a horizontal offset in layout units. Scale turns layout units into world units.
	/// Both are static so the nested classes can read them, so Scale must be set before Letters is
	/// built.
	/// </summary>
	static public float Center = -15f;
	public static float Scale;
	public static float AspectRatio;
	private Texture2D tex;

	/// <summary>
	/// Ten letter quads kept in one shared vertex array: 4 vertices and 6 triangle indices each, 40
	/// and 60 in all.
	/// </summary>
	private class Letters {
		private Mesh m;
		private Mesh m2;
		private Vector3[] vertices;
		private Letter B;
		private Letter R;
		private Letter A;
		private Letter I;
		private Letter N;
		private Letter P;
		private Letter H;
		private Letter A2;
		private Letter N2;
		private Letter T;

		public Letters() {
			vertices = new Vector3[40];
			Vector3[] normals = new Vector3[40];
			Vector2[] uvs = new Vector2[40];
			int[] triangles = new int[60];
			// Arguments after the index are x offset, width and half-height in layout units, then
			// the texture rect in pixels as x, y, width, height. A2 and N2 reuse the rects of A
			// and N.
			B = new Letter(vertices, normals, triangles, uvs, 0, -275.5f, 57f, 62f, new Vector4(16, 131, 57, 124));
			R = new Letter(vertices, normals, triangles, uvs, 1, -214.5f, 55f, 62f, new Vector4(82, 131, 55, 124));
			A = new Letter(vertices, normals, triangles, uvs, 2, -155.5f, 62f, 62f, new Vector4(142, 131, 62, 124));
			I = new Letter(vertices, normals, triangles, uvs, 3, -89.5f, 28f, 62f, new Vector4(208, 131, 28, 124));
			N = new Letter(vertices, normals, triangles, uvs, 4, -57.5f, 56f, 62f, new Vector4(6, 1, 56, 124));
			P = new Letter(vertices, normals, triangles, uvs, 5, 1.5f, 54f, 62f, new Vector4(71, 1, 54, 124));
			H = new Letter(vertices, normals, triangles, uvs, 6, 59.5f, 57f, 62f, new Vector4(132, 1, 57, 124));
			A2 = new Letter(vertices, normals, triangles, uvs, 7, 120.5f, 62f, 62f, new Vector4(142, 131, 62, 124));
			N2 = new Letter(vertices, normals, triangles, uvs, 8, 186.5f, 56f, 62f, new Vector4(6, 1, 56, 124));
			T = new Letter(vertices, normals, triangles, uvs, 9, 246.5f, 56f, 62f, new Vector4(195, 1, 54, 124));
			m = new Mesh();
			m.vertices = vertices;
			m.triangles = triangles;
			m.normals = normals;
			m.uv = uvs;
			Camera.main.transform.FindChild("Text").gameObject.GetComponentInChildren<MeshFilter>().mesh = m;
			// The shadow gets a second mesh with the same data. Its transform is shifted 5 units
			// right and 5 down in scaled layout units.
			m2 = new Mesh();
			m2.vertices = vertices;
			m2.triangles = triangles;
			m2.normals = normals;
			m2.uv = uvs;
			Transform shadow = Camera.main.transform.FindChild("TextShadow");
			shadow.Translate(5 * Scale, -5 * Scale, 0);
			shadow.gameObject.GetComponentInChildren<MeshFilter>().mesh = m2;
		}

		/// <summary>
		/// Clamps a into the range 0 to b.
		/// </summary>
		private float limit(float a, float b) {
			return Mathf.Max(0, Mathf.Min(a, b));
		}
	
		public void Update (float skew, float bump1, float bump2) {
			// Splits progress into staged amounts, each starting as the one before fills up: t
			// over 0–42, u over 5–42, v over 21–42, w over 37–42, x over 42–57. At skew 0.5, s is
			// 28.5, giving t=28.5, u=23.5, v=7.5 and w=x=0. At skew 1 every stage is full.
			float s = skew * 57f;
			float t = limit(s, 42);
			float u = limit(s - 5, 37);
			float v = limit(s - 5 - 16, 21);
			float w = limit(s - 5 - 16 - 16, 5);
			float x = limit(s - 5 - 16 - 16 - 5, 15);
			// Left letters lean and slide with negative values, right letters with positive ones,
			// mirroring around the middle. The outer two letters never skew.
			B.Update(0, -x, bump1);
			R.Update(-w, -x, bump1);
			A.Update(-v, -x, bump1);
			I.Update(-u, -x, bump1);
			N.Update(-t, -x, bump1);
			P.Update(t, x, bump2);
			H.Update(u, x, bump2);
			A2.Update(v, x, bump2);
			N2.Update(w, x, bump2);
			T.Update(0, x, bump2);
			// Each Letter edits the shared array in place, so it is assigned again to both meshes
			// before their bounds are recomputed.
			m.vertices = vertices;
			m.RecalculateBounds();
			m2.vertices = vertices;
			m2.RecalculateBounds();
		}

		private class Letter {
			private Vector3[] verts;
			private int i;
			private float x;
			private float w;
			private float h;
			public Letter(Vector3[] vertices, Vector3[] normals, int[] triangles, Vector2[] uvs, int index, float xoffset, float width, float height, Vector4 uv) {
				verts = vertices;
				// Converts the pixel rect to 0–1 UVs for a 256-pixel texture.
				uv = uv / 256;
				i = index;
				x = (xoffset + Center) * Scale;
				w = width * Scale;
				h = height * Scale;
				int j = i * 4;
				int k = i * 6;
				// Two triangles per quad, (0,1,2) and (0,2,3), with vertex offsets starting at
				// index*4.
				triangles[k++] = j + 0;
				triangles[k++] = j + 1;
				triangles[k++] = j + 2;
				triangles[k++] = j + 0;
				triangles[k++] = j + 2;
				triangles[k  ] = j + 3;
				normals[j] = -Vector3.forward;
				uvs[j++] = new Vector2(uv.x, uv.y);
				normals[j] = -Vector3.forward;
				uvs[j++] = new Vector2(uv.x, uv.y + uv.w);
				normals[j] = -Vector3.forward;
				uvs[j++] = new Vector2(uv.x + uv.z, uv.y + uv.w);
				normals[j] = -Vector3.forward;
				uvs[j  ] = new Vector2(uv.x + uv.z, uv.y);
				Update(0f, 0f, 0f);
			}
		
			/// <summary>
			/// Vertices run bottom-left, top-left, top-right, bottom-right. Only the top edge gets
			/// the skew, which gives the italic lean. The quad spans 2h vertically, centred on
			/// bump.
			/// </summary>
			public void Update (float skew, float slide, float bump) {
				skew *= Scale;
				slide *= Scale;
				bump *= Scale;
				int j = i * 4;
				verts[j++] = new Vector3(x + slide, bump - h, 0f);
				verts[j++] = new Vector3(x + slide + skew, bump + h, 0f);
				verts[j++] = new Vector3(x + slide + w + skew, bump + h, 0f);
				verts[j  ] = new Vector3(x + slide + w, bump - h, 0f);
			}
		}
	}

	private class Bamboos {
		Mesh m;
		Vector3[] vertices;
		Bamboo[] bamboos;

		private class Bamboo {
			private float x;
			private Vector3[] verts;
			private int i;
			private float phase;
			private float slope;
			private float amplitude;
			private float speed;
			private float y;

			public Bamboo(float x0, Vector3[] vertices, Vector3[] normals, int[] triangles, Vector2[] uvs, int index) {
				// Half the orthographic view height, so each stalk spans the full screen height.
				y = Camera.main.orthographicSize;
				verts = vertices;
				phase = Random.value * Mathf.PI * 2;
				speed = Random.Range(0.9f, 1.1f);
				slope = Random.Range(-0.4f, 0.4f);
				amplitude = Random.Range(0.1f, 0.25f);
				x = x0;
				// u picks one of four texture columns (integer Range excludes 4). v of 0 or 1
				// chooses whether the texture is flipped vertically.
				float u = Random.Range(0, 4) * 0.25f;
				float v = Random.Range(0, 2);
				i = index;
				int j = i * 4;
				int k = i * 6;
				triangles[k++] = j + 0;
				triangles[k++] = j + 1;
				triangles[k++] = j + 2;
				triangles[k++] = j + 0;
				triangles[k++] = j + 2;
				triangles[k  ] = j + 3;
				normals[j] = -Vector3.forward;
				uvs[j++] = new Vector2(u, v);
				normals[j] = -Vector3.forward;
				uvs[j++] = new Vector2(u, 1f - v);
				normals[j] = -Vector3.forward;
				uvs[j++] = new Vector2(u + 0.25f, 1f - v);
				normals[j] = -Vector3.forward;
				uvs[j  ] = new Vector2(u + 0.25f, v);
				Update(0f);
			}
		
			public void Update (float time) {
				// Stalk width is y/3. Its top moves by c and its bottom by only 0.3c, so the sway
				// is mostly at the top, with slope biasing the lean.
				float w = y / 6;
				float c = (Mathf.Sin(time * speed + phase) + slope) * amplitude;
				float d = c * 0.3f;
				int j = i * 4;
				verts[j++] = new Vector3(x - w + d, -y, 0f);
				verts[j++] = new Vector3(x - w + c, y, 0f);
				verts[j++] = new Vector3(x + w + c, y, 0f);
				verts[j  ] = new Vector3(x + w + d, -y, 0f);
			}
		}

		public Bamboos() {
			// The integer division happens after multiplying, so 1920x1080 gives 23040/1080 = 21
			// stalks.
			int count = 12 * Screen.width / Screen.height;
			// A fixed seed gives the same bamboo layout on every run.
			Random.InitState(0);
			vertices = new Vector3[4 * count];
			Vector3[] normals = new Vector3[4 * count];
			Vector2[] uvs = new Vector2[4 * count];
			int[] triangles = new int[6 * count];
			bamboos = new Bamboo[count];
			for (var i=0; i < count; ++i) {
				// Spreads stalks evenly across roughly -0.5 to 0.5 with ±0.3-slot jitter, then
				// scales to 2.05 half-heights times the aspect ratio, reaching slightly past both
				// screen edges.
				float f = (i + Random.Range(-0.3f, 0.3f)) / (count - 1) - 0.5f;
				float x0 = f * ((float)Screen.width / (float)Screen.height) * Camera.main.orthographicSize * 2.05f;
				bamboos[i] = new Bamboo(x0, vertices, normals, triangles, uvs, i);
			}
			m = new Mesh();
			m.vertices = vertices;
			m.triangles = triangles;
			m.normals = normals;
			m.uv = uvs;
			Camera.main.transform.FindChild("Bamboo").gameObject.GetComponentInChildren<MeshFilter>().mesh = m;
		}
	
		public void Update (float t) {
			foreach (Bamboo b in bamboos) {
				b.Update(t);
			}
			m.vertices = vertices;
			m.RecalculateBounds();
		}
	}




	private float timelineSqueeze;
	private float timelineTrumpet;
	private float timelineBumpStop;
	private float timelineFinalStep;
	private float timelinePop;
	private float timelineEnd;
	private Letters solsano;
	private Bamboos bamboos;
	private Transform logo;
	private Transform logoShadow;
	private AudioClip soundStep;
	private AudioClip soundSqueeze;
	private AudioClip soundTrumpet;
	private AudioClip soundPop;
	private double bump_next;
	private bool bump_side = false;
	private float logoScale = 80.0f;
	private float bump_left;
	private float dbump_left;
	private float bump_right;
	private float dbump_right;
	private float bump_logo;
	private float dbump_logo;
	private double bump_logo_next = 0.6;

	private float lastLogoY = 0.0f;
	private GameObject squeezePlayer;

	public Intro () : base ("Menu")
	{
	}

	/// <summary>
	/// Plays a clip on a temporary object so pitch can be set. It returns null when sound is off,
	/// and the object is destroyed after clip length divided by pitch, since higher pitch plays
	/// faster.
	/// </summary>
	private GameObject Play(AudioClip clip, float volume=1f, float pitch=1f)
	{
		if (!State.sound)
			return null;
		GameObject o = new GameObject();
		o.transform.position = Vector3.zero;
		var x = o.AddComponent<AudioSource>();
		x.pitch = pitch;
		x.PlayOneShot(clip, volume);
		Destroy(o, clip.length / pitch);
		return o;
	}

	public override void Start()
	{
		base.Start();
		soundStep = (AudioClip)(Resources.Load("Sounds/LogoFootstep", typeof(AudioClip)));
		soundSqueeze = (AudioClip)(Resources.Load("Sounds/LogoSqueeze", typeof(AudioClip)));
		soundTrumpet = (AudioClip)(Resources.Load("Sounds/LogoTrumpet", typeof(AudioClip)));
		soundPop = (AudioClip)(Resources.Load("Sounds/LogoPop", typeof(AudioClip)));
		// With squeeze at 3.6: trumpet 2.6, bump stop 5.266, final step 5.53, pop 5.6, end 8.6
		// seconds.
		timelineSqueeze = 3.6f;
		timelineTrumpet = timelineSqueeze-1f;
		timelineBumpStop = timelineSqueeze+1.666f;
		timelinePop = timelineSqueeze+2;
		timelineFinalStep = timelinePop-0.07f;
		timelineEnd = timelinePop+3;

		AspectRatio = (float)Screen.width / (float)Screen.height;
		// The aspect ratio is capped at 2.6, so very wide screens do not enlarge the text further.
		Scale = Camera.main.orthographicSize * Mathf.Min(AspectRatio, 2.6f) * 0.0032f;
		solsano = new Letters();
		bamboos = new Bamboos();
		logo = Camera.main.transform.FindChild("Logo");
		logoShadow = Camera.main.transform.FindChild("LogoShadow");
		// Shifts the logo by the same Center offset as the letters. The shadow gets the same 5,-5
		// offset as the text shadow.
		logo.Translate(new Vector3(Center*Scale, 0, 0));
		logoShadow.Translate(new Vector3((Center+5)*Scale, -5*Scale, 0));	
	}

	public override void SceneUpdate ()
	{
		bool touched = false;
		foreach (Touch t in Input.touches) {
			if (t.phase == TouchPhase.Began)
				touched = true;
		}
		// Skipping is allowed only between one second and the pop. It sets the final logo size,
		// moves the logo forward, plays the pending sounds and stops the squeeze.
		if (touched && sceneAge > 1 && sceneAge < timelinePop) {
			bump_left = 0;
			bump_right = 0;
			bump_logo = 0;
			logoScale = 140;
			logo.Translate(new Vector3(0, 0, -1.2f));
			if (State.sound) {
				if (sceneAge < timelineTrumpet)
					AudioSource.PlayClipAtPoint(soundTrumpet, Vector3.zero);
				AudioSource.PlayClipAtPoint(soundStep, Vector3.zero);
				AudioSource.PlayClipAtPoint(soundPop, Vector3.zero);
				if(squeezePlayer && squeezePlayer.GetComponent<AudioSource>()) {
					squeezePlayer.GetComponent<AudioSource>().Stop();
				}
			}
			// Sets sceneAge just past the pop. The pop check below sees sceneAge minus deltaTime
			// as timelinePop+0.01, so it does not fire a second time. The end comes one second
			// later.
			sceneAge = timelinePop + Time.deltaTime + 0.01f;
			timelineEnd = timelinePop + 1;
		}

		bamboos.Update((float)sceneAge);
		// Every 0.4 s until timelineBumpStop, a footstep launches both letter groups. The side for
		// this step gets one extra unit of launch speed, and the favoured side alternates each
		// step.
		if (sceneAge > bump_next && sceneAge < timelineBumpStop) {
			bump_left = 0;
			bump_right = 0;
			float f = (float)sceneAge / 1.2f + 1.0f;
			dbump_left = bump_side ? f + 1.0f : f;
			dbump_right = bump_side ? f : f + 1.0f;
			bump_next += 0.4;
			// Step volume rises linearly with age, from 0.1 toward 0.6 at timelineBumpStop.
			float v = 0.1f + (float)sceneAge / timelineBumpStop * 0.5f;
			Play(soundStep, v, bump_side ? 0.9f : 1.1f);
			bump_side = !bump_side;
		}
		if (bump_left > 0 || dbump_left > 0) {
			// A simple hop: the height rises by speed and the speed falls by 30 per second. When
			// the height drops below zero, both reset and the group rests.
			bump_left += 30.0f * dbump_left * Time.deltaTime;
			dbump_left -= 30.0f * Time.deltaTime;
			if (bump_left < 0) {
				bump_left = 0;
				dbump_left = 0;
			}
		}
		if (bump_right > 0 || dbump_right > 0) {
			bump_right += 30.0f * dbump_right * Time.deltaTime;
			dbump_right -= 30.0f * Time.deltaTime;
			if (bump_right < 0) {
				bump_right = 0;
				dbump_right = 0;
			}
		}
		// The logo hops every 0.4 s from 0.6 s until the pop, a little higher each time.
		if (sceneAge > bump_logo_next && sceneAge < timelinePop) {
			bump_logo = 0;
			dbump_logo = (float)sceneAge / 1.5f + 0.5f;
			bump_logo_next += 0.4;
		}
		if (bump_logo > 0 || dbump_logo > 0) {
			bump_logo += 30.0f * dbump_logo * Time.deltaTime;
			dbump_logo -= 30.0f * Time.deltaTime;
			if (bump_logo < 0) {
				bump_logo = 0;
				dbump_logo = 0;
			}
		}

		// Below zero before the squeeze, which limit clamps to no movement. It reaches 1 exactly
		// at the pop, when the letters are fully spread.
		float skew = ((float)sceneAge - timelineSqueeze) / (timelinePop - timelineSqueeze);
		solsano.Update(skew, bump_left, bump_right);

		// Translate is relative, so only the change in target height since last frame is applied.
		// Growth from 80 to 140 raises the logo 15 units.
		float targetLogoY = (logoScale - 80.0f) / 4f + bump_logo;
		float moveLogoY = (targetLogoY - lastLogoY) * Scale;
		lastLogoY = targetLogoY;
		logo.Translate(0f, moveLogoY, 0f);
		logoShadow.Translate(0f, moveLogoY, 0f);
		float scaleLogo = Camera.main.orthographicSize * Mathf.Min(AspectRatio, 2.6f) * logoScale / 256f;
		logo.localScale = new Vector3(scaleLogo, scaleLogo, scaleLogo);
		logoShadow.localScale = new Vector3(scaleLogo, scaleLogo, scaleLogo);

		if (sceneAge >= timelineSqueeze) {
			// Grows about 30% per second and is capped at 140. Starting from 80, it reaches the
			// cap about 1.9 s after the squeeze, before the pop.
			logoScale += logoScale * 0.3f * Time.deltaTime;
			logoScale = Mathf.Min(logoScale, 140.0f);
		}

		if (State.sound) {
			// True only on the update where the cue time falls within the last deltaTime before
			// sceneAge, so each sound plays once.
			if (sceneAge >= timelineFinalStep && sceneAge - Time.deltaTime <= timelineFinalStep) {
				AudioSource.PlayClipAtPoint(soundStep, Vector3.zero);
			}
			if (sceneAge >= timelineTrumpet && sceneAge - Time.deltaTime <= timelineTrumpet) {
				AudioSource.PlayClipAtPoint(soundTrumpet, Vector3.zero);
			}
			if (sceneAge >= timelineSqueeze && sceneAge - Time.deltaTime <= timelineSqueeze) {
				// Kept so that a touch can stop the squeeze sound early.
				squeezePlayer = Play(soundSqueeze);
			}
		}
		if (sceneAge >= timelinePop && sceneAge - Time.deltaTime <= timelinePop) {
			if (State.sound) {
				AudioSource.PlayClipAtPoint(soundPop, Vector3.zero);
			}
			// Moves the logo 1.2 units along its negative local z at the pop.
			logo.Translate(new Vector3(0, 0, -1.2f));
		}
		if (sceneAge > timelineEnd) {
			Proceed(null);
		}
	}

}
