using System;
using System.ComponentModel;

namespace C1.BarCode
{
    /// <summary>
    /// Settings of the RSS Expanded Stacked format: the number of rows the symbol's segments are stacked in.
    /// </summary>
    public partial class RssExpandedStackedOptions : BarCodeOptionsBase
    {
        private const int c_DefRowCount = 2;

        private int m_RowCount = c_DefRowCount;

        /// <summary>Gets or sets the number of rows (1 to 11).</summary>
        [DefaultValue(c_DefRowCount), NotifyParentProperty(true)]
        public int RowCount
        {
            get { return m_RowCount; }
            set
            {
                if (m_RowCount == value)
                    return;
                if (value < 1 || value > 11)
                    throw new ArgumentOutOfRangeException("value");
                m_RowCount = value;
                NotifyChangeValue();
            }
        }

        public override string ToString()
        {
            return string.Format("RowCount={0}", m_RowCount);
        }

        public override object Clone()
        {
            RssExpandedStackedOptions options = new RssExpandedStackedOptions();
            options.AssignFrom(this);
            return options;
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            RssExpandedStackedOptions rssSource = source as RssExpandedStackedOptions;
            if (rssSource == null)
            {
                return;
            }
            m_RowCount = rssSource.m_RowCount;
            NotifyChangeValue();
        }
    }
}
