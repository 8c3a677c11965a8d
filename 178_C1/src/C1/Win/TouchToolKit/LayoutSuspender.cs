/*
 * Walks a control and all its descendants, attaching a renderer adapter to each control of a
 * handled kind so that it answers WM_PRINT through the adapter. Dispose releases every adapter
 * created here.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace C1.Win.TouchToolKit
{
    internal class LayoutSuspender : IDisposable
    {
        private List<ControlRenderer> _hookers = new List<ControlRenderer>();

        public LayoutSuspender(Control owner)
        {
            AddChild(owner);
        }

        private void AddChild(Control control)
        {
            // Each control gets at most one adapter because the first matching kind wins. Children
            // are visited whatever their parent matched.
            if (control is RichTextBox)
            {
                RichTextBoxAdapter richTextBoxAdapter = new RichTextBoxAdapter();
                richTextBoxAdapter.TargetControl = control;
                _hookers.Add(richTextBoxAdapter);
            }
            else if (control is WebBrowser)
            {
                WebBrowserAdapter webBrowserAdapter = new WebBrowserAdapter();
                webBrowserAdapter.TargetControl = control;
                _hookers.Add(webBrowserAdapter);
            }
            else if (control != null && InheritsFromTypeNamed(control.GetType(), "FarPoint.Win.Spread.FpSpread"))
            {
                //used for spreadnet
                SpreadAdapter spreadAdapter = new SpreadAdapter();
                // The type is matched by full name along the base-type chain, so classes derived
                // from it get this adapter too.
                spreadAdapter.TargetControl = control;
                _hookers.Add(spreadAdapter);
            }

            for (int i = 0; i < control.Controls.Count; i++)
            {
                AddChild(control.Controls[i]);
            }
        }

        /// <summary>
        /// Determines whether child type is parent type.
        /// </summary>
        /// <param name="childType">The child type.</param>
        /// <param name="parentTypeName">Name of the parent type.</param>
        /// <returns>true if the child is related to the parent</returns>
        public bool InheritsFromTypeNamed(Type childType, string parentTypeName)
        {
            // Compares exact full names from childType up through its bases, returning false once
            // the chain ends without a match.
            if (childType.FullName == parentTypeName)
            {
                return true;
            }
            else if (childType.BaseType != null)
            {
                return InheritsFromTypeNamed(childType.BaseType, parentTypeName);
            }

            return false;
        }

        #region IDisposable Members

        public void Dispose()
        {
            for (int i = 0; i < _hookers.Count; i++)
            {
                // Adapters are disposed in the order they were added, parents before children.
                _hookers[i].Dispose();
            }
        }

        #endregion
    }
}
