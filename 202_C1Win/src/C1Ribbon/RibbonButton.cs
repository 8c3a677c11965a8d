/*
 * Implements a clickable ribbon item that keeps most of its state (text, key tip, shortcut, repeat
 * timing and event handlers) in a SharedButton stored in _sharedItem. Per-instance state such as
 * the list-item selection flag and owner drawing lives in the XRibbonButton stored in _xElement.
 * Every item synchronized with the same shared object therefore sees the same values and handlers.
 * Shortcut keys are registered with the ribbon control when the button is attached or its key
 * changes, and removed on disposal when only one synchronized element is left. Load and Save map
 * the same properties to XML attributes, using matching defaults on both sides.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents the button <see cref="RibbonItem" />, which is 
    /// associated with an image, text and a Click event.
    /// </summary>
    [DefaultEvent("Click")]
    public class RibbonButton : RibbonItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonButton"/> class.
        /// </summary>
        public RibbonButton()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonButton"/> class.
        /// </summary>
        /// <param name="text">The button text.</param>
        public RibbonButton(string text)
            : this(text, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonButton"/> class.
        /// </summary>
        /// <param name="text">The button text.</param>
        /// <param name="smallImage">The small image.</param>
        public RibbonButton(string text, Image smallImage)
            : this(text, smallImage, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonButton"/> class.
        /// </summary>
        /// <param name="smallImage">The small image.</param>
        public RibbonButton(Image smallImage)
            : this(string.Empty, smallImage, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonButton"/> class.
        /// </summary>
        /// <param name="text">The button text.</param>
        /// <param name="smallImage">The small image.</param>
        /// <param name="largeImage">The large image</param>
        public RibbonButton(string text, Image smallImage, Image largeImage)
        {
            // These setters write through SharedButton, so the shared item must already exist when
            // this body runs; a null text or image is passed through as is.
            Text = text;
            SmallImage = smallImage;
            LargeImage = largeImage;
        }

        /// <summary>
        /// Supplies the element that XRibbonButton casts _xElement to; subclasses override this to
        /// create their own element type.
        /// </summary>
        internal override void CreateElement()
        {
            _xElement = new XRibbonButton(this);
        }

        /// <summary>
        /// Passes the cast element into the shared item, so _xElement must already have been
        /// created by CreateElement before this runs.
        /// </summary>
        internal override void CreateSharedItem()
        {
            _sharedItem = new SharedButton(XRibbonButton);
        }

        /// <summary>
        /// Gives a newly added button an image from the collection's context and the localized
        /// default caption.
        /// </summary>
        internal override void InitializeNew(RibbonItemCollection collection)
        {
            InitializeImage(collection);
            Text = Strings.MiscStrings.Button;
        }

        /// <summary>
        /// The selectable state is stored as a flag on this button's own element, not in the shared
        /// item, so it is read before cloning and reapplied to the copy explicitly.
        /// </summary>
        internal override RibbonItem Clone()
        {
            bool selectableInListItem = SelectableInListItem;
            RibbonItem item = base.Clone();

            RibbonButton button = item as RibbonButton;
            if (button != null)
            {
                button.SelectableInListItem = selectableInListItem;
            }

            return item;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the component.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; 
        /// False = only unmanaged.</param>
        protected override void Dispose(bool disposing)
        {
            // The shortcut belongs to the shared item, so it is removed only when this is the last
            // element synchronized with it; other items sharing it keep the shortcut working.
            // Nothing is removed when no key is set or no ribbon control is attached.
            if (!_disposed && _sharedItem.SyncElements.Count == 1 &&
                ShortcutKeys != Keys.None && _ribbonControl != null)
            {
                _ribbonControl.RemoveShortcut(_sharedItem);
            }

            // The base cleanup runs after the shortcut check, because the check reads _sharedItem
            // and _ribbonControl.
            base.Dispose(disposing);
        }

        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.Button;
        }

        internal override bool SetRibbonControl(IRibbonControl ribbonControl)
        {
            // Only a successful attach registers the shortcut; on failure nothing is added and
            // false is passed on.
            if (base.SetRibbonControl(ribbonControl))
            {
                if (ShortcutKeys != Keys.None)
                {
                    // Uses the ribbon control passed in, not _owner, because this runs while the
                    // button is being attached.
                    ribbonControl.AddShortcut(_sharedItem, ShortcutKeys);
                }

                return true;
            }

            return false;
        }

        internal override string GetTextLabel()
        {
            return this.Text;
        }

        internal override void Load(XmlNode node, IRibbonControl rc)
        {
            // Common properties first, then button attributes, then images; subclasses such as the
            // check box insert their own attributes between these steps.
            LoadCommonProperties(node);
            LoadButtonProperties(node);
            LoadImageProperties(node);
        }

        /// <summary>
        /// Each default here matches the one SaveButtonProperties writes with, so a missing
        /// attribute restores the property default. For example, an absent repeatPressInterval
        /// yields 150.
        /// </summary>
        internal void LoadButtonProperties(XmlNode node)
        {
            Text = C1.Framework.XmlUtil.Read(node, "text", string.Empty);
            KeyTip = C1.Framework.XmlUtil.Read(node, "keyTip", string.Empty);
            // RepeatPressDelay and RepeatPressInterval are assigned through their setters, so a
            // negative value in the XML is stored as 0.
            SelectableInListItem = C1.Framework.XmlUtil.Read(node, "selectable", false);
            RepeatPressDelay = C1.Framework.XmlUtil.Read(node, "repeatPressDelay", 0);
            RepeatPressInterval = C1.Framework.XmlUtil.Read(node, "repeatPressInterval", 150);
            ShortcutKeyDisplayString = C1.Framework.XmlUtil.Read(node, "shortcutDisplayString", string.Empty);

            string shortcutKeys = C1.Framework.XmlUtil.Read(node, "shortcutKey", string.Empty);

            // An empty or missing shortcutKey attribute means no shortcut; otherwise the text is
            // parsed back by Util.ParseKeys, the counterpart of the FormatKeys call in
            // SaveButtonProperties.
            if (shortcutKeys.Length > 0)
            {
                // Assigning ShortcutKeys runs its validation, so a parsed key combination that is
                // not a valid shortcut throws here during loading.
                ShortcutKeys = Util.ParseKeys(shortcutKeys);
            }
            else
            {
                ShortcutKeys = Keys.None;
            }
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("button");
            SaveCommonProperties(writer);
            SaveButtonProperties(writer);
            SaveImageProperties(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The last argument of each Write call is the same default LoadButtonProperties reads
        /// with, keeping a round trip stable.
        /// </summary>
        internal void SaveButtonProperties(XmlWriter writer)
        {
            C1.Framework.XmlUtil.Write(writer, "text", Text, string.Empty);
            C1.Framework.XmlUtil.Write(writer, "keyTip", KeyTip, string.Empty);
            C1.Framework.XmlUtil.Write(writer, "selectable", SelectableInListItem, false);
            C1.Framework.XmlUtil.Write(writer, "repeatPressDelay", RepeatPressDelay, 0);
            C1.Framework.XmlUtil.Write(writer, "repeatPressInterval", RepeatPressInterval, 150);
            C1.Framework.XmlUtil.Write(writer, "shortcutDisplayString", ShortcutKeyDisplayString, string.Empty);

            string shortcutKeys = string.Empty;

            // Keys.None is written as an empty string, which LoadButtonProperties turns back into
            // Keys.None.
            if (ShortcutKeys != Keys.None)
            {
                shortcutKeys = Util.FormatKeys(ShortcutKeys);
            }

            C1.Framework.XmlUtil.Write(writer, "shortcutKey", shortcutKeys, string.Empty);
        }

        #region Public

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override bool CanBeAddedToQat
        {
            get
            {
                return base.CanBeAddedToQat;
            }
            set
            {
                base.CanBeAddedToQat = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this button can be selected in a RibbonListItem.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AllowSelection
        {
            get
            {
                return SelectableInListItem;
            }
            set
            {
                SelectableInListItem = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this button can be selected in a RibbonListItem.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonButton.SelectableInListItem", "Gets or sets a value indicating whether this button can be selected in a RibbonListItem.")]
        [DefaultValue(false)]
        public bool SelectableInListItem
        {
            // The flag value is returned as is, with no inversion; true means the button is
            // selectable in a list item.
            get
            {
                return _xElement.GetFlags(
                    C1.Framework.Element.ElementFlags.OmitSelectableInListItem);
            }
            set
            {
                _xElement.SetFlags(
                    C1.Framework.Element.ElementFlags.OmitSelectableInListItem, value);
            }
        }

        /// <summary>
        /// The interval before the button starts firing click events, in milliseconds.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonButton.RepeatPressDelay", "The interval before the button starts firing click events, in milliseconds.")]
        [DefaultValue(0)]
        public virtual int RepeatPressDelay
        {
            get
            {
                return SharedButton.RepeatPressDelay;
            }
            set
            {
                // Negative delays are clamped to 0; for example, -50 is stored as 0. A delay of 0
                // also makes RaiseClick release mouse capture before raising Click.
                SharedButton.RepeatPressDelay = (value >= 0) ? value : 0;
            }
        }

        /// <summary>
        /// The interval between clicks when the button is kept pressed, in milliseconds.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonButton.RepeatPressInterval", "The interval between clicks when the button is kept pressed, in milliseconds.")]
        [DefaultValue(150)]
        public virtual int RepeatPressInterval
        {
            get
            {
                return SharedButton.RepeatPressInterval;
            }
            set
            {
                // Negative intervals are clamped to 0, just as RepeatPressDelay is.
                SharedButton.RepeatPressInterval = (value >= 0) ? value : 0;
            }
        }

        /// <summary>
        /// Gets or sets the shortcut keys associated with the button.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonButton.ShortcutKeys", "The shortcut keys associated with the button.")]
        [DefaultValue(Keys.None)]
        [Localizable(true)]
        public Keys ShortcutKeys
        {
            get
            {
                return SharedButton.ShortcutKeys;
            }
            set
            {
                // Assigning the current value again does nothing, so no validation or
                // re-registration happens.
                if (ShortcutKeys != value)
                {
                    // The keys are formatted before validation so the error message can show them.
                    string formattedKeys = Util.FormatKeys(value);

                    // Keys.None is always accepted and clears the shortcut. Any other combination
                    // must pass ToolStripManager.IsValidShortcut, and a failure throws before any
                    // state changes.
                    if (value != Keys.None && !ToolStripManager.IsValidShortcut(value))
                    {
                        throw new InvalidEnumArgumentException(string.Format(
                            Strings.MiscStrings.KeysNotShortcut, formattedKeys));
                    }

                    SharedButton.ShortcutKeys = value;

                    // The new value is registered with the owner's ribbon control only when an
                    // owner and control exist. Keys.None is passed on as well.
                    if (_owner != null && _owner.RibbonControl != null)
                    {
                        _owner.RibbonControl.AddShortcut(_sharedItem, value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the shortcut key text associated with the menu item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonButton.ShortcutKeyDisplayString", "The shortcut key text associated with the menu item.")]
        [DefaultValue("")]
        [Localizable(true)]
        public virtual string ShortcutKeyDisplayString
        {
            get
            {
                return SharedButton.ShortcutKeyDisplayString;
            }
            set
            {
                SharedButton.ShortcutKeyDisplayString = value;
            }
        }

        /// <summary>
        /// Gets or sets the text associated with the button.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonButton.Text", "Gets or sets the text associated with the button.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                return SharedButton.Text;
            }
            set
            {
                SharedButton.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the KeyTip providing keyboard access to the button.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonButton.KeyTip", "Gets or sets the KeyTip providing keyboard access to the button.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string KeyTip
        {
            get
            {
                return SharedButton.KeyTip;
            }
            set
            {
                SharedButton.KeyTip = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the button is owner-drawn.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonButton.OwnerDraw", "Gets or sets a value indicating whether the button is owner-drawn.")]
        [DefaultValue(false)]
        public virtual bool OwnerDraw
        {
            get
            {
                // The getter reads the element's property directly, while the setter goes through
                // XRibbonButton.SetOwnerDraw.
                return _xElement.OwnerDraw;
            }
            set
            {
                XRibbonButton.SetOwnerDraw(value);
            }
        }

        /// <summary>
        /// Occurs when the button is clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("RibbonButton.Click", "Occurs when the button is clicked.")]
        public event EventHandler Click
        {
            // Handlers are stored on the shared item, so every item synchronized with it shares
            // the same subscriber list.
            add
            {
                SharedButton.Click += value;
            }
            remove
            {
                // Unsubscribing does nothing when there is no shared item, instead of throwing.
                if (SharedButton != null)
                {
                    SharedButton.Click -= value;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        protected virtual void OnClick(EventArgs e)
        {
            // The handler is fetched from the shared item but invoked with this button as sender,
            // so subscribers receive the item that raised the click.
            EventHandler onClick = SharedButton.GetClickHandler();

            if (onClick != null)
            {
                onClick(this, e);
            }
        }

        internal void RaiseClick()
        {
            // Disposed buttons raise nothing.
            if (!IsDisposed)
            {
                // Mouse capture is released before handlers run only when no repeat delay is set;
                // with a positive delay the capture is left in place.
                if (RepeatPressDelay == 0)
                {
                    C1.Util.Win.Win32.ReleaseCapture();
                }

                // The item's own Click handlers run first, then the ribbon-level event is raised.
                OnClick(System.EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.Click);
            }
        }

        /// <summary>
        /// Occurs when the button is double-clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("RibbonButton.DoubleClick", "Occurs when the button is double-clicked.")]
        public event EventHandler DoubleClick
        {
            add
            {
                SharedButton.DoubleClick += value;
            }
            remove
            {
                if (SharedButton != null)
                {
                    SharedButton.DoubleClick -= value;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="DoubleClick"/> event.
        /// </summary>
        protected virtual void OnDoubleClick(EventArgs e)
        {
            EventHandler onDoubleClick = SharedButton.GetDoubleClickHandler();

            if (onDoubleClick != null)
            {
                onDoubleClick(this, e);
            }
        }

        internal void RaiseDoubleClick()
        {
            if (!IsDisposed)
            {
                // Unlike RaiseClick, capture is always released here, whatever the repeat delay.
                C1.Util.Win.Win32.ReleaseCapture();
                OnDoubleClick(System.EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.DoubleClick);
            }
        }

        /// <summary>
        /// Occurs when the button is measured.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonButton.MeasureItem", "Occurs when the button is measured.")]
        public event MeasureItemEventHandler MeasureItem
        {
            add
            {
                SharedButton.MeasureItem += value;
            }
            remove
            {
                if (SharedButton != null)
                {
                    SharedButton.MeasureItem -= value;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="MeasureItem"/> event.
        /// </summary>
        protected virtual void OnMeasureItem(MeasureItemEventArgs e)
        {
            MeasureItemEventHandler onMeasureItem = SharedButton.GetMeasureItemHandler();

            if (onMeasureItem != null)
            {
                onMeasureItem(this, e);
            }
        }

        internal void RaiseMeasureItem(MeasureItemEventArgs e)
        {
            // Measuring goes through OnMeasureItem only while the button is alive; the event args
            // are passed on unchanged, so handlers write their sizes into the caller's object.
            if (!IsDisposed)
            {
                OnMeasureItem(e);
            }
        }

        /// <summary>
        /// Occurs when the button is owner-drawn.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonButton.DrawItem", "Occurs when the button is owner-drawn.")]
        public event DrawItemEventHandler DrawItem
        {
            add
            {
                SharedButton.DrawItem += value;
            }
            remove
            {
                if (SharedButton != null)
                {
                    SharedButton.DrawItem -= value;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="DrawItem"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDrawItem(DrawItemEventArgs e)
        {
            DrawItemEventHandler onDrawItem = SharedButton.GetDrawItemHandler();

            if (onDrawItem != null)
            {
                onDrawItem(this, e);
            }
        }

        internal void RaiseDrawItem(DrawItemEventArgs e)
        {
            // Owner drawing is skipped after disposal; the caller's DrawItemEventArgs reaches the
            // handler as is.
            if (!IsDisposed)
            {
                OnDrawItem(e);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Direct cast of _xElement; it throws InvalidCastException if a subclass's CreateElement
        /// created an element of an unrelated type.
        /// </summary>
        internal XRibbonButton XRibbonButton
        {
            get
            {
                return (XRibbonButton)_xElement;
            }
        }

        /// <summary>
        /// Direct cast of _sharedItem, used by nearly every property and event above, so it
        /// requires CreateSharedItem to have run.
        /// </summary>
        internal SharedButton SharedButton
        {
            get
            {
                return (SharedButton)_sharedItem;
            }
        }

        #endregion
    }
}
