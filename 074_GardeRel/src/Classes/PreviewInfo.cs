/*
 * Describes one preview entry read from serialized designer data: a control type, a group number
 * and a parameter string. Caption and Tooltip read public static string properties of those names
 * from ControlType by reflection, each with a fallback. Reset clears the fields, then ReadProp
 * sets them one named element at a time; Write throws NotSupportedException.
 */
using C1.Win.Themes;
using C1.Win.Themes.Serialization;
using System;
using System.Reflection;

namespace GardeRel.Classes
{
  public class PreviewInfo : ISerializable
  {
    PreviewInfoList _owner;
    Type _controlType;
    int _previewGroup;
    string _params;

    public PreviewInfoList Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    public Type ControlType
    {
      get { return _controlType; }
      set { _controlType = value; }
    }

    public int PreviewGroup
    {
      get { return _previewGroup; }
      set { _previewGroup = value; }
    }

    public string Params
    {
      get { return _params; }
      set { _params = value; }
    }

    public string Caption
    {
      get 
      {
        // ControlType must be set or this throws; a type without a public static Caption property
        // shows its simple name.
        PropertyInfo pi = ControlType.GetProperty("Caption", BindingFlags.Static | BindingFlags.Public);
        if (pi == null)
          return ControlType.Name;
        return (string)pi.GetValue(null, null); 
      }
    }

    public string Tooltip
    {
      get
      {
        PropertyInfo pi = ControlType.GetProperty("Tooltip", BindingFlags.Static | BindingFlags.Public);
        // Falls back to Caption, so a type with neither property shows its name in both places.
        if (pi == null)
          return Caption;
        return (string)pi.GetValue(null, null);
      }
    }

    #region ISerializable Members

    void ISerializable.Reset()
    {
      _previewGroup = 0;
      _params = null;
      ControlType = null;
    }

    const string c_propControlType = "ControlType";
    const string c_propPreviewGroup = "PreviewGroup";
    const string c_propParams = "Params";

    void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      switch (propName)
      {
        case c_propControlType:
          ControlType = serializer.ReadType();
          break;
        case c_propPreviewGroup:
          _previewGroup = serializer.ReadInt();
          break;
        case c_propParams:
          _params = serializer.ReadString();
          break;
        default:
          // Unknown elements are skipped so reading continues with the next one.
          serializer.SkipCurrentElement();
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
