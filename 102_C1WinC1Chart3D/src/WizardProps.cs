/*
 * Captures the first chart group's settings as an eight-bit code together with a saved view state,
 * and can write both back to a chart. Bit 0 selects scatter and bit 1 selects bar, with neither
 * meaning surface. Bits 2 to 7 flag meshed, shaded, contoured, zoned, drop lines and the 2D
 * projection view. The constructor reads the code through GetChartCode, then keeps the group's
 * data and the view state. ApplyToChart later replays the code through ApplyGallery and restores
 * the view. GetInfo turns an int code into a localized description, while SetChartCode and
 * BitsToInt convert between the int and bit forms.
 */
using System;
using System.Collections;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	#region WizardProps

	/// <summary>
	/// Defines a WizardProps.
	/// </summary>
	internal class WizardProps
	{
		#region constructor
		/// <summary>
		/// Create a new instance of WizardProps.
		/// </summary>
		public WizardProps(C1Chart3D chart)
		{
			// Reads ChartGroups[0], so the chart must have at least one chart group.
			this.Code = GetChartCode(chart);
			this.m_data = chart.ChartGroups[0].ChartData;
			this.m_chart = chart;

			// This saved state is what ApplyToChart restores after the gallery settings are
			// reapplied.
			this.ViewState = chart.ChartArea.View.Save();
		}
		#endregion

		#region public
		/// <summary>
		/// Gets or sets the code.
		/// </summary>
		
		public System.Collections.BitArray Code
		{
			get
			{
				return m_code;
			}
			set
			{
				m_code = value;
			}
		}
		/// <summary>
		/// Sets chart's code.
		/// </summary>
		public void SetChartCode(int code)
		{
			int[] h = new int[]{code};
			// An int gives a 32-bit array in which bit i is bit i of the code, so 5 sets bits 0
			// and 2 (scatter, meshed); ApplyGallery reads only bits 0 to 7.
			m_code = new BitArray(h);
		}
		/// <summary>
		/// Gets a String.
		/// </summary>
		public String GetInfo(int code)
		{
			string	info = "";

			// Bits 2 to 4 are described only for bar and surface charts. Bits 5 to 7 are appended
			// for every type, so 10 (bits 1 and 3) gives "Bar chart, shaded.".
			BitArray	derived = new BitArray(new int[] {code});
	
			if (derived[0])
			{
				info += C1Localizer.GetString("Scatter chart");
			}
			else
			{
				if (derived[1])
				{
					info += C1Localizer.GetString("Bar chart");
				}
				else
				{
					info += C1Localizer.GetString("Surface chart");
				}
				if (derived[2])
				{
					info += C1Localizer.GetString(", meshed");
				}
				if (derived[3])
				{
					info += C1Localizer.GetString(", shaded");
				}
				if (derived[4])
				{
					info += C1Localizer.GetString(", contoured");
				}
			}
			if (derived[5])
			{
				info += C1Localizer.GetString(", zoned");
			}
			if (derived[6])
			{
				info += C1Localizer.GetString(", drop lines");
			}
			if (derived[7])
			{
				info += C1Localizer.GetString(", 2D projection");
			}
		
			return info + ".";
		}
		/// <summary>
		/// Gets or sets chart's state.
		/// </summary>
		public Chart3DViewState ViewState  
		{
			get 
			{ 
				return m_state; 
			} 
			set
			{
				m_state = value;
			}
		}
		/// <summary>
		/// Gets chart's data.
		/// </summary>
		public Chart3DData Data
		{
			get
			{
				return m_data;
			}
		}
		
		/// <summary>
		/// Gets chart.
		/// </summary>
		public C1Chart3D Chart
		{
			get
			{
				return m_chart;
			}
		}
		
		/// <summary>
		/// Converts bits to int.
		/// </summary>
		public static int BitsToInt(BitArray bits) 
		{
			int		retVal = 0;
			int		powerOfTwo = 1;

			// Index 0 is the least significant bit, so {true, false, true} gives 1 + 4 = 5.
			for (int i = 0; i < bits.Length; i++) 
			{
				if (bits[i]) 
				{
					retVal += powerOfTwo;
				}
				powerOfTwo *= 2;
			}

			return retVal;
		}
		/// <summary>
		/// Gets chart's code.
		/// </summary>
		public static BitArray GetChartCode(C1Chart3D chart) 
		{
			BitArray	retVal = new BitArray(8,false);

			// Scatter is tested first, and any type other than scatter or bar leaves bits 0 and 1
			// clear, which ApplyGallery reads back as surface.
			if (chart.ChartGroups[0].ChartType == C1.Win.C1Chart3D.Chart3DTypeEnum.Scatter)
			{
				retVal[0] = true;
			}
			else if (chart.ChartGroups[0].ChartType == C1.Win.C1Chart3D.Chart3DTypeEnum.Bar)
			{
				retVal[1] = true;
			}
			retVal[2] = chart.ChartGroups[0].Elevation.IsMeshed;
			retVal[3] = chart.ChartGroups[0].Elevation.IsShaded;
			retVal[4] = chart.ChartGroups[0].Contour.IsContoured;
			retVal[5] = chart.ChartGroups[0].Contour.IsZoned;
			retVal[6] = chart.ChartGroups[0].Elevation.DropLines;
			retVal[7] = chart.ChartArea.View.View3D == C1.Win.C1Chart3D.View3DEnum.XY_2D_Pos;
			
			return retVal;
		}
		/// <summary>
		/// Applies changes to chart.
		/// </summary>
		public void ApplyToChart(C1Chart3D chart) 
		{
			if (chart == null)
			{
				return;
			}
			// One batch covers both the gallery settings and the view restore; ApplyGallery opens
			// its own batch nested inside this one.
			chart.StartBatchUpdate();
			this.ApplyGallery(chart);
			// Null when ViewState was cleared, in which case the current view is left as it is.
			if (m_state != null)
			{
				chart.ChartArea.View.Restore(m_state);
			}
			chart.EndBatchUpdate();

		}
		#endregion

		#region internal
		internal void ApplyGallery(C1Chart3D chart)
		{
			chart.StartBatchUpdate();	
			
			if (Code[0])
			{
				chart.ChartGroups[0].ChartType = C1.Win.C1Chart3D.Chart3DTypeEnum.Scatter;
			}
			else if (Code[1])
			{
				chart.ChartGroups[0].ChartType = C1.Win.C1Chart3D.Chart3DTypeEnum.Bar;
			}
			else
			{
				chart.ChartGroups[0].ChartType = C1.Win.C1Chart3D.Chart3DTypeEnum.Surface;
			}

			chart.ChartGroups[0].Elevation.IsMeshed = Code[2];
			chart.ChartGroups[0].Elevation.IsShaded = Code[3];
			chart.ChartGroups[0].Contour.IsContoured = Code[4];
			chart.ChartGroups[0].Contour.IsZoned = Code[5];
			chart.ChartGroups[0].Elevation.DropLines = Code[6];
			if (Code[7])
			{
				chart.ChartArea.View.View3D = C1.Win.C1Chart3D.View3DEnum.XY_2D_Pos;
			}
			else if (chart.ChartArea.View.View3D == C1.Win.C1Chart3D.View3DEnum.XY_2D_Pos)
			{
				// Only a chart that is currently in the 2D projection is moved back to Default, so
				// other views survive a cleared bit 7.
				chart.ChartArea.View.View3D = C1.Win.C1Chart3D.View3DEnum.Default;
			}

		
			chart.EndBatchUpdate();
		}
		#endregion			
	
		#region private
		private Chart3DData m_data;
		private Chart3DViewState m_state;
		private C1Chart3D m_chart;
		/// <summary>
		/// All bits start clear, which means a surface chart with no options until Code is
		/// assigned.
		/// </summary>
		private BitArray m_code = new BitArray(8,false);
		#endregion
	}
	#endregion WizardProps
}
