/*
 * Store scene that sells ad-free time for coins. Start builds a camera-attached backdrop, a coin
 * icon with the player's balance, a boss model, a back button and two price dialogs, all scaled by
 * the screen's aspect ratio. SceneUpdate turns a finished, non-dragging touch into a purchase or a
 * return, and Escape also returns. buyAds sends the player to the Shop when coins are short.
 * Otherwise, if State.buyNoAds accepts, it shows sparkles, plays a sound and proceeds to Level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class AdPromo : Scene {
    private Vector3 coinAdjust = new Vector3(0f, 30f, 0f);
    private Vector3 coinPos;
    private List<GameObject> coinCount = new List<GameObject>();
    private Object pfCoin;
    private float AspectRatio;

    public AdPromo() : base("Commercial") {
    }

    public override void Start() {
        base.Start();
        Music.Play(Music.Tune.None);

        Sound.Set(Sound.Fx.Confirm, "powerup", 1f, false, 1f);
        Sound.Set(Sound.Fx.Select, "select", 1f, false, 1f);
        Sound.Set(Sound.Fx.Cancel, "cancel", 1f, false, 1f);

        AspectRatio = (float) Screen.width / (float) Screen.height;
        // Horizontal offsets are multiplied by the aspect ratio so the corner icons hold their
        // place as the screen width changes.
        coinPos = new Vector3(0.15f * AspectRatio, -0.115f, 0.3f);
        Vector3 infPos = new Vector3(0.14f * AspectRatio, -0.12f, 0.3f);

        Material emeraldMat = (Material) Resources.Load("VelvetGold");
        GameObject emerald = (GameObject) Instantiate(Resources.Load("Models/Hero/VelvetPrefab"));
        emerald.transform.parent = Camera.main.transform;
        emerald.transform.rotation = Quaternion.Euler(180f, 0f, 0f);
        emerald.transform.position = new Vector3(0f, 0f, 25f);
        emerald.transform.localScale = new Vector3(AspectRatio * 23, 23, 1);
        emerald.GetComponent<MeshRenderer>().material = emeraldMat;
        emerald.AddComponent<Wave>();

        Camera.main.clearFlags = CameraClearFlags.SolidColor;
        Camera.main.backgroundColor = Color.black;
        RenderSettings.fogColor = Color.black;
        RenderSettings.ambientLight = new Color(0.15f, 0.2f, 0.25f);
        RenderSettings.ambientIntensity = 0.2f;
        RenderSettings.ambientMode = AmbientMode.Flat;

        // coins
        pfCoin = Resources.Load("Models/Hero/CoinPrefab");
        // coinPos is passed by ref: SetIcon moves it left past the icon, so the balance digits
        // start right next to it.
        SetIcon(ref coinPos, pfCoin);
        SetCount(State.coins, coinPos, coinCount, coinAdjust);

        GameObject hero = (GameObject)Instantiate(Resources.Load("Models/Highrise/HighriseBossPrefab"));
        hero.transform.parent = Camera.main.transform;
        hero.transform.localPosition = infPos * 18;
        hero.transform.localRotation = Quaternion.Euler(-110, -130, -3);

        GameObject back = (GameObject)Instantiate(Resources.Load("Models/Menu/BackPrefab"));
        back.transform.parent = Camera.main.transform;
        back.transform.localPosition = new Vector3(0.14f * AspectRatio, 0.13f, 0.3f) * 19;
        back.transform.localRotation = Quaternion.Euler(-10.9f, 7.68f, 0.0f);

        // The dialog at x = -1 shows 40000 and the one at x = 1 shows 140000. SceneUpdate passes
        // buyAds the same x values and prices, and there x only picks where the sparkles appear.
        showCoins(addDialog(-1, 0), 40000);
        showCoins(addDialog(1, 0), 140000);
    }

    private void buyAds(int x, int days, int price) {
        // When coins are short, it plays the cancel sound, sets the demo fields and Shop.onReturn,
        // opens the Shop scene and buys nothing.
        if (State.coins < price) {
            Sound.Play(Sound.Fx.Cancel, 1f);
            State.demoFade = 2;
            Shop.onReturn = State.level;
            State.demo = true;
            Proceed("Shop");
            return;
        }

        if (State.buyNoAds(days + 2, price)) {
            Item.LaunchSparkles(Camera.main.transform.TransformPoint(getPos(x, 0)));
            Sound.Play(Sound.Fx.Confirm, 1f);
            Proceed("Level");
        }
    }

    /// <summary>
    /// Dialog position in camera space. With a 16:9 screen (aspect about 1.78), x = 1 gives (1.96,
    /// 0, 6).
    /// </summary>
    private Vector3 getPos(int x, int y) {
        return new Vector3(1.1f * x * AspectRatio, 2.2f * y, 6);
    }

    /// <summary>
    /// The coin icon goes at local x -2.8, then digits start at x -1.4 in steps of 0.8, ones digit
    /// first. The do-while still shows one digit for 0, and 40000 yields five digits.
    /// </summary>
    private void showCoins(GameObject parent, int num) {
        Vector3 pos = new Vector3(-2.8f, -0.75f, 0.5f);
        GameObject good = (GameObject)Instantiate(pfCoin);
        Quaternion rot = good.transform.localRotation;
        good.transform.SetParent(parent.transform);
        good.transform.localPosition = pos;
        good.transform.localScale = new Vector3(2f, 2f, 2f);
        good.transform.localRotation = rot;

        pos += new Vector3(1.4f, 0f, 0f);
        do {
            GameObject digit = Digits.get(num % 10);
            digit.transform.SetParent(parent.transform);
            digit.transform.localPosition = pos;
            pos += new Vector3(0.8f, 0f, 0f);
            digit.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
            digit.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
            num /= 10;
        } while (num > 0);
    }

    private GameObject addDialog(int x, int y) {
        GameObject dialog = (GameObject)Instantiate(Resources.Load("Models/Menu/DialogPrefab"));
        dialog.transform.parent = Camera.main.transform;
        dialog.transform.localPosition = getPos(x, y);
        dialog.transform.localRotation = Quaternion.Euler(0, 180, 0);
        dialog.transform.localScale = new Vector3(0.25f * AspectRatio, 0.5f, 0.2f);
        return dialog;
    }

    private void back() {
        Sound.Play(Sound.Fx.Select, 1f);
        Proceed("Commercial");
    }

    public override void SceneUpdate() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            back();
        } else if (touchEnded) {
            touchEnded = false;
            if (!touchDragging)
            {
                // Middle band of the screen: touchX from 0.25 to 0.5 buys the 7-day offer and 0.5
                // to 0.75 the 30-day offer. Touches outside 0.25 to 0.75 do nothing.
                if (touchY > 0.35f && touchY < 0.65f)
                {
                    if (touchX > 0.25f && touchX < 0.75f)
                    {
                        if (touchX < 0.5f) buyAds(-1, 7, 40000);
                        else buyAds(1, 30, 140000);
                    }
                } else if (touchY > 0.8f && touchX > 0.85f) {
                    back();
                }
            }
        }
    }

    /// <summary>
    /// Parents the digit to the camera on layer 8 and steps offset 0.01 × aspect toward negative x
    /// for the next higher digit. It returns the digit so the caller can destroy it later.
    /// </summary>
    private GameObject SetDigit(ref Vector3 offset, int i, Vector3 adjust) {
        GameObject digit = Digits.get(i);
        digit.transform.SetParent(Camera.main.transform);
        digit.transform.localPosition = offset;
        offset += new Vector3(-0.01f * AspectRatio, 0, 0);
        digit.transform.localScale = new Vector3(0.025f * AspectRatio, 0.05f, 0.05f);
        digit.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 180f) + adjust);
        digit.layer = 8;
        return digit;
    }

    private StarRotate SetIcon(ref Vector3 pos, Object prefab) {
        GameObject go = (GameObject) Instantiate(prefab);
        // The prefab's rotation is read before reparenting and written back after. This keeps it
        // relative to the camera instead of the world rotation SetParent would preserve.
        Quaternion rot = go.transform.localRotation;
        go.transform.SetParent(Camera.main.transform);
        go.transform.localPosition = pos;
        go.transform.localScale = new Vector3(0.02f * AspectRatio, 0.05f, 0.05f);
        go.transform.localRotation = rot;
        go.layer = 8;
        pos += new Vector3(-0.02f * AspectRatio, 0, 0);
        return go.AddComponent<StarRotate>();
    }

    private void SetCount(int i, Vector3 pos, List<GameObject> digits, Vector3 adjust) {
        // Digits already shown are destroyed first, so a repeat call replaces the number instead
        // of stacking a second one.
        foreach (GameObject g in digits) Destroy(g);
        digits.Add(SetDigit(ref pos, i % 10, adjust));
        while (i >= 10) {
            i /= 10;
            digits.Add(SetDigit(ref pos, i % 10, adjust));
        }
    }
}
