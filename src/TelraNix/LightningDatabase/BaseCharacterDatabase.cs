namespace TelraNix.LightningDatabase
{
	/// <summary>
	/// This class stores a set of Characters.
	/// </summary>
	public abstract class BaseCharacterDatabase : BaseDatabase<Character>
	{
	}
}
