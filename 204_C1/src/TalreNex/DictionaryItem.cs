using System;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	#region DictionaryItem

	/// <summary>
	/// Represents a base class for items of <see cref="Dictionary"/>.
	/// </summary>
	[C1ClassSerialization(true)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class DictionaryItem : NamedCollectionItem
	{
		#region Constructors

		/// <summary>
		/// Parameterless constructor leaves the name unset, so the non-empty name rule is enforced
		/// only by the named constructor and by SetName.
		/// </summary>
		internal DictionaryItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryItem"/> class with specified name.
		/// </summary>
		/// <param name="name">Name of dictionary item, can't be null or empty.</param>
		public DictionaryItem(string name)
		{
			// Dictionary lookup by name treats null and empty as "not found", so an item with such
			// a name could never be retrieved.
			if (string.IsNullOrEmpty(name))
				throw new Exception("Name of DictionaryItem can't be null or empty.");
			// Goes through SetNameInt rather than the SetName override, so this check is the only
			// guard on construction.
			SetNameInt(name);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets name of the item. Name can't be null or empty.
		/// </summary>
		/// <param name="newName">New name of the item.</param>
		protected override void SetName(string newName)
		{
			if (string.IsNullOrEmpty(newName))
				throw new Exception("Name of DictionaryItem can't be null or empty.");
			base.SetName(newName);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets owner <see cref="Dictionary"/> of item.
		/// </summary>
		public new Dictionary Owner
		{
			// The cast assumes the owning collection is always a Dictionary; any other owner type
			// throws InvalidCastException here.
			get { return (Dictionary)base.Owner; }
		}

		#endregion
	}

	#endregion
}
