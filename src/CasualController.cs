using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using PlayerData = DataController.PlayerData;

/// <summary>
/// Casual level: the player spells the shown skin's name by moving letter tiles into the answer
/// slots, helped by paid hints.
/// </summary>
public class CasualController : MonoBehaviour
{
	[SerializeField]
	private tk2dBaseSprite imgWeapon;
	[SerializeField]
	private WeaponList weaponList;
	/// <summary>
	/// Children are the letter tiles, each with its text as first child.
	/// </summary>
	[SerializeField]
	private GameObject lettersGuess;
	/// <summary>
	/// Children are the answer slots, each an Image with its text as first child.
	/// </summary>
	[SerializeField]
	private GameObject lettersName;
	/// <summary>
	/// 0 puts a right letter in its slot, 1 takes away the tiles the answer doesn't need.
	/// </summary>
	[SerializeField]
	private Hint[] hints;
	[SerializeField]
	private int tilesPerRow = 8;
	[SerializeField]
	private Vector2 tileSpacing = new Vector2(120, 130);
	[SerializeField]
	private float slotSpacing = 75;

	private ScreenGame screen;
	private Dialog dialog;
	private TopBarController topBar;

	private string answer;
	private char[] tileLetters;
	private bool[] tileIsExtra;
	private bool[] tileRemoved;
	private int[] slotTile;
	private bool[] slotFixed;
	private bool solved;

	public void Init(ScreenGame screen, Weapon level, Dialog dialog, TopBarController topBar)
	{
		this.screen = screen;
		this.dialog = dialog;
		this.topBar = topBar;
		solved = false;

		imgWeapon.SetSprite(weaponList.LoadCollection(level.type), level.spriteName);

		answer = new string(level.nameSkin.ToUpper().Where(char.IsLetter).ToArray());
		slotTile = new int[answer.Length];
		slotFixed = new bool[answer.Length];
		for (int i = 0; i < lettersName.transform.childCount; i++)
		{
			RectTransform slot = (RectTransform)lettersName.transform.GetChild(i);
			slot.gameObject.SetActive(i < answer.Length);
			slot.anchoredPosition = new Vector2((i - (answer.Length - 1) / 2f) * slotSpacing, 0);
			SlotText(i).text = string.Empty;
			if (i < answer.Length)
			{
				slotTile[i] = -1;
			}
		}
		MarkWrong(false);

		// The answer's letters plus random ones fill the tiles, shuffled.
		int count = lettersGuess.transform.childCount;
		List<KeyValuePair<char, bool>> letters = answer.Select(c => new KeyValuePair<char, bool>(c, false)).ToList();
		while (letters.Count < count)
		{
			letters.Add(new KeyValuePair<char, bool>((char)('A' + Random.Range(0, 26)), true));
		}
		Util.Shuffle(letters);
		tileLetters = letters.Select(l => l.Key).ToArray();
		tileIsExtra = letters.Select(l => l.Value).ToArray();
		tileRemoved = new bool[count];
		for (int i = 0; i < count; i++)
		{
			RectTransform tile = (RectTransform)lettersGuess.transform.GetChild(i);
			tile.gameObject.SetActive(true);
			tile.anchoredPosition = new Vector2((i % tilesPerRow - (tilesPerRow - 1) / 2f) * tileSpacing.x, -(i / tilesPerRow) * tileSpacing.y);
			TileText(i).text = tileLetters[i].ToString();
		}

		// A hint is free until the player first uses it, and its tutorial shows while it is free.
		for (int i = 0; i < hints.Length; i++)
		{
			bool isFree = PlayerPrefs.GetInt(Keys.KEY_HINT_USED + i, 0) == 0;
			hints[i].Init(isFree);
			if (isFree)
			{
				hints[i].TutorialShow(i == 0 ? 1 : -1);
			}
		}
	}

	public void OnLetterClicked(int index)
	{
		int slot = System.Array.IndexOf(slotTile, -1);
		if (solved || !IsTileFree(index) || slot < 0)
		{
			return;
		}
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		Place(index, slot);
		CheckAnswer();
	}

	/// <summary>
	/// Gives a filled slot's letter back to its tile; a letter set by a hint stays.
	/// </summary>
	public void OnSlotClicked(int index)
	{
		if (solved || index >= answer.Length || slotTile[index] < 0 || slotFixed[index])
		{
			return;
		}
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		TakeBack(index);
		CheckAnswer();
	}

	/// <summary>
	/// Pays the hint's price, or says the coins are short and changes nothing.
	/// </summary>
	public void OnHintClicked(int index)
	{
		if (solved || (index == 1 && !Enumerable.Range(0, tileLetters.Length).Any(t => tileIsExtra[t] && !tileRemoved[t])))
		{
			return;
		}
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		Hint hint = hints[index];
		int price = hint.Price;
		if (!PlayerData.RemoveMoney(price))
		{
			dialog.Show(Dialog.Type.OneButton, "NOT ENOUGH COINS", "You don't have enough coins for this hint. Visit shop to get some for free", Dialog.ResultState.negative, string.Empty, "Roger That!");
			return;
		}
		if (price > 0)
		{
			topBar.AnimateMoney(PlayerData.Money + price);
		}
		if (hint.tutorialSeen)
		{
			hint.HideTutorial();
		}
		if (hint.isFree)
		{
			PlayerPrefs.SetInt(Keys.KEY_HINT_USED + index, 1);
			hint.Init(false);
		}

		if (index == 0)
		{
			RevealLetter();
		}
		else
		{
			RemoveExtraTiles();
		}
	}

	/// <summary>
	/// Fixes the right letter in the first slot that doesn't hold it. The letter comes from one of
	/// the answer's own tiles: a free one, else one from a wrong slot, else one from a right slot.
	/// </summary>
	private void RevealLetter()
	{
		int slot = Enumerable.Range(0, answer.Length).First(i => !slotFixed[i] && SlotLetter(i) != answer[i]);
		char letter = answer[slot];
		if (slotTile[slot] >= 0)
		{
			TakeBack(slot);
		}
		int tile = Enumerable.Range(0, tileLetters.Length)
			.Where(t => !tileIsExtra[t] && tileLetters[t] == letter && !(System.Array.IndexOf(slotTile, t) >= 0 && slotFixed[System.Array.IndexOf(slotTile, t)]))
			.OrderBy(t => IsTileFree(t) ? 0 : answer[System.Array.IndexOf(slotTile, t)] != letter ? 1 : 2)
			.First();
		if (!IsTileFree(tile))
		{
			TakeBack(System.Array.IndexOf(slotTile, tile));
		}
		Place(tile, slot);
		slotFixed[slot] = true;
		CheckAnswer();
	}

	private void RemoveExtraTiles()
	{
		for (int t = 0; t < tileLetters.Length; t++)
		{
			if (tileIsExtra[t] && !tileRemoved[t])
			{
				int slot = System.Array.IndexOf(slotTile, t);
				if (slot >= 0)
				{
					TakeBack(slot);
				}
				tileRemoved[t] = true;
				lettersGuess.transform.GetChild(t).gameObject.SetActive(false);
			}
		}
		CheckAnswer();
	}

	private void Place(int tile, int slot)
	{
		slotTile[slot] = tile;
		SlotText(slot).text = tileLetters[tile].ToString();
		lettersGuess.transform.GetChild(tile).gameObject.SetActive(false);
	}

	private void TakeBack(int slot)
	{
		lettersGuess.transform.GetChild(slotTile[slot]).gameObject.SetActive(true);
		slotTile[slot] = -1;
		SlotText(slot).text = string.Empty;
	}

	/// <summary>
	/// Once every slot is filled, the right name wins and a wrong one is marked until a slot is
	/// empty again.
	/// </summary>
	private void CheckAnswer()
	{
		if (System.Array.IndexOf(slotTile, -1) >= 0)
		{
			MarkWrong(false);
			return;
		}
		if (Enumerable.Range(0, answer.Length).All(i => SlotLetter(i) == answer[i]))
		{
			solved = true;
			screen.GameOverWin();
		}
		else
		{
			MarkWrong(true);
		}
	}

	private void MarkWrong(bool wrong)
	{
		for (int i = 0; i < answer.Length; i++)
		{
			lettersName.transform.GetChild(i).GetComponent<Image>().color = wrong ? Color.red : Color.white;
		}
	}

	private bool IsTileFree(int tile)
	{
		return !tileRemoved[tile] && System.Array.IndexOf(slotTile, tile) < 0;
	}

	private char SlotLetter(int slot)
	{
		return slotTile[slot] < 0 ? '\0' : tileLetters[slotTile[slot]];
	}

	private TextMeshProUGUI SlotText(int slot)
	{
		return lettersName.transform.GetChild(slot).GetChild(0).GetComponent<TextMeshProUGUI>();
	}

	private TextMeshProUGUI TileText(int tile)
	{
		return lettersGuess.transform.GetChild(tile).GetChild(0).GetComponent<TextMeshProUGUI>();
	}
}
