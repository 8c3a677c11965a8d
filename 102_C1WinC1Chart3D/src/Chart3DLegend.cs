/*
 * Draws the 3D chart's legend on top of the shared base legend and supplies it with entries,
 * labels and images that depend on the data layout of the first chart group. For point data, each
 * series gets its symbol and, when drop lines are on, its line. For grid data, the entries are
 * contour levels listed from highest to lowest and drawn as zone fills and level lines. The sizing
 * overrides enlarge the layout for a continuous grid legend, and Draw clips to the legend bounds
 * around the base drawing. Requested visibility is stored separately and reaches the base flag
 * only while the chart area allows a legend.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Util.Styles;

using C1.Win.C1ChartBase;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D {
	/// <summary>
	/// Chart3DLegend represents a legend.
	/// </summary>
	[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DLegend : C1.Win.C1ChartBase.baseChartLegend {
		/// <summary>
		/// Taken from the owning control at construction; most members dereference it without a
		/// check.
		/// </summary>
		private Chart3DArea m_area = null;
		/// <summary>
		/// Requested visibility. The base m_visible receives it only while m_area.isLegend is true;
		/// see Visible and UpdateVisibility.
		/// </summary>
		private bool _visible;

		private LegendSeparatorEnum m_separator = LegendSeparatorEnum.Ellipsis;
		private LegendTypeEnum m_type = LegendTypeEnum.Continuous;
		private string m_format = string.Empty;

		internal Chart3DLegend( C1.Win.C1ChartBase.baseChartStyle c1Style, C1Chart3D ctrl ) : base (c1Style, ctrl) {
			m_area = ctrl.ChartArea;
		}

		/// <summary>
		/// Gets the series info used to draw the legend.
		/// </summary>
		/// <returns></returns>
		protected override C1.Win.C1ChartBase.IChartSeriesInfo GetSeriesInfo() {
			// The base result is used when present. Otherwise a new c1SeriesList is built on each
			// call from the first group's data, and null is returned when there is no area.
			C1.Win.C1ChartBase.IChartSeriesInfo info = base.GetSeriesInfo();
			if (info == null) {
				if (m_area != null) {
					info = new c1SeriesList(((C1Chart3D)m_owner).ChartGroups[0].ChartData, m_area, this);
				} else {
					return null;
				}
			}
			return info;
		}
		private c1SeriesList getSeriesList() {
			return (c1SeriesList)GetSeriesInfo();
		}


		#region public methods

		/// <summary>
		/// Draws a legend image.
		/// </summary>
		/// <param name="g">Device context.</param>
		/// <param name="r">Bounds rectangle.</param>
		/// <param name="s">String.</param>
		/// <param name="i">Series index.</param>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override void DrawLegendImage(Graphics g, Rectangle r, string s, int i) {
			// Only the first chart group's data set is consulted. For point data, i is a series
			// index; for grid data, it counts contour levels from the top.
			Chart3DDataSet set = ((C1Chart3D)m_owner).ChartGroups[0].ChartData.Set;

			if (set.DataLayout == DataLayoutEnum.PointData) {
				// series layout
				Chart3DDataSetPoint pset = (Chart3DDataSetPoint)set;

				Chart3DPointSeries series = pset.SeriesCollection[i];

				if (((C1Chart3D)m_owner).ChartGroups[0].Elevation.DropLines) {
					Pen pen1 = series.LineStyle.createPen();
					// The line is inset by the pen width at both ends and sits at the rectangle's
					// vertical centre.
					Point p1 = new Point(r.X + (int)pen1.Width, r.Y + r.Height / 2);
					Point p2 = new Point(r.X + r.Width - (int)pen1.Width, r.Y + r.Height / 2);
					g.DrawLine(pen1, p1, p2);
					pen1.Dispose();
				}

				// draw and resize symbols appropriately
				int sz = r.Height > 4 ? r.Height - 4 : r.Height;
				if (series.SymbolStyle.Size < sz)
					sz = series.SymbolStyle.Size;
				var sym = new baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)(series.SymbolStyle.Shape),
					series.SymbolStyle.Color,
					sz);

				Color c2 = series.SymbolStyle.OutlineColor;
				if (!c2.IsEmpty) {
					sym.Color2 = series.SymbolStyle.OutlineColor;
					// The outline width is scaled by the same ratio as the symbol: outline 2 at
					// size 20 drawn at 12 becomes 2*12/20. A zero symbol size avoids the division
					// and uses 1.
					if (series.SymbolStyle.Size > 0)
						sym.Size2 = series.SymbolStyle.OutlineWidth * sz / series.SymbolStyle.Size;
					else sym.Size2 = 1;
				}
				sym.Draw(g, new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
				sym.Dispose();
			} else {


				Chart3DDataSetGrid set1 = null;
				if (set is Chart3DDataSetGrid) set1 = (Chart3DDataSetGrid)set;
				if (set1 != null) {
					LegendOrientationEnum o = (LegendOrientationEnum)getOrientation();
					Chart3DContour m_cont = this.m_area.m_groups[0].Contour;

					// Entry i maps to level Count-1-i, so entry 0 is the highest level. With 5
					// levels, entry 1 uses level 3.
					Chart3DContourLevel cl = m_cont.Levels[m_cont.Levels.Count - i - 1];
					int index = m_cont.Levels.Count - i - 1;


					RectangleF rt = new RectangleF(r.X, r.Y, r.Width, r.Height);
					if (cl != null) {
						// The image area starts a quarter of the width in and loses that quarter:
						// width 40 gives X+10 and width 30.
						rt.X += (float)rt.Width / 4;
						rt.Width -= rt.Width / 4;
						if (Type == LegendTypeEnum.Continuous) {
							if (o == LegendOrientationEnum.Horizontal) {
								// Horizontal continuous: the box takes the column width m_colw and
								// spans from half to seven eighths of the row height, since Y
								// moves down 0.5 and height becomes 0.375 of the original.
								rt.X += m_colw / 2 + (m_colw - rt.Width) / 4;
								rt.Width = m_colw;
								rt.Y += (float)0.5f * rt.Height;
								rt.Height *= (float)0.375;
							} else {
								// Vertical continuous: the top edge moves to the row's middle,
								// which is where the level line is drawn below.
								rt.Y += (float)rt.Height / 2;
							}
						} 
						
						if (Type == LegendTypeEnum.Stepped) {
							// Stepped trims an eighth from the top and from the bottom: height 16
							// gives Y+2 and height 12.
							rt.Y += (float)rt.Height / 8;
							rt.Height -= rt.Height / 4;
						}
						
						// zones
						if (m_area.isLegendZoned) {
							// The zone fill uses the colour of the level below (index-1), so the
							// lowest level, index 0, gets no fill.
							if (index != 0) {
								SolidBrush fc = new SolidBrush(m_cont.Levels[index - 1].Style.FillColor);
								Pen pl = new Pen(fc.Color);
								g.FillRectangle(fc, rt);
								g.DrawRectangle(pl, rt.X, rt.Y, rt.Width, rt.Height);
								pl.Dispose();
								fc.Dispose();
							}
						}
						// contours
						if (m_area.isLegendContoured && (Type == LegendTypeEnum.Continuous)) {
							Pen p = cl.Style.LineStyle.createPen();
							// A width-0 pen draws a one-pixel line in GDI+. Its colour becomes the
							// level fill colour when contours are zoned and the elevation is not
							// shaded.
							p.Width = 0;
							if (m_area.m_groups[0].Contour.IsZoned && !((C1Chart3D)m_owner).ChartGroups[0].Elevation.IsShaded)
								p.Color = cl.Style.FillColor;
							// Horizontal legends draw a vertical line on the box's left edge;
							// vertical legends draw a horizontal line along its top.
							if (o == LegendOrientationEnum.Horizontal) g.DrawLine(p, rt.X, rt.Top, rt.X, rt.Bottom);
							else g.DrawLine(p, rt.Left, rt.Top, rt.Right, rt.Top);
							p.Dispose();
						}
					}
				}
			}
		}

		#endregion public methods

		#region calculating sizes

		protected override int GetContentWidthHor(Graphics g, int height) {
			int w = base.GetContentWidthHor(g, height);
			int add = 0;
			// For a continuous grid legend, this adds half a column (one and a half with more than
			// one row) to the width and also grows m_dx by one and a half columns on every call.
			if (m_type == LegendTypeEnum.Continuous && m_area.m_groups[0].ChartData.Layout != DataLayoutEnum.PointData) {
				if (m_row > 1) {
					add = m_colw + baseChartUtils.Half(m_colw);
				} else add = baseChartUtils.Half(m_colw);
				m_dx += m_colw + baseChartUtils.Half(m_colw);
			}
			return w + add;
		}
		protected override int GetContentHeightVert(Graphics g, int height) {
			int h = base.GetContentHeightVert(g, height);
			// The extra row of height applies only to a continuous, zoned grid legend with more
			// than one column.
			if (m_type == LegendTypeEnum.Continuous && m_col > 1 && m_area.m_groups[0].ChartData.Layout != DataLayoutEnum.PointData
				&& m_area.isLegendZoned) {
				return h + m_rowh;
			} else return h;
		}

		protected override int AdjustRowHeight(int rh) {
			// A horizontal continuous grid legend gets double-height rows, for example 14 becomes
			// 28.
			if (getOrientation() == C1.Win.C1ChartBase.LegendOrientationEnum.Horizontal && m_type == LegendTypeEnum.Continuous && m_area.m_groups[0].ChartData.Layout != DataLayoutEnum.PointData) {
				return 2 * rh;
			}
			return rh;
		}

		protected override int GetImageWidth(Graphics g, int height) {
			int ih = base.GetImageWidth(g, height);
			// In the same horizontal continuous grid case, the image width is halved.
			if (getOrientation() == C1.Win.C1ChartBase.LegendOrientationEnum.Horizontal && m_type == LegendTypeEnum.Continuous && m_area.m_groups[0].ChartData.Layout != DataLayoutEnum.PointData) {
				return baseChartUtils.Half(ih);
			}
			return ih;
		}
		#endregion calculating sizes 

		#region drawing

		/// <summary>Draws a legend.</summary>
		/// <param name="g">'Graphics' instance.</param>
		/// <param name="r">Drawing rectangle.</param>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override void Draw(Graphics g, Rectangle r) {
			C1.Win.C1ChartBase.LegendOrientationEnum o = getOrientation();
			// The vertical alignment is reset on every draw and becomes Top only for a horizontal
			// continuous grid legend.
			m_alignvert = C1.Util.Styles.AlignVertEnum.Center;
			if (o == C1.Win.C1ChartBase.LegendOrientationEnum.Horizontal && (m_type == LegendTypeEnum.Continuous) &&
				m_area.m_groups[0].ChartData.Layout != DataLayoutEnum.PointData)
				m_alignvert = C1.Util.Styles.AlignVertEnum.Top;
			// The clip is saved and restored so that clipping to the legend bounds does not affect
			// later drawing on g.
			Region oldclip = g.Clip;
			g.SetClip(new Rectangle(m_location, m_size));


			base.Draw(g, r);
			g.Clip = oldclip;
		}

		#endregion drawing

		#region public properties	
		/// <summary>
		/// Gets or sets the legend type of zoned chart.
		/// </summary>
		[
		C1Description("Gets or sets the legend type of zoned chart."),
		XmlAttribute,
		DefaultValue(LegendTypeEnum.Continuous)
		]
		public LegendTypeEnum Type {
			get { return m_type; }
			// Like the other setters here, this calls NotifyChanges, which does nothing until an
			// area is attached.
			set {
				m_type = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the legend format string for numerical values.
		/// </summary>
		[
		C1Description("Gets or sets the legend format string for numerical values."),
		XmlAttribute,
		DefaultValue("")
		]
		public string FormatString {
			get { return m_format; }
			set {
				m_format = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the separator between range values of a stepped legend.
		/// </summary>
		[
		C1Description("Gets or sets the separator between range values of a stepped legend."),
		XmlAttribute,
		DefaultValue(LegendSeparatorEnum.Ellipsis),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public LegendSeparatorEnum Separator {
			get { return m_separator; }
			set {
				m_separator = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets legend visibility.
		/// </summary>
		[
		C1Description("Gets or sets legend visibility."),
		XmlAttribute
		]
		public bool Visible {
			get { return _visible; }
			set {
				_visible = value;
				// The base flag follows only while the area allows a legend; otherwise
				// UpdateVisibility reconciles it later.
				if (m_area != null && m_area.isLegend) m_visible = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets the legend style.
		/// </summary>
		[C1Description("Gets the legend style.")]
		public Style Style {
			// This needs m_area to be set.
			get { return m_area.mChart.LegendStyle; }
		}

		/// <summary>
		/// Gets or sets the legend orientation.
		/// </summary>
		[
		C1Description("Gets or sets the legend orientation"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute,
		DefaultValue(LegendOrientationEnum.Auto)
		]
		public new LegendOrientationEnum Orientation {
			get { return (LegendOrientationEnum)base.Orientation; }
			set { base.Orientation = (C1.Win.C1ChartBase.LegendOrientationEnum)value; }
		}

		/// <summary>
		/// Gets or sets the general positioning of the legend.
		/// </summary>
		[
		C1Description("Gets or sets the general positioning of the legend"),
		RefreshProperties(RefreshProperties.Repaint),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always)
		]
		public new CompassEnum Compass {
			get { return (CompassEnum)base.Compass; }
			set { base.Compass = (C1.Win.C1ChartBase.CompassEnum)value; }
		}

		#endregion public properties


		#region public methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void NotifyChanges() {
			// Changes are not forwarded while no chart area is attached.
			if (m_area != null)
				base.NotifyChanges();
		}
		public bool SeriesFromCoord(int x, int y, ref int seriesIndex) {
			bool found = false;
			seriesIndex = -1;
			// The first recorded image rectangle containing the point wins; when none does, this
			// returns false with seriesIndex -1.
			foreach (c1SeriesList.serInfo si in getSeriesList()) {
				if (si.rect.Contains(x, y)) {
					seriesIndex = si.seriesIndex;
					found = true;
					break;
				}
			}
			return found;
		}
		/// <summary>
		/// Returns Rectangle.Empty when no entry has that series index.
		/// </summary>
		public Rectangle RectFromSeries(int seriesIndex) {
			Rectangle r = Rectangle.Empty;
			foreach (c1SeriesList.serInfo si in getSeriesList()) {
				if (si.seriesIndex == seriesIndex) {
					r = si.rect;
					break;
				}
			}
			return r;
		}
		#endregion public methods


		#region IChartSeriesInfo
		internal class c1SeriesList : System.Collections.ArrayList, IChartSeriesInfo {
			internal Chart3DData m_data;
			private Chart3DArea m_area = null;
			private Chart3DLegend m_legend = null;

			public c1SeriesList(Chart3DData data, Chart3DArea area, Chart3DLegend legend) : base() {
				m_data = data;
				m_area = area;
				m_legend = legend;
				// this.Count resolves to the hiding Count below, which counts series or levels, so
				// the list gets one serInfo per legend entry.
				int n = this.Count;
				for (int i = 0; i < n; ++i) {
					serInfo si = new serInfo(i);
					Add(si);
				}
			}

			internal class serInfo {
				internal int seriesIndex;
				// the result - legend image rect
				internal Rectangle rect = Rectangle.Empty;
				internal serInfo(int s) {
					seriesIndex = s;
				}
			}

			#region IChartSeriesInfo Members

			/// <summary>
			/// Hides ArrayList.Count. It gives the series count for point data, NumLevels for grid
			/// data, and 0 with no data set or another set type.
			/// </summary>
			public new int Count {
				get {
					int num = 0;
					if (m_data.Set != null) {
						if (m_data.Set.DataLayout == DataLayoutEnum.PointData) {
							num = ((Chart3DDataSetPoint)m_data.Set).SeriesCollection.Count;
						} else {
							Chart3DDataSetGrid set1 = null;
							if (m_data.Set is Chart3DDataSetGrid)
								set1 = (Chart3DDataSetGrid)m_data.Set;
							if (set1 != null) {
								num = m_area.m_groups[0].Contour.NumLevels;
							}
						}
					}
					return num;
				}
			}

			public string[] GetLabels() {
				int num = 0;
				string[] labels = null;
				if (m_data.Set.DataLayout == DataLayoutEnum.PointData) {
					Chart3DDataSetPoint set = (Chart3DDataSetPoint)m_data.Set;
					num = set.SeriesCollection.Count;
					labels = (string[])System.Array.CreateInstance(typeof(string), num);
					for (int j = 0; j < num; j++)
						labels[j] = set.SeriesCollection[j].Label;
				} else {
					Chart3DDataSetGrid set1 = null;
					if (m_data.Set is Chart3DDataSetGrid)
						set1 = (Chart3DDataSetGrid)m_data.Set;
					if (set1 != null) {
						// Continuous gives one label per level. Stepped gives one per range
						// between adjacent levels, so 5 levels give 4 labels. Label i comes from
						// level num-1-i, so the top level is listed first.
						if (m_legend.Type == LegendTypeEnum.Continuous) {
							num = m_area.m_groups[0].Contour.NumLevels;
						}
						if (m_legend.Type == LegendTypeEnum.Stepped) {
							num = m_area.m_groups[0].Contour.NumLevels - 1;
						}

						string sep = " .. ";
						// Any separator value other than Dash keeps " .. ".
						if (m_legend.Separator == LegendSeparatorEnum.Dash) sep = " - ";
						else if (m_legend.Separator == LegendSeparatorEnum.Ellipsis) sep = " .. ";

						labels = (string[])System.Array.CreateInstance(typeof(string), num);
						for (int i = 0; i < num; ++i) {
							labels[i] = m_area.m_groups[0].Contour.getString(num - 1 - i, m_legend.Type, m_legend.FormatString, sep);
						}
					}
				}
				return labels;
			}
			public string[] GetLabelsUnique() {
				return GetLabels();
			}
			public void SetSeriesRect(int series, Rectangle rect) {
				// Indexes the stored entries directly; the index must lie within the stored count.
				serInfo si = (serInfo)base[series];
				if (si != null) {
					si.rect = rect;
				}
			}
			#endregion
		}

		#endregion  //#region IChartSeriesInfo

		/// <summary>
		/// The name is used as it stands; it is true only for the Continuous type.
		/// </summary>
		protected override bool IsContinious {
			get { return Type == LegendTypeEnum.Continuous; }
		}
		internal void UpdateVisibility() {
			// Applies the stored visibility when the area allows a legend, and hides the legend
			// otherwise.
			if (m_area.isLegend) m_visible = _visible;
			else m_visible = false;
		}

	} //class Chart3DLegend
} //namespace
