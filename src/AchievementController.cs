using PlayerData = DataController.PlayerData;

/// <summary>
/// Finds the achievement the player has just reached, marks it completed and hands it back once,
/// so it is paid once.
/// </summary>
public static class AchievementController
{
	/// <summary>
	/// Group achievements step 25/50/75/100% of the group's levels done; AchName Reserve25 + 4 * group + step.
	/// </summary>
	public static Achievement CheckGroup(int group, int weaponCount)
	{
		int levelsDone = PlayerData.CurrentCasualLevel(group) - 1;
		for (int step = 0; step < 4; step++)
		{
			if (levelsDone * 4 >= weaponCount * (step + 1))
			{
				Achievement ach = Complete((AchievementItem.AchName)((int)AchievementItem.AchName.Reserve25 + group * 4 + step));
				if (ach != null)
				{
					return ach;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// AchName value v belongs to rank v + 1.
	/// </summary>
	public static Achievement CheckRank(int rank)
	{
		for (int v = 0; v <= (int)AchievementItem.AchName.RankGlobalElite && v + 1 <= rank; v++)
		{
			Achievement ach = Complete((AchievementItem.AchName)v);
			if (ach != null)
			{
				return ach;
			}
		}
		return null;
	}

	private static Achievement Complete(AchievementItem.AchName type)
	{
		Achievement ach = PlayerData.GetAchievement(type);
		if (ach.isCompleted)
		{
			return null;
		}
		PlayerData.CompleteAchievement(type);
		return ach;
	}
}
