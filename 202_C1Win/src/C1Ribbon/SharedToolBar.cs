/*
 * Keeps the top and bottom margins and the border flag for a group of XRibbonToolBar elements.
 * Each setter pushes a changed value to every element in SyncElements, and Append copies all three
 * onto a joining element before base.Append.
 */
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal class SharedToolBar : SharedItem
    {
        #region Fields

        #region Private Fields
        /// <summary>
        /// Defaults of 5, 3 and true are what joining elements receive until changed; the margins
        /// have no range check.
        /// </summary>
        private int _marginTop = 5;
        private int _marginBottom = 3;
        private bool _hasBorders = true;
        #endregion

        #endregion Fields

        internal SharedToolBar(XRibbonToolBar firstElement)
            : base(firstElement)
        {
        }

        #region Appending of Elements

        #region Overridden Method
        internal override void Append(XRibbonElement newElement)
        {
            XRibbonToolBar xElement = (XRibbonToolBar)newElement;
            // Copied before base.Append so the joining element already matches the others.
            xElement.MarginTop = _marginTop;
            xElement.MarginBottom = _marginBottom;
            xElement.HasBorders = _hasBorders;
            base.Append(newElement);
        }
        #endregion
        #endregion

        #region Properties

        #region General Properties
        internal int MarginTop
        {
            get { return _marginTop; }
            set
            {
                // Repeating the current value skips the loop over SyncElements.
                if (_marginTop != value)
                {
                    _marginTop = value;
                    foreach (XRibbonToolBar xElement in SyncElements)
                        xElement.MarginTop = value;
                }
            }
        }

        internal int MarginBottom
        {
            get { return _marginBottom; }
            set
            {
                if (_marginBottom != value)
                {
                    _marginBottom = value;
                    foreach (XRibbonToolBar xElement in SyncElements)
                        xElement.MarginBottom = value;
                }
            }
        }

        internal bool HasBorders
        {
            get { return _hasBorders; }
            set
            {
                if (_hasBorders != value)
                {
                    _hasBorders = value;
                    foreach (XRibbonToolBar xElement in SyncElements)
                        xElement.HasBorders = value;
                }
            }

        }
        #endregion
        #endregion
    }
}
