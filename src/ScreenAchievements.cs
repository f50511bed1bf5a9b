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

	protected override void BeforeAnimationShow()
	{
		GAnalytics.Instance.TrackScreen("Achievements");
		topBar.Show(false, 0, true, true);
		anim.BeforeShow();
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
		manager.changeScreen(manager.prevScreen);
	}
}
