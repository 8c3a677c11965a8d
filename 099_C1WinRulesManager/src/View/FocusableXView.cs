/*
 * Hosts an element tree whose root is an IRulesView and moves keyboard focus through that view's
 * list of focusable elements. It also supplies a rules-manager accessibility object. Home and End
 * focus the first and last entry of the root's list. GetNextElement steps through the list of the
 * nearest IRulesView ancestor and wraps to the other end when asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.Accessibility;

namespace C1.Win.RulesManager.View
{
    internal class FocusableXView : C1.Framework.XView
    {
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new RulesManagerAccessibleObject(this);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if (base.IsInputKey(keyData))
            {
                return true;
            }

            // Keys the base rejects are claimed here only when handling them moves focus;
            // returning false leaves them to normal processing.
            switch (keyData)
            {
                case Keys.PageDown: return HandlePageKey(forward: true);
                case Keys.PageUp: return HandlePageKey(forward: false);
                case Keys.Home: return HandleHomeKey();
                case Keys.End: return HandleEndKey();
            }

            return false;
        }

        private bool HandleHomeKey()
        {
            // The root Element must implement IRulesView; a null or empty list leaves focus where
            // it is and the key unclaimed.
            C1.Framework.Element focusable = (Element as IRulesView).GetFocusableElements()?.FirstOrDefault();

            if (focusable != null)
            {
                focusable.Focus();

                return true;
            }

            return false;
        }

        private bool HandleEndKey()
        {
            C1.Framework.Element focusable = (Element as IRulesView).GetFocusableElements()?.LastOrDefault();

            if (focusable != null)
            {
                focusable.Focus();

                return true;
            }

            return false;
        }

        private bool HandlePageKey(bool forward)
        {
            return false;
        }

        protected override Element GetNextElement(Element e, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            Element result = null;

            if (e != null)
            {
                var viewProvider = e.GetParentOfType(typeof(IRulesView)) as IRulesView;

                if (viewProvider != null)
                {
                    List<Element> elements = viewProvider.GetFocusableElements();
                    // An element missing from the list gives -1, so a forward step goes to element
                    // 0 and a backward step falls to the wrap branch.
                    int index = elements.IndexOf(e);

                    if (forward)
                    {
                        // Example: with 3 elements and the current one at index 2, a forward step
                        // finds nothing unless wrap is set, in which case it returns element 0.
                        if (index + 1 < elements.Count)
                        {
                            return elements[index + 1];
                        }
                        else if (wrap && elements.Count > 0)
                        {
                            // Wrapping only applies when the list has at least one element.
                            return elements[0];
                        }
                    }
                    else
                    {
                        if (index > 0)
                        {
                            return elements[index - 1];
                        }
                        else if (wrap && elements.Count > 0)
                        {
                            return elements[elements.Count - 1];
                        }
                    }
                }
            }

            // Null means this view has no next element in that direction.
            return result;
        }
    }
}
