/*
 * Acts as the singleton that boots the game. On Start it loads saved data and analytics counters,
 * sets the current level to the highest unlocked one, starts two coroutines that download banner
 * lists and their images, and reads which cars are unlocked. Backscreen ads fill BackscreenAds in
 * feed order. Main ads are sorted by a digit in their slot id and grouped into MainAds, so group 0
 * holds slot 1 and group 1 holds slot 2. Each ready flag turns true only after its fetch finishes,
 * and GetAdTexture reads the lists those fetches built.
 */
using System;
using System.Collections;
using SimpleJSON;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
	private const string IasStaticAds = "http://ads.studio.example/ad/31.json";
	/// <summary>
	/// Used as the fallback index in GetAdTexture, so BackscreenAds needs at least four entries
	/// when that path runs.
	/// </summary>
	private const int BackscreenAdLimit = 3;

	public string JsonUrl = "http://ads.studio.example/ad/37.json";

	public string[] IntroMessages;

	public string GameUrl = "https://play.google.com/store/apps/details?id=";
	public string BundleId;
	public GameObject PreCloseWindow;

    public UnlockableCar[] unlockableCars;

	[HideInInspector]
	public int UnlockedLevel;
	[HideInInspector]
	public int LevelIndex;
	[HideInInspector]
	public bool BackscreenAdsReady;
	[HideInInspector]
	public bool MainAdsReady;
	[HideInInspector]
	public bool Preclose;
	[HideInInspector]
	public bool Race;

	[HideInInspector]
	public int currentLevelIndex;

	public CamDetails forAI;
	public CamDetails[] forPlayer;


	public List<IasBackscreenBannerDetails> BackscreenAds;
	public List<List<IasMainBannerDetails>> MainAds;

	void Start ()
	{
		// Restores the normal clock speed, since Update and the UI buttons set it to 0.
		Time.timeScale = 1;
		GameData.LoadData ();
		GameTools.LoadAnalyticsLevels ();
		// Needs LoadData first; before that, the static field still holds 0.
		currentLevelIndex = GameData.UnlockedLevel;
		GameData.LogData ();

		BackscreenAds = new List<IasBackscreenBannerDetails> ();
		MainAds = new List<List<IasMainBannerDetails>> ();

		StartCoroutine (FetchBackscreenAds ());
		StartCoroutine (FetchMainAds ());
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        LoadCars();
    }

	void Update ()
	{
		// Preclose stops the window from being created again while it is open; this class never
		// clears the flag.
		if (!Preclose && Input.GetKeyDown (KeyCode.Escape))
		{
			AudioListener.volume = 0;
			Instantiate(PreCloseWindow);
			Time.timeScale = 0;
			Preclose = true;
			Singleton<AdMob_Manager>.Instance.HideBanner ();
			GoogleAnalytics.Instance.LogEvent ("Back Screen", "Opened");
		}
	}

	private IEnumerator FetchBackscreenAds()
	{
		var jsonWWW = new WWW (IasStaticAds);

		yield return jsonWWW;

		// On an error or an empty body the coroutine ends, and BackscreenAdsReady stays false.
		if (!string.IsNullOrEmpty (jsonWWW.error) || string.IsNullOrEmpty (jsonWWW.text))
		{
			jsonWWW.Dispose ();
			yield break;
		}

		var rootNode = JSON.Parse (jsonWWW.text);
		foreach (JSONNode node in rootNode["slots"].AsArray)
		{
			var sloturl = (string)node["adurl"];
			var slotimg = (string)node["imgurl"];
			var slotid = (string)node["slotid"];
			// Entries whose ad URL contains this game's BundleId are skipped.
			if (sloturl.Contains (BundleId))
			{
				continue;
			}

			var imgWww = new WWW (slotimg);
			// Images download one at a time, and each is added as soon as it arrives, so the list
			// grows before the ready flag is set.
			yield return imgWww;
			BackscreenAds.Add (new IasBackscreenBannerDetails (sloturl, imgWww.texture, slotid));

			imgWww.Dispose ();
			yield return null;
		}
		jsonWWW.Dispose ();
		BackscreenAdsReady = true;
	}

	private IEnumerator FetchMainAds()
	{
		var jsonWWW = new WWW (JsonUrl);
		yield return jsonWWW;
		// On a network error or empty body the coroutine stops and MainAdsReady stays false.
		if (!string.IsNullOrEmpty (jsonWWW.error) || string.IsNullOrEmpty (jsonWWW.text))
		{
			jsonWWW.Dispose ();
			yield break;
		}
		var rootNode = JSON.Parse (jsonWWW.text);
		// Entries are reordered by slot digit before download, so ads of the same slot stay
		// together in feed order.
		var sorted = SortJsonAscending (rootNode);
			
		jsonWWW.Dispose ();

		List<IasMainBannerDetails> mainAdsContainer = new List<IasMainBannerDetails> ();

		foreach (JSONNode node in sorted)
		{
			var sloturl = (string)node["adurl"];
			var slotimg = (string)node["imgurl"];
			var slotid = (string)node["slotid"];

			if (sloturl.Contains (BundleId))
				continue;
			
			var imgWww = new WWW (slotimg);
			yield return imgWww;	

			// The first character of slotid must be a digit, or Int32.Parse throws. It becomes the
			// group number; for example, slotid "21" gives 2.
			mainAdsContainer.Add (new IasMainBannerDetails (
				sloturl,
				imgWww.texture,
				Int32.Parse (slotid[0].ToString ())));


			imgWww.Dispose ();
		}
		SplitList (mainAdsContainer, ref MainAds);
		MainAdsReady = true;
	}

	private JSONArray SortJsonAscending(JSONNode rootNode)
	{
		// The key is the single character at index 1 of the node's serialized text, parsed as an
		// int, and a non-digit there throws FormatException. OrderBy is stable, so ads with the
		// same key keep their feed order.
		var orderedList = rootNode["slots"].AsArray.Cast<JSONNode>()
		                                 .Select(item => new KeyValuePair<int, string>
		                                         (int.Parse(item["slotid"].ToString()[1].ToString()), item.ToString()))
		                                 .OrderBy(sortedItem => sortedItem.Key);

		var jsonArray = new JSONArray();
		foreach (var item in orderedList)
		{
			// Each entry is re-parsed from its serialized text into the new array.
			jsonArray.Add(JSON.Parse(item.Value));
		}
		return jsonArray;
	}

	public void SplitList(List<IasMainBannerDetails> mainList, ref List<List<IasMainBannerDetails>> splittedList)
	{
		// Groups by SlotId, counting up from 1, and stops at the first number with no ads. Slot
		// ids 1, 1, 2, 4 give the groups [1, 1] and [2], and the slot-4 ad is dropped. Groups are
		// appended to whatever the list already holds.
		var currentIndex = 1;

		while (true)
		{
			var tempList = mainList.Where (details => details.SlotId == currentIndex).ToList ();
			if (tempList.Count > 0)
			{
				splittedList.Add (tempList);
				++currentIndex;
			}
			else
			{
				break;
			}
		}
	}

	public Texture GetAdTexture(bool isBackScreen, int id, ref string url)
	{
		if (isBackScreen)
		{
			// Backscreen ids are 1-based, so id 1 reads index 0.
			url = BackscreenAds [id - 1].AdUrl;

			if (url.Contains (BundleId))
			{
				// Falls back to the entry at index BackscreenAdLimit and returns its URL through
				// the ref parameter.
				url = BackscreenAds [BackscreenAdLimit].AdUrl;
				return BackscreenAds [BackscreenAdLimit].AdTexture;
			}
			return BackscreenAds [id - 1].AdTexture;
		}
		// Main ad ids are 0-based group indexes. A random ad from that group is returned, and its
		// URL goes back through the ref parameter; the upper bound of Range is exclusive.
		var randomCount = UnityEngine.Random.Range (0, MainAds [id].Count);
		url = MainAds [id] [randomCount].AdUrl;
		return MainAds [id] [randomCount].AdTexture;
	}

	public void LoadCars()
	{
		// The first car is always unlocked. The others unlock only when their saveName holds 1,
		// and nothing here locks a car again.
		unlockableCars[0].locked = false;
		for (int i = 1; i < unlockableCars.Length; i++)
		{
			if(PlayerPrefs.GetInt(unlockableCars[i].saveName,0)== 1)
            {
				unlockableCars[i].locked = false;
            }
		}
		
	}
}
