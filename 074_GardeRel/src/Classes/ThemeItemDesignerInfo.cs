/*
 * Holds designer data for one theme item, identified by Path, together with its preview list and
 * linked item names. The constructor creates both collections so they are not null, and Reset
 * clears them in place. ReadProp fills the existing preview list through ReadObject(_previews), so
 * that list keeps this object as owner. LinkedItems, by contrast, is replaced by the list
 * ReadStrings returns.
 */
using C1.Win.Themes;
using C1.Win.Themes.Serialization;
using System;
using System.Collections.Generic;

namespace GardeRel.Classes
{
  public class ThemeItemDesignerInfo : ISerializable
  {
    string _path;
    PreviewInfoList _previews;
    List<string> _linkedItems;

    public ThemeItemDesignerInfo()
    {
      _previews = new PreviewInfoList(this);
      _linkedItems = new List<string>();
    }

    public string Path
    {
      get { return _path; }
      set { _path = value; }
    }

    public PreviewInfoList Previews
    {
      get { return _previews; }
    }

    public List<string> LinkedItems
    {
      get { return _linkedItems; }
    }

    #region ISerializable Members

    void ISerializable.Reset()
    {
      _path = null;
      _previews.Clear();
      _linkedItems.Clear();
    }

    const string c_propPath = "Path";
    const string c_propPreviews = "Previews";
    const string c_propLinkedItems = "LinkedItems";

    void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      switch (propName)
      {
        case c_propPath:
          _path = serializer.ReadString();
          break;
        case c_propPreviews:
          serializer.ReadObject(_previews);
          break;
        case c_propLinkedItems:
          // Replacing the list means a reference taken from LinkedItems earlier no longer sees
          // this data.
          _linkedItems = serializer.ReadStrings();
          break;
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
