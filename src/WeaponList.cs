using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public enum QuestionType
{
	Player,
	Team
}

/// <summary>
/// A deadmatch picture: a player or a team, and the name to guess.
/// </summary>
[System.Serializable]
public class ImageQuestion
{
	public QuestionType type;
	public string nameQ;
	public string spriteName;
}

/// <summary>
/// The collection a weapon skin belongs to.
/// </summary>
[System.Serializable]
public class Collection
{
	public string spriteName;
	public string colName;
}

/// <summary>
/// One weapon skin: its name, the wrong names offered beside it, its picture and collection.
/// </summary>
[System.Serializable]
public class Weapon
{
	public string nameSkin;
	public List<string> alternatives;
	public string spriteName;
	public string type;
	public Collection Collection;
	public string steamUrl;
	public int difficulty;
}

/// <summary>
/// One casual group: its weapons in level order.
/// </summary>
[System.Serializable]
public class WeaponWrapper
{
	public List<Weapon> weapons;
}

/// <summary>
/// The game's data asset: the casual groups, in AchievementItem.AchName's group order, and the
/// deadmatch pictures.
/// </summary>
public class WeaponList : ScriptableObject
{
	public List<WeaponWrapper> groups;
	public List<ImageQuestion> deadmatch;

	/// <summary>
	/// level is 1-based, as PlayerData keeps it.
	/// </summary>
	public Weapon GetWeapon(int group, int level)
	{
		return groups[group].weapons[level - 1];
	}

	public int GetWeaponsCount(int group)
	{
		return groups[group].weapons.Count;
	}

	/// <summary>
	/// count weapons of all groups, picked at random among those within the difficulties.
	/// </summary>
	public List<Weapon> GetWeapons(int minDifficulty, int maxDifficulty, int count)
	{
		List<Weapon> pool = groups.SelectMany(g => g.weapons).Where(w => w.difficulty >= minDifficulty && w.difficulty <= maxDifficulty).ToList();
		Util.Shuffle(pool);
		return pool.Take(count).ToList();
	}

	/// <summary>
	/// The sprite collection of a weapon type, e.g. "rifles" loads "riflesCollection".
	/// </summary>
	public tk2dSpriteCollectionData LoadCollection(string type)
	{
		return tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>(type + "Collection");
	}

	/// <summary>
	/// The deadmatch pictures in random order.
	/// </summary>
	public List<ImageQuestion> GetDeadmatchQuestions()
	{
		List<ImageQuestion> questions = new List<ImageQuestion>(deadmatch);
		Util.Shuffle(questions);
		return questions;
	}
}
