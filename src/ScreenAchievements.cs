using UnityEngine;
using System.Collections;

/// <summary>
/// Achievements: one row per AchName with its progress or completed state.
/// </summary>
public class ScreenAchievements : BaseScreen
{
	[SerializeField]
	private AchievementItem[] items;
	[SerializeField]
	private AnimationController anim;

	private ScreenManager.ScreenType backScreen;

	protected override void BeforeAnimationShow()
	{
		GAnalytics.Instance.TrackScreen("Achievements");
		topBar.Show(false, 0, true, true);
		anim.BeforeShow();
		// Back returns to the screen that opened this one, not to the shop opened from here.
		if (manager.prevScreen != ScreenManager.ScreenType.Shop)
		{
			backScreen = manager.prevScreen;
		}
		foreach (AchievementItem item in items)
		{
			item.Init(manager.weaponData.groups);
		}
	}

	protected override IEnumerator AnimationShow()
	{
		yield return new WaitForSeconds(anim.Show());
	}

	protected override IEnumerator AnimationHide()
	{
		yield return new WaitForSeconds(anim.Hide());
	}

	protected override void AfterAnimationHide()
	{
	}

	public override void OnBackPressed()
	{
		manager.changeScreen(backScreen);
	}
}
