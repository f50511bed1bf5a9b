/*
 * Shows the competitive lobby. On show it initialises the rank display and starts the area
 * scroller at the player's current rank. On Play it passes the selected area's settings to the
 * competitive game screen, and locked areas shake instead of starting.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ScreenLobby : BaseScreen 
{
	[SerializeField]
	private HorizontalSnapScroll scrollController;
	[SerializeField]
	private RankController rank;
	[SerializeField]
	private AnimationController anim;
	[SerializeField]
	private RectTransform rectPlay;

	public static CompetitiveArea selectedArea;
	
	public override void OnBackPressed()
	{
		manager.changeScreen (ScreenManager.ScreenType.MainMenu);
	}
	
	protected override void AfterAnimationHide()
	{
	}
	
	protected override IEnumerator AnimationHide()
	{
		yield return new WaitForSeconds(anim.Hide());
	}
	
	protected override IEnumerator AnimationShow()
	{
		yield return new WaitForSeconds(anim.Show());
		// The interstitial is requested only after the show animation's duration has elapsed.
		AdController.Instance.ShowInterstital ();
	}
	
	protected override void BeforeAnimationShow()
	{
		Resources.UnloadUnusedAssets ();

		// Analytics
		GAnalytics.Instance.TrackScreen("Competitive Menu");

		topBar.Show (false, 0, true, true);
		anim.BeforeShow();
		rank.Init ();
		// Called after rank.Init so the scroller starts from the rank it reports.
		scrollController.Init (rank.CurrentRank ());
	}

	public void OnPlayPressed()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		CompetitiveArea area = scrollController.GetSelectedArea ();
		if (area.IsUnlocked) {
			// Kept in a static field and also copied into the manager's extras, which the CompGame
			// screen opened below can read.
			selectedArea = area;
			manager.extras.AddInt (Keys.KEY_COMP_TIME, area.timePerQuestion);
			manager.extras.AddInt (Keys.KEY_COMP_MAXXP, area.maxXP);
			manager.extras.AddInt (Keys.KEY_COMP_SCORE, area.targetScore);
			manager.extras.AddInt (Keys.KEY_COMP_ROUNDS, area.rounds);
			manager.extras.AddInt (Keys.KEY_COMP_MAXDIFF, area.maxDifficulty);
			manager.extras.AddInt (Keys.KEY_COMP_MINDIFF, area.minDifficulty);
			// Analytics
			GAnalytics.Instance.TrackCompetitive("Start", area.targetScore.ToString(), 0);
			manager.changeScreen (ScreenManager.ScreenType.CompGame);
		} else {
			// For a locked area, the play button and the area's lock shake and no screen change
			// happens.
			rectPlay.DOShakeAnchorPos(0.2f,20f,30,45f,false);
			area.ShakeLock();
		}
	}

	public void OnAchievementsClick()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		manager.changeScreen (ScreenManager.ScreenType.Achievements);
	}
}
