/*
 * Describes a lookup from an entity to a related table: the related table and its items, the
 * property shown to users, the key property and, for navigation lookups, the foreign key. The two
 * GetFrom overloads resolve these from the client database metadata. They return null when no
 * table or display property can be chosen. FillDataMap maps every table item to its display text
 * in a dictionary that enumerates in order of that text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using C1.Data.ClientDb;
using C1.Data.ClientDb.Metadata;
using C1.Data.DataSource.Loaders;
using SmartAssembly.Attributes;

namespace C1.Data.DataSource
{
	[DoNotObfuscateType, DoNotPruneType]
	internal class LookupInfo
	{
		/// <summary>
		/// A plain IDictionary over a Dictionary. Key lookups are unordered, but enumeration, Keys,
		/// Values and CopyTo follow the values in comparer order. Each ordered view re-sorts the
		/// pairs when it is called.
		/// </summary>
		private class DictionarySortedByValue : IDictionary
		{
			private class ValueComparer : IComparer
			{
				public static readonly ValueComparer Instance = new ValueComparer();

				public int Compare(object x, object y)
				{
					// Casts both elements to KeyValuePair<object, object>, so any array sorted
					// with this comparer must hold such pairs.
					KeyValuePair<object, object> keyValuePair = (KeyValuePair<object, object>)x;
					KeyValuePair<object, object> keyValuePair2 = (KeyValuePair<object, object>)y;
					return Comparer.Default.Compare(keyValuePair.Value, keyValuePair2.Value);
				}
			}

			/// <summary>
			/// Converts each sorted KeyValuePair to a DictionaryEntry, as the IDictionaryEnumerator
			/// contract requires.
			/// </summary>
			private class Enumerator : IDictionaryEnumerator, IEnumerator
			{
				private IEnumerator<KeyValuePair<object, object>> _iter;

				public object Current => Entry;

				public DictionaryEntry Entry => new DictionaryEntry(_iter.Current.Key, _iter.Current.Value);

				public object Key => Entry.Key;

				public object Value => Entry.Value;

				public Enumerator(IEnumerator<KeyValuePair<object, object>> iter)
				{
					_iter = iter;
				}

				public bool MoveNext()
				{
					return _iter.MoveNext();
				}

				public void Reset()
				{
					_iter.Reset();
				}
			}

			private Dictionary<object, object> _dic = new Dictionary<object, object>();

			private IDictionary _idic => _dic;

			public int Count => _idic.Count;

			public object SyncRoot => _idic.SyncRoot;

			public bool IsSynchronized => _idic.IsSynchronized;

			public object this[object key]
			{
				get
				{
					// Through IDictionary, a missing key yields null instead of an exception.
					return _idic[key];
				}
				set
				{
					_idic[key] = value;
				}
			}

			public ICollection Keys => (from p in OrderedPairs()
				select p.Key).ToList();

			public ICollection Values => (from p in OrderedPairs()
				select p.Value).ToList();

			public bool IsReadOnly => _idic.IsReadOnly;

			public bool IsFixedSize => _idic.IsFixedSize;

			public void CopyTo(Array array, int index)
			{
				_idic.CopyTo(array, index);
				// Only the range just copied is sorted; elements before index stay in place.
				Array.Sort(array, index, Count, ValueComparer.Instance);
			}

			private IEnumerable<KeyValuePair<object, object>> OrderedPairs()
			{
				return from p in _dic
					orderby p.Value
					select p;
			}

			public IDictionaryEnumerator GetEnumerator()
			{
				return new Enumerator(OrderedPairs().GetEnumerator());
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				// Unlike the typed GetEnumerator, this one yields boxed KeyValuePair items rather
				// than DictionaryEntry.
				return OrderedPairs().GetEnumerator();
			}

			public bool Contains(object key)
			{
				return _idic.Contains(key);
			}

			public void Add(object key, object value)
			{
				// Throws on a duplicate key, whereas the indexer setter overwrites.
				_idic.Add(key, value);
			}

			public void Clear()
			{
				_idic.Clear();
			}

			public void Remove(object key)
			{
				_idic.Remove(key);
			}
		}

		public readonly IClientView ItemsSource;

		public readonly ICollectionView ItemsSourceView;

		public readonly ClientTable Table;

		public readonly ClientEntityProperty DisplayProperty;

		public readonly ClientEntityProperty IdProperty;

		public readonly ClientEntityProperty ForeignKeyProperty;

		public readonly string SortPath;

		public string DisplayPath
		{
			get
			{
				if (DisplayProperty != null)
				{
					return DisplayProperty.Name;
				}
				return string.Empty;
			}
		}

		public string ValuePath
		{
			get
			{
				if (IdProperty != null)
				{
					return IdProperty.Name;
				}
				return string.Empty;
			}
		}

		public LookupInfo(IClientView itemsSource, ClientTable table, ClientEntityProperty displayProperty, ClientEntityProperty idProperty, ClientEntityProperty foreignKeyProperty, string sortPath)
		{
			ItemsSource = itemsSource;
			ItemsSourceView = ItemsSource.CreateCollectionView();
			if (displayProperty != null)
			{
				// The items list is sorted ascending by the display property when one exists.
				ItemsSourceView.SortDescriptions.Add(new SortDescription(displayProperty.Name, ListSortDirection.Ascending));
			}
			Table = table;
			DisplayProperty = displayProperty;
			IdProperty = idProperty;
			ForeignKeyProperty = foreignKeyProperty;
			SortPath = sortPath;
		}

		internal IDictionary FillDataMap()
		{
			DictionarySortedByValue dictionarySortedByValue = new DictionarySortedByValue();
			foreach (object item in (IEnumerable)Table)
			{
				string text = null;
				if (DisplayProperty != null)
				{
					// Convert.ToString turns a null value into an empty string, so a missing
					// display value falls back to the item's ToString.
					text = Convert.ToString(DisplayProperty.GetValue(item));
				}
				if (string.IsNullOrEmpty(text))
				{
					text = item.ToString();
				}
				// Keys are the entity items themselves, and values are their display text.
				dictionarySortedByValue.Add(item, text);
			}
			return dictionarySortedByValue;
		}

		private static ClientTableGroup GetTableGroup(ClientScope scope, Type itemType, string propertyName, out ClientEntityProperty foreignKeyProperty)
		{
			foreignKeyProperty = null;
			ClientDatabase database = scope.ClientCache.Database;
			ClientEntityType entityType = database.GetEntityType(itemType);
			if (entityType == null)
			{
				return null;
			}
			ClientEntityProperty clientEntityProperty = entityType.Properties[propertyName];
			// Only a single-valued navigation property leads to a lookup table; plain and
			// collection properties return null.
			if (clientEntityProperty == null || clientEntityProperty.IsCollection || !clientEntityProperty.IsNavigationProperty)
			{
				return null;
			}
			foreignKeyProperty = clientEntityProperty.NavigationPropertyKey;
			return database.GetTableGroup(clientEntityProperty.ClrPropertyType, true);
		}

		[DoNotObfuscate]
		[DoNotPrune]
		internal static LookupInfo GetFrom(ClientScope scope, Type itemType, string propertyName)
		{
			ClientEntityProperty foreignKeyProperty;
			ClientTableGroup tableGroup = GetTableGroup(scope, itemType, propertyName, out foreignKeyProperty);
			if (tableGroup == null || tableGroup.DefaultTable == null)
			{
				return null;
			}
			ClientEntityProperty displayProperty;
			if (!tableGroup.EntityType.TryChooseDisplayProperty(out displayProperty))
			{
				return null;
			}
			string text = propertyName;
			if (displayProperty != null)
			{
				// For property Customer with display property Name, the sort path is
				// Customer.Name; without a display property it is just the property name.
				text = text + "." + displayProperty.Name;
			}
			// IdProperty is the only key property, or null when the type has none; SingleOrDefault
			// throws if there are several.
			return new LookupInfo(scope.GetItems(tableGroup.DefaultTable.BaseQuery), tableGroup.DefaultTable, displayProperty, tableGroup.EntityType.KeyProperties.SingleOrDefault(), foreignKeyProperty, text);
		}

		[DoNotObfuscate]
		[DoNotPrune]
		internal static LookupInfo GetFrom(ClientScope scope, Type itemType)
		{
			ClientTableGroup tableGroup = scope.ClientCache.Database.GetTableGroup(itemType, true);
			if (tableGroup == null || tableGroup.DefaultTable == null)
			{
				return null;
			}
			ClientEntityProperty displayProperty;
			if (!tableGroup.EntityType.TryChooseDisplayProperty(out displayProperty))
			{
				return null;
			}
			// A lookup over the type's own table, so there is no foreign key and no sort path.
			return new LookupInfo(scope.GetItems(tableGroup.DefaultTable.BaseQuery), tableGroup.DefaultTable, displayProperty, tableGroup.EntityType.KeyProperties.SingleOrDefault(), null, null);
		}
	}
}
