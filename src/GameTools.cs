/*
 * Holds shared static flags and per-level analytics counters. The static constructor creates one
 * LevelForAnalytics for each level from 1 to 20, and LoadAnalyticsLevels, called from
 * GameManager.Start, reads their saved counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTools
{
	public static bool paused;
	public static bool garage;
	public static Dictionary<int, LevelForAnalytics> LevelsForAnalytics;

	static GameTools ()
	{
		var dict = new Dictionary<int, LevelForAnalytics> ();

		dict.Add (1, new LevelForAnalytics (1));
		dict.Add (2, new LevelForAnalytics (2));
		dict.Add (3, new LevelForAnalytics (3));
		dict.Add (4, new LevelForAnalytics (4));
		dict.Add (5, new LevelForAnalytics (5));
		dict.Add (6, new LevelForAnalytics (6));
		dict.Add (7, new LevelForAnalytics (7));
		dict.Add (8, new LevelForAnalytics (8));
		dict.Add (9, new LevelForAnalytics (9));
		dict.Add (10, new LevelForAnalytics (10));
		dict.Add (11, new LevelForAnalytics (11));
		dict.Add (12, new LevelForAnalytics (12));
		dict.Add (13, new LevelForAnalytics (13));
		dict.Add (14, new LevelForAnalytics (14));
		dict.Add (15, new LevelForAnalytics (15));
		dict.Add (16, new LevelForAnalytics (16));
		dict.Add (17, new LevelForAnalytics (17));
		dict.Add (18, new LevelForAnalytics (18));
		dict.Add (19, new LevelForAnalytics (19));
		dict.Add (20, new LevelForAnalytics (20));

		LevelsForAnalytics = dict;
	}

	public static void LoadAnalyticsLevels ()
	{
		// Keys are copied into a list because writing into the dictionary while enumerating its
		// Keys would throw. Each struct is loaded as a copy and stored back.
		foreach (var key in new List<int> (LevelsForAnalytics.Keys))
		{
			var level = LevelsForAnalytics [key];
			level.Load ();
			LevelsForAnalytics [key] = level;
		}
	}


	/// <summary>
	/// The body is empty, so calls have no effect, although callers still build their message
	/// strings.
	/// </summary>
	public static void Log (object message)
	{
	}

	public static void DrawLine (Vector3 start, Vector3 end, Color color)
	{
	}
}
