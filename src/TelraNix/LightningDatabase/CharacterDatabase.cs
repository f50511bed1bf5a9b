/*
 * Provides a concrete, non-abstract database class for Character records, built on the abstract
 * bases.
 */
namespace TelraNix.LightningDatabase
{
	public class CharacterDatabase : BaseCharacterDatabase
	{
	}
}
