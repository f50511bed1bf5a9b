using UnityEngine;

namespace TelraNix.LightningDatabase
{
	/// <summary>
	/// Base Class for storing character data.
	/// To use this class, make a script called Character that inherits this class. Nothing needs to be filled inside, 
	/// but it must exist so that unity can serialize the class.
	/// </summary>
	public abstract class BaseCharacter : BaseClass
	{
		/// <summary>
		/// Null until an avatar is assigned.
		/// </summary>
		[SerializeField]
		protected Sprite m_Avatar;
		
		/// <summary>
		/// Initialized so a character built in code starts with an ExampleClass rather than null;
		/// the setter still accepts null.
		/// </summary>
		[SerializeField]
		protected ExampleClass m_ASD = new ExampleClass();
		
		/// <summary>
		/// A Sprite reference to display in UI elements
		/// </summary>
		public virtual Sprite Avatar
		{
			get
			{
				return m_Avatar;
			}
			set
			{
				m_Avatar = value;
			}
		}

		public virtual ExampleClass ASD
		{
			get
			{
				return m_ASD;
			}
			set
			{
				m_ASD = value;
			}
		}
	}
}
