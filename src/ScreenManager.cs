using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows one screen at a time, hands values from one screen to the next in extras, and sends the
/// back key to the shown screen.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public enum ScreenType
	{
		MainMenu,
		Difficulty,
		Game,
		Lobby,
		CompGame,
		CompResult,
		DeadGame,
		Shop,
		Settings,
		Achievements
	}

	/// <summary>
	/// Values carried from one screen to the next.
	/// </summary>
	public class Extras
	{
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public void AddInt(string key, int value)
		{
			ints[key] = value;
		}

		public int GetInt(string key)
		{
			int value;
			ints.TryGetValue(key, out value);
			return value;
		}
	}

	/// <summary>
	/// One screen per ScreenType, in its order.
	/// </summary>
	[SerializeField]
	private BaseScreen[] screens;

	public WeaponList weaponData;
	public Extras extras = new Extras();
	public ScreenType prevScreen;

	private BaseScreen current;
	private ScreenType currentType;
	private bool isHiding;

	private void Start()
	{
		foreach (BaseScreen screen in screens)
		{
			screen.gameObject.SetActive(false);
		}
		changeScreen(ScreenType.MainMenu);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && current != null)
		{
			current.OnBackPressed();
		}
	}

	/// <summary>
	/// Hides the shown screen, then shows the new one, also when it is the same type. A change asked
	/// for while a screen is hiding is dropped.
	/// </summary>
	public void changeScreen(ScreenType type)
	{
		if (!isHiding)
		{
			StartCoroutine(ChangeScreen(type));
		}
	}

	private IEnumerator ChangeScreen(ScreenType type)
	{
		if (current != null)
		{
			isHiding = true;
			yield return current.StartCoroutine(current.Hide());
			current.gameObject.SetActive(false);
			prevScreen = currentType;
			isHiding = false;
		}
		currentType = type;
		current = screens[(int)type];
		current.gameObject.SetActive(true);
		current.StartCoroutine(current.Show());
	}

	/// <summary>
	/// The top bar's back button does what the back key does.
	/// </summary>
	public void OnBackButtonClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		current.OnBackPressed();
	}

	/// <summary>
	/// Opens the shop, unless it is the screen shown, so that its back still leads out.
	/// </summary>
	public void OnShopButtonClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		if (currentType != ScreenType.Shop)
		{
			changeScreen(ScreenType.Shop);
		}
	}
}
