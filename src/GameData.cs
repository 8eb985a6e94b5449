/*
 * Holds the player's settings and progress in static fields, mirrored to PlayerPrefs under fixed
 * key strings. LoadData fills every field from PlayerPrefs, with defaults when a key is absent,
 * and must run before the getters return saved values; GameManager.Start calls it first. Most
 * setters write the new value straight back to PlayerPrefs, and Music and Sounds also push the
 * change to the audio objects. The integers 1 and 0 mean on and off, and Control uses 0 for tilt
 * and 1 for touch, as LogData shows.
 */
using UnityEngine;
public class GameData
{

	public static int[] CarUnlockLevels = new int[]{ 3, 5, 7, 9, 11, 13, 15 };

	/// <summary>
	/// Private PlayerPrefs key strings; the uppercase properties below expose some of them so other
	/// classes can read or write the same entries directly.
	/// </summary>
	private static string tOUCH_TUTORIAL_SHOWN = "27fj*&";
	private static string tILT_TUTORIAL_SHOWN = "27fj*&";
	private static string uNLOCKED_LEVEL = "9rui&64";
	private static string mUSIC = "wioe(1(01(^%";
	private static string sOUNDS = "|W@)(";
	private static string cONTROL = "*(&^%$R";
	private static string fIRST_TIME = "23942u38sfnds";

	private static string PLAYER_CAR_INDEX = "23298&";

	private static string FIRST_LEVEL_INTRO_SHOWN_SAVE_NAME = "&*^%RJN";

	public static string TILT_TUTORIAL_SHOWN {
		get { return tILT_TUTORIAL_SHOWN; }
	}

	public static string TOUCH_TUTORIAL_SHOWN {
		get { return tOUCH_TUTORIAL_SHOWN; }
	}

	public static string UNLOCKED_LEVEL {
		get { return uNLOCKED_LEVEL; }
	}

	public static string MUSIC {
		get { return mUSIC; }
	}

	public static string SOUNDS {
		get { return sOUNDS; }
	}

	public static string CONTROL {
		get { return cONTROL; }
	}

	public static string FIRST_TIME {
		get { return fIRST_TIME; }
	}

	public static bool TouchTutorialShown {
		get { return touchTutorialShown; }
		set {
			touchTutorialShown = value;
			PlayerPrefs.SetInt (tOUCH_TUTORIAL_SHOWN, touchTutorialShown ? 1 : 0);
		}
	}

	public static bool TiltTutorialShown {
		get { return tiltTutorialShown; }
		set {
			tiltTutorialShown = value;
			PlayerPrefs.SetInt (tILT_TUTORIAL_SHOWN, tiltTutorialShown ? 1 : 0);
		}
	}

	public static int UnlockedLevel {
		get { return unlockedLevel; }
		set {
			unlockedLevel = value;
			PlayerPrefs.SetInt (UNLOCKED_LEVEL, unlockedLevel);
		}
	}

	public static int Music {

		get { 
			return music;
		}
		set {
			music = value;
			PlayerPrefs.SetInt(MUSIC, value);
			// Applies the new level to the running audio at once, so a MainAudio instance must
			// exist when this setter runs.
			Singleton<MainAudio>.Instance.Volume(value);
		}
	}

	public static int Sounds {
		get {  
			return sounds;
		}
		set {
			sounds = value;
			PlayerPrefs.SetInt(SOUNDS, value);
			// The car's volume is refreshed only when a PlayerCar exists, so the setter still
			// works when no car is present.
			if(PlayerCar.Instance)
				PlayerCar.Instance.SetSoundVolume();
		}
	
	}

	public static int Control {
		get{ return control; }
		set {
			control = value;
			PlayerPrefs.SetInt (CONTROL, value);
		}
	}

	public static bool FirstTime {
		get{ return firstTime; }
		// Kept in memory only; unlike the other setters, this one writes nothing to PlayerPrefs.
		set{ firstTime = value; }
	}

	public static int PlayerCarIndex {
		get{ return playerCarIndex; }
		set {
			playerCarIndex = value;
			PlayerPrefs.SetInt (PLAYER_CAR_INDEX, playerCarIndex);
		}
	}

	private static bool touchTutorialShown;
	private static bool tiltTutorialShown;
	private static int unlockedLevel;
	private static int music;
	private static int sounds;
	private static int control;
	private static bool firstTime;
	private static int playerCarIndex;

	public static bool FirstLevelIntroShown {
		get{ return firstLevelIntroShown; }
		set { 
			firstLevelIntroShown = value;
			PlayerPrefs.SetInt (FIRST_LEVEL_INTRO_SHOWN_SAVE_NAME, firstLevelIntroShown ? 1 : 0);
		}
	}

	private static bool firstLevelIntroShown;

	public static void LoadData ()
	{
		touchTutorialShown = PlayerPrefs.GetInt (tOUCH_TUTORIAL_SHOWN, 0) == 1;
		tiltTutorialShown = PlayerPrefs.GetInt (TILT_TUTORIAL_SHOWN, 0) == 1;
		// The defaults here are level 1 unlocked, sound and music on, tilt control, car index 0
		// and all tutorials unseen.
		unlockedLevel = PlayerPrefs.GetInt (UNLOCKED_LEVEL, 1);
		sounds = PlayerPrefs.GetInt (SOUNDS, 1);
		music = PlayerPrefs.GetInt (MUSIC, 1);
		// Applies the loaded music state right away.
		Singleton<MainAudio>.Instance.Volume (music);
		control = PlayerPrefs.GetInt (CONTROL, 0);
		// The test is inverted: firstTime is true when the stored flag is 0 or missing, so a fresh
		// install reads as a first run.
		firstTime = PlayerPrefs.GetInt (FIRST_TIME, 0) == 0;
		playerCarIndex = PlayerPrefs.GetInt (PLAYER_CAR_INDEX, 0);
		firstLevelIntroShown = PlayerPrefs.GetInt (FIRST_LEVEL_INTRO_SHOWN_SAVE_NAME, 0) == 1;
	}

	public static void LogData ()
	{
		// The text is still formatted on every call, even though GameTools.Log has an empty body.
		GameTools.Log (string.Format ("Sound Is {0}\n" +
		"Music Is {1}\n" +
		"Control IS {2}\n" +
		"Touch Tutorial Is {3}\n" +
		"Tilt Tutorial Is {4}\n" +
		"Unlocked Level: {5}",
			sounds == 1 ? "On" : "Off",
			music == 1 ? "On" : "Off",
			control == 0 ? "Tilt" : "Touch",
			touchTutorialShown ? "Shown" : "Not Shown",
			tiltTutorialShown ? "Shown" : "Not Shown",
			unlockedLevel));
	}
}
