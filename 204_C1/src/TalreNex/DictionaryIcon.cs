using System.Drawing;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents an icon in dictionary.
	/// </summary>
	[C1ClassSerialization(true)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class DictionaryIcon : DictionaryItem
	{
		private Icon _icon;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryIcon"/> class.
		/// </summary>
		public DictionaryIcon()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryIcon"/> class with specified name.
		/// </summary>
		/// <param name="name">Name of dictionary item.</param>
		public DictionaryIcon(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryIcon"/> class with specified name and icon.
		/// </summary>
		/// <param name="name">Name of dictionary item.</param>
		/// <param name="icon">Icon of dictionary item.</param>
		public DictionaryIcon(string name, Icon icon)
			: base(name)
	{
		_icon = icon;
	}

		#endregion
		#region Native Serialization

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;
		/// <summary>
		/// Uses the same 1001 base as DictionaryImage; the ids only need to be unique within one
		/// class chain.
		/// </summary>
		private const int c_pidIcon = c_pidFirst;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// A null icon writes nothing, so it reads back as null.
			writer.WriteIconPropIfNotNull(c_pidIcon, _icon);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
			case c_pidIcon:
				_icon = reader.ReadIcon();
				break;
			default:
				// Unknown ids fall through to the base reader for the inherited name properties.
				base.NS_DeserializeProp(reader);
				break;
			}
		}
		#endregion

		#region Props

		[XmlElement("Icon"), C1C1dOnlySerializable, C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DIconData _iconData
		{
			get
			{
				return new C1DIconData(_icon);
			}
			set
			{
				_icon = value.Icon;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeIcon()
		{
			// Leaves out the XML "Icon" element when no icon is set.
			return _icon != null;
		}


		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlIcon()
		{
			return _icon != null;
		}
		#endregion

		#region methods
		/// <summary>
		/// Assigns a specified <see cref="NamedCollectionItem"/> to current <see cref="NamedCollectionItem"/>.
		/// </summary>
		/// <param name="source">The <see cref="NamedCollectionItem"/> to assign from.</param>
		public override void AssignFrom(NamedCollectionItem source)
		{
			// Sources that are not DictionaryIcon leave this item untouched.
			DictionaryIcon ic = source as DictionaryIcon;
			if (ic != null)
			{
				if (ic._icon == null)
				{
					_icon = null;
				}
				else
				{
					// Clones so that source and copy never share a single Icon instance.
					_icon = (Icon)ic._icon.Clone();
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets image of the item.
		/// </summary>
		public Icon Icon
		{
			get { return _icon; }
			set { _icon = value; }
		}
		#endregion

	}
}
