/*
 * Adapts three different editing targets to one interface that the theme tree editors use to read
 * a value, set it, point it at a reference or clear it. ThemeItemEditorLink forwards to a
 * ThemeItemEditor that may cover several items at once. ThemePropDirectLink changes one property
 * through the ThemeHandler. SimpleLink changes nothing in the theme and only holds a
 * ThemeValueInfo in memory. All three report CanBeEmpty as false and test references with
 * CheckThemeSection before asking their targets.
 */
using System;
using C1.Win.C1Themes;
using GardeRel.Classes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public abstract class ThemeTreeEditorLinkBase
	{
		protected ThemeTreeEditorLinkBase()
		{
		}

		public abstract object LinkedObject
		{
			get;
		}

		public abstract ThemeHandler ThemeHandler
		{
			get;
		}

		public abstract ThemeSectionPropBag ThemeSection
		{
			get;
		}

		public abstract ThemePropBase ThemeProp
		{
			get;
		}

		public abstract ValueConverter Converter
		{
			get;
		}

		public abstract ThemeValueInfo GetValueInfo();

		public abstract void SetValue(object value);

		public abstract void SetRef(ThemeItem themeItem);

		public abstract void SetEmpty();

		public abstract bool CanBeEmpty();

		public abstract bool CanReference(ThemeItem themeItem);

		/// <summary>
		/// A reference is allowed only when this link has a section and the target item has one
		/// too. The target's section must either equal this section or be a
		/// BaseThemePropertiesPropBag, which any section may reference. For example, a link whose
		/// editor spans items from two sections has a null section, so it can reference nothing.
		/// </summary>
		protected bool CheckThemeSection(ThemeItem themeItem)
		{
			if(this.ThemeSection == null)
				return false;
			ThemeSectionPropBag section = themeItem.ThemeSection;
			if(section == null || !(section is BaseThemePropertiesPropBag) && section != this.ThemeSection)
				return false;
			return true;
		}

		public Type GetEnumType()
		{
			return this.Converter.GetEnumType();
		}
	}

	public class ThemeItemEditorLink : ThemeTreeEditorLinkBase
	{
		private ThemeItemEditor _editor;
		private ThemeSectionPropBag _themeSection;

		public ThemeItemEditorLink(ThemeItemEditor editor)
		{
			_editor = editor;

			// The link's section is the one shared by all edited items, or null when they differ;
			// ThemeItems must hold at least one item or the indexing throws.
			_themeSection = _editor.ThemeItems[0].ThemeSection;

			for(int i = 1; i < _editor.ThemeItems.Count; i++)
			{
				if(_editor.ThemeItems[i].ThemeSection != _themeSection)
				{
					_themeSection = null;
					break;
				}
			}
		}

		public override object LinkedObject
		{
			get { return _editor; }
		}

		public override ThemeHandler ThemeHandler
		{
			get { return _editor.ThemeHandler; }
		}

		public override ThemeSectionPropBag ThemeSection
		{
			get { return _themeSection; }
		}

		public override ThemePropBase ThemeProp
		{
			// The first item stands for the whole selection; this is null when that item is not a
			// ThemePropBase, and Converter is then null too.
			get { if(_editor != null) return _editor.ThemeItems[0] as ThemePropBase; return null; }
		}

		public override ValueConverter Converter
		{
			get { if(this.ThemeProp != null) return this.ThemeProp.Converter; return null; }
		}

		public override ThemeValueInfo GetValueInfo()
		{
			return _editor.GetValue();
		}

		public override void SetValue(object value)
		{
			_editor.SetValue(value);
		}

		public override void SetRef(ThemeItem themeItem)
		{
			_editor.SetRef(themeItem);
		}

		public override void SetEmpty()
		{
			// Every item in the editor's selection is cleared through the handler rather than
			// through the editor.
			this.ThemeHandler.MakeItemsEmpty(_editor.ThemeItems, false);
		}

		public override bool CanBeEmpty()
		{
			return false;
		}

		public override bool CanReference(ThemeItem themeItem)
		{
			if(!this.CheckThemeSection(themeItem))
				return false;
			foreach(ThemeItem item in _editor.ThemeItems)
			{
				if(!item.CanReference(themeItem))
					return false;
			}
			return true;
		}
	}

	public class ThemePropDirectLink : ThemeTreeEditorLinkBase
	{
		private ThemeHandler _themeHandler;
		private ThemePropBase _themeProp;
		private ThemeSectionPropBag _themeSection;

		public ThemePropDirectLink(ThemeHandler themeHandler, ThemePropBase themeProp)
		{
			_themeHandler = themeHandler;
			_themeProp = themeProp;
            _themeSection = _themeProp.ThemeSection;
		}

		public override object LinkedObject
		{
			get { return _themeProp; }
		}

		public override ThemeHandler ThemeHandler
		{
			get { return _themeHandler; }
		}

		public override ThemeSectionPropBag ThemeSection
		{
			get { return _themeSection; }
		}

		public override ThemePropBase ThemeProp
		{
			get { return _themeProp; }
		}

		public override ValueConverter Converter
		{
			get { return _themeProp.Converter; }
		}

		public override ThemeValueInfo GetValueInfo()
		{
			return ThemeValueInfo.Create(_themeProp);
		}

		public override void SetValue(object value)
		{
			this.ThemeHandler.ChangePropValue(_themeProp, value);
		}

		public override void SetRef(ThemeItem themeItem)
		{
			// The single property is wrapped in an array so the handler's multi-item reference
			// change applies to it.
			this.ThemeHandler.ChangeItemsReference(new ThemeItem[] { _themeProp }, themeItem);
		}

		public override void SetEmpty()
		{
			this.ThemeHandler.MakeItemsEmpty(new ThemeItem[] { _themeProp }, false);
		}

		public override bool CanBeEmpty()
		{
			return false;
		}

		public override bool CanReference(ThemeItem themeItem)
		{
			return this.CheckThemeSection(themeItem) && _themeProp.CanReference(themeItem);
		}
	}

	public class SimpleLink : ThemeTreeEditorLinkBase
	{
		private ThemeHandler _themeHandler;
		private ThemeSectionPropBag _themeSection;
		private ValueConverter _converter;
		private ThemeValueInfo _themeValueInfo;

		public SimpleLink(ThemeHandler themeHandler, ThemeSectionPropBag themeSection, ValueConverter converter, ThemeValueInfo themeValueInfo)
		{
			_themeHandler = themeHandler;
			_themeSection = themeSection;
			_converter = converter;
			_themeValueInfo = themeValueInfo;
		}

		public override object LinkedObject
		{
			get { return null; }
		}

		public override ThemeHandler ThemeHandler
		{
			get { return _themeHandler; }
		}

		public override ThemeSectionPropBag ThemeSection
		{
			get { return _themeSection; }
		}

		public override ThemePropBase ThemeProp
		{
			get { return null; }
		}

		public override ValueConverter Converter
		{
			get { return _converter; }
		}

		public override ThemeValueInfo GetValueInfo()
		{
			return _themeValueInfo;
		}

		public override void SetValue(object value)
		{
			// The value passes through the converter first, so it is stored in the converter's
			// form.
			_themeValueInfo = new ThemeValueInfo(this.Converter.ConvertFrom(value));
		}

		public override void SetRef(ThemeItem themeItem)
		{
			if(themeItem == null)
			{
				_themeValueInfo = ThemeValueInfo.NoValue;
				return;
			}
			// The item is cast to ThemePropBase, which throws for any other kind; a target with no
			// value still records the reference, with a null value and type NoValue.
			ThemePropBase themeProp = (ThemePropBase)themeItem;
			if(themeProp.HasValue)
				_themeValueInfo = new ThemeValueInfo(this.Converter.ConvertFrom(themeProp.Value), themeItem, ThemeValueType.Ref);
			else
				_themeValueInfo = new ThemeValueInfo(null, themeItem, ThemeValueType.NoValue);
		}

		public override void SetEmpty()
		{
			_themeValueInfo = ThemeValueInfo.NoValue;
		}

		public override bool CanBeEmpty()
		{
			return false;
		}

		public override bool CanReference(ThemeItem themeItem)
		{
			return this.CheckThemeSection(themeItem) && this.Converter.CanReference(themeItem);
		}
	}
}
