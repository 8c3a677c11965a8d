/*
 * Static helpers for the chart designer. They list a control's plottable data fields and its
 * candidate data sources. They draw grayscale images, series legend icons and rounded rectangles.
 * They also classify chart types, name each type's data arrays, keep popup forms on screen, and
 * load, save and restore images. The only shared state is the cached grayscale attributes and the
 * array-name tables, which are localized on first use.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.IO;

namespace C1.Win.C1Chart.Designer
{
	internal class Utils
	{
		//---------------------------------------------------------------------------
		#region ** data binding

		public static string[] GetFieldNames(Control control)
		{
			// Collects the names of list-item properties a series can plot: float, double,
			// DateTime, short, int, long, string or decimal. The result returns null rather than
			// an empty array when nothing qualifies.
			ArrayList fields = new ArrayList();
			if (control != null)
			{
				PropertyDescriptor pdds = TypeDescriptor.GetProperties(control)["DataSource"];
				if (pdds != null)
				{
					object ds = pdds.GetValue(control);
					if (ds != null)
					{
						// The root CurrencyManager of the data source, with an empty data member,
						// exposes the item properties to scan.
						CurrencyManager bmRoot = control.BindingContext[ds, ""] as CurrencyManager;
						if (bmRoot != null)
						{
							try
							{
								foreach (PropertyDescriptor pd in bmRoot.GetItemProperties())
								{
									// filter some basic types
									try
									{
										if ( pd.PropertyType == typeof(float) || 
											 pd.PropertyType == typeof(double) || 
											 pd.PropertyType == typeof(DateTime) ||
											 pd.PropertyType == typeof(short) || 
											 pd.PropertyType == typeof(int) || 
											 pd.PropertyType == typeof(long) || 
											 pd.PropertyType == typeof(string) ||
											 pd.PropertyType == typeof(decimal))
										{
											fields.Add(pd.DisplayName);
										}
										else
										{
											// complex type (datarelation?)
											PropertyDescriptorCollection ppds = ((CurrencyManager)control.BindingContext[ds, pd.DisplayName]).GetItemProperties();
											foreach (PropertyDescriptor ppd in ppds)
											{
												if ( ppd.PropertyType == typeof(float) ||
													 ppd.PropertyType == typeof(double) ||
													 ppd.PropertyType == typeof(DateTime) ||
													 ppd.PropertyType == typeof(short) ||
													 ppd.PropertyType == typeof(int) ||
													 ppd.PropertyType == typeof(long) ||
													 ppd.PropertyType == typeof(string) ||
													 ppd.PropertyType == typeof(decimal))
												{
													fields.Add(pd.DisplayName + "." + ppd.DisplayName);
												}
											}
										}
									}
									catch
									{
										// A failed child-list lookup lands here. The error is
										// swallowed and the loop moves on to the next property.
										if ( pd.PropertyType == typeof(float) || 
											 pd.PropertyType == typeof(double) || 
											 pd.PropertyType == typeof(DateTime) ||
											 pd.PropertyType == typeof(short) || 
											 pd.PropertyType == typeof(int) || 
											 pd.PropertyType == typeof(long) || 
											 pd.PropertyType == typeof(string) ||
											 pd.PropertyType == typeof(decimal))
										{
											fields.Add(pd.DisplayName);
										}
									}
								}
							}
							catch
							{
								// Any failure while enumerating root properties discards partial
								// results, so the method returns null.
								fields.Clear();
							}
						}
					}
				}
			}
			if (fields.Count > 0)
			{
				return (string[])fields.ToArray( typeof( string ) );
			}
			else
			{
				return null;
			}
		}

		public	static	object[]	GetDataSources(Control control, ITypeDescriptorContext context)
		{
			// Asks the DataSource property's type converter for its standard values, i.e. the
			// candidate sources offered in the given context. Returns null when there are none or
			// the control has no DataSource property.
			ArrayList controls = new ArrayList();
			if ( control != null )
			{
				PropertyDescriptor pdds = TypeDescriptor.GetProperties(control)["DataSource"];
				if ( pdds != null )
				{
					ICollection c = pdds.Converter.GetStandardValues(context);
					if ( c != null )
					{
						controls.AddRange(c);	
					}
				}
			}
			if ( controls.Count > 0 )
			{
				return (object[])controls.ToArray( typeof( object ) );
			}
			else
			{
				return null;
			}
		}

		#endregion

		//---------------------------------------------------------------------------
		#region ** images

		static ImageAttributes _iaGrayScale = null;

		public static void DrawGrayscaleImage(Graphics g, Image img, int x, int y)
		{
			// Built once and shared by both overloads. Each of R, G and B becomes .30R + .59G +
			// .11B, so pure red turns to gray at about 77 of 255. Alpha passes through unchanged.
			if (_iaGrayScale == null)
			{
				_iaGrayScale = new ImageAttributes();
				ColorMatrix cm = new ColorMatrix(new float[][] 
					{				// R      G      B      A		X		Y
						new float[] { .30f, .30f,  .30f, 0.0f,	0.0f },	//R
						new float[] { .59f, .59f,  .59f, 0.0f,	0.0f },	//G
						new float[] { .11f, .11f,  .11f, 0.0f,	0.0f },	//B
						new float[] { 0.0f, 0.0f,  0.0f, 1.0f,	0.0f,	0.0f },	//A
						new float[] { 0.0f, 0.0f,  0.0f, 0.0f,	1.0f,	0.0f },	//X
						new float[] { 0.0f, 0.0f,  0.0f, 0.0f,	0.0f,	1.0f }	//Y
					});	
				_iaGrayScale.SetColorMatrix(cm);
				// A color key from white to white makes pure white pixels transparent in the
				// grayscale output.
				_iaGrayScale.SetColorKey(Color.White, Color.White);
			}
			g.DrawImage(img, 
				new Rectangle(x, y, img.Width, img.Height),
				0,0, img.Width,img.Height,
				GraphicsUnit.Pixel,
				_iaGrayScale);
		}

		public static void DrawGrayscaleImage(Graphics g, Image img, 
			int x, int y, int w, int h)
		{
			// Same as the first overload, except that the whole source image is scaled into a w by
			// h rectangle.
			if (_iaGrayScale == null)
			{
				_iaGrayScale = new ImageAttributes();
				ColorMatrix cm = new ColorMatrix(new float[][] 
					{				// R      G      B      A		X		Y
						new float[] { .30f, .30f,  .30f, 0.0f,	0.0f },	//R
						new float[] { .59f, .59f,  .59f, 0.0f,	0.0f },	//G
						new float[] { .11f, .11f,  .11f, 0.0f,	0.0f },	//B
						new float[] { 0.0f, 0.0f,  0.0f, 1.0f,	0.0f,	0.0f },	//A
						new float[] { 0.0f, 0.0f,  0.0f, 0.0f,	1.0f,	0.0f },	//X
						new float[] { 0.0f, 0.0f,  0.0f, 0.0f,	0.0f,	1.0f }	//Y
					});	
				_iaGrayScale.SetColorMatrix(cm);
				_iaGrayScale.SetColorKey(Color.White, Color.White);
			}
			g.DrawImage(img, 
				new Rectangle(x, y, w, h),
				0,0, img.Width,img.Height,
				GraphicsUnit.Pixel,
				_iaGrayScale);
		}
		#endregion

		//---------------------------------------------------------------------------
		#region ** series icon

		public static bool IsAreaChart(ChartGroup cg)
		{
			// True for types drawn as filled shapes. Radar counts only when filled, and XYPlot
			// only in a 3D group on a 3D plot area. Every other type gives false.
			bool area = false;
			switch (cg.ChartType)
			{
			case Chart2DTypeEnum.Pie:
			case Chart2DTypeEnum.Bar:
			case Chart2DTypeEnum.Area:
			case Chart2DTypeEnum.HiLo:
			case Chart2DTypeEnum.HiLoOpenClose:
			case Chart2DTypeEnum.Candle:
			case Chart2DTypeEnum.Gantt:
			case Chart2DTypeEnum.Histogram:
				area = true;
				break;
			case Chart2DTypeEnum.Radar:
				if (cg.Radar.Filled)
				{
					area = true;
				}
				break;
			case Chart2DTypeEnum.XYPlot:
				if ( cg.Use3D && cg._chart._chartarea._plotarea.Is3DPlot )
				{
					area = true;
				}
				break;
			}
			return area;
		}

		public static void DrawSeriesIcon(Graphics g, Rectangle r, 
											ChartDataSeries ds, ChartGroup cg, 
											Color fc, Color bc)
		{
			// Area types get a filled box shrunk by a fifth of the size on each side, then
			// outlined in fc. A 20 by 10 icon gives a 12 by 6 box at offset (4,2).
			if (IsAreaChart(cg))
			{
				Brush br = ds.FillStyle.GetBrush(r);
				r.Inflate(-r.Width / 5, -r.Height / 5);
				g.FillRectangle(br, r);
				Pen pen = new Pen(fc);
				g.DrawRectangle(pen, r);
				pen.Dispose();
			}
			else
			{
				// draw line
				if (ds.LineStyle.Pattern != LinePatternEnum.None)
				{
					// Thickness is capped at the icon height minus 2, so a 10-pixel-high icon
					// draws at most an 8-pixel line.
					int th = (ds.LineStyle.Thickness > r.Height - 2)
						? r.Height - 2
						: ds.LineStyle.Thickness;

					Pen pen = new Pen(ds.LineStyle.Color, (float)th);
					// The chart pattern value is converted to a GDI+ dash style by its numeric
					// value.
					pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)ds.LineStyle.Pattern;
					g.DrawLine(pen, r.X, r.Y + r.Height / 2, 
						r.X + r.Width, r.Y + r.Height / 2);
					pen.Dispose();
				}
				// draw symbol
				if (ds.SymbolStyle.Shape != SymbolShapeEnum.None)
				{
					C1.Win.C1ChartBase.baseSymbolDraw sym =
						new C1.Win.C1ChartBase.baseSymbolDraw(
						(C1.Win.C1ChartBase.SymbolShapeEnum)ds.SymbolStyle.Shape,
						ds.SymbolStyle.Color,
						ds.SymbolStyle.Size);

					// The outline is applied only when an outline color is set; otherwise the
					// symbol keeps its default second color and size.
					if (!ds.SymbolStyle.OutlineColor.IsEmpty)
					{
						sym.Color2 = ds.SymbolStyle.OutlineColor;
						sym.Size2 = ds.SymbolStyle.OutlineWidth;
					}

					// Symbol size is capped at 12 and outline width at 2 so large markers still
					// fit a small icon.
					if (sym.Size > 12)
					{
						sym.Size = 12;
					}
					if (sym.Size2 > 2)
					{
						sym.Size2 = 2;
					}

					// Two symbols sit on the middle line at one third and two thirds of the width.
					sym.Draw(g, new PointF(r.X + r.Width / 3, r.Y + r.Height / 2));
					sym.Draw(g, new PointF(r.X + 2 * r.Width / 3, r.Y + r.Height / 2));
					sym.Dispose();
				}
			}
		}

		public static Bitmap GetSeriesIcon(Size sz, ChartDataSeries ds, ChartGroup cg, Color fc, Color bc)
		{
			// The caller owns and must dispose the returned bitmap; it is cleared to bc before the
			// icon is drawn over it.
			Bitmap bmp = new Bitmap(sz.Width, sz.Height);
			Graphics g = Graphics.FromImage(bmp);
			g.Clear(bc);

			DrawSeriesIcon(g, new Rectangle(Point.Empty, sz), ds, cg, fc, bc);

			g.Dispose();
			return bmp;
		}
		#endregion

		//---------------------------------------------------------------------------
		#region ** chart types

		public static bool IsStackable(Chart2DTypeEnum ct)
		{
			// Every type except HiLo, HiLoOpenClose, Candle, Gantt and Bubble counts as stackable.
			return ct != Chart2DTypeEnum.HiLo && ct != Chart2DTypeEnum.HiLoOpenClose &&
								ct != Chart2DTypeEnum.Candle && ct != Chart2DTypeEnum.Gantt &&
								ct != Chart2DTypeEnum.Bubble;
		}

		public static bool Is3D(Chart2DTypeEnum ct)
		{
			// Lists the types that have a 3D rendering; Is3DGroup also requires the group's Use3D
			// flag.
			switch (ct)
			{
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Bubble:
				case Chart2DTypeEnum.Histogram:
					return true;
			}
			return false;
		}

		public static bool Is3DGroup(ChartGroup cg)
		{
			return cg.Use3D && Is3D(cg.ChartType);
		}

		/// <summary>
		/// The first GetArrayNames call replaces the parenthesized captions in the shared arrays
		/// with localized words, once per process; the Gantt and plain X/Y names stay as written.
		/// </summary>
		static bool isNameLocalized = false;

		private static string[] bubbleNames = new string[] { "X", "Y", "Y1 (Size)" };
		private static string[] hiloNames = new string[] { "X", "Y (High)", "Y1 (Low)" };
		private static string[] hlocNames = new string[] { "X", "Y (High)", "Y1 (Low)", "Y2 (Open)", "Y3 (Close)" };
		private static string[] radarNames = new string[] { "X (Item)", "Y (Radius)" };
		private static string[] polarNames = new string[] { "X (Angle)", "Y (Radius)" };
		private static string[] xyNames = new string[] { "X", "Y" };	// including xy, bar, area
		private static string[] ganttNames = new string[] {"X", "Y (Start)", "Y1 (Finish)",};

		public static string[] GetArrayNames(Chart2DTypeEnum ct)
		{
			if ( !isNameLocalized )
			{
				bubbleNames[2] = string.Format("Y1 ({0})", C1.Util.Localization.C1Localizer.GetString("Size"));
				hiloNames[1] = string.Format("Y ({0})", C1.Util.Localization.C1Localizer.GetString("High"));
				hiloNames[2] = string.Format("Y1 ({0})", C1.Util.Localization.C1Localizer.GetString("Low"));
				// HiLoOpenClose reuses the High and Low captions, and Polar reuses Radius, so each
				// word is looked up once.
				hlocNames[1] = hiloNames[1];
				hlocNames[2] = hiloNames[2];
				hlocNames[3] = string.Format("Y2 ({0})", C1.Util.Localization.C1Localizer.GetString("Open"));
				hlocNames[4] = string.Format("Y3 ({0})", C1.Util.Localization.C1Localizer.GetString("Close"));
				radarNames[0] = string.Format("X ({0})", C1.Util.Localization.C1Localizer.GetString("Item"));
				radarNames[1] = string.Format("Y ({0})", C1.Util.Localization.C1Localizer.GetString("Radius"));
				polarNames[0] = string.Format("X ({0})", C1.Util.Localization.C1Localizer.GetString("Angle"));
				polarNames[1] = radarNames[1];
				isNameLocalized = true;
			}
			// Returns the shared static arrays themselves, so a caller that edits one changes it
			// for every later call. Types not listed get plain X and Y.
			switch (ct)
			{
				case Chart2DTypeEnum.Bubble:
					return bubbleNames;
				case Chart2DTypeEnum.HiLo:
					return hiloNames;
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
					return hlocNames;
				case Chart2DTypeEnum.Radar:
					return radarNames;
				case Chart2DTypeEnum.Polar:
					return polarNames;
				case Chart2DTypeEnum.Gantt:
					return ganttNames;
				default:
					return xyNames;
			}
		}

		#endregion

		//---------------------------------------------------------------------------
		#region ** form placement

		public static void PlaceForm(Control owner, Form form)
		{
			// Drops the form just below the owner's bottom-left corner and pushes it inside the
			// working area horizontally. If it runs off the bottom, it flips above the owner. With
			// the owner at screen y 700 and 20 high, a 200-high form and a working bottom of 800,
			// below would span 720 to 920, so it moves to y 500. A null owner leaves the form
			// where it is.
			if (owner != null)
			{
				form.Location = owner.PointToScreen(new Point(0, owner.Height));
				Rectangle r1 = Screen.GetWorkingArea(owner);
				if (form.Location.X < r1.Left)
				{
					form.Location = new Point(r1.Left, form.Location.Y);
				}
				if (form.Location.X + form.Size.Width > r1.Right)
				{
					form.Location = new Point(r1.Right - form.Size.Width, form.Location.Y);
				}
				if (form.Location.Y + form.Size.Height > r1.Bottom)
				{
					Point pt = owner.PointToScreen(new Point(0, 0));
					form.Location = new Point(form.Location.X, pt.Y - form.Size.Height);
				}
			}
		}

		public static void AdjustFormPosition(Control owner, Form form)
		{
			// Pulls the form inside the working area on all four sides. When the form is larger
			// than the area, the later checks win, so its right and bottom edges line up with the
			// area.
			Rectangle r1 = Screen.GetWorkingArea(owner);
			if (form.Location.X < r1.Left)
			{
				form.Location = new Point(r1.Left, form.Location.Y);
			}
			if (form.Location.X + form.Size.Width > r1.Right)
			{
				form.Location = new Point(r1.Right - form.Size.Width, form.Location.Y);
			}
			if (form.Location.Y < r1.Top)
			{
				form.Location = new Point(form.Location.X, r1.Top);
			}
			if (form.Location.Y + form.Size.Height > r1.Bottom)
			{
				form.Location = new Point(form.Location.X, r1.Bottom - form.Size.Height);
			}
		}
		#endregion

		//---------------------------------------------------------------------------
		#region ** misc

		public static int Clamp(int val, int min, int max)
		{
			// Clamp(15, 0, 10) gives 10 and Clamp(-3, 0, 10) gives 0.
			if (val < min)
				return min;
			if (val > max)
				return max;
			return val;
		}

		#endregion

		//---------------------------------------------------------------------------
		#region ** image list serialization

		public static void SaveImageList(ImageList il, string name)
		{
			for (int i = 0; i < il.Images.Count; i++)
			{
				// Writes name-0.png, name-1.png and so on into the current directory, the same
				// numbering LoadImages expects for embedded resources.
				string f = string.Format("{0}-{1}.png", name, i);
				il.Images[i].Save(f, ImageFormat.Png);
			}
		}

		public static Image[] LoadImages(Assembly assembly, string name, int cnt)
		{
			try
			{
				Image[] ils = new Image[cnt];

				// Resource names take the form C1.Win.C1Chart.Designer2.Images.<name>-<i>.png with
				// i from 0 to cnt minus 1.
				string fpath = "C1.Win" 
                                                     + ".C1Chart." + "Designer2." + "Images." + name + "-" ;

				for (int i = 0; i < cnt; i++)
				{
					string rn = fpath + i + ".png";
					Stream stream = assembly.GetManifestResourceStream(rn);
					// One missing resource makes the whole set null rather than partial.
					if (stream == null)
					{
						return null;
					}

					ils[i] = new Bitmap(stream);
					stream.Close();
				}
				return ils;
			}
			catch
			{
				// Any exception while loading also yields null, which ImageStore treats as not
				// loaded.
				return null;
			}
		}

		public static void LoadImagesToList(ImageList il, Image[] imgs)
		{
			// A null set leaves the list untouched; otherwise its contents are replaced and its
			// color depth set to 24 bits.
			if (imgs == null)
			{
				return;
			}

			il.Images.Clear();
			il.ColorDepth = ColorDepth.Depth24Bit;
			for (int i=0; i<imgs.Length; i++)
			{
				il.Images.Add(imgs[i]);
			}
		}
		#endregion

		//---------------------------------------------------------------------------
		#region ** rounded rectangles

		public static void DrawRoundRectangle(Graphics g, Brush brush, Pen pen, RectangleF rect, int r)
		{
			GraphicsPath gp = new GraphicsPath();
			// Each corner arc is drawn inside a square 2r wide. The path runs clockwise from the
			// top-left corner, joining the arcs with straight edges.
			int dr = r * 2;
			gp.AddArc(rect.Left, rect.Top, dr, dr, 180, 90);
			gp.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top);
			gp.AddArc(rect.Right - dr, rect.Top, dr, dr, 270, 90);
			gp.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r);
			gp.AddArc(rect.Right - dr, rect.Bottom - dr, dr, dr, 0, 90);
			gp.AddLine(rect.Right - r, rect.Bottom, rect.Left + r, rect.Bottom);
			gp.AddArc(rect.Left, rect.Bottom - dr, dr, dr, 90, 90);
			gp.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r);
            // The caller's smoothing mode is saved and restored around the antialiased fill and
            // outline; a null brush or pen skips that step.
            SmoothingMode oldsmooth = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			if (brush != null)
			{
				g.FillPath(brush, gp);
			}
			if (pen != null)
			{
				g.DrawPath(pen, gp);
			}
            g.SmoothingMode = oldsmooth;
			gp.Dispose();
		}
		#endregion

		#region ** saving & restoring images

		public static Image[] SaveLabelsImages(C1Chart chart)
		{
			ChartLabels labels = chart.ChartLabels;
			int cnt = labels.Count;
			Image[] imgs = new Image[cnt + 2];
			for (int i = 0; i < cnt; i++)
			{
				imgs[i] = labels[i].Image;
			}
			imgs[cnt] = chart.Header.Image;
			imgs[cnt + 1] = chart.Footer.Image;

			return imgs;
		}

		public static void RestoreLabelsImages(C1Chart chart, Image[] imgs)
		{
			if (imgs != null)
			{
				ChartLabels labels = chart.ChartLabels;
				int cnt = labels.Count;
				// Restores only when the label count still matches that layout; otherwise nothing
				// changes. Each image is assigned only when it differs from the current one.
				if (imgs.Length == (cnt + 2))
				{
					for (int i = 0; i < cnt; i++)
					{
						if (labels[i].Image != imgs[i])
						{
							labels[i].Image = imgs[i];
						}
					}
					if (chart.Header.Image != imgs[cnt])
					{
						chart.Header.Image = imgs[cnt];
					}
					if (chart.Footer.Image != imgs[cnt + 1])
					{
						chart.Footer.Image = imgs[cnt + 1];
					}
				}
			}
		}
		#endregion
	}
}
