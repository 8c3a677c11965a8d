/*
 * Holds the ControlInfo items read from serialization, and each child element becomes one item
 * whose Owner is set to this collection. Writing is not supported.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;

namespace GardeRel.Classes
{
	public class ControlInfoCollection : List<ControlInfo>, ISerializable
	{
		ProductSection _owner;

		public ControlInfoCollection() : base () {}
		public ControlInfoCollection(ProductSection owner) : this()
		{
			_owner = owner;
		}

		/// <summary>
		/// This hides List.Add rather than overriding it, so adding through a
		/// List&lt;ControlInfo&gt; or IList reference skips setting Owner.
		/// </summary>
		public new void Add(ControlInfo item)
		{
			item.Owner = this;

			base.Add (item);
		}

		public ProductSection Owner
		{
			get
			{
				return _owner;
			}
		}

		#region ISerializable Members

		void ISerializable.Reset()
		{
			Clear();
		}

		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			ControlInfo item = serializer.ReadObject () as ControlInfo;

			Add (item);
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
