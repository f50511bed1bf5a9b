/// <summary>
/// One achievement as saved for the player: what it is, what it pays and whether it is done.
/// </summary>
public class Achievement
{
	public AchievementItem.AchName type;
	public int reward;
	public bool isCompleted;

	public Achievement(AchievementItem.AchName type, int reward, bool isCompleted)
	{
		this.type = type;
		this.reward = reward;
		this.isCompleted = isCompleted;
	}
}
