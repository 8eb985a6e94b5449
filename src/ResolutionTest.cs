/*
 * Shows 250 and 300 scaled by Screen.dpi/160, and on a click or Escape it drives AdMob_Manager
 * banner calls.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResolutionTest : MonoBehaviour {

	public Text width;
	public Text height;
	
	// Use this for initialization
	void Start () {
		int x = Mathf.FloorToInt(250*(Screen.dpi/160));
		int y = Mathf.FloorToInt(300*(Screen.dpi/160));

		width.text = y.ToString();
		height.text = x.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0))
		{
		Singleton<AdMob_Manager>.Instance.ShowBanner(false);
		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape replaces the current banner by destroying it first and then loading the large
			// one.
			Singleton<AdMob_Manager>.Instance.DestroyBanner();	
			Singleton<AdMob_Manager>.Instance.LoadLargeBanner();
		}
	}
}
