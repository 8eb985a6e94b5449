using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new machine: no scene, no saved settings, the console captured.
/// </summary>
public class GameTest
{
	protected readonly StringWriter Output = new StringWriter ();

	public GameTest ()
	{
		Host.Reset ();
		PlayerPrefs.DeleteAll ();
		GameTools.paused = false;
		Console.SetOut (Output);
	}

	/// <summary>
	/// As when the game starts again: the engine and the game's static state are new, the saved file stays.
	/// </summary>
	protected static void Restart ()
	{
		Host.Reset ();
		foreach (var f in typeof(GameData).GetFields (BindingFlags.NonPublic | BindingFlags.Static).Where (f => f.FieldType != typeof(string)))
			f.SetValue (null, Activator.CreateInstance (f.FieldType));
		foreach (var key in GameTools.LevelsForAnalytics.Keys.ToArray ())
			GameTools.LevelsForAnalytics [key] = new LevelForAnalytics (key);
	}

	protected static GameObject Make (string name, Vector3 position, Vector3? box = null, bool trigger = false)
	{
		var go = new GameObject (name);
		go.transform.position = position;
		if (box != null)
		{
			var collider = go.AddComponent<BoxCollider> ();
			collider.size = box.Value;
			collider.isTrigger = trigger;
		}
		return go;
	}
}
