using UnityEngine;
using System.Collections;

/// <summary>
/// One screen of the game. ScreenManager shows it with BeforeAnimationShow and AnimationShow, and
/// hides it with AnimationHide and AfterAnimationHide.
/// </summary>
public abstract class BaseScreen : MonoBehaviour
{
	[SerializeField]
	protected ScreenManager manager;
	[SerializeField]
	protected TopBarController topBar;
	[SerializeField]
	protected Dialog dialog;

	protected abstract void BeforeAnimationShow();

	protected abstract IEnumerator AnimationShow();

	protected abstract IEnumerator AnimationHide();

	protected abstract void AfterAnimationHide();

	public abstract void OnBackPressed();

	/// <summary>
	/// Called every frame while the screen is shown.
	/// </summary>
	protected virtual void UpdateScreen()
	{
	}

	private void Update()
	{
		UpdateScreen();
	}

	public IEnumerator Show()
	{
		BeforeAnimationShow();
		yield return AnimationShow();
	}

	public IEnumerator Hide()
	{
		yield return AnimationHide();
		AfterAnimationHide();
	}
}
