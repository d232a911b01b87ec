/*
 * On Start, runs the base level setup, sets a black environment and warm lighting, then builds a
 * HotelFloor with a follow-drone camera and a boss factory that instantiates the hotel boss
 * prefab.
 */
using System;
using UnityEngine;

public class Level1 : Level {
  public override void Start () {
    base.Start ();

    SetEnvironment (null, Color.black);
    SetLight (60f, 30f, new Color (1.000f, 1.000f, 0.950f), new Color (0.3f, 0.2f, 0.2f));

    Floor level1 = new HotelFloor ();

    SetupFloor (level1, new FollowDrone (level1,
      new CamSettings (2f, 8f, 0),
      new CamSettings (3f, 2f, 0),
      0f,
      0.50f, // drop 4.0/8.0 thru outer view
      0f
    ), new BossCreator (() => {
      return ((GameObject) UnityEngine.Object.Instantiate (Resources.Load ("Models/Hotel/HotelBossPrefab"))).AddComponent <HotelBoss> ();
    }), 0, 0);
  }
}
