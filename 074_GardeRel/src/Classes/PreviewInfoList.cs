/*
 * Holds the previews of one ThemeItemDesignerInfo and is filled by deserialization, one
 * PreviewInfo per ReadProp call. Entries whose control type is in
 * DesignerData.HiddenPreviewControls are dropped while reading.
 */
using C1.Win.Themes.Serialization;
using System;
using System.Collections.Generic;

namespace GardeRel.Classes
{
  public class PreviewInfoList : List<PreviewInfo>, ISerializable
  {
    ThemeItemDesignerInfo _owner;

    public PreviewInfoList() 
    { }

    public PreviewInfoList(ThemeItemDesignerInfo owner)
      : this()
    {
      _owner = owner;
    }

    /// <summary>
    /// Hides List.Add in order to set Owner; calls made through a List&lt;PreviewInfo&gt; or
    /// interface reference bypass this and leave Owner unset.
    /// </summary>
    new public void Add(PreviewInfo item)
    {
      item.Owner = this;
      base.Add(item);
    }

    /// <summary>
    /// Returns the index of the first entry with exactly this Type, or -1 when none matches.
    /// </summary>
    public int IndexByControlType(Type controlType)
    {
      for (int i = 0; i < Count; i++)
      {
        if (this[i].ControlType == controlType)
          return i;
      }
      return -1;
    }

    public ThemeItemDesignerInfo Owner
    {
      get { return _owner; }
    }

    #region ISerializable Members

    void ISerializable.Reset()
    {
      this.Clear();
    }

    void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      try
      {
        PreviewInfo pi = serializer.ReadObject() as PreviewInfo;
        if (DesignerData.HiddenPreviewControls.IndexOf(pi.ControlType) == -1)
          Add(pi);
      } catch (Exception)
      {
        throw;
      }
    }

    void ISerializable.Write(Serializer serializer)
    {
      throw new NotSupportedException();
    }

    void ISerializable.AfterDeserialization(Serializer serializer)
    {
    }

    #endregion

  }
}
