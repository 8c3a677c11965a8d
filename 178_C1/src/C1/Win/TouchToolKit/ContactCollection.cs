/*
 * Holds contacts in insertion order, at most one per id, and finds them by linear search. GetAt(0)
 * is therefore the earliest added contact that is still present.
 */
namespace C1.Win.TouchToolKit
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  [System.Reflection.DefaultMember("Item")]
  internal class ContactCollection : IEnumerable<Contact>, IEnumerable
  {
    private List<Contact> items = new List<Contact>();

    public bool ContainsId(uint id)
    {
      foreach (Contact contact in this.items)
      {
        if (contact.Id() == id)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// A duplicate id throws InvalidOperationException and leaves the list unchanged.
    /// </summary>
    public void Add(Contact contact)
    {
      if (this.ContainsId(contact.Id()))
      {
        throw new InvalidOperationException("不允许加已经存在的ID");
      }

      this.items.Add(contact);
    }

    /// <summary>
    /// Removes the first match only; an unknown id does nothing.
    /// </summary>
    public void RemoveById(uint id)
    {
      for (int i = 0; i < this.items.Count; i++)
      {
        if (this.items[i].Id() == id)
        {
          this.items.RemoveAt(i);
          return;
        }
      }
    }

    public int Count()
    {
      return this.items.Count;
    }

    /// <summary>
    /// Returns null when no contact has the id, so callers check ContainsId first.
    /// </summary>
    public Contact FindById(uint id)
    {
      foreach (Contact item in this.items)
      {
        if (item.Id() == id)
        {
          return item;
        }
      }
      return null;
    }

    internal void Clear()
    {
      this.items.Clear();
    }

    public Contact GetAt(int index)
    {
      return this.items[index];
    }

    public IEnumerator<Contact> GetEnumerator()
    {
      return this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.items.GetEnumerator();
    }
  }
}
