/*
 * Turns the button into a two-state check box by swapping in a check-box element and a
 * SharedCheckBox, and adds a Checked state with a CheckedChanged event. Several button features
 * are disabled: their getters return fixed values and their setters ignore input. DoubleClick,
 * MeasureItem and DrawItem are hidden by no-op events. Loading and saving reuse the button's XML
 * routines under a "checkBox" element, adding a "checked" attribute between the button and image
 * attributes.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents the checkbox <see cref="RibbonItem" />, which is 
    /// associated with an image, text, check state and CheckedChanged event.
    /// </summary>
    [DefaultEvent("CheckedChanged")]
    public class RibbonCheckBox : RibbonButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonCheckBox"/> class.
        /// </summary>
        public RibbonCheckBox()
            : base()
        {
        }

        /// <summary>
        /// Creates the check-box element that XRibbonCheckBox casts _xElement to.
        /// </summary>
        internal override void CreateElement()
        {
            _xElement = new XRibbonCheckBox(this);
        }

        internal override void CreateSharedItem()
        {
            // Uses the check-box element just created, so it depends on CreateElement having run
            // first, as in the base class.
            _sharedItem = new SharedCheckBox(XRibbonCheckBox);
        }

        internal override void InitializeNew(RibbonItemCollection collection)
        {
            // Only the localized default caption is set; unlike the button version, no image is
            // initialized here.
            Text = Strings.MiscStrings.CheckBox;
        }

        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.CheckBox;
        }

        internal override void Load(XmlNode node, IRibbonControl rc)
        {
            LoadCommonProperties(node);
            LoadButtonProperties(node);
            // Checked is assigned through its setter, so loading a value that differs from the
            // current state raises CheckedChanged. For example, loading checked="true" into an
            // unchecked box fires the event once.
            this.Checked = C1.Framework.XmlUtil.Read(node, "checked", false);
            LoadImageProperties(node);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("checkBox");
            SaveCommonProperties(writer);
            SaveButtonProperties(writer);
            // The default false matches the one used when reading, so an unchecked box round-trips
            // with or without the attribute.
            C1.Framework.XmlUtil.Write(writer, "checked", this.Checked, false);
            SaveImageProperties(writer);
            writer.WriteEndElement();
        }

        #region Public

        #region non-applicable base.

        /// <summary>
        /// <b>Not Supported</b>.
        /// This property is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image LargeImage
        {
            get
            {
                // Always null, and assignments are discarded, so a check box never has a large
                // image.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// <b>Not Supported</b>.
        /// This property is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int LargeImageIndex
        {
            get
            {
                return -1;
            }
            set
            {
            }
        }

        /// <summary>
        /// <b>Not Supported</b>.
        /// This property is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string LargeImageKey
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// <b>Not Supported</b>.
        /// This property is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TextImageRelation TextImageRelation
        {
            get
            {
                return TextImageRelation.Automatic;
            }
            set
            {
            }
        }

        /// <summary>
        /// <b>Not Supported</b>.
        /// This property is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int RepeatPressDelay
        {
            get
            {
                // Fixed at 0, so the inherited RaiseClick always releases mouse capture before
                // raising Click for a check box.
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// <b>Not Supported</b>.
        /// This property is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int RepeatPressInterval
        {
            get
            {
                // Fixed at 150, which equals the XML default, so SaveButtonProperties writes it as
                // its default value.
                return 150;
            }
            set
            {
            }
        }

        /// <summary>
        /// <b>Not Supported</b>.
        /// This property is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public override string ShortcutKeyDisplayString
        {
            get
            {
                // Always empty and not localizable, so designers never serialize a display string
                // for check boxes.
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// <b>Not Supported</b>.
        /// This property is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool OwnerDraw
        {
            get
            {
                // Always false, and the setter is ignored, so a check box cannot switch to owner
                // drawing.
                return false;
            }
            set
            {
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets this check button's checked state.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonCheckBox.Checked", "Gets or sets this check button's checked state.")]
        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                return SharedCheckBox.Checked;
            }
            set
            {
                // The event fires only on a real change; assigning the current state again is
                // silent.
                if (SharedCheckBox.Checked != value)
                {
                    // The new state is stored before the event is raised, so handlers that read
                    // Checked see the updated value.
                    SharedCheckBox.Checked = value;
                    RaiseCheckedChanged();
                }
            }
        }

        /// <summary>
        /// Occurs whenever the <see cref="Checked"/> property is changed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonCheckBox.CheckedChanged", "Occurs whenever the Checked property is changed.")]
        public event EventHandler CheckedChanged
        {
            add
            {
                SharedCheckBox.CheckedChanged += value;
            }
            remove
            {
                // Unsubscribing does nothing when there is no shared item.
                if (SharedCheckBox != null)
                {
                    SharedCheckBox.CheckedChanged -= value;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="CheckedChanged"/> event.
        /// </summary>
        protected virtual void OnCheckedChanged(EventArgs e)
        {
            // Handlers live on the shared check box but are invoked with this item as sender.
            EventHandler onCheckedChanged = SharedCheckBox.GetCheckedChangedHandler();

            if (onCheckedChanged != null)
            {
                onCheckedChanged(this, e);
            }
        }

        internal void RaiseCheckedChanged()
        {
            // A disposed check box raises neither the item event nor the ribbon-level event; when
            // alive, the item handlers run before the ribbon event.
            if (!IsDisposed)
            {
                OnCheckedChanged(System.EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.CheckedChanged);
            }
        }

        #region non-applicable base.

        /// <summary>
        /// <b>Not Supported</b>.
        /// This event is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler DoubleClick
        {
            // These accessors use new, so they hide the base event only when accessed through a
            // RibbonCheckBox reference; through a RibbonButton reference, the inherited event
            // still subscribes on the shared item.
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// <b>Not Supported</b>.
        /// This event is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event MeasureItemEventHandler MeasureItem
        {
            // Subscriptions through this reference are discarded, so no measuring handler is
            // attached.
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// <b>Not Supported</b>.
        /// This event is not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DrawItemEventHandler DrawItem
        {
            // Subscriptions through this reference are discarded, in line with OwnerDraw being
            // fixed at false.
            add
            {
            }
            remove
            {
            }
        }

        #endregion

        #endregion

        #region Private

        /// <summary>
        /// Direct cast of _xElement to the check-box element created in CreateElement.
        /// </summary>
        private XRibbonCheckBox XRibbonCheckBox
        {
            get
            {
                return (XRibbonCheckBox)_xElement;
            }
        }

        /// <summary>
        /// Direct cast of _sharedItem; Checked and CheckedChanged depend on CreateSharedItem having
        /// created a SharedCheckBox.
        /// </summary>
        private SharedCheckBox SharedCheckBox
        {
            get
            {
                return (SharedCheckBox)_sharedItem;
            }
        }

        #endregion
    }
}
