/*
 * Provides a divider element for an input panel that takes no input. CreateElement builds an
 * XInputSeparator whose tab stop is turned off. Load and Save handle only the common properties,
 * skipping the TabStop, Text, Font and Data groups, so XML holds layout and appearance but no
 * content. The data, text, font, tab-stop and foreground-colour properties keep their getters, but
 * their setters discard the value. Defaults give a 300-wide, 7-high component with a 1-high
 * element, and the element is centred vertically when no alignment is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents a visual element to divide the <see cref="T:C1.Win.InputPanel.InputPanel" /> into sections.
    /// </summary>
    public class InputSeparator : InputComponent
    {
        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="InputSeparator"/> class. 
        /// </summary>
        public InputSeparator() : base()
        {
        }
        #endregion
        #region Overrides
        /// <summary>
        /// The element's TabStop is set here because the TabStop setter below discards assignments,
        /// so this is the only place it is turned off.
        /// </summary>
        internal override void CreateElement()
        {
            XInputElement = new XInputSeparator(this);
            XInputElement.TabStop = false;
        }

        internal override void Load(XmlNode node)
        {
            // Uses the same exclusion mask as Save, so the attributes read back are exactly the
            // ones written.
            LoadCommonProperties(node, ExcludedProperties.TabStop | ExcludedProperties.Text | ExcludedProperties.Font | ExcludedProperties.Data);
        }

        internal override void Save(XmlWriter writer)
        {
            // Opens a "separator" element; the common attributes go inside it and the element is
            // closed after them.
            writer.WriteStartElement("separator");
            SaveCommonProperties(writer, ExcludedProperties.TabStop | ExcludedProperties.Text | ExcludedProperties.Font | ExcludedProperties.Data);
            writer.WriteEndElement();
        }
        /// <summary>
        /// The height of the component.
        /// </summary>
        [C1Description("InputSeparator.Height", "The height of the component.")]
        public override int Height
        {
            // Passes through to the base; the override exists so the localized C1Description
            // attribute can be attached to Height.
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        /// <exclude/>
        protected override bool ShouldSerializeHeight()
        {
            // Forwarding keeps the ShouldSerialize/Reset pair working with the overridden Height
            // property.
            return base.ShouldSerializeHeight();
        }

        /// <exclude/>
        protected override void ResetHeight()
        {
            base.ResetHeight();
        }

        /// <summary>
        /// The width of the component.
        /// </summary>
        [C1Description("InputSeparator.Width", "The width of the component.")]
        public override int Width
        {
            // Like Height, a pass-through that carries its own localized description.
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        /// <exclude/>
        protected override bool ShouldSerializeWidth()
        {
            return base.ShouldSerializeWidth();
        }

        /// <exclude/>
        protected override void ResetWidth()
        {
            base.ResetWidth();
        }

        #region Hidden properties
        /// <exclude/>
        [Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override object BoundValue
        {
            // The getter still reports the base value.
            get
            {
                return base.BoundValue;
            }
            // An empty setter silently drops the value: assigning BoundValue is neither stored nor
            // an error.
            set
            {
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override object DataSource
        {
            get
            {
                return base.DataSource;
            }
            // Assigning DataSource is ignored, so a separator cannot be bound through this
            // property.
            set
            {
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override string DataField
        {
            get
            {
                return base.DataField;
            }
            set
            {
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool DisableOnNoData
        {
            get
            {
                return base.DisableOnNoData;
            }
            set
            {
            }
        }

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            // Ignoring assignments keeps the TabStop = false set in CreateElement in place.
            set
            {
            }
        }

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false), Localizable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
            }
        }

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
        public new Font Font
        {
            get
            {
                return base.Font;
            }
            // Font is hidden with new, not overridden, so a reference typed as the base class
            // still reaches the base setter.
            set
            {
            }
        }
        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
        public override bool FontPadding
        {
            get
            {
                return base.FontPadding;
            }
            set
            {
            }
        }

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            // ForeColor is also shadowed with new; only assignments made through an InputSeparator
            // reference are dropped.
            set
            {
            }
        }
        #endregion

        #region Hidden events
        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event CancelEventHandler Validating;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event System.EventHandler Validated;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event KeyEventHandler KeyDown;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event KeyPressEventHandler KeyPress;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event KeyEventHandler KeyUp;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event System.EventHandler GotFocus;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event System.EventHandler LostFocus;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event System.EventHandler TextChanged;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event System.EventHandler BoundValueChanged;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event System.EventHandler ChangeCommitted;

        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event System.EventHandler ChangeCanceled;
        #endregion

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputSeparator;
        }

        /// <exclude/>
        protected override int DefaultElementHeight
        {
            get
            {
                // The line itself defaults to 1 high, well below the component's DefaultHeight of
                // 7, which leaves space around it.
                return 1;
            }
        }

        /// <exclude/>
        protected override int DefaultHeight
        {
            get
            {
                return 7;
            }
        }

        /// <exclude/>
        protected override int DefaultWidth
        {
            get
            {
                return 300;
            }
        }

        /// <exclude/>
        protected override InputContentAlignment NotSetVerticalAlign
        {
            get
            {
                // When VerticalAlign is NotSet, Center is used, so the 1-high line sits in the
                // middle of the taller component.
                return InputContentAlignment.Center;
            }
        }

        internal override bool ShouldAttachBindingEvents
        {
            get
            {
                // Turns off binding events, matching the data properties whose setters ignore
                // their values.
                return false;
            }
        }
        #endregion
        private XInputSeparator XInputSeparator
        {
            get
            {
                // The cast succeeds because CreateElement always assigns an XInputSeparator to
                // XInputElement.
                return (XInputSeparator)XInputElement;
            }
        }
    }
}
