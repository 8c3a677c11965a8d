using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.BarCode
{
    /// <summary>
    /// Provides access to the sizing properties when displaying or printing C1BarCode control as Code49 format.
    /// </summary>
    public class Code49Options : BarCodeOptionsBase
    {
        // Default values
        private const bool c_DefGrouping = false;
        /// <summary>
        /// Group 0 is the default and the only value kept while grouping is off.
        /// </summary>
        private const int c_DefGroup = 0;

        // fields
        private bool m_Grouping;
        private int m_GroupNo;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.BarCode.Code49Options"/> class.
        /// </summary>
        public Code49Options()
        {
            m_Grouping = c_DefGrouping;
            m_GroupNo = c_DefGroup;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.BarCode.Code49Options"/> class.
        /// </summary>
        /// <param name="str">The str.</param>
        public Code49Options(string str)
            : this()
        {
            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            string[] styles = str.Split(',');

            foreach (string style in styles)
            {
                // Only "group=" entries, in any case, are read, and all others are skipped. A
                // non-number throws FormatException from int.Parse.
                if (style.Length <= 6 ||
                    style.Substring(0, 6).ToLower(CultureInfo.CurrentCulture) != "group=")
                {
                    continue;
                }

                // Grouping is turned on first, since the Group setter discards values while
                // grouping is off.
                m_Grouping = true;
                // Parsed with the current culture, while ToString writes plain integers. The range
                // check in Group may throw Code49GroupNo.
                Group = int.Parse(style.Substring(6), CultureInfo.CurrentCulture);
            }
        }
        #endregion // Constructor

        #region Public methods
        /// <summary>
        /// Determines whether to serialize <see cref="C1.BarCode.Code49Options"/>.
        /// </summary>
        /// <returns>
        /// <c>true</c> if to serialize; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldSerialize()
        {
            // True whenever either field differs from its default.
            return m_Grouping || m_GroupNo != 0;
        }
        /// <summary>
        /// Resets the <see cref="C1.BarCode.Code49Options"/>.
        /// </summary>
        public void Reset()
        {
            // Changes the fields directly, with no change notification, so an attached barcode is
            // not marked dirty.
            m_GroupNo = c_DefGroup;
            m_Grouping = c_DefGrouping;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Written in the "Group=n" form the string constructor reads, so the text round-trips.
            return m_Grouping ? "Group=" + m_GroupNo : string.Empty;
        }
        #endregion // Public methods

        #region Public properties
        /// <summary>
        /// Gets or sets a value indicating whether to grouping or not.
        /// </summary>
        /// <value><c>true</c> if grouping; otherwise, <c>false</c>.</value>
        [DefaultValue(c_DefGrouping), NotifyParentProperty(true)]
        public bool Grouping
        {
            get
            {
                return m_Grouping;
            }

            set
            {
                if (m_Grouping == value)
                {
                    return;
                }

                m_Grouping = value;

                // Turning grouping off resets the group to 0, keeping the rule that the group is 0
                // whenever grouping is off.
                if (!m_Grouping)
                {
                    m_GroupNo = c_DefGroup;
                }

                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the class.
        /// </summary>
        /// <value>The class.</value>
        [DefaultValue(c_DefGroup), NotifyParentProperty(true)]
        public int Group
        {
            get
            {
                return m_GroupNo;
            }

            set
            {
                if (m_Grouping)
                {
                    if (m_GroupNo == value)
                    {
                        return;
                    }

                    // 0 through 8 is the only accepted range, and other values throw before
                    // anything is stored.
                    if (value < 0 || value > 8)
                    {
                        throw new BarCodeException(BarCodeException.EnumErrorCode.Code49GroupNo);
                    }

                    m_GroupNo = value;
                }
                else
                {
                    // While grouping is off, any assignment is forced to 0 rather than rejected.
                    if (m_GroupNo == 0)
                    {
                        return;
                    }

                    m_GroupNo = 0;
                }

                NotifyChangeValue();
            }
        }
        #endregion // Public properties

        #region ICloneable member

        /// <summary>
        /// Creates a new object that is a copy of the current <see cref="ICloneable"/> instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            Code49Options option = new Code49Options();
            option.AssignFrom(this);
            return option;
        }
        #endregion // ICloneable member

        #region IAssignable member

        /// <summary>
        /// Asssigns the new value.
        /// </summary>
        /// <param name="source">The source value.</param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            Code49Options code49Source = source as Code49Options;
            if (code49Source == null)
            {
                return;
            }

            // The fields are copied directly, skipping the range check, and one notification is
            // sent for both.
            m_Grouping = code49Source.m_Grouping;
            m_GroupNo = code49Source.m_GroupNo;

            NotifyChangeValue();
        }
        #endregion // IAssignable member

        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
            {
                return;
            }

            // Group is copied before Grouping. Both are read through their getters, so they copy
            // what is stored.
            engine.Code49Group = Group;
            engine.Code49Grouping = Grouping;
        }
    }
}
