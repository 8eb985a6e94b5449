/*
 * Keeps per-level lose and restart counters in PlayerPrefs, under keys made from the level number
 * plus a fixed suffix. As a struct it is copied when read from a dictionary, so callers must store
 * it back after Load or a Set call, as GameTools and GamePlayButtons do.
 */
using UnityEngine;

public struct LevelForAnalytics
{
	public int Number;
	
	private int _loseCount;
	private int _restartCount;

	private string _loseCountSaveName;
	private string _restartCountSaveName;

	public LevelForAnalytics(int number)
	{
		_loseCount = 0;
		_restartCount = 0;
		Number = number;
		_loseCountSaveName = number + "kel;&s";
		_restartCountSaveName = number + "gh65%$";
	}

	public void Load()
	{
		_loseCount = PlayerPrefs.GetInt(_loseCountSaveName, 0);
		_restartCount = PlayerPrefs.GetInt(_restartCountSaveName, 0);
	}

	/// <summary>
	/// Increments the count, saves it and reports it to analytics as a screen name; for example,
	/// the third loss on level 4 logs "Level 4, Lost 3 Times".
	/// </summary>
	public void SetGameOverCount()
	{
		_loseCount++;
		PlayerPrefs.SetInt(_loseCountSaveName, _loseCount);
		GameTools.Log("Level "+ Number + ", Lost "+ _loseCount + " Times");
		GoogleAnalytics.Instance.LogScreen("Level " + Number + ", Lost " + _loseCount + " Times");
	}

	public void SetRestartCount()
	{
		_restartCount++;
		PlayerPrefs.SetInt(_restartCountSaveName, _restartCount);
		GameTools.Log("Level "+ Number + ", Restarted "+ _restartCount + " Times");
		GoogleAnalytics.Instance.LogScreen("Level " + Number + ", Restarted " + _restartCount + " Times");
	}
}
