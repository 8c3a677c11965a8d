using System;
using System.Collections;
using System.Collections.Generic;

#if !YUNIT && ASSEMBLED

namespace C1.TalreNex.Util
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
  [SmartAssembly.Attributes.DoNotObfuscate]
  internal class FastList : IList
  {
    private List<object> _list = new List<object>();

    protected bool FindObjectIndex(object obj, out int index)
    {
      if (_list.Count == 0)
      {
        index = 0;
        return false;
      }

      int lo = 0;
      int hi = _list.Count - 1;
      do
      {
        index = (hi - lo) / 2 + lo;
        int cmp = ((IComparable)_list[index]).CompareTo(obj);
        if (cmp == 0)
        {
          return true;
        }
        else if (cmp < 0)
        {
          lo = index + 1;
        }
        else
        {
          hi = index - 1;
        }
      } while (lo <= hi);

      index = lo;

      return false;
    }

    protected int Add(IComparable obj)
    {
      int i;
      if (FindObjectIndex(obj, out i))
      {
        throw new Exception("Same object already exists.");
      }

      Insert(i, obj);
      return i;
    }

    protected void Remove(object obj)
    {
      int i;
      if (FindObjectIndex(obj, out i))
      {
        RemoveAt(i);
      }
    }

    protected virtual void Insert(int index, object obj)
    {
      _list.Insert(index, obj);
    }

    protected virtual void RemoveAt(int index)
    {
      _list.RemoveAt(index);
    }

    protected List<object> InnerList
    {
      get
      {
        return _list;
      }
    }

    internal void AddWhenDeserialize(object item)
    {
      this.InnerList.Add(item);
    }

    public virtual void Clear()
    {
      _list.Clear();
    }

    public int IndexOf(object obj)
    {
      int i;
      if (FindObjectIndex(obj, out i))
      {
        return i;
      }
      return -1;
    }

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _list.GetEnumerator();
    }

    #endregion

    #region ICollection Members

    void ICollection.CopyTo(Array array, int index)
    {
      _list.CopyTo((object[])array, index);
    }

    int ICollection.Count
    {
      get { return _list.Count; }
    }

    bool ICollection.IsSynchronized
    {
      get { return ((ICollection)_list).IsSynchronized; }
    }

    object ICollection.SyncRoot
    {
      get { return ((ICollection)_list).SyncRoot; }
    }

    #endregion

    #region IList Members

    int IList.Add(object value)
    {
      return Add((IComparable)value);
    }

    void IList.Clear()
    {
      Clear();
    }

    bool IList.Contains(object value)
    {
      return _list.Contains(value);
    }

    int IList.IndexOf(object value)
    {
      return IndexOf(value);
    }

    void IList.Insert(int index, object value)
    {
      throw new NotSupportedException();
    }

    bool IList.IsFixedSize
    {
      get { return false; }
    }

    bool IList.IsReadOnly
    {
      get { return false; }
    }

    void IList.Remove(object value)
    {
      Remove(value);
    }

    void IList.RemoveAt(int index)
    {
      RemoveAt(index);
    }

    object IList.this[int index]
    {
      get
      {
        return _list[index];
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    #endregion

  }
}

#endif
