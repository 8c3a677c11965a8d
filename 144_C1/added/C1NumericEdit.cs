// C1NumericEdit, the numeric editor of C1.Win.Input, which no part holds; written from its callers: the numeric
// editor (InputNumericEditor, through INumericEditHolder), its view, styles, theme and accessible object (144), the
// colour picker's channel editors (166) and the tree view's in-place editor (122). Built like C1TextBox on C1TextBoxBase.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using C1.Win.Input.Base;
using C1.Win.Input.Editors;
using C1.Win.Input.Localization;
using C1.Win.Input.Styles;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents a control to edit numbers, with up/down buttons that step the value.
    /// </summary>
    [ToolboxItem(true)]
    public class C1NumericEdit : C1TextBoxBase, INumericEditHolder, IInputEditor, IEmbeddedEditor
    {
        private readonly Views.NumericEditView _view;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1NumericEdit"/> class.
        /// </summary>
        public C1NumericEdit()
            : base(new Theming.NumericEditThemeProvider())
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1NumericEdit), this);

            _view = new Views.NumericEditView();
            InitilizeView(_view);

            // A number editor starts with a decimal zero, so the value can be stepped at once.
            DataType = typeof(decimal);
            Value = 0m;

            ApplyStyle();
        }

        /// <summary>
        /// Gets the style for the <see cref="C1NumericEdit"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1NumericEdit.Styles", "The C1NumericEdit styles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NumericEditStyles Styles
        {
            get { return ThemeProvider.CurrentTheme as NumericEditStyles; }
            set
            {
                if (ThemeProvider.CurrentTheme != value)
                {
                    ThemeProvider.CurrentTheme.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the amount the up/down buttons and keys add to or take from the value.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1NumericEdit.Increment", "The amount the up/down buttons add to or take from the value.")]
        [TypeConverter(typeof(MultitypeValueConverter))]
        public object Increment
        {
            get { return NumericEditor.Increment; }
            set { NumericEditor.Increment = value; }
        }

        private IInputNumericEditor NumericEditor => (IInputNumericEditor)TextBox;

        /// <summary>
        /// Holds style changes back until <see cref="EndUpdate"/>, which applies them once.
        /// </summary>
        public void BeginUpdate()
        {
            ThemeProvider.BeginUpdate();
        }

        /// <summary>
        /// Ends a <see cref="BeginUpdate"/>; the last one applies the style changes made since the first.
        /// </summary>
        public void EndUpdate()
        {
            ThemeProvider.EndUpdate();
        }

        /// <summary>
        /// Steps the value up or down by <see cref="Increment"/>; the editor raises <c>UpDownButtonClick</c>
        /// first, and a handler that sets <c>Handled</c> keeps the value.
        /// </summary>
        protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
        {
            if (ReadOnly)
            {
                return;
            }
            if (e.Delta > 0)
            {
                NumericEditor.SpinUp();
            }
            else if (e.Delta < 0)
            {
                NumericEditor.SpinDown();
            }
        }

        /// <summary>
        /// Adds <see cref="Increment"/> to the value, as the up button does.
        /// </summary>
        public void SpinUp()
        {
            NumericEditor.SpinUp();
        }

        /// <summary>
        /// Takes <see cref="Increment"/> from the value, as the down button does.
        /// </summary>
        public void SpinDown()
        {
            NumericEditor.SpinDown();
        }

        void INumericEditHolder.RaiseUpDownButtonClickBase(UpDownButtonClickEventArgs e)
        {
            base.OnUpDownButtonClick(e);
        }

        CultureInfo INumericEditHolder.CultureInfo => CultureInfo;

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Initialize(object value, IDictionary attrs)
        {
            // As C1TextBox: hosted in a cell, the host draws the frame and gives the colours and font.
            Styles.Border = C1.Framework.Thickness.Empty;
            if (attrs.Contains("BackColor")) Styles.Default.BackColor = (System.Drawing.Color)attrs["BackColor"];
            if (attrs.Contains("ForeColor")) Styles.Default.ForeColor = (System.Drawing.Color)attrs["ForeColor"];
            if (attrs.Contains("Font")) Styles.Font = (System.Drawing.Font)attrs["Font"];
            base.Initialize(value, attrs);
        }

        C1.Win.Themes.BaseStyle IInputEditor.GetStyles()
        {
            return Styles;
        }

        /// <inheritdoc/>
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            return new Accessibility.NumericEditAccessibleObject(this);
        }
    }
}
