/*
 * Shows three coin packs as dialogs across the middle of the screen, a coin counter and a back
 * button, all parented to the main camera. Prices are asked from Store every frame until all three
 * are known, replacing the "Not connected" placeholders. A tap in the middle band picks a pack by
 * thirds and hands the purchase to Store with callbacks; success adds the pack's coins, redraws
 * the counter and launches sparkles at that dialog. Input is ignored while a purchase is in
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;


public class Shop : Scene {

    /// <summary>
    /// -1 means no level to return to; any other value makes back() restart that level in demo
    /// mode.
    /// </summary>
    public static int onReturn = -1;       // Level to return to if needed

    Vector3 coinPos;
    Vector3 starPos;
    Vector3 holePos;
    Object pfCoin;

    /// <summary>
    /// Added to every counter digit's rotation.
    /// </summary>
    Vector3 coinAdjust = new Vector3(0, 30, 0);

    /// <summary>
    /// Width over height; horizontal offsets are multiplied by it so the layout spans the screen at
    /// any ratio.
    /// </summary>
    float AspectRatio;

    public Shop () : base ("Menu") {

    }

    public override void Start() {
        base.Start ();

        // Confirm is mapped to the "powerup" clip; these slots are what Bought, Failed and back
        // play.
        Sound.Set (Sound.Fx.Cancel,  "cancel",  1, false, 1);
        Sound.Set (Sound.Fx.Confirm, "powerup", 1, false, 1);
        Sound.Set (Sound.Fx.Select,  "select",  1, false, 1);
        Sound.Set (Sound.Fx.Failure, "failure", 1, false, 1);

        AspectRatio = (float)Screen.width / (float)Screen.height;

        coinPos = new Vector3 (0.15f * AspectRatio,  -0.115f, 0.3f);
        Vector3 backPos = new Vector3 (0.14f * AspectRatio, -0.12f, 0.3f);

        Material mat = (Material)Resources.Load ("VelvetRed");
        GameObject s = (GameObject)Instantiate (Resources.Load ("Models/Hero/VelvetPrefab"));
        s.transform.parent = Camera.main.transform;
        s.transform.rotation = Quaternion.Euler (180, 0, 0);
        s.transform.position = new Vector3 (0, 0, 25);
        s.transform.localScale = new Vector3 (AspectRatio * 23, 23, 1);
        s.GetComponent<MeshRenderer> ().material = mat;
        s.AddComponent<Wave> ();

        Camera.main.clearFlags = CameraClearFlags.Color;
        Camera.main.backgroundColor = Color.black;
        RenderSettings.fogColor = Color.black;
        RenderSettings.ambientLight = new Color(0.15f, 0.2f, 0.25f);
        RenderSettings.ambientIntensity = 0.2f;
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;

        // Icons
        pfCoin = Resources.Load ("Models/Hero/CoinPrefab");
        // SetIcon moves coinPos by -0.02 * AspectRatio in x, so the count digits start beside the
        // icon instead of on it.
        SetIcon (ref coinPos, pfCoin);
        SetCount (State.coins, coinPos, coinCount, coinAdjust);

        GameObject h = (GameObject)Instantiate (Resources.Load ("Models/Highrise/HighriseBossPrefab"));
        h.transform.parent = Camera.main.transform;
        h.transform.localPosition = backPos * 18;
        h.transform.localRotation = Quaternion.Euler (-110, -130, -3);


        // Back hamburger
        GameObject b = (GameObject)Instantiate (Resources.Load ("Models/Menu/BackPrefab"));
        b.transform.parent = Camera.main.transform;
        b.transform.localPosition = new Vector3 (0.14f * AspectRatio, 0.13f, 0.3f) * 19;
        b.transform.localRotation = Quaternion.Euler (-10.9f, 7.68f, 0);

        // Dialogs at x = -1, 0, 1 match pack indices 0 to 2, and each fills prices[i] through the
        // out parameter, which GetPrices needs before writing any text.
        showCoins (addDialog (-1, 0, out prices[0]), coins[0]);
        showCoins (addDialog ( 0, 0, out prices[1]), coins[1]);
        showCoins (addDialog ( 1, 0, out prices[2]), coins[2]);

        GetPrices ();
    }


    List<GameObject> coinCount = new List<GameObject>();

    /// <summary>
    /// Coins per pack, in the same order as Store's product indices.
    /// </summary>
    static int[] coins = { 40000, 100000, 180000 };
    static TextMesh[] prices = new TextMesh[3];

    bool gotPrices = false;

    /// <summary>
    /// Retried from SceneUpdate each frame; gotPrices becomes true only when all three prices came
    /// back non-null, so one missing product keeps it polling.
    /// </summary>
    void GetPrices() {
        if (gotPrices) return;

        Store s = Store.GetInstance ();
        if (!s.ready) return;

        bool got =  true;
        for (int i = 0; i < prices.Length; i++) {
            string p = s.GetPrice (i);
            if (p != null)
                prices[i].text = p;
            else got = false;
        }

        gotPrices = got;
    }

    /// <summary>
    /// If adding the pack wraps past int.MaxValue the sum drops below the current total and no
    /// purchase starts; when Store refuses to start one, the failure sound plays at once, otherwise
    /// the callbacks run later.
    /// </summary>
    void buyCoins(int n) {
        int values = coins[n];
        int c = State.coins + values;
        if (c < State.coins) return;

        if (!Store.GetInstance ().Buy (n, 
                                       delegate () {Bought (n, values);},
                                       delegate () {Failed ();} )) {
            Sound.Play (Sound.Fx.Failure);
        }
    }


    /// <summary>
    /// Recomputes from the current total when the callback fires; n - 1 turns pack index 0..2 into
    /// the dialog column -1..1 for the sparkles.
    /// </summary>
    public void Bought(int n, int numCoins) {
        int c = State.coins + numCoins;
        State.SetCoinsAfterPurchase (c);
        SetCount (State.coins, coinPos, coinCount, coinAdjust);
        Item.LaunchSparkles (Camera.main.transform.TransformPoint (getPos (n - 1, 0)));
        Sound.Play (Sound.Fx.Confirm);
    }

    public void Failed() {
        Sound.Play (Sound.Fx.Failure);
    }



    /// <summary>
    /// Columns are 2.2 * AspectRatio apart at depth 6 in camera space.
    /// </summary>
    Vector3 getPos(int x, int y) {
        return new Vector3 (2.2f * x * AspectRatio, 2.2f*y, 6);
    }

    /// <summary>
    /// Places a coin icon, then digits from the ones place upward, each 0.8 further along local x;
    /// the do-while still draws one digit for 0, and 40000 yields 0, 0, 0, 0, 4.
    /// </summary>
    void showCoins(GameObject parent, int num) {
        Vector3 pos = new Vector3 (-2.8f, 0.75f, 0.5f);

        GameObject c = (GameObject)Instantiate (pfCoin);
        Quaternion q1 = c.transform.localRotation;
        c.transform.SetParent (parent.transform);
        c.transform.localPosition = pos;
        c.transform.localScale = new Vector3 (2, 2, 2);
        c.transform.localRotation = q1;
        pos += new Vector3 (1.4f, 0, 0);

        do {
            GameObject n = Digits.get(num % 10);
            n.transform.SetParent (parent.transform);
            n.transform.localPosition = pos;
            pos += new Vector3 (0.8f, 0, 0);
            n.transform.localScale = new Vector3 (2.2f, 2.2f, 2.2f);
            n.transform.localRotation = Quaternion.Euler (90, 0, 0);
            num /= 10;
        } while (num > 0);

    }


    /// <summary>
    /// The label keeps "Not connected" until GetPrices replaces it.
    /// </summary>
    GameObject addDialog(int x, int y, out TextMesh t) {
        GameObject d = (GameObject) Instantiate (Resources.Load ("Models/Menu/DialogPrefab"));
        d.transform.parent = Camera.main.transform;
        d.transform.localPosition = getPos (x, y);
        d.transform.localRotation = Quaternion.Euler (0, 180, 0);
        d.transform.localScale = new Vector3 (0.25f * AspectRatio, 0.5f, 0.2f);

        GameObject l = (GameObject) Instantiate (Resources.Load ("Models/Menu/LetterPrefab"));
        t = l.GetComponent<TextMesh> ();
        t.color = Color.black;
        t.text = "Not connected";
        t.fontStyle = FontStyle.Bold;
        l.transform.parent = d.transform;
        l.transform.localPosition = new Vector3 (0, -0.75f, 0);
        l.transform.localRotation = Quaternion.Euler (0, 180, 0);
        l.transform.localScale = new Vector3 (0.1f, 0.15f, 0.1f);


        return d;
    }


    /// <summary>
    /// A pending return level is consumed here so the next back goes to the plain previous scene.
    /// </summary>
    void back() {
        Sound.Play (Sound.Fx.Select, 1);
        if (onReturn != -1) {
            State.demo = true;
            State.level = onReturn;
            State.demoFade = 2;  // Restart
            onReturn = -1;
            Proceed ("Level");
        }
        Proceed (null);
    }


    public override void SceneUpdate () {

        GetPrices ();

        Store s = Store.GetInstance ();
        // While a purchase is pending, escape and taps are not handled.
        if (s.ready && s.buying) return;

        if (Input.GetKeyUp (KeyCode.Escape)) back ();

        if (touchEnded) {
            touchEnded = false;
            if (!touchDragging) {
                // The band between 0.35 and 0.65 in touchY is split into thirds by touchX; the
                // corner with touchY above 0.8 and touchX above 0.85 acts as back.
                if (touchY > 0.35f && touchY < 0.65f) {
                    if (touchX < 0.33f)
                        buyCoins (0);
                    else if (touchX < 0.66f)
                        buyCoins (1);
                    else
                        buyCoins (2);
                } else if (touchY > 0.8f && touchX > 0.85f)
                    back ();
            }
        }
    }



    /// <summary>
    /// Each digit moves offset by -0.01 * AspectRatio so the next, higher place sits beside it;
    /// layer 8 is the menu layer.
    /// </summary>
    GameObject SetDigit (ref Vector3 offset, int i, Vector3 adjust)
   {
      GameObject d = Digits.get (i);
      d.transform.SetParent (Camera.main.transform);
      d.transform.localPosition = offset;
      offset = offset + new Vector3(-0.01f * AspectRatio, 0, 0);
      d.transform.localScale = new Vector3 (0.025f * AspectRatio, 0.05f, 0.05f);
      d.transform.localRotation = Quaternion.Euler (new Vector3 (90, 0, 180) + adjust);
      d.layer = 8; // Menu
      return d;
   }

    StarRotate SetIcon (ref Vector3 pos, Object prefab) {
      GameObject i = (GameObject) Instantiate (prefab);
      Quaternion q = i.transform.localRotation;
      i.transform.SetParent (Camera.main.transform);
      i.transform.localPosition = pos;
      i.transform.localScale = new Vector3 (0.02f * AspectRatio, 0.05f, 0.05f);
      i.transform.localRotation = q; 
      i.layer = 8; // Menu
      pos = pos + new Vector3 (-0.02f * AspectRatio, 0, 0);

      return i.AddComponent<StarRotate> ();
   }
   
   /// <summary>
   /// Destroys the previous digits and rebuilds from the ones place, so 305 adds 5, 0, 3; pos is
   /// passed by value, so repeated calls redraw at the same spot.
   /// </summary>
   void SetCount(int i, Vector3 pos, List<GameObject> digits, Vector3 adjust) {
      foreach (GameObject d in digits)
         Destroy (d);
      digits.Clear ();
      digits.Add (SetDigit (ref pos, i % 10, adjust));
      while (i >= 10) {
         i = i / 10;
         digits.Add (SetDigit (ref pos, i % 10, adjust));
      }
   }

}
