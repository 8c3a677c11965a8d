#pragma warning disable 1591

using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Xml.Serialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  /// <summary>
  /// Represents a collection of <see cref="Style"/> objects.
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class StyleCollection : OwnedCollectionBase
  {
    internal StyleCollection()
    {
    }

    internal StyleCollection(Style owner)
      : base(owner)
    {
    }

    /// <summary>
    /// Creates new <see cref="Style"/> object and add it to the group.
    /// </summary>
    public Style Add()
    {
      // Both levels of ownership must be present, because the new style is created against the
      // owner of the owning style rather than the style itself.
      if (Owner == null || Owner.Owner == null)
      {
        throw new Exception(@"StyleCollection object has no owner.");
      }
      // The item is built for the outer owner and then attached here, so it belongs to this
      // collection's group.
      Style item = new Style(Owner.Owner);
      AddInt(item);
      return item;
    }

    /// <summary>
    /// Gets owner style group for this collection.
    /// </summary>
    public Style Owner
    {
      get
      {
        return (Style)base.Owner;
      }
    }

    /// <summary>
    /// Gets item with specified index.
    /// </summary>
    public new Style this[int index]
    {
      get
      {
        return (Style)InnerList[index];
      }
    }
  }
}

#pragma warning restore 1591
