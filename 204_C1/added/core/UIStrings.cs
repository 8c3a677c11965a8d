// UIStrings: the user interface strings of the grid's print preview window (PrintPreviewWinSettings.UIStrings in
// src/Win/TrueDBGrid/PrintForm.Preview.cs), which no part holds, written from its callers: a table of strings by key, each with
// its default and description; it is stored only when a string differs from its default (ShouldSerialize) and Reset
// restores the defaults. A change raises ItemChanged with UIStringsItemEventArgs (src/Win/TrueDBGrid).
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.TrueDBGrid
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UIStrings
	{
		private readonly List<object> _keys = new List<object>();
		private readonly List<string> _values = new List<string>();
		private readonly List<string> _defaults = new List<string>();
		private readonly List<string> _descriptions = new List<string>();

		/// <summary>Occurs when a string is changed.</summary>
		public event EventHandler<UIStringsItemEventArgs> ItemChanged;

		/// <summary>Adds a string with its default value and description.</summary>
		internal void Add(object key, string value, string description)
		{
			_keys.Add(key);
			_values.Add(value);
			_defaults.Add(value);
			_descriptions.Add(description);
		}

		/// <summary>The number of strings.</summary>
		public int Count
		{
			get { return _keys.Count; }
		}

		/// <summary>The string of <paramref name="key"/> (empty for a key not in the table).</summary>
		public string this[object key]
		{
			get
			{
				int i = _keys.IndexOf(key);
				return i < 0 ? string.Empty : _values[i];
			}
			set
			{
				int i = _keys.IndexOf(key);
				if (i < 0)
					throw new ArgumentException(string.Format("[{0}] is not a user interface string.", key), "key");
				SetValue(i, value);
			}
		}

		private void SetValue(int i, string value)
		{
			if (_values[i] == value)
				return;
			_values[i] = value;
			if (ItemChanged != null)
				ItemChanged(this, new UIStringsItemEventArgs(_keys[i], value, value == _defaults[i], _descriptions[i]));
		}

		/// <summary>Whether any string differs from its default.</summary>
		internal bool ShouldSerialize()
		{
			for (int i = 0; i < _values.Count; i++)
				if (_values[i] != _defaults[i])
					return true;
			return false;
		}

		/// <summary>Restores every string to its default.</summary>
		internal void Reset()
		{
			for (int i = 0; i < _values.Count; i++)
				SetValue(i, _defaults[i]);
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
