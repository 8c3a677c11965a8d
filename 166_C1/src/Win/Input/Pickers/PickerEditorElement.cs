/*
 * Wraps a hosted text box (Control, which must implement IPickerEditor) as an element of a picker
 * view. The constructor stores the owner view in the text box's Tag, which lets PickerEditor
 * forward events back to it. ReadOnly is held here and only reaches the text box while the owner
 * is enabled. ApplyStyle reconciles read-only state, opaque colors, font, placeholder color and
 * alignment on the text box. UpdateControlBounds calls ApplyStyle and can move focus into the text
 * box.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Base.Views;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Pickers
{
    [ObfuscateControlFlow]
    [ExcludeFromCodeCoverage]
    internal abstract class PickerEditorElement : TextBoxElement, IPickerEditorElement, IInputEditorElement
    {

        #region Fields

        private bool _deferredReadOnly;
        private IPickerEditor _textBox;

        #endregion

        #region Initialize

        internal PickerEditorElement(IPickerView owner) : base()
        {
            Style = new Style();
            Owner = owner;
            // Throws InvalidCastException if Control does not implement IPickerEditor.
            _textBox = (IPickerEditor)Control;
            _textBox.Tag = owner;
            TextBox.Multiline = false;
            TextBox.AcceptsReturn = false;
            HitTestable = true;
        }

        #endregion

        #region Properties

        internal IPickerView Owner
        {
            get;
        }

        public Color PlaceHolderForeColor { get; set; }

        /// <summary>
        /// Hides the base ReadOnly. The value is always stored, but it is pushed to the text box
        /// only while the owner is enabled. Example: with the owner disabled, setting false leaves
        /// the box read-only until ApplyStyle runs on an enabled owner.
        /// </summary>
        public new bool ReadOnly
        {
            get
            {
                return _deferredReadOnly;
            }
            set
            {
                if (_deferredReadOnly != value)
                {
                    _deferredReadOnly = value;
                    if (Owner.IsEnabled)
                    {
                        TextBox.ReadOnly = value;
                    }
                }
            }
        }

        #endregion

        #region Public members

        public Element GetElement()
        {
            return this;
        }

        #endregion

        #region Overridden members

        #region Layout

        /// <summary>
        /// Recomputes only when dirty. With AutoSize, the size is the measured width of eight zero
        /// characters, inflated by the style's insets.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                if (AutoSize)
                {
                    Style style = RenderStyle;
                    Rectangle rect = Rectangle.Empty;
                    rect.Size = base.Measure(style, g, "00000000", -1);
                    rect = style.Inflate(rect);
                    SetSize(rect.Size);
                }
                SetDirty(false);
            }
        }
        #endregion

        #region Control Updating

        public override void UpdateControlBounds()
        {
            // Records whether the control already had a parent before the bounds update. Focus is
            // moved only when it has just been parented while the owner view holds focus.
            bool focus = Control.Parent != null;
            base.UpdateControlBounds();
            ApplyStyle();
            if (Owner.Focused && !focus && Control.Parent != null)
            {
                Control.Focus();
            }
        }

        #region ApplyStyle

        public override void ApplyStyle()
        {
            TextBox textBox = TextBox;
            if (Owner != null && textBox != null)
            {
                bool enabled = Owner.IsEnabled;
                // A disabled owner forces read-only regardless of the deferred value.
                textBox.ReadOnly = !enabled || _deferredReadOnly;
                // Alpha is forced to 255 because TextBox rejects transparent back colors, and the
                // foreground is made opaque the same way.
                textBox.ForeColor = Color.FromArgb(255, GetForeColor(this, false));
                textBox.BackColor = Color.FromArgb(255, GetBackColor(this));
                _textBox.PlaceHolderForeColor = PlaceHolderForeColor;
                // The SettingFont guard prevents this block from running again while the font
                // assignment is in progress.
                if (!SettingFont)
                {
                    SettingFont = true;
                    textBox.Font = GetFont(this);
                    SettingFont = false;
                }
                UpdateAlignment();
            }
        }

        #endregion
        #endregion

        #region Input

        /// <summary>
        /// Focus changes are ignored at the element level. PickerEditor forwards them to the owner
        /// view directly.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            //ignore
        }
        public override void OnLostFocus(EventArgs e)
        {
            //ignore
        }
        /// <summary>
        /// Only clears the hot state; no further leave handling runs.
        /// </summary>
        public override void OnMouseLeave(EventArgs e)
        {
            IsHot = false;
        }
        #endregion
        #endregion

        #region IInputEditorElement
        TextBox IPickerEditorElement.TextBox => TextBox;
        Style IInputEditorElement.Style { get => base.Style; set => base.Style = value; }
        Rectangle IInputEditorElement.Bounds => base.Bounds;
        #endregion
    }
}
