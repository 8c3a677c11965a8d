/*
 * Keeps one checked state for a group of linked check box elements. The Checked setter pushes the
 * value to every element in SyncElements, and Append gives a newly joined element that state
 * before handing it to the base class.
 */
namespace C1.Win.C1Ribbon
{
    using System;
    internal class SharedCheckBox : SharedButton
    {
        private bool _checked = false;

        internal SharedCheckBox(XRibbonCheckBox firstElement)
            : base(firstElement)
        {
        }

        internal override void Append(XRibbonElement newElement)
        {
            if (_checked)
                ((XRibbonCheckBox)newElement).CheckButton.Checked = true;
            base.Append(newElement);
        }

        internal bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                foreach (var e in SyncElements)
                    ((XRibbonCheckBox)e).CheckButton.Checked = value;
            }
        }

        internal event EventHandler CheckedChanged;

        internal EventHandler GetCheckedChangedHandler()
        {
            return CheckedChanged;
        }
    }
}
