using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// A button element with a checked state, drawn pressed while checked; a click checks it (its owner
    /// clears it, as the pivot slicer's multi-select button does when multi-select is turned off).
    /// </summary>
    public partial class RadioButtonElement : ButtonElement
    {
        private bool _checked;

        /// <summary>
        /// Gets or sets whether the button is checked (drawn pressed).
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                bool changed = _checked != value;
                _checked = value;
                IsPressed = value;
                if (changed)
                    OnCheckedChanged();
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The press state of the base button ends with the mouse button; a toggle keeps its own.
            IsPressed = _checked;
        }

        public override void OnClick(System.EventArgs e)
        {
            Checked = true;
            base.OnClick(e);
        }
    }

    public partial class ButtonElement
    {
        /// <summary>
        /// Clicks the button from code (as an accessibility client does).
        /// </summary>
        public void PerformClick()
        {
            if (IsEnabled)
                OnClick(System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// Keyboard focus moves of the element view: Tab and Shift+Tab move the focus among the focusable
    /// elements, in the order <see cref="GetNextElement"/> gives; the arrow keys stay with the view.
    /// </summary>
    public partial class XView
    {
        /// <summary>The arrow keys (with Shift or Ctrl) are the view's input, as its owners handle them in OnKeyDown (the tree, the calendar), not focus moves of the form.</summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & ~(Keys.Shift | Keys.Control))
            {
                case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & ~Keys.Shift) == Keys.Tab && FocusedElement != null)
            {
                var next = GetNextElement(FocusedElement, (keyData & Keys.Shift) == 0, true, true, false);
                if (next != null)
                {
                    next.Focus();
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Gets the focusable element after (<paramref name="forward"/>) or before <paramref name="e"/>
        /// in the element tree; past either end, the element at the other end when <paramref name="wrap"/>
        /// is set, else null.
        /// </summary>
        protected virtual Element GetNextElement(Element e, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            var elements = new List<Element>();
            if (Element != null)
                CollectFocusable(Element, elements, nested);
            if (elements.Count == 0)
                return null;
            int index = elements.IndexOf(e) + (forward ? 1 : -1);
            if (index < 0 && e != null && !elements.Contains(e) && forward)
                index = 0;
            if (index >= 0 && index < elements.Count)
                return elements[index];
            return wrap ? elements[forward ? 0 : elements.Count - 1] : null;
        }

        private static void CollectFocusable(Element element, List<Element> list, bool nested)
        {
            if (element.Focusable && element.Visible)
                list.Add(element);
            if (element.HasChildren && (nested || list.Count == 0))
                foreach (Element child in element.Children)
                    CollectFocusable(child, list, nested);
        }
    }
}
