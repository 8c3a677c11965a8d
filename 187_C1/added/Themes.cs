// Written for the build: the gauge's theme base classes that no part holds (the bullet graph's
// styles derive from them), worked out from their callers on the gauge's own StyledPropertyCollection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Themes.Shared;

namespace C1.Win.Gauge
{
	/// <summary>
	/// A style of a control theme. Its values equal to the same style of the provider's default
	/// theme are "default"; theme lookups use the Root path.
	/// </summary>
	public abstract class BaseStyle : StyledPropertyCollection
	{
		private BaseThemeProvider _provider;
		private string _root;

		internal BaseStyle(BaseThemeProvider provider, string name, params StyledPropertyInfo[] props)
			: base(props)
		{
			_provider = provider;
			Name = name;
		}

		protected BaseStyle()
			: base()
		{
		}

		/// <summary>Path of the style's values in a theme: the owner's path plus the style's name.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ExcludeFromStyledProperty]
		public string Root
		{
			get
			{
				if (_root != null)
					return _root;
				BaseStyle owner = Owner as BaseStyle;
				return owner == null ? Name : owner.Root + @"\" + Name;
			}
			protected set { _root = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ExcludeFromStyledProperty]
		internal BaseThemeProvider ThemeProvider
		{
			get
			{
				if (_provider != null)
					return _provider;
				BaseStyle owner = Owner as BaseStyle;
				return owner == null ? null : owner.ThemeProvider;
			}
		}

		/// <summary>The same style in the provider's default theme; null in the default theme itself.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ExcludeFromStyledProperty]
		internal BaseStyle DefaultStyle
		{
			get
			{
				BaseStyle owner = Owner as BaseStyle;
				if (owner == null)
				{
					BaseThemeProvider provider = ThemeProvider;
					BaseStyle def = provider == null ? null : provider.DefaultTheme;
					return def == this ? null : def;
				}
				BaseStyle ownerDefault = owner.DefaultStyle;
				object value;
				if (ownerDefault != null && ownerDefault.TryGetProperty(out value, Name))
					return value as BaseStyle;
				return null;
			}
		}

		/// <summary>A value set nowhere reads as the empty value of its type (null, 0, Color.Empty).</summary>
		protected override object OnGetUninitializedProperty(string name)
		{
			Type t = Properties[name].PropertyInfo.PropertyType;
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}

		private object Value(string name)
		{
			object value;
			return TryGetProperty(out value, name) ? value : null;
		}

		/// <summary>True when the value equals the default style's (or, with no default style, is not set).</summary>
		protected bool IsDefaultProperty(string name)
		{
			object value = Value(name);
			BaseStyle nested = value as BaseStyle;
			if (nested != null)
				return nested.IsDefault;
			BaseStyle def = DefaultStyle;
			if (def == null)
				return !IsInitialized(name);
			return object.Equals(value, def.Value(name));
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ExcludeFromStyledProperty]
		public bool IsDefault
		{
			get
			{
				foreach (string name in Properties.Keys)
					if (!IsDefaultProperty(name))
						return false;
				return true;
			}
		}

		/// <summary>Resets a property: to the default style's value, or to the given value without one.</summary>
		protected void ResetProperty(string name, object value)
		{
			BaseStyle def = DefaultStyle;
			object v;
			if (def != null && def.TryGetProperty(out v, name) && !(v is StyledPropertyCollection))
				value = v;
			SetProperty(value, name);
		}

		/// <summary>Returns every value to the default style's.</summary>
		public void Reset()
		{
			BaseStyle def = DefaultStyle;
			if (def != null)
			{
				Copy(def);
				return;
			}
			BeginUpdate();
			foreach (string name in new List<string>(Properties.Keys))
			{
				BaseStyle nested = Value(name) as BaseStyle;
				if (nested != null)
					nested.Reset();
			}
			EndUpdate();
		}

		/// <summary>
		/// Makes every value equal to the prototype's; nested styles are copied into the existing instances.
		/// </summary>
		public virtual void Copy(BaseStyle prototype)
		{
			if (prototype == null || prototype == this)
				return;
			BeginUpdate();
			foreach (string name in new List<string>(Properties.Keys))
			{
				if (!prototype.HasProperty(name) || !prototype.IsInitialized(name))
					continue;
				object value = prototype.GetProperty(name);
				BaseStyle src = value as BaseStyle;
				BaseStyle dst = Value(name) as BaseStyle;
				if (src != null && dst != null)
					dst.Copy(src);
				else if (value is ICloneable)
					SetProperty(((ICloneable)value).Clone(), name);
				else
					SetProperty(value, name);
			}
			EndUpdate();
		}

		/// <summary>Takes the theme's values; a style without own values passes the theme to its nested styles.</summary>
		internal virtual void LoadTheme(C1ThemeProxy tp)
		{
			if (tp == null)
				return;
			BeginUpdate();
			foreach (string name in new List<string>(Properties.Keys))
			{
				BaseStyle nested = Value(name) as BaseStyle;
				if (nested != null)
					nested.LoadTheme(tp);
			}
			EndUpdate();
		}
	}

	/// <summary>
	/// The top style of a control theme.
	/// </summary>
	public abstract class BaseTheme : BaseStyle
	{
		internal BaseTheme(BaseThemeProvider provider, string name, params StyledPropertyInfo[] props)
			: base(provider, name, props)
		{
		}
	}

	/// <summary>
	/// Holds a control's current theme and its default theme (both made by CreateEmptyTheme) and
	/// loads a theme object into the current theme.
	/// </summary>
	internal abstract class BaseThemeProvider : INotifyPropertyChanged, IDisposable
	{
		private BaseStyle _current;
		private BaseStyle _default;

		protected BaseThemeProvider(Control control)
		{
			Control = control;
		}

		public Control Control { get; private set; }

		protected abstract BaseStyle CreateEmptyTheme();

		public BaseStyle DefaultTheme
		{
			get { return _default ?? (_default = CreateEmptyTheme()); }
		}

		public BaseStyle CurrentTheme
		{
			get
			{
				if (_current == null)
				{
					_current = CreateEmptyTheme();
					_current.PropertyChanged += OnCurrentThemeChanged;
				}
				return _current;
			}
		}

		public bool IsDisposed { get; private set; }

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnCurrentThemeChanged(object sender, PropertyChangedEventArgs e)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs("CurrentTheme"));
		}

		/// <summary>
		/// Resets the current theme to the default one, then loads the theme's values; null only resets.
		/// </summary>
		public void ApplyTheme(object theme)
		{
			BaseStyle current = CurrentTheme;
			current.PropertyChanged -= OnCurrentThemeChanged;
			try
			{
				current.Reset();
				if (theme != null)
					current.LoadTheme(new C1ThemeProxy(theme));
			}
			finally
			{
				current.PropertyChanged += OnCurrentThemeChanged;
			}
			OnCurrentThemeChanged(this, null);
		}

		public void Dispose()
		{
			if (IsDisposed)
				return;
			IsDisposed = true;
			if (_current != null)
			{
				_current.PropertyChanged -= OnCurrentThemeChanged;
				_current.Dispose();
			}
			if (_default != null)
				_default.Dispose();
		}
	}
}
