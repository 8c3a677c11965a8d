// One source for both editions: built here and read by 095's shared-source step, where CodeType and
// GS1CompositeType are the WinForms edition's (095's added/BarCode/Enums.cs).
using System;
using System.ComponentModel;

namespace C1.BarCode
{
    /// <summary>
    /// Settings of a GS1 composite symbol: the type of the 2D component stacked above the linear symbol
    /// (none, CC-A or CC-B) and its value.
    /// </summary>
    public partial class GS1CompositeOptions : BarCodeOptionsBase
    {
        private const GS1CompositeType c_DefType = GS1CompositeType.None;

        private GS1CompositeType m_Type = c_DefType;
        private string m_Value = string.Empty;

        /// <summary>Gets or sets the type of the composite component.</summary>
        [DefaultValue(c_DefType), NotifyParentProperty(true)]
        public GS1CompositeType Type
        {
            get { return m_Type; }
            set { if (m_Type != value) { m_Type = value; NotifyChangeValue(); } }
        }

        /// <summary>Gets or sets the data of the composite component.</summary>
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
        /// The number of columns of the CC-A/CC-B component that goes with a linear symbol (GS1 composite
        /// specification): 4 over RSS-14, RSS-14 Truncated, RSS Expanded (Stacked), EAN-13, UPC-A and GS1-128;
        /// 3 over RSS Limited and EAN-8; 2 over RSS-14 Stacked (Omnidirectional) and UPC-E; 0 over any other symbol.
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
                    // The edition's other GS1-128 names (the WinForms edition's GS1_128 and EAN128_B) take 4 too.
                    return BarEngine.IsOtherGs1Code128(codeType) ? 4 : 0;
            }
        }

        /// <summary>
        /// Determines whether the composite kind or its value differs from the default.
        /// </summary>
        public bool ShouldSerialize()
        {
            return m_Type != c_DefType || m_Value.Length != 0;
        }

        /// <summary>
        /// Restores the defaults without a change notification.
        /// </summary>
        public void Reset()
        {
            m_Type = c_DefType;
            m_Value = string.Empty;
        }

        public override string ToString()
        {
            return m_Type == c_DefType && m_Value.Length == 0 ? string.Empty : string.Format("Type={0},Value={1}", m_Type, m_Value);
        }

        public override object Clone()
        {
            GS1CompositeOptions options = new GS1CompositeOptions();
            options.AssignFrom(this);
            return options;
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            GS1CompositeOptions gsSource = source as GS1CompositeOptions;
            if (gsSource == null)
            {
                return;
            }
            m_Type = gsSource.m_Type;
            m_Value = gsSource.m_Value;
            NotifyChangeValue();
        }
    }
}
