/*
 * Models one axis of a 3D chart: it works out the axis range and tick spacing from the first chart
 * group's data and the user settings, and draws the axis, its ticks, labels, title and grid lines.
 * SetOwner binds the axis to the chart, area and view, and must run before drawing or
 * recalculating, because calculateParameters reads the view's fonts and writes the view's scale.
 * Changes to the data or to properties go through NotifyChanges, which recalculates the parameters
 * and invalidates the area. Draw is called twice per render, once for front edges and once for
 * back edges; the back pass records which cube edges carry annotation and grid lines, and
 * DrawAxis, DrawTicks and drawTickAnno read that shared state.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Represents an axis and its properties.
	/// </summary>
	public class Chart3DAxis : INotifyChanges
	{
		/// <summary>
		/// Shared by Labels and ValueLabels; SetOwner rebinds its owner to this axis.
		/// </summary>
		Chart3DAxisLabelsCollection m_labels = new Chart3DAxisLabelsCollection();
		/// <summary>
		/// Selects how ticks are annotated in DrawTicks, getAnnoSize and getMaxAnnoWidth.
		/// </summary>
		private	AnnotationMethodEnum	m_annoMethod = AnnotationMethodEnum.Values;

		/// <summary>
		/// Leaves chart, area and view null, so NotifyChanges does nothing until SetOwner binds
		/// them.
		/// </summary>
		internal Chart3DAxis()
		{
		}

		/// <summary>
		/// Set all the reference information (chart, area, view)
		/// </summary>
		internal void SetOwner(C1Chart3D chart, Chart3DArea area)
		{
			// The view must be assigned before calculateParameters runs below, because that method
			// reads the view's axis font and calls SetScale on it.
			m_chart = chart;
			m_view = area.View;
			m_area = area;

			// Fills iVert with four pairs of base-cube vertex indices; Draw treats each
			// consecutive pair as one edge that can carry this axis.
			switch (m_axisType)
			{
				case AxisTypeEnum.AxisX : 
					iVert[0] = 0;
					iVert[1] = 7;
					iVert[2] = 3;
					iVert[3] = 4;
					iVert[4] = 2;
					iVert[5] = 5;
					iVert[6] = 1;
					iVert[7] = 6;
					break;
				case AxisTypeEnum.AxisY : 
					iVert[0] = 0;
					iVert[1] = 3;
					iVert[2] = 1;
					iVert[3] = 2;
					iVert[4] = 5;
					iVert[5] = 6;
					iVert[6] = 4;
					iVert[7] = 7;
					break;
				case AxisTypeEnum.AxisZ : 
					iVert[0] = 0;
					iVert[1] = 1;
					iVert[2] = 2;
					iVert[3] = 3;
					iVert[4] = 4;
					iVert[5] = 5;
					iVert[6] = 6;
					iVert[7] = 7;
					break;
			}

			// Any data change in the chart groups recalculates this axis and repaints the area.
			m_chart.ChartGroups.DataChanged += new DataChangeEventHandler(onDataChanged);

			// Existing line style, label and grid objects are kept and only re-attached to this
			// axis.
			if (m_lineStyle == null)
			{
				m_lineStyle = new Chart3DLineStyle();
			}
			else
			{
				m_lineStyle.SetOwner(this);
			}

			if (m_labels == null)
			{
				m_labels = new Chart3DAxisLabelsCollection(this);
			}
			else
			{
				m_labels.Owner = this;
			}
			// The gap between a tick and its label is 1.2 times the tick length; with the default
			// length of 0.05 this is 0.06.
			tickMargin = 1.2f * m_tickLen;

			// Called after the labels are attached, because for the Values method with automatic
			// majors getMaxAnnoWidth reads them.
			calculateParameters();

			if (m_grid == null)
			{
				m_grid = new Chart3DGridLines(this);
			}
			else
			{
				m_grid.SetOwner(this);
			}
		}
		/// <summary>
		/// Sets the axis type first, because SetOwner chooses the iVert table from it.
		/// </summary>
		internal Chart3DAxis(C1Chart3D chart, Chart3DArea area, AxisTypeEnum type)
		{
			m_axisType = type;
			SetOwner(chart, area);
		}
		/// <summary>
		/// Recalculates and redraws whenever the chart data changes.
		/// </summary>
		void onDataChanged(object sender, Chart3DDataEventArgs e)
		{
			NotifyChanges();
		}
		/// <summary>
		/// Return type of axis
		/// </summary>
		public override string ToString()
		{
			switch (m_axisType)
			{
				case AxisTypeEnum.AxisX : 
					return "X-axis";
				case AxisTypeEnum.AxisY :
					return "Y-axis";
				case AxisTypeEnum.AxisZ :
					return "Z-axis";
				default:
					return "Unknown axis";
			}
		}

		/// <summary>
		/// An axis is hidden in the two 2D view modes named for the plane that leaves it out; for
		/// example the X axis is hidden in the YZ views.
		/// </summary>
		bool isVisible(View3DEnum v)
		{
			if (AxisType == AxisTypeEnum.AxisX)
			{
				if (v == View3DEnum.YZ_2D_Neg ||
					v == View3DEnum.YZ_2D_Pos)
					return false;
			}
			if (AxisType == AxisTypeEnum.AxisY)
			{
				if (v == View3DEnum.XZ_2D_Neg ||
					v == View3DEnum.XZ_2D_Pos)
					return false;
			}
			if (AxisType == AxisTypeEnum.AxisZ)
			{
				if (v == View3DEnum.XY_2D_Neg ||
					v == View3DEnum.XY_2D_Pos)
					return false;
			}
			return true;

		}
		/// <summary>
		/// Main drawing routine
		/// </summary>
		internal void Draw(Graphics g, bool draw_front)
		{
			// Nothing is drawn for a hidden axis, or when the first chart group has no data set.
			if (!Visible || !isVisible(m_view.View3D))
			{
				return;
			}

			if (m_chart.ChartGroups[0].ChartData.Set == null)
			{
				return;
			}
			// The view's shared pen is reconfigured here; dividing by the transform's x scale
			// factor keeps the line one device unit wide under the current scaling.
			Pen p = m_view.forePen;
			p.Color = m_view.ForeColor;
			p.Width = 1.0f / g.Transform.Elements[0];
			int	j = 0;
			// Walks the four edges in iVert. In the front pass only edges touching the view's
			// close point are drawn. In the back pass, edges touching the far point are drawn and
			// their index is kept in iGridEdge[0] for grid lines, and the other edges are
			// collected in iAnnoEdge as annotation edges.
			for (int i = 0; i < iVert.Length; i += 2)
			{
				if (iVert[i] == m_view.ClosePoint ||
					iVert[i+1] == m_view.ClosePoint)
				{
					if (draw_front == true)
						g.DrawLine(p, (float)m_view.basecubeT[iVert[i]].x, (float)m_view.basecubeT[iVert[i]].y,
							(float)m_view.basecubeT[iVert[i+1]].x, (float)m_view.basecubeT[iVert[i+1]].y);
				}
				else if (draw_front == false)
				{
					if (iVert[i] == m_view.FarPoint ||
						iVert[i+1] == m_view.FarPoint)
					{
						iGridEdge[0] = i;
						g.DrawLine(p, (float)m_view.basecubeT[iVert[i]].x, (float)m_view.basecubeT[iVert[i]].y,
							(float)m_view.basecubeT[iVert[i+1]].x, (float)m_view.basecubeT[iVert[i+1]].y);
					}
					else
					{
						// iAnnoEdge has two slots, so no more than two edges may reach this branch
						// in one pass.
						iAnnoEdge[j] = i;
						j++;
					}
				}
			}
			if (draw_front == false)
			{
				// _iCur tells drawGrid which annotation edge is current. findBestTextPlacing
				// decides whether the first edge gets text. For Near and Far the flag is inverted
				// for the second edge, so only one edge is annotated. For Both or None it stays
				// the same for both edges.
				_iCur = iAnnoEdge[0];
				bDrawText = findBestTextPlacing(iAnnoEdge[0], iAnnoEdge[1]);
				DrawAxis(g, p, iVert[iAnnoEdge[0]], iVert[iAnnoEdge[0]+1]);
				_iCur = iAnnoEdge[1];
				if (m_annoPos == AnnoPositionEnum.Far ||
					m_annoPos == AnnoPositionEnum.Near)
					bDrawText = !bDrawText;
				DrawAxis(g, p, iVert[iAnnoEdge[1]], iVert[iAnnoEdge[1]+1]);
			}
		}

		/// <summary>
		/// Returns whether the first of two edges should carry the annotation. Both and None decide
		/// at once. Otherwise the midpoints of both edges are mapped through the view's text
		/// matrix. In 2D views the edge with the smaller x wins, or the one with the larger y when
		/// the x values agree within 1e-5. In 3D the edge with the larger z wins. Far inverts the
		/// result.
		/// </summary>
		bool findBestTextPlacing(int i1, int i2)
		{
			if (m_annoPos == AnnoPositionEnum.Both)
				return true;
			if (m_annoPos == AnnoPositionEnum.None)
				return false;
			c1Chart3DVector	v0 =  new c1Chart3DVector();
			v0.Setup((m_view.basecube[iVert[i1]].x + m_view.basecube[iVert[i1+1]].x)*0.5,
						(m_view.basecube[iVert[i1]].y + m_view.basecube[iVert[i1+1]].y)*0.5,
						(m_view.basecube[iVert[i1]].z + m_view.basecube[iVert[i1+1]].z)*0.5);
			c1Chart3DVector	v1 = new c1Chart3DVector();
			v1.Setup((m_view.basecube[iVert[i2]].x + m_view.basecube[iVert[i2+1]].x)*0.5,
						(m_view.basecube[iVert[i2]].y + m_view.basecube[iVert[i2+1]].y)*0.5,
						(m_view.basecube[iVert[i2]].z + m_view.basecube[iVert[i2+1]].z)*0.5);
			v0.Multiply(m_view.m_MatText);
			v1.Multiply(m_view.m_MatText);
			bool bRes = false;
			if (m_view.Is2DView() == true)
			{
				if (Math.Abs(v0.x - v1.x) < 0.00001)
				{
					if (v0.y > v1.y)
						bRes = true;
				}
				else
				{
					if (v0.x < v1.x)
						bRes = true;
				}
			}
			else
			{
				if (v0.z > v1.z)
					bRes = true;
			}
			if (m_annoPos == AnnoPositionEnum.Far)
				bRes = !bRes;
			return bRes;
		}

		/// <summary>
		/// Draws grid lines from the tick point v, which is already in screen space, for each
		/// enabled grid flag. The far end keeps the axis coordinate val, takes the gridded
		/// coordinate from the far edge in iGridEdge[0], and takes the remaining coordinate from
		/// the current annotation edge _iCur.
		/// </summary>
		void drawGrid(Graphics g, double val, c1Chart3DVector v)
		{
			c1Chart3DVector v1 = new c1Chart3DVector();
			// Each Grid setter refuses its own axis, so every enabled branch has a matching Setup
			// for this axis type.
			if (m_gridX == true)
			{
				if (m_axisType == AxisTypeEnum.AxisY)
					v1.Setup(m_view.basecube[iVert[iGridEdge[0]]].x, val, m_view.basecube[iVert[_iCur]].z);
				if (m_axisType == AxisTypeEnum.AxisZ)
					v1.Setup(m_view.basecube[iVert[iGridEdge[0]]].x, m_view.basecube[iVert[_iCur]].y, val);
				v1.Multiply(m_view.m_MatText);
				Chart3DArea.drawStyledLine(g, m_lineStyle, v.x, v.y, v1.x, v1.y);
			}
			if (m_gridY == true)
			{
				if (m_axisType == AxisTypeEnum.AxisX)
					v1.Setup(val, m_view.basecube[iVert[iGridEdge[0]]].y, m_view.basecube[iVert[_iCur]].z);
				if (m_axisType == AxisTypeEnum.AxisZ)
					v1.Setup(m_view.basecube[iVert[_iCur]].x, m_view.basecube[iVert[iGridEdge[0]]].y, val);
				v1.Multiply(m_view.m_MatText);
				Chart3DArea.drawStyledLine(g, m_lineStyle, v.x, v.y, v1.x, v1.y);
			}
			if (m_gridZ == true)
			{
				if (m_axisType == AxisTypeEnum.AxisX)
					v1.Setup(val, m_view.basecube[iVert[_iCur]].y, m_view.basecube[iVert[iGridEdge[0]]].z);
				if (m_axisType == AxisTypeEnum.AxisY)
					v1.Setup(m_view.basecube[iVert[_iCur]].x, val, m_view.basecube[iVert[iGridEdge[0]]].z);
				v1.Multiply(m_view.m_MatText);
				Chart3DArea.drawStyledLine(g, m_lineStyle, v.x, v.y, v1.x, v1.y);
			}
		}
		/// <summary>
		/// The nominal tick length is divided by the view scale of the axis across which the tick
		/// extends when that scale exceeds 1. This keeps ticks from growing after DrawAxis scales
		/// its frame. For example, 0.05 with YScale 2.5 gives X-axis ticks of 0.02. The Z axis uses
		/// the larger of the two scales.
		/// </summary>
		private float	tickLen
		{
			get
			{
				if (m_axisType == AxisTypeEnum.AxisX)
				{
					if (m_view.YScale <= 1.0)
						return m_tickLen;
					else
						return (float)(m_tickLen/m_view.YScale);
				}
				if (m_axisType == AxisTypeEnum.AxisY)
				{
					if (m_view.XScale <= 1.0)
						return m_tickLen;
					else
						return (float)(m_tickLen/m_view.XScale);
				}
				if (m_axisType == AxisTypeEnum.AxisZ)
				{
					if (m_view.XScale <= 1.0 && m_view.YScale <= 1.0)
						return m_tickLen;
					else
						return (float)(m_tickLen/Math.Max(m_view.XScale, m_view.YScale));
				}

				return m_tickLen;
			}
		}
		internal AxisTypeEnum AxisType
		{
			get
			{
				return m_axisType;
			}
			set
			{
				m_axisType = value;
			}
		}
		/// <summary>
		/// Draws one minor tick, only when this edge carries text. The position is placed on the
		/// axis coordinate and passed through the view's scale matrix. It is negated when rev is
		/// set and then laid along the frame's local x. The tick runs from local y 0 to plus or
		/// minus tickLen, with shift choosing the negative side, and mat maps it to screen.
		/// </summary>
		void drawTick(Graphics g, Pen pen, c1Chart3DMatrix mat, bool shift, bool vDir,  bool rev, double pos)
		{
			if (!bDrawText)
				return;
			c1Chart3DVector	v0 = new c1Chart3DVector(0, 0, 0);
			if ( m_axisType== AxisTypeEnum.AxisX)
				v0.x = pos;
			else if (m_axisType== AxisTypeEnum.AxisY)
				v0.y = pos;
			else
				v0.z = pos;
			v0.Multiply(m_view.m_MatScale);
			double val;
			if (m_axisType == AxisTypeEnum.AxisX)
				val = v0.x;
			else if (m_axisType == AxisTypeEnum.AxisY)
				val = v0.y;
			else
				val = v0.z;

			if (rev == true)
				val = -val;
			v0.x = val;
			v0.y = 0;
			v0.z = 0;
			v0.w = 1;
			c1Chart3DVector v1;
			if (shift == true)
				v1 = new c1Chart3DVector(val, -tickLen, 0);
			else
				v1 = new c1Chart3DVector(val, tickLen, 0);
			v0.Multiply(mat);
			v1.Multiply(mat);
			g.DrawLine(pen, (float)v0.x, (float)v0.y, (float)v1.x, (float)v1.y);
		}
		/// <summary>
		/// Format values above 6 count as time formats; they skip decimal rounding and use time
		/// units in calculateParameters.
		/// </summary>
		bool isTimeFormat
		{
			get
			{
				FormatEnum f = AnnoFormat;
				if ((uint)f <= 6)
					return false;
				return true;
			}
		}
		/// <summary>
		/// Draws a major tick with its label. It also draws grid lines at every position except the
		/// exact axis minimum and maximum, and these appear even on edges without text. An empty
		/// text is replaced by the formatted value. For numeric formats the value is first rounded
		/// to m_tprec+1 decimals; for example 0.30000000000000004 with m_tprec 1 becomes 0.3.
		/// </summary>
		void drawTickAnno(Graphics g, Pen pen, c1Chart3DMatrix mat, c1Chart3DMatrix matLabel, bool shift, bool vDir, bool rev, double pos, string text)
		{
			c1Chart3DVector	v0 = new c1Chart3DVector(0, 0, 0);
			if ( m_axisType== AxisTypeEnum.AxisX)
				v0.x = pos;
			else if (m_axisType== AxisTypeEnum.AxisY)
				v0.y = pos;
			else
				v0.z = pos;
			v0.Multiply(m_view.m_MatScale);

			double valR;
			if (isTimeFormat == true)
				valR = pos;
			else
				valR = Math.Round(pos, m_tprec+1);
			string	str;
			if (text == string.Empty)
				str = this.m_anno.getAnnoFormatString(valR);
			else
				str = text;

			double val;
			if (m_axisType == AxisTypeEnum.AxisX)
				val = v0.x;
			else if (m_axisType == AxisTypeEnum.AxisY)
				val = v0.y;
			else
				val = v0.z;
			
			if (rev == true)
				val = -val;
			v0.x = val;
			v0.y = 0;
			v0.z = 0;
			v0.w = 1;
			c1Chart3DVector v1;
			if (shift == true)
				v1 = new c1Chart3DVector(val, -tickLen, 0);
			else
				v1 = new c1Chart3DVector(val, tickLen, 0);
			v0.Multiply(mat);
			v1.Multiply(mat);

			// The grid call is given the position before rev negated it, so grid lines keep
			// data-side coordinates.
			if (pos != m_min && pos != m_max)
			{
				if (rev == true)
				{
					drawGrid(g, -val, v0);
				}
				else
				{
					drawGrid(g, val, v0);
				}
			}
			if (bDrawText == false)
				return;

			g.DrawLine(pen, (float)v0.x, (float)v0.y, (float)v1.x, (float)v1.y);
		
		
			// For rotated labels the offset along the label frame is negated when vDir is set, and
			// for the X and Y axes it is multiplied by the matching view scale.
			if (this.m_vertical && vDir)
				val = -val;

			if (this.m_axisType == AxisTypeEnum.AxisX && this.m_vertical)
				val *= m_view.XScale;
			else if (this.m_axisType == AxisTypeEnum.AxisY && this.m_vertical)
				val *= m_view.YScale;

			SizeF	sz = m_view.MeasureString(g, str, m_view.AxisFont);
			// Vertical offsets passed to DrawString3D are divided by the string height in both
			// branches.
			if (m_vertical == true)
			{
				double sclx, scly;
				m_view.calcScale(matLabel, out sclx, out scly);
				// The horizontal correction disappears when the label matrix has no x scale (sclx
				// 1). For example, width 0.2, margin 0.06 and sclx 2 give -(0.16)*0.5 = -0.08.
				float x = (float)(-(sz.Width*0.5f+tickMargin)*(1.0 - 1.0/sclx));
				float y = (float)(val - sz.Height/2);
				if (vDir)
				{
					if (shift == true)
						m_view.DrawString3D(g, str, m_view.AxisFont, pen.Color, matLabel,
							-sz.Width-tickMargin - x, y/sz.Height);
					else
						m_view.DrawString3D(g, str, m_view.AxisFont, pen.Color, matLabel,
							tickMargin + x, y/sz.Height);
				}
				else
				{
					if (shift == true)
						m_view.DrawString3D(g, str, m_view.AxisFont, pen.Color, matLabel,
							tickMargin + x, y/sz.Height);
					else
						m_view.DrawString3D(g, str, m_view.AxisFont, pen.Color, matLabel,
							-sz.Width - tickMargin - x, y/sz.Height);
				}
			}
			else
			{
				float x = (float)(val - sz.Width/2);
				if (shift == true)
					m_view.DrawString3D(g, str, m_view.AxisFont, pen.Color, matLabel,
						x, (-sz.Height-tickMargin)/sz.Height);
				else
					m_view.DrawString3D(g, str, m_view.AxisFont, pen.Color, matLabel,
						x, tickMargin/sz.Height);
			}
		}

		/// <summary>
		/// matrix is the axis frame and matPers its perspective product. Rotated labels get their
		/// own copy of the frame, turned 90 degrees about Z one way or the other depending on vDir.
		/// In the calls below matPers places the ticks and m places the labels.
		/// </summary>
		private void DrawTicks(Graphics g, Pen pen, c1Chart3DMatrix matrix, c1Chart3DMatrix matPers, bool shift, bool vDir, bool rev)
		{
			c1Chart3DMatrix m;
			if (m_vertical == true)
			{
				m = new c1Chart3DMatrix(matrix);
				if (vDir == true)
					m.Rotate(AxisTypeEnum.AxisZ, (Math.PI/2.0));
				else
					m.Rotate(AxisTypeEnum.AxisZ, (-Math.PI/2.0));
			}
			else
				m = matrix;
			// A non-positive major unit becomes the whole range, so the Values loop always has a
			// positive step.
			if (m_major <= 0.0)
				m_major = m_max - m_min;

			switch (m_annoMethod)
			{
				// Data labels need a grid data set: the Y axis uses row labels and the X axis uses
				// column labels. The AnnoMethod setter refuses this method for Z. Labels outside
				// the range or with empty text are skipped.
				case AnnotationMethodEnum.DataLabels :
					double	valD;
					Chart3DData	chartD = this.m_chart.ChartGroups[0].ChartData;
					Chart3DDataSetGrid set = null;
					if (chartD.Set is Chart3DDataSetGrid)
						set = (Chart3DDataSetGrid)chartD.Set;
					if (set != null)
					{
						if (m_axisType == AxisTypeEnum.AxisY)
						{
							foreach (Chart3DDataLabel label in m_chart.ChartGroups.RowLabels)
							{
								valD = set.GetRowValueInternal(label.Index);
								if (IsValid(valD) && label.Text.Equals(string.Empty) == false)
									drawTickAnno(g, pen, matPers, m, shift, vDir, rev, valD, label.Text);
							}
						}
						else if (m_axisType == AxisTypeEnum.AxisX)
						{
							foreach (Chart3DDataLabel label in m_chart.ChartGroups.ColumnLabels)
							{
								valD = set.GetColumnValueInternal(label.Index);
								if (IsValid(valD) && label.Text.Equals(string.Empty) == false)
									drawTickAnno(g, pen, matPers, m, shift, vDir, rev, valD, label.Text);
							}
						}
					}
				break;
				// Majors start at the first multiple of m_major at or above m_min and stop before
				// m_max; minors include m_max. For example, range -1..1 with major 0.5 labels -1,
				// -0.5, 0 and 0.5. A minor of 0.25 gives nine ticks from -1 to 1.
				case AnnotationMethodEnum.Values :
					if (m_major != 0)
					{
						for (double val = m_major*Math.Ceiling(m_min/ m_major); val < m_max; val += m_major)
							drawTickAnno(g, pen, matPers, m, shift, vDir, rev, val, string.Empty);
					}
					if (m_minor != 0)
					{
						for (double val = m_minor*Math.Ceiling(m_min/ m_minor); val <= m_max; val += m_minor)
							drawTick(g, pen, matPers, shift, vDir, rev, val);
					}
				break;
				// Only labels whose AxisValue lies within Min..Max and whose text is non-empty are
				// drawn.
				case AnnotationMethodEnum.ValueLabels:
					for (int i = 0; i < this.Labels.Count; i++)
					{
						if (IsValid(Labels[i].AxisValue) == true &&
							Labels[i].Text.Equals(string.Empty) == false)
						{
							drawTickAnno(g, pen, matPers, m, shift, vDir, rev, Labels[i].AxisValue, Labels[i].Text);
						}
					}
				break;
			}
		}
		/// <summary>
		/// Draws one annotation edge between base-cube vertices p1 and p2, then builds a local
		/// frame at the edge midpoint. The frame is the view rotation, scaled by XScale and YScale,
		/// translated to the midpoint. For the Y axis it is turned about Z, and for the Z axis
		/// about Y. invMatrix applies the opposite turns so the eye position can be expressed in
		/// that frame.
		/// </summary>
		private void DrawAxis(Graphics g, Pen pen, int p1, int p2)
		{
			Color	clr = m_view.ForeColor;
			g.DrawLine(pen, (float)m_view.basecubeT[p1].x, (float)m_view.basecubeT[p1].y, 
				(float)m_view.basecubeT[p2].x, (float)m_view.basecubeT[p2].y);
            
			C1Chart3DPoint	pt = new C1Chart3DPoint();
			pt.Setup((m_view.basecube[p1].x+m_view.basecube[p2].x)*0.5, 
				(m_view.basecube[p1].y+m_view.basecube[p2].y)*0.5,
				(m_view.basecube[p1].z+m_view.basecube[p2].z)*0.5);
			c1Chart3DMatrix matrix = new c1Chart3DMatrix(m_view.m_MatRotation);
			matrix.Scale(m_view.XScale, m_view.YScale, 1.0f);
			matrix.Translate(pt.X, pt.Y, pt.Z);
			c1Chart3DMatrix invMatrix = new c1Chart3DMatrix();
			c1Chart3DVector evePos = new c1Chart3DVector(m_view.m_vectorEyePosition);
			if (m_axisType == AxisTypeEnum.AxisY)
			{
				matrix.Rotate(AxisTypeEnum.AxisZ, Math.PI/2);
				invMatrix.Rotate(AxisTypeEnum.AxisZ, -Math.PI/2);
			}
			if (m_axisType == AxisTypeEnum.AxisZ)
			{
				matrix.Rotate(AxisTypeEnum.AxisY, -Math.PI/2);
				invMatrix.Rotate(AxisTypeEnum.AxisY, Math.PI/2);
			}
			invMatrix.Translate(-pt.X, -pt.Y, -pt.Z);
			evePos.Multiply(invMatrix);
			bool	flag = false;

			// When the eye lies more along the frame's local y than its z, the frame is tipped 90
			// degrees about X to turn the text plane toward the eye. The inverse is rebuilt the
			// same way and the eye position is recomputed from the original.
			if (Math.Abs(evePos.y) > Math.Abs(evePos.z))
			{
				matrix.Rotate(AxisTypeEnum.AxisX, Math.PI/2);
				invMatrix.Reset();
				invMatrix.Rotate(AxisTypeEnum.AxisX, -Math.PI/2);
				if (m_axisType == AxisTypeEnum.AxisY)
					invMatrix.Rotate(AxisTypeEnum.AxisZ, -Math.PI/2);
				if (m_axisType == AxisTypeEnum.AxisZ)
					invMatrix.Rotate(AxisTypeEnum.AxisY, Math.PI/2);
				invMatrix.Translate(-pt.X, -pt.Y, -pt.Z);
				evePos.Copy(m_view.m_vectorEyePosition);
				evePos.Multiply(invMatrix);
			}
            
			c1Chart3DVector origin = new c1Chart3DVector(0,0,0);
			c1Chart3DVector unitX = new c1Chart3DVector(1,0,0);
			c1Chart3DVector unitY = new c1Chart3DVector(0,1,0);
			c1Chart3DVector unitZ = new c1Chart3DVector(0,0,1);

			// The frame's origin and unit axes are projected through the perspective, and
			// subtracting the origin leaves their screen-space directions.
			c1Chart3DMatrix Mat = new c1Chart3DMatrix(m_view.m_MatPerspective);
			Mat.Multiply(matrix);
			origin.Multiply(Mat);
			unitX.Multiply(Mat);
			unitY.Multiply(Mat);
			unitZ.Multiply(Mat);

			unitX.Subtract(origin);
			unitY.Subtract(origin);
			unitZ.Subtract(origin);

			double angle;
			// When the eye is behind the frame the frame is turned 180 degrees about Y, and the x
			// direction is mirrored when its angle is measured. If local x still points more than
			// 90 degrees away from screen right, the frame is turned 180 degrees about Z so text
			// is not upside down, and flag records this.
			if (evePos.z < 0)
			{
				matrix.Rotate(AxisTypeEnum.AxisY, Math.PI);
				angle = Math.Atan2(unitX.y, -unitX.x);
			}
			else
			{
				angle = Math.Atan2(unitX.y, unitX.x);
			}
			if (Math.Abs(angle) > Math.PI/2)
			{
				matrix.Rotate(AxisTypeEnum.AxisZ, Math.PI);
				flag = true;
			}
			// Rebuilds the perspective product from the final frame for the title and the ticks.
			Mat.Reset();
			Mat.Multiply(m_view.m_MatPerspective);
			Mat.Multiply(matrix);

			bool bTextShift = false;
			SizeF	sz = m_view.MeasureString(g, m_text, m_view.AxisTitleFont);
			// The title sits beyond the ticks and labels: 1.1 tick lengths, plus the annotation
			// extent, plus one more tick length. If the point one tick length along local y falls
			// on the face, the title moves to the other side. bTextShift then also moves the ticks
			// and labels.
			c1Chart3DVector pP = new c1Chart3DVector(0, m_tickLen, 0);
			pP.Multiply(Mat);
			float x = -sz.Width/2.0f;
			float y = 1.1f*m_tickLen;
			if (m_vertical == true)
				y += this.getAnnoSize(g).Width + m_tickLen;
			else
				y += this.getAnnoSize(g).Height + m_tickLen;

			if (m_view.IsOnFace((float)pP.x, (float)pP.y))
			{
				y = -sz.Height-y;
				bTextShift = true;
			}

			// The title is drawn only on the edge chosen for text and only when it is non-empty.
			if (bDrawText == true && m_text.Length > 0)
				m_view.DrawString3D(g, m_text, m_view.AxisTitleFont, clr, matrix, Mat, x, y/sz.Height);

			bool	tickShift = false;
			// tickShift comes from the projected direction of local y together with flag, and it
			// reaches DrawTicks as vDir. flag is toggled when the eye is behind and reaches it as
			// rev.
			if (evePos.z < 0)
			{
				angle = Math.Atan2(unitY.y, -unitY.x);
				if (Math.Cos(angle) >= 0 && flag == false ||
					Math.Cos(angle) < 0 && flag == true)
					tickShift = false;
				else
					tickShift = true;
				flag = !flag;
			}
			else
			{
				angle = Math.Atan2(unitY.y, unitY.x);
				if (Math.Cos(angle) >= 0 && flag == false ||
					Math.Cos(angle) < 0 && flag == true)
					tickShift = true;
				else
					tickShift = false;
			}
			bool	ticksDir = false;

			ticksDir = flag;
			DrawTicks(g, pen, matrix, Mat, bTextShift, tickShift, ticksDir);
		}


		/// <summary>
		/// Retrieve minimum value from source
		/// </summary>
		private double getDataMin()
		{
			// Any exception from the data source becomes NaN.
			try
			{
				return m_chart.ChartGroups[0].ChartData.GetMin(m_axisType);
			}
			catch
			{
				return Double.NaN;
			}
		}
		/// <summary>
		/// Retrieve maximum value from source
		/// </summary>
		private double getDataMax()
		{
			try
			{
				return m_chart.ChartGroups[0].ChartData.GetMax(m_axisType);
			}
			catch
			{
				return Double.NaN;
			}
		}

		#region Properties
		/// <summary>
		/// Setting Max always turns AutoMax off. A value at or below Min is rejected when Min is
		/// manual. When Min is automatic, Min becomes manual at value-1; for example, Max -5 gives
		/// Min -6. A value below the data maximum is replaced by the data maximum. Only a changed
		/// value triggers a recalculation.
		/// </summary>
		[
		C1Description("Gets or sets the maximum value of the axis"),
		RefreshProperties(RefreshProperties.Repaint),
		System.Xml.Serialization.XmlAttribute
		]
		public double Max
		{
			get
			{
				return m_max;
			}
			set
			{
				m_autoMax = false;
				if (m_max != value)
				{
					if (value <= m_min)
					{
						if (!m_autoMin)
						{
							return;
						}
						m_autoMin = false;
						m_min = value-1;
					}

					double valD = getDataMax();
					if (valD != Double.NaN && value < valD)
						m_max = valD;
					else
						m_max = value;

					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// VS Property editor support
		/// </summary>
		public bool ShouldSerializeMax()
		{
			return !AutoMax;
		}

		/// <summary>
		/// Mirror of Max: setting Min turns AutoMin off, a value at or above a manual Max is
		/// rejected, and an automatic Max becomes manual at value+1. A value above the data minimum
		/// is replaced by the data minimum.
		/// </summary>
		[
		C1Description("Gets or sets the minimum value of the axis"),
		RefreshProperties(RefreshProperties.Repaint),
		System.Xml.Serialization.XmlAttribute
		]
		public double Min
		{
			get
			{
				return m_min;
			}
			set
			{
				m_autoMin = false;
				if (m_min != value)
				{
					if (value >= m_max)
					{
						if (!m_autoMax)
						{
							return;
						}
						m_autoMax = false;
						m_max = value+1;
					}
					
					double valD = getDataMin();
					if (valD != Double.NaN && value > valD)
						m_min = valD;
					else
						m_min = value;

					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// VS Property editor support
		/// </summary>
		public bool ShouldSerializeMin()
		{
			return !AutoMin;
		}
		/// <summary>
		/// Automatic calculate tick majors.
		/// </summary>
		[
			DefaultValue(true),
			C1Description("Get or sets whether major tickmark values are calculated automatically"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public bool AutoMajor
		{
			get
			{
				return m_autoMajor;
			}
			set
			{
				m_autoMajor = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Automatic calculate tick minors.
		/// </summary>
		[
			DefaultValue(true),
			C1Description("Get or sets whether minor tickmark values are calculated automatically"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public bool AutoMinor
		{
			get
			{
				return m_autoMinor;
			}
			set
			{
				m_autoMinor = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets the distance between major tick marks
		/// </summary>
		[
			C1Description("Gets or sets the units between major tick marks"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public double UnitMajor
		{
			get
			{
				return m_major;
			}
			set
			{
				// Makes the major unit manual and pulls the minor unit down so it never exceeds
				// the major.
				m_major = value;
				m_autoMajor = false;
				if (m_minor > m_major)
				{
					// guarantees ticks are sound if UnitMinor is not modified.
					m_minor = m_major;
				}
				NotifyChanges();
			}
		}
		/// <summary>
		/// VS Property editor support
		/// </summary>
		public bool ShouldSerializeUnitMajor()
		{
			return !AutoMajor;
		}
		/// <summary>
		/// Gets or sets the distance between minor tick marks
		/// </summary>
		[
			C1Description("Gets or sets the units between minor tick marks"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public double UnitMinor
		{
			get
			{
				return m_minor;
			}
			set
			{
				// The minor unit is limited by the major unit only when the major is manual,
				// because an automatic major is recalculated anyway.
				m_minor = value;
				m_autoMinor = false;
				if (!m_autoMajor && m_minor > m_major)
				{
					// guarantees ticks are sound if UnitMajor is not modified.
					m_minor = m_major;
				}
				NotifyChanges();
			}
		}
		/// <summary>
		/// VS Property editor support
		/// </summary>
		public bool ShouldSerializeUnitMinor()
		{
			return !AutoMinor;
		}
		/// <summary>
		/// Get or sets whether the axis maximum value is calculated automatically.
		/// </summary>
		[
			DefaultValue(true),
			C1Description("Gets or sets whether the axis minimum value is calculated automatically"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public bool AutoMax
		{
			get
			{
				return m_autoMax;
			}
			set
			{
				// Turning the automatic maximum on recalculates it from the data; turning it off
				// keeps the current value.
				if (value != m_autoMax)
				{
					m_autoMax = value;
					if (value == true)
					{
						// calculate
						NotifyChanges();
					}
				}
			}
		}
		/// <summary>
		/// Get or sets whether the axis minimum value is calculated automatically.
		/// </summary>
		[
			DefaultValue(true),
			C1Description("Gets or sets whether the axis minimum value is calculated automatically"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public bool AutoMin
		{
			get
			{
				return m_autoMin;
			}
			set
			{
				// Turning the automatic minimum on recalculates it from the data; turning it off
				// keeps the current value.
				if (value != m_autoMin)
				{
					m_autoMin = value;
					if (value == true)
					{
						// calculate
						NotifyChanges();
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets tickmark label format.
		/// </summary>
		[
			DefaultValue(FormatEnum.NumericGeneral),
			C1Description("Gets or sets the annotation format"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public virtual FormatEnum AnnoFormat
		{
			get
			{
				return (FormatEnum)m_anno.AnnoFormat;
			}
			// A new format can change label widths and therefore the tick spacing, so parameters
			// and the view transformation are recalculated. The area is not invalidated here.
			set
			{
				m_anno.AnnoFormat = (AnnotationFormatEnum)value;
				calculateParameters();
				if (m_view != null)
					m_view.CalculateTransformation();
			}
		}
		/// <summary>
		/// Gets or sets tickmark format string, used with manual formats.
		/// </summary>
		[
			DefaultValue(""),
			C1Description("Gets or sets the annotation format string used with manual formats"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public virtual string AnnoFormatString
		{
			get
			{ 
				return m_anno.AnnoFormatString;
			}
			set
			{
				// The format string feeds the label text and widths, so parameters and the view
				// transformation are recalculated.
				m_anno.AnnoFormatString = value;
				this.calculateParameters();
				if (m_view != null)
					m_view.CalculateTransformation();
			}
		}
		/// <summary>
		/// Determines whether the axis is visible.
		/// </summary>
		[
			DefaultValue(true),
			C1Description("Is axis visible"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public bool Visible
		{
			get
			{
				return m_visible;
			}
			set
			{
				m_visible = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Determines whether the axis tickmark values are rotated.
		/// </summary>
		[
			DefaultValue(false),
			C1Description("Is axis annotation rotated"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public bool AnnoRotated
		{
			get
			{
				return m_vertical;
			}
			set
			{
				// Shares m_vertical with the internal Vertical property, but this setter
				// recalculates the layout directly instead of calling NotifyChanges.
				m_vertical = value;
				calculateParameters();
				if (m_view != null)
					m_view.CalculateTransformation();
			}
		}
		/// <summary>
		/// Determines whether the axis tickmark values are rotated vertically.
		/// </summary>
		[
			DefaultValue(false),
			C1Description("Is axis annotation vertical"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute,
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal bool Vertical
		{
			get
			{
				return m_vertical;
			}
			set
			{
				m_vertical = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets the text for the axis title.
		/// </summary>
		[
			Browsable(false), 
			EditorBrowsable(EditorBrowsableState.Never), 
			C1Description("Axis title."),
			RefreshProperties(RefreshProperties.Repaint),
			DefaultValue(""),
			System.Xml.Serialization.XmlAttribute
		]
		public string Text
		{
			get
			{ 
				return m_text;
			}
			set
			{
				// The title only changes the view transformation; tick parameters do not depend on
				// it.
				m_text = value;
				if (m_view != null)
					m_view.CalculateTransformation();
			}
		}
		/// <summary>
		/// Gets or sets the text for the axis title.
		/// </summary>
		[
			C1Description("Axis title."),
			RefreshProperties(RefreshProperties.Repaint),
			DefaultValue(""),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			System.Xml.Serialization.XmlAttribute
		]
		public string Title
		{
			get
			{ 
				// Alias of Text; both read and write m_text.
				return this.Text;
			}
			set
			{
				this.Text = value;
			}
		}

		/// <summary>
		/// Determines position of axis' tickmarks and title.
		/// </summary>
		[
			DefaultValue(AnnoPositionEnum.Both),
			C1Description("Determines position of axis annotation and text."),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public AnnoPositionEnum AnnoPosition
		{
			get
			{
				return m_annoPos;
			}
			set
			{
				// Changes which of the two annotation edges receive labels and the title.
				m_annoPos = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Show whether the provided value is between the axis max and min.
		/// </summary>
		internal bool IsValid(double val)
		{
			// Inclusive at both ends; NaN always fails.
			return (val >= m_min && val <= m_max);
		}
		/// <summary>
		/// Determines whether to draw the greater major gridlines behind the bars for data.
		/// </summary>
		[
			Browsable(false), 
			EditorBrowsable(EditorBrowsableState.Never), 
			DefaultValue(false), 
			C1Description("Axis grid across X."),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public bool GridX
		{
			get
			{
				return m_gridX;
			}
			set
			{
				// A grid across the axis's own direction has no meaning, so the X axis ignores
				// GridX; GridY and GridZ do the same for their axes.
				if (m_axisType != AxisTypeEnum.AxisX)
				{
					m_gridX = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Determines whether to draw the greater major gridlines behind the bars for data.
		/// </summary>
		[
			Browsable(false), 
			EditorBrowsable(EditorBrowsableState.Never), 
			DefaultValue(false), 
			C1Description("Axis grid across Y"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public bool GridY
		{
			get
			{
				return m_gridY;
			}
			set
			{
				if (m_axisType != AxisTypeEnum.AxisY)
				{
					m_gridY = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Determines whether to draw the greater major gridlines behind the bars for data.
		/// </summary>
		[
			Browsable(false), 
			EditorBrowsable(EditorBrowsableState.Never), 
			DefaultValue(false),
			C1Description("Axis grid across Z"),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute
		]
		public bool GridZ
		{
			get
			{
				return m_gridZ;
			}
			set
			{
				if (m_axisType != AxisTypeEnum.AxisZ)
				{
					m_gridZ = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Gets or sets the axis gridlines styles.
		/// </summary>
		[
			Browsable(false), 
			EditorBrowsable(EditorBrowsableState.Never), 
			C1Description("Axis grid style"),
			RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DLineStyle GridStyle
		{
			get
			{
				// Re-attaches the style to this axis on every read so edits through it reach this
				// axis.
				if (m_lineStyle != null)
				{
					m_lineStyle.SetOwner(this);
				}
				return m_lineStyle;
			}
			set 
			{
				m_lineStyle = value;
				if (m_lineStyle != null)
				{
					m_lineStyle.SetOwner(this);
				}
				NotifyChanges();
			}
		}
		/// <summary>
		/// Indicates whether gridStyle should be serialized at runtime or not.
		/// </summary>
		/// <returns>A value indicating whether or not it should be serialized.</returns>
		[
			Browsable(false), 
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeGridStyle()
		{
			// Reads m_lineStyle directly, so a null style set through GridStyle would throw here.
			return !m_lineStyle.isDefault;
		}
		/// <summary>
		/// Represents a Chart3DAxisLabelsCollection. Only if AnnoMethod is set to ValueLabels, the labels will be drawn.
		/// </summary>
		[
			Browsable(false), 
			EditorBrowsable(EditorBrowsableState.Never), 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
			C1.Win.C1ChartBase.CollectionElementType(typeof(Chart3DAxisLabel))
		]
		public Chart3DAxisLabelsCollection Labels
		{
			get
			{
				// Same collection as ValueLabels.
				return m_labels;
			}
		}
		/// <summary>
		/// Gets axis value labels collection.
		/// </summary>
		[
			C1Description("Gets axis value labels collection."),
			RefreshProperties(RefreshProperties.Repaint),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Chart3DAxisLabelsCollection ValueLabels
		{
			get
			{
				return m_labels;
			}
		}
		/// <summary>
		/// Determines whether to draw dataLabels or values for axis tickmarks.
		/// </summary>
		[
			DefaultValue(AnnotationMethodEnum.Values),
			C1Description("Method of axis annotation."),
			RefreshProperties(RefreshProperties.Repaint),
			System.Xml.Serialization.XmlAttribute,
			TypeConverter(typeof(AnnoMethodTypeConverter))
		]
		public AnnotationMethodEnum AnnoMethod
		{
			get
			{
				return m_annoMethod;
			}
			set
			{
				// Data labels are refused for the Z axis, which has no row or column labels.
				if (value == AnnotationMethodEnum.DataLabels && m_axisType == AxisTypeEnum.AxisZ)
					return;
				m_annoMethod = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets the axis major grid.
		/// </summary>
		[
			C1Description("Gets the axis grid."),
			RefreshProperties(RefreshProperties.Repaint),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Chart3DGridLines MajorGrid
		{
			get
			{
				return m_grid;
			}
		}
		#endregion

		/// <summary>
		/// Estimates the widest annotation in characters, at least 1. ValueLabels counts the
		/// in-range labels. Values compares the formatted minimum and maximum. DataLabels keeps 1.
		/// </summary>
		internal int getMaxAnnoWidth()
		{
			int iWid = 1;
			switch (m_annoMethod)
			{
				case AnnotationMethodEnum.ValueLabels:
					foreach (Chart3DAxisLabel label in Labels)
					{
						if (IsValid(label.AxisValue) == true)
						{
							if (label.Text.Length > iWid)
								iWid = label.Text.Length;
						}
					}
				break;
				case AnnotationMethodEnum.Values:
					iWid = Math.Max(
						m_anno.getAnnoFormatString(m_min).Length, 
						m_anno.getAnnoFormatString(m_max).Length);
				break;
			}
			return iWid;
		}
		/// <summary>
		/// Rounds to the given number of significant digits. For the exponent the decimal logarithm
		/// is truncated toward zero. For example, 0.30000000000000004 with 12 digits has exponent
		/// 0, so p is 11, and the result is 0.3. Zero and NaN pass through. An infinite or NaN
		/// result falls back to the input.
		/// </summary>
		private static double roundToSignificance(double value, int digits)
		{
			if (value == 0 || Double.IsNaN(value))
				return value;
			double baseVal = value;
			bool b = value < 0;
			if (value < 0)
				value = -value;
			double f = Math.Log10(value);
			f = f > 0 ? Math.Floor(f) : Math.Ceiling(f);
			int p = digits - 1 - (int)f;

			value = Math.Round(value * Math.Pow(10, p)) * Math.Pow(10, -p);
			if (b == true)
				value = -value;
			if (!Double.IsInfinity(value) && !Double.IsNaN(value))
				return value;
			else
				return baseVal;
		}
		//two functions, round floor and ceil, must not change the sign.
		//they are only meant to round to the right number of decimals.
		private static double PrecCeil(int prec, double val)
		{
			// Rounds up to a multiple of 10^prec while keeping the sign; negative input is
			// mirrored through PrecFloor. For example, PrecCeil(-1, 2.34) gives 2.4 and
			// PrecCeil(-1, -2.34) gives -2.3. roundToSignificance removes binary noise from the
			// product.
			if (val < 0)
				return -PrecFloor(prec, -val);
			double p = Math.Pow(10.0, prec);
			return roundToSignificance(Math.Ceiling(val / p) * p, 12);
		}
		private static double PrecFloor(int prec, double val)
		{
			// Rounds down to a multiple of 10^prec, mirroring through PrecCeil for negative input;
			// PrecFloor(-1, 2.34) gives 2.3.
			if (val < 0)
				return -PrecCeil(prec, -val);
			double p = Math.Pow(10.0, prec);
			return roundToSignificance(Math.Floor(val / p) * p, 12);
		}

		/// <summary>
		/// Recalculates the axis minimum, maximum, and tickmark values and determines the axis annotation format.
		/// </summary>
		internal void calculateParameters()
		{
			// Does nothing until the axis is bound to a chart that has at least one chart group.
			if (m_chart == null || m_chart.ChartGroups.ChartGroupsCollection.Count == 0)
				return;
			bool bTime = isTimeFormat;
			double dEps = 0.000000000001;
			// An automatic end with no data falls back to 0 when the other end is automatic too.
			// Otherwise it sits one unit away from the manual end; for the maximum the gap is the
			// larger of 1 and 2e-12 times the minimum.
			if (m_autoMin == true)
			{
				if (m_chart.ChartGroups[0].ChartData == null)
					m_min = Double.NaN;
				else
					m_min = m_chart.ChartGroups[0].ChartData.GetMin(m_axisType);
				if (Double.IsNaN(m_min) == true)
				{
					if  (m_autoMax == true)
						m_min = 0;
					else
						m_min = m_max - 1;
				}
			}
			if (m_autoMax == true)
			{
				if (m_chart.ChartGroups[0].ChartData == null)
					m_max = Double.NaN;
				else
					m_max = m_chart.ChartGroups[0].ChartData.GetMax(m_axisType);
				if (Double.IsNaN(m_max) == true)
				{
					if (m_autoMin == true)
						m_max = 0;
					else
						m_max = m_min + Math.Max(1, m_min*dEps*2);
				}
			}
			// A zero-width range is widened by 1e-12 of its value on each side. A range of 0..0
			// stays and is handled further down.
			if (m_min == m_max)
			{
				double	dMod = m_min*dEps;
				m_min -= dMod;
				m_max += dMod;
			}

			double timeUnit = 0;
			string	format = null;
			// For time formats a blank DateManual format gets a default string chosen from the
			// range, and timeUnit is the basic time step for that format.
			m_anno.DefaultAnnoFormatString = "";
			if (bTime == true)
			{
				format = AnnoFormatString;
				if ((AnnoFormat == FormatEnum.DateManual) && format.Length == 0)
				{
					format = TimeAxis.GetTimeDefaultFormat(m_max, m_min);
					m_anno.DefaultAnnoFormatString = format;
				}
				timeUnit = TimeAxis.NiceTimeUnit(0, (AnnotationFormatEnum)AnnoFormat, format);
			}
			double DataRange = (m_max - m_min);
			// m_prec is the decimal precision used below to round the automatic ends outward.
			m_prec = C1.Win.C1ChartBase.baseChartUtils.NicePrecision(DataRange);

			// Automatic ends are pushed outward only. Numeric ends go to the next multiple of
			// 10^-m_prec, and time ends go to a whole time unit. The maximum steps up one unit
			// when rounding went below it.
			if (m_autoMax == true)
			{
				if (bTime == true)
				{
					double t = TimeAxis.RoundTime(m_max, (double)timeUnit, true);
					if (t < m_max)
						t += (double)timeUnit;
					if (t > m_max)
						m_max = t;
				}
				else
				{
					double dVal = PrecCeil(-m_prec, m_max);
					if (!Double.IsNaN(dVal) && !Double.IsInfinity(dVal))
						m_max = dVal;
				}
			}
			if (m_autoMin == true)
			{
				if (bTime == true)
				{
					double t = TimeAxis.RoundTime(m_min, timeUnit, false);
					if (t < m_min)
						m_min = t;
				}
				else
					m_min = PrecFloor(-m_prec, m_min);
			}
			// If rounding left a range that is negligible against the minimum, both ends move out
			// by half the pre-rounding range; otherwise the range is refreshed from the rounded
			// ends.
			if (Math.Abs(m_max - m_min) < Math.Abs(m_min*dEps))
			{
				m_max = m_max + Math.Abs(DataRange)/2;
				m_min = m_min - Math.Abs(DataRange)/2;
			}
			else
			{
				DataRange = (m_max - m_min);
			}
			// A range of 0..0 is given a default of -0.5..0.5.
			if (m_max == 0 && m_min == 0)
			{
				m_max = 0.5;
				m_min = -0.5;
			}

			// The number of divisions comes from 2 divided by the scaled axis font size. Unrotated
			// labels also multiply the size by the widest label's character count. The range per
			// division then sets m_tprec, kept between 0 and 14. It also picks a rounded major
			// unit: for time formats never smaller than timeUnit, for numbers the first of three
			// NiceNumber or NiceTickNumber candidates that covers the division. With no divisions
			// one major spans the whole range.
			if (m_autoMajor == true)
			{
				int		iDivs = 0;
				if (m_vertical == true)
				{
					iDivs = C1.Win.C1ChartBase.baseChartUtils.AsInt(2/(m_view.AxisFont.Size*m_view.fontScale));
				}
				else
				{
					iDivs = C1.Win.C1ChartBase.baseChartUtils.AsInt(2/(m_view.AxisFont.Size*m_view.fontScale*this.getMaxAnnoWidth()));
				}
				if (iDivs > 0)
				{
					DataRange /= iDivs;
					m_tprec = Math.Abs(C1.Win.C1ChartBase.baseChartUtils.NicePrecision(DataRange));
					if (m_tprec < 0)
						m_tprec = 0;
					if (m_tprec > 14)
						m_tprec = 14;

					if (bTime == true)
					{
						if (DataRange < timeUnit)
							m_major = timeUnit;
						else
							m_major = TimeAxis.NiceTimeUnit(DataRange, (AnnotationFormatEnum)AnnoFormat, format);
					}
					else
					{
						m_major = C1.Win.C1ChartBase.baseChartUtils.NiceNumber(2*DataRange, -m_prec, true);
						if (m_major < DataRange)
						{
							m_major = C1.Win.C1ChartBase.baseChartUtils.NiceNumber(DataRange, -m_prec+1, false);
						}
						if (m_major < DataRange)
						{
							m_major = C1.Win.C1ChartBase.baseChartUtils.NiceTickNumber(DataRange);
						}
					}
				}
				else
				{
					m_major = m_max - m_min;
				}
			}
			if (m_autoMinor == true)
			{
				// Automatic minors always split each major in two.
				m_minor = m_major / 2;
			}
			// Passes the final minimum and range to the view, which scales this axis's data
			// coordinates.
			m_view.SetScale(m_axisType, m_min, (m_max-m_min));
		}
		internal SizeF getAxisSize(Graphics g)
		{
			// The title height plus the annotation extent (its width when labels are rotated) is
			// enlarged by 30%, and the tick margin is added. The width is never less than 2.
			SizeF	sz1 = getAnnoSize(g);
			SizeF	sz2 = m_view.MeasureString(g, Text, m_view.AxisTitleFont);
			if (m_vertical == true)
			{
				sz2.Height = 1.3f*(sz2.Height + sz1.Width) + tickMargin;
			}
			else
			{
				sz2.Height = 1.3f*(sz2.Height + sz1.Height) + tickMargin;
			}
			sz2.Width = Math.Max(sz2.Width, 2);
			return sz2;
		}
		/// <summary>
		/// Returns the largest width and height of any label the current method would draw, or an
		/// empty size when there are none.
		/// </summary>
		SizeF	getAnnoSize(Graphics g)
		{
			SizeF	size = SizeF.Empty;
			SizeF	sz0 = SizeF.Empty;
			switch (m_annoMethod)
			{
			
				case AnnotationMethodEnum.Values :
					// Measures the outermost major tick values, the highest multiple of the major
					// unit not above Max and the lowest not below Min. The extra "0," prefix pads
					// each string. For example, major 0.5 and Max 1.2 measure the label for 1.0.
					double valH = m_major*Math.Floor(m_max/m_major);
					double valL = m_major*Math.Ceiling(m_min/m_major);
					size = m_view.MeasureString(g, "0," + m_anno.getAnnoFormatString(valH), m_view.AxisFont);
					SizeF	sz1 = m_view.MeasureString(g, "0," + m_anno.getAnnoFormatString(valL), m_view.AxisFont);
					if (sz1.Width > size.Width)
						size.Width = sz1.Width;
					if (sz1.Height > size.Height)
						size.Height = sz1.Height;
					break;
				case AnnotationMethodEnum.ValueLabels:
					foreach (Chart3DAxisLabel label in Labels)
					{
						if (IsValid(label.AxisValue) == true)
						{
							sz0 = m_view.MeasureString(g, label.Text, m_view.AxisFont);
							if (sz0.Width > size.Width)
								size.Width = sz0.Width;
							if (sz0.Height > size.Height)
								size.Height = sz0.Height;
						}
					}
					break;
				// Uses the same label selection as the DataLabels branch of DrawTicks, so the
				// measured size matches what is drawn.
				case AnnotationMethodEnum.DataLabels:

					double	valD;
					Chart3DData	chartD = this.m_chart.ChartGroups[0].ChartData;
					Chart3DDataSetGrid set = null;
					if (chartD.Set is Chart3DDataSetGrid)
						set = (Chart3DDataSetGrid)chartD.Set;
					if (set != null)
					{
						if (m_axisType == AxisTypeEnum.AxisY)
						{
							foreach (Chart3DDataLabel label in m_chart.ChartGroups.RowLabels)
							{
								valD = set.GetRowValueInternal(label.Index);
								if (IsValid(valD) && label.Text.Equals(string.Empty) == false)
								{
									sz0 = m_view.MeasureString(g, label.Text, m_view.AxisFont);
									if (sz0.Width > size.Width)
										size.Width = sz0.Width;
									if (sz0.Height > size.Height)
										size.Height = sz0.Height;
								}
							}
						}
						else if (m_axisType == AxisTypeEnum.AxisX)
						{
							foreach (Chart3DDataLabel label in m_chart.ChartGroups.ColumnLabels)
							{
								valD = set.GetColumnValueInternal(label.Index);
								if (IsValid(valD) && label.Text.Equals(string.Empty) == false)
								{
									sz0 = m_view.MeasureString(g, label.Text, m_view.AxisFont);
									if (sz0.Width > size.Width)
										size.Width = sz0.Width;
									if (sz0.Height > size.Height)
										size.Height = sz0.Height;
								}
							}
						}
					}
					break;
			}
			return size;
		}
		/// <summary>
		/// Forces a recalculation and redraw of the Axis.
		/// </summary>
		[
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public void NotifyChanges()
		{
			// Does nothing before SetOwner has supplied an area.
			if (m_area != null)
			{
				calculateParameters();
				m_area.Invalidate();
			}
		}

		/// <summary>
		/// True when every setting matches its default: all automatic flags on, visible, no grids,
		/// unrotated, no labels, an empty title, a default line style, Values annotation at Both,
		/// the NumericGeneral format with no format string, and no annotation rotation.
		/// </summary>
		internal bool IsDefault()
		{
			return m_autoMajor && m_autoMin && m_autoMax && m_autoMinor && m_visible &&
				!m_gridX && !m_gridY && !m_gridZ && !m_vertical &&
				m_labels.Count == 0 && m_text.Length == 0 && m_lineStyle.isDefault &&
				m_annoMethod == AnnotationMethodEnum.Values &&
				m_annoPos == AnnoPositionEnum.Both &&
				m_anno.AnnoFormat == AnnotationFormatEnum.NumericGeneral &&
				m_anno.AnnoFormatString.Length == 0 &&
				m_anno.AnnotationRotation == 0;
		}

		#region Private implementation
		/// <summary>
		/// iVert holds edge vertex pairs from SetOwner. iAnnoEdge and iGridEdge hold indices into
		/// iVert found in the back pass of Draw. DrawAxis and drawGrid read them afterwards.
		/// </summary>
		int[]	iVert = new int[8];
		int[]	iAnnoEdge = new int[2];
		int[]	iGridEdge = new int[2];
		C1Chart3D	m_chart = null; //!< main control
		Chart3DView m_view = null; //!< 3D view transformation
		Chart3DArea m_area = null; //!< chart area
		AxisTypeEnum m_axisType = AxisTypeEnum.AxisX; //!< axis of this instance
		float tickMargin = 0; //!< tick gap from the extreme value of tickmarks

		private	bool	m_autoMax = true;
		private	bool	m_autoMin = true;
		private double	m_max = 1;
		private double	m_min = -1;
		private	bool	m_autoMajor = true;
		private	bool	m_autoMinor = true;
		private	double	m_major = 0.0;
		private	double	m_minor = 0.0;
		private int		m_prec = 1;
		private int		m_tprec = 1;
		private float	m_tickLen = 0.05f;
		private	bool	m_visible = true;
		private	bool	m_gridX = false;
		private	bool	m_gridY = false;
		private	bool	m_gridZ = false;
		bool	m_vertical = false;
		string	m_text = "";
		Chart3DGridLines m_grid; //!< major grids
		C1.Win.C1ChartBase.baseChartAnnotation m_anno = new C1.Win.C1ChartBase.baseChartAnnotation();
		Chart3DLineStyle	m_lineStyle = null;
		AnnoPositionEnum m_annoPos = AnnoPositionEnum.Both;
		
		/// <summary>
		/// _iCur and bDrawText are set in Draw just before each DrawAxis call. They tell the tick,
		/// label and grid helpers which edge is current and whether it carries text.
		/// </summary>
		int		_iCur;
		bool bDrawText = true;
		private const double Pi = 3.1415926535897931;
		private const double PiDiv2 = 1.5707963267948966;
		#endregion				
	}
}
