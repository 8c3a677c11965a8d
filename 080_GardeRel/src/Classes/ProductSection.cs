/*
 * A theme section that holds a name, caption, description and a collection of control entries,
 * filled from serialized data one property at a time. SerializeReset clears these values before a
 * read. SerializeReadProp fills them by property name and passes unknown names to the base class.
 * GetThemeItem finds the matching item in a theme by using Name as a path, and Caption falls back
 * to Name when no caption was read.
 */
using System;
using System.Linq.Expressions;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Serialization;

namespace GardeRel.Classes
{
	public class ProductSection : ThemeSectionBase, INamedSerializable
	{
		const string c_propCaption = "Caption";
		const string c_propDescription = "Description";
		const string c_propControls = "Controls";

		public ProductSection()
		{
			// The collection is created once with this section as its owner and reused; a reset
			// clears it rather than replacing it.
			_controls = new ControlInfoCollection(this);
		}

		protected override void SerializeReset()
		{
			base.SerializeReset();

			_caption = null;
			_description = null;
			_controls.Clear();
		}
		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propCaption: _caption = serializer.ReadString(); break;
				case c_propDescription: _description = serializer.ReadString(); break;
				case c_propControls: serializer.ReadObject(_controls); break;

				// The theme node content is skipped; it is not kept in this section.
				case c_propThemeNode:
					serializer.SkipCurrentElement();
					break;
				default: base.SerializeReadProp(serializer, propName, type, objectName); break;
			}
		}
		public override ThemeSectionPropBag GetThemeItem(C1Theme theme)
		{
			// A found item that is not a ThemeSectionPropBag makes the cast throw
			// InvalidCastException.
			return (ThemeSectionPropBag)theme.Children.GetItemByPath(Name);
		}

		public ProductPropBag ThemeTempateItem
		{
			get
			{
				return (ProductPropBag)base.ThemeTempateItem;
			}
		}
		public ControlInfoCollection Controls
		{
			get
			{
				return _controls;
			}
		}


		#region INamedSerializable interface

		private string _name;
		/// <summary>
		/// The interface member and the public Name share _name, so a name set through the
		/// interface is the public Name and the lookup path.
		/// </summary>
		string INamedSerializable.Name 
		{
			get 
			{
				return _name;
			}
			set 
			{
				_name = value;
			}
		}

		#endregion


		#region Public members

		public string Name
		{ 
			get 
			{
				return _name;
			}
			set 
			{
				_name = value;
			}
		}
		public string Description 
		{ 
			get 
			{
				return _description;
			}
			set 
			{
				_description = value;
			}
		}
		public override string Caption 
		{ 
			get
			{
				// Example: a caption of "" with the name "Grid" yields "Grid".
				if (!string.IsNullOrEmpty(_caption))
					return _caption;
				return _name;
			}
		}
		#endregion Public members

		#region Private fields

		private string _caption;
		private string _description;
		private ControlInfoCollection _controls;

		#endregion
	}
}
