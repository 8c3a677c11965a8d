/*
 * Maps keys to strings that pack several column values joined by '\0', and a display column index
 * picks which part is shown. Items come from a '|'-separated string or from the rows of an
 * ITypedList or DataTable, taken through a key column and chosen property descriptors. A bound
 * list that supports change notification triggers a full reload on any change. Tabs in values
 * written through Add or the indexer are stored as '\0' and restored on read, so "1\tApple" holds
 * two columns. Display values are cached per key in a Hashtable, and Clear empties that cache.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	#region MultiColumnDictionary

	public class MultiColumnDictionary : ListDictionary, IC1MultiColumnDictionary, IC1MultiColumnDictionary2
	{
		private int _displayColumn = 0;
		private string _keyColumn;
		private string[] _columnNames;
		Hashtable _displayValues;

		public MultiColumnDictionary(string items) : this(items, 0, false)
		{
		}

		public MultiColumnDictionary(string items, int displayColumn, bool autoKeys)
		{
			Clear();

			// A negative display column is clamped to 0.
			if(displayColumn < 0)
				displayColumn = 0;
			_displayColumn = displayColumn;

			string[] pairs = items.Split('|');
			foreach(string pair in pairs)
				if(pair.Length > 0)
				{
					// With autoKeys, each key is the current Count, so "A||B" gives keys 0 and 1
					// because empty pairs are skipped. Without it, the pair text is its own key,
					// and a duplicate pair overwrites the earlier one.
					if(autoKeys)
						this[Count] = pair;    
					else
						this[pair] = pair;
				}
		}

		public MultiColumnDictionary(ITypedList list, string keyColumn, string[] columnNames, int displayColumn)
		{
			if(displayColumn < 0)
				displayColumn = 0;
			_keyColumn = keyColumn;
			_columnNames = columnNames;
			_displayColumn = displayColumn;

			LoadDataFromList(list);

			// track list changes
			IBindingList bl = list as IBindingList;
			// The handler is attached only when the list raises change events; otherwise the data
			// loaded here is never refreshed.
			if(bl != null && bl.SupportsChangeNotification)
				bl.ListChanged += new ListChangedEventHandler(_listChanged);
		}

		public MultiColumnDictionary(ITypedList list, string keyColumn) : this(list, keyColumn, null, 0)
		{
		}

		/// <summary>
		/// The table's DefaultView provides the ITypedList rows and the change notifications.
		/// </summary>
		public MultiColumnDictionary(DataTable table, string keyColumn, string[] columnNames, int displayColumn) : this(table.DefaultView, keyColumn, columnNames, displayColumn)
		{
		}

		public MultiColumnDictionary(DataTable table, string keyColumn) : this(table.DefaultView, keyColumn, null, 0)
		{
		}

		#region public

		public void Clear()
		{
			if (_displayValues!=null) _displayValues.Clear();
			base.Clear();
		}

		public void Add(object key, object value)
		{
			// some mojo to replace the tabs inside the text, because our columns are split on them
			if (value.ToString().Contains("\t")) base.Add(key, value.ToString().Replace("\t", "\0"));
			else base.Add(key, value);
		}

		public object this[object i]
		{
			get 
			{
				// Stored '\0' separators come back as tabs, so a reader gets the tab-joined form.
				if (base[i] != null)
					return base[i].ToString().Replace("\0", "\t");
				return null;
			}
			set 
			{
				if (value != null) base[i] = value.ToString().Replace("\t", "\0");
				else base[i] = null;
			}
		}
		#endregion

		#region IC1MultiColumnDictionary

		string IC1MultiColumnDictionary.GetDisplayValue(object key)
		{
			// take display value from cache
			if (_displayValues != null)
			{
				string cachedValue = (string)_displayValues[key];
				if (cachedValue != null)
					return cachedValue;
			}
			// get complete value from this dictionary
			string value = base[key] as string;
			// A missing key or a non-string value yields an empty string, and nothing is cached.
			if (value == null)
				return string.Empty;

			// split string, take requested column
			string[] items = value.Split('\0');
			if (_displayColumn < items.Length)
			{
				string text = items[_displayColumn];
				// cache value
				if (_displayValues == null)
					_displayValues = new Hashtable();
				_displayValues[key] = text;
				return text;
			}
			return string.Empty;
		}

		public string GetColumnValue(object key, int columnIndex)
		{
			string[] items = GetItemsByKey(key);
			if (items != null && columnIndex< items.Length)
				return items[columnIndex];
			return string.Empty;
		}
        
		#endregion

		#region private

		/// <summary>
		/// Returns null when the key is absent, and GetColumnValue turns that null into an empty
		/// string.
		/// </summary>
		internal string[] GetItemsByKey(object key)
		{
			if (base[key] != null)
				return base[key].ToString().Split('\0');
			return null;
		}

		private void LoadDataFromList(ITypedList list)
		{
			Clear();

			// get descriptors
			PropertyDescriptorCollection pdc = list.GetItemProperties(null);
			PropertyDescriptor pdKey = pdc[_keyColumn];
			ArrayList items = new ArrayList();
			// Explicit column names fix the order of the parts; otherwise all properties are used
			// in descriptor order.
			if (_columnNames != null)
				foreach (string name in _columnNames)
					items.Add(pdc[name]);
			else
				foreach (PropertyDescriptor pd in pdc)
					items.Add(pd);

			// loop through list items
			foreach (object obj in (IList)list)
			{
        StringBuilder text = new StringBuilder();

				for (int i = 0; i < items.Count; i++)
				{
					// get column value as text
					if (i > 0) text.Append('\0');
					// Formatting through "{0}" turns a null property value into empty text while
					// keeping its slot.
					text.AppendFormat("{0}", ((PropertyDescriptor)items[i]).GetValue(obj));
				}

				// add pair
				object key = pdKey.GetValue(obj);
				// Rows with equal keys overwrite each other, so the last row wins.
				base[key] = text.ToString();
			}
		}

		private void _listChanged(object sender, ListChangedEventArgs e)
		{
			// Any change, even to a single row, clears the dictionary and rebuilds it from the
			// whole list.
			LoadDataFromList(sender as ITypedList);
		}

		private object GetPropertyDescriptorValue(PropertyDescriptor pd, object item)
		{
			object value = pd.GetValue(item);
			if (pd.PropertyType.IsEnum && value != null)
			{
				value = Enum.Parse(pd.PropertyType, value.ToString(), true);
			}
			return value;
		}
		#endregion
	}

	#endregion
}
