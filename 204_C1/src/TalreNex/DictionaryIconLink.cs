/*
 * A link either holds an icon directly or names a DictionaryIcon in the owner's dictionary. Reads
 * through Icon go to the base Data, which returns the held icon or, when none is held, calls
 * GetItemData to look the name up. Native serialization writes the base item name and then any
 * held icon under its own property id. XML serialization wraps the held icon in C1DIconData and
 * writes it only when one is present.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;
using System.Xml.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents a link to an icon in dictionary.
	/// </summary>
	[C1ClassSerialization(true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class DictionaryIconLink : DictionaryItemLink
	{
		#region Constructors

		internal DictionaryIconLink()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryIconLink"/> class with specified owner.
		/// </summary>
		/// <param name="owner">Owner of DictionaryIconLink.</param>
		public DictionaryIconLink(IDictionaryItemLinkOwner owner)
			: base(owner)
		{
		}

		#endregion

		#region Native Serialization

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;
		private const int c_pidData = c_pidFirst;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// Only a directly held icon is written. A link that only names a dictionary item
			// stores just the name from the base call.
			writer.WriteObjectPropIfNotNull(c_pidData, this.DataInt, false, true);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidData:
					// This assigns DataInt rather than Data because the Data setter clears the
					// item name the base may already have read.
					this.DataInt = reader.ReadObject(null, null, null);
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
		#endregion

		#region props

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeIcon()
		{
			return DataInt != null;
		}

		[XmlElement("Icon"), C1C1dOnlySerializable, C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DIconData _icon
		{
			get
			{
				return new C1DIconData((Icon)DataInt);
			}
			set
			{
				DataInt = value.Icon;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlIcon()
		{
			return DataInt != null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns data from source item.
		/// </summary>
		/// <returns>Item data.</returns>
		protected override object GetItemData()
		{
			if (Owner == null)
				return null;
			// The name indexer returns null for a null, empty or missing name. The cast gives null
			// when the named item is not an icon, for example a DictionaryImage.
			DictionaryIcon icon = Owner.Dictionary[this.ItemName] as DictionaryIcon;
			if (icon != null)
			{
				return icon.Icon;
			}
			return null;
		}

		/// <summary>
		/// Gets or sets icon of the item.
		/// </summary>
		public Icon Icon
		{
			get
			{
				return (Icon)this.Data;
			}
			set
			{
				// Setting an icon, even null, clears ItemName, so the link stops following the
				// dictionary entry.
				this.Data = value;
			}
		}


		#endregion
	}
}
