/*
 * Exercises the smaller game scripts one at a time on hand-built objects instead of whole scenes.
 * These are the thief's ray-based steering and unsticking, the bullet pool's timing, walls and
 * timed explosions, the test car's firing speed, and the FPS, resolution, ad-banner,
 * sprite-scaling and screen-placement helpers. Thief and Bullet build the shared fixtures. Each
 * test advances game time with Host.Run or Host.Frame before it checks positions, velocities or
 * component state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptTests : GameTest
{
	/// <summary>
	/// Layer mask for layer 8, the layer that Thief puts every obstacle box on, so the thief's rays
	/// can hit the boxes.
	/// </summary>
	private const int Walls = 1 << 8;

	private static AiCar Thief (float topSpeed, params Vector3[] obstacles)
	{
		AiCar ai = null;
		Host.Build (() =>
		{
			foreach (var position in obstacles)
				Make ("Box", position, new Vector3 (2, 2, 2)).layer = 8;
			var thief = Make ("Thief", Vector3.zero);
			thief.AddComponent<Rigidbody> ();
			thief.AddComponent<CarControl> ().topSpeed = topSpeed;
			ai = thief.AddComponent<AiCar> ();
			ai.rayTransform = new GameObject ("Sensors").transform;
			ai.rayTransform.parent = thief.transform;
			// The sensors sit 2 ahead of the car's centre; the rays are 20 long, and the side rays
			// point 30 degrees off forward.
			ai.rayTransform.localPosition = new Vector3 (0, 0, 2);
			ai.layer = Walls;
			ai.sensorLength = 20;
			ai.cornerRayOrigin = 1;
			ai.angle = 30;
			ai.avoidSenstivity = 0.5f;
		});
		// One frame lets AiCar cast its rays and set the steering that the tests read.
		Host.Frame ();
		return ai;
	}

	[Fact]
	public void TheThiefSteersAwayFromWhatItsRaysHit ()
	{
		// The right ray (30 degrees right of the car's forward) hits a box about 9 away: steer left, harder when closer.
		Assert.InRange (Thief (20, new Vector3 (6, 0, 10.7f)).carControl.horizontal, -1.4f, -1f);
		Host.Reset ();
		Assert.InRange (Thief (20, new Vector3 (-6, 0, 10.7f)).carControl.horizontal, 1f, 1.4f);
		Host.Reset ();
		// Only ahead: away from a box beside it, else left.
		Assert.Equal (-0.5f, Thief (20, new Vector3 (0, 0, 10)).carControl.horizontal);
		Host.Reset ();
		Assert.Equal (0.5f, Thief (20, new Vector3 (0, 0, 10), new Vector3 (-3, 0, 2)).carControl.horizontal);
		Host.Reset ();
		Assert.Equal (0, Thief (20).carControl.horizontal);
	}

	[Fact]
	public void AStuckThiefReversesForAboutASecondAndAPausedOneStops ()
	{
		var body = Thief (1).GetComponent<Rigidbody> ();
		// With a top speed of 1 the car barely moves: it is still going forward at 0.9 s,
		// reversing by 1.2 s and driving forward again by 2.2 s.
		Host.Run (0.9f);
		Assert.True (body.velocity.z > 0);
		Host.Run (0.3f);
		Assert.True (body.velocity.z < 0);
		Host.Run (1f);
		Assert.True (body.velocity.z > 0);

		GameTools.paused = true;
		// One frame after pausing lets the stop take hold before the position is recorded; the car
		// must then stay put for half a second.
		Host.Frame ();
		var position = body.transform.position;
		Host.Run (0.5f);
		Assert.Equal (position, body.transform.position);
	}

	private static GameObject Bullet (float speed, bool withBody = false)
	{
		var bullet = Host.Prefab ("Bullet");
		bullet.tag = "Bullet";
		bullet.AddComponent<Bullet> ().speed = speed;
		bullet.AddComponent<BoxCollider> ().isTrigger = true;
		if (withBody)
			bullet.AddComponent<Rigidbody> ();
		return bullet;
	}

	[Fact]
	public void TheGunFiresEveryTenthOfASecondAndBulletsComeBackTwoSecondsLater ()
	{
		BulletPool pool = null;
		Host.Build (() =>
		{
			var gun = new GameObject ("Gun");
			gun.AddComponent<Animator> ();
			pool = gun.AddComponent<BulletPool> ();
			pool.bulletPrefab = Bullet (10);
			pool.bulletPos = new GameObject ("Muzzle").transform;
			pool.bulletCount = 30;
		});
		Host.Run (0.95f);
		// The pool list is private, so the test reads it through reflection.
		var bullets = (List<GameObject>)typeof(BulletPool).GetField ("pool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (pool);
		// No bullet is out by 0.95 s. Five are out by 1.45 s, one per tenth of a second. By 3.05
		// s, bullets older than two seconds have come back, which leaves 20 out.
		Assert.Equal (30, bullets.Count (b => !b.activeSelf));
		Host.Run (0.5f);
		Assert.Equal (5, bullets.Count (b => b.activeSelf));
		// The first bullet has flown for about 0.45 s at speed 10 along the muzzle's forward.
		Assert.InRange (bullets [0].transform.position.z, 4f, 5f);
		Host.Run (1.6f);
		Assert.Equal (20, bullets.Count (b => b.activeSelf));
	}

	[Fact]
	public void AWallDisablesWhatEntersItAndItsExplosionGoesAfterItsLifeTime ()
	{
		GameObject bullet = null;
		Host.Build (() =>
		{
			var explosion = Host.Prefab ("Explosion");
			explosion.AddComponent<Destroy_By_Time> ().lifeTime = 0.5f;
			// The bullet starts at the origin with speed 20, and the wall's near face is at z 4.5,
			// so the bullet enters it after about 0.23 s, inside the first 0.3 s run.
			Make ("Wall", new Vector3 (0, 0, 5), new Vector3 (4, 4, 1)).AddComponent<BulletCollision> ().explosion = explosion;
			bullet = (GameObject)Object.Instantiate (Bullet (20), Vector3.zero, Quaternion.identity);
		});
		Host.Run (0.3f);
		Assert.False (bullet.activeSelf);
		Assert.True (Object.FindObjectOfType<Destroy_By_Time> ());
		Host.Run (0.5f);
		Assert.False (Object.FindObjectOfType<Destroy_By_Time> ());
	}

	[Fact]
	public void TheTestCarsBulletsLeaveAtItsSpeedPlusFifty ()
	{
		Host.Build (() =>
		{
			var car = Make ("Car", Vector3.zero);
			car.AddComponent<Rigidbody> ();
			car.AddComponent<CarControl> ().topSpeed = 20;
			var test = car.AddComponent<CarTest> ();
			test.gunAnimator = car.AddComponent<Animator> ();
			test.bulletPos = car.transform;
			test.bulletPrefab = Bullet (0, true);
			test.bulletCount = 1;
		});
		Host.Axes ["Vertical"] = 1;
		Host.Run (1.05f);
		var bullet = Object.FindObjectOfType<Bullet> ().GetComponent<Rigidbody> ();
		// Full forward input brings the car to its top speed of 20 before the bullet fired at 1.05
		// s, so the bullet leaves at 20 + 50 = 70.
		Assert.Equal (70, bullet.velocity.z, 3);
	}

	[Fact]
	public void TheSmallerScriptsShowAndPlaceWhatTheyShould ()
	{
		Screen.dpi = 320;
		Text fps = null, width = null, height = null;
		GameObject label = null, sprite = null;
		Host.Build (() =>
		{
			var camera = Make ("Main Camera", new Vector3 (0, 0, -10));
			camera.tag = "MainCamera";
			camera.AddComponent<Camera> ();
			var ui = new GameObject ("UI");
			ui.AddComponent<FPSDisplay> ().fpsLabel = fps = ui.AddComponent<Text> ();
			var test = ui.AddComponent<ResolutionTest> ();
			test.width = width = new GameObject ("Width").AddComponent<Text> ();
			test.height = height = new GameObject ("Height").AddComponent<Text> ();
			label = new GameObject ("Label");
			sprite = new GameObject ("Sprite");
			sprite.transform.localScale = new Vector3 (2, 1, 0);
			sprite.AddComponent<Renderer> ();
			sprite.AddComponent<XScaleModifayer> ().calulateStartOnly = true;
		});
		Host.Run (1);
		Assert.InRange (int.Parse (fps.text.Substring (5)), 45, 50);
		Assert.Equal (new[] { "600", "500" }, new[] { width.text, height.text });
		// The tap and the Escape press produce the three banner calls checked below.
		Host.Tap ();
		Host.Press (KeyCode.Escape);
		Host.Frame ();
		Assert.Contains ("AdMob: show banner", Output.ToString ());
		Assert.Contains ("AdMob: destroy banner", Output.ToString ());
		Assert.Contains ("AdMob: load large banner", Output.ToString ());

		// An XMaxSize of 10 is a tenth of the screen's width.
		Assert.Equal (128, PreviewScreenUtil.getObjectBounds (sprite).width, 2);
		// UpperRight with an offset of (10, 20) on a 1280 by 720 screen lands at 1280 - 10 = 1270
		// and 720 - 20 = 700. Its z of 10 is the label's distance in front of the camera, which
		// sits at z -10.
		label.ScreenPlacement (ScreenPosition.UpperRight, new Vector2 (10, 20));
		var onScreen = Camera.main.WorldToScreenPoint (label.transform.position);
		Assert.Equal (new[] { 1270f, 700f, 10f }, new[] { onScreen.x, onScreen.y, onScreen.z }.Select (v => (float)System.Math.Round (v, 2)));
	}
}
