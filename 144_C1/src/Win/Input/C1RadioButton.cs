using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Base;
using C1.Win.Input.Theming;
using C1.Win.Input.Localization;
using C1.Win.Input.Views;
using C1.Win.Input.Accessibility;
using C1.Win.Input.Utils;
using C1.Util.Win;
using C1.Util.Licensing;
using C1.Win.Input.Styles;

namespace C1.Win.Input
{
    /// <summary>
    /// Option button whose siblings under the same parent form one group: checking an AutoCheck
    /// button unchecks the other AutoCheck buttons there, and only the checked one keeps a tab
    /// stop.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultBindingProperty("Checked")]
    [DefaultEvent("CheckedChanged")]
    [DefaultProperty("Checked")]
    [C1Description("C1RadioButton", "Represents a Windows radio button (option button) control.")]
    [ToolboxBitmap(typeof(C1RadioButton), "C1RadioButton.png")]
    [Designer("C1.Win.Input.Design.C1RadioButtonDesigner, C1.Win.Input.6.Design, Version=6.0.20223.584")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public class C1RadioButton : C1ButtonBase, IRadioButton
    {
        #region fields
        bool _checked;
        bool _firstFocus = true;
        bool _autoCheck = true;
        IRadioButtonView _view;
        #endregion fields

        #region constructors
        /// <summary>
        /// The base constructor reads the View property, which creates _view on first access, so
        /// _view is already set when this body runs.
        /// </summary>
        public C1RadioButton() : base(new RadioButtonThemeProvider())
        {
            ProviderInfo.Validate(typeof(C1RadioButton), this);

            // StandardClick is off because OnMouseUp raises Click itself when the view reports a
            // press, so Click is not raised twice.
            SetStyle(ControlStyles.StandardClick, false);

            TextAlign = ContentAlignment.MiddleLeft;
            // A button starts out of the tab order; PerformAutoUpdates later gives the tab stop to
            // whichever AutoCheck button is checked.
            TabStop = false;

            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);

            // Pushes the initial unchecked state into the view, since the Checked setter only
            // reaches the view when the value changes.
            _view.SetChecked(Checked);
            Appearance = Appearance.Normal;
            CheckAlign = ContentAlignment.MiddleLeft;
        }
        #endregion constructors

        /// <summary>
        /// View 
        /// </summary>
        internal override IButtonBaseView View
        {
            get
            {
                // Created lazily because the base constructor can ask for the view before any
                // field initializer of this class has had a say.
                if (_view == null)
                {
                    _view = new RadioButtonView();
                }

                return _view;
            }
        }

        /// <summary>
        /// Gets the size to use when the size is not explicitly set.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return Consts.CheckBox_DefaultSize;
            }
        }

        #region Public properties
        /// <summary>
        /// Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1RadioButton.TabStop", "Indicates whether the user can give the focus to this control using the TAB key.")]  
        [DefaultValue(false)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }
        #endregion Public properties

        #region object model

        /// <summary>
        /// Returns a string representation for this control.
        /// </summary>
        /// <returns>A string representation for this control</returns>
        public override string ToString()
        {
            return base.ToString() + ", CheckState: " + Checked;
        }

        /// <summary>
        /// The first press of the mnemonic key only focuses the button; pressing it again while
        /// focused clicks it.
        /// </summary>
        protected override bool ProcessMnemonic( char charCode)
        {
          if (UseMnemonic && IsMnemonic(charCode, Text) && this.CanSelect)
          {
              if (!Focused) Focus();
              else PerformClick();
              return true;
          }
          return false;
        }
        #endregion

        /// <summary>
        /// Creates the accessibility instance.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new RadioButtonAccessibleObject(this);
        }

        #region C1BaseInput Overrides

        #region Public Properties

        #region Styles

        /// <summary>
        ///  Gets or sets the styles of the control.
        /// </summary>
        /// <remarks>
        /// The C1RadioButton styles.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("C1RadioButton.Styles", "The C1RadioButton styles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadioButtonStyles Styles
        {
            get
            {
                return ThemeProvider.CurrentTheme as RadioButtonStyles;
            }
            set
            {
                // Copy fills the existing theme from the given styles instead of replacing the
                // object, so the theme provider keeps the same instance.
                if (ThemeProvider.CurrentTheme != value)
                {
                    ThemeProvider.CurrentTheme.Copy(value);
                }
            }
        }
        #endregion

        #endregion Public Properties

        #region Overriden event handling
        /// <summary>
        /// With AutoCheck, a click only ever sets Checked to true; a checked button is unchecked
        /// only when a sibling becomes checked or by code.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (AutoCheck)
                Checked = true;
            base.OnClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A click counts only if the view still shows the button pressed at release, which
                // leaves out a press that was dragged off the control.
                if(View.IsPressed)
                {
                    OnClick(e);
                    OnMouseClick(e);
                }
                
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Focus that arrives without a mouse button down checks the button, as with arrow keys
        /// inside the group; focus that arrives by Tab only updates tab stops and does not check.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            if (MouseButtons == MouseButtons.None)
            {
                // GetKeyState sets the sign bit while the key is down, so a negative value means
                // Tab is held.
                short tabState = Win32.GetKeyState((int)Keys.Tab);
                if (tabState >= 0)
                {
                    OnClick(e);
                }
                else
                {
                    // The group is updated as tabbed into, which keeps FirstFocus set on every
                    // sibling for later entries.
                    PerformAutoUpdates(true);
                    // The button reached by Tab gets a tab stop even when unchecked, after
                    // PerformAutoUpdates has set it from Checked.
                    TabStop = true;
                }

            }
            base.OnEnter(e);
        }

        #endregion

        #endregion

        #region AutoUpdate logic
        /// <summary>
        /// Keeps the group rules: only the checked AutoCheck button has a tab stop, and at most one
        /// AutoCheck sibling stays checked. Buttons with AutoCheck off are neither changed nor used
        /// to uncheck others.
        /// </summary>
        void PerformAutoUpdates(bool tabbedInto)
        {
            if (AutoCheck)
            {
                // Because the first control focused gets the focus event before the 
                // container does, we have to erase all the TabStops first.
                if (FirstFocus) WipeTabStops(tabbedInto);

                // The tab stop follows the checked state, so Shift+Tab and Tab land on the
                // selected option of the group.
                TabStop = Checked;
                Control p = Parent;
                // Setting a sibling's Checked to false runs that sibling's own PerformAutoUpdates,
                // which clears its tab stop; it does not recurse further because it is no longer
                // checked.
                if (Checked && p != null)
                {
                    // ToList takes a snapshot first, so the query is not enumerated while Checked
                    // setters run for each match.
                    p.Controls.OfType<C1RadioButton>()
                        .Where(rb => rb != this && rb.AutoCheck && rb.Checked)
                        .ToList()
                        .ForEach(rb => rb.Checked = false);
                }
            }
        }

        /// <summary>
        /// Clears the tab stops of every AutoCheck sibling, this button included. If the call does
        /// not come from a Tab entry, it also clears FirstFocus on all siblings, so the wipe
        /// happens only once per group.
        /// </summary>
        void WipeTabStops(bool tabbedInto)
        {
            Control p = Parent;
            if (p != null)
            {
                foreach (C1RadioButton rb in p.Controls.OfType<C1RadioButton>().ToList())
                {
                    if (!tabbedInto)
                        rb.FirstFocus = false;
                    if (rb.AutoCheck)
                        rb.TabStop = false;
                }
            }
        }

        internal bool FirstFocus
        {
            get
            {
                return _firstFocus;
            }
            set
            {
                _firstFocus = value;
            }
        }
        #endregion AutoUpdate logic

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether the C1RadioButton is in the checked state.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadioButton.Checked", "A value indicating whether the C1RadioButton is in the checked state.")]    
        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                // Assigning the same value does nothing: no view update, no group update and no
                // event.
                if (_checked != value)
                {
                    _checked = value;
                    // The view is updated before the siblings are unchecked and before
                    // CheckedChanged fires, so handlers see the new drawing state.
                    _view.SetChecked(value);
                    PerformAutoUpdates(false);
                    OnCheckedChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal and vertical alignment of the check mark on a C1RadioButton control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadioButton.CheckAlign", "The horizontal and vertical alignment of the check mark on a C1RadioButton control.")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment CheckAlign
        {
            get
            {
                return _view.CheckAlign;
            }
            set
            {
                _view.CheckAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the text alignment.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadioButton.CheckAlign", "The alignment of the text on the button control.")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public override ContentAlignment TextAlign
        {
            get
            {
                return base.TextAlign;
            }
            set
            {
                base.TextAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the appearance of a C1RadioButton control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadioButton.Appearance", "A value that determines the appearance of a C1RadioButton control.")]     
        [DefaultValue(Appearance.Normal)]
        public Appearance Appearance
        {
            get
            {
                return _view.Appearance;
            }
            set
            {
                if (_view.Appearance != value)
                {
                    _view.Appearance = value;
                    ApplyStyle();
                    OnAppearanceChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Checked value and the appearance are 
        /// automatically changed when the control is clicked.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1RadioButton.AutoCheck", "A value indicating whether the Checked value and the appearance are automatically changed when the control is clicked.")] 
        [DefaultValue(true)]
        public bool AutoCheck
        {
            get
            {
                return _autoCheck;
            }
            set
            {
                if (_autoCheck != value)
                {
                    _autoCheck = value;
                    // Turning AutoCheck on for a checked button unchecks its checked AutoCheck
                    // siblings right away.
                    PerformAutoUpdates(false);
                }
            }
        }

        #endregion Public properties

        #region events

        /// <summary>
        /// Occurs when the value of the Checked property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1CheckBox.CheckedChanged", "Occurs when the value of the Checked property changes.")]
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Raises the CheckedChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
                CheckedChanged(this, e);
        }

        /// <summary>
        /// Occurs when the value of the Appearance property changes.
        /// </summary>

        [C1Category("Property Changed")]
        [C1Description("C1CheckBox.AppearanceChanged", "Occurs when the value of the Appearance property changes.")]
        public event EventHandler AppearanceChanged;

        /// <summary>
        /// Raises the AppearanceChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnAppearanceChanged(EventArgs e)
        {
            if (AppearanceChanged != null)
                AppearanceChanged(this, e);
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Generates a Click event for a control.
        /// </summary>
        public void PerformClick()
        {
            // A button that cannot be selected, such as one that is disabled or hidden, ignores
            // PerformClick.
            if (this.CanSelect)
            {
                OnClick(EventArgs.Empty);
            }
        }

        #endregion

        #region IRadioButton

        event MouseEventHandler IRadioButton.MouseDoubleClick
        {
            add
            {
                MouseDoubleClick += value;
            }
            remove
            {
                MouseDoubleClick -= value;
            }
        }

        event EventHandler IRadioButton.DoubleClick
        {
            add
            {
                DoubleClick += value;
            }
            remove
            {
                DoubleClick -= value;
            }
        }
        #endregion IRadioButton
    }
}
