/*
 * Shows two Unity Ads placements: an interstitial only when it is ready, and a rewarded video
 * whose result callback reports a finished watch to the shop. Other scripts reach it through
 * Instance, which Awake sets.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the interstitial and the rewarded video; a video watched to the end pays through the shop.
/// </summary>
public class AdController : MonoBehaviour
{
	public static AdController Instance { get; private set; }

	private const string PLACEMENT_INTERSTITIAL = "video";
	private const string PLACEMENT_REWARDED = "rewardedVideo";

	[SerializeField]
	private ScreenShop shop;

	private void Awake()
	{
		Instance = this;
	}

	public void ShowInterstital()
	{
		if (Advertisement.IsReady(PLACEMENT_INTERSTITIAL))
		{
			Advertisement.Show(PLACEMENT_INTERSTITIAL);
		}
	}

	public bool canShowRewardedMoney()
	{
		return Advertisement.IsReady(PLACEMENT_REWARDED);
	}

	public void ShowRewardedAdMoney()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleRewardedResult;
		Advertisement.Show(PLACEMENT_REWARDED, options);
	}

	private void HandleRewardedResult(ShowResult result)
	{
		// Only a video watched to the end reaches the shop; any other result does nothing.
		if (result == ShowResult.Finished)
		{
			shop.HandleOnVideoCompleted();
		}
	}
}
