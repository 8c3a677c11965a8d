using C1.CodeGeneration;
using C1.PivotEngine;
using BELVIVAN.ColorPicker;
using BELVIVAN.Core;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Timers;
using System.Windows.Controls.Primitives;

namespace BELVIVAN.Pivot
{
    /// <summary>
    /// Provides a control that enables users to customize field style.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "Root", Type = typeof(Grid))]
    [C1TemplatePart(Name = "BackgroundPicker", Type = typeof(C1ColorPicker))]
    [C1TemplatePart(Name = "ForegroundPicker", Type = typeof(C1ColorPicker))]
    [C1TemplatePart(Name = "BoldCheckBox", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "ClearButton", Type = typeof(C1Button))]
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "BackgroundPicker", Type = typeof(C1ColorPicker))]
    [TemplatePart(Name = "ForegroundPicker", Type = typeof(C1ColorPicker))]
    [TemplatePart(Name = "BoldCheckBox", Type = typeof(CheckBox))]
    [TemplatePart(Name = "ClearButton", Type = typeof(C1Button))]
    public class FieldStyleEditor : Control, IComponent, IDisposable
    {
        #region Fields
        private PivotFieldStyle _style;
        private Grid _elementRoot;
        private C1ColorPicker _elementBackgroundPicker;
        private C1ColorPicker _elementForegroundPicker;
        private CheckBox _elementBoldCheckBox;
        private C1Button _elementClearButton;
        #endregion

        /// <summary>
        /// Loads the style into the pickers. A missing colour is shown as Transparent, because
        /// Transparent stands for "no colour".
        /// </summary>
        public void GetValues(PivotFieldStyle style)
        {
            if (IsUIInitialized && style != null)
            {
                _elementBackgroundPicker.SelectedColor = style.BackColor != null
                    ? System.Windows.Media.Color.FromArgb(style.BackColor.Value.A, style.BackColor.Value.R, style.BackColor.Value.G, style.BackColor.Value.B)
                    : System.Windows.Media.Colors.Transparent;
                _elementForegroundPicker.SelectedColor = style.ForeColor != null
                    ? System.Windows.Media.Color.FromArgb(style.ForeColor.Value.A, style.ForeColor.Value.R, style.ForeColor.Value.G, style.ForeColor.Value.B)
                    : System.Windows.Media.Colors.Transparent;
                // A null FontBold is shown as an unchecked box.
                _elementBoldCheckBox.IsChecked = style.FontBold != null && style.FontBold.Value;
            }
            // Stored so that InitializeUI can replay it once the template exists.
            _style = style;
        }

        /// <summary>
        /// Writes the pickers back into the style. Transparent maps to null, so the fully
        /// transparent colour itself can never be stored.
        /// </summary>
        public void ApplyValues(PivotFieldStyle style)
        {
            if (IsUIInitialized && style != null)
            {
                if (_elementBackgroundPicker.SelectedColor != System.Windows.Media.Colors.Transparent)
                {
                    style.BackColor = System.Drawing.Color.FromArgb(ColorEx.ToArgb(_elementBackgroundPicker.SelectedColor));
                }
                else
                {
                    style.BackColor = null;
                }
                if (_elementForegroundPicker.SelectedColor != System.Windows.Media.Colors.Transparent)
                {
                    style.ForeColor = System.Drawing.Color.FromArgb(ColorEx.ToArgb(_elementForegroundPicker.SelectedColor));
                }
                else
                {
                    style.ForeColor = null;
                }
                // Bold is either true or null; false is never written. An unchecked box therefore
                // clears the setting.
                style.FontBold = null;
                if (_elementBoldCheckBox.IsChecked != null && _elementBoldCheckBox.IsChecked.Value == true)
                {
                    style.FontBold = true;
                }
            }
            _style = style;
        }

        /// <summary>
        /// Resets the controls to the "no style" state. The style itself changes only when
        /// ApplyValues runs.
        /// </summary>
        private void _elementClearButton_Click(object sender, RoutedEventArgs e)
        {
            _elementBackgroundPicker.SelectedColor = System.Windows.Media.Colors.Transparent;
            _elementForegroundPicker.SelectedColor = System.Windows.Media.Colors.Transparent;
            _elementBoldCheckBox.IsChecked = false;
        }

        #region ** Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldStyleEditor"/> class.
        /// </summary>
        public FieldStyleEditor()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(FieldStyleEditor), this);
        }

        static FieldStyleEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FieldStyleEditor), new FrameworkPropertyMetadata(typeof(FieldStyleEditor)));
        }


        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;

            _elementRoot = GetTemplateChild("Root") as Grid;
            _elementBackgroundPicker = GetTemplateChild("BackgroundPicker") as C1ColorPicker;
            _elementForegroundPicker = GetTemplateChild("ForegroundPicker") as C1ColorPicker;
            _elementBoldCheckBox = GetTemplateChild("BoldCheckBox") as CheckBox;
            _elementClearButton = GetTemplateChild("ClearButton") as C1Button;
            InitializeUI();
        }
        #endregion

        #region ** IDisposable
        /// <summary>
        /// Gets a value that indicates whether the object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the object is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            Disposed?.Invoke(this, new EventArgs());
        }
        #endregion
        #region Control specific

        /// <summary>
        /// Initializes controls and populates it with data.
        /// </summary>
        private void InitializeUI()
        {
            _elementClearButton.Click += _elementClearButton_Click;
            // Loads any style passed to GetValues before the template was applied.
            GetValues(_style);
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }
        #endregion
    }
}
