/*
 * An abstract clickable element that owns its own style, tracks a pressed state and exposes itself
 * to accessibility clients as a push button. The constructor sets HitTestable before InitStyle,
 * and InitStyle and ScaleToDPI both check that flag, so the Hot, Pressed, HotPressed and Disabled
 * sub-styles exist and are scaled only for hit-testable buttons. A left mouse down marks the
 * button pressed and raises Pressed. A later left mouse up while still pressed calls OnClick.
 * ApplyStyle narrows the incoming style through GetButtonStyle, copies it into Style, then scales
 * for DPI.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Styles;
using C1.Win.Themes;
using C1.Win.Util;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Pickers
{
    [ObfuscateControlFlow]
    [ExcludeFromCodeCoverage]
    internal abstract class ButtonBaseElement : ButtonElement, IStyledElement, IAccessibleElement
    {
        public event EventHandler Pressed;

        /// <summary>
        /// InitStyle runs from this base constructor and calls the virtual CreateDefaultStyle, so a
        /// subclass override runs before the subclass constructor body has executed.
        /// </summary>
        protected ButtonBaseElement(bool hitTestable = true, params object[] content) : base(content)
        {
            AccessibleObject = new ElementAccessibleObject(this);
            // Must precede InitStyle, which reads HitTestable to decide whether to create the
            // state sub-styles.
            HitTestable = hitTestable;
            InitStyle();
        }
        public virtual void ApplyStyle(BaseStyle style, int dpi)
        {
            // The style must be a ButtonStyles, or whatever an override of GetButtonStyle accepts.
            // Otherwise the `as` cast yields null and the overload below throws when it calls
            // ApplyToStyle.
            ApplyStyle(GetButtonStyle(style), dpi);
            // Scaling runs after the values are copied in, so the freshly applied values are the
            // ones that get scaled.
            ScaleToDPI(dpi);
        }
        protected virtual Style CreateDefaultStyle()
        {
            return new Style();
        }
        protected virtual ButtonStyles GetButtonStyle(BaseStyle style)
        {
            return style as ButtonStyles;
        }
        protected virtual void ApplyStyle(ButtonStyles style, int dpi)
        {
            style.ApplyToStyle(Style);
        }
        protected virtual void ScaleToDPI(int dpi)
        {
            DpiHelper.ScaleToDPI(Style, dpi);
            if(HitTestable)
            {
                DpiHelper.ScaleToDPI(Style.Hot, dpi);
                DpiHelper.ScaleToDPI(Style.Pressed, dpi);
                DpiHelper.ScaleToDPI(Style.HotPressed, dpi);
                DpiHelper.ScaleToDPI(Style.Disabled, dpi);
            }
        }

        private void InitStyle()
        {
            Style = CreateDefaultStyle();
            if (HitTestable)
            {
                // Each state style starts as a Clone of the default style.
                Style.Hot = Style.Clone();
                Style.Pressed = Style.Clone();
                Style.HotPressed = Style.Clone();
                Style.Disabled = Style.Clone();
            }
        }
        #region Input
        /// <summary>
        /// Hover enter, hover leave and lost capture are left empty, which replaces the base
        /// ButtonElement handling for these events.
        /// </summary>
        public override void OnMouseEnterHover(EventArgs e)
        {
            //empty implement
        }
        public override void OnMouseLeaveHover(EventArgs e)
        {
            //empty implement
        }
        public override void OnMouseLostCapture(System.Windows.Forms.MouseEventArgs e)
        {
            //empty implement
        }
        /// <summary>
        /// Pressed fires on the left button going down, before any click. SelectableListElement
        /// uses this event to select the item.
        /// </summary>
        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                IsPressed = true;
                Pressed?.Invoke(this, e);
            }
        }
        /// <summary>
        /// OnClick runs only if a left mouse down first set IsPressed. IsPressed is not cleared
        /// here, so a list can keep its selected item shown as pressed.
        /// </summary>
        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (IsPressed && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                OnClick();
            }
        }
        #endregion

        #region IAccessibleElement

        Element IAccessibleElement.Element => this;

        public AccessibleObject AccessibleObject { get; }

        AccessibleRole IAccessibleElement.Role => AccRole;

        string IAccessibleElement.Name => AccName;

        string IAccessibleElement.Value { get; set; }

        /// <summary>
        /// Never assigned, so it always reports the default AccessibleStates value.
        /// </summary>
        AccessibleStates IAccessibleElement.State { get; }

        /// <summary>
        /// Reports no accessible children.
        /// </summary>
        List<IAccessibleElement> IAccessibleElement.Children => null;

        string IAccessibleElement.DefaultAction => "Click";

        /// <summary>
        /// The "Click" default action calls OnClick directly, without going through the pressed
        /// state.
        /// </summary>
        void IAccessibleElement.DoDefaultAction()
        {
            OnClick();
        }

        void IAccessibleElement.Focus()
        {
            Focus();
        }

        protected virtual AccessibleRole AccRole => AccessibleRole.PushButton;

        /// <summary>
        /// The accessible name defaults to the element's Text; subclasses can override it.
        /// </summary>
        protected virtual string AccName => Text;
        #endregion

        #region IStyledElement
        Style IStyledElement.Style { get => Style; set => Style = value; }
        #endregion
    }
}
