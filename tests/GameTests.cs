/*
 * Checks two things: that settings and counters survive a simulated restart through the saved
 * preferences, and that the game manager fetches, filters and groups cross-promotion ads from JSON
 * feeds. For the ad tests, Serve runs a small HTTP server on the loopback address and makes it
 * HttpClient's default proxy, so feed and image requests are answered from an in-memory
 * dictionary. StartManager then builds a GameManager and runs half a second of game time before
 * the assertions read its results.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : GameTest
{
	[Fact]
	public void SettingsAreReadBackAfterARestart ()
	{
		GameData.Music = 0;
		GameData.Sounds = 0;
		GameData.Control = 1;
		GameData.UnlockedLevel = 7;
		GameData.TouchTutorialShown = true;
		// Restart clears GameData's static fields but not PlayerPrefs, so the values asserted
		// below can only come back through LoadData.
		Restart ();
		GameData.LoadData ();

		Assert.Equal (new[] { 0, 0, 1, 7 }, new[] { GameData.Music, GameData.Sounds, GameData.Control, GameData.UnlockedLevel });
		Assert.Equal (0, MainAudio.Instance.GetComponent<AudioSource> ().volume);
		// Both tutorial flags share one save key.
		Assert.True (GameData.TiltTutorialShown);
	}

	[Fact]
	public void RestartAndLossCountsGoOnFromTheirSavedTotals ()
	{
		// Restart has cleared the static state before the second pass, yet that pass must report 2
		// for both counts, so each total is read back from the saved preferences and then
		// increased.
		for (var run = 1; run <= 2; run++)
		{
			Restart ();
			Race.Start ();
			Host.Run (1);
			GamePlayButtons.Instance.Click ("Pause");
			GamePlayButtons.Instance.Click ("Resume");
			RaceManager.Instance.EndRace (false);
			Assert.Contains ("Level 1, Restarted " + run + " Times", Output.ToString ());
			Assert.Contains ("Level 1, Lost " + run + " Times", Output.ToString ());
			Assert.True (GamePlayButtons.Instance.gameoveeWindow.activeSelf);
		}
	}

	private TcpListener Serve (Dictionary<string, string> files)
	{
		// Port 0 lets the system choose a free port; the chosen port is read back below to build
		// the proxy address.
		var listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		Task.Run (() =>
		{
			while (true)
			{
				using (var client = listener.AcceptTcpClient ())
				{
					var stream = client.GetStream ();
					var reader = new StreamReader (stream);
					// A request sent through a proxy carries the absolute URL in its request line,
					// so the second word is the full address used as the dictionary key.
					var url = reader.ReadLine ().Split (' ') [1];
					while (reader.ReadLine () != "")
					{
					}
					var body = Encoding.UTF8.GetBytes (files.TryGetValue (url, out var text) ? text : "");
					// TryGetValue leaves text null on a miss, so an unknown URL gets an empty 404
					// reply.
					var status = text == null ? "404 Not Found" : "200 OK";
					stream.Write (Encoding.ASCII.GetBytes ("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
					stream.Write (body);
				}
			}
		});
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		return listener;
	}

	private static GameManager StartManager ()
	{
		GameManager manager = null;
		Host.Build (() =>
		{
			manager = new GameObject ("GameManager").AddComponent<GameManager> ();
			manager.BundleId = "com.studio.own";
			manager.unlockableCars = new[] { new UnlockableCar { locked = true } };
		});
		Host.Run (0.5f);
		return manager;
	}

	private static string Slot (string url, object id)
	{
		// slotid is spliced in raw, so callers pass either a quoted string or a bare number; the
		// feeds below mix both forms.
		return "{\"adurl\":\"" + url + "\",\"imgurl\":\"http://img.example/" + url + ".png\",\"slotid\":" + id + "}";
	}

	[Fact]
	public void CrossPromotionAdsAreFetchedOrderedAndGrouped ()
	{
		const string Feed = "http://ads.studio.example/ad/";
		var files = new Dictionary<string, string>
		{
			{ Feed + "31.json", "{\"slots\":[" + Slot ("b1", "\"1\"") + "," + Slot ("com.studio.own", "\"2\"") + "," + Slot ("b2", "\"3\"") + "]}" },
			{ Feed + "37.json", "{\"slots\":[" + Slot ("m21", 21) + "," + Slot ("m12", "\"12\"") + "," + Slot ("com.studio.own", 11) + "," + Slot ("m11", "\"11\"") + "," + Slot ("m41", 41) + "]}" }
		};
		foreach (var url in new[] { "b1", "b2", "m21", "m12", "m11", "m41" })
			files ["http://img.example/" + url + ".png"] = "png";
		// Disposing the listener's socket at the end of the block stops it accepting further
		// connections.
		using (var server = Serve (files).Server)
		{
			var manager = StartManager ();

			Assert.True (manager.BackscreenAdsReady && manager.MainAdsReady);
			// The slot whose adurl equals the manager's BundleId is absent from both lists, as are
			// the main feed's copy and its id 11.
			Assert.Equal (new[] { "b1", "b2" }, manager.BackscreenAds.Select (a => a.AdUrl));
			// Group 1 first, in feed order; group 4 follows no group 3, so it is left out.
			Assert.Equal (new[] { "m12 m11", "m21" }, manager.MainAds.Select (g => string.Join (" ", g.Select (a => a.AdUrl))));
			var adUrl = "";
			Assert.Equal ("http://img.example/m21.png", manager.GetAdTexture (false, 1, ref adUrl).name);
			Assert.Equal ("m21", adUrl);
			Assert.Equal ("http://img.example/b2.png", manager.GetAdTexture (true, 2, ref adUrl).name);
			Assert.Equal ("b2", adUrl);
		}
	}

	[Fact]
	public void AFeedThatFailsLeavesTheAdsNotReady ()
	{
		using (var server = Serve (new Dictionary<string, string> ()).Server)
		{
			var manager = StartManager ();
			// Every request gets a 404 here, so neither ad set may become ready.
			Assert.False (manager.BackscreenAdsReady || manager.MainAdsReady);
		}
	}
}
