/*
 * Drives a whole race through typed commands and checks what they change: the thief's health bar
 * and the win window, the pause and tutorial windows, the sound and control settings, the player's
 * car, the camera modes, scene changes and the exit prompt. The constructor starts a race and runs
 * a tenth of a second before each test. Tests that need saved progress call Restart, which keeps
 * the saved preferences, and then start the race again.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Through the example's scenes: each typed command runs half a second of game time.
/// </summary>
public class RaceTests : GameTest
{
	private static GamePlayButtons Buttons { get { return GamePlayButtons.Instance; } }
	private static Transform Car { get { return PlayerCar.Instance.transform; } }

	public RaceTests ()
	{
		Race.Start ();
		Host.Run (0.1f);
	}

	[Fact]
	public void ARaceIsWonWhenEnoughBulletsReachTheThief ()
	{
		Restart ();
		GameData.UnlockedLevel = 2;
		Race.Start ();
		Host.Run (2);
		Assert.InRange (Buttons.thiefLifeFill.fillAmount, 0.01f, 0.99f);
		Host.Run (2);
		Assert.True (Buttons.thiefLifeFill.fillAmount <= 0);
		Assert.False (RaceManager.Instance.gameStarted);
		Assert.True (Buttons.wonWindow.activeSelf && !Buttons.gameUi.activeSelf);
		Assert.Equal (3, GameData.UnlockedLevel);
		// Level 3 is the first in CarUnlockLevels: car 1 is unlocked, and stays so after a restart.
		Assert.True (Buttons.carUnlocked.activeSelf);
		// Once the race is won, Pause no longer pauses the game.
		Race.Command ("Pause");
		Assert.False (GameTools.paused);

		// This Restart drops the static state again, so the unlocked car checked below can only
		// come from the saved preferences.
		Restart ();
		Race.Start ();
		Host.Run (0.1f);
		Assert.Equal (new[] { false, false, true }, GameManager.Instance.unlockableCars.Take (3).Select (c => c.locked));
	}

	[Fact]
	public void ResumeShowsTheTutorialOfTheControlTheFirstTime ()
	{
		var gunSound = PlayerCar.Instance.gunAnimator.GetComponent<AudioSource> ();
		Race.Command ("Pause");
		Assert.True (GameTools.paused && Buttons.pauseWindow.activeSelf && !Buttons.gameUi.activeSelf && !gunSound.isPlaying);
		Assert.Equal (0, Time.timeScale);
		Race.Command ("Resume");
		Assert.True (!GameTools.paused && gunSound.isPlaying && Buttons.tiltTutorial.activeSelf);
		// The first Resume under tilt control keeps time stopped while the tilt tutorial is shown.
		Assert.Equal (0, Time.timeScale);

		Race.Command ("TiltTutorial");
		Race.Command ("Pause");
		Race.Command ("Resume");
		Assert.Equal (1, Time.timeScale);

		Race.Command ("Control");
		Race.Command ("Pause");
		Race.Command ("Resume");
		Assert.True (Buttons.touchTutorial.activeSelf);
		// After the switch to touch control, its tutorial has not been shown yet, so Resume stops
		// time again for it.
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void MusicSoundAndControlSwitch ()
	{
		Race.Command ("Music");
		Race.Command ("Sound");
		Race.Command ("Control");
		// Each command flips one setting away from its default; Control 1 shows the steering
		// buttons.
		Assert.Equal (new[] { 0, 0, 1 }, new[] { GameData.Music, GameData.Sounds, GameData.Control });
		Assert.Equal (0, MainAudio.Instance.GetComponent<AudioSource> ().volume);
		Assert.Equal (0, PlayerCar.Instance.gunAnimator.GetComponent<AudioSource> ().volume);
		Assert.True (Buttons.steerControl.activeSelf);
		Race.Command ("Pause");
		Assert.Equal ("soundButton off", Buttons.soundButton.GetComponent<Image> ().sprite.name);
	}

	[Fact]
	public void TheButtonsDriveThePlayersCar ()
	{
		Race.Command ("Gas");
		Assert.InRange (Car.position.z, 9, 11);
		Race.Command ("EndGas");
		Race.Command ("Brake");
		// Gas for half a second carries the car about 10 forward, and braking for half a second
		// brings it back near 0, so the brake drives it in reverse.
		Assert.InRange (Car.position.z, -1, 1);
		Race.Command ("Tilt 0.5");
		// Tilt 0.5 held for half a second turns the car between 13 and 16 degrees to the right.
		Assert.InRange (Car.eulerAngles.y, 13, 16);

		Race.Command ("Control");
		Race.Command ("Right");
		// Under touch control, Right builds steering up to 0.75 in half a second instead of
		// jumping to 1, and one Left brings it back to 0.
		Assert.Equal (0.75f, PlayerCar.Instance.carControl.horizontal, 2);
		Race.Command ("Left");
		Assert.Equal (0, PlayerCar.Instance.carControl.horizontal, 2);
		Race.Command ("Left");
		Race.Command ("NoSteer");
		Assert.Equal (0, PlayerCar.Instance.carControl.horizontal);

		Car.rotation = Quaternion.Euler (30, 45, 10);
		// Reset keeps only the heading, clearing pitch and roll, and stops the body.
		Race.Command ("Reset");
		Assert.Equal (new Vector3 (0, 45, 0).ToString (), Car.eulerAngles.ToString ());
		Assert.Equal (Vector3.zero, Car.GetComponent<Rigidbody> ().velocity);
	}

	[Fact]
	public void CameraSwitchesBetweenFollowAndInside ()
	{
		Race.Command ("Camera");
		Assert.False (SmoothFollow.Instance.enabled);
		Assert.Same (Car, SmoothFollow.Instance.transform.parent);
		// The inside view turns following off and parents the camera to the car at the
		// insideCamera offset.
		Assert.Equal (PlayerCar.Instance.insideCamera.localPosition, SmoothFollow.Instance.transform.localPosition);
		Race.Command ("Camera");
		Assert.True (SmoothFollow.Instance.enabled && !SmoothFollow.Instance.transform.parent);
		// Back in follow mode, the camera trails 10 behind the car along z.
		Assert.Equal (Car.position.z - 10, SmoothFollow.Instance.transform.position.z, 3);
	}

	[Fact]
	public void RateOpensTheStoreAddress ()
	{
		Race.Command ("Rate");
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=com.studio.thiefchase", Output.ToString ());
	}

	[Fact]
	public void SceneButtonsLoadTheRightLevel ()
	{
		var race = RaceManager.Instance;
		Race.Command ("Restart");
		Assert.True (race != RaceManager.Instance && RaceManager.Instance.gameStarted);
		Race.Command ("Play Again");
		// Play Again shows the loading screen, and a tap dismisses it.
		Assert.True (LoadingScript.Instance.gameObject.activeSelf && RaceManager.Instance.gameStarted);
		Race.Command ("Tap");
		Assert.False (LoadingScript.Instance.gameObject.activeSelf);
		Race.Command ("Next");
		Assert.Equal ("City 2", Application.loadedLevelName + " " + GameManager.Instance.currentLevelIndex);
		Race.Command ("Menu");
		// Menu goes to the garage but keeps the level index that Next reached.
		Assert.Equal ("Garage 2", Application.loadedLevelName + " " + GameManager.Instance.currentLevelIndex);

		Restart ();
		Race.Start ();
		Host.Run (0.1f);
		Race.Command ("Garage");
		Assert.Equal ("Garage 2", Application.loadedLevelName + " " + GameManager.Instance.currentLevelIndex);
		Assert.False (GameTools.paused);
	}

	[Fact]
	public void EscapeOpensThePreCloseWindowOnce ()
	{
		Race.Command ("Escape");
		Race.Command ("Escape");
		// The second Escape must not open the window again, so the log line appears once.
		Assert.Single (Regex.Matches (Output.ToString (), "Back Screen, Opened"));
		Assert.True (GameManager.Instance.Preclose);
		Assert.Equal (0, Time.timeScale);
		// While the pre-close window is up, both time and all audio are stopped.
		Assert.Equal (0, AudioListener.volume);
	}
}
