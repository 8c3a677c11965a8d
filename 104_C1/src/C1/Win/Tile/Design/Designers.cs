/*
 * Provides type converters for design-time property editing of tiles. One converter lets an object
 * expand into its properties while showing its short type name as text. The other two are
 * reference converters that fill the drop-down list from the owning tile control: one lists its
 * groups, the other its templates. The template converter also maps a null reference to and from a
 * localized default label. Both reference converters let the referenced object expand by returning
 * its own properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Reflection;

using C1.Win.Tile;
using C1.Win.Tile.Localization;

namespace C1.Win.Tile.Design
{
	#region GenericExpandableConverter
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class GenericExpandableConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// Returning false for strings stops the value from being parsed from typed text, so it can
		/// only be expanded or chosen; other source types go to the base converter.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return false;

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			// A null value or a non-string target goes to the base converter.
			if (destinationType.Equals(typeof(string)) && (value != null))
			{
				string type = value.GetType().ToString();

				// The text after the last dot is used, so "C1.Win.Tile.Group" shows as "Group", a
				// nested "A.B+C" shows as "B+C", and a name with no dot is returned whole.
				int nextDot = type.LastIndexOf('.');
				if (nextDot != -1)
				{
					return type.Substring(nextDot + 1);
				}
				else
				{
					return type;
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
    }
	#endregion GenericExpandableConverter

	#region GroupRefConverter
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class GroupRefConverter : ReferenceConverter
	{
		public GroupRefConverter()
			: base(typeof(Group))
		{
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Lets the referenced group expand in the grid by returning that group's own
			// properties.
			return TypeDescriptor.GetProperties(value, attributes);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				ArrayList list = new ArrayList();
				// An instance that is not a Tile, or a tile with no group or control, yields an
				// empty list here rather than the base converter's list.
				Tile tile = context.Instance as Tile;
				if (tile != null && tile.Group != null)
				{
					C1TileControl tileControl = tile.Group.TileControl;
					if (tileControl != null)
					{
						// Lists every group of the control, including the tile's current one.
						list.AddRange(tileControl.Groups);
					}
				}

				return new StandardValuesCollection(list);
			}

			return base.GetStandardValues (context);
		}

	}
	#endregion GroupRefConverter

	#region TemplateRefConverter
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class TemplateRefConverter : ReferenceConverter
	{
		/// <summary>
		/// Read once when the type is first used, so the label keeps the UI culture in effect at
		/// that time.
		/// </summary>
		private static readonly string DefaultTemplateText = DesignStrings.DefaultItem;

		public TemplateRefConverter()
			: base(typeof(Template))
		{
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Trimming lets padded text such as " (default) " still match, and the match maps to a
			// null template.
			if (value is string && ((string)value).Trim() == DefaultTemplateText)
				return null;

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Null shows as the default label, which ConvertFrom turns back into null.
			if (value == null && destinationType == typeof(string))
				return DefaultTemplateText;

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(value, attributes);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				ArrayList list = new ArrayList();
				// The leading null entry puts the default label at the top of the drop-down,
				// through ConvertTo.
				list.Add(null);

				Tile tile = context.Instance as Tile;
				if (tile != null && tile.Group != null)
				{
					C1TileControl tileControl = tile.Group.TileControl;
					if (tileControl != null)
					{
						list.AddRange(tileControl.Templates);
					}
				}

				return new StandardValuesCollection(list);
			}

			return base.GetStandardValues (context);
		}
	}
	#endregion TemplateRefConverter
}
