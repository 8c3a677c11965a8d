using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Framework;

namespace C1.Win.Themes
{
    /// <summary>
    /// A style of a control theme. The theme's top style names the Root path of its values in a
    /// theme file and knows its theme provider; "default" means equal to the same value in the
    /// provider's default theme.
    /// </summary>
    public abstract class BaseStyle : StyledPropertyCollection
    {
        private readonly BaseThemeProvider _provider;

        protected BaseStyle(BaseThemeProvider provider, string name, params StyledPropertyInfo[] props) : base(props)
        {
            _provider = provider;
            Name = name;
        }

        protected BaseStyle(BaseThemeProvider provider) : this(provider, null)
        {
        }

        protected BaseStyle() : base()
        {
        }

        /// <summary>Path of the theme's values in a theme, e.g. "C1Accordion".</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ExcludeFromStyledProperty]
        public string Root { get; protected set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ExcludeFromStyledProperty]
        public BaseThemeProvider ThemeProvider => _provider ?? ((TopOwner ?? this) as BaseStyle)?._provider;

        /// <summary>The same style in the provider's default theme; null in the default theme itself.</summary>
        private StyledPropertyCollection DefaultCounterpart
        {
            get
            {
                var path = new Stack<string>();
                StyledPropertyCollection c = this;
                while (c.Owner != null)
                {
                    path.Push(c.Name);
                    c = c.Owner;
                }
                var root = c as BaseStyle;
                var def = root?._provider?.DefaultTheme;
                if (def == null || def == root)
                    return null;
                StyledPropertyCollection d = def;
                while (d != null && path.Count > 0)
                    d = d.TryGetProperty(out object v, path.Pop()) ? v as StyledPropertyCollection : null;
                return d;
            }
        }

        private object Value(string name)
        {
            try { return GetProperty(name); }
            catch (UninitializedPropertyException) { return null; }
        }

        /// <summary>A value set nowhere reads as the empty value of its type (null, 0, Color.Empty).</summary>
        protected override object OnGetUninitializedProperty(string name)
        {
            Type t = GetPropertyType(name);
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        /// <summary>True when the value equals the default theme's (or, with no default theme, is not set).</summary>
        protected bool IsDefaultProperty(string name)
        {
            object value = Value(name);
            if (value is BaseStyle s)
                return s.IsDefault;
            var d = DefaultCounterpart as BaseStyle;
            if (d == null)
                return !IsInitialized(name);
            return Equals(value, d.Value(name));
        }

        [Browsable(false), ExcludeFromStyledProperty]
        public virtual bool IsDefault
        {
            get
            {
                foreach (var name in PropertyNames)
                    if (!IsDefaultProperty(name))
                        return false;
                return true;
            }
        }

        protected override void ResetProperty(string name)
        {
            var d = DefaultCounterpart;
            if (d != null && d.TryGetProperty(out object v, name) && !(v is StyledPropertyCollection))
                SetProperty(v, name);
            else
                base.ResetProperty(name);
        }

        /// <summary>Resets a property to the given value.</summary>
        protected void ResetProperty(string name, object value)
        {
            SetProperty(value, name);
        }

        /// <summary>Returns every value to the default theme's.</summary>
        public void Reset()
        {
            var d = DefaultCounterpart;
            if (d is BaseStyle ds)
            {
                Copy(ds);
                return;
            }
            BeginUpdate();
            foreach (var name in new List<string>(PropertyNames))
            {
                if (Value(name) is BaseStyle s)
                    s.Reset();
                else if (IsInitialized(name))
                    base.ResetProperty(name);
            }
            EndUpdate();
        }

        /// <summary>
        /// Makes every value equal to the source's; nested styles are copied into the existing
        /// instances.
        /// </summary>
        public virtual void Copy(BaseStyle source)
        {
            if (source == null || source == this)
                return;
            BeginUpdate();
            foreach (var name in new List<string>(PropertyNames))
            {
                if (!source.HasProperty(name))
                    continue;
                bool set = source.IsInitialized(name);
                object value = set ? source.GetProperty(name) : null;
                if (value is BaseStyle src && IsInitialized(name) && GetProperty(name) is BaseStyle dst)
                    dst.Copy(src);
                else if (set)
                    SetProperty(value, name);
                else if (IsInitialized(name) && !(GetProperty(name) is StyledPropertyCollection))
                    base.ResetProperty(name);
            }
            OnCopied(source);
            EndUpdate();
        }

        /// <summary>Copies what is kept outside the styled properties.</summary>
        protected virtual void OnCopied(BaseStyle source)
        {
        }
    }

    /// <summary>
    /// A style whose values are applied to a C1.Framework style of an element: each value goes to
    /// the framework style property of the same name and type.
    /// </summary>
    public abstract class BaseC1FrameworkStyle : BaseStyle
    {
        protected BaseC1FrameworkStyle(BaseThemeProvider provider, string name, params StyledPropertyInfo[] props) : base(provider, name, props)
        {
        }

        protected BaseC1FrameworkStyle(BaseThemeProvider provider) : base(provider)
        {
        }

        protected BaseC1FrameworkStyle() : base()
        {
        }

        /// <summary>A style of the given name that belongs to no theme provider.</summary>
        protected BaseC1FrameworkStyle(string name, params StyledPropertyInfo[] props) : base(null, name, props)
        {
        }

        /// <summary>A brush that gives the background; its BackColor stands for this style's.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ExcludeFromStyledProperty]
        public BackgroundBrushProvider BackBrushProvider { get; set; }

        protected override void OnCopied(BaseStyle source)
        {
            var bbp = (source as BaseC1FrameworkStyle)?.BackBrushProvider;
            if (bbp == null)
                BackBrushProvider = null;
            else
                (BackBrushProvider ?? (BackBrushProvider = new BackgroundBrushProvider())).Copy(bbp);
        }

        public virtual bool ApplyToStyle(C1.Framework.Style dst)
        {
            if (dst == null)
                return false;
            Type src = GetType();
            foreach (var name in PropertyNames)
            {
                PropertyInfo to = typeof(C1.Framework.Style).GetProperty(name);
                PropertyInfo from = src.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (to == null || !to.CanWrite || from == null || !to.PropertyType.IsAssignableFrom(from.PropertyType))
                    continue;
                object value;
                try { value = from.GetValue(this, null); }
                catch (TargetInvocationException ex) when (ex.InnerException is UninitializedPropertyException) { continue; }
                to.SetValue(dst, value, null);
            }
            return true;
        }
    }
}
