/*
 * Wraps a base chart margin so its four sides can be edited as integer properties in code and in
 * the designer. Each side reads and writes straight through to the wrapped margin. The nested
 * converter parses strings into Margin values, and Area uses the factory to wrap its margin.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
    [TypeConverter(typeof(Margin.TypeConverter))]
    public class Margin
	{
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : C1.Win.C1ChartBase.c1ChartToStringTypeConverter
		{
			/// <summary>
			/// Creates a Margin-typed context object from obj before the base class parses str into
			/// it.
			/// </summary>
			protected override object ObjFromString(object obj, string str)
			{
				object newobj = this.CreateContextObject(obj, typeof(Margin));
				return base.ObjFromString(newobj, str);
			}
		}
		internal C1.Win.C1ChartBase.baseChartMargin m_margin;
		/// <summary>
		/// Leaves m_margin unassigned, yet the properties and methods below read through it, so it
		/// must be set before they are used.
		/// </summary>
		internal Margin() { }
		internal Margin(C1.Win.C1ChartBase.baseChartMargin bcm)
		{
			m_margin = bcm;
        }

		[C1Description("Gets or sets the top margin of the object.  If < 0, then the margin is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Top
        {
            get { return m_margin.Top; }
            set { m_margin.Top = value; }
        }

        [C1Description("Gets or sets the left margin of the object.  If < 0, then the margin is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Left
        {
            get { return m_margin.Left; }
            set { m_margin.Left = value; }
        }

        [C1Description("Gets or sets the bottom margin of the object.  If < 0, then the margin is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Bottom
        {
            get { return m_margin.Bottom; }
            set { m_margin.Bottom = value; }
        }

        [C1Description("Gets or sets the right margin of the object.  If < 0, then the margin is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Right 
        {
            get { return m_margin.Right; }
            set { m_margin.Right = value; } 
        }

		internal bool isDefault()
		{
			return m_margin.isDefault;
		}

		/// <summary>
		/// Null in, null out, so a missing base margin yields no wrapper.
		/// </summary>
		internal static Margin newMarginFromBaseChartMargin(C1.Win.C1ChartBase.baseChartMargin bcm)
		{
			if (bcm == null)
			{
				return null;
			}
			return new Margin(bcm);
		}
		internal void fromOther(Margin other)
		{
			// Hands other's wrapped margin to the base margin's fromOther; other must be non-null.
			m_margin.fromOther(other.m_margin);
		}
        
        /// <summary>
        /// Parameter order is left, top, right, bottom, which is not the order in which the
        /// properties are declared.
        /// </summary>
        public void SetMargins(int left, int top, int right, int bottom)
        {
            m_margin.Left = left;
            m_margin.Top = top;
            m_margin.Right = right;
            m_margin.Bottom = bottom;
        }
	}
}
