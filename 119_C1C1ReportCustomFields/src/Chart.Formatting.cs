using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Data;

namespace C1.C1Report.CustomFields
{
	/// <summary>
	/// Custom field that represents a chart with data from the data source.
	/// </summary>
	/// <remarks>
	/// Chart field is displayed using dynamically loaded assemblies so
	/// you can compile your application using only the base C1.C1Report.CustomFields
	/// assembly.
	/// C1.Win.C1Chart is required to use this field in the desktop
	/// applications.
	/// C1.Web.C1Chart is required to use this field in web
	/// applications.
	/// C1.Silverlight.C1Chart is required to use this field in the
	/// Silverlight applications.
	/// In addition to that, the DynLoader.cs file should be added to
	/// your project to enable the runtime assembly loading.
	/// </remarks>
	public partial class Chart : Field
	{
		/// <summary>
		/// Chart histogram options.
		/// </summary>
		#region ** Histogram Options
		private void ApplyChartHistogramOptions(dynamic series)
		{
			// set histogram options for the chart
			dynamic h = series.Histogram;
			// The enum member name is built from our own option's name, so the two enums must keep
			// matching member names.
			h.DisplayType = DynLoader.GetC1ChartEnumValue(string.Format("DisplayTypeEnum.{0}", _histogram.DisplayType));
			h.IntervalCreationMethod = DynLoader.GetC1ChartEnumValue(string.Format("IntervalMethodEnum.{0}", _histogram.IntervalCreationMethod));
			h.IntervalNumber = _histogram.IntervalNumber;
			h.IntervalStart = _histogram.IntervalStart;
			h.IntervalWidth = _histogram.IntervalWidth;
		}
		#endregion

		// ** implementation
		#region ** implementation

		// convert chart image into the user-specified format (auto keeps the original image)
		private Image ConvertImageFormat(Image img)
		{
			// A null image or Auto returns the same instance without re-encoding.
			if (img == null || _imageType == ImageTypeEnum.Auto)
				return img;
			var ms = new MemoryStream();
			switch (_imageType)
			{
				case ImageTypeEnum.Bmp:
					img.Save(ms, ImageFormat.Bmp);
					break;
				case ImageTypeEnum.Gif:
					img.Save(ms, ImageFormat.Gif);
					break;
				case ImageTypeEnum.Jpeg:
					img.Save(ms, ImageFormat.Jpeg);
					break;
				case ImageTypeEnum.Png:
					img.Save(ms, ImageFormat.Png);
					break;
				default:
					img.Save(ms, ImageFormat.Bmp);
					break;
			}
			// Rewinds the stream so FromStream decodes from the first byte. The stream is not
			// disposed because GDI+ needs it open for the returned image's lifetime.
			ms.Position = 0;
			return Image.FromStream(ms);
		}
		
		// apply a column format to annotations
        private void ApplyLabelFormat(dynamic ax, string fmt, DataTable dt, int col)
        {
            Type t = dt.Columns[col].DataType;
            // String columns have no numeric axis value, so each row index r is labeled with that
            // row's text instead.
            if (t == typeof(string))
            {
                ax.AnnoMethod = DynLoader.GetC1ChartEnumValue("AnnotationMethodEnum.ValueLabels");
                ax.ValueLabels.Clear();
                for (int r = 0; r < dt.Rows.Count; r++)
                    ax.ValueLabels.Add(r, dt.Rows[r][col].ToString());
            }
            else if (t == typeof(DateTime))
            {
                ax.AnnoMethod = DynLoader.GetC1ChartEnumValue("AnnotationMethodEnum.Values");
                // Null and empty formats are treated alike and fall back to the short date format.
                if (fmt == null || fmt.Length == 0)
                { 
                    // format as short date
                    ax.AnnoFormat = DynLoader.GetC1ChartEnumValue("FormatEnum.DateShort");
                }
                else
                {
                    // manual format for date values
                    ax.AnnoFormat = DynLoader.GetC1ChartEnumValue("FormatEnum.DateManual");
                    ax.AnnoFormatString = fmt;
                }
            }
            else
            {
                ax.AnnoMethod = DynLoader.GetC1ChartEnumValue("AnnotationMethodEnum.Values");
                // Every column type other than string and DateTime is formatted as numeric.
                if (fmt == null || fmt.Length == 0)
                { 
                    // number format general format
                    ax.AnnoFormat = DynLoader.GetC1ChartEnumValue("FormatEnum.NumericGeneral");
                }
                else
                {
                    // manual format for numeric values
                    ax.AnnoFormat = DynLoader.GetC1ChartEnumValue("FormatEnum.NumericManual");
                    ax.AnnoFormatString = fmt;
                }
            }
        }
        
		// build a table of colors to use for series
		private void BuildPalette(DataTable dt)
		{
			// A non-empty Palette string is taken as color names separated by ';', giving one
			// entry per name whatever the series count. Names that Color.FromName does not
			// recognize become colors with zero ARGB values.
			if (Palette != null && Palette.Length > 0)
			{
				// use assigned palette
				string[] arr = Palette.Split(';');
				_palette = new Color[arr.Length];
				for (int i = 0; i < _palette.Length; i++)
					_palette[i] = Color.FromName(arr[i]);
			}
			else
			{
				// build palette from base color
				_palette = ChartType == ChartTypeEnum.Pie ? new Color[dt.Rows.Count] : new Color[dt.Columns.Count - 1];

				// create one variation of base color per series
				_palette = ChartType == ChartTypeEnum.Pie ? new Color[dt.Rows.Count] : new Color[dt.Columns.Count - 1];
				// Color i is blended from DataColor toward white by f = i/count, so series 0 is
				// exactly DataColor and no series reaches pure white; e.g. with 4 series and R =
				// 0, the red values are 0, 63, 127, 191.
				for (int i = 0; i < _palette.Length; i++)
				{
					// lighter shade for each series
					var f = (float)i / _palette.Length;
					int r = (int)(255 * f + (1 - f) * DataColor.R);
					int g = (int)(255 * f + (1 - f) * DataColor.G);
					int b = (int)(255 * f + (1 - f) * DataColor.B);
					_palette[i] = Color.FromArgb(r, g, b);
				}
			}
		}
		#endregion
	}
}
