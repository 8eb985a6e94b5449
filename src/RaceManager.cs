using UnityEngine;

/// <summary>
/// The race's state: started with the race scene, ended once by EndRace.
/// </summary>
public class RaceManager : MonoBehaviour
{
	public static RaceManager Instance;

	[HideInInspector]
	public bool gameStarted;
	[HideInInspector]
	public bool showingAd;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		gameStarted = true;
	}

	/// <summary>
	/// A win unlocks the next level and the car that comes with it; a loss is counted for the level. Later
	/// calls do nothing.
	/// </summary>
	public void EndRace (bool won)
	{
		if (!gameStarted)
			return;

		gameStarted = false;
		var buttons = GamePlayButtons.Instance;
		var manager = GameManager.Instance;
		buttons.gameUi.SetActive (false);

		if (!won)
		{
			// LevelForAnalytics is a struct: the changed copy is written back.
			var level = GameTools.LevelsForAnalytics [manager.currentLevelIndex];
			level.SetGameOverCount ();
			GameTools.LevelsForAnalytics [manager.currentLevelIndex] = level;
			buttons.gameoveeWindow.SetActive (true);
			return;
		}

		var nextLevel = manager.currentLevelIndex + 1;
		if (nextLevel > GameData.UnlockedLevel)
			GameData.UnlockedLevel = nextLevel;

		var car = System.Array.IndexOf (GameData.CarUnlockLevels, nextLevel);
		if (car >= 0)
		{
			PlayerPrefs.SetInt (manager.unlockableCars [car + 1].saveName, 1);
			manager.LoadCars ();
			buttons.carUnlocked.SetActive (true);
		}
		buttons.wonWindow.SetActive (true);
	}
}
