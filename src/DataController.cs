using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs so it survives a restart.
/// </summary>
public static class DataController
{
	public static class PlayerData
	{
		public static int Money
		{
			get { return PlayerPrefs.GetInt(Keys.KEY_MONEY, 0); }
		}

		public static void AddMoney(int amount)
		{
			PlayerPrefs.SetInt(Keys.KEY_MONEY, Money + amount);
		}

		/// <summary>
		/// Takes nothing and returns false when the money is short.
		/// </summary>
		public static bool RemoveMoney(int amount)
		{
			if (Money < amount)
			{
				return false;
			}
			PlayerPrefs.SetInt(Keys.KEY_MONEY, Money - amount);
			return true;
		}

		public static int Xp
		{
			get { return PlayerPrefs.GetInt(Keys.KEY_XP, 0); }
		}

		/// <summary>
		/// XP never drops below 0.
		/// </summary>
		public static void AddXp(int amount)
		{
			PlayerPrefs.SetInt(Keys.KEY_XP, Mathf.Max(0, Xp + amount));
		}

		/// <summary>
		/// The first group is open from the first run.
		/// </summary>
		public static bool IsCasualUnlocked(int group)
		{
			return PlayerPrefs.GetInt(Keys.KEY_CASUAL_UNLOCKED + group, group == 0 ? 1 : 0) == 1;
		}

		public static void UnlockCasualGroup(int group)
		{
			PlayerPrefs.SetInt(Keys.KEY_CASUAL_UNLOCKED + group, 1);
		}

		/// <summary>
		/// 1-based; a group not yet played is on level 1.
		/// </summary>
		public static int CurrentCasualLevel(int group)
		{
			return PlayerPrefs.GetInt(Keys.KEY_CASUAL_LEVEL + group, 1);
		}

		public static void NextCasualLevel(int group)
		{
			PlayerPrefs.SetInt(Keys.KEY_CASUAL_LEVEL + group, CurrentCasualLevel(group) + 1);
		}

		public static bool isCompetitiveUnlocked()
		{
			return PlayerPrefs.GetInt(Keys.KEY_COMP_UNLOCKED, 0) == 1;
		}

		public static void UnlockComp()
		{
			PlayerPrefs.SetInt(Keys.KEY_COMP_UNLOCKED, 1);
		}

		public static bool IsSounds()
		{
			return PlayerPrefs.GetInt(Keys.KEY_SOUNDS, 1) == 1;
		}

		public static bool IsMusic()
		{
			return PlayerPrefs.GetInt(Keys.KEY_MUSIC, 1) == 1;
		}

		public static void ToggleSounds()
		{
			PlayerPrefs.SetInt(Keys.KEY_SOUNDS, IsSounds() ? 0 : 1);
		}

		public static void ToggleMusic()
		{
			PlayerPrefs.SetInt(Keys.KEY_MUSIC, IsMusic() ? 0 : 1);
		}

		/// <summary>
		/// UTC ticks of the last watched rewarded video; 0 before the first.
		/// </summary>
		public static long RewardedVideoStamp
		{
			get { return long.Parse(PlayerPrefs.GetString(Keys.KEY_VIDEO_STAMP, "0")); }
		}

		public static void SetRewardedVideoStamp(long ticks)
		{
			PlayerPrefs.SetString(Keys.KEY_VIDEO_STAMP, ticks.ToString());
		}

		/// <summary>
		/// Rank achievements pay 50 coins; group achievements pay as many coins as their percent.
		/// </summary>
		public static Achievement GetAchievement(AchievementItem.AchName type)
		{
			int reward = type <= AchievementItem.AchName.RankGlobalElite ? 50 : (((int)type - (int)AchievementItem.AchName.Reserve25) % 4 + 1) * 25;
			return new Achievement(type, reward, PlayerPrefs.GetInt(Keys.KEY_ACHIEVEMENT + type, 0) == 1);
		}

		public static void CompleteAchievement(AchievementItem.AchName type)
		{
			PlayerPrefs.SetInt(Keys.KEY_ACHIEVEMENT + type, 1);
		}
	}
}
