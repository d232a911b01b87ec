/*
 * Holds the game's saved progress in static fields and stores it in a file under
 * Application.persistentDataPath. LoadPersistedData must run first: until it sets loadedData,
 * Persist returns without writing, so default values cannot overwrite a saved file. Methods that
 * change progress, such as unlocking, coin updates, toggles, ad bookkeeping and high scores,
 * update the fields and then call Persist. Persist backs up the current file if it still decodes,
 * then writes getState's text through StateCipher. Loading reverses this with setState and falls
 * back to the backup file. Release dates and prices come from a LevelInfo table that is built on
 * first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class State {
    /// <summary>
    /// Built on the first getLevelInfo call. daysToRelease, unlockedLevel and unlockLevel index it
    /// directly, so getLevelInfo must have run before them.
    /// </summary>
    private static LevelInfo[] levelInfo;

    public static int numLevels = 25;

    /// <summary>
    /// Level indices in the order of their release dates in getLevelInfo's table. calcLevelSequence
    /// and the forced-release search walk it from the front.
    /// </summary>
    private static int[] releaseOrder = new int[] {
        0, 17, 4, 5, 1, 10, 15, 3, 8, 2, 6, 19, 11, 18, 16, 7, 13, 14, 24, 9, 22, 12, 21, 23, 20
    };

    public static int coins = 0;
    public static int score;
    public static int holes;
    public static bool gotHighScore;
    public static Dictionary<int, int> highScores = new Dictionary<int, int>();

    /// <summary>
    /// Indices of bought levels. Free levels (price 0) count as unlocked without being listed here.
    /// </summary>
    public static List<int> unlocked = new List<int>();
    /// <summary>
    /// Recently played or unlocked levels, newest first. setLatest and unlockLevel remove a level
    /// before inserting it at the front, so neither adds a duplicate.
    /// </summary>
    public static List<int> latest = new List<int>();
    /// <summary>
    /// Levels made playable before their release date. daysToRelease reports 0 for them.
    /// </summary>
    public static List<int> forceReleased = new List<int>();

    public static bool sound = true;
    public static bool music = true;

    /// <summary>
    /// Set by a coin purchase and cleared after the forced-release check, which runs in unlockLevel
    /// or SetCoinsAfterPurchase.
    /// </summary>
    public static bool boughtCoinsAfterLastUnlock = false;

    /// <summary>
    /// Start date of the current ad-free period. CheckNoAdSanity moves it forward as days are used
    /// up.
    /// </summary>
    public static int NoAdsBoughtYear = 0;
    public static int NoAdsBoughtMonth = 0;
    public static int NoAdsBoughtDay = 0;
    /// <summary>
    /// Ad-free days remaining from the start date above; 0 means ads are allowed.
    /// </summary>
    public static int NoAdsDaysLeft = 0;

    /// <summary>
    /// Minute of the last ad shown. shouldShowAd compares the clock against it.
    /// </summary>
    public static int LastAdYear = 2018;
    public static int LastAdMonth = 1;
    public static int LastAdDay = 1;
    public static int LastAdHour = 0;
    public static int LastAdMinute = 0;

    /// <summary>
    /// Incremented by schoolWasShown and capped at 2.
    /// </summary>
    public static int school = 0;
    /// <summary>
    /// Released-level count from the last NewLevels call; -1 means it has never been counted.
    /// </summary>
    public static int levelsReleased = -1;

    /// <summary>
    /// False until LoadPersistedData finishes, and Persist does nothing while it is false.
    /// </summary>
    private static bool loadedData = false;

    public static int adsShownThisSession = 0;

    /// <summary>
    /// Current level index, read by setLatest and achieved.
    /// </summary>
    public static int level = 0;
    public static bool demo = false;
    public static int demoFade = 0;

    /// <summary>
    /// Fills the table on first call with each level's class name, display name, coin price,
    /// release day, month and year, plus a tag for some levels. An index outside 0..numLevels-1
    /// returns null rather than throwing, but the table is still built.
    /// </summary>
    public static LevelInfo getLevelInfo(int level) {
        if (levelInfo == null) {
            levelInfo = new LevelInfo[numLevels];

            levelInfo[0] = new LevelInfo("Level1", "Brooklyn Hotel", 0, 1, 1, 2019);
            levelInfo[17] = new LevelInfo("Level18", "Castle of Sand", 0, 1, 1, 2019);
            levelInfo[4] = new LevelInfo("Level5", "Pretty High Rise", 0, 1, 1, 2019);
            levelInfo[5] = new LevelInfo("Level6", "Leaning Tower of Pizza", 40000, 1, 1, 2019);
            levelInfo[1] = new LevelInfo("Level2", "Inflammable Space Station", 40000, 1, 1, 2019);
            levelInfo[10] = new LevelInfo("Level11", "National Museum", 45000, 1, 1, 2019);
            levelInfo[15] = new LevelInfo("Level16", "Duck vs Truck", 45000, 1, 3, 2019);
            levelInfo[3] = new LevelInfo("Level4", "Grim Canyon", 50000, 15, 3, 2019);
            levelInfo[8] = new LevelInfo("Level9", "Jailhouse Run", 50000, 1, 4, 2019);
            levelInfo[2] = new LevelInfo("Level3", "Mount Rush More", 55000, 15, 4, 2019);
            levelInfo[6] = new LevelInfo("Level7", "The French Tower Insult", 55000, 1, 5, 2019);
            levelInfo[19] = new LevelInfo("Level20", "Downhill Alaska", 60000, 15, 5, 2019);
            levelInfo[11] = new LevelInfo("Level12", "Scuba 541", 60000, 1, 6, 2019);
            levelInfo[18] = new LevelInfo("Level19", "Burning Platform", 65000, 15, 6, 2019);
            levelInfo[16] = new LevelInfo("Level17", "Horror Coaster", 65000, 3, 7, 2019, "4th of July Special");
            levelInfo[7] = new LevelInfo("Level8", "Wall Street Blues", 70000, 16, 7, 2019);
            levelInfo[13] = new LevelInfo("Level14", "Galactic Cruiser Showdown", 70000, 1, 8, 2019);
            levelInfo[14] = new LevelInfo("Level15", "Roman Circus", 75000, 15, 8, 2019);
            levelInfo[24] = new LevelInfo("Level25", "8 Bit Memory Lane", 75000, 1, 9, 2019);
            levelInfo[9] = new LevelInfo("Level10", "Enemy's Mine", 80000, 15, 9, 2019);
            levelInfo[22] = new LevelInfo("Level23", "Dreamworld", 80000, 1, 10, 2019);
            levelInfo[12] = new LevelInfo("Level13", "Wizard’s Castle", 85000, 15, 10, 2019, "Halloween Special");
            levelInfo[21] = new LevelInfo("Level22", "Teriyaki Palace", 85000, 1, 11, 2019);
            levelInfo[23] = new LevelInfo("Level24", "Duck Creek Saloon", 90000, 15, 11, 2019);
            levelInfo[20] = new LevelInfo("Level21", "Kringle Express", 90000, 28, 11, 2019, "Holiday Special");

        }

        if (level < 0 || level >= numLevels) {
            return null;
        }

        return levelInfo[level];
    }

    /// <summary>
    /// Moves the current level to the front of latest. When it is already first, it returns early
    /// and skips the save.
    /// </summary>
    public static void setLatest() {
        if (latest.Count > 0 && latest[0] == level) {
            return;
        }

        latest.Remove(level);
        latest.Insert(0, level);
        Persist();
    }

    /// <summary>
    /// Whole days until release, truncated toward zero and floored at 0. Example: if now() is 12
    /// hours before the release midnight, TotalDays is 0.5 and the cast gives 0, so the level
    /// already counts as released.
    /// </summary>
    public static int daysToRelease(int level) {
        if (forceReleased.Contains(level)) {
            return 0;
        }
        // Reads the table directly, so getLevelInfo must have built it.
        LevelInfo levelInfo = State.levelInfo[level];
        TimeSpan diff = levelInfo.releaseDate() - now();
        int result = (int)diff.TotalDays;
        if (result < 0) {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Price-0 levels are always playable; other levels only after unlockLevel has added them.
    /// </summary>
    public static bool unlockedLevel(int level) {
        if (levelInfo[level].price == 0) {
            return true;
        }

        return unlocked.Contains(level);
    }

    /// <summary>
    /// Returns false without charging when the level is unreleased, already unlocked, or costs more
    /// than the coins held.
    /// </summary>
    public static bool unlockLevel(int level) {
        if (daysToRelease(level) > 0 || unlockedLevel(level)) {
            return false;
        }

        LevelInfo li = levelInfo[level];
        if (coins < li.price) {
            return false;
        }

        coins -= li.price;
        unlocked.Add(level);
        latest.Remove(level);
        latest.Insert(0, level);
        
        // After a coin purchase, if no released, paid and still-locked level remains, the first
        // level in releaseOrder that is unreleased and has no tag is released early. Example: once
        // every released paid level is owned, the next untagged level in the order joins
        // forceReleased.
        if (boughtCoinsAfterLastUnlock) {
            boughtCoinsAfterLastUnlock = false;
            // there are no levels people can afford that are released and not unlocked
            bool bingo = false;
            for (int i = 0; i < numLevels; i++) {
                // Force-released levels count here because daysToRelease returns 0 for them.
                if (daysToRelease(i) == 0 && !unlocked.Contains(i) && getLevelInfo(i).price > 0) {
                    bingo = true;
                    break;
                }
            }
            if (!bingo) {
                for (int j = 0; j < numLevels; j++) {
                    int runner = releaseOrder[j];
                    if (daysToRelease(runner) > 0 && getLevelInfo(runner).tag == null) {
                        forceReleased.Add(runner);
                        break;
                    }
                }
            }
        }

        Persist();
        return true;
    }

    /// <summary>
    /// Takes the local clock time and only relabels its kind as UTC, so comparisons with release
    /// dates, which are also labelled UTC, happen in local wall-clock terms.
    /// </summary>
    public static DateTime now() {
        DateTime dateTime = DateTime.Now;
        dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        return dateTime;
    }

    /// <summary>
    /// Recently played levels first, then every other level in release order, each listed once.
    /// Example: latest [5, 0] gives 5, 0, 17, 4, 1, 10, and so on.
    /// </summary>
    public static List<int> calcLevelSequence() {
        List<int> levelSequence = new List<int>();
        foreach (int level in latest) {
            levelSequence.Add(level);
        }
        foreach (int level in releaseOrder) {
            if (!levelSequence.Contains(level)) {
                levelSequence.Add(level);
            }
        }
        return levelSequence;
    }

    /// <summary>
    /// Counts released levels, saves the count if it changed, and returns how many more there are
    /// than at the last call. Example: stored 10 and now 12 saves 12 and returns 2. On the very
    /// first run it records the count and returns 0.
    /// </summary>
    public static int NewLevels() {
        int releasedNow = 0;
        int releasedEarlier = levelsReleased;
        for (int i = 0; i < numLevels; i++) {
            if (daysToRelease(i) == 0 || forceReleased.Contains(i)) {
                releasedNow++;
            }
        }
        if (releasedNow != levelsReleased) {
            levelsReleased = releasedNow;
            Persist();
        }
        if (releasedEarlier == -1) {
            return 0; // starting game first time
        }
        releasedNow -= releasedEarlier;
        // A count lower than before, for example after the clock was moved back, reports 0 new
        // levels.
        if (releasedNow < 0) {
            releasedNow = 0;
        }
        return releasedNow;
    }

    /// <summary>
    /// Flips the setting and saves it at once.
    /// </summary>
    public static void toggleSound() {
        sound = !sound;
        Persist();
	}

	public static void toggleMusic() {
        music = !music;
        Persist();
	}

	/// <summary>
	/// Builds a ";"-separated list of sections, each a key followed by ":"-separated values. It
	/// starts with the bare "Down" item, which setState requires exactly once. The high score,
	/// unlocked, latest and force-released sections are left out when they are empty.
	/// </summary>
	private static string getState() {
		
		string ret = "Down";

		ret += ";C:" + coins;
		ret += ";MU:" + (music ? "1" : "0");
		ret += ";SN:" + (sound ? "1" : "0");
		ret += ";BCALU:" + (boughtCoinsAfterLastUnlock ? "1" : "0");
		// A random number; setState does not read it back.
		ret += ";ST:" + UnityEngine.Random.Range(0, (1 << 22) - 1);

		if (highScores.Count > 0) {
			ret += ";H";
			foreach (int key in highScores.Keys) {
				// All high scores go into one H section as alternating level and score values.
				ret += ":" + key + ":" + highScores[key];
			}
		}
		
		if (unlocked.Count > 0) {
			ret += ";U";
			foreach (int u in unlocked) {
				ret += ":" + u;
			}
		}
		
		if (latest.Count > 0) {
			ret += ";L";
			foreach (int u in latest) {
				ret += ":" + u;
			}
		}
		
		if (forceReleased.Count > 0) {
			ret += ";FR";
			foreach (int u in forceReleased) {
				ret += ":" + u;
			}
		}
		
		ret += ";NA:" + NoAdsBoughtYear + ":" + NoAdsBoughtMonth + ":" + NoAdsBoughtDay + ":" + NoAdsDaysLeft;
		
		ret += ";LA:" + LastAdYear + ":" + LastAdMonth + ":" + LastAdDay + ":" + LastAdHour + ":" + LastAdMinute;
        ret += ";SC:" + school;
        ret += ";LR:" + levelsReleased;
		return ret;
	}

    /// <summary>
    /// Parses into locals and copies them into the static fields only when the whole string parsed
    /// and held exactly one bare "Down" item and one two-part C item. Otherwise it returns false
    /// and the current state stays as it was. Sections that are absent keep the defaults set here,
    /// and unknown keys such as ST are ignored.
    /// </summary>
    private static bool setState(string s) {
        // did we get exactly one each of the root states we're looking for?
        int gotDown = 0;
        int gotC = 0;
		Dictionary<int, int> scores = new Dictionary<int, int>();
		List<int> unlock = new List<int>();
		List<int> latte = new List<int>();
		List<int> force = new List<int>();
		int coinsc = 0;
        bool music_ = true;
        bool sound_ = true;
        bool boughtCoinsAfterLastUnlock_ = false;
        int NoAdsBoughtYear_ = 0;
        int NoAdsBoughtMonth_ = 0;
        int NoAdsBoughtDay_ = 0;
        int NoAdsDaysLeft_ = 0;

        int LastAdYear_ = 2018;
        int LastAdMonth_ = 1;
        int LastAdDay_ = 1;
        int LastAdHour_ = 0;
        int LastAdMinute_ = 0;

        int school_ = 0;
        int LevelsReleased_ = -1;

        try {
            string[] items = s.Split(';');

            foreach (string item in items) {
                string[] parts = item.Split(':');

                // A C item counts only when it has exactly one value. A C item with no value makes
                // parts[1] throw, which rejects the string.
                if (parts[0] == "C") {
                    if (parts.Length == 2) {
                        gotC++;
                    }	
                    coinsc = int.Parse(parts[1]);
                } else if (parts[0] == "MU") {
                    music_ = parts[1] != "0";
                } else if (parts[0] == "SN") {
                    sound_ = parts[1] != "0";
                } else if (parts[0] == "BCALU") {
                    boughtCoinsAfterLastUnlock_ = parts[1] != "0";
                } else if (parts[0] == "H") {
                    // Reads level and score pairs. An odd trailing value is ignored, and a
                    // repeated level makes Add throw, which rejects the whole string.
                    for (int i = 1; i < parts.Length - 1; i += 2) {
                        scores.Add(int.Parse(parts[i]), int.Parse(parts[i + 1]));
                    }
                } else if (parts[0] == "U") {
                    for (int i = 1; i < parts.Length; i++) {
                        unlock.Add(int.Parse(parts[i]));
                    }
                } else if (parts[0] == "L") {
                    for (int i = 1; i < parts.Length; i++) {
                        latte.Add(int.Parse(parts[i]));
                    }
                } else if (parts[0] == "FR") {
                    for (int i = 1; i < parts.Length; i++) {
                        force.Add(int.Parse(parts[i]));
                    }
                } else if (parts[0] == "Down") {
                    // "Down" counts only as a whole item; "Down:x" matches the key but is not
                    // counted.
                    if (item == "Down") {
                        gotDown++;
                    }
                } else if (parts[0] == "NA") {
                    NoAdsBoughtYear_ = int.Parse(parts[1]);
                    NoAdsBoughtMonth_ = int.Parse(parts[2]);
                    NoAdsBoughtDay_ = int.Parse(parts[3]);
                    NoAdsDaysLeft_ = int.Parse(parts[4]);
                } else if (parts[0] == "LA") {
                    LastAdYear_ = int.Parse(parts[1]);
                    LastAdMonth_ = int.Parse(parts[2]);
                    LastAdDay_ = int.Parse(parts[3]);
                    LastAdHour_ = int.Parse(parts[4]);
                    LastAdMinute_ = int.Parse(parts[5]);
                } else if (parts[0] == "SC") {
                    school_ = int.Parse(parts[1]);
                } else if (parts[0] == "LR") {
                    LevelsReleased_ = int.Parse(parts[1]);
                }
            }
        } catch(Exception e) {
			// Any parse or index error zeroes both counters, so the check below rejects the
			// string.
			gotDown = 0;
			gotC = 0;
			Debug.Log(e.Message);
		}
        if (gotDown != 1 || gotC != 1) {
            return false;
        }
        coins = coinsc;
        highScores = scores;
        unlocked = unlock;
        latest = latte;
        music = music_;
        sound = sound_;
        boughtCoinsAfterLastUnlock = boughtCoinsAfterLastUnlock_;
        forceReleased = force;
        NoAdsBoughtYear = NoAdsBoughtYear_;
        NoAdsBoughtMonth = NoAdsBoughtMonth_;
        NoAdsBoughtDay = NoAdsBoughtDay_;
        NoAdsDaysLeft = NoAdsDaysLeft_;

        LastAdYear = LastAdYear_;
        LastAdMonth = LastAdMonth_;
        LastAdDay = LastAdDay_;
        LastAdHour = LastAdHour_;
        LastAdMinute = LastAdMinute_;

        school = school_;
        levelsReleased = LevelsReleased_;
        return true;
    }

    /// <summary>
    /// Main save file; stateBackupPath below holds the previous good copy.
    /// </summary>
    private static string statePath() {
        return Application.persistentDataPath + "/state";
    }

    private static string stateBackupPath() {
        return Application.persistentDataPath + "/state0";
    }

    /// <summary>
    /// Three steps, each catching its own errors. First it copies the existing file to the backup
    /// only if that file still decodes, so an undecodable file does not replace the backup. Then it
    /// deletes the main file and writes the encoded state as a single line. Before
    /// LoadPersistedData has run, it returns at once.
    /// </summary>
    public static void Persist() {
        if (!loadedData) {
            return;
        }
		
		try {
			if (System.IO.File.Exists(statePath())) {
				bool valid = false;
				using (System.IO.StreamReader file = System.IO.File.OpenText(statePath())) {
					// Only the first line is read. An empty file gives null from ReadLine, the
					// TrimEnd call throws, and the backup step is skipped.
					string s = file.ReadLine().TrimEnd(new char[]{'\r', '\n'});
					s = StateCipher.Decode(s);
					if (s != null) {
						valid = true;
					}
				}
				if (valid) {
					if (System.IO.File.Exists(stateBackupPath())) {
						System.IO.File.Delete(stateBackupPath());
					}
					System.IO.File.Copy(statePath(), stateBackupPath());
				}
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}
		
		try {
			if (System.IO.File.Exists(statePath())) {
				System.IO.File.Delete(statePath());
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}
		
		try {
			using (System.IO.StreamWriter file = System.IO.File.CreateText(statePath())) {
				file.WriteLine(StateCipher.Encode(getState()));
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}
    }

    /// <summary>
    /// Runs once. It tries the main file, then the backup. A backup that setState accepts is
    /// written back as the main file with its encoded line unchanged. If neither file loads, the
    /// defaults stay. Finally it marks the data loaded and applies elapsed ad-free days, saving if
    /// they changed anything.
    /// </summary>
    public static void LoadPersistedData() {
        if (loadedData) {
            return;
        }

        bool firstOk = false;

		try {
			if (System.IO.File.Exists(statePath())) {
				using (System.IO.StreamReader file = System.IO.File.OpenText(statePath())) {
					string s = file.ReadLine().TrimEnd(new char[]{'\r', '\n'});
					s = StateCipher.Decode(s);
					if (s != null) {
						firstOk = setState(s);
					}
				}
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}
		
		if (!firstOk) {
			try {
				if (System.IO.File.Exists(stateBackupPath())) {
					using (System.IO.StreamReader file = System.IO.File.OpenText(stateBackupPath())) {
						string si = file.ReadLine().TrimEnd(new char[]{'\r', '\n'});
						string s = StateCipher.Decode(si);
						if (s != null) {
							if (setState(s)) {
								// restore backup file to main file
								try {
									if (System.IO.File.Exists(statePath())) {
										System.IO.File.Delete(statePath());
									}
								} catch (Exception e) {
									Debug.Log(e.Message);
								}
								try {
									using (System.IO.StreamWriter out2 = System.IO.File.CreateText(statePath())) {
										out2.WriteLine(si);
									}
								} catch (Exception e) {
									Debug.Log(e.Message);
								}
							}
						}
					}
				}
			} catch (Exception e) {
				Debug.Log(e.Message);
			}
		}

        // game is now set up
        loadedData = true;

        if (CheckNoAdSanity()) {
            Persist();
        }
    }

    /// <summary>
    /// Stores the given total as-is and saves.
    /// </summary>
    public static void SetCoinsAfterGame(int c) {
        State.coins = c;
        Persist();
    }
    
    /// <summary>
    /// Runs the same forced-release check as unlockLevel. The flag is cleared only when a level is
    /// released here; otherwise it stays set, so the next successful unlockLevel repeats the check.
    /// </summary>
    public static void SetCoinsAfterPurchase(int c) {
        State.coins = c;
        boughtCoinsAfterLastUnlock = true;
        // there are no levels people can afford that are released and not unlocked
        bool bingo = false;
        for (int i = 0; i < numLevels; i++) {
            if (daysToRelease(i) == 0 && !unlocked.Contains(i) && getLevelInfo(i).price > 0) {
                bingo = true;
                break;
            }
        }
        if (!bingo) {
            for (int j = 0; j < numLevels; j++) {
                int runner = releaseOrder[j];
                if (daysToRelease(runner) > 0 && getLevelInfo(runner).tag == null) {
                    forceReleased.Add(runner);
                    boughtCoinsAfterLastUnlock = false;
                    break;
                }
            }
        }
        Persist();
    }

    /// <summary>
    /// Counts up to 2, and saves on every call even once the count is capped.
    /// </summary>
    public static void schoolWasShown() {
        if (school < 2) {
            school++;
        }
        Persist();
    }

    /// <summary>
    /// Applies elapsed ad-free days first. It then allows an ad when no ad-free days remain and
    /// more than 8 whole minutes have passed since the last ad, or when the clock reads earlier
    /// than the last ad. Seconds are dropped from both times. Example: last ad 10:00 and now 10:08
    /// gives 8, so false; 10:09 gives true.
    /// </summary>
    public static bool shouldShowAd() {
        if (CheckNoAdSanity()) {
            Persist();
        }

        if (NoAdsDaysLeft > 0) {
            return false;
        }

        DateTime now = State.now();
        DateTime left = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
        DateTime right = new DateTime(LastAdYear, LastAdMonth, LastAdDay, LastAdHour, LastAdMinute, 0);
        int diff = (int)(left - right).TotalMinutes;
        return diff < 0 || diff > 8;
    }

    /// <summary>
    /// Records the current minute as the last ad and saves. The session counter is not part of the
    /// saved text.
    /// </summary>
    public static void adWasShown() {
        DateTime now = State.now();
        LastAdYear = now.Year;
        LastAdMonth = now.Month;
        LastAdDay = now.Day;
        LastAdHour = now.Hour;
        LastAdMinute = now.Minute;

        Persist();

        adsShownThisSession++;
    }

    /// <summary>
    /// Returns false with nothing changed when the price exceeds the coins held. CheckNoAdSanity
    /// runs first so NoAdsDaysLeft is current: an expired period restarts today, while an active
    /// one is extended. Example: 3 days left plus 7 bought gives 10 from the existing start date.
    /// </summary>
    public static bool buyNoAds(int days, int price) {
        if (price > State.coins) {
            return false;
        }
        
        CheckNoAdSanity();
        
        if (NoAdsDaysLeft == 0) {
            DateTime now = State.now();
            NoAdsBoughtYear = now.Year;
            NoAdsBoughtMonth = now.Month;
            NoAdsBoughtDay = now.Day;
            NoAdsDaysLeft = days;
        } else {
            NoAdsDaysLeft += days;
        }
        
        State.coins -= price;
        Persist();
        return true;
    }

    /// <summary>
    /// Uses up whole calendar days elapsed since the start date and returns true when it changed
    /// and saved something. Example: start Jan 1, 5 days left, today Jan 3: the span is 2, 3 days
    /// remain, and the start moves to Jan 3. If today is more than one day before the start, the
    /// start resets to today and the days left stay the same. A span of -1 or 0 changes nothing.
    /// </summary>
    private static bool CheckNoAdSanity() {
        if (NoAdsDaysLeft == 0) {
            return false;
        }
        DateTime now = State.now();
        int ok_year = now.Year;
        int ok_month = now.Month;
        int ok_day = now.Day;
        DateTime left = new DateTime(ok_year, ok_month, ok_day);
        DateTime right = new DateTime(NoAdsBoughtYear, NoAdsBoughtMonth, NoAdsBoughtDay);
        TimeSpan diff = (left - right);
        int daysSpan = (int)diff.TotalDays;
        if (daysSpan < -1) {
            // clock was set back by more than a day
            NoAdsBoughtYear = ok_year;
            NoAdsBoughtMonth = ok_month;
            NoAdsBoughtDay = ok_day;
            Persist();
            return true;
        } else if (daysSpan > 0) {
            NoAdsDaysLeft -= daysSpan;
            // Expired period: days left become 0 and the start date is kept.
            if (NoAdsDaysLeft <= 0) {
                NoAdsDaysLeft = 0;
                Persist();
                return true;
            } else {
                // Moving the start to today keeps later calls from subtracting the same days
                // again.
                right = right.AddDays(daysSpan);
                NoAdsBoughtYear = right.Year;
                NoAdsBoughtMonth = right.Month;
                NoAdsBoughtDay = right.Day;
                Persist();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Records the given score and holes. s + h becomes the current level's high score when it is
    /// positive and above the stored value. Example: stored 500, s 400 and h 150 stores 550 and
    /// returns true; an equal total returns false.
    /// </summary>
    public static bool achieved(int s, int h) {
        holes = h;
        score = s;
        bool bingo = s + h > 0 && (!highScores.ContainsKey(level) || s + h > highScores[level]);
        if (bingo) {
            highScores[level] = s + h;
            Persist();
        }
        gotHighScore = bingo;
        return bingo;
    }
}

/// <summary>
/// One level's class name, display name, coin price, release date parts and optional tag. Only
/// levels with a null tag can be released early by the forced-release logic.
/// </summary>
public class LevelInfo {
    public string className;
    public string name;
    public int price;
    public int day;
    public int month;
    public int year;
    public string tag;
    public LevelInfo(string _className, string _name, int _price, int _day, int _month, int _year, string _tag = null) {
        className = _className;
        name = _name;
        price = _price;
        day = _day;
        month = _month;
        year = _year;
        tag = _tag;
    }

    /// <summary>
    /// Midnight of the release day, labelled UTC to match now().
    /// </summary>
    public DateTime releaseDate() {
        DateTime result = new DateTime(year, month, day);
        result = DateTime.SpecifyKind(result, DateTimeKind.Utc);
        return result;
    }
}
