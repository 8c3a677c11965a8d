/*
 * Adds drop-down state to the editor view. Changing the state repaints the view. While the view is
 * dropped down, the general style lookup and the drop-down button's style lookup both switch to
 * pressed or focused variants. The named styles must already exist in the style registry, which
 * subclasses fill in ApplyStyle.
 */
using C1.Framework;
using C1.Framework.Accessibility;

namespace C1.Win.Input.Base.Views
{
    public abstract class DropDownControlViewBase : InputEditorViewBase, IDropDownControlViewBase
    {
        private bool _isDroppedDown;

        /// <summary>
        /// With no settings given, a fixed ButtonsSettings instance is used; its second flag is
        /// true and the other three are false.
        /// </summary>
        public DropDownControlViewBase(ButtonsSettings buttonSettings = null)
            :base(buttonSettings?? new ButtonsSettings(false, true, false, false))
        {
        }

        /// <summary>
        /// Invalidates only when the value really changes, so setting the same value twice does not
        /// repaint.
        /// </summary>
        public bool IsDroppedDown
        {
            get
            {
                return _isDroppedDown;
            }

            set
            {
                if (_isDroppedDown != value)
                {
                    _isDroppedDown = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// While enabled and dropped down, every name resolves to "Focused", so GetStyle throws
        /// KeyNotFoundException if no "Focused" style has been created. Otherwise the base lookup
        /// decides.
        /// </summary>
        protected override Style GetActualStyle(string name)
        {
            if (IsEnabled && IsDroppedDown)
            {
                return GetStyle("Focused");
            }
            else
            {
                return base.GetActualStyle(name);
            }
        }

        /// <summary>
        /// Only "DropDownButton" is special-cased. Dropped down and hot gives
        /// DropDownButtonHotPressed, dropped down alone gives DropDownButtonPressed, and anything
        /// else, including a closed drop-down, falls through to the base.
        /// </summary>
        protected override Style GetActualStyle(string name, Element targetElement)
        {
            if (name == "DropDownButton")
            {
                if (IsDroppedDown && targetElement.IsHot)
                {
                    return GetStyle("DropDownButtonHotPressed");
                }
                else if (IsDroppedDown)
                {
                    return GetStyle("DropDownButtonPressed");
                }
            }
            return base.GetActualStyle(name, targetElement);
        }
    }
}
