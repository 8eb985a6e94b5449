// Stand-ins for the ad service (AdMob_Manager) and the analytics service (GoogleAnalytics): neither is rebuilt.
// Each call prints what it was asked to do; nothing reaches an ad or analytics host.
using UnityEngine;

public class AdMob_Manager : MonoBehaviour
{
	public void ShowBanner (bool top) { Debug.Log ("AdMob: show banner, top " + top); }
	public void HideBanner () { Debug.Log ("AdMob: hide banner"); }
	public void DestroyBanner () { Debug.Log ("AdMob: destroy banner"); }
	public void LoadLargeBanner () { Debug.Log ("AdMob: load large banner"); }
	public void ShowInterstitial () { Debug.Log ("AdMob: show interstitial"); }
}

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Instance = new GoogleAnalytics ();

	public void LogScreen (string title) { Debug.Log ("Analytics screen: " + title); }
	public void LogEvent (string category, string action) { Debug.Log ("Analytics event: " + category + ", " + action); }
}
