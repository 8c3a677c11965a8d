/*
 * Positions and hit-tests points that each carry an X value and two Y values, at indices 1 and 2
 * of their extended data. A point's chart position is its X together with the midpoint of its two
 * Y values. Its rectangle is centred there, spanning the Y values in one direction and a line or
 * symbol width in the other. getNearestDataPoint measures in pixels for XandYCoord but in data
 * units for XCoord and YCoord. Those data-unit distances are turned into pixels through the axis
 * scale at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Chart
{
    internal class hiLoCache : xyCache
    {
        internal hiLoCache(ChartPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
        }

        /// <summary>
        /// Returns X and the midpoint of the two Y values; for example, 10 and 4 give Y = 7. A
        /// hidden series or a hole in any of the three values gives nopointd. Indices 0 to 2 are
        /// read without a length check, so the extended data must hold at least three values.
        /// </summary>
        public override PointD getChartDataPoint(int seriesIndex, int pointIndex)
        {
            PointD chartpoint = nopointd;

            ChartDataSeries s = getChartSeries(seriesIndex);
            if (isDisplayedSeries(s))
            {
                double[] xyvalues = s.getExtendedPointData(pointIndex);

                if (!s.IsHole(xyvalues[0]) && !s.IsHole(xyvalues[1]) && !s.IsHole(xyvalues[2]))
                {
                    chartpoint.X = xyvalues[0];
                    chartpoint.Y = 0.5 * (xyvalues[1] + xyvalues[2]);
                }
            }
            return chartpoint;
        }

        /// <summary>
        /// Builds the pixel rectangle centred on X and the mid Y. Its length is the gap between the
        /// Y values times the scale, rounded. Its thickness is the series line thickness, or a
        /// symbol-based width when more than three values are present. A hidden series or a hole
        /// gives an empty rectangle.
        /// </summary>
        public override RectangleF getRectFromDataIndex(int seriesIndex, int pointIndex)
        {
            RectangleF rc = Rectangle.Empty;

            ChartDataSeries s = getChartSeries(seriesIndex);
            if (isDisplayedSeries(s))
            {
                double[] xyvalues = s.getExtendedPointData(pointIndex);
                if (!s.IsHole(xyvalues[0]) && !s.IsHole(xyvalues[1]) && !s.IsHole(xyvalues[2]))
                {
                    int nvalues = xyvalues.Length;
                    
                    double unsizedv = 0, unsizedh = 0, borderx = 0, bordery = 0;
                    int bordersize = s.LineStyle.m_thickness;
                    // HiLoOpenClose adds twice the symbol size to the line thickness, while other
                    // types use the symbol size alone. With thickness 1 and symbol size 5 this
                    // gives 11 or 5.
                    if (nvalues > 3)        //have symbol only if enough values to draw OHLC/HLC symbol...
                    {
                        if (m_group.ChartType.Equals(Chart2DTypeEnum.HiLoOpenClose))
                        {
                            bordersize += 2 * s.SymbolStyle.Size;
                        }
                        else
                        {
                            // ignore the line style thickness!
                            bordersize = s.SymbolStyle.Size;
                        }
                    }
                    // Inverted charts draw X vertically. The Y values therefore set the width
                    // through m_xscale, and the X value sets the vertical centre through m_yscale.
                    if (m_inverted)
                    {
                        unsizedv = bordersize;
                        unsizedh = Math.Round(Math.Abs((xyvalues[1] - xyvalues[2]) * m_xscale));
                        borderx = 0.5 * (xyvalues[1] + xyvalues[2]) * m_xscale + m_xtrans;
                        bordery = xyvalues[0] * m_yscale + m_ytrans;
                    }
                    else
                    {
                        // Abs keeps the length positive whatever the scale's sign: values 10 and 4
                        // with m_yscale -5 give |6 × -5| = 30 pixels.
                        unsizedv = Math.Round(Math.Abs((xyvalues[1] - xyvalues[2]) * m_yscale));
                        unsizedh = bordersize;
                        borderx = xyvalues[0] * m_xscale + m_xtrans;
                        bordery = 0.5 * (xyvalues[1] + xyvalues[2]) * m_yscale + m_ytrans;
                    }
                    // Subtracts half of each size from the centre; with width 11 and height 30,
                    // the corner lies 5.5 left of and 15 above the centre.
                    rc = new RectangleF((float)(borderx - unsizedh / 2), (float)(bordery - unsizedv / 2), (float)unsizedh, (float)unsizedv);
                }
            }
            return rc;
        }

        /// <summary>
        /// Searches displayed series, limited to seriesIndex when it is in range. A point is
        /// considered only if it has at least three values, no holes, and passes inPlotRange. Ties
        /// keep the first point found, and no polyList pass follows.
        /// </summary>
        public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, ref int seriesIndex, out int pointIndex, out int distance)
	    {
            bool found = false;
            pointIndex = -1;
            distance = -1;

		    PointD dataPoint = PointD.Empty;
		    // For XCoord and YCoord the cursor is converted once to data coordinates; XandYCoord
		    // stays in pixels.
		    if (focus != CoordinateFocusEnum.XandYCoord)
                dataPoint = getDataCoordFromCoord(x, y);
		    double mindist = double.MaxValue;

		    double curdist = 0.0,
			       highdist = 0.0, lowdist = 0.0;
		    int end = _seriesList.Count;
		    int si = 0;
		    if(seriesIndex >= 0 && seriesIndex < end)
		    {
			    si = seriesIndex;
			    end = seriesIndex + 1;
		    }

		    for(; si < end; si++)
		    {
			    ChartDataSeries ds = _seriesList[si];
                if (isDisplayedSeries(ds))
                {
                    int n = ds.m_cpdata.Count;
                    double[] xyvalues;
                    for (int i = 0; i < n; i++)
                    {
                        xyvalues = ds.getExtendedPointData(i);

                        if (xyvalues.Length > 2 && !ds.IsHole(xyvalues[0]) && !ds.IsHole(xyvalues[1]) && !ds.IsHole(xyvalues[2]) && inPlotRange(xyvalues[0], xyvalues[1], xyvalues[2]))
                        {
                            switch (focus)
                            {
                                case CoordinateFocusEnum.XandYCoord:
                                    // Log axes are applied first, mapping non-positive values to
                                    // 0. The values are then scaled to pixels, and the distance is
                                    // taken to the segment joining the two Y values at the point's
                                    // X. The segment lies horizontally when inverted.
                                    if (m_xlog)
                                    {
                                        xyvalues[0] = (xyvalues[0] > 0) ? MathLogWithBaseX(xyvalues[0]) : 0;
                                    }
                                    if (m_ylog)
                                    {
                                        xyvalues[1] = (xyvalues[1] > 0) ? MathLogWithBaseY(xyvalues[1]) : 0;
                                        xyvalues[2] = (xyvalues[2] > 0) ? MathLogWithBaseY(xyvalues[2]) : 0;
                                    }

                                    if (m_inverted)
                                    {
                                        xyvalues[0] = xyvalues[0] * m_yscale + m_ytrans;
                                        xyvalues[1] = xyvalues[1] * m_xscale + m_xtrans;
                                        xyvalues[2] = xyvalues[2] * m_xscale + m_xtrans;
                                        curdist = minDistanceToSegment(xyvalues[1], xyvalues[0], xyvalues[2], xyvalues[0], x, y);
                                    }
                                    else
                                    {
                                        xyvalues[0] = xyvalues[0] * m_xscale + m_xtrans;
                                        xyvalues[1] = xyvalues[1] * m_yscale + m_ytrans;
                                        xyvalues[2] = xyvalues[2] * m_yscale + m_ytrans;
                                        curdist = minDistanceToSegment(xyvalues[0], xyvalues[1], xyvalues[0], xyvalues[2], x, y);
                                    }
                                    break;
                                case CoordinateFocusEnum.XCoord:
                                    curdist = Math.Abs(xyvalues[0] - dataPoint.X);
                                    break;
                                case CoordinateFocusEnum.YCoord:
                                    // The distance is 0 when the cursor's data Y lies between the
                                    // two values, in either order. Otherwise it is the gap to the
                                    // nearer value; for example, values 4 and 10 with Y 12 give 2.
                                    if ((xyvalues[2] <= dataPoint.Y && dataPoint.Y <= xyvalues[1]) ||
                                        (xyvalues[1] <= dataPoint.Y && dataPoint.Y <= xyvalues[2]))
                                        curdist = 0;
                                    else
                                    {
                                        highdist = Math.Abs(xyvalues[1] - dataPoint.Y);
                                        lowdist = Math.Abs(xyvalues[2] - dataPoint.Y);
                                        if (highdist < lowdist)
                                            curdist = highdist;
                                        else
                                            curdist = lowdist;
                                    }
                                    break;
                            }

                            if (curdist < mindist)
                            {
                                seriesIndex = si;
                                pointIndex = i;
                                mindist = curdist;
                                found = true;
                            }
                        }
                    }
                }
            }
		    if(found)
		    {
                // Data-unit results are converted with the scale of the screen direction the axis
                // is drawn along, so X uses m_yscale when inverted. Abs handles negative scales:
                // 0.4 units at scale 50 give 20 pixels. XandYCoord results are already in pixels.
                switch (focus)
                {
                    case CoordinateFocusEnum.XCoord:
                        if (m_inverted)
                        {
                            mindist = Math.Abs((double)m_yscale * mindist);
                        }
                        else
                            mindist = Math.Abs((double)m_xscale * mindist);
                        break;
                    case CoordinateFocusEnum.YCoord:
                        if (m_inverted)
                            mindist = Math.Abs((double)m_xscale * mindist);
                        else
                            mindist = Math.Abs((double)m_yscale * mindist);
                        break;
                }
                distance = (int)Math.Round(mindist);
		    }
            return found;
	    }

    }
}
