/*
 * Serves as the base for a theme designer section: derived classes map a C1Theme to the section's
 * item through GetThemeItem and supply a Caption, while this class holds image info and image
 * resource names. The explicit ISerializable members forward to protected virtual methods, so
 * derived classes can extend Reset and ReadProp and pass the remaining names to this base. Reading
 * a ThemeItemDesignerInfoList element moves its entries into the shared
 * DesignerData.ThemeItemDesignerInfoList.
 */
using GardeRel.Utils;
using C1.Win.Themes;
using C1.Win.Themes.Serialization;
using System;

namespace GardeRel.Classes
{
  public abstract class ThemeSectionBase : ISerializable
  {
    ImageInfo _smallImage, _largeImage;
    string _largeImageResourceName, _smallImageResourceName;

    public abstract ThemeSectionPropBag GetThemeItem(C1Theme theme);

    public ThemeSectionBase()
    { }

    public abstract string Caption
    {
      get;
    }

    /// <summary>
    /// Only the resource names are cleared; SmallImage and LargeImage keep their values.
    /// </summary>
    protected virtual void SerializeReset()
    {
      _largeImageResourceName = null;
      _smallImageResourceName = null;
    }

    const string c_propLargeImageResourceName = "LargeImage";
    const string c_propSmallImageResourceName = "SmallImage";
    const string c_propThemeItemDesignerInfoList = "ThemeItemDesignerInfoList";
    /// <summary>
    /// The base switch has no case for this name, so a derived override must handle ThemeNode
    /// itself; if it is passed to the base, reading throws.
    /// </summary>
    protected const string c_propThemeNode = "ThemeNode";

    protected virtual void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      switch (propName)
      {
        case c_propLargeImageResourceName:
          _largeImageResourceName = serializer.ReadString();
          break;
        case c_propSmallImageResourceName:
          _smallImageResourceName = serializer.ReadString();
          break;
        case c_propThemeItemDesignerInfoList:
          // Entries are read into a temporary list first and then added to the shared list one by
          // one.
          ThemeItemDesignerInfoList tidi_list = new ThemeItemDesignerInfoList();
          serializer.ReadObject(tidi_list);
          foreach(ThemeItemDesignerInfo tidi in tidi_list)
          {
            DesignerData.ThemeItemDesignerInfoList.Add(tidi);
          }
          break;
        default:
          // Any name not matched here stops reading with an error, so derived overrides must
          // handle their own names before calling this.
          throw new SerializerException(serializer.Reader);
      }
    }

    protected virtual void SerializeWrite(Serializer serializer)
    {
      throw new NotSupportedException();
    }

    public ImageInfo SmallImage
    {
      get 
      {
        return _smallImage;
      }
      set 
      { 
        _smallImage = value; 
      }
    }

    public ImageInfo LargeImage
    {
      get
      {
        return _largeImage;
      }
      set
      {
        _largeImage = value;
      }
    }

    public string LargeImageResourceName
    {
      get { return _largeImageResourceName; }
      set { _largeImageResourceName = value; }
    }

    public string SmallImageResourceName
    {
      get { return _smallImageResourceName; }
      set { _smallImageResourceName = value; }
    }

    /// <summary>
    /// Looked up in DesignerData.ThemeTemplate on each get rather than stored.
    /// </summary>
    public ThemeItem ThemeTempateItem
    {
      get { return GetThemeItem(DesignerData.ThemeTemplate); }
    }

    #region ISerializable Members

    void ISerializable.Reset()
    {
      SerializeReset();
    }

    void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      SerializeReadProp(serializer, propName, type, objectName);
    }

    void ISerializable.Write(Serializer serializer)
    {
      SerializeWrite(serializer);
    }

    void ISerializable.AfterDeserialization(Serializer serializer)
    {
    }

    #endregion
  }
}
