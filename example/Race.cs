// The host's part for the race, as a Unity scene would hold it: builds the game's objects with inspector values
// of its own, registers them as scenes, starts in City and runs half a second of game time for each typed line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Race
{
	/// <summary>
	/// Walls sit on this layer, and the thief's sensor mask is 1 &lt;&lt; 8 = 256, so its rays see
	/// only walls.
	/// </summary>
	public const int WallLayer = 8;

	public static void Main ()
	{
		Start ();
		// The first pass runs with an empty line, so the first status comes after half a second
		// with no input; the loop ends when ReadLine gives null at the end of input.
		for (var line = ""; line != null; line = Console.ReadLine ())
		{
			Command (line);
			Console.WriteLine (Status ());
		}
	}

	/// <summary>
	/// Registers the scenes and makes the kept objects once; the loading screen then loads City.
	/// </summary>
	public static void Start ()
	{
		Host.RegisterScene ("City", City);
		// An empty build: loading Garage removes the race objects, apart from kept ones, and makes
		// nothing new.
		Host.RegisterScene ("Garage", () => { });
		// Set before Build, since the loading screen's OnEnable loads LevelName as soon as it is
		// woken.
		LoadingScript.LevelName = "City";
		// Host.Build holds back Awake and OnEnable until the lambda returns, so GameManager and
		// MainAudio already exist when the loading screen wakes and asks for City; the level
		// itself loads at the end of the first frame.
		Host.Build (() =>
		{
			var manager = Kept ("GameManager").AddComponent<GameManager> ();
			manager.BundleId = "com.studio.thiefchase";
			manager.PreCloseWindow = Host.Prefab ("PreCloseWindow");
			// Eight cars, Car0 to Car7, all locked; a win may unlock one through its saveName.
			manager.unlockableCars = Enumerable.Range (0, 8).Select (i => new UnlockableCar { saveName = "Car" + i, locked = true }).ToArray ();
			Kept ("MainAudio").AddComponent<MainAudio> ();
			// Not made through Kept, because LoadingScript's own Awake keeps its object.
			new GameObject ("Loading").AddComponent<LoadingScript> ();
		});
	}

	/// <summary>
	/// Objects made here are roots, so DontDestroyOnLoad marks them directly and level loads leave
	/// them.
	/// </summary>
	private static GameObject Kept (string name)
	{
		var go = new GameObject (name);
		UnityEngine.Object.DontDestroyOnLoad (go);
		return go;
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is taken relative to the parent; a
	/// box adds a collider of that size.
	/// </summary>
	private static GameObject Make (string name, Vector3 position, Transform parent = null, Vector3? box = null)
	{
		var go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		if (box != null)
			go.AddComponent<BoxCollider> ().size = box.Value;
		return go;
	}

	private static void City ()
	{
		var explosion = Host.Prefab ("Explosion");
		explosion.AddComponent<Destroy_By_Time> ().lifeTime = 1;
		// Two walls, each 1000 long and centred at z 500, run from z 0 to 1000 at x -8 and 8, one
		// on each side of the cars.
		foreach (var x in new[] { -8, 8 })
		{
			var wall = Make ("Wall", new Vector3 (x, 0, 500), null, new Vector3 (1, 4, 1000));
			wall.layer = WallLayer;
			wall.AddComponent<BulletCollision> ().explosion = explosion;
		}

		var player = Make ("Player", Vector3.zero, null, new Vector3 (2, 1, 4));
		player.AddComponent<Rigidbody> ();
		player.AddComponent<AudioSource> ();
		player.AddComponent<CarControl> ();
		var playerCar = player.AddComponent<PlayerCar> ();
		playerCar.insideCamera = Make ("InsideCamera", new Vector3 (0, 0.6f, 0.3f), player.transform).transform;
		var gun = Make ("Gun", new Vector3 (0, 0.6f, 1), player.transform);
		playerCar.gunAnimator = gun.AddComponent<Animator> ();
		gun.AddComponent<AudioSource> ();
		var bullet = Host.Prefab ("Bullet");
		bullet.tag = "Bullet";
		bullet.AddComponent<Bullet> ().speed = 60;
		// The stub's physics reports only overlaps where one box is a trigger, and neither the
		// walls nor the cars are, so this flag is what lets bullets touch them.
		bullet.AddComponent<BoxCollider> ().isTrigger = true;
		var pool = gun.AddComponent<BulletPool> ();
		pool.bulletPrefab = bullet;
		pool.bulletPos = Make ("BulletPos", new Vector3 (0, 0, 1.5f), gun.transform).transform;
		pool.bulletCount = 20;

		// The thief starts 30 ahead along z, and its top speed of 15 is below the player's default
		// of 20.
		var thief = Make ("Thief", new Vector3 (0, 0, 30), null, new Vector3 (2, 1, 4));
		thief.AddComponent<Rigidbody> ();
		thief.AddComponent<CarControl> ().topSpeed = 15;
		var ai = thief.AddComponent<AiCar> ();
		ai.explosionPrefab = explosion;
		ai.maxBulletCount = 10;
		ai.layer = 1 << WallLayer;
		// Sensor rays start 2 ahead of the thief's centre, at the front of its 4-long box.
		ai.rayTransform = Make ("Sensors", new Vector3 (0, 0, 2), thief.transform).transform;
		ai.sensorLength = 20;
		ai.cornerRayOrigin = 1;
		ai.angle = 10;
		ai.avoidSenstivity = 0.5f;

		new GameObject ("RaceManager").AddComponent<RaceManager> ();

		var ui = new GameObject ("UI");
		var buttons = ui.AddComponent<GamePlayButtons> ();
		buttons.gameUi = Make ("GameUi", Vector3.zero, ui.transform);
		// Each public GameObject field other than gameUi gets an empty window under UI, hidden at
		// first and named after the field, so Status can list the open ones by name.
		foreach (var field in typeof(GamePlayButtons).GetFields ().Where (f => f.FieldType == typeof(GameObject) && f.Name != "gameUi"))
		{
			var window = Make (field.Name, Vector3.zero, ui.transform);
			window.SetActive (false);
			field.SetValue (buttons, window);
		}
		// Each ImgButton field gets a button under gameUi, with an Image and two sprites named
		// after the field and its on or off state.
		foreach (var field in typeof(GamePlayButtons).GetFields ().Where (f => f.FieldType == typeof(ImgButton)))
		{
			var button = Make (field.Name, Vector3.zero, buttons.gameUi.transform);
			button.AddComponent<Image> ();
			var img = button.AddComponent<ImgButton> ();
			img.onSprite = new Sprite { name = field.Name + " on" };
			img.offSprite = new Sprite { name = field.Name + " off" };
			field.SetValue (buttons, img);
		}
		buttons.distanceFill = Make ("Distance", Vector3.zero, buttons.gameUi.transform).AddComponent<Image> ();
		buttons.thiefLifeFill = Make ("ThiefLife", Vector3.zero, buttons.gameUi.transform).AddComponent<Image> ();
		// The FPS label is a Text on gameUi itself, whose text Status prints last.
		Make ("Fps", Vector3.zero, buttons.gameUi.transform).AddComponent<FPSDisplay> ().fpsLabel = buttons.gameUi.AddComponent<Text> ();

		// Tagged so Camera.main finds it; the camera follows the player.
		var camera = new GameObject ("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera> ();
		camera.AddComponent<SmoothFollow> ().target = player.transform;
	}

	/// <summary>
	/// A button name is a click on it; Escape presses the back key, Tap taps the screen and "Tilt X" tilts the
	/// device. Then half a second of game time runs.
	/// </summary>
	public static void Command (string line)
	{
		// Example: "Tilt 0.5" gives Substring(5) = "0.5" and an x of 0.5, read with a dot in any
		// culture; a number that does not parse throws out of Command.
		line = line.Trim ();
		if (line == "Escape")
			Host.Press (KeyCode.Escape);
		else if (line == "Tap")
			Host.Tap ();
		else if (line.StartsWith ("Tilt "))
			Host.Tilt (float.Parse (line.Substring (5), CultureInfo.InvariantCulture));
		else if (line != "")
		{
			try
			{
				// Errors from a click are logged, so one bad line does not end the loop.
				GamePlayButtons.Instance.Click (line);
			}
			catch (Exception e)
			{
				Debug.Log (e);
			}
		}
		// With the default FrameTime of 0.02, t runs 0.01, 0.03 … 0.49, so this is 25 frames.
		Host.Run (0.5f);
	}

	public static string Status ()
	{
		var manager = GameManager.Instance;
		var buttons = GamePlayButtons.Instance;
		// gameUi counts too; the "w &&" check skips null fields and destroyed windows.
		var windows = typeof(GamePlayButtons).GetFields ().Where (f => f.FieldType == typeof(GameObject))
			.Select (f => (GameObject)f.GetValue (buttons)).Where (w => w && w.activeInHierarchy).Select (w => w.name).ToList ();
		if (manager.Preclose)
			windows.Add ("PreClose");
		if (LoadingScript.Instance.gameObject.activeSelf)
			windows.Add ("Loading");
		// RaceManager, PlayerCar and AiCar live in City, so their values are read only there, and
		// zeros or empty text are printed in other levels.
		var race = Application.loadedLevelName == "City";
		return string.Format (CultureInfo.InvariantCulture,
			"{0} level {1} | started {2} | paused {3} timeScale {4} | thief life {5:F2} | player {6} thief {7} steer {8:F2} | open [{9}] | Music {10} Sound {11} Control {12} | ads main {13} back {14} | {15}",
			Application.loadedLevelName, manager.currentLevelIndex, race && RaceManager.Instance.gameStarted, GameTools.paused, Time.timeScale,
			race ? buttons.thiefLifeFill.fillAmount : 0, race ? PlayerCar.Instance.transform.position : Vector3.zero,
			race ? AiCar.Instance.transform.position : Vector3.zero, race ? AiCar.Instance.carControl.horizontal : 0,
			string.Join (", ", windows), GameData.Music, GameData.Sounds, GameData.Control, manager.MainAdsReady, manager.BackscreenAdsReady,
			race ? buttons.gameUi.GetComponent<Text> ().text : "");
	}
}
