// InputRadioButton: the component of XInputRadioButton, which no part holds; written from the
// element's calls. Buttons with the same GroupName in the same collection form a group in which one
// is checked.
using System;
using System.Xml;
using C1.Framework;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>A radio button inside an input panel; one button of its group is checked.</summary>
    [DefaultEvent("CheckedChanged")]
    public class InputRadioButton : InputComponent, ISupportAccelerator
    {
        private readonly List<InputRadioButton> _buttons = new List<InputRadioButton>();
        private int _buttonIndex;

        public InputRadioButton()
        {
        }

        [C1Category("Appearance"), C1Description("InputRadioButton.Text", "The text of the button.")]
        [DefaultValue("")]
        public override string Text
        {
            get { return XInputRadioButton.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (XInputRadioButton.Text != value)
                {
                    XInputRadioButton.Text = value;
                    RaiseTextChanged();
                }
            }
        }

        [C1Category("Appearance"), C1Description("InputRadioButton.Checked", "Indicates whether the button is checked.")]
        [DefaultValue(false)]
        public bool Checked
        {
            get { return XInputRadioButton.Checked; }
            set { XInputRadioButton.Checked = value; }
        }

        /// <summary>Buttons with the same name in the same collection form one group.</summary>
        [C1Category("Behavior"), C1Description("InputRadioButton.GroupName", "The name of the button's group.")]
        [DefaultValue("")]
        public string GroupName
        {
            get { return XInputRadioButton.GroupName; }
            set { XInputRadioButton.GroupName = value; }
        }

        public event EventHandler CheckedChanged;
        public event EventHandler SelectedIndexChanged;

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
                CheckedChanged(this, e);
        }

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, e);
        }

        internal void RaiseCheckedChanged()
        {
            if (IsDisposed)
                return;
            OnCheckedChanged(EventArgs.Empty);
            RaiseBoundValueChanged(EventArgs.Empty);
        }

        internal void RaiseSelectedIndexChanged()
        {
            if (!IsDisposed)
                OnSelectedIndexChanged(EventArgs.Empty);
        }

        /// <summary>The buttons of this button's group in collection order (set by <see cref="UpdateGroup"/>).</summary>
        internal List<InputRadioButton> Buttons
        {
            get { return _buttons; }
        }

        /// <summary>This button's index in <see cref="Buttons"/>.</summary>
        internal int ButtonIndex
        {
            get { return _buttonIndex; }
        }

        /// <summary>Collects the buttons of the collection this button is in that have its group name.</summary>
        internal void UpdateGroup()
        {
            _buttons.Clear();
            InputComponentCollection items = Owner != null ? Owner.GetComponents() : null;
            if (items != null)
            {
                foreach (InputComponent c in items)
                {
                    InputRadioButton rb = c as InputRadioButton;
                    if (rb != null && rb.GroupName == GroupName)
                        _buttons.Add(rb);
                }
            }
            if (!_buttons.Contains(this))
                _buttons.Add(this);
            _buttonIndex = _buttons.IndexOf(this);
        }

        internal override void Load(XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.None);
            GroupName = XmlUtil.Read(node, "groupName", string.Empty);
            Checked = XmlUtil.Read(node, "checked", false);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("radioButton");
            SaveCommonProperties(writer, ExcludedProperties.None);
            XmlUtil.Write(writer, "groupName", GroupName, string.Empty);
            XmlUtil.Write(writer, "checked", Checked, false);
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputRadioButton(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputRadioButton;
        }

        internal XInputRadioButton XInputRadioButton
        {
            get { return (XInputRadioButton)XInputElement; }
        }
    }
}
