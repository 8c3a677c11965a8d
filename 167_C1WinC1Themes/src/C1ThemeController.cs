/*
 * Keeps a process-wide registry of named themes and a list of live controller instances, and
 * applies themes to Windows Forms controls and other objects. Themes come from resources whose
 * names end in ".c1theme" or ".c1themez", from streams and files, and from the appSettings key
 * that sets the application theme. Each controller records its extended controls through weak
 * references, each with a theme name, optional settings and the resolved theme. A control whose
 * name is "(default)" follows the controller's Theme, or the application theme when that is null.
 * Applying to an object first calls its own ThemeChanged(object) method, found by reflection;
 * otherwise a per-type proxy sets standard properties. Resource themes load lazily and are dropped
 * again once no controller or the application uses them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections.ObjectModel;
using System.IO;
using C1.Win.C1Themes.Design;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Utils;
using System.Linq;
using C1.Util.Licensing;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Represents a component used to load and apply themes to controls at design and runtime.
    /// </summary>
    [LicenseProvider, ProvideProperty("Theme", typeof(object)), ProvideProperty("ThemeSettings", typeof(object)), C1Description("C1ThemeController", "Represents a component used to load and apply themes to controls at design and runtime.")]
    [ToolboxBitmap(typeof(C1ThemeController), "C1ThemeController.png")]
    [Designer(typeof(C1ThemeControllerDesigner))]
    public class C1ThemeController : Component, IExtenderProvider, ISupportInitialize
    {
        /// <summary>
        /// Passed as the second argument to WarningForm.ShowWarning when the theme named in the
        /// configuration cannot be set as the application theme.
        /// </summary>
        internal const string c_RegThemeCanNotBeUsedWarning = @"Software\VelteNor\C1Themes\ThemeCanNotBeUsedWarning";
        /// <summary>
        /// The object's type name is appended to this prefix, for example prefix + "TextBox". Each
        /// control type therefore gets its own second argument when ApplyThemeToObject reports a
        /// version mismatch.
        /// </summary>
        internal const string c_VersionWarningregistryKeyPrefix = @"Software\VelteNor\C1Themes\VersionWarning";
        /// <summary>
        /// Matches any resource name that has at least one character, then a dot, then "c1theme"
        /// with an optional trailing "z", in any letter case. For example "App.Themes.Blue.c1theme"
        /// and "x.C1THEMEZ" match, while "Blue.c1theme.bak" does not, because of the end anchor.
        /// </summary>
        private const string c_ResourceRegex = @".+\.(?i)c1themez?$";

        /// <summary>
        /// Specifies the name of the default theme for the <see cref="C1ThemeController"/> object.
        /// </summary>
        public const string DefaultThemeName = "(default)";

        /// <summary>
        /// Specifies that no theme is used for the <see cref="C1ThemeController"/> object.
        /// </summary>
        public const string NoTheme = "(none)";

        /// <summary>
        /// Guards s_Controllers. UnregisterTheme and UnloadUnusedThemes both take s_ThemesLock
        /// first and s_ControllersLock inside it, so any new code that holds both locks should keep
        /// that order.
        /// </summary>
        private static object s_ControllersLock;
        /// <summary>
        /// Guards s_Themes. Monitor locks are reentrant, so RegisterThemes can call
        /// IsThemeRegistered while it already holds this lock.
        /// </summary>
        private static object s_ThemesLock;
        /// <summary>
        /// Every constructed controller until it is disposed. Application-theme changes,
        /// unregistering and unloading walk this list to find which themes are still in use.
        /// </summary>
        private static List<C1ThemeController> s_Controllers;
        /// <summary>
        /// Holders keyed by theme name. The name must be unique, because adding a holder with a
        /// duplicate key throws.
        /// </summary>
        private static ThemeHolderCollection s_Themes;
        /// <summary>
        /// Names that were requested through GetThemeByName or SetApplicationTheme but were not
        /// registered. RegisterTheme(Stream, C1ThemeFormat) removes a name from this list once a
        /// theme with that name is registered.
        /// </summary>
        private static List<string> s_UnregisteredThemes;
        /// <summary>
        /// Full names of the assemblies whose configuration files the instance constructor has
        /// already read. Because of this list, each assembly is read at most once while no
        /// application theme is set.
        /// </summary>
        private static List<string> s_CheckedAssemblies;
        /// <summary>
        /// Theme object used by controllers whose Theme is "(default)". It is null when the
        /// application theme is a none-like name or has never been set.
        /// </summary>
        private static C1Theme s_ApplicationTheme;
        /// <summary>
        /// Settings handed to C1ThemeExtension.ApplySettings with s_ApplicationTheme each time a
        /// default-named control is themed from it.
        /// </summary>
        private static C1ThemeSettings s_ApplicationThemeSettings;
        private static string s_ApplicationThemeName;
        /// <summary>
        /// Maps exact control types to the proxies that theme them. GetThemeProxy walks the base
        /// types, so a subclass of TextBox resolves to the TextBox entry.
        /// </summary>
        private static Dictionary<Type, ThemeProxyBase> s_ThemeProxies;

        private static ApplicationThemeEventHandler s_ApplicationThemeChanging;
        private static ApplicationThemeEventHandler s_ApplicationThemeChanged;

        /// <summary>
        /// True between BeginInit and EndInit. While it is set, theme lookups do not throw and
        /// themes are recorded without being applied. EndInit then applies everything with a forced
        /// update.
        /// </summary>
        private bool _initialize;
        /// <summary>
        /// One entry per extended object. SetControlTheme adds entries, and assigning a none-like
        /// theme name removes them. UpdateAttachedControls prunes entries whose control was
        /// collected or disposed.
        /// </summary>
        private List<AttachedControl> _attachedControls = new List<AttachedControl>();

        /// <summary>
        /// Resolved theme for _themeName. It is null for none-like names, and also for "(default)"
        /// when no application theme is set.
        /// </summary>
        private C1Theme _theme;
        /// <summary>
        /// Starts as "(default)". It can also be "(none)", null or empty, which all count as no
        /// theme, or the name of a registered theme.
        /// </summary>
        private string _themeName;
        private ThemeEventHandler _themeChanging;
        private ThemeEventHandler _themeChanged;
        private ObjectThemeEventHandler _objectThemeChanging;
        private ObjectThemeEventHandler _objectThemeChanged;
        private ObjectThemeEventHandler _objectThemeApplying;
        private ObjectThemeEventHandler _objectThemeApplied;

        /// <summary>
        /// Initialization order matters here. The proxy table and the built-in themes must exist
        /// before assemblies are scanned and before the configured application theme is looked up
        /// by name in s_Themes.
        /// </summary>
        static C1ThemeController()
        {
            s_ControllersLock = new object();
            s_ThemesLock = new object();
            s_UnregisteredThemes = new List<string>();
            s_CheckedAssemblies = new List<string>();

            lock (s_ControllersLock)
            {
                s_Controllers = new List<C1ThemeController>();
            }

            // The keys are exact types. Each type may appear once, because Dictionary.Add throws
            // on a duplicate key.
            s_ThemeProxies = new Dictionary<Type, ThemeProxyBase>();
            s_ThemeProxies.Add(typeof(Panel), ContainerThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(UserControl), ContainerThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(SplitContainer), ContainerThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(Form), ContainerThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(GroupBox), ContainerThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(TextBox), EditorThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(ComboBox), EditorThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(ListBox), EditorThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(CheckedListBox), EditorThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(NumericUpDown), EditorThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(DomainUpDown), EditorThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(MaskedTextBox), EditorThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(Button), ButtonThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(CheckBox), CheckBoxThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(RadioButton), RadioButtonThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(Label), LabelThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(LinkLabel), LinkLabelThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(ListView), ListViewThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(TreeView), TreeViewThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(TrackBar), TrackBarThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(Splitter), SplitterThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(PropertyGrid), PropertyGridThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(ToolStrip), ToolStripThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(StatusStrip), StatusStripThemeProxy.Instance);
            s_ThemeProxies.Add(typeof(DataGridView), DataGridViewThemeProxy.Instance);

            // Runs first because LoadThemes replaces s_Themes with a new collection. Any
            // registration done before this call would be lost.
            LoadThemes();

            // load application theme from app.config
            {
                Assembly currentAssembly = GetCurrentAssembly();
                Assembly entryAssembly = Assembly.GetEntryAssembly();

                if (entryAssembly != null)
                {
                    // register themes from entry assembly and app.config
                    RegisterThemes(entryAssembly);

                    // When the entry assembly does not reference this assembly directly, for
                    // example when an intermediate library uses the controller, every loaded
                    // assembly that does reference it is scanned for theme resources as well.
                    if (entryAssembly.GetReferencedAssemblies().FirstOrDefault(name => AssemblyName.ReferenceMatchesDefinition(name, currentAssembly.GetName())) == null)
                    {
                        // register themes from all assemblies that reference current assembly
                        foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(asm => asm.GetReferencedAssemblies().FirstOrDefault(name => AssemblyName.ReferenceMatchesDefinition(name, currentAssembly.GetName())) != null))
                        {
                            RegisterThemes(asm);
                        }
                    }
                }

                // ApplicationTheme is still null unless something already set it. A
                // ConfigurationErrorsException leaves config null, and GetApplicationTheme then
                // does nothing.
                if (ApplicationTheme == null)
                {
                    Configuration config = null;
                    try
                    {
                        config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    }
                    catch (ConfigurationErrorsException)
                    {
                        // cannot read app.config
                    }
                    GetApplicationTheme(config, false);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeController"/> class.
        /// </summary>
        public C1ThemeController()
        {
            // Called for its side effect of setting CurrentAssemblyName, which the version
            // warnings in ApplyThemeToObject format into their messages.
            GetCurrentAssembly();
            ProviderInfo.Validate(typeof(C1ThemeController), this);
            _themeName = DefaultThemeName;

            // The assembly that constructs the controller, typically a form's designer code. Its
            // own configuration file is consulted when the entry assembly's file gave no
            // application theme.
            Assembly calledAssembly = Assembly.GetCallingAssembly();

            // The FullName check makes a second controller from the same assembly skip this
            // lookup. A failed lookup is therefore not retried for that assembly.
            if (ApplicationTheme == null && !s_CheckedAssemblies.Contains(calledAssembly.FullName))
            {
                s_CheckedAssemblies.Add(calledAssembly.FullName);

                // load application theme from app.config of calling assembly
                Configuration config = null;
                try
                {
                    config = ConfigurationManager.OpenExeConfiguration(calledAssembly.Location);
                }
                catch (ConfigurationErrorsException)
                {
                    // cannot read app.config
                }
                GetApplicationTheme(config, false);
            }

            // Registers the instance so that static operations can reach it. Dispose removes it
            // again.
            lock (s_ControllersLock)
            {
                s_Controllers.Add(this);
            }
        }

        #region Serialization

        /// <summary>
        /// Resets <see cref="Theme" /> property to its default value.
        /// </summary>
        protected void ResetTheme()
        {
            Theme = DefaultThemeName;
        }

        /// <summary>
        /// Determines whether <see cref="Theme" /> property should be serialized.
        /// </summary>
        protected bool ShouldSerializeTheme()
        {
            // Any name other than "(default)" is written, including "(none)", which gives a null
            // _theme.
            return !IsDefaultThemeName(_themeName);
        }

        /// <summary>
        /// Determines whether <see cref="ThemeSettings" /> property should be serialized.
        /// </summary>
        protected bool ShouldSerializeThemeSettings()
        {
            // Settings are only written for a named theme. With "(default)" the controller's
            // settings come from the application settings, which SetApplicationTheme pushes into
            // every default-named controller.
            return ThemeSettings != null && !IsDefaultThemeName(Theme);
        }

        /// <summary>
        /// Resets <see cref="ThemeSettings" /> property to its default value.
        /// </summary>
        protected void ResetThemeSettings()
        {
            // With "(default)" the reset copies the current application settings. Leaving null
            // there would drop the settings that default-named controls pass to ApplySettings.
            if (IsDefaultThemeName(Theme))
            {
                ThemeSettings = s_ApplicationThemeSettings;
                return;
            }
            ThemeSettings = null;
        }

        /// <summary>
        /// Determines whether a control is preview control placed inside <c>C1PrintPreviewControl</c>.
        /// </summary>
        public static bool IsPreviewControlInsideC1PrintPreviewControl(object obj)
        {
            // Returns true only for one of four specific pane types, matched by full type name,
            // that sits anywhere below an ancestor whose full type name matches the preview
            // control. Such panes are excluded from extension.
            Control control = obj as Control;
            if (control == null)
            {
                return false;
            }
            string controlName = control.GetType().FullName;
            if (controlName != "C1.Win.FenleVel.FenleVelPane" && controlName != "C1.Win.FenleVel.FenleVelOutlineView"
                && controlName != "C1.Win.FenleVel.FenleVelTextSearchPanel" && controlName != "C1.Win.FenleVel.FenleVelThumbnailView")
            {
                return false;
            }

            // Walks up the parent chain until it runs out. A pane that is not yet parented
            // therefore returns false.
            control = control.Parent;
            while (control != null)
            {
                if (control.GetType().FullName == "C1.Win.FenleVel.C1PrintPreviewControl")
                {
                    return true;
                }
                control = control.Parent;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the VelteNor theme controller can extend a specified object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanExtend(object extendee)
        {
            // Null objects and the excluded preview panes are rejected. Any other object qualifies
            // if it has a ThemeChanged(object) method or a registered proxy for its type or a base
            // type.
            if (extendee == null)
            {
                return false;
            }
            if (IsPreviewControlInsideC1PrintPreviewControl(extendee))
            {
                return false;
            }
            return IsObjectThemeable(extendee);
        }

        /// <summary>
        /// Determines whether the property set on the specified object with the set value should be serialized.
        /// </summary>
        /// <param name="control">The control to check.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTheme(object control)
        {
            // An object that was never attached, or was removed by a none-like name, is not
            // serialized.
            int index = GetIndexOfAttachedControl(control);
            return index >= 0 && !IsNoThemeName(_attachedControls[index].ThemeName);
        }

        /// <summary>
        /// Resets the property value for the specified control to its default value.
        /// </summary>
        /// <param name="control">The control to reset.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTheme(object control)
        {
            // Resetting means following the controller's Theme again, not removing the control. A
            // control that is not yet attached gets a new entry.
            SetControlTheme(control, DefaultThemeName);
        }

        /// <summary>
        /// Gets the name of the theme applied to the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        [Editor(typeof(ThemePropertyEditor), typeof(UITypeEditor))]
        [C1Category("Themes")]
        [C1Description("C1ThemeController.ControlTheme", "Specifies the name of the theme applied to the control.")]
        public string GetTheme(object control)
        {
            // Objects that are not attached report "(none)", which matches the state in which
            // ShouldSerializeTheme returns false.
            int index = GetIndexOfAttachedControl(control);
            if (index >= 0)
            {
                return _attachedControls[index].ThemeName;
            }
            return NoTheme;
        }

        /// <summary>
        /// Sets the name of the theme applied to the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="value">The name of the theme.</param>
        public void SetTheme(object control, string value)
        {
            // The same check as CanExtend, without the preview-pane exclusion. Setting a theme on
            // an object that cannot be themed throws instead of being ignored.
            if (!IsObjectThemeable(control))
            {
                throw new ArgumentException();
            }
            SetControlTheme(control, value);
        }

        /// <summary>
        /// Gets the settings of the theme applied to the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        [C1Category("Themes")]
        [C1Description("C1ThemeController.ControlThemeSettings", "Specifies the settings of the theme applied to the control.")]
        public C1ThemeSettings GetThemeSettings(object control)
        {
            // Unattached objects have no settings.
            int index = GetIndexOfAttachedControl(control);
            if (index < 0)
            {
                return null;
            }
            AttachedControl attachedControl = _attachedControls[index];
            // With no stored override, the settings are derived from the resolved theme. For a
            // default-named control that is the controller's or the application's theme.
            if (attachedControl.ThemeSettings == null)
            {
                return C1ThemeExtension.GetSettings(attachedControl.Theme);
            }
            return attachedControl.ThemeSettings;
        }

        /// <summary>
        /// Sets the settings of the theme applied to the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="value">The theme settings.</param>
        public void SetThemeSettings(object control, C1ThemeSettings value)
        {
            // Throws for objects that cannot be themed. For themeable objects that are not yet
            // attached, SetControlThemeSettings returns without any effect, so a theme must be set
            // before settings.
            if (!IsObjectThemeable(control))
            {
                throw new ArgumentException();
            }
            SetControlThemeSettings(control, value);
        }

        /// <summary>
        /// Determines whether the theme settings of the specified control should be serialized.
        /// </summary>
        /// <param name="control">The control to check.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeThemeSettings(object control)
        {
            // Only a stored override is serialized. A default-named control never stores one,
            // because SetControlThemeSettings skips the assignment for "(default)".
            int index = GetIndexOfAttachedControl(control);
            return index >= 0 && _attachedControls[index].ThemeSettings != null;
        }

        /// <summary>
        /// Resets the theme settings of the specified control to the settings of its theme.
        /// </summary>
        /// <param name="control">The control to reset.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetThemeSettings(object control)
        {
            int index = GetIndexOfAttachedControl(control);
            if (index < 0)
            {
                return;
            }
            // Passes the theme's own settings rather than null. For a named theme the stored
            // override therefore becomes those settings, and the theme is applied again.
            SetControlThemeSettings(control, C1ThemeExtension.GetSettings(_attachedControls[index].Theme));
        }

        #endregion

        #region Reapplying themes

        /// <summary>
        /// Detaches every control by passing a null name. Each control is removed, gets the
        /// ObjectThemeChanging and ObjectThemeChanged events, and is reset through
        /// ApplyThemeToObject with a null theme.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetAttachedControls()
        {
            // Iterates backwards because each call removes its entry from _attachedControls. A
            // forward loop would skip the element that shifts into the removed slot.
            for (int index = _attachedControls.Count - 1; index >= 0; index--)
            {
                SetTheme(_attachedControls[index].Control, null);
            }
        }

        /// <summary>
        /// Reapplies the named themes to the controls that use them, for example after those themes
        /// were re-registered under the same names.
        /// </summary>
        internal void ReapplyThemes(string[] themes)
        {
            List<string> themeList = new List<string>(themes);
            for (int index = _attachedControls.Count - 1; index >= 0; index--)
            {
                AttachedControl attachedControl = _attachedControls[index];
                if (themeList.Contains(attachedControl.ThemeName))
                {
                    SetTheme(attachedControl.Control, attachedControl.ThemeName);
                    // SetControlTheme overwrites ThemeSettings with the theme's defaults only when
                    // the name changes. Here the name is unchanged, so the stored override
                    // survives and is pushed back in through SetThemeSettings.
                    if (attachedControl.ThemeSettings != null)
                    {
                        SetThemeSettings(attachedControl.Control, attachedControl.ThemeSettings);
                    }
                }
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Site is non-null when the component is hosted, for example by a forms designer.
        /// </summary>
        private bool IsDesignTime()
        {
            return Site != null;
        }

        /// <summary>
        /// Instance wrapper around the static lookup. An unknown name throws unless the controller
        /// is between BeginInit and EndInit, where it returns null so that loading serialized
        /// properties can continue.
        /// </summary>
        private C1Theme GetThemeByName(string themeName)
        {
            C1Theme theme = GetThemeByName(themeName, false);
            if (theme == null
                && !_initialize                     // disable exceptions during the initialization (behavior identical to all other C1 ThemeControllers)
                )
            {
                throw new Exception(string.Format(Strings.C1ThemeController.ThemeNotFound, themeName));
            }
            return theme;
        }

        /// <summary>
        /// Wraps the static apply in the ObjectThemeApplying and ObjectThemeApplied events. Both
        /// events pass null as the name when the theme is null, which is the reset case.
        /// </summary>
        private void IntApplyThemeToObject(object obj, C1Theme theme)
        {
            OnObjectThemeApplying(obj, theme == null ? (string)null : theme.Name);
            ApplyThemeToObject(obj, theme);
            OnObjectThemeApplied(obj, theme == null ? (string)null : theme.Name);
        }

        void ISupportInitialize.BeginInit()
        {
            BeginInit();
        }

        /// <summary>
        /// Suspends applying. Property assignments made by designer-generated code only record
        /// names, settings and resolved themes until EndInit runs.
        /// </summary>
        private void BeginInit()
        {
            _initialize = true;
        }

        void ISupportInitialize.EndInit()
        {
            EndInit();
        }

        /// <summary>
        /// Clears the flag before calling UpdateAttachedControls(true). The forced update reapplies
        /// every attached control once, with the themes and settings gathered during
        /// initialization.
        /// </summary>
        private void EndInit()
        {
            _initialize = false;
            UpdateAttachedControls(true);
        }

        /// <summary>
        /// Linear scan by reference equality. Entries whose weak reference has died return null for
        /// Control and so never match a live object.
        /// </summary>
        private int GetIndexOfAttachedControl(object control)
        {
            for (int index = 0; index < _attachedControls.Count; index++)
            {
                if (_attachedControls[index].Control == control)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// A none-like name detaches the control and resets it. "(default)" resolves to the
        /// controller's theme, or to the application theme, with the matching settings. Any other
        /// name is looked up and throws if unknown outside initialization. The name-change events
        /// fire only when the stored name differs, and the theme is applied only when the resolved
        /// object differs, so repeating the same call does nothing visible.
        /// </summary>
        private void SetControlTheme(object control, string themeName)
        {
            int index = GetIndexOfAttachedControl(control);

            // The removal happens between the changing and changed events. The control is then
            // reset with a null theme, and UnloadUnusedThemes may release the theme it used.
            if (IsNoThemeName(themeName))
            {
                // NoTheme 
                if (index >= 0)
                {
                    object oldControl = _attachedControls[index].Control;
                    OnObjectThemeChanging(oldControl, null);
                    _attachedControls.RemoveAt(index);
                    OnObjectThemeChanged(oldControl, null);
                    IntApplyThemeToObject(oldControl, null);
                    UnloadUnusedThemes();
                }
                return;
            }

            C1Theme theme;
            // For "(default)", the settings are passed to ApplySettings on the shared theme object
            // here, before the apply below.
            if (IsDefaultThemeName(themeName))
            {
                if (_theme == null)
                {
                    theme = s_ApplicationTheme;
                    C1ThemeExtension.ApplySettings(theme, s_ApplicationThemeSettings);
                }
                else
                {
                    theme = _theme;
                    C1ThemeExtension.ApplySettings(theme, this.ThemeSettings);
                }
            }
            else
            {
                theme = GetThemeByName(themeName);
            }

            string oldThemeName = null;
            AttachedControl attachedControl;

            // New controls are tracked through a WeakReference inside AttachedControl, so
            // attaching does not keep the control alive.
            if (index < 0)
            {
                attachedControl = new AttachedControl { Control = control };
                _attachedControls.Add(attachedControl);
            }
            else
            {
                attachedControl = _attachedControls[index];
                oldThemeName = attachedControl.ThemeName;
            }

            // string.Compare treats null as smaller than any name. A new entry, whose old name is
            // null, therefore always raises the changing and changed events.
            if (string.Compare(oldThemeName, themeName) != 0)
            {
                OnObjectThemeChanging(attachedControl.Control, themeName);
                attachedControl.ThemeName = themeName;
                // A named theme stores a snapshot of its current settings as the override, while
                // "(default)" keeps null so that the control follows the controller. For example,
                // switching to a named theme replaces any earlier override with that theme's
                // settings.
                attachedControl.ThemeSettings = IsDefaultThemeName(themeName) ? null : C1ThemeExtension.GetSettings(theme);
                OnObjectThemeChanged(attachedControl.Control, themeName);
            }

            // Compares by reference. A control set again to the same name, which resolves to the
            // same cached C1Theme, is not reapplied. During initialization the new theme is
            // recorded but not applied.
            if (attachedControl.Theme != theme)
            {
                attachedControl.Theme = theme;
                if (!_initialize)
                {
                    IntApplyThemeToObject(attachedControl.Control, theme);
                }
            }

            // Runs after every change, because the previous theme of this control may now be
            // unused.
            UnloadUnusedThemes();
        }

        /// <summary>
        /// A null settings value only does something when an override exists. In that case the
        /// theme is re-resolved from the name, or from the controller or application for
        /// "(default)", and reapplied. Non-null settings are passed to ApplySettings for the
        /// current theme. They are stored only for named themes and are then applied, even if the
        /// theme object is unchanged.
        /// </summary>
        private void SetControlThemeSettings(object control, C1ThemeSettings settings)
        {
            int index = GetIndexOfAttachedControl(control);
            if (index < 0)
            {
                return;
            }

            AttachedControl attachedControl = _attachedControls[index];
            C1Theme newTheme = attachedControl.Theme;
            // If no override was stored, the control already shows its theme's settings, so
            // newTheme is cleared and nothing is reapplied.
            if (settings == null)
            {
                // reset settings to default, i.e. to the current theme settings
                if (attachedControl.ThemeSettings == null)
                {
                    newTheme = null;
                }
                else
                {
                    if (IsDefaultThemeName(attachedControl.ThemeName))
                    {
                        // default theme
                        if (_theme == null)
                        {
                            newTheme = s_ApplicationTheme;
                            C1ThemeExtension.ApplySettings(newTheme, s_ApplicationThemeSettings);
                        }
                        else
                        {
                            newTheme = _theme;
                            C1ThemeExtension.ApplySettings(newTheme, this.ThemeSettings);
                        }
                    }
                    else
                    {
                        // non-default theme
                        newTheme = GetThemeByName(attachedControl.ThemeName);
                    }
                }
            }
            else
            {
                // A control whose theme resolved to null, for example "(default)" with no
                // application theme, has nothing to pass the settings to. They are still stored
                // for a named theme, but nothing is applied.
                if (newTheme != null)
                {
                    C1ThemeExtension.ApplySettings(newTheme, settings);
                }
                // Default-named controls keep a null override, so ShouldSerializeThemeSettings
                // stays false for them and they keep following the controller.
                if (!IsDefaultThemeName(attachedControl.ThemeName))
                {
                    attachedControl.ThemeSettings = settings;
                }
            }

            // Unlike SetControlTheme, there is no reference comparison here. Any non-null result
            // is reapplied, because the settings may have changed while the theme object stayed
            // the same.
            if (newTheme != null)
            {
                attachedControl.Theme = newTheme;
                if (!_initialize)
                {
                    IntApplyThemeToObject(attachedControl.Control, newTheme);
                }
            }
        }

        /// <summary>
        /// First drops entries whose control was collected or disposed; the removal list is copied
        /// with ToList so the collection is not modified while it is enumerated. Default-named
        /// controls are then re-resolved against _theme or the application theme and reapplied when
        /// the object changed or forceUpdate is set. Named controls are reapplied only when forced,
        /// with their stored override applied first.
        /// </summary>
        private void UpdateAttachedControls(bool forceUpdate)
        {
            // remove controls that are already disposed

            foreach (AttachedControl attachedControl in _attachedControls.Where(x => x.Control == null || (x.Control != null && (x.Control) is Control && ((Control)x.Control).IsDisposed)).ToList())
            {
                _attachedControls.Remove(attachedControl);
            }

            // After the pruning above, Control can still become null if a collection happens in
            // between, so each entry is checked again.
            foreach (AttachedControl attachedControl in _attachedControls)
            {
                if (attachedControl.Control != null)
                {
                    if (IsDefaultThemeName(attachedControl.ThemeName))
                    {
                        C1Theme theme;
                        if (_theme == null)
                        {
                            theme = s_ApplicationTheme;
                            C1ThemeExtension.ApplySettings(theme, s_ApplicationThemeSettings);
                        }
                        else
                        {
                            theme = _theme;
                            C1ThemeExtension.ApplySettings(theme, this.ThemeSettings);
                        }

                        // With forceUpdate false, as used by the Theme setter and
                        // SetApplicationTheme, unchanged default-named controls are skipped.
                        // EndInit passes true so that every control is themed once after loading.
                        if (forceUpdate || attachedControl.Theme != theme)
                        {
                            attachedControl.Theme = theme;
                            IntApplyThemeToObject(attachedControl.Control, attachedControl.Theme);
                        }
                    }
                    else
                    {
                        // Named controls do not depend on the controller's Theme, so they are
                        // reapplied only when forced.
                        if (forceUpdate)
                        {
                            C1Theme theme = attachedControl.Theme;
                            if (attachedControl.ThemeSettings != null)
                            {
                                C1ThemeExtension.ApplySettings(theme, attachedControl.ThemeSettings);
                            }
                            IntApplyThemeToObject(attachedControl.Control, theme);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// _theme itself counts as a use, even with no attached controls. This stops
        /// UnloadUnusedThemes and UnregisterTheme from treating the controller's own theme as free.
        /// </summary>
        private bool IsThemeUsed(C1Theme theme)
        {
            //m_ApplicationTheme == theme is check only implicitly, because for such controllers _theme == null
            if (_theme == theme)
            {
                return true;
            }

            foreach (AttachedControl item in _attachedControls)
            {
                if (item.Theme == theme)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region static implementation

        #region events

        /// <summary>
        /// Static events are raised without a sender. Handlers receive only the new theme name,
        /// which may be null or "(none)" when the theme is cleared.
        /// </summary>
        private static void OnApplicationThemeChanging(string themeName)
        {
            if (s_ApplicationThemeChanging != null)
            {
                s_ApplicationThemeChanging(new ThemeEventArgs(themeName));
            }
        }

        private static void OnApplicationThemeChanged(string themeName)
        {
            if (s_ApplicationThemeChanged != null)
            {
                s_ApplicationThemeChanged(new ThemeEventArgs(themeName));
            }
        }

        #endregion

        /// <summary>
        /// Looks for an instance method named ThemeChanged, public or not, that takes exactly one
        /// parameter of type object. Its presence makes an object themeable without a proxy, and it
        /// takes precedence over any proxy.
        /// </summary>
        private static MethodInfo GetThemeChangedMethod(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            return obj.GetType().GetMethod(
                "ThemeChanged",
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                null,
                new Type[] { typeof(object) },
                null);
        }

        /// <summary>
        /// Reads the string fields Min and Current of a type named ControlThemeVersion in the
        /// declaring type's assembly. Both outputs start at C1Theme.c_MinThemeVersion and keep that
        /// value when the type or a field is missing. Parse is also given that value as a fallback.
        /// </summary>
        private static void GetThemeVersionInfo(Type objType, out C1ThemeVersion min, out C1ThemeVersion current)
        {
            min = C1Theme.c_MinThemeVersion;
            current = C1Theme.c_MinThemeVersion;

            Type controlThemeVersionT = objType.Assembly.GetType("C1.Win.C1Themes.ControlThemeVersion");
            if (controlThemeVersionT == null)
            {
                return;
            }
            FieldInfo fieldMin = controlThemeVersionT.GetField("Min");
            if (fieldMin != null)
            {
                min = C1ThemeVersion.Parse((string)fieldMin.GetValue(null), false, C1Theme.c_MinThemeVersion);
            }
            FieldInfo fieldCurrent = controlThemeVersionT.GetField("Current");
            if (fieldCurrent != null)
            {
                current = C1ThemeVersion.Parse((string)fieldCurrent.GetValue(null), false, C1Theme.c_MinThemeVersion);
            }
        }

        /// <summary>
        /// Returns the first proxy found on the way up from the object's own type. For example, a
        /// subclass of Button resolves to ButtonThemeProxy, and LinkLabel finds its own entry
        /// before reaching Label.
        /// </summary>
        private static ThemeProxyBase GetThemeProxy(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            Type objType = obj.GetType();
            // The walk stops at Control, at object, or at the first abstract type. A RichTextBox
            // therefore stops at abstract TextBoxBase and gets no proxy, and neither does a custom
            // class derived directly from ButtonBase.
            while (ReferenceEquals(objType, null) == false && objType != typeof(Control) && objType != typeof(object) && !objType.IsAbstract)
            {
                ThemeProxyBase proxy;
                if (s_ThemeProxies.TryGetValue(objType, out proxy))
                {
                    return proxy;
                }
                objType = objType.BaseType;
            }
            return null;
        }

        /// <summary>
        /// Stores the simple name, the part of FullName before the first comma, in
        /// CurrentAssemblyName and returns the executing assembly.
        /// </summary>
        private static Assembly GetCurrentAssembly()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            CurrentAssemblyName = assembly.FullName.Split(',')[0];
            return assembly;
        }

        #region events

        /// <summary>
        /// Raises the <see cref="ThemeChanging"/> event.
        /// </summary>
        /// <param name="themeName">The name of the new theme.</param>
        protected virtual void OnThemeChanging(string themeName)
        {
            if (_themeChanging != null)
            {
                _themeChanging(this, new ThemeEventArgs(themeName));
            }
        }

        /// <summary>
        /// Raises the <see cref="ThemeChanged"/> event.
        /// </summary>
        /// <param name="themeName">The name of the new theme.</param>
        protected virtual void OnThemeChanged(string themeName)
        {
            if (_themeChanged != null)
            {
                _themeChanged(this, new ThemeEventArgs(themeName));
            }
        }

        /// <summary>
        /// Raises the <see cref="ObjectThemeChanging"/> event.
        /// </summary>
        /// <param name="obj">The object whose theme is changing.</param>
        /// <param name="themeName">The name of the new theme.</param>
        protected virtual void OnObjectThemeChanging(object obj, string themeName)
        {
            if (_objectThemeChanging != null)
            {
                _objectThemeChanging(this, new ObjectThemeEventArgs(obj, themeName));
            }
        }

        /// <summary>
        /// Raises the <see cref="ObjectThemeChanged"/> event.
        /// </summary>
        /// <param name="obj">The object whose theme has changed.</param>
        /// <param name="themeName">The name of the new theme.</param>
        protected virtual void OnObjectThemeChanged(object obj, string themeName)
        {
            if (_objectThemeChanged != null)
            {
                _objectThemeChanged(this, new ObjectThemeEventArgs(obj, themeName));
            }
        }

        /// <summary>
        /// Raises the <see cref="ObjectThemeApplying"/> event.
        /// </summary>
        /// <param name="obj">The object the theme is applied to.</param>
        /// <param name="themeName">The name of the theme.</param>
        protected virtual void OnObjectThemeApplying(object obj, string themeName)
        {
            if (_objectThemeApplying != null)
            {
                _objectThemeApplying(this, new ObjectThemeEventArgs(obj, themeName));
            }
        }

        /// <summary>
        /// Raises the <see cref="ObjectThemeApplied"/> event.
        /// </summary>
        /// <param name="obj">The object the theme has been applied to.</param>
        /// <param name="themeName">The name of the theme.</param>
        protected virtual void OnObjectThemeApplied(object obj, string themeName)
        {
            if (_objectThemeApplied != null)
            {
                _objectThemeApplied(this, new ObjectThemeEventArgs(obj, themeName));
            }
        }

        /// <summary>
        /// Occurs before a new value is assigned to the <see cref="Theme" /> property.
        /// </summary>
        [C1Description("C1ThemeController.ThemeChanging", "Occurs before a new value is assigned to the Theme property.")]
        public event ThemeEventHandler ThemeChanging
        {
            add { _themeChanging += value; }
            remove { _themeChanging -= value; }
        }

        /// <summary>
        /// Occurs after a new value has been assigned to the <see cref="Theme" /> property.
        /// </summary>
        [C1Description("C1ThemeController.ThemeChanged", "Occurs after a new value has been assigned to the Theme property.")]
        public event ThemeEventHandler ThemeChanged
        {
            add { _themeChanged += value; }
            remove { _themeChanged -= value; }
        }

        /// <summary>
        /// Occurs when a theme on an object managed by the current theme controller is about to be changed.
        /// </summary>
        [C1Description("C1ThemeController.ObjectThemeChanging", "Occurs when a theme on an object managed by the current theme controller is about to be changed.")]
        public event ObjectThemeEventHandler ObjectThemeChanging
        {
            add { _objectThemeChanging += value; }
            remove { _objectThemeChanging -= value; }
        }

        /// <summary>
        /// Occurs after a theme on an object managed by the current theme controller has been changed.
        /// </summary>
        [C1Description("C1ThemeController.ObjectThemeChanged", "Occurs after a theme on an object managed by the current theme controller has been changed.")]
        public event ObjectThemeEventHandler ObjectThemeChanged
        {
            add { _objectThemeChanged += value; }
            remove { _objectThemeChanged -= value; }
        }

        /// <summary>
        /// Occurs when a theme is about to be applied to an object managed by the current theme controller.
        /// </summary>
        [C1Description("C1ThemeController.ObjectThemeApplying", "Occurs when a theme is about to be applied to an object managed by the current theme controller.")]
        public event ObjectThemeEventHandler ObjectThemeApplying
        {
            add { _objectThemeApplying += value; }
            remove { _objectThemeApplying -= value; }
        }

        /// <summary>
        /// Occurs after a theme has been applied to an object managed by the current theme controller.
        /// </summary>
        [C1Description("C1ThemeController.ObjectThemeApplied", "Occurs after a theme has been applied to an object managed by the current theme controller.")]
        public event ObjectThemeEventHandler ObjectThemeApplied
        {
            add { _objectThemeApplied += value; }
            remove { _objectThemeApplied -= value; }
        }

        /// <summary>
        /// Occurs when a theme property of the application is about to be changed.
        /// </summary>
        public static event ApplicationThemeEventHandler ApplicationThemeChanging
        {
            add { s_ApplicationThemeChanging += value; }
            remove { s_ApplicationThemeChanging -= value; }
        }

        /// <summary>
        /// Occurs after a theme property of the application has been changed.
        /// </summary>
        public static event ApplicationThemeEventHandler ApplicationThemeChanged
        {
            add { s_ApplicationThemeChanged += value; }
            remove { s_ApplicationThemeChanged -= value; }
        }

        #endregion

        /// <summary>
        /// Gets a theme registered with the specified name.
        /// </summary>
        /// <param name="themeName">The name of the theme to look up.</param>
        /// <param name="throwException">Specifies whether an exception should be thrown if the theme cannot be identified.</param>
        /// <returns>
        /// The registered <see cref="C1Theme"/> object that is being looked up.
        /// </returns>
        public static C1Theme GetThemeByName(string themeName, bool throwException)
        {
            // The lock covers only the lookup. GetTheme may load and cache a resource theme while
            // the lock is held, so concurrent callers share one C1Theme instance.
            lock (s_ThemesLock)
            {
                ThemeHolder holder;
                if (s_Themes.TryGetValue(themeName, out holder))
                {
                    return holder.GetTheme();
                }
            }
            if (throwException)
            {
                throw new Exception(string.Format(Strings.C1ThemeController.ThemeNotFound, themeName));
            }

            // When no exception is requested, the missing name is remembered, once, in
            // s_UnregisteredThemes.
            if (!s_UnregisteredThemes.Contains(themeName))
            {
                s_UnregisteredThemes.Add(themeName);
            }
            return null;
        }

        /// <summary>
        /// Returns a sorted array of names of all themes registered at the library or by <see cref="RegisterTheme(string)"/> method at the time when the method was invoked.
        /// </summary>
        /// <returns>The sorted array of names of all registered themes.</returns>
        public static string[] GetThemes()
        {
            // Takes a snapshot under the lock, then sorts it with the default string comparer.
            // Later registrations do not affect an array already returned.
            lock (s_ThemesLock)
            {
                List<string> res = new List<string>(s_Themes.Count);
                for (int i = 0; i < s_Themes.Count; i++)
                {
                    res.Add(s_Themes[i].Name);
                }

                res.Sort();
                return res.ToArray();
            }
        }

        /// <summary>
        /// Releases the resources used by the component.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only removes the controller from the static list. Attached controls keep whatever
            // theme was last applied, and they no longer count as users of that theme for
            // unloading.
            lock (s_ControllersLock)
            {
                s_Controllers.Remove(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads a theme from the stream with specified format and then registers the theme with the theme controller.
        /// </summary>
        /// <param name="stream">The The theme resource stream.</param>
        /// <param name="format">The theme format.</param>
        public static string RegisterTheme(Stream stream, C1ThemeFormat format)
        {
            // The stream is read fully by Load but not disposed here, so the caller keeps
            // ownership. Themes added this way are wrapped in LoadedThemeHolder and are never
            // unloaded by UnloadUnusedThemes.
            C1Theme theme = new C1Theme();
            theme.Load(stream, format);
            if (string.IsNullOrEmpty(theme.Name))
            {
                throw new Exception(Strings.C1ThemeController.ThemeNameIsEmpty);
            }

            lock (s_ThemesLock)
            {
                // Duplicate names throw, including the name of a built-in or resource theme. To
                // replace a theme, the caller must call UnregisterTheme first.
                if (s_Themes.Contains(theme.Name))
                {
                    throw new Exception(String.Format(Strings.C1ThemeController.ThemeAlreadyRegistered, theme.Name));
                }
                s_Themes.Add(new LoadedThemeHolder(theme));
                if (s_UnregisteredThemes.Contains(theme.Name))
                {
                    s_UnregisteredThemes.Remove(theme.Name);
                }
            }

            return theme.Name;
        }

        /// <summary>
        /// Loads a theme from the stream and then registers the theme with the theme controller.
        /// </summary>
        /// <param name="stream">The The theme resource stream.</param>
        public static string RegisterTheme(Stream stream)
        {
            return RegisterTheme(stream, C1ThemeFormat.Xml);
        }

        /// <summary>
        /// Loads a theme from the specified file based on the file extension and then registers the theme with the theme controller.
        /// </summary>
        /// <param name="fileName">The path to and the name of the file from which the theme is loaded.</param>
        public static string RegisterTheme(string fileName)
        {
            // The format is chosen from the file name by Utils.GetThemeFormat. The file is opened
            // read-only with read sharing and closed when RegisterTheme returns or throws.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return RegisterTheme(stream, Utils.Utils.GetThemeFormat(fileName));
            }
        }

        /// <summary>
        /// Searches and registeres all themes in the specified assembly.
        /// </summary>
        /// <returns>The array of strings with the names of registered themes.</returns>
        public static string[] RegisterThemes(Assembly assembly)
        {
            // Registers every matching resource that yields a theme name not yet present and
            // returns only the newly added names. Existing names are skipped silently, so a theme
            // that is already registered wins over a later resource with the same name.
            lock (s_ThemesLock)
            {
                List<string> themes = new List<string>();

                foreach (string resourceName in Utils.Utils.GetResourceNames(assembly, c_ResourceRegex))
                {
                    try
                    {
                        ResourceThemeHolder holder = new ResourceThemeHolder(assembly, resourceName);
                        // A resource whose stream is null leaves the holder's Name null. The
                        // lookup then throws, and the catch below skips that resource, just like
                        // one that fails to parse.
                        if (!IsThemeRegistered(holder.Name))
                        {
                            s_Themes.Add(holder);
                            themes.Add(holder.Name);
                        }
                    }
                    catch
                    {
                        // this is not a theme
                    }
                }
                return themes.ToArray();
            }
        }

        /// <summary>
        /// Unregisters a theme with specified name.
        /// </summary>
        /// <param name="themeName">The name of the theme to unregister.</param>
        public static void UnregisterTheme(string themeName)
        {
            // Unknown names are ignored. A loaded theme that the application or any controller
            // still uses throws. A loaded but unused theme is unloaded before its holder is
            // removed.
            lock (s_ThemesLock)
            {
                ThemeHolder holer;
                if (!s_Themes.TryGetValue(themeName, out holer))
                {
                    return;
                }

                // A resource holder that is not loaded cannot be in use, because users hold the
                // loaded instance. It is removed without the usage checks.
                if (holer.IsThemeLoaded())
                {
                    if (holer.GetTheme() == s_ApplicationTheme)
                    {
                        throw new Exception(String.Format(Strings.C1ThemeController.ThemeIsUsed, themeName));
                    }

                    // Nested inside s_ThemesLock, in the same order that UnloadUnusedThemes uses
                    // through IsThemeUsedStatic.
                    lock (s_ControllersLock)
                    {
                        foreach (C1ThemeController controller in s_Controllers)
                        {
                            if (controller.IsThemeUsed(holer.GetTheme()))
                            {
                                throw new Exception(String.Format(Strings.C1ThemeController.ThemeIsUsed, themeName));
                            }
                        }
                    }
                    holer.UnloadTheme();
                }
                s_Themes.Remove(themeName);
            }
        }

        /// <summary>
        /// Determines whether a theme with the specified name is already registered.
        /// </summary>
        /// <param name="themeName">The name of the theme.</param>
        /// <returns><c>True</c> if a theme with the specified name is already registered; otherwise <c>false</c>.</returns>
        public static bool IsThemeRegistered(string themeName)
        {
            lock (s_ThemesLock)
            {
                return s_Themes.Contains(themeName);
            }
        }

        /// <summary>
        /// Determines whether an object can be extended by a <c>C1ThemeController</c>.
        /// </summary>
        public static bool IsObjectThemeable(object obj)
        {
            // Checks for the reflected ThemeChanged(object) method first, then for a proxy through
            // the base-type walk in GetThemeProxy.
            if (obj == null)
            {
                return false;
            }

            if (GetThemeChangedMethod(obj) != null)
            {
                return true;
            }
            return GetThemeProxy(obj) != null;
        }

        /// <summary>
        /// Used to load themes and apply them to objects at run time.
        /// </summary>
        public static bool ApplyThemeToObject(object obj, C1Theme theme)
        {
            // Returns true only when a theme method or a proxy actually ran. Both paths treat a
            // null theme as a reset to defaults. Objects that implement IC1Themeable can veto the
            // change and are told before and after it.
            if (obj == null)
            {
                return false;
            }

            IC1Themeable themeableObject = obj as IC1Themeable;
            if (themeableObject != null)
            {
                if (!themeableObject.AllowThemeChange)
                {
                    return false;
                }
                // AllowThemeChange is read again after OnThemeChanging because the handler may
                // turn it off to cancel the change.
                themeableObject.OnThemeChanging(theme == null ? null : theme.Name);
                if (!themeableObject.AllowThemeChange)
                {
                    return false;
                }
            }

            // The version checks below use mi.DeclaringType, so the ControlThemeVersion type is
            // looked up in the assembly that declares ThemeChanged.
            MethodInfo mi = GetThemeChangedMethod(obj);
            if (mi != null)
            {
                C1ThemeVersion min;
                C1ThemeVersion current;
                GetThemeVersionInfo(mi.DeclaringType, out min, out current);

                // The object's minimum required format is newer than the format this library
                // supports. A warning is shown and nothing is applied.
                if (min.FormatVersion > C1Theme.c_CurrentThemeVersion.FormatVersion)
                {
                    WarningForm.ShowWarning(
                        string.Format(Strings.C1ThemeController.NewerC1ThemesVersionRequired, CurrentAssemblyName, "4.5", CurrentAssemblyName),
                        c_VersionWarningregistryKeyPrefix + obj.GetType().Name);
                    return false;
                }
                // Compares only Major and Minor. For example, if the library supports format 3.2,
                // an object reporting 3.1 or 2.9 is warned about and skipped, while 3.2 and 3.4
                // pass.
                if (current.FormatVersion.Major < C1Theme.c_CurrentThemeVersion.FormatVersion.Major
                    || (current.FormatVersion.Major == C1Theme.c_CurrentThemeVersion.FormatVersion.Major && current.FormatVersion.Minor < C1Theme.c_CurrentThemeVersion.FormatVersion.Minor)
                    )
                {
                    WarningForm.ShowWarning(
                        string.Format(Strings.C1ThemeController.OldestC1ThemesVersionRequired, CurrentAssemblyName, "4.5", obj.GetType().Assembly.GetName().Name, current.AssemblyVersion),
                        c_VersionWarningregistryKeyPrefix + obj.GetType().Name);
                    return false;
                }

                // The theme, which may be null, is passed as the only argument.
                mi.Invoke(obj, new object[] { theme });

                if (themeableObject != null)
                {
                    themeableObject.OnThemeChanged(theme == null ? null : theme.Name);
                }
                return true;
            }

            // This is reached only when the object has no ThemeChanged method, so a proxy never
            // overrides an object's own theming.
            ThemeProxyBase themeProxy = GetThemeProxy(obj);
            if (themeProxy == null)
            {
                return false;
            }

            themeProxy.ThemeChanged(obj, theme);

            if (themeableObject != null)
            {
                themeableObject.OnThemeChanged(theme == null ? null : theme.Name);
            }
            return true;
        }

        /// <summary>
        /// Applies a particular theme to all controls in a control tree 
        /// starting from the specified root control.
        /// </summary>
        /// <param name="root">Root of the control tree.</param>
        /// <param name="theme">The theme to apply.</param>
        /// <param name="applyThemeToSubTree">Decides whether the theme should be applied to the subtree starting from a particular conrol.
        /// If returns false, then whole subtree won't be processed.</param>
        /// <param name="applyToChildren">Only works with <paramref name="applyThemeToSubTree"/>. Applies theme to child controls of the ctrol that should be skipped due to <paramref name="applyThemeToSubTree"/> condition.</param>
        public static void ApplyThemeToControlTree(Control root, C1Theme theme, Predicate<Control> applyThemeToSubTree = null, bool applyToChildren = false)
		{
            // Declared as null first so the lambda can call itself recursively. The recursion
            // depth equals the depth of the control tree.
            Action<Control> applyTheme = null;
            applyTheme = (ctrl) =>
            {
                if (ctrl == null)
                {
                    return;
                }
                // A rejected control is not themed. With applyToChildren, each child is still
                // visited and tested against the predicate separately; without it, the whole
                // subtree is skipped.
                if (applyThemeToSubTree != null && !applyThemeToSubTree(ctrl))
                {
                    if (applyToChildren)
                    {
                        foreach (var child in ctrl.Controls.Cast<Control>())
                        {
                            applyTheme(child);
                        }
                    }
                    return;
                }
                // Controls that cannot be themed are skipped, but their children are still
                // visited.
                if (IsObjectThemeable(ctrl))
                {
                    ApplyThemeToObject(ctrl, theme);
                }
                foreach (var child in ctrl.Controls.Cast<Control>())
                {
                    applyTheme(child);
                }
            };
            applyTheme(root);
        }

        /// <summary>
        /// Null, the empty string and "(none)" all mean no theme.
        /// </summary>
        internal static bool IsNoThemeName(string themeName)
        {
            return string.IsNullOrEmpty(themeName) || themeName == NoTheme;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison, so "(Default)" is treated as an ordinary theme name.
        /// </summary>
        internal static bool IsDefaultThemeName(string themeName)
        {
            return themeName == DefaultThemeName;
        }

        /// <summary>
        /// Replaces s_Themes with a new collection holding only this assembly's matching resources.
        /// Calling it again discards every theme registered from other assemblies or streams.
        /// </summary>
        internal static void LoadThemes()
        {
            lock (s_ThemesLock)
            {
                s_Themes = new ThemeHolderCollection();
                Assembly assembly = Assembly.GetExecutingAssembly();
                Exception ex = null;
                foreach (string resourceName in Utils.Utils.GetResourceNames(assembly, c_ResourceRegex))
                {
                    try
                    {
                        ResourceThemeHolder holder = new ResourceThemeHolder(assembly, resourceName);
                        s_Themes.Add(holder);
                    }
                    catch (Exception e)
                    {
                        // Errors are shown only in interactive sessions, and only when the message
                        // differs from the last one shown. For example, three resources that fail
                        // with the same message produce a single box.
                        if (Environment.UserInteractive)
                        {
                            if (ex == null || ex.Message != e.Message)
                            {
                                ex = e;
                                MessageBox.Show(string.Format(Strings.CanNotLoadBuiltinTheme, resourceName, e.Message, e.InnerException == null ? Strings.Null : e.InnerException.Message), Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
        }

        internal static object ThemesLock { get { return s_ThemesLock; } }

        internal static ThemeHolderCollection Themes { get { return s_Themes; } }

        /// <summary>
        /// Returns a copy, so callers cannot change the internal list.
        /// </summary>
        internal static string[] UnregisteredThemes { get { return s_UnregisteredThemes.ToArray(); } }

        internal static object ControllersLock { get { return s_ControllersLock; } }

        /// <summary>
        /// Returns the live list, so callers should hold ControllersLock while they enumerate it.
        /// </summary>
        internal static List<C1ThemeController> Controllers { get { return s_Controllers; } }

        internal static string CurrentAssemblyName { get; set; }

        /// <summary>
        /// Returns null on success and an error message on failure when throwException is false.
        /// "(default)" is rejected, because the application theme is what "(default)" resolves to.
        /// Every controller whose own name is "(default)" is then re-pointed to the new theme and
        /// settings and updated without forcing.
        /// </summary>
        internal static string SetApplicationTheme(string themeName, bool designTime, bool throwException)
        {
            if (IsDefaultThemeName(themeName))
            {
                if (throwException)
                {
                    throw new Exception(Strings.C1ThemeController.ApplicationThemeCanNotBeDefault);
                }
                else
                {
                    return Strings.C1ThemeController.ApplicationThemeCanNotBeDefault;
                }
            }

            bool action = false;

            // A none-like name clears the theme and its settings and still raises both application
            // events.
            if (IsNoThemeName(themeName))
            {
                OnApplicationThemeChanging(themeName);
                action = true;

                s_ApplicationThemeName = themeName;
                s_ApplicationTheme = null;
                s_ApplicationThemeSettings = null;
            }
            else
            {
                lock (s_ThemesLock)
                {
                    ThemeHolder holder;
                    if (s_Themes.TryGetValue(themeName, out holder))
                    {
                        OnApplicationThemeChanging(themeName);
                        action = true;

                        s_ApplicationThemeName = themeName;
                        s_ApplicationTheme = holder.GetTheme();

                        // Keeps the existing settings when they belong to the same ThemeFamily as
                        // the new theme. Otherwise the theme's own settings replace them. For
                        // example, custom settings survive a switch to a theme of the same family
                        // but are replaced by a switch to a different family.
                        C1ThemeSettings settings = C1ThemeExtension.GetSettings(s_ApplicationTheme);
                        if (settings == null)
                        {
                            s_ApplicationThemeSettings = null;
                        }
                        else if (s_ApplicationThemeSettings == null || settings.ThemeFamily != s_ApplicationThemeSettings.ThemeFamily)
                        {
                            s_ApplicationThemeSettings = settings;
                        }
                    }
                    else
                    {
                        if (throwException)
                        {
                            throw new Exception(string.Format(Strings.C1ThemeController.ThemeNotFound, themeName));
                        }
                        else
                        {
                            if (!s_UnregisteredThemes.Contains(themeName))
                            {
                                s_UnregisteredThemes.Add(themeName);
                            }
                            return string.Format(Strings.C1ThemeController.ThemeNotFound, themeName);
                        }
                    }
                }
            }

            // Each controller's ThemeSettings property is overwritten here, so any settings a
            // default-named controller held are replaced by the application settings.
            lock (s_ControllersLock)
            {
                foreach (C1ThemeController controller in s_Controllers)
                {
                    if (IsDefaultThemeName(controller._themeName))
                    {
                        controller._theme = s_ApplicationTheme;
                        controller.ThemeSettings = s_ApplicationThemeSettings;
                        controller.UpdateAttachedControls(false);
                    }
                }
            }

            if (action)
            {
                OnApplicationThemeChanged(themeName);
            }

            // Runs after the controllers were re-pointed, so the previous application theme can be
            // released if nothing else uses it.
            UnloadUnusedThemes();
            return null;
        }

        /// <summary>
        /// Reapplies the stored theme of every attached control in every controller without
        /// re-resolving names. Entries whose control was collected, or whose theme is null, are
        /// skipped.
        /// </summary>
        internal static void UpdateAllAttachedControls()
        {
            lock (s_ControllersLock)
            {
                {
                    foreach (C1ThemeController controller in s_Controllers)
                    {
                        foreach (AttachedControl attachedControl in controller._attachedControls)
                        {
                            if (attachedControl.Control != null && attachedControl.Theme != null)
                            {
                                controller.IntApplyThemeToObject(attachedControl.Control, attachedControl.Theme);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads s_ApplicationTheme without a lock, then asks each live controller under
        /// s_ControllersLock.
        /// </summary>
        internal static bool IsThemeUsedStatic(C1Theme theme)
        {
            if (s_ApplicationTheme == theme)
            {
                return true;
            }

            lock (s_ControllersLock)
            {
                foreach (C1ThemeController controller in s_Controllers)
                {
                    if (controller.IsThemeUsed(theme))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only resource holders actually drop their theme; LoadedThemeHolder ignores the call. A
        /// theme that is unloaded here is parsed again from its resource on the next GetTheme.
        /// </summary>
        internal static void UnloadUnusedThemes()
        {
            lock (s_ThemesLock)
            {
                foreach (ThemeHolder themeHolder in s_Themes)
                {
                    if (themeHolder.IsThemeLoaded() && !IsThemeUsedStatic(themeHolder.GetTheme()))
                    {
                        themeHolder.UnloadTheme();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the "C1ApplicationTheme" value from appSettings. If it cannot be set, a warning is
        /// shown instead of an exception. The "C1ApplicationThemeSettings" value is read only after
        /// the theme was set successfully, so settings are never applied to a theme that failed.
        /// </summary>
        internal static void GetApplicationTheme(Configuration config, bool isDesignTime)
        {
            if (config != null)
            {
                KeyValueConfigurationElement pair = config.AppSettings.Settings["C1ApplicationTheme"];
                if (pair != null)
                {
                    string message = SetApplicationTheme(pair.Value, isDesignTime, false);
                    if (!string.IsNullOrEmpty(message))
                    {
                        WarningForm.ShowWarning(string.Format(Strings.C1ThemeController.ApplicationThemeInvalid, pair.Value, message), C1ThemeController.c_RegThemeCanNotBeUsedWarning);
                    }
                    else
                    {
                        pair = config.AppSettings.Settings["C1ApplicationThemeSettings"];
                        if (pair != null)
                        {
                            ApplicationThemeSettings = C1ThemeSettings.FromString(pair.Value);
                        }
                    }
                }
            }
        }

        #endregion
        #region public properties

        /// <summary>
        /// Gets or sets the name of the default theme for all objects on the form or user control managed by the current theme controller.
        /// </summary>
        [Browsable(true)]
        [C1Category("Themes")]
        [C1Description("C1ThemeController.Theme", "Specifies the name of the default theme for all objects on the form or user control managed by the current theme controller.")]
        [Editor(typeof(ThemePropertyEditor), typeof(UITypeEditor))]
        public string Theme
        {
            get
            {
                return _themeName;
            }
            set
            {
                // Null, empty and "(none)" count as the same value, so switching between them
                // raises no events.
                if (IsNoThemeName(_themeName) && IsNoThemeName(value))
                {
                    return;
                }
                if (IsDefaultThemeName(_themeName) && IsDefaultThemeName(value))
                {
                    return;
                }

                OnThemeChanging(value);
                if (IsNoThemeName(value))
                {
                    _themeName = value;
                    _theme = null;
                }
                else if (IsDefaultThemeName(value))
                {
                    _themeName = value;
                    _theme = s_ApplicationTheme;
                }
                else
                {
                    // The lookup runs before _themeName is assigned. An unknown name therefore
                    // throws outside initialization with the old name kept, although ThemeChanging
                    // has already been raised.
                    _theme = GetThemeByName(value);
                    _themeName = value;
                }
                OnThemeChanged(value);

                // During initialization the update is left to EndInit. Otherwise only the
                // default-named controls that resolve to a different theme object are reapplied.
                if (!_initialize)
                {
                    UpdateAttachedControls(false);
                }
                UnloadUnusedThemes();
            }
        }

        /// <summary>
        /// Gets or sets the default theme settings for all objects on the form or user control managed by the current theme controller.
        /// </summary>
        [Browsable(true)]
        [C1Category("Themes")]
        [C1Description("C1ThemeController.ThemeSettings", "Gets or sets the default theme settings for all objects on the form or user control managed by the current theme controller.")]
        public C1ThemeSettings ThemeSettings { get; set; }

        /// <summary>
        /// Gets or sets the name of the application theme.
        /// </summary>
        public static string ApplicationTheme
        {
            get
            {
                return s_ApplicationThemeName;
            }
            // Clearing the settings first makes SetApplicationTheme take the new theme's own
            // settings, not the previous theme's. Unknown names throw.
            set
            {
                s_ApplicationThemeSettings = null;
                SetApplicationTheme(value, false, true);
            }
        }

        /// <summary>
        /// Gets or sets the default theme settings for all objects on the application managed by the current theme controller.
        /// </summary>
        public static C1ThemeSettings ApplicationThemeSettings
        {
            get
            {
                return s_ApplicationThemeSettings;
            }
            // An unchanged value is ignored. A changed value is stored and the current theme is
            // set again, which pushes it to the controllers. Because SetApplicationTheme replaces
            // null or different-family settings with the theme's own, assigning null restores the
            // theme's defaults.
            set
            {
                if (s_ApplicationThemeSettings == null || !s_ApplicationThemeSettings.Equals(value))
                {
                    s_ApplicationThemeSettings = value;
                    if (!IsNoThemeName(ApplicationTheme))
                    {
                        SetApplicationTheme(ApplicationTheme, false, true);
                    }
                }
            }
        }

        #endregion

        #region C1ThemeController, inner classes
#region ThemeHolder

        /// <summary>
        /// A registry entry. Name is the collection key, so it must be set before the holder is
        /// added and must stay the same afterwards.
        /// </summary>
        internal abstract class ThemeHolder
        {
            public string Name;

            public bool DesignTime { get; set; }

            protected ThemeHolder()
            {
            }

            public abstract bool IsThemeLoaded();

            public abstract C1Theme GetTheme();

            public abstract void UnloadTheme();
        }

        /// <summary>
        /// Reads the theme name eagerly in the constructor and parses the full theme only on the
        /// first GetTheme. The theme is then cached until UnloadTheme.
        /// </summary>
        internal class ResourceThemeHolder : ThemeHolder
        {
            C1Theme _theme;

            public Assembly _assembly;
            public string _resourceName;

            public ResourceThemeHolder(Assembly assembly, string resourceName)
            {
                _assembly = assembly;
                _resourceName = resourceName;

                // Name stays null when the resource stream is missing. Parsing errors from
                // GetThemeName propagate to the caller, and the registration loops catch them.
                using (Stream stream = _assembly.GetManifestResourceStream(_resourceName))
                {
                    if (stream != null)
                    {
                        Name = C1Theme.GetThemeName(stream, GetFormat());
                    }
                }
            }

            private C1ThemeFormat GetFormat()
            {
                return Utils.Utils.GetThemeFormat(_resourceName);
            }

            public override bool IsThemeLoaded()
            {
                return _theme != null;
            }

            /// <summary>
            /// Returns null if the resource stream cannot be opened. After UnloadTheme a new
            /// C1Theme is created, so code comparing by reference sees a different object.
            /// </summary>
            public override C1Theme GetTheme()
            {
                if (_theme == null)
                {
                    using (Stream stream = _assembly.GetManifestResourceStream(_resourceName))
                    {
                        if (stream != null)
                        {
                            C1Theme theme = new C1Theme();
                            theme.Load(stream, GetFormat());
                            _theme = theme;
                        }
                    }
                }
                return _theme;
            }

            public override void UnloadTheme()
            {
                _theme = null;
            }
        }

        /// <summary>
        /// Wraps a theme that was already parsed from a stream. It always reports itself as loaded,
        /// and UnloadTheme does nothing, so its theme stays in memory until it is unregistered.
        /// </summary>
        internal class LoadedThemeHolder : ThemeHolder
        {
            C1Theme _theme;

            public LoadedThemeHolder(C1Theme theme)
            {
                _theme = theme;
                this.Name = _theme.Name;
            }

            public override bool IsThemeLoaded()
            {
                return true;
            }

            public override C1Theme GetTheme()
            {
                return _theme;
            }

            public override void UnloadTheme()
            {
            }
        }

        /// <summary>
        /// Keyed by ThemeHolder.Name. Both indexing by position and looking up by name are used.
        /// </summary>
        internal class ThemeHolderCollection : KeyedCollection<string, ThemeHolder>
        {
            protected override string GetKeyForItem(ThemeHolder item)
            {
                return item.Name;
            }

            /// <summary>
            /// The base class's Dictionary can be null, for example while the collection is empty,
            /// so that case returns false instead of throwing.
            /// </summary>
            public bool TryGetValue(string key, out ThemeHolder value)
            {
                if (Dictionary == null)
                {
                    value = null;
                    return false;
                }
                return Dictionary.TryGetValue(key, out value);
            }
        }

#endregion

#region AttachedControl

        /// <summary>
        /// Per-control record. The control is held through a WeakReference with short tracking, so
        /// a control that is no longer referenced elsewhere reads back as null.
        /// </summary>
        private class AttachedControl
        {
            private WeakReference _controlRef;

            public object Control
            {
                get
                {
                    // IsAlive is checked first, but the target can still be collected between the
                    // two reads, so callers must also handle null.
                    return _controlRef.IsAlive ? _controlRef.Target : null;
                }
                set
                {
                    _controlRef = new WeakReference(value, false);
                }
            }

            public string ThemeName { get; set; }

            public C1ThemeSettings ThemeSettings { get; set; }

            public C1Theme Theme { get; set; }
        }

#endregion

#region ThemeProxyBase and descendants

        /// <summary>
        /// Proxies are shared singletons registered in s_ThemeProxies. ThemeChanged receives null
        /// to restore defaults, and ResetControl by default resets ForeColor and BackColor.
        /// </summary>
        private abstract class ThemeProxyBase
        {
            public abstract void ThemeChanged(object obj, C1Theme theme);

            // IMPORTANT: not all C1 controls declare Resetxxx() methods
            // such methods could be added to all controls in future along with such
            // properties as NoFocusCueStyle for grid, so to unify development experience
            // (that is why it is made as separate method)
            public void ResetProperty(Control c, string propName)
            {
                // Looks up Reset plus the property name, public or not, for example
                // ResetLinkColor. The call is skipped silently when no such method exists.
                MethodInfo mi = c.GetType().GetMethod("Reset" + propName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (mi != null)
                {
                    mi.Invoke(c, null);
                }
            }

            protected virtual void ResetControl(Control c)
            {
                if (c != null)
                {
                    c.ResetForeColor();
                    c.ResetBackColor();
                }
            }
        }

        /// <summary>
        /// Themes containers with colors, a background image and layout, and an optional font. Each
        /// property is set in its own try block, so one failure does not stop the others. The font
        /// handling records the control's original font so that it can be restored.
        /// </summary>
        private class ContainerThemeProxy : ThemeProxyBase
        {
            private const string c_BackColor = @"WinForms\Containers\BackColor";
            private const string c_ForeColor = @"WinForms\Containers\ForeColor";
            private const string c_Font = @"WinForms\Containers\Font";
            private const string c_BackgroundImage = @"WinForms\Containers\BackgroundImage";
            private const string c_BackgroundImageLayout = @"WinForms\Containers\BackgroundImageLayout";

            private FontHoldersCollection _fontHolders = new FontHoldersCollection();

            public static readonly ContainerThemeProxy Instance = new ContainerThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                Control control = obj as Control;
                if (control == null)
                {
                    return;
                }
                // Looked up before the null-theme check so that ResetControl and the font branch
                // below use the same holder. The indexer also prunes holders of disposed controls.
                AttachedFontHolder attachedFontHolder = _fontHolders[control];

                // A null theme restores the colors, clears the background image, and restores any
                // font captured earlier.
                if (theme == null)
                {
                    ResetControl(control);
                    return;
                }

                // Each GetColor call carries a fallback, such as SystemColors.Control here, that
                // is used when the theme lacks the key.
                try
                {
                    control.BackColor = theme.GetColor(c_BackColor, SystemColors.Control);
                }
                catch
                {
                }

                try
                {
                    control.ForeColor = theme.GetColor(c_ForeColor, SystemColors.ControlText);
                }
                catch
                {
                }

                try
                {
                    control.BackgroundImage = theme.GetImage(c_BackgroundImage, null);
                }
                catch
                {
                }

                try
                {
                    control.BackgroundImageLayout = theme.GetEnum<ImageLayout>(c_BackgroundImageLayout, ImageLayout.Tile);
                }
                catch
                {
                }

                // The original font is captured only the first time a theme supplies a font,
                // before the first assignment. For example, a form with an explicit font F gets
                // theme A's font, and a later theme without a font restores F and drops the
                // holder.
                try
                {
                    if (theme.HasValue(c_Font))
                    {
                        if (attachedFontHolder == null)
                        {
                            _fontHolders.Add(control);
                        }
                        control.Font = theme.GetFont(c_Font);
                    }
                    else if (attachedFontHolder != null)
                    {
                        _fontHolders.ResetFont(attachedFontHolder);
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Resetting the background can throw on some controls, so it is wrapped in a try
            /// block. The font is then restored from the holder if one exists.
            /// </summary>
            protected override void ResetControl(Control c)
            {
                base.ResetControl(c);
                if (c != null)
                {
                    try
                    {
                        c.BackgroundImage = null;
                        c.BackgroundImageLayout = ImageLayout.Tile;
                    }
                    catch (Exception)
                    {
                    }

                    AttachedFontHolder attachedFontHolder = _fontHolders[c];
                    if (attachedFontHolder != null)
                    {
                        _fontHolders.ResetFont(attachedFontHolder);
                    }
                }
            }
        }

        /// <summary>
        /// Remembers a control's font state so that it can be restored: either the font was
        /// ambient, inherited from the parent, or it was the explicit font stored in OriginalFont.
        /// The control is held weakly.
        /// </summary>
        private class AttachedFontHolder
        {
            private WeakReference _fontHolderRef;

            public AttachedFontHolder(Control c)
            {
                _fontHolderRef = new WeakReference(c, false);
                // Decided at capture time. If the font was explicitly set, it is kept so that
                // ResetFont can assign it back.
                IsAmbientFont = GetIsAmbientFont(c);
                if (!IsAmbientFont)
                {
                    OriginalFont = c.Font;
                }
            }

            public Control FontHolder
            {
                get
                {
                    // A collected control also clears the saved font, and callers get null.
                    // Cleanup relies on this null to discard the holder.
                    if (_fontHolderRef.IsAlive)
                    {
                        return _fontHolderRef.Target as Control;
                    }
                    OriginalFont = null;
                    return null;
                }
            }

            public Font OriginalFont { get; set; }

            public bool IsAmbientFont { get; set; }

            /// <summary>
            /// The font counts as ambient unless the control's non-public ShouldSerializeFont
            /// method reports an explicitly set font. When that method cannot be found, the font is
            /// treated as ambient.
            /// </summary>
            private bool GetIsAmbientFont(Control ctl)
            {
                bool isAmbient = true;

                // NOTE: Doesn't actually reset; only used to detect default.
                MethodInfo mi = ctl.GetType().GetMethod("ShouldSerializeFont", BindingFlags.Instance | BindingFlags.NonPublic);
                if (mi != null && (bool)mi.Invoke(ctl, null))
                {
                    isAmbient = false;
                }
                return isAmbient;
            }

            /// <summary>
            /// An ambient font is reset so that it inherits again, while an explicit font is
            /// assigned back. FontHolder is dereferenced without a null check, so callers reach
            /// this only for holders that survived Cleanup.
            /// </summary>
            public void ResetFont()
            {
                if (IsAmbientFont)
                {
                    FontHolder.ResetFont();
                }
                else
                {
                    FontHolder.Font = OriginalFont;
                }
                OriginalFont = null;
            }
        }

        /// <summary>
        /// List of font holders for one proxy instance, looked up by control. Cleanup runs on each
        /// indexer access, so holders of collected or disposed controls drop out.
        /// </summary>
        private class FontHoldersCollection
        {
            private List<AttachedFontHolder> _holders = new List<AttachedFontHolder>();

            public AttachedFontHolder this[Control control]
            {
                get
                {
                    // Pruning first ensures that the Equals call below is never made on a null
                    // FontHolder.
                    Cleanup();

                    for (int i = _holders.Count - 1; i >= 0; i--)
                    {
                        if (_holders[i].FontHolder.Equals(control))
                        {
                            return _holders[i];
                        }
                    }
                    return null;
                }
            }

            /// <summary>
            /// Does not check for duplicates. ContainerThemeProxy calls it only when the indexer
            /// returned null.
            /// </summary>
            public AttachedFontHolder Add(Control c)
            {
                AttachedFontHolder holder = new AttachedFontHolder(c);
                _holders.Add(holder);
                return holder;
            }

            /// <summary>
            /// Iterates backwards so that RemoveAt does not shift entries that are still to be
            /// checked.
            /// </summary>
            public void Cleanup()
            {
                for (int i = _holders.Count - 1; i >= 0; i--)
                {
                    Control holder = _holders[i].FontHolder;
                    if (holder == null || holder.IsDisposed)
                    {
                        _holders.RemoveAt(i);
                    }
                }
            }

            /// <summary>
            /// Restores the font and forgets the holder. A later theme with a font captures the
            /// control's state again.
            /// </summary>
            public void ResetFont(AttachedFontHolder holder)
            {
                holder.ResetFont();
                _holders.Remove(holder);
            }
        }

        /// <summary>
        /// Themes editor-like controls through their BackColor and ForeColor only.
        /// </summary>
        private class EditorThemeProxy : ThemeProxyBase
        {
            private const string c_BackColor = @"WinForms\Editors\BackColor";
            private const string c_ForeColor = @"WinForms\Editors\ForeColor";

            public static readonly EditorThemeProxy Instance = new EditorThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                Control control = obj as Control;
                if (control == null)
                {
                    return;
                }
                if (theme == null)
                {
                    ResetControl(control);
                    return;
                }
                // Starts from the default back color, so a color left by an earlier theme
                // disappears when the current theme has no editor back color.
                control.ResetBackColor();
                if (theme.HasValue(c_BackColor))
                {
                    Color color = theme.GetColor(c_BackColor).EmptyIfTransparent();
                    // Compares ARGB values, so a color equal to the default after the reset is not
                    // assigned again.
                    if (control.BackColor.ToArgb() != color.ToArgb())
                    {
                        TextBoxBase textBox = obj as TextBoxBase;
                        // For a read-only TextBoxBase, a theme color equal to SystemColors.Window
                        // is not applied. A real window-colored back color is not reported
                        // differently from the default, so the control keeps its read-only
                        // appearance. Non-text controls and other colors are always assigned.
                        if (textBox == null || !textBox.ReadOnly || SystemColors.Window.ToArgb() != color.ToArgb())
                        {
                            // e.g. do not apply window theme.BackColor to ReadOnly TextBox, it will return SystemColors.Window, same as property's default value, but there 
                            //  is an ability to set read-only TextBox' BackColor to SystemColors.Control so let it be white at this stage
                            try
                            {
                                control.BackColor = color;
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                try
                {
                    control.ForeColor = theme.GetColor(c_ForeColor, SystemColors.WindowText);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shared by Button, CheckBox and RadioButton. GetPath supplies a per-type prefix that is
        /// joined with each key, for example the Button prefix followed by "BackColor" or
        /// "FlatAppearance\BorderSize".
        /// </summary>
        private abstract class ButtonBaseThemeProxy : ThemeProxyBase
        {
            private const string c_UseVisualStyleBackColor = @"UseVisualStyleBackColor";
            private const string c_BackColor = @"BackColor";
            private const string c_ForeColor = @"ForeColor";
            private const string c_BackgroundImage = @"BackgroundImage";
            private const string c_BackgroundImageLayout = @"BackgroundImageLayout";
            private const string c_BorderColor = @"FlatAppearance\BorderColor";
            private const string c_BorderSize = @"FlatAppearance\BorderSize";
            private const string c_CheckedBackColor = @"FlatAppearance\CheckedBackColor";
            private const string c_MouseDownBackColor = @"FlatAppearance\MouseDownBackColor";
            private const string c_MouseOverBackColor = @"FlatAppearance\MouseOverBackColor";

            protected abstract string GetPath();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                ButtonBase button = obj as ButtonBase;
                if (button == null)
                {
                    return;
                }
                if (theme == null)
                {
                    ResetControl(button);
                    return;
                }

                // The prefix ends with a backslash, so simple concatenation forms the full key.
                string scheme = GetPath();

                // With FlatStyle.System the operating system draws the button and ignores most of
                // the colors and images set below. It is switched to Standard, and a later reset
                // does not switch it back.
                if (button.FlatStyle == FlatStyle.System)
                {
                    button.FlatStyle = FlatStyle.Standard;
                }

                try
                {
                    button.BackColor = theme.GetColor(scheme + c_BackColor, SystemColors.Control);
                }
                catch
                {
                }

                try
                {
                    button.UseVisualStyleBackColor = theme.GetBool(scheme + c_UseVisualStyleBackColor, false);
                }
                catch
                {
                }

                try
                {
                    button.ForeColor = theme.GetColor(scheme + c_ForeColor, SystemColors.ControlText);
                }
                catch
                {
                }

                try
                {
                    button.BackgroundImage = theme.GetImage(scheme + c_BackgroundImage, null);
                }
                catch
                {
                }

                try
                {
                    button.BackgroundImageLayout = theme.GetEnum<ImageLayout>(scheme + c_BackgroundImageLayout, ImageLayout.Tile);
                }
                catch
                {
                }

                try
                {
                    button.FlatAppearance.BorderColor = theme.GetColor(scheme + c_BorderColor, Color.Empty);
                }
                catch
                {
                }

                try
                {
                    button.FlatAppearance.BorderSize = theme.GetInt(scheme + c_BorderSize, 1);
                }
                catch
                {
                }

                try
                {
                    button.FlatAppearance.CheckedBackColor = theme.GetColor(scheme + c_CheckedBackColor, Color.Empty);
                }
                catch
                {
                }

                try
                {
                    button.FlatAppearance.MouseDownBackColor = theme.GetColor(scheme + c_MouseDownBackColor, Color.Empty);
                }
                catch
                {
                }

                try
                {
                    button.FlatAppearance.MouseOverBackColor = theme.GetColor(scheme + c_MouseOverBackColor, Color.Empty);
                }
                catch
                {
                }
            }

            /// <summary>
            /// Restores the FlatAppearance values to their defaults: empty colors and a border size
            /// of 1. FlatStyle is left unchanged.
            /// </summary>
            protected override void ResetControl(Control c)
            {
                base.ResetControl(c);
                ButtonBase button = c as ButtonBase;
                if (button != null)
                {
                    button.BackgroundImage = null;
                    button.BackgroundImageLayout = ImageLayout.Tile;
                    button.FlatAppearance.BorderColor = Color.Empty;
                    button.FlatAppearance.BorderSize = 1;
                    button.FlatAppearance.CheckedBackColor = Color.Empty;
                    button.FlatAppearance.MouseDownBackColor = Color.Empty;
                    button.FlatAppearance.MouseOverBackColor = Color.Empty;
                }
            }
        }

        /// <summary>
        /// Key prefix for plain buttons.
        /// </summary>
        private class ButtonThemeProxy : ButtonBaseThemeProxy
        {
            public static readonly ButtonThemeProxy Instance = new ButtonThemeProxy();

            protected override string GetPath()
            {
                return @"WinForms\Buttons\Button\";
            }
        }

        private class RadioButtonThemeProxy : ButtonBaseThemeProxy
        {
            public static readonly RadioButtonThemeProxy Instance = new RadioButtonThemeProxy();

            protected override string GetPath()
            {
                return @"WinForms\Buttons\RadioButton\";
            }
        }

        private class CheckBoxThemeProxy : ButtonBaseThemeProxy
        {
            public static readonly CheckBoxThemeProxy Instance = new CheckBoxThemeProxy();

            protected override string GetPath()
            {
                return @"WinForms\Buttons\CheckBox\";
            }
        }

        /// <summary>
        /// Themes labels with colors only. When a key is missing, the fallback Color.Empty makes
        /// the label inherit its parent's colors.
        /// </summary>
        private class LabelThemeProxy : ThemeProxyBase
        {
            private const string c_BackColor = @"WinForms\Labels\BackColor";
            private const string c_ForeColor = @"WinForms\Labels\ForeColor";

            public static readonly LabelThemeProxy Instance = new LabelThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                Label label = obj as Label;
                if (label == null)
                {
                    return;
                }
                if (theme == null)
                {
                    ResetControl(label);
                    return;
                }

                try
                {
                    // Each color is assigned in its own try block, so a failure on one color does
                    // not prevent the other.
                    label.BackColor = theme.GetColor(c_BackColor, Color.Empty);
                }
                catch
                {
                }

                try
                {
                    label.ForeColor = theme.GetColor(c_ForeColor, Color.Empty);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Applies the label colors through the base class and then the four link colors. A null
        /// theme is fully handled by the base call, which also calls this class's ResetControl
        /// override.
        /// </summary>
        private class LinkLabelThemeProxy : LabelThemeProxy
        {
            private const string c_ActiveLinkColor = @"WinForms\Labels\LinkLabel\ActiveLinkColor";
            private const string c_DisabledLinkColor = @"WinForms\Labels\LinkLabel\DisabledLinkColor";
            private const string c_LinkColor = @"WinForms\Labels\LinkLabel\LinkColor";
            private const string c_VisitedLinkColor = @"WinForms\Labels\LinkLabel\VisitedLinkColor";

            public static new readonly LinkLabelThemeProxy Instance = new LinkLabelThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                // The base call runs first, so the label colors are set even when the object is
                // not a LinkLabel.
                base.ThemeChanged(obj, theme);
                if (theme == null)
                {
                    return;
                }
                LinkLabel label = obj as LinkLabel;
                if (label == null)
                {
                    return;
                }

                try
                {
                    label.ActiveLinkColor = theme.GetColor(c_ActiveLinkColor, Color.Red);
                }
                catch
                {
                }

                try
                {
                    label.DisabledLinkColor = theme.GetColor(c_DisabledLinkColor, Color.FromArgb(133, 133, 133));
                }
                catch
                {
                }

                try
                {
                    label.LinkColor = theme.GetColor(c_LinkColor, Color.Blue);
                }
                catch
                {
                }

                try
                {
                    label.VisitedLinkColor = theme.GetColor(c_VisitedLinkColor, Color.FromArgb(128, 0, 128));
                }
                catch
                {
                }
            }

            /// <summary>
            /// The link colors are reset by reflection because the Reset methods are not publicly
            /// callable.
            /// </summary>
            protected override void ResetControl(Control c)
            {
                base.ResetControl(c);
                LinkLabel link = c as LinkLabel;
                if (link != null)
                {
                    ResetProperty(link, "ActiveLinkColor");
                    ResetProperty(link, "DisabledLinkColor");
                    ResetProperty(link, "LinkColor");
                    ResetProperty(link, "VisitedLinkColor");
                }
            }
        }

        /// <summary>
        /// Themes ListView colors and its background image. The background is tiled only when the
        /// theme's bool is true.
        /// </summary>
        private class ListViewThemeProxy : ThemeProxyBase
        {
            private const string c_BackColor = @"WinForms\ListView\BackColor";
            private const string c_ForeColor = @"WinForms\ListView\ForeColor";
            private const string c_BackgroundImage = @"WinForms\ListView\BackgroundImage";
            private const string c_BackgroundImageTiled = @"WinForms\ListView\BackgroundImageTiled";

            public static readonly ListViewThemeProxy Instance = new ListViewThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                ListView listView = obj as ListView;
                if (listView == null)
                {
                    return;
                }
                if (theme == null)
                {
                    ResetControl(listView);
                    return;
                }

                try
                {
                    // Passes the result through EmptyIfTransparent before assigning it.
                    listView.BackColor = theme.GetColor(c_BackColor, SystemColors.Window).EmptyIfTransparent();
                }
                catch
                {
                }

                try
                {
                    listView.ForeColor = theme.GetColor(c_ForeColor, SystemColors.WindowText);
                }
                catch
                {
                }

                try
                {
                    listView.BackgroundImage = theme.GetImage(c_BackgroundImage, null);
                }
                catch
                {
                }

                try
                {
                    listView.BackgroundImageTiled = theme.GetBool(c_BackgroundImageTiled, false);
                }
                catch
                {
                }
            }

            protected override void ResetControl(Control c)
            {
                base.ResetControl(c);
                ListView listView = c as ListView;
                if (listView != null)
                {
                    listView.BackgroundImage = null;
                    listView.BackgroundImageTiled = false;
                }
            }
        }

        /// <summary>
        /// Themes TreeView colors and LineColor. A reset sets LineColor back to black.
        /// </summary>
        private class TreeViewThemeProxy : ThemeProxyBase
        {
            private const string c_BackColor = @"WinForms\TreeView\BackColor";
            private const string c_ForeColor = @"WinForms\TreeView\ForeColor";
            private const string c_LineColor = @"WinForms\TreeView\LineColor";

            public static readonly TreeViewThemeProxy Instance = new TreeViewThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                TreeView treeView = obj as TreeView;
                if (treeView == null)
                {
                    return;
                }
                if (theme == null)
                {
                    ResetControl(treeView);
                    return;
                }

                try
                {
                    treeView.BackColor = theme.GetColor(c_BackColor, SystemColors.Window).EmptyIfTransparent();
                }
                catch
                {
                }

                try
                {
                    treeView.ForeColor = theme.GetColor(c_ForeColor, SystemColors.WindowText);
                }
                catch
                {
                }

                try
                {
                    treeView.LineColor = theme.GetColor(c_LineColor, Color.Black);
                }
                catch
                {
                }
            }

            /// <summary>
            /// Restores the colors and then LineColor to Color.Black, the fallback used when the
            /// theme lacks the key.
            /// </summary>
            protected override void ResetControl(Control c)
            {
                base.ResetControl(c);
                TreeView treeView = c as TreeView;
                if (treeView != null)
                {
                    treeView.LineColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Sets only BackColor from the theme. A null theme resets BackColor and ForeColor through
        /// the base class.
        /// </summary>
        private class TrackBarThemeProxy : ThemeProxyBase
        {
            private const string c_BackColor = @"WinForms\Misc\TrackBarBackColor";

            public static readonly TrackBarThemeProxy Instance = new TrackBarThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                TrackBar trackBar = obj as TrackBar;
                if (trackBar == null)
                {
                    return;
                }
                if (theme == null)
                {
                    ResetControl(trackBar);
                    return;
                }

                try
                {
                    trackBar.BackColor = theme.GetColor(c_BackColor, SystemColors.Control);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets only BackColor from the theme, passed through EmptyIfTransparent.
        /// </summary>
        private class SplitterThemeProxy : ThemeProxyBase
        {
            private const string c_BackColor = @"WinForms\Misc\SplitterBackColor";

            public static readonly SplitterThemeProxy Instance = new SplitterThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                Splitter splitter = obj as Splitter;
                if (splitter == null)
                {
                    return;
                }
                if (theme == null)
                {
                    ResetControl(splitter);
                    return;
                }

                try
                {
                    splitter.BackColor = theme.GetColor(c_BackColor, SystemColors.Control).EmptyIfTransparent();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Themes the property grid's separate color areas: the main grid, the category text, the
        /// commands pane, the help pane and the property view. Each area has its own fallback.
        /// </summary>
        private class PropertyGridThemeProxy : ThemeProxyBase
        {
#pragma warning disable 419 // refers to ..., but this reference cannot be resolved
            private const string c_BackColor = @"WinForms\PropertyGrid\BackColor";
            private const string c_CategoryForeColor = @"WinForms\PropertyGrid\CategoryForeColor";
            private const string c_LineColor = @"WinForms\PropertyGrid\LineColor";
            private const string c_ViewBackColor = @"WinForms\PropertyGrid\View\BackColor";
            private const string c_ViewForeColor = @"WinForms\PropertyGrid\View\ForeColor";
            private const string c_CommandsBackColor = @"WinForms\PropertyGrid\Commands\BackColor";
            private const string c_CommandsForeColor = @"WinForms\PropertyGrid\Commands\ForeColor";
            private const string c_CommandsActiveLinkColor = @"WinForms\PropertyGrid\Commands\ActiveLinkColor";
            private const string c_CommandsDisabledLinkColor = @"WinForms\PropertyGrid\Commands\DisabledLinkColor";
            private const string c_CommandsLinkColor = @"WinForms\PropertyGrid\Commands\LinkColor";
            private const string c_HelpBackColor = @"WinForms\PropertyGrid\Help\BackColor";
            private const string c_HelpForeColor = @"WinForms\PropertyGrid\Help\ForeColor";
#pragma warning restore 419

            public static readonly PropertyGridThemeProxy Instance = new PropertyGridThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                PropertyGrid propertyGrid = obj as PropertyGrid;
                if (propertyGrid == null)
                {
                    return;
                }

                if (theme == null)
                {
                    ResetControl(propertyGrid);
                    return;
                }

                try
                {
                    propertyGrid.BackColor = theme.GetColor(c_BackColor, Color.Empty).EmptyIfTransparent();
                }
                catch
                {
                }

                try
                {
                    propertyGrid.CategoryForeColor = theme.GetColor(c_CategoryForeColor, SystemColors.ControlText);
                }
                catch
                {
                }

                try
                {
                    propertyGrid.CommandsActiveLinkColor = theme.GetColor(c_CommandsActiveLinkColor, Color.Red);
                }
                catch
                {
                }

                try
                {
                    propertyGrid.CommandsBackColor = theme.GetColor(c_CommandsBackColor, Color.Empty).EmptyIfTransparent();
                }
                catch
                {
                }

                try
                {
                    propertyGrid.CommandsDisabledLinkColor = theme.GetColor(c_CommandsDisabledLinkColor, Color.FromArgb(133, 133, 133));
                }
                catch
                {
                }

                try
                {
                    propertyGrid.CommandsForeColor = theme.GetColor(c_CommandsForeColor, Color.FromArgb(30, 57, 91));
                }
                catch
                {
                }

                try
                {
                    propertyGrid.CommandsLinkColor = theme.GetColor(c_CommandsLinkColor, Color.FromArgb(0, 0, 255));
                }
                catch
                {
                }

                try
                {
                    propertyGrid.HelpBackColor = theme.GetColor(c_HelpBackColor, SystemColors.Control).EmptyIfTransparent();
                }
                catch
                {
                }

                try
                {
                    propertyGrid.HelpForeColor = theme.GetColor(c_HelpForeColor, SystemColors.ControlText);
                }
                catch
                {
                }

                try
                {
                    propertyGrid.LineColor = theme.GetColor(c_LineColor, SystemColors.InactiveBorder);
                }
                catch
                {
                }

                try
                {
                    propertyGrid.ViewBackColor = theme.GetColor(c_ViewBackColor, SystemColors.Window).EmptyIfTransparent();
                }
                catch
                {
                }

                try
                {
                    propertyGrid.ViewForeColor = theme.GetColor(c_ViewForeColor, SystemColors.WindowText);
                }
                catch
                {
                }
            }

            /// <summary>
            /// Some colors are assigned fixed system colors directly, and the command colors are
            /// reset through reflection-based ResetProperty calls.
            /// </summary>
            protected override void ResetControl(Control c)
            {
                base.ResetControl(c);
                PropertyGrid grid = c as PropertyGrid;
                if (grid != null)
                {
                    grid.CategoryForeColor = SystemColors.ControlText;
                    ResetProperty(grid, "CommandsActiveLinkColor");
                    ResetProperty(grid, "CommandsBackColor");
                    ResetProperty(grid, "CommandsDisabledLinkColor");
                    ResetProperty(grid, "CommandsForeColor");
                    ResetProperty(grid, "CommandsLinkColor");
                    grid.HelpBackColor = SystemColors.Control;
                    grid.HelpForeColor = SystemColors.ControlText;
                    grid.LineColor = SystemColors.InactiveBorder;
                    grid.ViewBackColor = SystemColors.Window;
                    grid.ViewForeColor = SystemColors.WindowText;
                }
            }
        }

        /// <summary>
        /// Themes ToolStrip back color and background image. A missing BackColor key yields
        /// Color.Empty instead of a fallback color.
        /// </summary>
        private class ToolStripThemeProxy : ThemeProxyBase
        {
            private const string c_BackColor = @"WinForms\ToolStrip\BackColor";
            private const string c_BackgroundImage = @"WinForms\ToolStrip\BackgroundImage";
            private const string c_BackgroundImageLayout = @"WinForms\ToolStrip\BackgroundImageLayout";

            public static readonly ToolStripThemeProxy Instance = new ToolStripThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                ToolStrip strip = obj as ToolStrip;
                if (strip == null)
                {
                    return;
                }

                if (theme == null)
                {
                    ResetControl(strip);
                    return;
                }

                try
                {
                    // Color.Empty lets the strip return to its default color, which the fallback
                    // of GetColor would not do.
                    if (theme.HasValue(c_BackColor))
                    {
                        strip.BackColor = theme.GetColor(c_BackColor, SystemColors.Control);
                    }
                    else
                    {
                        strip.BackColor = Color.Empty;
                    }
                }
                catch
                {
                }

                try
                {
                    strip.BackgroundImage = theme.GetImage(c_BackgroundImage, null);
                }
                catch
                {
                }

                try
                {
                    strip.BackgroundImageLayout = theme.GetEnum<ImageLayout>(c_BackgroundImageLayout, ImageLayout.Tile);
                }
                catch
                {
                }
            }

            protected override void ResetControl(Control c)
            {
                base.ResetControl(c);
                if (c != null)
                {
                    c.BackgroundImage = null;
                    c.BackgroundImageLayout = ImageLayout.Tile;
                }
            }
        }

        // there is no ResetForeColor/ResetBackColor/BackgroundImage/... properties for StatusStrip, this class is created
        // just for unify implementation of proxies (BackColorChanged etc)
        private class StatusStripThemeProxy : ThemeProxyBase
        {
            /// <summary>
            /// Uses the same keys as the ToolStrip proxy. StatusStrip has its own entry in
            /// s_ThemeProxies, so it resolves here before the base-type walk reaches ToolStrip.
            /// </summary>
            private const string c_BackColor = @"WinForms\ToolStrip\BackColor";
            private const string c_BackgroundImage = @"WinForms\ToolStrip\BackgroundImage";
            private const string c_BackgroundImageLayout = @"WinForms\ToolStrip\BackgroundImageLayout";

            public static readonly StatusStripThemeProxy Instance = new StatusStripThemeProxy();

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                StatusStrip strip = obj as StatusStrip;
                if (strip == null)
                {
                    return;
                }
                if (theme == null)
                {
                    ResetControl(strip);
                    return;
                }

                try
                {
                    if (theme.HasValue(c_BackColor))
                    {
                        strip.BackColor = theme.GetColor(c_BackColor, SystemColors.Control);
                    }
                    else
                    {
                        strip.BackColor = Color.Empty;
                    }
                }
                catch
                {
                }

                try
                {
                    strip.BackgroundImage = theme.GetImage(c_BackgroundImage, null);
                }
                catch
                {
                }

                try
                {
                    strip.BackgroundImageLayout = theme.GetEnum<ImageLayout>(c_BackgroundImageLayout, ImageLayout.Tile);
                }
                catch
                {
                }
            }

            protected override void ResetControl(Control c)
            {
                base.ResetControl(c);
                if (c != null)
                {
                    c.BackgroundImage = null;
                    c.BackgroundImageLayout = ImageLayout.Tile;
                }
            }
        }

        /// <summary>
        /// Themes DataGridView from grid style keys below c_root: the background, the grid line
        /// color, header styles, and the normal, alternate and selected cell styles.
        /// </summary>
        private class DataGridViewThemeProxy : ThemeProxyBase
        {
            private const string c_root = @"C1FlexGrid\Styles";

            private MethodInfo mi_resetBackgroundColor;
            private MethodInfo mi_resetGridColor;

            public static readonly DataGridViewThemeProxy Instance = new DataGridViewThemeProxy();

            /// <summary>
            /// Looks up ResetBackgroundColor and ResetGridColor once by reflection. When either is
            /// missing, ResetControl assigns the matching system color instead.
            /// </summary>
            public DataGridViewThemeProxy()
            {
                Type t = typeof(DataGridView);
                BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

                mi_resetBackgroundColor = t.GetMethod("ResetBackgroundColor", bindingFlags);
                mi_resetGridColor = t.GetMethod("ResetGridColor", bindingFlags);
            }

            public override void ThemeChanged(object obj, C1Theme theme)
            {
                DataGridView grid = obj as DataGridView;
                if (grid == null)
                {
                    return;
                }

                if (theme == null)
                {
                    ResetControl(grid);
                    return;
                }

                try
                {
                    // A background that is not a solid color yields Color.Empty through
                    // GetBackColor.
                    grid.BackgroundColor = GetBackColor(theme, c_root + @"\EmptyArea\Background");
                }
                catch
                {
                }

                try
                {
                    grid.GridColor = theme.GetColor(@"C1FlexGrid\Tree\LineColor");
                }
                catch
                {
                }

                // other simple properties

                try
                {
                    // With header visual styles enabled, the header cell styles' colors are not
                    // used, so this is turned off for the styles applied below to show.
                    // ResetControl turns it back on.
                    grid.EnableHeadersVisualStyles = false;
                }
                catch
                {
                }

                try
                {
                    grid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                }
                catch
                {
                }

                try
                {
                    grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                }
                catch
                {
                }

                // style properties

                ApplyToStyle(grid.DefaultCellStyle, theme, c_root + @"\Normal", c_root + @"\Highlight");
                ApplyToStyle(grid.RowsDefaultCellStyle, theme, c_root + @"\Normal", c_root + @"\Highlight");
                ApplyToStyle(grid.AlternatingRowsDefaultCellStyle, theme, c_root + @"\Alternate", c_root + @"\Highlight");
                ApplyToStyle(grid.ColumnHeadersDefaultCellStyle, theme, c_root + @"\Fixed", c_root + @"\SelectedColumnHeader");
                ApplyToStyle(grid.RowHeadersDefaultCellStyle, theme, c_root + @"\Fixed", c_root + @"\SelectedRowHeader");
            }

            /// <summary>
            /// Restores the colors through the reflected methods or the system-color fallbacks,
            /// re-enables header visual styles, and raises the header borders again. The default
            /// cell styles are then cleared.
            /// </summary>
            protected override void ResetControl(Control c)
            {
                DataGridView grid = c as DataGridView;
                if (grid == null)
                {
                    return;
                }

                try
                {
                    if (mi_resetBackgroundColor != null)
                    {
                        mi_resetBackgroundColor.Invoke(c, null);
                    }
                    else
                    {
                        grid.BackgroundColor = SystemColors.AppWorkspace;
                    }
                }
                catch
                {
                }

                try
                {
                    if (mi_resetGridColor != null)
                    {
                        mi_resetGridColor.Invoke(c, null);
                    }
                    else
                    {
                        grid.GridColor = SystemColors.ControlDark;
                    }
                }
                catch
                {
                }

                try
                {
                    grid.EnableHeadersVisualStyles = true;
                }
                catch
                {
                }

                try
                {
                    grid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
                }
                catch
                {
                }

                try
                {
                    grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
                }
                catch
                {
                }

                // Assigning null to the default cell styles drops every color and font that
                // ApplyToStyle set.
                grid.DefaultCellStyle = null;
                grid.RowsDefaultCellStyle = null;
                grid.AlternatingRowsDefaultCellStyle = null;
                grid.ColumnHeadersDefaultCellStyle = null;
                grid.RowHeadersDefaultCellStyle = null;
            }

            /// <summary>
            /// Only a solid background gives a color. A missing or non-solid background returns
            /// Color.Empty.
            /// </summary>
            private Color GetBackColor(C1Theme theme, string path)
            {
                ThemeBackground tb = theme.GetBackground(path);
                if (tb != null)
                {
                    Color? color = tb.GetSolidColor();
                    if (color.HasValue)
                    {
                        return color.Value;
                    }
                }
                return Color.Empty;
            }

            /// <summary>
            /// Fills one cell style: back color, font and fore color from normalPath, and the
            /// selection colors from selectedPath. Each value is set in its own try block, so keys
            /// the theme lacks leave only that value unchanged.
            /// </summary>
            private void ApplyToStyle(DataGridViewCellStyle style, C1Theme theme, string normalPath, string selectedPath)
            {
                try
                {
                    style.BackColor = GetBackColor(theme, normalPath + @"\Background");
                }
                catch
                {
                }

                try
                {
                    style.Font = theme.GetFont(normalPath + @"\Font");
                }
                catch
                {
                }

                try
                {
                    style.ForeColor = theme.GetColor(normalPath + @"\ForeColor");
                }
                catch
                {
                }

                try
                {
                    style.SelectionBackColor = GetBackColor(theme, selectedPath + @"\Background");
                }
                catch
                {
                }

                try
                {
                    style.SelectionForeColor = theme.GetColor(selectedPath + @"\ForeColor");
                }
                catch
                {
                }
            }
        }
#endregion
        #endregion
    }
}
