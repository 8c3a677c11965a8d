/*
 * Holds one set of split-button settings for a group of XRibbonSplitButton elements that mirror
 * each other, and pushes each change to every element in SyncElements. Each setter stores the new
 * value and compares it with the old one. It walks SyncElements only on a real change, so
 * assigning the same value again does nothing. When an element joins, Append first copies the
 * stored values onto it and then calls base.Append. Pressed images are refreshed through the
 * inherited UpdateImage, and the Click and PressedChanged subscribers are kept here once for all
 * elements.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Every sync element is cast to XRibbonSplitButton, in Append and in each setter's foreach, so
    /// another element type in the group raises InvalidCastException.
    /// </summary>
    internal class SharedSplitButton : SharedDropDown
    {
        /// <summary>
        /// Stored copies of the shared settings; Append copies them onto each joining element, so
        /// they must already hold the current values when it joins.
        /// </summary>
        private string _text = string.Empty;
        private Keys _shortcutKeys;
        private int _largeItemDropDownWidth;
        private int _maxDropDownItems;
        private bool _gripHandleVisible;
        /// <summary>
        /// Starts true, so a joining element gets an enabled main button unless ButtonEnabled was
        /// cleared first.
        /// </summary>
        private bool _buttonEnabled = true;
        private bool _toggleOnClick;
        private bool _pressed;

        internal SharedSplitButton(XRibbonSplitButton firstElement)
            : base(firstElement)
        {
        }

        #region Appending of Elements

        #region Overridden Method
        internal override void Append(XRibbonElement newElement)
        {
            // The explicit cast throws if anything other than an XRibbonSplitButton is appended.
            XRibbonSplitButton xElement = (XRibbonSplitButton)newElement;
            xElement.Text = _text;
            xElement.LargeItemDropDownWidth = _largeItemDropDownWidth;
            xElement.MaxDropDownItems = _maxDropDownItems;
            xElement.GripHandleVisible = _gripHandleVisible;
            // Only the main button part is enabled or disabled; the rest of the split button is
            // not touched.
            xElement.MainButton.Enabled = _buttonEnabled;
            xElement.ToggleOnClick = _toggleOnClick;
            // The shared Pressed state appears on each element as its Checked property.
            xElement.Checked = _pressed;
            // Settings are copied before base.Append runs, so the element already carries them
            // when the base class handles it.
            base.Append(newElement);
        }
        #endregion
        #endregion

        #region Properties

        #region General Properties
        internal string Text
        {
            get { return _text; }
            set
            {
                // Assigning the same text again skips the loop over SyncElements entirely.
                if (_text != value)
                {
                    _text = value;
                    foreach (XRibbonSplitButton xButton in SyncElements)
                        xButton.Text = value;
                }
            }
        }

        internal Keys ShortcutKeys
        {
            get { return _shortcutKeys; }
            set
            {
                // It is not tracked at this time.
                _shortcutKeys = value;
            }
        }

        internal int LargeItemDropDownWidth
        {
            get { return _largeItemDropDownWidth; }
            set
            {
                // Widths above 2000 are cut to 2000, e.g. 2500 is stored and pushed as 2000; there
                // is no lower bound, so zero or negative widths are kept as given.
                const int maxWidthConstraint = 2000;
                if (value > maxWidthConstraint)
                    value = maxWidthConstraint;
                if (_largeItemDropDownWidth != value)
                {
                    _largeItemDropDownWidth = value;
                    foreach (XRibbonSplitButton xButton in SyncElements)
                        xButton.LargeItemDropDownWidth = value;
                }
            }
        }

        internal int MaxDropDownItems
        {
            get { return _maxDropDownItems; }
            set
            {
                // Negative counts become 0, e.g. -3 is stored as 0; the comparison runs after
                // clamping, so setting -3 while 0 is stored changes nothing.
                const int minConstraint = 0;
                if (value < minConstraint)
                    value = minConstraint;
                if (_maxDropDownItems != value)
                {
                    _maxDropDownItems = value;
                    foreach (XRibbonSplitButton xButton in SyncElements)
                        xButton.MaxDropDownItems = value;
                }
            }
        }

        internal bool GripHandleVisible
        {
            get { return _gripHandleVisible; }
            set
            {
                if (_gripHandleVisible != value)
                {
                    _gripHandleVisible = value;
                    foreach (XRibbonSplitButton xButton in SyncElements)
                        xButton.GripHandleVisible = value;
                }
            }
        }

        internal bool ButtonEnabled
        {
            get { return _buttonEnabled; }
            set
            {
                if (_buttonEnabled != value)
                {
                    _buttonEnabled = value;
                    // Goes to MainButton.Enabled, the same target Append uses for joining
                    // elements.
                    foreach (XRibbonSplitButton xButton in SyncElements)
                        xButton.MainButton.Enabled = value;
                }
            }
        }
        #endregion

        #region Specific Toggle Properties
        internal bool ToggleOnClick
        {
            get { return _toggleOnClick; }
            set
            {
                if (_toggleOnClick != value)
                {
                    _toggleOnClick = value;
                    foreach (XRibbonSplitButton xButton in SyncElements)
                        xButton.ToggleOnClick = value;
                }
            }
        }

        internal bool Pressed
        {
            get { return _pressed; }
            set
            {
                if (_pressed != value)
                {
                    _pressed = value;
                    // Pushed as Checked, as in Append.
                    foreach (XRibbonSplitButton xButton in SyncElements)
                        xButton.Checked = value;
                    // Both pressed images are refreshed after the state changes: the first
                    // argument is true for the large image and false for the small one, as in the
                    // image setters below. The second is true here, where those setters pass
                    // false.
                    UpdateImage(true, true);
                    UpdateImage(false, true);
                }
            }
        }
        #endregion

        #region Pressed Images
        /// <summary>
        /// Pressed images are not copied onto elements in Append; every change to them is applied
        /// through UpdateImage instead.
        /// </summary>
        Image _smallPressedImage;
        Image _largePressedImage;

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

        /// <summary>
        /// Index and key start unset at -1 and empty. Each setter below keeps them exclusive: a
        /// non-negative index clears the key, and a non-empty key resets the index to -1.
        /// </summary>
        int _smallPressedImageIndex = -1;
        int _largePressedImageIndex = -1;
        string _smallPressedImageKey = string.Empty;
        string _largePressedImageKey = string.Empty;

        internal int SmallPressedImageIndex
        {
            get { return _smallPressedImageIndex; }
            set
            {
                if (_smallPressedImageIndex != value)
                {
                    // Setting the index back to -1 clears nothing, so an existing key stays in
                    // use.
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
                    // An empty key leaves the index as it is; only a non-empty key displaces it.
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

        /// <summary>
        /// Subscribers are kept on this shared object; GetClickHandler and GetPressedChangedHandler
        /// return the current delegate, which is null while nobody has subscribed.
        /// </summary>
        internal event EventHandler Click;

        internal event EventHandler PressedChanged;
        #endregion

        #region Event Handlers
        /// <summary>
        /// Callers must check the returned delegate for null before invoking it.
        /// </summary>
        internal EventHandler GetClickHandler()
        {
            return Click;
        }

        internal EventHandler GetPressedChangedHandler()
        {
            return PressedChanged;
        }
        #endregion

    }
}
