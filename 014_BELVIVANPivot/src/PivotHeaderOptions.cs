/*
 * A templated WPF control for editing page header and footer texts. Six string dependency
 * properties hold the left, center and right header and footer texts, and two bool properties hold
 * the separator flags. OnApplyTemplate looks up the named template parts into fields, and
 * InitializeUI attaches focus handlers to the six text boxes and click handlers to the five token
 * buttons. Focusing a text box records it in _activeTextBox; clicking a token button then appends
 * a placeholder token such as &[Page] to that box's text. FinalizeUI detaches the same handlers
 * when the template is reapplied and on Dispose, guarded by IsUIInitialized.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using BELVIVAN.Core;
using BELVIVAN.Ribbon;
using C1.Util.Licensing;

namespace BELVIVAN.Pivot
{
    /// <summary>
    /// Control for the <see cref="C1PivotGrid"/> that enables setting and presetting page headers and footers options:
    /// you can show page number, date or time or view title.
    /// </summary>
    [C1TemplatePart(Name = "Root", Type = typeof(Grid))]
    [C1TemplatePart(Name = "HeaderLeft", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "HeaderCenter", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "HeaderRight", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "FooterLeft", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "FooterCenter", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "FooterRight", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "HeaderSeparator", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "FooterSeparator", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "PresetsMenu", Type = typeof(C1ToolStrip))]
    [C1TemplatePart(Name = "PageNumber", Type = typeof(C1ButtonTool))]
    [C1TemplatePart(Name = "PageCount", Type = typeof(C1ButtonTool))]
    [C1TemplatePart(Name = "CurrentDate", Type = typeof(C1ButtonTool))]
    [C1TemplatePart(Name = "CurrentTime", Type = typeof(C1ButtonTool))]
    [C1TemplatePart(Name = "Title", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "HeaderLeft", Type = typeof(TextBox))]
    [TemplatePart(Name = "HeaderCenter", Type = typeof(TextBox))]
    [TemplatePart(Name = "HeaderRight", Type = typeof(TextBox))]
    [TemplatePart(Name = "FooterLeft", Type = typeof(TextBox))]
    [TemplatePart(Name = "FooterCenter", Type = typeof(TextBox))]
    [TemplatePart(Name = "FooterRight", Type = typeof(TextBox))]
    [TemplatePart(Name = "HeaderSeparator", Type = typeof(CheckBox))]
    [TemplatePart(Name = "FooterSeparator", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PresetsMenu", Type = typeof(C1ToolStrip))]
    [TemplatePart(Name = "PageNumber", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "PageCount", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "CurrentDate", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "CurrentTime", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "Title", Type = typeof(C1ButtonTool))]
    public class PivotHeaderOptions : Control, System.ComponentModel.IComponent, IDisposable
    {
        #region Ctors

        // Runs once per type, before first use. Overriding the default style key makes WPF look up
        // the default style, and with it the template that supplies the named parts, by
        // PivotHeaderOptions itself rather than by Control.
        static PivotHeaderOptions()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PivotHeaderOptions), new FrameworkPropertyMetadata(typeof(PivotHeaderOptions)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotHeaderOptions"/> class.
        /// </summary>
        public PivotHeaderOptions()
        {
            // The theme is resolved from this instance at construction, before any template is
            // applied; the type and instance are then passed to LicenseHelper.Validate.
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(PivotHeaderOptions), this);
        }

        #endregion

        #region Fields

        // The header or footer text box that last received focus, or null until one does;
        // _element_Click appends tokens to it. It is not cleared when focus moves elsewhere, so a
        // token button clicked after leaving the text box still targets that box.
        private TextBox _activeTextBox;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="HeaderLeft" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderLeftProperty = 
            DependencyPropertyEx.Register<PivotHeaderOptions, string>(nameof(HeaderLeft), null, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderCenter" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderCenterProperty = 
            DependencyPropertyEx.Register<PivotHeaderOptions, string>(nameof(HeaderCenter), null, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderRight" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderRightProperty = 
            DependencyPropertyEx.Register<PivotHeaderOptions, string>(nameof(HeaderRight), null, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="FooterLeft" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterLeftProperty = 
            DependencyPropertyEx.Register<PivotHeaderOptions, string>(nameof(FooterLeft), null, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="FooterCenter" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterCenterProperty = 
            DependencyPropertyEx.Register<PivotHeaderOptions, string>(nameof(FooterCenter), null, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="FooterRight" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterRightProperty = 
            DependencyPropertyEx.Register<PivotHeaderOptions, string>(nameof(FooterRight), null, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="ShowHeaderSeparator" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderSeparatorProperty = 
            DependencyPropertyEx.Register<PivotHeaderOptions, bool>(nameof(ShowHeaderSeparator), true, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="ShowFooterSeparator" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowFooterSeparatorProperty = 
            DependencyPropertyEx.Register<PivotHeaderOptions, bool>(nameof(ShowFooterSeparator), true, 
                null, 
                (c, o, n) => { }, false);
        #endregion

        #region Event Handlers
        // Shared Click handler of the five token buttons, and a no-op until some text box has had
        // focus. The sender is matched by reference against the button fields, so a sender that is
        // none of them leaves strToken empty and the append below adds nothing.
        private void _element_Click(object sender, RoutedEventArgs e)
        {
            if (_activeTextBox != null)
            {
                C1ButtonTool btnTool = sender as C1ButtonTool;
                string strToken = string.Empty;
                if (btnTool == _elementPageCount)
                {
                    strToken = "&[PageCount]";
                }
                else if (btnTool == _elementPageNumber)
                {
                    strToken = "&[Page]";
                }
                else if (btnTool == _elementCurrentDate)
                {
                    strToken = "&[Date]";
                }
                else if (btnTool == _elementCurrentTime)
                {
                    strToken = "&[Time]";
                }
                else if (btnTool == _elementTitle)
                {
                    strToken = "&[ViewTitle]";
                }

                // The token goes at the end of the existing text, not at the caret. With "Page "
                // in HeaderLeft, clicking PageNumber and then PageCount gives "Page
                // &[Page]&[PageCount]". A second click on the same button adds a second copy of
                // its token.
                _activeTextBox.Text += strToken;
            }
        }

        // Shared GotFocus handler of the six text boxes. The as-cast makes _activeTextBox null if
        // the sender is not a TextBox, which turns later button clicks into no-ops.
        private void _element_GotFocus(object sender, RoutedEventArgs e)
        {
            _activeTextBox = sender as TextBox;
        }
        #endregion

        #region Object Model

        // True from a template application until Dispose. It tells OnApplyTemplate and Dispose
        // that the handlers from InitializeUI are attached and must be detached before the part
        // fields are replaced or dropped.
        bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        // Per their registrations, the header and footer texts default to null and the separator
        // flags to true. The registered change callbacks are empty, so setting any of these
        // properties runs no logic in this class.
        public string HeaderLeft
        {
            get { return (string)GetValue(HeaderLeftProperty); }
            set { SetValue(HeaderLeftProperty, value); }
        }
        public string HeaderCenter
        {
            get { return (string)GetValue(HeaderCenterProperty); }
            set { SetValue(HeaderCenterProperty, value); }
        }
        public string HeaderRight
        {
            get { return (string)GetValue(HeaderRightProperty); }
            set { SetValue(HeaderRightProperty, value); }
        }
        public string FooterLeft
        {
            get { return (string)GetValue(FooterLeftProperty); }
            set { SetValue(FooterLeftProperty, value); }
        }
        public string FooterCenter
        {
            get { return (string)GetValue(FooterCenterProperty); }
            set { SetValue(FooterCenterProperty, value); }
        }
        public string FooterRight
        {
            get { return (string)GetValue(FooterRightProperty); }
            set { SetValue(FooterRightProperty, value); }
        }
        public bool ShowHeaderSeparator
        {
            get { return (bool)GetValue(ShowHeaderSeparatorProperty); }
            set { SetValue(ShowHeaderSeparatorProperty, value); }
        }
        public bool ShowFooterSeparator
        {
            get { return (bool)GetValue(ShowFooterSeparatorProperty); }
            set { SetValue(ShowFooterSeparatorProperty, value); }
        }

        #endregion //Object Model

        #region Control Overrides
        public override void OnApplyTemplate()
        {
            // On a repeated template application the handlers are still on the previous parts.
            // FinalizeUI must run here, while the fields still reference those parts, because the
            // fields are overwritten below and the old parts would otherwise keep calling into
            // this control.
            if(IsUIInitialized)
            {
                FinalizeUI();
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;

			// Each part is looked up by name and cast with as, so a missing or differently typed
			// part leaves its field null.
			_elementRoot = GetTemplateChild("Root") as Grid;
			_elementHeaderLeft = GetTemplateChild("HeaderLeft") as TextBox;
			_elementHeaderCenter = GetTemplateChild("HeaderCenter") as TextBox;
			_elementHeaderRight = GetTemplateChild("HeaderRight") as TextBox;
			_elementFooterLeft = GetTemplateChild("FooterLeft") as TextBox;
			_elementFooterCenter = GetTemplateChild("FooterCenter") as TextBox;
			_elementFooterRight = GetTemplateChild("FooterRight") as TextBox;
			_elementHeaderSeparator = GetTemplateChild("HeaderSeparator") as CheckBox;
			_elementFooterSeparator = GetTemplateChild("FooterSeparator") as CheckBox;
			_elementPresetsMenu = GetTemplateChild("PresetsMenu") as C1ToolStrip;
			_elementPageNumber = GetTemplateChild("PageNumber") as C1ButtonTool;
			_elementPageCount = GetTemplateChild("PageCount") as C1ButtonTool;
			_elementCurrentDate = GetTemplateChild("CurrentDate") as C1ButtonTool;
			_elementCurrentTime = GetTemplateChild("CurrentTime") as C1ButtonTool;
			_elementTitle = GetTemplateChild("Title") as C1ButtonTool;

            // InitializeUI dereferences the six text box fields and the five button fields without
            // null checks, so the template must supply every one of those parts or this call
            // throws NullReferenceException. Root, the separator check boxes and the presets menu
            // are stored but get no handlers.
            InitializeUI();
        }

		#region UI

		// Template parts, null until the first OnApplyTemplate and replaced on each later one.
		Grid _elementRoot;
		TextBox _elementHeaderLeft;
		TextBox _elementHeaderCenter;
		TextBox _elementHeaderRight;
		TextBox _elementFooterLeft;
		TextBox _elementFooterCenter;
		TextBox _elementFooterRight;
		CheckBox _elementHeaderSeparator;
		CheckBox _elementFooterSeparator;
		C1ToolStrip _elementPresetsMenu;
		C1ButtonTool _elementPageNumber;
		C1ButtonTool _elementPageCount;
		C1ButtonTool _elementCurrentDate;
		C1ButtonTool _elementCurrentTime;
		C1ButtonTool _elementTitle;


		#endregion

		#region IDisposable

		///<summary>
		/// Gets whether the component has been disposed.
		///</summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Gets or sets the <see cref="ISite"/> of the <see cref="T:System.ComponentModel.IComponent"/>.
		/// </summary>
		public System.ComponentModel.ISite Site { get; set; }

		/// <summary>
		/// Occurs when the component is disposed by a call to the
		///             <see cref="M:System.ComponentModel.IComponent.Dispose"/> method.
		/// </summary>
		public event EventHandler Disposed;

		///<summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		///</summary>
		///<filterpriority>2</filterpriority>
		public void Dispose()
		{
			// Handlers are detached only after a template has been applied, since FinalizeUI needs
			// the part fields set. Clearing the flag keeps a later Dispose or OnApplyTemplate from
			// detaching them again.
			if (this.IsUIInitialized)
			{
				FinalizeUI();
				this.IsUIInitialized = false;
			}
			this.IsDisposed = true;
			// The delegate is copied to a local before the null check, so a handler removed
			// between the check and the call cannot lead to invoking null.
			var disposed = this.Disposed; if (disposed != null) disposed(this, new EventArgs());
		}
		#endregion

		#region Initialize
		// Attaches one shared GotFocus handler to each text box and one shared Click handler to
		// each token button; FinalizeUI must mirror this list so that nothing stays attached.
		void InitializeUI()
        {
            _elementHeaderLeft.GotFocus += new RoutedEventHandler(this._element_GotFocus);
            _elementHeaderCenter.GotFocus += new RoutedEventHandler(this._element_GotFocus);
            _elementHeaderRight.GotFocus += new RoutedEventHandler(this._element_GotFocus);
            _elementFooterLeft.GotFocus += new RoutedEventHandler(this._element_GotFocus);
            _elementFooterCenter.GotFocus += new RoutedEventHandler(this._element_GotFocus);
            _elementFooterRight.GotFocus += new RoutedEventHandler(this._element_GotFocus);
            _elementPageCount.Click += new RoutedEventHandler(this._element_Click);
            _elementPageNumber.Click += new RoutedEventHandler(this._element_Click);
            _elementCurrentDate.Click += new RoutedEventHandler(this._element_Click);
            _elementCurrentTime.Click += new RoutedEventHandler(this._element_Click);
            _elementTitle.Click += new RoutedEventHandler(this._element_Click);
        }
        #endregion

        #region Finalize
        void FinalizeUI()
        {
            // A new delegate with the same target and method compares equal to the one added in
            // InitializeUI, so -= removes it. Removing a handler that is not attached does
            // nothing.
            _elementHeaderLeft.GotFocus -= new RoutedEventHandler(this._element_GotFocus);
            _elementHeaderCenter.GotFocus -= new RoutedEventHandler(this._element_GotFocus);
            _elementHeaderRight.GotFocus -= new RoutedEventHandler(this._element_GotFocus);
            _elementFooterLeft.GotFocus -= new RoutedEventHandler(this._element_GotFocus);
            _elementFooterCenter.GotFocus -= new RoutedEventHandler(this._element_GotFocus);
            _elementFooterRight.GotFocus -= new RoutedEventHandler(this._element_GotFocus);
            _elementPageCount.Click -= new RoutedEventHandler(this._element_Click);
            _elementPageNumber.Click -= new RoutedEventHandler(this._element_Click);
            _elementCurrentDate.Click -= new RoutedEventHandler(this._element_Click);
            _elementCurrentTime.Click -= new RoutedEventHandler(this._element_Click);
            _elementTitle.Click -= new RoutedEventHandler(this._element_Click);
        }
        #endregion
        #endregion //Control Overrides
    }

}
