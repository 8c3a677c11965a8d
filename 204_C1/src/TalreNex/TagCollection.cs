using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  /// <summary>
  /// Represents a collection of <see cref="Tag"/> objects.
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagCollection : NamedCollection
  {
    public TagCollection(ICollectionOwner owner)
      : base(owner)
    {
    }

    /// <summary>
    /// Adds the specified <see cref="Tag"/> object to this collection.
    /// </summary>
    /// <param name="tag">The tag to add.</param>
    /// <returns>The zero-based index at which the new
    /// item is inserted.</returns>
    public int Add(Tag tag)
    {
      // Returns the zero-based index where the tag was added.
      return AddInt(tag);
    }

    /// <summary>
    /// Removes the specified tag.
    /// </summary>
    /// <param name="tag">The tag to remove.</param>
    public void Remove(Tag tag)
    {
      RemoveInt(tag);
    }

    /// <summary>
    /// Returns index of tag with specified name.
    /// </summary>
    /// <param name="name">Tag name.</param>
    /// <returns>Index of items tag.</returns>
    public int IndexByName(string name)
    {
      return IndexOfName(name);
    }

    /// <summary>
    /// Gets or sets tag with specified index.
    /// </summary>
    public new Tag this[int index]
    {
      get
      {
        return (Tag)InnerList[index];
      }
      set
      {
        // Writes straight to the inner list, so the tag is stored as given.
        InnerList[index] = value;
      }
    }

    /// <summary>
    /// Gets tag with specified name.
    /// </summary>
    public Tag this[string tagName]
    {
      get
      {
        int index = IndexOfName(tagName);
        // Lookup by name yields null when no tag has that name, not an exception.
        if (index == -1)
          return null;
        return this[index];
      }
    }
  }
}
