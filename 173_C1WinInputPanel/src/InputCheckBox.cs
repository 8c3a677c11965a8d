/*
 * Defines a check-box input item whose check state, alignment, caption and ellipsis setting live
 * on an XInputCheckBox element. Unlike InputButton it takes part in data binding. BoundValue maps
 * the three check states to true, false and DBNull and converts incoming values back. A state
 * change raises CheckedChanged and then BoundValueChanged. Load and Save keep the state on a
 * "checkBox" XML element and write CheckState and CheckAlign only when they differ from the
 * defaults Load restores.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.InputPanel.Design;
using C1.Win.InputPanel.Localization;
using System.Xml;

namespace C1.Win.InputPanel
{
    [DefaultEvent("CheckedChanged")]
    public class InputCheckBox : InputComponent, ISupportAccelerator
    {
        #region Constructor

        public InputCheckBox()
        {
        }

        #endregion Constructor

        #region Methods

        internal override void CreateElement()
        {
            // Creates the element that the XInputCheckBox accessor casts; every forwarding
            // property depends on it.
            this.XInputElement = new XInputCheckBox(this);
        }

        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            // Only the localized caption is set for a new item.
            this.Text = Strings.CheckBox;
        }

        internal override void Load(XmlNode node)
        {
            // Common properties use ExcludedProperties.None, the same as Save. ThreeState is
            // restored before CheckState, so the saved mode is already in place when the state is
            // applied.
            this.LoadCommonProperties(node, ExcludedProperties.None);
            this.ThreeState = C1.Framework.XmlUtil.Read(node, "threeState", false);
            // Enum.Parse throws ArgumentException for an unknown name. A missing attribute means
            // Unchecked, which Save never writes.
            string flag = C1.Framework.XmlUtil.Read(node, "checkState", string.Empty);
            if (flag.Length > 0)
            {
                this.CheckState = (System.Windows.Forms.CheckState)Enum.Parse(typeof(System.Windows.Forms.CheckState), flag);
            }
            else
            {
                this.CheckState = System.Windows.Forms.CheckState.Unchecked;
            }
            this.AutoEllipsis = C1.Framework.XmlUtil.Read(node, "autoEllipsis", true);
            flag = C1.Framework.XmlUtil.Read(node, "checkAlign", string.Empty);
            if (flag.Length > 0)
            {
                this.CheckAlign = (System.Windows.Forms.HorizontalAlignment)Enum.Parse(typeof(System.Windows.Forms.HorizontalAlignment), flag);
            }
            else
            {
                this.CheckAlign = System.Windows.Forms.HorizontalAlignment.Left;
            }
        }

        internal override void Save(XmlWriter writer)
        {
            // Writes a "checkBox" element. CheckState and CheckAlign are written only when they
            // differ from Unchecked and Left, the values Load uses when they are absent.
            writer.WriteStartElement("checkBox");
            this.SaveCommonProperties(writer, ExcludedProperties.None);
            C1.Framework.XmlUtil.Write(writer, "threeState", this.ThreeState, false);
            if (this.CheckState != System.Windows.Forms.CheckState.Unchecked)
            {
                writer.WriteAttributeString("checkState", this.CheckState.ToString());
            }
            C1.Framework.XmlUtil.Write(writer, "autoEllipsis", this.AutoEllipsis, true);
            if (this.CheckAlign != System.Windows.Forms.HorizontalAlignment.Left)
            {
                writer.WriteAttributeString("checkAlign", this.CheckAlign.ToString());
            }
            writer.WriteEndElement();
        }

        #endregion Methods

        #region Properties

        [C1Category("Behavior")]
        [C1Description("InputCheckBox.ThreeState", "Indicates whether the InputCheckBox allows three check states rather than two.")]
        [DefaultValue(false)]
        public bool ThreeState
        {
            get
            {
                return this.XInputCheckBox.ThreeState;
            }
            set
            {
                this.XInputCheckBox.ThreeState = value;
            }
        }

        /// <summary>
        /// Hidden from designer serialization, so the designer persists the state only through
        /// CheckState.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputCheckBox.Checked", "Indicates whether the component is in the checked state.")]
        [DefaultValue(false)]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public bool Checked
        {
            get
            {
                return this.XInputCheckBox.Checked;
            }
            set
            {
                this.XInputCheckBox.Checked = value;
            }
        }

        [C1Category("Appearance")]
        [C1Description("InputCheckBox.CheckState", "Specifies the state of the component.")]
        [DefaultValue(CheckState.Unchecked)]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [Bindable(true)]
        public CheckState CheckState
        {
            get
            {
                return this.XInputCheckBox.CheckState;
            }
            set
            {
                this.XInputCheckBox.CheckState = value;
            }
        }

        [C1Category("Appearance")]
        [C1Description("InputCheckBox.CheckAlign", "Specifies where the checkbox should be placed within the component.")]
        [DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
        [Localizable(true)]
        public HorizontalAlignment CheckAlign
        {
            get
            {
                return this.XInputCheckBox.CheckAlign;
            }
            set
            {
                this.XInputCheckBox.CheckAlign = value;
            }
        }

        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public override string Text
        {
            get
            {
                return this.XInputCheckBox.Text;
            }
            set
            {
                // Null is stored as the empty string, and TextChanged is raised only when the text
                // actually changes.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (this.Text != value)
                {
                    this.XInputCheckBox.Text = value;
                    RaiseTextChanged();
                }
            }
        }

        [C1Category("Behavior")]
        [C1Description("InputCheckBox.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the component.")]
        [DefaultValue(true)]
        public bool AutoEllipsis
        {
            get
            {
                return this.XInputCheckBox.AutoEllipsis;
            }
            set
            {
                // Repaints the owning panel only on a real change, and only when the check box is
                // on a panel.
                if (this.AutoEllipsis != value)
                {
                    this.XInputCheckBox.AutoEllipsis = value;
                    GaldaZoPanel inputPanel = this.InputPanel;
                    if (inputPanel != null)
                    {
                        inputPanel.Invalidate();
                    }
                }
            }
        }

        #endregion Properties

        #region Binding

        public override object BoundValue
        {
            get
            {
                // Unchecked maps to false, Checked to true, and any other state, which here is
                // Indeterminate, maps to DBNull.Value.
                switch (this.CheckState)
                {
                    case CheckState.Unchecked:
                        return false;
                    case CheckState.Checked:
                        return true;
                    default:
                        return DBNull.Value;
                }
            }
            set
            {
                // Null is treated as DBNull. Nothing happens when object.Equals finds the new
                // value equal to the current BoundValue. Equals(false, 0) is false, so an int 0
                // still goes through conversion and ends as Checked = false.
                if (value == null)
                {
                    value = DBNull.Value;
                }
                if (!object.Equals(BoundValue, value))
                {
                    if (value is bool)
                    {
                        this.Checked = (bool)value;
                    }
                    else if (value is DBNull)
                    {
                        this.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        // Other IConvertible values go through ToBoolean with the current culture:
                        // 1 gives true, 0 gives false, and the string "True" gives true. A string
                        // such as "yes" throws FormatException, and a type with no boolean
                        // conversion, such as DateTime, throws InvalidCastException.
                        IConvertible convertible = value as IConvertible;
                        if (convertible != null)
                        {
                            this.Checked = convertible.ToBoolean(System.Globalization.CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            // Value is not convertible, default state to 'Indeterminate'
                            this.CheckState = CheckState.Indeterminate;
                        }
                    }
                }
            }
        }

        #endregion

        #region Disable event for this component

        /// <summary>
        /// Hidden with new and browsing attributes. BoundValueChanged is not hidden here because
        /// RaiseCheckedChanged raises it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler DoubleClick;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ChangeCommitted;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ChangeCanceled;

        #endregion

        #region Events

        [C1Description("InputCheckBox.CheckedChanged", "Fires when the value of the Checked property changes.")]
        [C1Category("Action")]
        public event EventHandler CheckedChanged;

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
        }

        internal void RaiseCheckedChanged(EventArgs e)
        {
            // Does nothing once disposed. Otherwise it calls Win32.ReleaseCapture before any
            // handler runs, then raises CheckedChanged and after it BoundValueChanged with the
            // same arguments, so binding listeners are notified after the CheckedChanged handlers.
            if (!IsDisposed)
            {
                Win32.ReleaseCapture();
                OnCheckedChanged(e);
                this.RaiseBoundValueChanged(e);
            }
        }

        #endregion Events

        #region Internal

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputCheckBox;
        }

        protected override Padding DefaultPadding
        {
            // The default padding is 2 on every side.
            get { return new Padding(2); }
        }

        internal override bool SupportDoubleClick
        {
            // False, matching the hidden DoubleClick event.
            get { return false; }
        }

        internal XInputCheckBox XInputCheckBox
        {
            // Throws InvalidCastException if XInputElement is not the XInputCheckBox set by
            // CreateElement.
            get { return (XInputCheckBox)this.XInputElement; }
        }

        #endregion
    }
}
