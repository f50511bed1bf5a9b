using System;
using UnityEngine;

namespace TelraNix.LightningDatabase
{
	/// <summary>
	/// Nothing needs to be filled inside. 
	/// The class definition must exist so that unity can serialize the class.
	/// </summary>
	[Serializable]
	public class Character : BaseCharacter
	{
	}
}
