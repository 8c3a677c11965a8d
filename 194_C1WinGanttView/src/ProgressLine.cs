/*
 * Holds a view's progress-line display options and turns them into drawing objects. CreatePen
 * builds a pen from the line style and color. GetPointImage builds a tinted bitmap for the point
 * shape and caches it until the shape or point color changes, or Dispose releases it. Most setters
 * ask the view to redraw only while the line is visible; Visible itself always redraws. Save and
 * Load move the settings to and from XML, and Load skips the styling values when the view has a
 * theme applied.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.GanttView.Localization;
using C1.Win.GanttView.Design;
using System.Xml;
using SmartAssembly.Attributes;


namespace C1.Win.GanttView
{
	/// <summary>
	/// Contains options of visualization the progress line where the tasks show their progress.
	/// </summary>
	public class ProgressLine : IDisposable
	{
		#region Ctors
		/* CTor cannot be public because user has no way to create it. */
		internal ProgressLine(RenvaLin view)
		{
			_view = view;
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Only the cached point image needs releasing; the view is not owned here.
		/// </summary>
		public void Dispose()
		{
			ClearPointImage();
		}

		private void ClearPointImage()
		{
			if (_pointImage != null)
			{
				_pointImage.Dispose();
				_pointImage = null;
			}
		}

		#endregion

		#region Serialization

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			XmlUtil.WriteNullableDateTime(writer, "statusDate", StatusDate);
			XmlUtil.WriteEnum(writer, "lineStyle", LineStyle, ProgressLineStyle.Solid);
			// The colors are written only when they differ from red, and Load resets a missing
			// color to red, so a round trip keeps the value.
			if (ShouldSerializeLineColor())
			{
				writer.WriteAttributeString("lineColor", Util.FormatColor(LineColor));
			}
			XmlUtil.Write(writer, "pointShape", PointShape, 4);
			if (ShouldSerializePointColor())
			{
				writer.WriteAttributeString("pointColor", Util.FormatColor(PointColor));
			}
			XmlUtil.Write(writer, "useAntialiasing", UseAntialiasing, true);
			XmlUtil.Write(writer, "visible", Visible, false);
			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			this.StatusDate = XmlUtil.ReadNullableDateTime(node, "statusDate");

			// With a theme applied, the stored styling is ignored and the theme's values stay. The
			// status date and visibility are still restored.
			if (!_view.ThemeApplied)
			{
				this.LineStyle = XmlUtil.ReadEnum<ProgressLineStyle>(node, "lineStyle", ProgressLineStyle.Solid);

				string s = XmlUtil.Read(node, "lineColor", String.Empty);
				if (s.Length > 0)
					this.LineColor = Util.ParseColor(s);
				else
					ResetLineColor();

				this.PointShape = XmlUtil.Read(node, "pointShape", 4);

				s = XmlUtil.Read(node, "pointColor", String.Empty);
				if (s.Length > 0)
					this.PointColor = Util.ParseColor(s);
				else
					ResetPointColor();

				this.UseAntialiasing = XmlUtil.Read(node, "useAntialiasing", true);
			}

			// Visible is restored last. While the line is hidden, the earlier setters do not
			// redraw, and a change of visibility then redraws once.
			this.Visible = XmlUtil.Read(node, "visible", false);
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Indicates if the progress line is drawn.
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
					// This calls the view directly because the private UpdateView skips hidden
					// lines, and turning the line off still needs a redraw.
					_view.UpdateView();
				}
			}
		}

		/// <summary>
		/// Gets or sets the date the task progress is computed with.
		/// </summary>
		[C1Description("ProgressLine.StatusDate", "Specifies a fixed date for the progress line ('(NA)' means 'floating today').")]
		[DefaultValue(typeof(DateTime?), null)]
		[TypeConverter(typeof(NullableDateTimeConverter))]
		[Editor("C1.Win.GanttView.Design.NullableDateEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		public DateTime? StatusDate
		{
			get { return _statusDate; }
			set
			{
				if (_statusDate != value)
				{
					_statusDate = value;
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Gets or sets the line style of the progress line.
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
					UpdateView();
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
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the progress line.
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
					UpdateView();
				}
			}
		}

		/// <summary>
		/// The designer finds ShouldSerializeLineColor and ResetLineColor by name, and together
		/// they make red the default color.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeLineColor()
		{
			return LineColor != Color.Red;
		}

		public void ResetLineColor()
		{
			LineColor = Color.Red;
		}

		/// <summary>
		/// Gets or sets the type of the point shape.
		/// </summary>
		[C1Description("ProgressLine.PointShape", "Specifies the type of the point shape.")]
		[DefaultValue(4)]
		[Editor("C1.Win.GanttView.Design.ShapeEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		public int PointShape
		{
			get { return _pointShape; }
			set
			{
				// Values outside 0 to 25 become 0; for example, 30 is stored as 0. A shape of 0
				// produces no point image.
				if (value < 0 || value >= 26)
					value = 0;
				if (_pointShape != value)
				{
					_pointShape = value;
					ClearPointImage();
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the point shape.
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
					ClearPointImage();
					UpdateView();
				}
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializePointColor()
		{
			return PointColor != Color.Red;
		}

		public void ResetPointColor()
		{
			PointColor = Color.Red;
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Returns a new pen on each call and keeps no reference to it, so disposing the pen falls
		/// to the caller. The style equal to the enum's zero value gives no pen, and null is
		/// returned.
		/// </summary>
		internal Pen CreatePen(bool printing)
		{
			Pen pen = null;
			if (_lineStyle != default(ProgressLineStyle))
			{
				pen = new Pen(_lineColor);
				// When printing, the line is always drawn solid, whatever LineStyle is.
				if (printing)
				{
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				}
				else
				{
					switch (_lineStyle)
					{
						case ProgressLineStyle.Solid:
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
							break;
						case ProgressLineStyle.Dash:
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
							break;
						case ProgressLineStyle.Dot:
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
							break;
						case ProgressLineStyle.DashDot:
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
							break;
						case ProgressLineStyle.DashDotDot:
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
							break;
					}
				}
			}
			return pen;
		}

		internal Image GetPointImage()
		{
			int shape = _pointShape;
			// The image is built only for shapes 1 to 25 and only when nothing is cached. The mask
			// indexes for shapes 23 and 24 are swapped, so shape 23 uses Preset.OuterShapes[24].
			if (_pointImage == null && shape > 0 && shape < 26)
			{
				if (shape == 23)
					shape = 24;
				else if (shape == 24)
					shape = 23;
				Bitmap mask = Preset.OuterShapes[shape];
				int width = mask.Width;
				int height = mask.Height;
				// The bitmap has the mask's size and is filled with the point color. The mask is
				// drawn over it, and then Util.MagentaToTransparent is applied with the mask.
				Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(_pointColor);
					g.DrawImage(mask, 0, 0);
				}
				Util.MagentaToTransparent(bmp, mask);
				_pointImage = bmp;
			}
			return _pointImage;
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Changes to a hidden line do not trigger a redraw.
		/// </summary>
		private void UpdateView()
		{
			if (_visible)
				_view.UpdateView();
		}
		#endregion

		#region Fields
		private RenvaLin _view;
		private Bitmap _pointImage;

		private DateTime? _statusDate;
		private bool _visible;
		private ProgressLineStyle _lineStyle = ProgressLineStyle.Solid;
		private Color _lineColor = Color.Red;
		private Color _pointColor = Color.Red;
		/// <summary>
		/// These defaults match the DefaultValue attributes and the defaults used by Save and Load.
		/// </summary>
		private int _pointShape = 4;
		private bool _useAntialiasing = true;
		#endregion
	}
}
