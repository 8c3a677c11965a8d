/*
 * Bookmarks are kept in insertion order in a list, with a name-to-position dictionary for lookup
 * by name. Only start bookmarks occupy slots. Validate refuses a second start with an existing
 * name. For an end bookmark, it links the end to the start registered under that name instead of
 * letting it be stored. Add therefore returns the existing start's index for duplicates and for
 * ends. Insert and the removals shift positions, so they rebuild the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace C1.ElbeLio.Objects
{
	internal class RtfBookmarkCollection : IEnumerable
	{
		private List<RtfBookmark> _list;
		private Dictionary<string, int> _hash;

		#region IEnumerable Members

		internal RtfBookmarkCollection()
		{
			_list = new List<RtfBookmark>();
			_hash = new Dictionary<string, int>();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}
		#endregion

		public int Count
		{
			get { return _list.Count; }
		}

		public virtual RtfBookmark this[int index]
		{
			get
			{
				return _list[index];
			}
			set
			{
				// A rejected value, such as an end bookmark that Validate only links, leaves the
				// slot unchanged.
				if (_list[index] != value && Validate(value))
				{
					_hash.Remove(_list[index].Name);
					_hash[value.Name] = index;
					_list[index] = value;
				}
			}
		}

		public virtual RtfBookmark this[string name]
		{
			get
			{
				// An unknown name yields null rather than an exception.
				return _hash.ContainsKey(name) ? _list[_hash[name]] : null;
			}
		}

		public int Add(RtfBookmark obj)
		{
			// Nothing is added here; the caller gets the index of the start that already holds
			// this name.
			if (!Validate(obj))
				return _hash[obj.Name];

			int index = _list.Count;
			_list.Add(obj);
			_hash[obj.Name] = index;
			return index;
		}

		public void Clear()
		{
			_list.Clear();
			_hash.Clear();
		}

		public bool Contains(RtfBookmark obj)
		{
			return _list.Contains(obj);
		}

		public bool Contains(string name)
		{
			return _hash.ContainsKey(name);
		}

		public int IndexOf(RtfBookmark obj)
		{
			return _list.IndexOf(obj);
		}

		public int IndexOf(string name)
		{
			return _hash.ContainsKey(name) ? _hash[name] : -1;
		}

		public void Insert(int index, RtfBookmark obj)
		{
			if (Validate(obj))
			{
				_list.Insert(index, obj);
				Reindex();
			}
		}

		public void Remove(RtfBookmark obj)
		{
			_hash.Remove(obj.Name);
			_list.Remove(obj);
			Reindex();
		}

		public void RemoveAt(int index)
		{
			_hash.Remove(_list[index].Name);
			_list.RemoveAt(index);
			Reindex();
		}

		// The name map holds list positions, so it is rebuilt when items shift.
		private void Reindex()
		{
			_hash.Clear();
			for (int i = 0; i < _list.Count; i++)
				_hash[_list[i].Name] = i;
		}

		private bool Validate(RtfBookmark value)
		{
			if (value is RtfBookmarkStart && _hash.ContainsKey(value.Name))
				return false;

			 if (value is RtfBookmarkEnd)
			{
				// Ends must be added after their starts; an orphan end throws.
				if (!_hash.ContainsKey(value.Name))
					throw new FormatException("Try add end bookmark without start bookmark.");

				// The entry under the name is a start, since Validate returns false for every end
				// and so ends are never stored.
				RtfBookmarkStart bookmark = (RtfBookmarkStart)_list[_hash[value.Name]];

				// Relinking the same pair is skipped. If both sides already have partners, the end
				// is rejected as a repeat. Otherwise the link is overwritten: a start paired with
				// end A that meets an unpaired end B is relinked to B.
				if (bookmark.Pair != value || value.Pair != bookmark)
				{
					if (bookmark.Pair != null && value.Pair != null)
						throw new FormatException("Try add end bookmark some once.");

					bookmark.Pair = value;
					value.Pair = bookmark;
				}

				return false;
			}

			return true;
		}
	}
}
