// InputFlowPanel: the component of XInputFlowPanel (items placed one after another, wrapping), which
// no part holds; written from XInputFlowPanel's calls.
using System;
using System.Xml;
using C1.Framework;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.InputPanel
{
    /// <summary>A panel that places its items one after another.</summary>
    public class InputFlowPanel : InputLayoutPanelBase
    {
        private Size _childSpacing = new Size(2, 2);

        public InputFlowPanel()
        {
        }

        /// <summary>Space between the items, before zooming.</summary>
        public Size ChildSpacing
        {
            get { return _childSpacing; }
            set
            {
                if (_childSpacing != value)
                {
                    _childSpacing = value;
                    UpdateElements();
                }
            }
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("flowPanel");
            base.Save(writer);
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputFlowPanel(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputFlowPanel;
        }

        internal override void UpdateElements()
        {
            ((XInputFlowPanel)XInputElement).UpdateElements();
        }
    }
}
