/*
 * Chooses which Level subclass drives the scene. On Start it reads the class name from the level
 * info for State.level, adds the matching component to the main camera's object and stores it in a
 * static field for other code to reach.
 */
using UnityEngine;

public class LevelBootStrapper : MonoBehaviour {
  /// <summary>
  /// Only Start assigns this field. If the name matches no case, the field is left as it was: null
  /// on first use, or a value set earlier.
  /// </summary>
  public static Level level;

  // Attach the level class named by the current level info to the main camera

  void Start () {
    // Matching is an exact, case-sensitive string compare. A name outside Level1 to Level25 adds
    // nothing and raises no error, so a new level class also needs its own case here.
    switch (State.getLevelInfo (State.level).className) {
      case "Level1":  level = Camera.main.gameObject.AddComponent <Level1> ();  break;
      case "Level2":  level = Camera.main.gameObject.AddComponent <Level2> ();  break;
      case "Level3":  level = Camera.main.gameObject.AddComponent <Level3> ();  break;
      case "Level4":  level = Camera.main.gameObject.AddComponent <Level4> ();  break;
      case "Level5":  level = Camera.main.gameObject.AddComponent <Level5> ();  break;
      case "Level6":  level = Camera.main.gameObject.AddComponent <Level6> ();  break;
      case "Level7":  level = Camera.main.gameObject.AddComponent <Level7> ();  break;
      case "Level8":  level = Camera.main.gameObject.AddComponent <Level8> ();  break;
      case "Level9":  level = Camera.main.gameObject.AddComponent <Level9> ();  break;
      case "Level10": level = Camera.main.gameObject.AddComponent <Level10> (); break;
      case "Level11": level = Camera.main.gameObject.AddComponent <Level11> (); break;
      case "Level12": level = Camera.main.gameObject.AddComponent <Level12> (); break;
      case "Level13": level = Camera.main.gameObject.AddComponent <Level13> (); break;
      case "Level14": level = Camera.main.gameObject.AddComponent <Level14> (); break;
      case "Level15": level = Camera.main.gameObject.AddComponent <Level15> (); break;
      case "Level16": level = Camera.main.gameObject.AddComponent <Level16> (); break;
      case "Level17": level = Camera.main.gameObject.AddComponent <Level17> (); break;
      case "Level18": level = Camera.main.gameObject.AddComponent <Level18> (); break;
      case "Level19": level = Camera.main.gameObject.AddComponent <Level19> (); break;
      case "Level20": level = Camera.main.gameObject.AddComponent <Level20> (); break;
      case "Level21": level = Camera.main.gameObject.AddComponent <Level21> (); break;
      case "Level22": level = Camera.main.gameObject.AddComponent <Level22> (); break;
      case "Level23": level = Camera.main.gameObject.AddComponent <Level23> (); break;
      case "Level24": level = Camera.main.gameObject.AddComponent <Level24> (); break;
      case "Level25": level = Camera.main.gameObject.AddComponent <Level25> (); break;
    }
  }
}
