/*
 * Describes one control entry: a name, a description, and the resource names of its large and
 * small images, filled in from serialized data. The serializer sets the name through
 * INamedSerializable and the three strings through ReadProp, while Write emits nothing. The
 * LargeImage and SmallImage objects are not touched by the serialization members.
 */
using C1.Win.Themes.Serialization;
using GardeRel.Utils;

namespace GardeRel.Classes
{
   public class ControlInfo : ISerializable, INamedSerializable
   {
      /// <summary>
      /// Set by ControlInfoCollection.Add to the collection the entry was added to.
      /// </summary>
      private ControlInfoCollection _owner;
      private string _name;
      private string _description;
      private string _largeImageResourceName;
      private string _smallImageResourceName;

      private ImageInfo _largeImage;
      private ImageInfo _smallImage;

      public ControlInfoCollection Owner
      {
         get { return _owner; }
         set { _owner = value; }
      }
      public string Name
      {
         get { return _name; }
         set { _name = value; }
      }
      public string Description
      {
         get { return _description; }
         set { _description = value; }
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
      public ImageInfo LargeImage
      {
         get { return _largeImage; }
         set { _largeImage = value; }
      }
      public ImageInfo SmallImage
      {
         get { return _smallImage; }
         set { _smallImage = value; }
      }
      #region INamedSerializable

      /// <summary>
      /// Shares _name with the public Name property, so a name set by the serializer is visible
      /// through Name.
      /// </summary>
      string INamedSerializable.Name
      {
         get { return _name; }
         set { _name = value; }
      }

      #endregion

      #region ISerializable

      /// <summary>
      /// Clears only the three serialized strings; the name, owner and image objects keep their
      /// values.
      /// </summary>
      void ISerializable.Reset()
      {
         _description = null;
         _largeImageResourceName = null;
         _smallImageResourceName = null;
      }

      const string c_propDescription = "Description";
      /// <summary>
      /// The element names LargeImage and SmallImage map to the resource-name strings, not to the
      /// ImageInfo properties with the same names.
      /// </summary>
      const string c_propLargeImageResourceName = "LargeImage";
      const string c_propSmallImageResourceName = "SmallImage";
      void ISerializable.ReadProp(Serializer serializer, string propName, System.Type type, string objectName)
      {
         switch (propName)
         {
            case c_propDescription:
               _description = serializer.ReadString();
               break;
            case c_propLargeImageResourceName:
               _largeImageResourceName = serializer.ReadString();
               break;
            case c_propSmallImageResourceName:
               _smallImageResourceName = serializer.ReadString();
               break;
            default:
               // Unknown elements are skipped, so extra data in the file is ignored.
               serializer.SkipCurrentElement();
               break;
         }
      }

      void ISerializable.Write(Serializer serializer)
      {
      }

      void ISerializable.AfterDeserialization(Serializer serializer)
      {
      }

      #endregion
   }
}
