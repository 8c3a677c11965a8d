using System.ComponentModel;

namespace C1.BarCode
{
    /// <summary>
    /// Settings of the MaxiCode format: the mode of the symbol.
    /// </summary>
    public class MaxiCodeOptions : BarCodeOptionsBase
    {
        private const MaxiCodeMode c_DefMode = MaxiCodeMode.Mode4;

        private MaxiCodeMode m_Mode = c_DefMode;

        /// <summary>
        /// Gets or sets the mode: 2 and 3 carry a structured carrier message (numeric or
        /// alphanumeric postal code), 4 standard and 5 enhanced error correction, 6 reader programming.
        /// </summary>
        [DefaultValue(c_DefMode), NotifyParentProperty(true)]
        public MaxiCodeMode Mode
        {
            get { return m_Mode; }
            set
            {
                if (m_Mode == value)
                {
                    return;
                }
                m_Mode = value;
                NotifyChangeValue();
            }
        }

        public override string ToString()
        {
            return string.Format("Mode={0}", m_Mode);
        }

        public override object Clone()
        {
            MaxiCodeOptions options = new MaxiCodeOptions();
            options.AssignFrom(this);
            return options;
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            MaxiCodeOptions maxiSource = source as MaxiCodeOptions;
            if (maxiSource == null)
            {
                return;
            }
            m_Mode = maxiSource.m_Mode;
            NotifyChangeValue();
        }
    }
}
