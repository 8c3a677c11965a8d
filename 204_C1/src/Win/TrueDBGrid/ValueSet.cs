/*
 * Maps distinct values to a checked flag, storing null as DBNull.Value so both share one key.
 * Enumeration yields the keys. The Sort overloads reorder by clearing the dictionary and re-adding
 * the keys in sorted order, each with its previous flag. The class is also its own comparer for
 * the parameterless Sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// A hashtable from object to bool
    /// </summary>
    internal class ValueSet : IEnumerable<object>, IEnumerable, IComparer<object>
    {
		Dictionary<object, bool> _d;
		public ValueSet()
		{
			_d = new Dictionary<object, bool>();
		}
		public ValueSet(IEqualityComparer<object> comparer)
		{
			_d = new Dictionary<object, bool>(comparer);
		}
		/// <summary>
		/// Adding an existing key only replaces its flag; the flag defaults to checked.
		/// </summary>
		public void Add(object value, bool chk = true)
		{
			if (value == null) value = DBNull.Value;
			_d[value] = chk;
		}
		public bool Contains(object value)
		{
			if (value == null) value = DBNull.Value;
			return _d.ContainsKey(value);
		}

		/// <summary>
		/// Unchecked keys are gathered first because removing from _d while enumerating its keys
		/// would throw.
		/// </summary>
		public void RemoveNotChecked()
		{
			List<object> d = new List<object>();
			foreach (object o in _d.Keys)
				if (!_d[o]) d.Add(o);
			foreach (object o in d)
				_d.Remove(o);
		}

		/// <summary>
		/// Absent values count as unchecked.
		/// </summary>
		public bool IsChecked(object value)
		{
			if (value == null) value = DBNull.Value;
			return _d.ContainsKey(value) && _d[value];
		}

        public void Clear()
        {
            _d.Clear();
        }

		public int Count {
			get { 
				return _d.Count; 
			}
		}

        /// <summary>
        /// Null and DBNull sort first. Other values are converted to originType before comparing,
        /// so with int as the type, keys "10" and "9" order as 9 then 10 rather than by text. A
        /// failed conversion or comparison is swallowed and whatever order l holds is re-added, so
        /// no key is lost.
        /// </summary>
        public void Sort(Type originType)
        {
            List<object> l = ToList();
            List<object> lcheck = ToCheckedList();
            try
            {
                l.Sort((t1, t2) =>
                {
                    if (t1 == null || t1 == DBNull.Value)
                    {
                        if (t2 != null && t2 != DBNull.Value)
                            return -1;
                        return 0;
                    }
                    else if (t2 == null || t2 == DBNull.Value)
                    {
                        return 1;
                    }
                    IComparable cmp1 = (IComparable)Convert.ChangeType(t1, originType);
                    IComparable cmp2 = (IComparable)Convert.ChangeType(t2, originType);
                    return cmp1.CompareTo(cmp2);
                });
            }
            catch (Exception)
            {
			}
			Clear();
            foreach (object t in l)
                Add(t, lcheck.Contains(t));
        }

        /// <summary>
        /// Uses Compare below, so values that are not IComparable, DBNull among them, go after
        /// comparable ones. Comparing mixed types such as an int and a string can throw, which is
        /// swallowed as above.
        /// </summary>
        public void Sort()
        {
            List<object> l = ToList();
            HashSet<object> lcheck = new HashSet<object>(ToCheckedList());
            try
            {
                l.Sort(this);
            }
            catch (Exception)
            {
			}
			Clear();
            foreach (object t in l)
                Add(t, lcheck.Contains(t));
        }

        public List<object> ToList()
        {
            List<object> l = new List<object>();
            foreach (object t in this)
                l.Add(t);
            return l;
        }

        public List<object> ToCheckedList()
        {
            List<object> l = new List<object>();
            foreach (object t in this)
                if (_d[t]) l.Add(t);
            return l;
        }

        /// <summary>
        /// Copies checked items to the list
        /// </summary>
        /// <param name="list"></param>
        public void CopyCheckedToList(List<object> list)
        {
            // Appends to the caller's list without clearing it.
            foreach (object t in this)
                if (_d[t]) list.Add(t);
        }

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
			return _d.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _d.Keys.GetEnumerator();
        }

        int IComparer<object>.Compare(object x, object y)
        {
            IComparable cx = x as IComparable;
            IComparable cy = y as IComparable;
            if (cx != null)
            {
                if (cy != null)
                    return cx.CompareTo(cy);
                return -1;
            }
            else
            {
                if (cy != null)
                    return 1;
            }
            return 0;
        }
    }
}
