/*
 * Extends the shared button settings with a pressed state, a toggle group name and pressed images
 * for a group of XRibbonToggleButton elements. Pressed is pushed to every element in SyncElements
 * on change, and Append copies it onto a joining element before base.Append. Pressed images are
 * applied through the inherited UpdateImage, keeping index and key exclusive. The group name and
 * CanDepress are only stored here, for other code to read.
 */
using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Every sync element is cast to XRibbonToggleButton, so only toggle-button elements may share
    /// one instance.
    /// </summary>
    internal class SharedToggleButton : SharedButton
    {
        #region Fields

        #region Private Fields
        /// <summary>
        /// ToggleGroupName and CanDepress are stored here only: no setter pushes them to elements,
        /// and Append does not copy them.
        /// </summary>
        private string _toggleGroupName = string.Empty;
        private bool _pressed;
        private bool _canDepress = true;
        #endregion

        #region Events
        internal event EventHandler PressedChanged;

        internal event EventHandler PressedButtonChanged;

        #endregion

        #region Pressed Images
        private Image _smallPressedImage;
        private Image _largePressedImage;
        /// <summary>
        /// Index and key start unset; the setters below keep only one of them in use.
        /// </summary>
        private int _smallPressedImageIndex = -1;
        private int _largePressedImageIndex = -1;
        private string _smallPressedImageKey = string.Empty;
        private string _largePressedImageKey = string.Empty;
        #endregion

        #endregion Fields

        internal SharedToggleButton(XRibbonToggleButton firstElement)
            : base(firstElement)
        {
        }

        #region Appending of Elements

        #region Overridden Method
        internal override void Append(XRibbonElement newElement)
        {
            XRibbonToggleButton xElement = (XRibbonToggleButton)newElement;
            // Only Pressed is copied by this override, before base.Append runs.
            xElement.Pressed = _pressed;
            base.Append(newElement);
        }
        #endregion
        #endregion

        #region Properties

        #region General Properties
        internal bool Pressed
        {
            get { return _pressed; }
            set
            {
                if (_pressed != value)
                {
                    _pressed = value;
                    foreach (XRibbonToggleButton xElement in SyncElements)
                        xElement.Pressed = value;
                    // Both pressed images are refreshed after a state change: true selects the
                    // large image and false the small one, as in the image setters, with true as
                    // the second argument here where those setters pass false.
                    UpdateImage(true, true);
                    UpdateImage(false, true);
                }
            }
        }

        internal string ToggleGroupName
        {
            get { return _toggleGroupName; }
            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                _toggleGroupName = value != null ? value : string.Empty;
            }
        }

        internal bool CanDepress
        {
            get { return _canDepress; }
            set
            {
                _canDepress = value;
            }

        }
        #endregion

        #region Pressed Images
        internal Image SmallPressedImage
        {
            get { return _smallPressedImage; }
            set
            {
                if (_smallPressedImage != value)
                {
                    _smallPressedImage = value;
                    UpdateImage(false, false);
                }
            }
        }

        internal Image LargePressedImage
        {
            get { return _largePressedImage; }
            set
            {
                if (_largePressedImage != value)
                {
                    _largePressedImage = value;
                    UpdateImage(true, false);
                }
            }
        }

        internal int SmallPressedImageIndex
        {
            get { return _smallPressedImageIndex; }
            set
            {
                if (_smallPressedImageIndex != value)
                {
                    // A non-negative index clears the key; setting -1 leaves any key untouched.
                    if (value >= 0)
                        _smallPressedImageKey = string.Empty;
                    _smallPressedImageIndex = value;
                    UpdateImage(false, false);
                }
            }
        }

        internal int LargePressedImageIndex
        {
            get { return _largePressedImageIndex; }
            set
            {
                if (_largePressedImageIndex != value)
                {
                    if (value >= 0)
                        _largePressedImageKey = string.Empty;
                    _largePressedImageIndex = value;
                    UpdateImage(true, false);
                }
            }
        }

        internal string SmallPressedImageKey
        {
            get { return _smallPressedImageKey; }
            set
            {
                if (_smallPressedImageKey != value)
                {
                    // A non-empty key resets the index to -1; an empty key leaves the index as it
                    // is.
                    if (value.Length > 0)
                        _smallPressedImageIndex = -1;
                    _smallPressedImageKey = value;
                    UpdateImage(false, false);
                }
            }
        }

        internal string LargePressedImageKey
        {
            get { return _largePressedImageKey; }
            set
            {
                if (_largePressedImageKey != value)
                {
                    if (value.Length > 0)
                        _largePressedImageIndex = -1;
                    _largePressedImageKey = value;
                    UpdateImage(true, false);
                }
            }
        }
        #endregion

        #endregion

        #region Event Handlers
        /// <summary>
        /// Returns the shared delegate, or null with no subscribers; the caller must check before
        /// invoking.
        /// </summary>
        internal EventHandler GetPressedChangedHandler()
        {
            return PressedChanged;
        }

        internal EventHandler GetPressedButtonChangedHandler()
        {
            return PressedButtonChanged;
        }
        #endregion
    }
}
