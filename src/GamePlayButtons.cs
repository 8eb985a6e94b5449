/*
 * Routes every in-race UI button through Click, which switches on the button's message string.
 * Pause and Resume freeze and restart the game clock with Time.timeScale and swap the pause window
 * with the race UI. Menu, Garage, Play Again, Restart and Next reset the banners and hand a scene
 * name to LoadingScript. The driving buttons write inputs straight onto PlayerCar.Instance, and
 * the settings buttons toggle GameData values, which persist themselves. Awake publishes the
 * instance through a static field, and Start syncs the control overlay and button sprites with the
 * saved settings.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayButtons : MonoBehaviour
{
	public GameObject gameUi;
	public GameObject pauseWindow;
	public GameObject gameoveeWindow;
	public GameObject wonWindow;
	public GameObject carUnlocked;

	public GameObject selectControl;
	public GameObject steerControl;

	public GameObject tiltTutorial;
	public GameObject touchTutorial;
	public GameObject firstLevelIntroText;

	public ImgButton musicButton;
	public ImgButton soundButton;
	public ImgButton controlButton;

	public Image distanceFill;
	public Image thiefLifeFill;

	private int _camFlag;
	public static GamePlayButtons Instance;
	/// <summary>
	/// Set when Pause stopped a playing gun sound, so Resume restarts the sound only in that case.
	/// </summary>
	private bool _audioPaused;

	void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		// The on-screen steering is shown only for touch control (1).
		steerControl.SetActive (GameData.Control == 1);

		soundButton.ChangeSprite (GameData.Sounds == 1);
		musicButton.ChangeSprite (GameData.Music == 1);
		// The control sprite state is true for tilt (0).
		controlButton.ChangeSprite (GameData.Control == 0);
	}

	public void Click (string message)
	{
		switch (message)
		{
		case "Pause":
			// Pause, Reset and Camera do nothing before the race starts.
			if (!RaceManager.Instance.gameStarted)
			{
				return;
			}

			if (PlayerCar.Instance.gunAnimator.GetComponent<AudioSource> ().isPlaying)
			{
				PlayerCar.Instance.gunAnimator.GetComponent<AudioSource> ().Stop ();
				_audioPaused = true;
			}

			GameTools.paused = true;

			Time.timeScale = 0;
			pauseWindow.SetActive (true);
			gameUi.SetActive (false);

			soundButton.ChangeSprite (GameData.Sounds == 1);
			controlButton.ChangeSprite (GameData.Control == 0);

			break;

		case "Resume":
			if (_audioPaused)
			{
				PlayerCar.Instance.gunAnimator.GetComponent<AudioSource> ().Play ();
				_audioPaused = false;
			}

			GameTools.paused = false;
			// LevelForAnalytics is a struct, so the copy is changed and written back.
			// currentLevelIndex must be a key from 1 to 20, or the lookup throws. Each resume
			// counts as a restart in the stats.
			var level = GameTools.LevelsForAnalytics [GameManager.Instance.currentLevelIndex];
			level.SetRestartCount ();
			GameTools.LevelsForAnalytics [GameManager.Instance.currentLevelIndex] = level;

			pauseWindow.SetActive (false);
			gameUi.SetActive (true);

			// On the first resume with a given control, the tutorial opens and time stays frozen;
			// time resumes here only once that tutorial has been seen. The flag is written to
			// PlayerPrefs directly, so GameData's in-memory flag stays false until the tutorial
			// button sets it.
			if (GameData.Control == 0)
			{
				if (!GameData.TiltTutorialShown)
				{
					PlayerPrefs.SetInt (GameData.TILT_TUTORIAL_SHOWN, 1);
					tiltTutorial.SetActive (true);
				}
				else
				{
					Time.timeScale = 1;
				}
			}
			else if (!GameData.TouchTutorialShown)
			{
				PlayerPrefs.SetInt (GameData.TOUCH_TUTORIAL_SHOWN, 1);
				touchTutorial.SetActive (true);
			}
			else
			{
				Time.timeScale = 1.0f;
			}

			break;

		case "Menu":
			RaceManager.Instance.showingAd = false;
			Singleton<AdMob_Manager>.Instance.DestroyBanner();
			Singleton<AdMob_Manager>.Instance.LoadLargeBanner();

			GameTools.paused = false;
			Time.timeScale = 1;
			MainAudio.Instance.Stop ();
			LoadingScript.Instance.DontHideAutomat = false;
			LoadingScript.LevelName = "Garage";
			LoadingScript.Instance.gameObject.SetActive (true);

			gameObject.SetActive (false);
			break;

		case "Rate":
			Application.OpenURL (GameManager.Instance.GameUrl + GameManager.Instance.BundleId);
			break;

		case "Play Again":
			Singleton<AdMob_Manager>.Instance.DestroyBanner();
			Singleton<AdMob_Manager>.Instance.LoadLargeBanner();

			GameTools.paused = false;
			RaceManager.Instance.showingAd = false;
			Time.timeScale = 1;
			GameManager.Instance.Race = false;
			LoadingScript.Instance.DontHideAutomat = true;
			// Reloads the current scene; unlike Restart, this case sets DontHideAutomat to true.
			LoadingScript.LevelName = Application.loadedLevelName;
			LoadingScript.Instance.gameObject.SetActive (true);
			gameObject.SetActive (false);
			break;

		case "Garage":
			Singleton<AdMob_Manager>.Instance.DestroyBanner();
			Singleton<AdMob_Manager>.Instance.LoadLargeBanner();

			RaceManager.Instance.showingAd = false;
			// Moves on one level before returning to the garage.
			GameManager.Instance.currentLevelIndex++;
			GameTools.paused = false;
			GameTools.garage = true;
			Time.timeScale = 1;
			Singleton<MainAudio>.Instance.Stop ();
			LoadingScript.Instance.DontHideAutomat = false;
			LoadingScript.LevelName = "Garage"; 
			LoadingScript.Instance.gameObject.SetActive (true);

			gameObject.SetActive (false);
			break;

		case "Music":
			GameData.Music = (GameData.Music == 1 ? 0 : 1);
			Singleton<MainAudio>.Instance.Volume (GameData.Music);
			break;

		case "Sound":
			GameData.Sounds = (GameData.Sounds == 1 ? 0 : 1);
			break;

		case "Control":
			// Clears the steering axis so the car does not keep turning after the control mode
			// changes.
			PlayerCar.Instance.carControl.horizontal = 0f;
			GameData.Control = (GameData.Control == 0 ? 1 : 0);
			steerControl.SetActive (GameData.Control == 1);
			break;

		case "Reset":
			if (!RaceManager.Instance.gameStarted)
			{
				return;
			}

			PlayerCar.Instance.Reset ();
			GameTools.Log ("Reset");
			break;

		case "Restart":
			Singleton<AdMob_Manager>.Instance.DestroyBanner();
			Singleton<AdMob_Manager>.Instance.LoadLargeBanner();

			GameTools.paused = false;
			RaceManager.Instance.showingAd = false;
			Time.timeScale = 1;
			GameManager.Instance.Race = false;
			LoadingScript.LevelName = Application.loadedLevelName;
			LoadingScript.Instance.gameObject.SetActive (true);
			gameObject.SetActive (false);
			break;

		// Gas and Brake clear the vertical axis and drive the car through torqueInput, and the End
		// messages set it back to Stop.
		case "Brake":
			GameTools.Log ("Brake");
			PlayerCar.Instance.carControl.vertical = 0f;
			PlayerCar.Instance.torqueInput = TorqueInput.Brake;
			break;

		case "EndBrake":
			GameTools.Log ("EndBrake");
			PlayerCar.Instance.torqueInput = TorqueInput.Stop;
			break;

		case "Gas":
			GameTools.Log ("Gas");
			PlayerCar.Instance.carControl.vertical = 0f;
			PlayerCar.Instance.torqueInput = TorqueInput.Gas;
			break;

		case "EndGas":
			GameTools.Log ("End Gas");
			PlayerCar.Instance.torqueInput = TorqueInput.Stop;
			break;

		case "Left":
			// Left and Right set a steering rate of 1.5 in opposite directions, and NoSteer zeroes
			// that rate together with the current axis value.
			PlayerCar.Instance.steerDelta = -1.5f;
			break;

		case "NoSteer":
			PlayerCar.Instance.steerDelta = 0f;
			PlayerCar.Instance.carControl.horizontal = 0f;
			break;

		case "Right":
			PlayerCar.Instance.steerDelta = 1.5f;
			break;

		case "Next":
			Singleton<AdMob_Manager>.Instance.DestroyBanner();
			Singleton<AdMob_Manager>.Instance.LoadLargeBanner();
			Singleton<AdMob_Manager>.Instance.ShowInterstitial();

			int nextLevelIndex = GameManager.Instance.currentLevelIndex;
			// The banner reset and interstitial happen first. At an index of 20 or more no level
			// loads, so 20 is the last. At 19, the index becomes 20 and the City scene loads.
			if (nextLevelIndex > 19)
				return;
			GameManager.Instance.currentLevelIndex++;

			LoadingScript.LevelName = "City";
			LoadingScript.Instance.DontHideAutomat = false;
			LoadingScript.Instance.gameObject.SetActive (true);
			break;

		case "TouchTutorial":
			GameData.TouchTutorialShown = true;
			break;

		case "TiltTutorial":
			GameData.TiltTutorialShown = true;
			break;

		case "Camera":
			if (!RaceManager.Instance.gameStarted)
			{
				return;
			}

			// Toggles between the follow view and the in-car view. Going in parents the camera to
			// the car at its insideCamera pose; going back unparents it and re-enables
			// SmoothFollow.
			if (SmoothFollow.Instance.enabled)
			{
				SmoothFollow.Instance.enabled = false;

				SmoothFollow.Instance.transform.SetParent (PlayerCar.Instance.transform);
				SmoothFollow.Instance.transform.localPosition = PlayerCar.Instance.insideCamera.localPosition;
				SmoothFollow.Instance.transform.localRotation = PlayerCar.Instance.insideCamera.localRotation;
			}
			else
			{
				SmoothFollow.Instance.transform.parent = null;
				SmoothFollow.Instance.enabled = true;

			}
			break;
		}
	}

	private IEnumerator ImageFill(float value)
	{
		var deltaTime = Time.deltaTime;
		// Runs for about one second of accumulated frame time. Each frame eases the fill toward
		// value by the accumulated time, so the step grows as it goes.
		while (deltaTime <= 1)
		{
			thiefLifeFill.fillAmount = Mathf.Lerp (thiefLifeFill.fillAmount, value, deltaTime);
			deltaTime += Time.deltaTime;
			yield return null;
		}
	}

	public void FillLife(float value)
	{
        // Sets the life bar at once, with no easing.
        thiefLifeFill.fillAmount = value;
	}
}
