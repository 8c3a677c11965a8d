using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
using C1.Win.RulesManager.View;
using SWF = System.Windows.Forms;
using System.Reflection;
using C1.Win.Themes.Shared;
using C1.Win.Themes;
using C1.Framework;
using SmartAssembly.Attributes;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Represents a control that allows to create or edit conditional formatting rules.
    /// </summary>
    [C1Description("C1RulesManager", "Represents a control that allows to create or edit conditional formatting rules.")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1RulesManager), "C1RulesManager.png")]
    [ProvideProperty("C1RulesManager", typeof(object))]
    [Designer("C1.Win.RulesManager.Design.C1RulesManagerDesigner, C1.Win.RulesManager.6.Design, Version=6.0.20223.584")]
    public class C1RulesManager : C1.Framework.XViewHost, ISupportInitialize, IRulesManager, IUpdatable, IExtenderProvider, IC1ThemeControl
    {
        #region fields

        private RulesModel _model;
        private RulesView _view;
        private RulesThemeProvider _themeProvider;
        private RulesPresenter _presenter;

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the C1RulesManager class.
        /// </summary>
        public C1RulesManager()
        {
            // License validation runs before any part of the control is built.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1RulesManager), this);
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _model = new RulesModel();
            _model.RulesChanged += OnRulesChanged;
            _model.BeforeTooltipShow += Model_BeforeTooltipShow;
            _view = new RulesView(_model);
            _themeProvider = new RulesThemeProvider(this);
            base.InitializeComponent(new FocusableXView());
            XView.Dock = SWF.DockStyle.Fill;
            XView.BorderStyle = SWF.BorderStyle.FixedSingle;
            XView.AutoSizeElement = AutoSizeElement.VisibleChildren;
            XView.ScrollBars = SWF.ScrollBars.Vertical;
            XView.Element = _view;
            XView.HandleElementFocus = true;
			XView.BackColor = (Styles.Common.EmptyBackColor.IsEmpty) ? base.BackColor : Styles.Common.EmptyBackColor;
			XView.BorderColor = Styles.Common.BorderColor;
			XView.Padding = Styles.Common.Padding;
			XView.Margin = Styles.Common.Margins;

			_presenter = new RulesPresenter(_model, _view, _themeProvider);
        }
        #endregion

        /// <summary>
        /// Shows the About dialog box.
        /// </summary>
        public void ShowAboutBox()
		{
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #region Public properties

        #region Rules

        /// <summary>
        /// Gets the collection of conditional formatting rules.
        /// </summary>
        [C1Description("C1RulesManager.Rules", "Conditional formatting rules.")]
        [C1Category("Behavior")]
        [Editor("C1.Win.RulesManager.Design.RulesUITypeEditor, C1.Win.RulesManager.6.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RuleCollection Rules
        {
            get { return _model.Rules; }
        }

#pragma warning disable 612,618
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeRules()
        {
            return Rules.Count > 0;
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ResetRules()
        {
            Rules.Clear();
        }
#pragma warning restore 612,618

        #endregion

        #region Styles

        /// <summary>
		/// Gets or sets C1RulesManager style.
        /// </summary>
        [C1Description("C1RulesManager.Styles", "C1RulesManager styles.")]
        [C1Category("Appearance")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RulesManagerStyles Styles
        {
            get { return _themeProvider.CurrentTheme as RulesManagerStyles; }
            // Copies the given values into the current theme rather than replacing the object, so
            // the presenter's subscription stays valid.
            set { if (_themeProvider.CurrentTheme != value) _themeProvider.CurrentTheme.Copy(value); }
        }


#pragma warning disable 612,618
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeStyles()
        {
            return !_themeProvider.CurrentTheme.IsDefault;
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ResetStyles()
        {
            _themeProvider.CurrentTheme.Reset();
        }
#pragma warning restore 612,618

        #endregion

        #region Options

        /// <summary>
        /// Gets or sets additional appearance settings.
        /// </summary>
        [C1Description("C1RulesManager.Options", "Additional appearance settings.")]
        [C1Category("Appearance")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IViewOptions Options
        {
            get { return _view.Options; }
            set { _view.Options = value; }
        }

        internal bool ShouldSerializeOptions()
        {
            // Options are serialized if they are a custom type or if any setting differs from a
            // new ViewOptions.
            return !(Options is ViewOptions) ||
                !Options.CanEditName ||
                !Options.CanChangePriority ||
                Options.AllowedRules != RuleTypes.All ||
                Options.PopupPlacement != PopupPlacement.Default || // the ViewOptions default (was another edition's Right)
                !Options.IsExpressionButtonVisible ||
                !Options.IsRuleNameVisible ||
                !Options.IsRuleCheckBoxVisible ||
                !Options.IsStopIfTrueVisible ||
                !Options.IsRemoveButtonVisible ||
                !Options.IsAddButtonVisible ||
                !Options.IsBackColorVisible ||
                !Options.IsBorderColorVisible ||
                !Options.IsConditionVisible ||
                !Options.IsFontStyleVisible ||
                !Options.IsHeaderVisible ||
                !Options.IsHistogramVisible ||
                !Options.IsIconsButtonVisible ||
                !Options.IsRangeSelectorVisible ||
                !Options.IsTextAlignVisible ||
                !Options.IsTextColorVisible;
        }

        internal void ResetOptions()
        {
            Options = new ViewOptions();
        }
        #endregion

        /// <summary>
        /// Gets or sets whether the C1RulesManager should display tooltips.
        /// </summary>
        [C1Description("C1RulesManager.ShowToolTips", "Gets or sets whether the C1RulesManager should display tooltips.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowToolTips
        {
            get { return XView.ShowToolTips; }
            set { XView.ShowToolTips = value; }
        }
        #endregion

        #region Overrided properties

        /// <summary>
		/// Gets or sets the default size for the C1RulesManager.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return new Size(200, 200);
            }
        }

        public override Color BackColor
        {
            get
            {
                // An empty style color falls back to the inherited BackColor, so the getter never
                // returns empty.
                return (Styles.Common.BackColor.IsEmpty) ? base.BackColor : Styles.Common.BackColor;
            }
            set
            {
                if (Styles.Common.BackColor != value)
                {
                    Styles.Common.BackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        [DefaultValue(null)]
        public override System.Drawing.Image BackgroundImage
        {
            get
            {
                // Falls back to the base image when the view has none.
                return XView.BackgroundImage ?? base.BackgroundImage;
            }

            set
            {
                if (XView.BackgroundImage != value)
                {
                    XView.BackgroundImage = value;
                    OnBackgroundImageChanged(EventArgs.Empty);
                }
            }
        }

        [DefaultValue(SWF.ImageLayout.Tile)]
        public override SWF.ImageLayout BackgroundImageLayout
        {
            get { return XView.BackgroundImageLayout; }
            set
            {
                if (XView.BackgroundImageLayout != value)
                {
                    XView.BackgroundImageLayout = value;
                    OnBackgroundImageLayoutChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // The view supports only on or off, so RightToLeft.Inherit counts as off.
            _view.RightToLeft = this.RightToLeft == SWF.RightToLeft.Yes;
        }

        #region Save/Load
        /// <summary>
        /// Save C1RulesManager rules to xml file.<br/>
        /// </summary>
        /// <param name="fileName">The path to the file in which the C1RulesManager rules save.</param>
        public void SaveRules(string fileName)
        {
            using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings() { Encoding = Encoding.UTF8, Indent = true }))
            {
                writer.WriteStartDocument();
                SaveRules(writer);
                writer.WriteEndDocument();
            }
        }
        /// <summary>
        /// Save C1RulesManager rules to xml stream.
        /// </summary>
        /// <param name="stream">The stream into which the C1RulesManager rules save.</param>
        public void SaveRules(Stream stream)
        {
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings() { Encoding = Encoding.UTF8, Indent = true }))
            {
                writer.WriteStartDocument();
                SaveRules(writer);
                writer.WriteEndDocument();
            }
        }
        /// <summary>
        /// Save C1RulesManager rules to xml writer.
        /// </summary>
        /// <param name="writer">The xml writer into which the C1RulesManager rules save.</param>
        public virtual void SaveRules(XmlWriter writer)
        {
            writer.WriteStartElement("Rules");
            foreach (IXmlSerializable rule in _model.Rules)
            {
                // Each rule is serialized by its runtime type, but LoadRules reads every element
                // back as Rule.
                XmlSerializer xs = new XmlSerializer(rule.GetType());
                xs.Serialize(writer, rule);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Load C1RulesManager rules from xml file.
        /// </summary>
        /// <param name="fileName">The path to the file from which the C1RulesManager rules read.</param>
        /// <returns>True if the rules loaded else False.</returns>
        public bool LoadRules(string fileName)
        {
            // XmlResolver is null, so DTD declarations are parsed but no external entities are
            // fetched.
            XmlReaderSettings settings = new XmlReaderSettings() { IgnoreWhitespace = true, DtdProcessing = DtdProcessing.Parse, IgnoreComments = true, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                return LoadRules(reader);
            }
        }
        /// <summary>
        /// Load C1RulesManager rules from xml stream.
        /// </summary>
        /// <param name="stream">The stream from which the C1RulesManager rules read.</param>
        /// <returns>True if the rules loaded else False.</returns>
        public bool LoadRules(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings() { IgnoreWhitespace = true, DtdProcessing = DtdProcessing.Parse, IgnoreComments = true, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                return LoadRules(reader);
            }
        }
        /// <summary>
        /// Load C1RulesManager rules from xml reader.
        /// </summary>
        /// <param name="reader">The xml reader from which the C1RulesManager rules read.</param>
        /// <returns>True if the rules loaded else False.</returns>
        public virtual bool LoadRules(XmlReader reader)
        {
            // An empty input returns false and leaves the existing rules unchanged.
            if (!reader.Read())
                return false;

            // If no Rules element exists the reader ends with an empty name, and the check below
            // returns false.
            reader.ReadToFollowing("Rules");
            if (reader.Name != "Rules")
                return false;
            // Rules are cleared only after a Rules element is found; a Rule element that fails to
            // deserialize throws and leaves the rules partly loaded.
            Rules.Clear();
            // ReadToFollowing also matches Rule elements found after the Rules element has closed.
            while ((reader.NodeType == XmlNodeType.Element && reader.Name == "Rule") || reader.ReadToFollowing("Rule"))
            {
                XmlSerializer xs = new XmlSerializer(typeof(Rule));
                Rule rule = (Rule) xs.Deserialize(reader);
                Rules.Add(rule);
            }
            return true;
        }
        #endregion
        #region Internal properties
        internal IRulesView View
        {
            get { return _view; }
        }
        #endregion

        #region private functionality

        void Model_BeforeTooltipShow(object sender, BeforeTooltipShowEventArgs e)
        {
            OnBeforeTooltipShow(e);
        }
        #endregion

        #region IUpdatable
        /// <summary>
        /// Suspends updates of the rules and their view.
        /// </summary>
        public void BeginUpdate()
        {
            // Model and view are suspended in the same order as they resume in EndUpdate.
            _model.BeginUpdate();
            _view.BeginUpdate();
        }

        /// <summary>
        /// Resumes updates of the rules and their view.
        /// </summary>
        public void EndUpdate()
        {
            _model.EndUpdate();
            _view.EndUpdate();
        }
        #endregion

        #region ISupportInitialize
        void ISupportInitialize.BeginInit()
        {
            // Only the model is suspended during designer initialization; the view keeps updating.
            _model.BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            _model.EndUpdate();
        }
        #endregion

        #region Events

        #region RulesChanged

        /// <summary>
		/// Occurs when the rules or an item in the rules changes.
        /// </summary>
        [C1Description("C1RulesManager.RulesChanged", "Occurs when the rules or an item in the rules changes.")]
        [C1Category("Behavior")]
        public event ListChangedEventHandler RulesChanged;
        /// <summary>
		/// Fires the <see cref="RulesChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="System.ComponentModel.ListChangedEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnRulesChanged(ListChangedEventArgs e)
        {
		    RulesChanged?.Invoke(this, e);
        }

        private void OnRulesChanged(object sender, ListChangedEventArgs e)
        {
            OnRulesChanged(e);
        }

        #endregion

        #region BeforeTooltipShow
        /// <summary>
        /// Occurs before a tooltip is shown.
        /// </summary>
        [C1Description("C1RulesManager.BeforeTooltipShow", "Occurs before a tooltip is shown.")]
        [C1Category("Behavior")]
        public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;

        /// <summary>
        /// Fires the <see cref="BeforeTooltipShow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="BeforeTooltipShowEventArgs"/> that contains the event data.</param>
        protected virtual void OnBeforeTooltipShow(BeforeTooltipShowEventArgs e)
        {
		    BeforeTooltipShow?.Invoke(this, e);
        }
        #endregion

        #endregion

        #region IExtenderProvider

        /// <summary>
        ///     Specifies whether this object can provide its extender properties to the specified object.
        /// </summary>
        /// <param name="extendee">The <see cref="object"/> to receive the extender properties.</param>
        /// <returns>True if this object can provide extender properties to the specified object, otherwise False.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanExtend(object extendee)
        {
            if (extendee == null)
                return false;
            // A null extendee gives false here instead of being passed to the model.
            return _model.IsObjectSupported(extendee);
        }

        /// <summary>
		/// Gets the <see cref="C1RulesManager"/> used to apply conditional formatting rules to the specified object.
        /// </summary>
        /// <param name="control">The <see cref="Control"/> for which to get the <see cref="C1RulesManager"/>. </param>
        /// <returns><see cref="C1RulesManager"/> if this C1RulesManager is being used to apply conditional formatting rules to the control; otherwise, null.</returns>
        [C1Description("C1ThemeController.ControlRulesManager", "Specifies the C1RulesManager that will apply conditional formatting for this object.")]
        [C1Category("Behavior")]
        public C1RulesManager GetC1RulesManager(object control)
        {
            if (_model.IsAttached(control))
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Returns a value indicating whether the specified <see cref="Control"/> has custom C1RulesManager applied.
        /// </summary>
        /// <param name="control">The control to check custom C1RulesManager for.</param>
        /// <returns>True if the specified <see cref="Control"/> has custom C1RulesManager applied, otherwise False.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeC1RulesManager(object control)
        {
            return _model.IsAttached(control);
        }

        /// <summary>
        /// Resets any custom C1RulesManager applied to the specified <see cref="Control"/>.
        /// </summary>
        /// <param name="control">The control to reset custom <see cref="Control"/> for.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetC1RulesManager(object control)
        {
            SetC1RulesManager(control, null);
        }

        /// <summary>
		/// Sets the <see cref="C1RulesManager"/> to use to apply conditional formatting rules to the specified <see cref="object"/>.
        /// </summary>
        /// <param name="control">The <see cref="Control"/> for which to get the <see cref="C1RulesManager"/>. </param>
        /// <param name="manager">The <see cref="C1RulesManager"/> to use to apply conditional formatting rules to the <see cref="Control"/>.</param>
        public void SetC1RulesManager(object control, C1RulesManager manager)
        {
            // The manager argument is only tested for null; any non-null value attaches the
            // control to this instance.
            if (manager == null)
            {
                if (_model.IsAttached(control))
                {
                    // Detaches a control only if it is attached, so resetting an unattached
                    // control does nothing.
                    _model.DetachObject(control, false);
                }
            }
            else
            {
                if (!_model.IsAttached(control))
                {
                    _model.AttachObject(control);
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The presenter is disposed first, and that also disposes the theme provider it
                // unsubscribes from.
                _presenter?.Dispose();
                _view?.Dispose();
                if (_model != null)
                {
                    if (_model != null)
                    {
                        // Unsubscribes before disposing the model so that nothing it raises while
                        // disposing reaches this control.
                        _model.RulesChanged -= OnRulesChanged;
                        _model.BeforeTooltipShow -= Model_BeforeTooltipShow;
                    }
                    _model.Dispose();
                }
                _themeProvider?.Dispose();
            }
            base.Dispose(disposing);
        }


        #region IC1ThemeControl

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            _themeProvider.ApplyTheme(newTheme);
            // The theme goes to the styles, the expression editor and the scroll bars; a null
            // theme resets the scroll bars to their default style.
            _model.Expressions.ThemeChanged(newTheme);

            if (newTheme != null)
                XView?.ThemeScrollBars.ApplyScrollBarsStyle(newTheme, @"BaseThemeProperties\ScrollBars");
            else
                XView?.ThemeScrollBars.ResetScrollBarsStyle();
        }

        #endregion
    }
}
