/*
 * Hosts a control you supply inside this editor's drop-down form. The hosted control is kept in a
 * field and handed to the form twice: once when the form is created, and again whenever the
 * control is reassigned afterwards. Because of this, the control can be set before or after the
 * form exists. Styles reads and writes the theme provider's current theme. Initialize applies
 * colors and a font from attrs before the base initialization runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Localization;
using C1.Win.Input.Theming;
using C1.Win.Input.Validation;
using C1.Win.SuperTooltip;
using C1.Win.Themes;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents a drop-down control for custom control that hosted on drop down.
    /// </summary>
    [C1Description("C1DropDownControl", "Represents a drop-down control for custom control that hosted on drop down.")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1DropDownControl), "C1DropDownControl.png")]
    [Designer("C1.Win.Input.Design.C1DropDownControlDesigner, C1.Win.Input.6.Design, Version=6.0.20223.584")]
    public class C1DropDownControl : C1DropDownEditorBase, IInputEditor, IEmbeddedEditor
    {
        /// <summary>
        /// The hosted control, kept here so that a form created later can still receive it.
        /// </summary>
        private Control _control;
        /// <summary>
        /// Null until CreateDropDownForm runs. Once set, every change to Control is forwarded to
        /// it.
        /// </summary>
        private DropDownForm _form;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DropDownControl"/> class.
        /// </summary>
        public C1DropDownControl()
            : base(new DropDownControlThemeProvider())
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1DropDownControl), this);

            InitilizeView(new DropDownEditorViewBase(null));

            ApplyStyle();
        }

        #region Properties

        /// <inheritdoc/>
        [C1Category("Appearance")]
        [C1Description("C1DropDownControl.Styles", "The C1DropDownControl styles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new Styles.DropDownControlStyles Styles
        {
            // Returns null when the current theme isn't a DropDownControlStyles, because of the as
            // cast.
            get { return ThemeProvider.CurrentTheme as Styles.DropDownControlStyles; }
            set
            {
                if (ThemeProvider.CurrentTheme != value)
                {
                    // Copies the values into the existing theme object instead of replacing it, so
                    // the provider keeps the same instance. The reference check skips copying a
                    // theme onto itself.
                    ThemeProvider.CurrentTheme.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the control that hosted on drop down form.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DropDownControl.Control", "The control that hosted on drop down form.")]
        [DefaultValue(null)]
        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control != value)
                {
                    _control = value;
                    if (_form != null)
                    {
                        _form.Control = value;
                    }
                    if (_control != null)
                    {
                        // A newly assigned control is hidden at once. Setting the property to null
                        // leaves the previous control's visibility unchanged.
                        _control.Visible = false;
                    }
                }
            }
        }
        #endregion

        #region OnLoad

        /// <inheritdoc/>
        protected override IDropDownForm CreateDropDownForm()
        {
            // Stores the new form so that later Control assignments reach it, and seeds it with
            // the control set now, which may be null.
            return (_form = new DropDownForm(this) { Control = _control });
        }
        #endregion

        #region IInputEditor

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Initialize(object value, IDictionary attrs)
        {
            // The border is cleared first. The optional entries below override colors and font
            // only when attrs contains them.
            Styles.Border = Thickness.Empty;

            if (attrs.Contains("BackColor"))
            {
                // The BackColor and ForeColor entries must hold a Color and the Font entry a Font,
                // or the casts throw. attrs itself must not be null.
                Styles.Default.BackColor = (Color)attrs["BackColor"];
            }
            if (attrs.Contains("ForeColor"))
            {
                Styles.Default.ForeColor = (Color)attrs["ForeColor"];
            }
            if (attrs.Contains("Font"))
            {
                Styles.Font = (Font)attrs["Font"];
            }

            // Base initialization runs after the style changes and receives the original value and
            // attrs.
            base.Initialize(value, attrs);
        }
        #endregion

        #region IInputEditor Members

        BaseStyle IInputEditor.GetStyles()
        {
            return Styles;
        }
        #endregion
    }
}
