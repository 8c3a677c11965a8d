/*
 * Keeps the AllowAllButtonsUp setting and the PressedButtonChanged subscribers for a group of
 * XRibbonToggleGroup elements, pushing the setting to every element in SyncElements when it
 * changes.
 */
using System;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal class SharedToggleGroup : SharedItem
    {
        #region Fields

        #region Private Fields
        /// <summary>
        /// Starts true; changes reach existing elements through the setter below.
        /// </summary>
        private bool _allowAllButtonsUp = true;
        #endregion

        #region Events

        internal event EventHandler PressedButtonChanged;

        #endregion

        #endregion Fields

        internal SharedToggleGroup(XRibbonToggleGroup firstElement)
            : base(firstElement)
        {
        }

        #region Properties

        #region General Properties
        internal bool AllowAllButtonsUp
        {
            get { return _allowAllButtonsUp; }
            set
            {
                if (_allowAllButtonsUp != value)
                {
                    _allowAllButtonsUp = value;
                    foreach (XRibbonToggleGroup xElement in SyncElements)
                        xElement.AllowAllButtonsUp = value;
                }
            }
        }
        #endregion
        #endregion

        #region Event Handlers
        /// <summary>
        /// Returns the shared delegate, or null while nobody has subscribed.
        /// </summary>
        internal EventHandler GetPressedButtonChangedHandler()
        {
            return PressedButtonChanged;
        }
        #endregion

    }
}
