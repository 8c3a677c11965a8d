/*
 * Collection of ThemeItemDesignerInfo keyed by Path, filled during deserialization by adding one
 * read object per ReadProp call.
 */
using C1.Util;
using C1.Win.Themes;
using C1.Win.Themes.Serialization;
using System;
using System.Collections.Generic;

namespace GardeRel.Classes
{
  public class ThemeItemDesignerInfoList : System.Collections.ObjectModel.KeyedCollection<string, ThemeItemDesignerInfo>, ISerializable
  {
    public ThemeItemDesignerInfoList() : base()
    {
    }

    /// <summary>
    /// The key is taken when an item is added. Two items with the same Path make Add throw, and
    /// changing Path afterwards leaves the old key in place.
    /// </summary>
    protected override string GetKeyForItem(ThemeItemDesignerInfo item)
    {
      return item.Path;
    }

    /// <summary>
    /// Returns false instead of throwing for a missing key.
    /// </summary>
    public bool TryGetValue(string key, out ThemeItemDesignerInfo tidi)
    {
      // Dictionary is null until the first item is added, so an empty collection reports no match.
      if (Dictionary == null)
      {
        tidi = null;
        return false;
      }
      return Dictionary.TryGetValue(key, out tidi);
    }

    void ISerializable.Reset()
    {
      this.Clear();
    }

    void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      ThemeItemDesignerInfo tidi = (ThemeItemDesignerInfo)serializer.ReadObject();
      Add(tidi);
    }

    void ISerializable.Write(Serializer serializer)
    {
      throw new NotSupportedException();
    }

    void ISerializable.AfterDeserialization(Serializer serializer)
    {
    }
  }
}
