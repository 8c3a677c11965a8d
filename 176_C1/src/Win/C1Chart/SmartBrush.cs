using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// FillStyleBrush class
	/// </summary>
	internal class FillStyleBrush : Brush
	{
        protected FillStyle _fs;
        private bool cloned;

        private FillStyleBrush()
        {}

        public FillStyleBrush(FillStyle fs)
        {
            _fs = fs;
        }

        public override object Clone()
        {
            FillStyle fs = new FillStyle();
            fs.Copy(_fs);
            FillStyleBrush nfsb = new FillStyleBrush(fs);
            nfsb.cloned = true;
            return nfsb;
        }

        /// <summary>
        /// Only cloned instances dispose their FillStyle; fill styles shared with the control are
        /// left to the control.
        /// </summary>
        public void Dispose()
        {
            // it's responsibility of control to dispose
            // collections of shared fill styles
            if (cloned)
                _fs.Dispose();
        }

        public System.Drawing.Brush GetBrush()
        {
            return _fs.GetSolidBrush();
        }

        public System.Drawing.Brush GetBrush(RectangleF rf)
        {
            return _fs.GetBrush(rf);
        }
	}


	/// <summary>
	/// Support class to change brighness for brushes
	/// </summary>
	internal class SmartBrush
	{
		/// <summary>
		/// Returns current brush
		/// </summary>
		public Brush Brush
		{
			get { return m_brush; }
		}

		/// <summary>
		/// Specifies whether we are allowed to transform hatch brushes to solid brushes
		/// </summary>
		public bool AllowHatching
		{
			get { return m_allowHatching; }
			set { m_allowHatching = value; }
		}

		private Brush m_brush;
		private Color[] m_clrs;
		private bool m_allowHatching = true;

		/// <summary>
		/// Construct smart brush
		/// </summary>
		/// <param name="brush">Brush to modify</param>
		public SmartBrush(Brush brush)
		{
			// Only solid and linear gradient colours are saved; other brush types keep m_clrs
			// null, and RestoreBrush leaves them as they are.
			m_brush = brush;
			if (m_brush is SolidBrush)
			{
				System.Drawing.SolidBrush sb = (System.Drawing.SolidBrush)brush;
				m_clrs = new Color[] { sb.Color };
			}
			else if (m_brush is LinearGradientBrush)
			{
				System.Drawing.Drawing2D.LinearGradientBrush brshl = (System.Drawing.Drawing2D.LinearGradientBrush)m_brush;
				m_clrs = (Color[])brshl.LinearColors.Clone();
			}
		}

		/// <summary>
		/// Restores brush to the original appearance
		/// </summary>
		public void RestoreBrush()
		{
			if (m_brush is System.Drawing.SolidBrush)
			{
				((System.Drawing.SolidBrush)m_brush).Color = m_clrs[0];
			}
			else if (m_brush is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				((System.Drawing.Drawing2D.LinearGradientBrush)m_brush).LinearColors = m_clrs;
			}
		}

		private Color ChangeBrightness(Color clr, float val)
		{
			// Each channel is scaled and clamped, alpha is kept: 200 * 1.5 = 300 becomes 255.
			return Color.FromArgb(
				clr.A,
				AdjustToLimits((int)(clr.R * val), 0, 255),
				AdjustToLimits((int)(clr.G * val), 0, 255),
				AdjustToLimits((int)(clr.B * val), 0, 255));
		}

		private int AdjustToLimits(int val, int minv, int maxv)
		{
			if (val < minv)
				return minv;
			if (val > maxv)
				return maxv;
			return val;
		}

		/// <summary>
		/// Changes brighness of a brush
		/// </summary>
		/// <param name="val">Percentage to change brightness. 1 = without changes</param>
		/// <returns>New brush</returns>
		public Brush ChangeBrightness(float val)
		{
			// Hatch brushes are never changed in place; a new brush is returned that the caller
			// must dispose. Without hatching, only the background colour is used.
			if (m_brush is System.Drawing.Drawing2D.HatchBrush)
			{
				System.Drawing.Drawing2D.HatchBrush hb = (System.Drawing.Drawing2D.HatchBrush)m_brush;
				if (m_allowHatching)
					return new System.Drawing.Drawing2D.HatchBrush(
						hb.HatchStyle, ChangeBrightness(hb.ForegroundColor, val), ChangeBrightness(hb.BackgroundColor, val));
				else
					return new System.Drawing.SolidBrush(ChangeBrightness(hb.BackgroundColor, val));
			}
			else if (m_brush is System.Drawing.SolidBrush)
			{
				System.Drawing.SolidBrush sb = (System.Drawing.SolidBrush)m_brush;
				sb.Color = ChangeBrightness(m_clrs[0], val);
			}
			else if (m_brush is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				System.Drawing.Drawing2D.LinearGradientBrush lb = (System.Drawing.Drawing2D.LinearGradientBrush)m_brush;
				Color[] clrs = lb.LinearColors;
				for (int i = 0; i < clrs.Length; i++)
				{
					// Scales from the saved colours, not the current ones, so repeated calls do
					// not add up and RestoreBrush still works.
					clrs[i] = ChangeBrightness(m_clrs[i], val);
				}
				lb.LinearColors = clrs;
			}
			return m_brush;
		}
	}
}
