// InputGridPanel: the component of XInputGridPanel (items placed in rows and columns), which no part
// holds, with its row and column definitions; written from XInputGridPanel's calls.
using System;
using System.Xml;
using C1.Framework;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
    /// <summary>The width of a column of an <see cref="InputGridPanel"/>: pixels, a share of the rest, or its content's.</summary>
    public class ColumnDefinition
    {
        [DefaultValue(SizeType.AutoSize)]
        public SizeType SizeType { get; set; } = SizeType.AutoSize;

        /// <summary>Pixels for Absolute, percent of the remaining width for Percent.</summary>
        public int Width { get; set; }
    }

    /// <summary>The height of a row of an <see cref="InputGridPanel"/>.</summary>
    public class RowDefinition
    {
        [DefaultValue(SizeType.AutoSize)]
        public SizeType SizeType { get; set; } = SizeType.AutoSize;

        /// <summary>Pixels for Absolute, percent of the remaining height for Percent.</summary>
        public int Height { get; set; }
    }

    /// <summary>A panel that places its items in the cells of a grid (RowIndex, ColumnIndex and spans).</summary>
    public class InputGridPanel : InputLayoutPanelBase
    {
        private readonly List<ColumnDefinition> _columns = new List<ColumnDefinition>();
        private readonly List<RowDefinition> _rows = new List<RowDefinition>();

        public InputGridPanel()
        {
        }

        /// <summary>The columns; items in a column past the last are not shown.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<ColumnDefinition> ColumnDefinitions
        {
            get { return _columns; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<RowDefinition> RowDefinitions
        {
            get { return _rows; }
        }

        /// <summary>Loads the items, then the row and column sizes from the "definitions" child.</summary>
        internal override void Load(XmlNode node)
        {
            base.Load(node);
            _columns.Clear();
            _rows.Clear();
            XmlNode defs = node.SelectSingleNode("definitions");
            if (defs == null)
                return;
            foreach (XmlNode child in defs.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                    continue;
                var sizeType = (SizeType)Enum.Parse(typeof(SizeType), XmlUtil.Read(child, "sizeType", SizeType.AutoSize.ToString()));
                if (child.Name == "column")
                    _columns.Add(new ColumnDefinition { SizeType = sizeType, Width = XmlUtil.Read(child, "width", 0) });
                else if (child.Name == "row")
                    _rows.Add(new RowDefinition { SizeType = sizeType, Height = XmlUtil.Read(child, "height", 0) });
            }
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("gridPanel");
            base.Save(writer);
            writer.WriteStartElement("definitions");
            foreach (ColumnDefinition c in _columns)
            {
                writer.WriteStartElement("column");
                writer.WriteAttributeString("sizeType", c.SizeType.ToString());
                XmlUtil.Write(writer, "width", c.Width, 0);
                writer.WriteEndElement();
            }
            foreach (RowDefinition r in _rows)
            {
                writer.WriteStartElement("row");
                writer.WriteAttributeString("sizeType", r.SizeType.ToString());
                XmlUtil.Write(writer, "height", r.Height, 0);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputGridPanel(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputGridPanel;
        }

        internal override void UpdateElements()
        {
            ((XInputGridPanel)XInputElement).UpdateElements();
        }
    }
}
