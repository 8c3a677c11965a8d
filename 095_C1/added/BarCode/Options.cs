// The barcode option classes as the document engine's BarcodeOptions serializes them: this edition's GS1
// composite settings (its composite kinds are Basic/Full, and the column count is looked up by this
// edition's CodeType). ShouldSerialize/Reset of 156's other option classes are 156's own (added/Part075.Options.cs).
using System;
using System.ComponentModel;

namespace C1.BarCode
{
    /// <summary>
    /// Settings of a GS1 composite symbol: the kind of 2D component stacked above the linear symbol and its value.
    /// </summary>
    public class GS1CompositeOptions : BarCodeOptionsBase
    {
        private const GS1CompositeType c_DefType = GS1CompositeType.None;

        private GS1CompositeType m_Type = c_DefType;
        private string m_Value = string.Empty;

        [DefaultValue(c_DefType), NotifyParentProperty(true)]
        public GS1CompositeType Type
        {
            get { return m_Type; }
            set { if (m_Type != value) { m_Type = value; NotifyChangeValue(); } }
        }

        [DefaultValue(""), NotifyParentProperty(true)]
        public string Value
        {
            get { return m_Value; }
            set
            {
                value = value ?? string.Empty;
                if (m_Value != value) { m_Value = value; NotifyChangeValue(); }
            }
        }

        /// <summary>
        /// The number of columns of the 2D component over a linear symbol (GS1 composite specification):
        /// 4 over RSS-14, RSS-14 Truncated, RSS Expanded (Stacked), EAN-13, UPC-A and GS1-128; 3 over RSS Limited and
        /// EAN-8; 2 over RSS-14 Stacked (Omnidirectional) and UPC-E; 0 (no composite) over any other symbol.
        /// </summary>
        public static int GetCompositeColumn(CodeType codeType)
        {
            switch (codeType)
            {
                case CodeType.RSS14:
                case CodeType.RSS14Truncated:
                case CodeType.RSSExpanded:
                case CodeType.RSSExpandedStacked:
                case CodeType.EAN_13:
                case CodeType.UPC_A:
                case CodeType.EAN128FNC1:
                case CodeType.GS1_128:
                case CodeType.EAN128_B:
                    return 4;
                case CodeType.RSSLimited:
                case CodeType.EAN_8:
                    return 3;
                case CodeType.RSS14Stacked:
                case CodeType.RSS14StackedOmnidirectional:
                case CodeType.UPC_E0:
                case CodeType.UPC_E1:
                    return 2;
                default:
                    return 0;
            }
        }

        public bool ShouldSerialize()
        {
            return m_Type != c_DefType || m_Value.Length != 0;
        }

        public void Reset()
        {
            m_Type = c_DefType;
            m_Value = string.Empty;
        }

        public override string ToString()
        {
            return ShouldSerialize() ? string.Format("Type={0},Value={1}", m_Type, m_Value) : string.Empty;
        }

        public override object Clone()
        {
            var options = new GS1CompositeOptions();
            options.AssignFrom(this);
            return options;
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            var gsSource = source as GS1CompositeOptions;
            if (gsSource == null)
                return;
            m_Type = gsSource.m_Type;
            m_Value = gsSource.m_Value;
            NotifyChangeValue();
        }
    }
}
