/*
 * Holds the input settings for a list-style tag: the kind of list control, the number of visible
 * items and a collection of items. It extends TagInputParams with three native-serialization
 * properties. AssignFrom makes a deep copy of the items. The Items getter creates the collection
 * only when first used. The class also owns its item collection as an ICollectionOwner, but every
 * change hook is empty.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = false)]
  [DoNotObfuscate]
  internal class TagListInputParams : TagInputParams, ICollectionOwner
  {
    #region native serialization
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal new const int c_pidFirst = 1001;
    /// <summary>
    /// Ids 1001 to 1003 are the keys stored in the stream. Renumbering them would make data written
    /// earlier map to the wrong fields.
    /// </summary>
    private const int c_pidType = c_pidFirst + 0;
    private const int c_pidVisibleItemCount = c_pidFirst + 1;
    private const int c_pidItems = c_pidFirst + 2;

    internal override void NS_Serialize(C1WriterBase writer)
    {
      base.NS_Serialize(writer);

      // The default value is passed to the writer together with the current value.
      writer.WriteEnumProp(c_pidType, (int)_type, (int)c_DefType);
      writer.WriteIntProp(c_pidVisibleItemCount, _visibleItemCount, c_DefVisibleItemCount);
      // The items go through the shared serializer instance, the same one the read path below
      // uses.
      writer.WriteListPropIfNotEmpty(c_pidItems, _items,
        OwnedCollectionBaseItemsNoReferencedSerializer.Instance, false);
    }

    internal override void NS_DeserializeProp(C1ReaderBase reader)
    {
      switch (reader.PropId)
      {
        case c_pidType:
          _type = (TagListInputParamsTypeEnum)reader.ReadEnum();
          break;
        case c_pidVisibleItemCount:
          _visibleItemCount = reader.ReadInt();
          break;
        case c_pidItems:
          // The existing collection, which may be null, is handed to ReadObject, and the result is
          // cast back to the collection type.
          _items = (TagListInputParamsItemCollection)reader.ReadObject(_items,
            OwnedCollectionBaseItemsNoReferencedSerializer.Instance, typeof(TagListInputParamsItemCollection));
          break;
        // Any id not listed here goes to the base class, whose handler ignores it.
        default:
          base.NS_DeserializeProp(reader);
          break;
      }
    }
    #endregion

    internal const TagListInputParamsTypeEnum c_DefType = TagListInputParamsTypeEnum.ComboBox;
    internal const int c_DefVisibleItemCount = 8;

    [XmlAttribute("Type")]
    [DefaultValue(c_DefType)]
    private TagListInputParamsTypeEnum _type = c_DefType;

    [XmlAttribute("VisibleItemCount")]
    [DefaultValue(c_DefVisibleItemCount)]
    private int _visibleItemCount = c_DefVisibleItemCount;

    /// <summary>
    /// Stays null until items are added, read through Items or deserialized. HasItems checks it
    /// without creating it.
    /// </summary>
    [XmlElement("Items")]
    [C1TypeSerialization(C1TypeSerializationEnum.None)]
    private TagListInputParamsItemCollection _items;

    /// <summary>
    /// Initializes a new instance of the <see cref="TagListInputParams"/> class.
    /// </summary>
    public TagListInputParams()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TagListInputParams"/> class.
    /// </summary>
    /// <param name="type">Type of list control.</param>
    /// <param name="items">Array of items.</param>
    public TagListInputParams(TagListInputParamsTypeEnum type, params TagListInputParamsItem[] items)
      : this()
    {
      _type = type;
      // A null array leaves the collection null. An empty array creates an empty, owned
      // collection.
      if (items != null)
      {
        // Passing this makes the instance the collection's owner, so the ICollectionOwner hooks
        // below receive its notifications.
        _items = new TagListInputParamsItemCollection(this);
        foreach (TagListInputParamsItem item in items)
        {
          _items.Add(item);
        }
      }
    }

    /// <summary>
    /// Copies the contents of the specified <see cref="TagListInputParams"/> object to this instance.
    /// </summary>
    /// <param name="source">Source object.</param>
    public override void AssignFrom(TagInputParams source)
    {
      base.AssignFrom(source);

      TagListInputParams inputParams = source as TagListInputParams;
      if (inputParams != null)
      {
        _type = inputParams._type;
        _visibleItemCount = inputParams._visibleItemCount;
        // A source without a collection resets this one to null, which keeps the lazy state.
        if (inputParams._items == null)
        {
          _items = null;
        }
        else
        {
          // Going through Items creates the collection if needed. Clearing it and adding clones
          // means the two objects share no item instances.
          Items.Clear();
          foreach (TagListInputParamsItem item in inputParams._items)
          {
            Items.Add((TagListInputParamsItem)item.Clone());
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets type of list control.
    /// </summary>
    public TagListInputParamsTypeEnum Type
    {
      get
      {
        return _type;
      }
      set
      {
        _type = value;
      }
    }

    /// <summary>
    /// Gets value indicating that Items collection contains any items (similar to Items.Count > 0).
    /// </summary>
    public bool HasItems
    {
      get
      {
        // Unlike Items, this check never creates the collection.
        return _items != null && _items.Count > 0;
      }
    }

    /// <summary>
    /// Gets list of items for list control (array of strings).
    /// </summary>
    public TagListInputParamsItemCollection Items
    {
      get
      {
        // Created on first access and owned by this instance.
        if (_items == null)
        {
          _items = new TagListInputParamsItemCollection(this);
        }
        return _items;
      }
    }

    /// <summary>
    /// None of these hooks react, so changes to the item collection need no further bookkeeping
    /// here.
    /// </summary>
    void ICollectionOwner.OnClear(object sender)
    {
    }

    void ICollectionOwner.OnClearComplete(object sender)
    {
    }

    void ICollectionOwner.OnInsert(object sender, int index, object item)
    {
    }

    void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
    {
    }

    void ICollectionOwner.OnRemove(object sender, int index, object item)
    {
    }

    void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
    {
    }

    void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
    {
    }

    void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
    {
    }
  }
}
