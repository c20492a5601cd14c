// Stands in for the AdMob ads plugin (AdmobAdLib.AdmobAd, interstitials only). No ad network here: a load
// always fills, a show uses the loaded interstitial and is printed through the host; both are counted.
using UnityEngine.Hosting;

namespace AdmobAdLib
{
	public class AdmobAd
	{
		static AdmobAd instance;

		public int Loads { get; private set; }
		public int Shows { get; private set; }
		bool loaded;

		static AdmobAd()
		{
			Host.Resetting += delegate { instance = null; };
		}

		public static AdmobAd Instance()
		{
			if (instance == null) instance = new AdmobAd();
			return instance;
		}

		public void LoadInterstitialAd()
		{
			LoadInterstitialAd(false);
		}

		// The callers don't tell what the flag means; it changes nothing here.
		public void LoadInterstitialAd(bool flag)
		{
			Loads++;
			loaded = true;
		}

		public void ShowInterstitialAd()
		{
			if (!loaded) return;
			loaded = false;
			Shows++;
			Host.Print("interstitial shown");
		}
	}
}
