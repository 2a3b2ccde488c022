// Plain stand-in for the ad service, which is not rebuilt: it shows nothing, reaches no network, and counts what it was asked for.
using UnityEngine;

public class AdManagerScript : MonoBehaviour
{
	public static AdManagerScript instance;
	public int bannersAsked, interstitialsAsked;

	void Awake()
	{
		instance = this;
	}

	public void ShowAdmobThinBannerAd(int position) => bannersAsked++;

	public void ShowAdmobInterstitialAd() => interstitialsAsked++;
}
