/*
 * Holds the display settings of a gantt progress line, reads and writes them as XML attributes,
 * and turns them into GDI+ drawing objects: a dash-styled pen and a cached, recolored point
 * bitmap. Each setter that changes a value asks the owning view to repaint; most do so only while
 * the line is visible. Changing the point shape or point color drops the cached bitmap, so the
 * next GetPointImage call rebuilds it. Dispose releases that bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Schedule.Localization;
using BELVIVAN.Localization;
using BELVIVAN.GanttView;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace C1.GanttView
{
	/// <summary>
	/// Represents the properties of the progress line in a gantt chart.
	/// </summary>
	public class ProgressLine : IDisposable
	{
		#region ** fields

		/// <summary>
		/// Owning view, used for repaint requests and for its ThemeApplied flag during Load.
		/// </summary>
		RenvaLin _view;
		ProgressLineStyle _lineStyle = ProgressLineStyle.Solid;
		Color _lineColor = Colors.Red;
		/// <summary>
		/// Index into Preset.OuterShapes; the setter clamps it to 0..25, and 0 yields no point
		/// image.
		/// </summary>
		int _pointShape = 4;
		Color _pointColor = Colors.Red;
		/// <summary>
		/// Lazily built by GetPointImage and owned by this instance; cleared whenever the shape or
		/// color changes.
		/// </summary>
		Bitmap _pointImage;
		bool _useAntialiasing = true;
		DateTime? _statusDate;
		bool _visible;

		#endregion

		#region ** ctor

		internal ProgressLine(RenvaLin view)
		{
			_view = view;
		}

		#endregion

		#region ** IDisposable interface implementation

		/// <summary>
		/// Performs application-defined tasks associated with freeing,
		/// releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			ClearPointImage();
		}

		void ClearPointImage()
		{
			if (_pointImage != null)
			{
				// Disposing before nulling frees the GDI bitmap right away rather than waiting for
				// finalization.
				_pointImage.Dispose();
				_pointImage = null;
			}
		}

		#endregion

		#region ** Save and Load

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			// status date {nullable}
			XmlUtil.WriteNullableDateTime(writer, "statusDate", this.StatusDate);

			// line style
			XmlUtil.WriteEnum<ProgressLineStyle>(writer, "lineStyle", this.LineStyle, ProgressLineStyle.Solid);

			// line color
			if (this.ShouldSerializeLineColor())
				writer.WriteAttributeString("lineColor", Util.FormatColor(this.LineColor));

			// point shape
			XmlUtil.Write<int>(writer, "pointShape", this.PointShape, 4);

			// point color
			if (this.ShouldSerializePointColor())
				writer.WriteAttributeString("pointColor", Util.FormatColor(this.PointColor));

			// use antialiasing
			XmlUtil.Write(writer, "useAntialiasing", this.UseAntialiasing, true);

			// visible
			XmlUtil.Write(writer, "visible", this.Visible, false);

			writer.WriteEndElement();
		}
		internal void Load(XmlNode node)
		{
			this.StatusDate = XmlUtil.ReadNullableDateTime(node, "statusDate");

			// When a theme has been applied, the styling attributes are skipped so the theme's
			// values are kept; the status date and visibility are still read.
			if (!_view.ThemeApplied)
			{
				this.LineStyle = XmlUtil.ReadEnum<ProgressLineStyle>(node, "lineStyle", ProgressLineStyle.Solid);

				string x = XmlUtil.Read(node, "lineColor", string.Empty);
				// An absent attribute resets the color to red rather than keeping the current
				// value, matching Save's omission of red.
				if (x.Length > 0)
					this.LineColor = Util.ParseMColor(x);
				else
					this.ResetLineColor();

				this.PointShape = XmlUtil.Read(node, "pointShape", 4);

				x = XmlUtil.Read(node, "pointColor", string.Empty);
				if (x.Length > 0)
					this.PointColor = Util.ParseMColor(x);
				else
					this.ResetPointColor();

				this.UseAntialiasing = XmlUtil.Read(node, "useAntialiasing", true);
			}

			// Visible is read last: earlier setters repaint only if the line was already visible,
			// and a change here triggers one repaint.
			this.Visible = XmlUtil.Read(node, "visible", false);
		}

		#endregion

		#region ** public properties

		/// <summary>
		/// Indicates if the progress line is visible.
		/// </summary>
		[C1Description("ProgressLine.Visible", "Indicates if the progress line is visible.")]
		[DefaultValue(false)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					// Calls the view directly rather than the private UpdateView, because hiding
					// the line must also repaint when _visible has just become false.
					_view.UpdateView();
				}
			}
		}

		/// <summary>
		///	Specifies a fixed date for the progress line.
		///	Null means 'floating today'.
		/// </summary>
		[C1Description("ProgressLine.StatusDate", "Specifies a fixed date for the progress line ('(NA)' means 'floating today').")]
		[TypeConverter(typeof(NullableDateTimeConverter))]
		[DefaultValue(typeof(DateTime?), null)]
		public DateTime? StatusDate
		{
			get { return _statusDate; }
			set
			{
				if (_statusDate != value)
				{
					_statusDate = value;
					this.UpdateView();
				}
			}
		}

		/// <summary>
		/// Specifies line type of the progress line.
		/// </summary>
		[C1Description("ProgressLine.LineStyle", "Specifies line type of the progress line.")]
		[DefaultValue(ProgressLineStyle.Solid)]
		public ProgressLineStyle LineStyle
		{
			get { return _lineStyle; }
			set
			{
				if (_lineStyle != value)
				{
					_lineStyle = value;
					this.UpdateView();
				}
			}
		}

		/// <summary>
		/// Indicates if the progress line is drawn with antialiasing.
		/// </summary>
		[C1Description("ProgressLine.UseAntialiasing", "Indicates if the progress line is drawn with antialiasing.")]
		[DefaultValue(true)]
		public bool UseAntialiasing
		{
			get { return _useAntialiasing; }
			set
			{
				if (_useAntialiasing != value)
				{
					_useAntialiasing = value;
					this.UpdateView();
				}
			}
		}

		/// <summary>
		/// Specifies the color of the progress line.
		/// </summary>
		[C1Description("ProgressLine.LineColor", "Specifies the color of the progress line.")]
		public Color LineColor
		{
			get { return _lineColor; }
			set
			{
				if (_lineColor != value)
				{
					_lineColor = value;
					this.UpdateView();
				}
			}
		}
		private bool ShouldSerializeLineColor()
		{
			return this.LineColor != Colors.Red;
		}
		/// <summary>
		/// Resets the LineColor property to its default value (Red).
		/// </summary>
		public void ResetLineColor()
		{
			this.LineColor = Colors.Red;
		}

		/// <summary>
		/// Specifies the type of the point shape.
		/// </summary>
		[C1Description("ProgressLine.PointShape", "Specifies the type of the point shape.")]
		[DefaultValue(4)]
		public int PointShape 
		{
			get { return _pointShape; }
			set
			{
				// Out-of-range input is coerced to 0 rather than rejected, e.g. 30 or -1 becomes
				// 0.
				if (value < 0 || value >= 26)
					value = 0;
				if (_pointShape != value)
				{
					_pointShape = value;
					// The cached bitmap was drawn from the old shape, so it must be dropped before
					// the next paint.
					this.ClearPointImage();
					this.UpdateView();
				}
			}
		}

		/// <summary>
		/// Specifies the color of the point shape.
		/// </summary>
		[C1Description("ProgressLine.PointColor", "Specifies the color of the point shape.")]
		public Color PointColor
		{
			get { return _pointColor; }
			set
			{
				if (_pointColor != value)
				{
					_pointColor = value;
					this.ClearPointImage();
					this.UpdateView();
				}
			}
		}
		private bool ShouldSerializePointColor()
		{
			return this.PointColor != Colors.Red;
		}
		/// <summary>
		/// Resets the PointColor property to its default value (Red).
		/// </summary>
		public void ResetPointColor()
		{
			this.PointColor = Colors.Red;
		}
		#endregion

		#region ** internal methods

		/// <summary>
		/// Returns a new Pen the caller must dispose, or null when the style is None. The WPF color
		/// is copied into a GDI+ color component by component.
		/// </summary>
		internal Pen CreatePen(bool printing)
		{
			Pen pen = null;
			if (_lineStyle != ProgressLineStyle.None)
			{
				Color color = _lineColor;
				pen = new Pen(System.Drawing.Color.FromArgb(
					color.A, color.R, color.G, color.B));

				// When printing, the configured dash style is ignored and a solid line is always
				// used.
				if (printing)
				{
					pen.DashStyle = DashStyle.Solid;
				}
				else
				{
					switch (_lineStyle)
					{
						case ProgressLineStyle.Solid:
							pen.DashStyle = DashStyle.Solid;
							break;
						case ProgressLineStyle.Dash:
							pen.DashStyle = DashStyle.Dash;
							break;
						case ProgressLineStyle.Dot:
							pen.DashStyle = DashStyle.Dot;
							break;
						case ProgressLineStyle.DashDot:
							pen.DashStyle = DashStyle.DashDot;
							break;
						case ProgressLineStyle.DashDotDot:
							pen.DashStyle = DashStyle.DashDotDot;
							break;
					}
				}
			}

			return pen;
		}

		/// <summary>
		/// Returns the cached bitmap, which callers must not dispose, or null for shape 0. The
		/// bitmap is filled with the point color, the preset shape is drawn over it, and the result
		/// and the shape go to Util.MagentaToTransparent.
		/// </summary>
		internal Image GetPointImage()
		{
			int index = _pointShape;
			if (_pointImage == null && index > 0 && index < 26)
			{
				// Shape indexes 23 and 24 are swapped before the preset lookup, so PointShape 23
				// draws OuterShapes[24] and vice versa.
				if (index == 23)
					index = 24;
				else if (index == 24)
					index = 23;
				Bitmap shape = Preset.OuterShapes[index];
				int w = shape.Width;
				int h = shape.Height;
				// Bitmap with transparency...
				Bitmap pointImg = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				Graphics g = Graphics.FromImage(pointImg);
				System.Drawing.Color color = System.Drawing.Color.FromArgb(_pointColor.A, _pointColor.R, _pointColor.G, _pointColor.B);
				g.Clear(color);
				g.DrawImage(shape, 0, 0);
				g.Dispose();
				Util.MagentaToTransparent(pointImg, shape, false);
				_pointImage = pointImg;
			}
			return _pointImage;
		}

		#endregion

		#region ** implementation

		/// <summary>
		/// Skips repainting while the line is hidden, since a style change is not visible then.
		/// </summary>
		private void UpdateView()
		{
			if (_visible)
				_view.UpdateView();
		}

		#endregion
	}
}
