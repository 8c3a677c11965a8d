using System;
using System.Collections.Generic;
using System.Reflection;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents collection of <see cref="DictionaryItem"/>.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class Dictionary : NamedCollection
	{
		#region Constructors

		internal Dictionary()
		{
		}

		/// <summary>
		/// The owner becomes the document when it is a C1PrintDocument; other owners leave Document
		/// null.
		/// </summary>
		internal Dictionary(ICollectionOwner owner)
			: base(owner)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns type of items in collection.
		/// </summary>
		/// <returns>Type of items in collection.</returns>
		protected internal override Type GetItemType()
		{
			// Items of any other type are outside what this collection accepts.
			return typeof(DictionaryItem);
		}

		/// <summary>
		/// Adds new item to dictionary. Name of item should be unique.
		/// </summary>
		/// <param name="di">New <see cref="DictionaryItem"/> to add.</param>
		/// <returns>Index of added item.</returns>
		public int Add(DictionaryItem di)
		{
			// Uniqueness of names is left to AddInt; this method adds no check of its own.
			return AddInt(di);
		}

		/// <summary>
		/// Removes <see cref="DictionaryItem"/> from dictionary.
		/// </summary>
		/// <param name="di">New <see cref="DictionaryItem"/> to remove.</param>
		public void Remove(DictionaryItem di)
		{
			RemoveInt(di);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets owner <see cref="C1PrintDocument"/> of item. It can be null.
		/// </summary>
		public C1PrintDocument Document 
		{
			// Returns null rather than throwing when the owner is missing or is not a print
			// document.
			get { return Owner as C1PrintDocument; }
		}

		/// <summary>
		/// Gets item by name.<br/>
		/// If there is no item with specified name, returns null.
		/// </summary>
		public DictionaryItem this[string index]
		{
			get
			{
				// Null and empty names short-circuit to null, matching the rule that items never
				// carry such names.
				if (index == null || index.Length == 0)
					return null;
				// A negative index means no item has this name, and the indexer then returns null
				// instead of throwing.
				int ind = IndexOfName(index);
				if (ind >= 0)
					return (DictionaryItem)GetByIndex(ind);
				else
					return null;
			}
		}

		/// <summary>
		/// Gets or sets item by index.<br/>
		/// </summary>
		public new DictionaryItem this[int index]
		{
			get
			{
				// The cast fails if a non-DictionaryItem was stored through the base collection.
				return (DictionaryItem)GetByIndex(index);
			}
			set 
			{ 
				SetByIndex(index, value); 
			}
		}
		#endregion
	}
}
