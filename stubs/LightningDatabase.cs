// Stand-in for the Lightning Database asset's base classes (TelraNix.LightningDatabase): what
// BaseCharacter, Character and CharacterDatabase build on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelraNix.LightningDatabase
{
    /// <summary>The base of every record kept in a database.</summary>
    [Serializable]
    public abstract class BaseClass
    {
    }

    /// <summary>A database asset holding a list of records.</summary>
    public abstract class BaseDatabase<T> : ScriptableObject where T : BaseClass
    {
        [SerializeField]
        protected List<T> m_Items = new List<T>();

        public virtual List<T> Items
        {
            get
            {
                return m_Items;
            }
        }
    }

    /// <summary>A sample value kept in each character.</summary>
    [Serializable]
    public class ExampleClass
    {
    }
}
