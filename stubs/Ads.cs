// Stand-ins for the ad services: Unity Ads (Advertisement) and the script of the scene object
// "Admob". No ad is fetched or drawn: an ad shown is counted and printed.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static bool isInitialized;
		public static int shown;

		public static void Initialize(string gameId, bool testMode) {
			isInitialized = true;
		}

		// An ad is ready once the service is initialized.
		public static bool IsReady() => isInitialized;

		public static void Show() {
			shown++;
			Console.WriteLine("Unity ad shown");
		}
	}
}

// The scripts reach it by SendMessage: RequestInterstitial loads one interstitial, and
// ShowInterstitial shows the loaded one, if any.
public class Admob : MonoBehaviour {
	public static int shown;
	public bool loaded;

	void RequestInterstitial() {
		loaded = true;
	}

	void ShowInterstitial() {
		if (!loaded)
			return;
		loaded = false;
		shown++;
		Console.WriteLine("Admob interstitial shown");
	}
}
