/*
 * Describes one control by its name, its description and the resource names of its large and small
 * images. It is filled only by deserialization, because Write throws NotSupportedException. When
 * an instance is added to a ControlInfoCollection, the collection sets its Owner.
 */
using System;
using C1.Win.C1Themes.Serialization;
using GardeRel.Utils;

namespace GardeRel.Classes
{
	public class ControlInfo : ISerializable, INamedSerializable
	{
		ControlInfoCollection _owner;
		string _name;
		string _description;
		string _largeImageResourceName;
		string _smallImageResourceName;
		ImageInfo _largeImage;
		ImageInfo _smallImage;

		#region ISerializable Members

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

		/// <summary>
		/// The explicit interface name reads and writes the same _name field as the public Name.
		/// </summary>
		string INamedSerializable.Name
		{
			get { return _name; }
			set { _name = value; }
		}

		private const string c_propDescription = "Description";
		/// <summary>
		/// The LargeImage and SmallImage elements hold resource names as strings. They are stored
		/// in the ResourceName fields, not in the ImageInfo properties.
		/// </summary>
		private const string c_propLargeImageResourceName = "LargeImage";
		private const string c_propSmallImageResourceName = "SmallImage";

		/// <summary>
		/// Only the serialized fields are cleared; Name, Owner and the ImageInfo properties are
		/// kept.
		/// </summary>
		void C1.Win.C1Themes.Serialization.ISerializable.Reset()
		{
			_description = null;
			_largeImageResourceName = null;
			_smallImageResourceName = null;
		}

		void C1.Win.C1Themes.Serialization.ISerializable.ReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			switch(propName)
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

				// Unknown elements are skipped so they don't stop reading.
				default:
					serializer.SkipCurrentElement();
					break;
			}
		}

		void C1.Win.C1Themes.Serialization.ISerializable.Write(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			throw new NotSupportedException();
		}

		void C1.Win.C1Themes.Serialization.ISerializable.AfterDeserialization(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
		}
		#endregion
	}
}
