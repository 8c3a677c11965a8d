using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;
using S = C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemePropValueNotSpecifiedException : Exception
	{
		private ThemePropBase _prop;

		public ThemePropValueNotSpecifiedException(ThemePropBase prop)
			: base(String.Format(Strings.C1Theme.ThemePropValueNotSpecified, prop.FullName))
		{
			_prop = prop;
		}

		public ThemePropBase Prop
		{
			get { return _prop; }
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct RefInfo
	{
		private ThemePropBase _reference;
		private RefType _type;
		public RefInfo(ThemePropBase reference, RefType type)
		{
			_reference = reference;
			_type = type;
		}
		public ThemePropBase Reference
		{
			get { return _reference; }
		}
		public RefType Type
		{
			get { return _type; }
		}

		private static RefInfo s_Empty = new RefInfo(null, RefType.None);
		public static RefInfo Empty
		{
			get { return s_Empty; }
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PropState : ItemState
	{
		public object Value;
		public ValueSource ValueSource;

		public override bool Compare(ItemState value)
		{
			PropState ps = value as PropState;
			if (ps == null)
				return false;
			// Ref is compared by identity, and Value with Utils.IsEqual.
			return this.Ref == ps.Ref && this.ValueSource == ps.ValueSource && Utils.Utils.IsEqual(this.Value, ps.Value);
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemePropBase : ThemeItem
	{
		protected const string c_propValue = "Value";

		protected ThemePropBase()
		{
		}

		public abstract ValueConverter Converter { get; }

		public override IList<ThemeItem> GetReferences(bool directReferencesOnly)
		{
			ThemeItem item;
			if (directReferencesOnly)
			{
				item = Ref;
			}
			else
			{
				item = GetReference().Reference;
			}

			if (item == null)
			{
				return null;
			}
			else
			{
				return new ThemeItem[] { item };
			}
		}

		public override bool CanReference(ThemeItem themeItem)
		{
			if (themeItem == this)
			{
				// A property may not reference itself. Targets that are not properties, or that
				// the converter refuses, are refused too.
				return false; // avoid references on parent
			}

			// check with converter firstly to check references across types (e.g. ColorPalette and Color)
			ThemePropBase prop = themeItem as ThemePropBase;
			if (prop != null && Converter.CanReference(themeItem))
			{
				// Follows the effective references, including those inherited from a parent, so
				// cycles through parent references are refused as well.
				while (prop != null && prop != this)
				{
					prop = prop.GetReference().Reference;
				}
				return prop == null;
			}
			else
			{
				return false; // can't reference generic item - only property.
			}
		}

		protected abstract object GetValue();
		protected abstract void SetValue(object value);

		/// <summary>
		/// Converts value.
		/// </summary>
		/// <remarks>
		/// Generally it just calls Converter.ConvertFrom(value). However descendant classes can use 
		/// type conversion manipulations to get important proper value.
		/// </remarks>
		protected virtual object ConvertReferenceValue(object value)
		{
			return Converter.ConvertFrom(value);
		}

		/// <summary>Returns prop reference and flag describing type of reference.</summary>
		/// <returns>Reference or null (if no reference - DefaultValue is expected to be used).</returns>
		public virtual RefInfo GetReference()
		{
			if (Ref != null) // has own value reference
				return new RefInfo(Ref, RefType.Ref);  

			// find nearest parent with specified reference
			ThemeItem ri = Parent;
			while (ri != null && ri.Ref == null)
			{
				ri = ri.Parent;
			}
			if (ri == null)
				return RefInfo.Empty;

			// from found parent in ref's tree get the relative same prop
			ThemePropBase newRef = ri.Ref.Children.GetItemByPath(GetRelativeName(ri)) as ThemePropBase;
			if (newRef == null)
				return RefInfo.Empty;

			// check if newRef can reference (have to be in fixed theme)
			if (!this.CanReference(newRef))
				return RefInfo.Empty; // don't set - wrong reference

			return new RefInfo(newRef, RefType.ParentRef);
		}

		public virtual DefaultValue GetDefaultValue()
		{
			// The nearest ancestor that supplies a default wins. The search stops before a
			// C1Theme.
			for (ThemeItem ti = Parent; ti != null && !(ti is C1Theme); ti = ti.Parent)
			{
				DefaultValue dv = ti.GetChildPropDefaultValue(this);
				if (dv.HasValue)
				{
					return dv;
				}
			}
			return DefaultValue.NoValue;
		}

		public override ThemeItemAttrs Attrs
		{
			get { return ThemeItemAttrs.FixedChildren; }
		}

		public object Value
		{
			get { return GetValue(); }
			set { SetValue(value); }
		}

		public abstract bool IsValueConst { get; }

		public virtual bool HasValue
		{
			get
			{
				if (IsValueConst)
				{
					return true; // has own value
				}

				RefInfo ri = GetReference();
				if (ri.Reference != null && ri.Reference.HasValue)
				{
					return true; // has deeper reference with own value
				}

				return GetDefaultValue().HasValue;
			}
		}

		/// <summary>
		/// True only when the value comes from a default: there is no own value and no reference
		/// that has a value.
		/// </summary>
		public virtual bool IsValueDefault
		{
			get
			{
				if(IsValueConst)
				{
					return false; // has own value
				}

				RefInfo ri = GetReference();
				// check inherited from parent class property
				if ( ri.Reference != null && ri.Reference.HasValue)
				{
					return false; // has deeper reference with own value
				}

				return GetDefaultValue().HasValue;
			}
		}

		public override bool IsEmpty
		{
			get
			{
				if (IsValueConst)
				{
					return false; // without additional check return false because prop has value to store
				}
				return base.IsEmpty;
			}
		}

		/// <exclude/>
		public new ThemePropBase Ref
		{
			get { return (ThemePropBase)base.Ref; }
			set { base.Ref = value; }
		}
	}
}
