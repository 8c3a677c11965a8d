/*
 * Adds keyboard navigation over a DataFilterView to XView. PageUp and PageDown jump between filter
 * headers, Home and End jump to the first and last focusable element, and next/previous traversal
 * follows the view's ordered list of focusable elements. IsInputKey moves focus while it checks a
 * key, and it claims the key only when a target element exists.
 */
using C1.DataFilter;
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.View;

namespace C1.Win.DataFilter
{
    internal class InternalXView : XView
    {
        /// <summary>
        /// Keys that the base already treats as input are left to it, and focus does not move for
        /// them.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (base.IsInputKey(keyData))
            {
                return true;
            }
            else
            {
                switch (keyData)
                {
                    case Keys.PageDown:
                        return HandlePageKey(true);
                    case Keys.PageUp:
                        return HandlePageKey(false);
                    case Keys.Home:
                        return HandleHomeKey();
                    case Keys.End:
                        return HandleEndKey();
                    default:
                        return false;
                }
            }
        }

        private bool HandleHomeKey()
        {
            var element = (Element as DataFilterView).GetFocusableElements().FirstOrDefault();

            if (element != null)
            {
                element.Focus();
                return true;
            }

            return false;
        }

        private bool HandleEndKey()
        {
            var element = (Element as DataFilterView).GetFocusableElements().LastOrDefault();

            if (element != null)
            {
                element.Focus();
                return true;
            }

            return false;
        }

        private bool HandlePageKey(bool forward)
        {
            var view = Element as DataFilterView;
            Element element;

            if (forward)
            {
                element = view.GetNextFilterHeader(this.FocusedElement);
            }
            else
            {
                element = view.GetPrevFilterHeader(this.FocusedElement);
            }

            if (element != null)
            {
                element.Focus();
                return true;
            }

            return false;
        }


        /// <summary>
        /// Ignores tabStopOnly and nested and follows the GetFocusableElements order. The view is e
        /// itself or a DataFilterView parent found through GetParent.
        /// </summary>
        protected override Element GetNextElement(Element e, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            Element result = null;

            if (e != null)
            {
                var view = e as DataFilterView ?? e.GetParent<DataFilterView>();

                if (view != null)
                {
                    var elements = view.GetFocusableElements();
                    // If e is not in the list, IndexOf gives -1: moving forward then returns the
                    // first element, and moving backward returns the last one with wrap or null
                    // without it.
                    var index = elements.IndexOf(e);

                    if (forward)
                    {
                        if (index + 1 < elements.Count)
                        {
                            return elements[index + 1];
                        }
                        else if (wrap)
                        {
                            // With wrap, moving past the end returns to the start; for example,
                            // with 4 elements, index 3 forward gives index 0.
                            return elements[0];
                        }
                    }
                    else
                    {
                        if (index > 0)
                        {
                            return elements[index - 1];
                        }
                        else if (wrap)
                        {
                            return elements[elements.Count - 1];
                        }
                    }
                }
            }

            // Null means there is no next element, including when e is null or has no
            // DataFilterView.
            return result;
        }
    }
}
