/*
 * Splits one grid cell into contour segments and filled regions by the marching squares method.
 * CreateContour takes a cell's four corner positions and values and a single level. It codes which
 * corners reach that level and returns crossing segments plus polygons covering the part at or
 * above it. CreateIsobands3D does the same for the band between two levels on 3D points: it codes
 * each corner as below, inside or above the band, and returns band polygons as Zone objects. In
 * both methods the average of the four corners settles saddle cells, and every crossing point
 * comes from linear interpolation in the Approximate overloads.
 */
using System.Drawing;

namespace C1.Win.C1Chart3D
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state and may come in any order.
    /// Corner parameters follow the order p00, p01, p11, p10, which the full-cell polygon uses as
    /// its boundary walk. The cell's sides are therefore 00–01, 01–11, 11–10 and 10–00, and every
    /// crossing below is computed on one of these four sides.
    /// </summary>
    class MarchingSquares
    {
        /// <summary>
        /// Returns a new result for one cell. Contour receives crossing points in consecutive
        /// pairs, each pair lying on two different sides of the cell. Zones receives polygons
        /// covering the part of the cell whose values are at or above level. A corner value exactly
        /// equal to level counts as at or above.
        /// </summary>
        public static MarchingSquaresResult CreateContour(PointF p00, PointF p01, PointF p11, PointF p10, double g00, double g01, double g11, double g10, double level)
        {
            // A fresh result per call; code 0 returns it with both lists still empty.
            MarchingSquaresResult result = new MarchingSquaresResult();

            // Each corner whose value is at least level adds its own bit: p00 adds 1, p01 adds 2,
            // p11 adds 4 and p10 adds 8, so id runs from 0 to 15. Example: g00=5, g01=1, g11=7,
            // g10=2 with level 4 sets the bits for p00 and p11, so id is 5.
            int a = (g00 < level ? 0 : 1);
            int b = (g01 < level ? 0 : 2);
            int c = (g11 < level ? 0 : 4);
            int d = (g10 < level ? 0 : 8);
            int id = a + b + c + d;

            // Set only when a saddle code is swapped below. The swapped case then takes its branch
            // that draws two separate corner triangles instead of one band joining opposite
            // corners.
            bool ambiguous = false;

            // Codes 5 and 10 are saddles: diagonal corners agree while neighbouring corners
            // differ, so the corner values alone cannot tell whether the two inside corners
            // connect across the cell.
            if (id == 5 || id == 10)
            {
                // The mean of the four corners stands in for the value at the cell centre.
                // Continuing the example, (5+1+2+7)/4 = 3.75 is below 4, so the two inside corners
                // p00 and p11 are treated as disconnected.
                double av = (g00 + g01 + g10 + g11) / 4;

                if (id == 5 && av < level)
                {
                    // Swapping to the opposite saddle keeps all four side crossings the same. Case
                    // 10's ambiguous branch then builds triangles around p11 and p00, which are
                    // the corners inside under the original code 5.
                    id = 10;
                    ambiguous = true;
                }
                else if (id == 10 && av < level)
                {
                    // The same swap the other way: a code 10 with a low centre goes to case 5. Its
                    // ambiguous branch builds triangles around p10 and p01, the corners inside
                    // under code 10.
                    id = 5;
                    ambiguous = true;
                }
            }

            // Codes pair up as complements: 1 and 14, 2 and 13, 3 and 12, 4 and 11, 6 and 9, 7 and
            // 8. Both members of a pair compute the same two crossings and add the same segment.
            // They differ only in which side of that segment becomes the zone polygon.
            switch (id)
            {
                // No side crosses level, so only the full quadrilateral is added and Contour stays
                // empty.
                case 15:
                    // all corners inside
                    result.Zones.Add(new PointF[] { p00, p01, p11, p10 });
                    break;
                case 1:
                    // Only p00 reaches level, so the level crosses sides 00–10 and 00–01. Example:
                    // p00=(0,0), p10=(9,3), g00=6, g10=3, level 4 gives a fraction of 0.667 from
                    // p00, which places pp1 at (6,2).
                    PointF pp1 = Approximate(p00, p10, g00, g10, level);
                    PointF pp0 = Approximate(p00, p01, g00, g01, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp0);

                    // The triangle cuts off corner p00 along the segment just added.
                    result.Zones.Add(new PointF[] { pp1, pp0, p00 });
                    break;
                case 14:
                    pp1 = Approximate(p00, p10, g00, g10, level);
                    pp0 = Approximate(p00, p01, g00, g01, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp0);

                    // Complement of code 1: the segment is the same, but the zone is the pentagon
                    // of the other three corners.
                    result.Zones.Add(new PointF[] { pp1, pp0, p01, p11, p10 });
                    break;
                case 2:
                    // Only p01 reaches level; the crossings on sides 00–01 and 01–11 bound a
                    // triangle at p01.
                    pp0 = Approximate(p00, p01, g00, g01, level);
                    PointF pp2 = Approximate(p01, p11, g01, g11, level);
                    result.Contour.Add(pp0);
                    result.Contour.Add(pp2);

                    result.Zones.Add(new PointF[] { pp0, pp2, p01 });
                    break;
                case 13:
                    // Complement of code 2: the pentagon keeps every corner except p01.
                    pp0 = Approximate(p00, p01, g00, g01, level);
                    pp2 = Approximate(p01, p11, g01, g11, level);
                    result.Contour.Add(pp0);
                    result.Contour.Add(pp2);

                    result.Zones.Add(new PointF[] { p00, p10, p11, pp2, pp0 });
                    break;

                case 3:
                    // p00 and p01 reach level, so the segment runs from side 00–10 to side 01–11.
                    // The zone is the quadrilateral on the p00–p01 side of that segment.
                    pp1 = Approximate(p00, p10, g00, g10, level);
                    PointF pp3 = Approximate(p01, p11, g01, g11, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp3);

                    result.Zones.Add(new PointF[] { pp1, pp3, p01, p00 });

                    break;
                case 12:
                    // Complement of code 3: the same segment, with the quadrilateral on the
                    // p11–p10 side.
                    pp1 = Approximate(p00, p10, g00, g10, level);
                    pp3 = Approximate(p01, p11, g01, g11, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp3);

                    result.Zones.Add(new PointF[] { pp1, pp3, p11, p10 });
                    break;

                case 4:
                    // Only p11 reaches level; the crossings on sides 10–11 and 01–11 make a
                    // triangle at p11.
                    pp1 = Approximate(p10, p11, g10, g11, level);
                    pp2 = Approximate(p01, p11, g01, g11, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp2);

                    result.Zones.Add(new PointF[] { pp2, pp1, p11 });
                    break;
                case 11:
                    // Complement of code 4: the pentagon keeps p01, p00 and p10 and drops p11.
                    pp1 = Approximate(p10, p11, g10, g11, level);
                    pp2 = Approximate(p01, p11, g01, g11, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp2);

                    result.Zones.Add(new PointF[] { pp2, pp1, p10, p00, p01 });
                    break;

                case 5:
                    // All four sides cross here. The first pair, pp1–pp12, cuts off p10, and the
                    // second pair, pp0–pp2, cuts off p01, so two segments go into Contour.
                    pp1 = Approximate(p00, p10, g00, g10, level);
                    PointF pp12 = Approximate(p10, p11, g10, g11, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp12);

                    pp0 = Approximate(p00, p01, g00, g01, level);
                    pp2 = Approximate(p01, p11, g01, g11, level);
                    result.Contour.Add(pp0);
                    result.Contour.Add(pp2);

                    // Not ambiguous means a true code 5 with a centre at or above level, so one
                    // hexagon joins p00 and p11 through the middle of the cell. Ambiguous means an
                    // original code 10 with a low centre, so only the triangles around p10 and p01
                    // are inside.
                    if (!ambiguous)
                    {
                        result.Zones.Add(new PointF[] { p00, pp1, pp12, p11, pp2, pp0 });
                    }
                    else
                    {
                        result.Zones.Add(new PointF[] { p10, pp1, pp12 });
                        result.Zones.Add(new PointF[] { p01, pp2, pp0 });
                    }

                    break;
                case 6:
                    // p01 and p11 reach level, so the segment runs from side 00–01 to side 10–11.
                    // The zone lies on the p01–p11 side.
                    pp0 = Approximate(p00, p01, g00, g01, level);
                    PointF pp11 = Approximate(p10, p11, g10, g11, level);
                    result.Contour.Add(pp0);
                    result.Contour.Add(pp11);

                    result.Zones.Add(new PointF[] { pp0, pp11, p11, p01 });
                    break;
                case 9:
                    // Complement of code 6: the same segment, with the zone on the p10–p00 side.
                    pp0 = Approximate(p00, p01, g00, g01, level);
                    pp11 = Approximate(p10, p11, g10, g11, level);
                    result.Contour.Add(pp0);
                    result.Contour.Add(pp11);

                    result.Zones.Add(new PointF[] { pp0, pp11, p10, p00 });
                    break;

                case 7:
                    // Every corner except p10 reaches level; the pentagon keeps p00, p01 and p11
                    // behind the segment that crosses near p10.
                    pp1 = Approximate(p00, p10, g00, g10, level);
                    pp12 = Approximate(p10, p11, g10, g11, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp12);

                    result.Zones.Add(new PointF[] { pp12, pp1, p00, p01, p11 });
                    break;
                case 8:
                    // Only p10 reaches level, so the complement of code 7 is a triangle at p10.
                    pp1 = Approximate(p00, p10, g00, g10, level);
                    pp12 = Approximate(p10, p11, g10, g11, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp12);

                    result.Zones.Add(new PointF[] { pp1, pp12, p10 });
                    break;

                case 10:
                    // The segment pp12–pp2 cuts off p11, and the segment pp1–pp0 cuts off p00.
                    pp12 = Approximate(p10, p11, g10, g11, level);
                    pp2 = Approximate(p01, p11, g01, g11, level);
                    result.Contour.Add(pp12);
                    result.Contour.Add(pp2);

                    pp1 = Approximate(p00, p10, g00, g10, level);
                    pp0 = Approximate(p00, p01, g00, g01, level);
                    result.Contour.Add(pp1);
                    result.Contour.Add(pp0);

                    // A true code 10 with a high centre joins p10 and p01 in one hexagon.
                    // Ambiguous means an original code 5 with a low centre, leaving only the
                    // triangles at p11 and p00.
                    if (!ambiguous)
                    {
                        result.Zones.Add(new PointF[] { p10, pp12, pp2, p01, pp0, pp1 });
                    }
                    else
                    {
                        result.Zones.Add(new PointF[] { p11, pp12, pp2 });
                        result.Zones.Add(new PointF[] { p00, pp0, pp1 });
                    }

                    break;
                // No corner reaches level, so the result stays empty.
                case 0:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the fraction of the way from v1 to v2 at which level falls, equal to (level −
        /// v1)/(v2 − v1). The swap branch computes 1 − (level − v2)/(v1 − v2), which is the same
        /// value. Example: v1=6, v2=3, level 4 gives (4−6)/(3−6) = 0.667 directly, and 1 −
        /// (4−3)/(6−3) = 0.667 after the swap. The result lies between 0 and 1 when level lies
        /// between the two values. If v1 equals v2, the double division by zero gives NaN or
        /// infinity rather than throwing.
        /// </summary>
        private static double Approximate(double v1, double v2, double level)
        {
            if (v2 < v1)
            {
                double tmp = v1;
                v1 = v2;
                v2 = tmp;

                // The ratio is measured from the smaller value, then flipped by 1 − so the
                // fraction still counts from the caller's original v1 end.
                return 1 - (((level - v1) / (v2 - v1)));
            }
            else
                return (((level - v1) / (v2 - v1)));
        }
        /// <summary>
        /// Places the crossing on segment p1–p2 at fraction mu from p1, where v1 and v2 are the
        /// values at p1 and p2. Arithmetic is done in double and narrowed to float for each
        /// coordinate. Swapping both points and both values gives the same location, because mu
        /// becomes 1 − mu measured from the other end.
        /// </summary>
        private static PointF Approximate(PointF p1, PointF p2, double v1, double v2, double level)
        {
            double mu = Approximate(v1, v2, level);

            return new PointF((float)(p1.X + mu * (p2.X - p1.X)), (float)(p1.Y + mu * (p2.Y - p1.Y)));
        }

        /// <summary>
        /// The same interpolation over X, Y and Z, kept in double. The band builder calls it with
        /// sides written in either direction, such as p11 to p01 or p01 to p11, and the point is
        /// the same either way.
        /// </summary>
        private static P3 Approximate(P3 p1, P3 p2, double v1, double v2, double level)
        {
            double mu = Approximate(v1, v2, level);

            return new P3(p1.X + mu * (p2.X - p1.X), p1.Y + mu * (p2.Y - p1.Y), p1.Z + mu * (p2.Z - p1.Z));
        }

        /// <summary>
        /// Builds the part of one cell whose values lie between l1 and l2, inclusive at both ends,
        /// as Zone polygons of P3 vertices; the Contour list is not filled. l1 acts as the lower
        /// bound and l2 as the upper. Each Zone takes its vertex array plus an integer array that,
        /// in the cases noted below, lists the positions of the interpolated vertices.
        /// </summary>
        public static MarchingSquaresResult3D CreateIsobands3D(C1Chart3DPoint p00, C1Chart3DPoint p01, C1Chart3DPoint p11, C1Chart3DPoint p10,
            double g00, double g01, double g11, double g10, double l1, double l2)
        {
            MarchingSquaresResult3D result = new MarchingSquaresResult3D();

            // Each corner becomes '0' when below l1, '2' when above l2 and '1' otherwise. The four
            // characters, in the order p00, p01, p11, p10, form the case key. Example: l1=2, l2=5
            // with g00=1, g01=3, g11=6, g10=4 gives "0121".
            char p00l = g00 < l1 ? '0' : (g00 > l2 ? '2' : '1');
            char p01l = g01 < l1 ? '0' : (g01 > l2 ? '2' : '1');
            char p11l = g11 < l1 ? '0' : (g11 > l2 ? '2' : '1');
            char p10l = g10 < l1 ? '0' : (g10 > l2 ? '2' : '1');
            // The key is a plain string so the switch can match it literally. The trailing
            // comments on each case repeat the key with spaces.
            string lvl = string.Format("{0}{1}{2}{3}", p00l, p01l, p11l, p10l);

            // Corners are converted to P3 once, so every interpolation below works in double on
            // all three coordinates.
            P3 p3p00 = new P3(p00);
            P3 p3p01 = new P3(p01);
            P3 p3p11 = new P3(p11);
            P3 p3p10 = new P3(p10);

            // The average is coded exactly like a corner and serves as the centre value for saddle
            // codes. Example: g00=1, g01=3, g11=1, g10=3 with l1=2, l2=5 gives "0101". The average
            // 2 is not below l1, so it codes as '1' and a single hexagon joins p01 and p10.
            double av = (g00 + g01 + g11 + g10) / 4;
            char avl = av < l1 ? '0' : (av > l2 ? '2' : '1');

            // The outer switch holds the saddle codes and the codes with opposite corners that
            // both lie on one side of the band; these read avl and return at once. All other codes
            // fall to the default branch, whose nested switch never reads the centre class.
            switch (lvl)
            {
                case "0101": // 0 1 0 1
                    {
                        // p01 and p10 are in the band and the other two corners are below, so all
                        // four sides cross l1. In the hexagon, index positions 0, 5, 2 and 3 name
                        // the four interpolated vertices and skip the corners at positions 1 and
                        // 4.
                        P3 p01c1 = Approximate(p3p00, p3p01, g00, g01, l1);
                        P3 p01c2 = Approximate(p3p01, p3p11, g01, g11, l1);
                        P3 p10c1 = Approximate(p3p11, p3p10, g11, g10, l1);
                        P3 p10c2 = Approximate(p3p00, p3p10, g00, g10, l1);

                        // A centre in the band joins the two in-band corners through the middle of
                        // the cell. Otherwise each in-band corner keeps its own triangle, with
                        // positions 0 and 2 as the crossings.
                        if (avl == '1')
                            result.Zones.Add(new Zone(new P3[] { p01c1, p3p01, p01c2, p10c1, p3p10, p10c2 }, new int[] { 0, 5, 2, 3 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c1, p3p01, p01c2 }, new int[] { 0, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p10c1, p3p10, p10c2 }, new int[] { 0, 2 }));
                        }

                        return result;
                    }
                case "1010": // 1 0 1 0
                    {
                        // p00 and p11 are in the band, so the choice is the same as in "0101". The
                        // result is a hexagon through p00 and p11, or separate triangles at those
                        // two corners. The index arrays again pick out only the interpolated
                        // vertices.
                        P3 p01c1 = Approximate(p3p00, p3p01, g00, g01, l1);
                        P3 p01c2 = Approximate(p3p01, p3p11, g01, g11, l1);
                        P3 p10c1 = Approximate(p3p11, p3p10, g11, g10, l1);
                        P3 p10c2 = Approximate(p3p00, p3p10, g00, g10, l1);

                        if (avl == '1')
                            result.Zones.Add(new Zone(new P3[] { p3p00, p01c1, p01c2, p3p11, p10c1, p10c2 }, new int[] { 1, 2, 4, 5 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p3p00, p01c1, p10c2 }, new int[] { 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p01c2, p3p11, p10c1 }, new int[] { 0, 2 }));
                        }
                        return result;
                    }
                case "1212": // 1 2 1 2
                    {
                        // The shapes match "1010", but the crossings are at l2 because the two
                        // outside corners lie above the band.
                        P3 p01c1 = Approximate(p3p00, p3p01, g00, g01, l2);
                        P3 p01c2 = Approximate(p3p01, p3p11, g01, g11, l2);
                        P3 p10c1 = Approximate(p3p11, p3p10, g11, g10, l2);
                        P3 p10c2 = Approximate(p3p00, p3p10, g00, g10, l2);
                        if (avl == '1')
                            result.Zones.Add(new Zone(new P3[] { p3p00, p01c1, p01c2, p3p11, p10c1, p10c2 }, new int[] { 1, 2, 4, 5 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p3p00, p01c1, p10c2 }, new int[] { 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p01c2, p3p11, p10c1 }, new int[] { 0, 2 }));
                        }
                        return result;
                    }
                case "2121": // 2 1 2 1
                    {
                        // Mirror of "0101" with the outside corners above the band, so every
                        // crossing is at l2.
                        P3 p01c1 = Approximate(p3p00, p3p01, g00, g01, l2);
                        P3 p01c2 = Approximate(p3p01, p3p11, g01, g11, l2);
                        P3 p10c1 = Approximate(p3p11, p3p10, g11, g10, l2);
                        P3 p10c2 = Approximate(p3p00, p3p10, g00, g10, l2);

                        if (avl == '1')
                            result.Zones.Add(new Zone(new P3[] { p01c1, p3p01, p01c2, p10c1, p3p10, p10c2 }, new int[] { 0, 5, 2, 3 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c1, p3p01, p01c2 }, new int[] { 0, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p10c1, p3p10, p10c2 }, new int[] { 0, 2 }));
                        }
                        return result;
                    }
                case "0202": // 0 2 0 2
                    {
                        // p01 and p10 are above the band and p00 and p11 below it, so every side
                        // crosses both levels and eight points are computed, two per side. The
                        // c11/c12 pair lies on 00–01, c21/c22 on 11–01, p10c11/c12 on 11–10 and
                        // p10c21/c22 on 00–10.
                        P3 p01c11 = Approximate(p3p00, p3p01, g00, g01, l1);
                        P3 p01c12 = Approximate(p3p00, p3p01, g00, g01, l2);

                        P3 p01c21 = Approximate(p3p11, p3p01, g11, g01, l2);
                        P3 p01c22 = Approximate(p3p11, p3p01, g11, g01, l1);

                        P3 p10c11 = Approximate(p3p11, p3p10, g11, g10, l1);
                        P3 p10c12 = Approximate(p3p11, p3p10, g11, g10, l2);

                        P3 p10c21 = Approximate(p3p00, p3p10, g00, g10, l2);
                        P3 p10c22 = Approximate(p3p00, p3p10, g00, g10, l1);

                        // A centre in the band gives one octagon. A high centre connects the two
                        // high corners, so the band splits into a strip around low p00 and a strip
                        // around low p11. A low centre connects the low corners, so the strips
                        // wrap the high corners p01 and p10 instead.
                        if (avl == '1')
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p01c22, p10c11, p10c12, p10c21, p10c22 }, new int[] { 0, 7, 1, 2, 3, 4, 5, 6 }));
                        else if (avl == '2')
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p10c21, p10c22 }, new int[] { 0, 3, 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p01c21, p01c22, p10c11, p10c12 }, new int[] { 0, 3, 1, 2 }));
                        }
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p01c22 }, new int[] { 0, 3, 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p10c11, p10c12, p10c21, p10c22 }, new int[] { 0, 3, 1, 2 }));
                        }
                        return result;
                    }
                case "2020": // 2 0 2 0
                    {
                        // The roles flip because p00 and p11 are high. A low centre gives strips
                        // around p00 and p11, and a high centre gives strips around the low
                        // corners p01 and p10.
                        P3 p01c11 = Approximate(p3p00, p3p01, g00, g01, l2);
                        P3 p01c12 = Approximate(p3p00, p3p01, g00, g01, l1);

                        P3 p01c21 = Approximate(p3p11, p3p01, g11, g01, l1);
                        P3 p01c22 = Approximate(p3p11, p3p01, g11, g01, l2);

                        P3 p10c11 = Approximate(p3p11, p3p10, g11, g10, l2);
                        P3 p10c12 = Approximate(p3p11, p3p10, g11, g10, l1);

                        P3 p10c21 = Approximate(p3p00, p3p10, g00, g10, l1);
                        P3 p10c22 = Approximate(p3p00, p3p10, g00, g10, l2);

                        if (avl == '1')
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p01c22, p10c11, p10c12, p10c21, p10c22 }, new int[] { 0, 7, 1, 2, 3, 4, 5, 6 }));
                        else if (avl == '0')
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p10c21, p10c22 }, new int[] { 0, 3, 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p01c21, p01c22, p10c11, p10c12 }, new int[] { 0, 3, 1, 2 }));
                        }
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p01c22 }, new int[] { 0, 3, 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p10c11, p10c12, p10c21, p10c22 }, new int[] { 0, 3, 1, 2 }));
                        }
                        return result;
                    }
                // From here through "2010", one diagonal has matching corners and the other does
                // not. When the centre shares the matching diagonal's class, that diagonal is
                // joined and the band breaks into two pieces, one around each corner of the other
                // diagonal. Any other centre class gives one connected zone. For example, "2120"
                // with a high centre yields a triangle at p01 and a separate piece around p10.
                case "2120": // 2 1 2 0
                    {
                        P3 p01c11 = Approximate(p3p00, p3p01, g00, g01, l2);
                        P3 p01c12 = Approximate(p3p01, p3p11, g01, g11, l2);

                        P3 p10c11 = Approximate(p3p11, p3p01, g11, g01, l2);
                        P3 p10c12 = Approximate(p3p11, p3p01, g11, g01, l1);

                        P3 p10c21 = Approximate(p3p00, p3p10, g00, g10, l1);
                        P3 p10c22 = Approximate(p3p00, p3p10, g00, g10, l2);

                        if (avl == '1' || avl == '0')
                            result.Zones.Add(new Zone(new P3[] { p01c11, p3p01, p01c12, p10c11, p10c12, p10c21, p10c22 }, new int[] { 0, 6, 2, 3, 4, 5 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p3p01, p01c12 }, new int[] { 0, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p10c11, p10c12, p10c21, p10c22 }, new int[] { 0, 3, 1, 2 }));
                        }
                        return result;
                    }
                case "0102": // 0 1 0 2
                    {
                        P3 p01c11 = Approximate(p3p00, p3p01, g00, g01, l1);
                        P3 p01c12 = Approximate(p3p01, p3p11, g01, g11, l1);

                        P3 p10c11 = Approximate(p3p11, p3p01, g11, g01, l1);
                        P3 p10c12 = Approximate(p3p11, p3p01, g11, g01, l2);

                        P3 p10c21 = Approximate(p3p00, p3p10, g00, g10, l2);
                        P3 p10c22 = Approximate(p3p00, p3p10, g00, g10, l1);

                        if (avl == '1' || avl == '2')
                            result.Zones.Add(new Zone(new P3[] { p01c11, p3p01, p01c12, p10c11, p10c12, p10c21, p10c22 }, new int[] { 0, 6, 2, 3, 4, 5 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p3p01, p01c12 }, new int[] { 0, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p10c11, p10c12, p10c21, p10c22 }, new int[] { 0, 3, 1, 2 }));
                        }
                        return result;
                    }
                case "2021": // 2 0 2 1
                    {
                        // p01 is below and p10 is in the band. Sides 00–01 and 01–11 therefore
                        // cross both levels, while sides 11–10 and 00–10 cross only l2 around
                        // p10's triangle.
                        P3 p01c11 = Approximate(p3p00, p3p01, g00, g01, l2);
                        P3 p01c12 = Approximate(p3p00, p3p01, g00, g01, l1);

                        P3 p01c21 = Approximate(p3p01, p3p11, g01, g11, l1);
                        P3 p01c22 = Approximate(p3p01, p3p11, g01, g11, l2);

                        P3 p10c11 = Approximate(p3p11, p3p10, g11, g10, l2);
                        P3 p10c21 = Approximate(p3p00, p3p10, g00, g10, l2);

                        // A high centre joins p00 and p11. That leaves a quadrilateral strip
                        // around low p01 and a triangle at p10, with the triangle's index
                        // positions 0 and 2 being its crossings.
                        if (avl == '1' || avl == '0')
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p01c22, p10c11, p3p10, p10c21 }, new int[] { 0, 6, 1, 2, 3, 4 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p01c22 }, new int[] { 0, 3, 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p10c11, p3p10, p10c21 }, new int[] { 0, 2 }));
                        }
                        return result;
                    }
                case "0201": // 0 2 0 1
                    {
                        P3 p01c11 = Approximate(p3p00, p3p01, g00, g01, l1);
                        P3 p01c12 = Approximate(p3p00, p3p01, g00, g01, l2);

                        P3 p01c21 = Approximate(p3p01, p3p11, g01, g11, l2);
                        P3 p01c22 = Approximate(p3p01, p3p11, g01, g11, l1);

                        P3 p10c21 = Approximate(p3p11, p3p10, g11, g10, l1);
                        P3 p10c31 = Approximate(p3p00, p3p10, g00, g10, l1);

                        if (avl == '1' || avl == '2')
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p01c22, p10c21, p3p10, p10c31 }, new int[] { 0, 6, 1, 2, 3 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p01c22 }, new int[] { 0, 3, 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p10c21, p3p10, p10c31 }, new int[] { 0, 2 }));
                        }
                        return result;
                    }
                case "1202": // 1 2 0 2
                    {
                        // p00 is in the band and p11 below. There are l2 crossings on all four
                        // sides and l1 crossings only on 01–11 and 11–10, which fence off p11.
                        P3 p01c21 = Approximate(p3p00, p3p01, g00, g01, l2);
                        P3 p01c22 = Approximate(p3p01, p3p11, g01, g11, l2);

                        P3 p10c11 = Approximate(p3p01, p3p11, g01, g11, l1);
                        P3 p10c12 = Approximate(p3p11, p3p10, g11, g10, l1);

                        P3 p10c21 = Approximate(p3p11, p3p10, g11, g10, l2);
                        P3 p10c22 = Approximate(p3p00, p3p10, g00, g10, l2);

                        // A high centre joins the high corners p01 and p10. That isolates a
                        // triangle at p00 and a strip around p11; otherwise one seven-point zone
                        // holds both.
                        if (avl == '1' || avl == '0')
                            result.Zones.Add(new Zone(new P3[] { p3p00, p01c21, p01c22, p10c11, p10c12, p10c21, p10c22 }, new int[] { 1, 2, 3, 4, 5, 6 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p3p00, p01c21, p10c22 }, new int[] { 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p01c22, p10c11, p10c12, p10c21 }, new int[] { 0, 3, 1, 2 }));
                        }
                        return result;
                    }
                case "1020": // 1 0 2 0
                    {
                        // Mirror of "1202" with the levels exchanged: p01 and p10 are below, p11
                        // is above, and the strip around p11 lies between its l2 and l1 crossings.
                        P3 p01c21 = Approximate(p3p00, p3p01, g00, g01, l1);
                        P3 p01c22 = Approximate(p3p01, p3p11, g01, g11, l1);

                        P3 p10c11 = Approximate(p3p01, p3p11, g01, g11, l2);
                        P3 p10c12 = Approximate(p3p11, p3p10, g11, g10, l2);

                        P3 p10c21 = Approximate(p3p11, p3p10, g11, g10, l1);
                        P3 p10c22 = Approximate(p3p00, p3p10, g00, g10, l1);

                        if (avl == '1' || avl == '2')
                            result.Zones.Add(new Zone(new P3[] { p3p00, p01c21, p01c22, p10c11, p10c12, p10c21, p10c22 }, new int[] { 1, 2, 3, 4, 5, 6 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p3p00, p01c21, p10c22 }, new int[] { 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p01c22, p10c11, p10c12, p10c21 }, new int[] { 0, 3, 1, 2 }));
                        }
                        return result;
                    }
                case "0212": // 0 2 1 2
                    {
                        // p00 is below and p11 in the band. Sides 00–01 and 00–10 cross both
                        // levels, while sides 01–11 and 11–10 cross only l2, around p11's
                        // triangle.
                        P3 p01c11 = Approximate(p3p00, p3p01, g00, g01, l1);
                        P3 p01c12 = Approximate(p3p00, p3p01, g00, g01, l2);

                        P3 p01c21 = Approximate(p3p01, p3p11, g01, g11, l2);

                        P3 p10c21 = Approximate(p3p11, p3p10, g11, g10, l2);
                        P3 p10c22 = Approximate(p3p00, p3p10, g00, g10, l2);
                        P3 p10c23 = Approximate(p3p00, p3p10, g00, g10, l1);

                        if (avl == '1' || avl == '0')
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p3p11, p10c21, p10c22, p10c23 }, new int[] { 0, 6, 1, 2, 4, 5 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p10c22, p10c23 }, new int[] { 0, 3, 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p01c21, p3p11, p10c21 }, new int[] { 0, 2 }));
                        }
                        return result;
                    }
                case "2010": // 2 0 1 0
                    {
                        // Mirror of "0212" with the levels exchanged: p00 is above, and p11's
                        // triangle is bounded by l1 crossings.
                        P3 p01c11 = Approximate(p3p00, p3p01, g00, g01, l2);
                        P3 p01c12 = Approximate(p3p00, p3p01, g00, g01, l1);

                        P3 p01c21 = Approximate(p3p01, p3p11, g01, g11, l1);

                        P3 p10c21 = Approximate(p3p11, p3p10, g11, g10, l1);
                        P3 p10c22 = Approximate(p3p00, p3p10, g00, g10, l1);
                        P3 p10c23 = Approximate(p3p00, p3p10, g00, g10, l2);

                        if (avl == '1' || avl == '2')
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p01c21, p3p11, p10c21, p10c22, p10c23 }, new int[] { 0, 6, 1, 2, 4, 5 }));
                        else
                        {
                            result.Zones.Add(new Zone(new P3[] { p01c11, p01c12, p10c22, p10c23 }, new int[] { 0, 3, 1, 2 }));
                            result.Zones.Add(new Zone(new P3[] { p01c21, p3p11, p10c21 }, new int[] { 0, 2 }));
                        }
                        return result;
                    }

                // Codes without a saddle: the region follows from the corner classes alone, so avl
                // is not read. "0000", "2222" and any key no case lists leave the result empty.
                default:
                    switch (lvl)
                    {
                        // The whole cell is in the band. Its four corners form the zone, and the
                        // index array is empty because no vertex is interpolated.
                        case "1111": // 1 1 1 1
                            result.Zones.Add(new Zone(new P3[] { p3p00, p3p01, p3p11, p3p10 }, new int[0]));
                            break;
                        case "2221": // 2 2 2 1
                            // One corner is in the band and the rest are above. The l2 crossings
                            // on the two sides meeting p10 make a triangle there, and positions 0
                            // and 1 are those crossings.
                            P3 p1 = Approximate(p3p00, p3p10, g00, g10, l2);
                            P3 p2 = Approximate(p3p11, p3p10, g11, g10, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3p10 }, new int[] { 0, 1 }));
                            break;
                        case "2212": // 2 2 1 2
                            // The following three cases are the same single-corner triangle at
                            // p11, p01 and p00, always built from the two sides that meet that
                            // corner.
                            p1 = Approximate(p3p01, p3p11, g01, g11, l2);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l2);

                            result.Zones.Add(new Zone(new P3[] { p1, p3p11, p2 }, new int[] { 0, 2 }));
                            break;
                        case "2122": // 2 1 2 2
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p2 = Approximate(p3p11, p3p01, g11, g01, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p2 }, new int[] { 0, 2 }));
                            break;
                        case "1222": // 1 2 2 2
                            p1 = Approximate(p3p01, p3p00, g01, g00, l2);
                            p2 = Approximate(p3p10, p3p00, g10, g00, l2);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2 }, new int[] { 1, 2 }));
                            break;
                        case "0001": // 0 0 0 1
                            // Same triangles as the four cases above, but the other three corners
                            // are below, so the crossings are at l1.
                            p1 = Approximate(p3p00, p3p10, g00, g10, l1);
                            p2 = Approximate(p3p11, p3p10, g11, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3p10 }, new int[] { 0, 1 }));
                            break;
                        case "0010": // 0 0 1 0
                            p1 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p11, p2 }, new int[] { 0, 2 }));
                            break;
                        case "0100": // 0 1 0 0
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p11, p3p01, g11, g01, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p2 }, new int[] { 0, 2 }));
                            break;
                        case "1000": // 1 0 0 0
                            p1 = Approximate(p3p01, p3p00, g01, g00, l1);
                            p2 = Approximate(p3p10, p3p00, g10, g00, l1);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2 }, new int[] { 1, 2 }));
                            break;
                        // p10 lies on the far side of the band from the other three corners, so
                        // both sides meeting p10 cross l1 and l2. The band is the quadrilateral
                        // strip between the two crossing lines. One body serves both codes because
                        // the crossings are identical whichever side is high.
                        case "2220": // 2 2 2 0
                        case "0002": // 0 0 0 2
                            p1 = Approximate(p3p00, p3p10, g00, g10, l2);
                            p2 = Approximate(p3p00, p3p10, g00, g10, l1);
                            P3 p3 = Approximate(p3p11, p3p10, g11, g10, l1);
                            P3 p4 = Approximate(p3p11, p3p10, g11, g10, l2);

                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3, p4 }, new int[] { 0, 3, 1, 2 }));
                            break;
                        // Same strip, this time around p11, using sides 01–11 and 10–11.
                        case "2202": // 2 2 0 2
                        case "0020": // 0 0 2 0
                            p1 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);
                            p3 = Approximate(p3p10, p3p11, g10, g11, l2);
                            p4 = Approximate(p3p10, p3p11, g10, g11, l1);

                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3, p4 }, new int[] { 0, 3, 1, 2 }));
                            break;
                        // Same strip around p01, using sides 00–01 and 11–01.
                        case "2022": // 2 0 2 2
                        case "0200": // 0 2 0 0
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p3 = Approximate(p3p11, p3p01, g11, g01, l2);
                            p4 = Approximate(p3p11, p3p01, g11, g01, l1);

                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3, p4 }, new int[] { 0, 3, 1, 2 }));
                            break;
                        // Same strip around p00, using sides 01–00 and 10–00.
                        case "0222": // 0 2 2 2
                        case "2000": // 2 0 0 0
                            p1 = Approximate(p3p01, p3p00, g01, g00, l1);
                            p2 = Approximate(p3p01, p3p00, g01, g00, l2);
                            p3 = Approximate(p3p10, p3p00, g10, g00, l2);
                            p4 = Approximate(p3p10, p3p00, g10, g00, l1);

                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3, p4 }, new int[] { 0, 3, 1, 2 }));
                            break;
                        case "0011": // 0 0 1 1
                            // Two neighbouring corners are in the band and two are below. One l1
                            // crossing on each of sides 00–10 and 01–11 cuts off a half-cell
                            // quadrilateral, with the crossings at positions 0 and 1.
                            p1 = Approximate(p3p00, p3p10, g00, g10, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3p11, p3p10 }, new int[] { 0, 1 }));
                            break;
                        case "0110": // 0 1 1 0
                            // The other three half-cell quadrilaterals at l1 follow, each keeping
                            // its two in-band corners.
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p3 = Approximate(p3p10, p3p11, g10, g11, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p3p11, p3 }, new int[] { 0, 3 }));
                            break;
                        case "1100": // 1 1 0 0
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p1 = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p3p01, p2, p1 }, new int[] { 2, 3 }));
                            break;
                        case "1001": // 1 0 0 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p3 = Approximate(p3p10, p3p11, g10, g11, l1);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p3, p3p10 }, new int[] { 1, 2 }));
                            break;
                        // The same four half-cell quadrilaterals at l2, for cells whose outside
                        // corners are above the band.
                        case "2211": // 2 2 1 1
                            p1 = Approximate(p3p00, p3p10, g00, g10, l2);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3p11, p3p10 }, new int[] { 0, 1 }));
                            break;
                        case "2112": // 2 1 1 2
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p3 = Approximate(p3p10, p3p11, g10, g11, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p3p11, p3 }, new int[] { 0, 3 }));
                            break;
                        case "1122": // 1 1 2 2
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);
                            p1 = Approximate(p3p00, p3p10, g00, g10, l2);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p3p01, p2, p1 }, new int[] { 2, 3 }));
                            break;
                        case "1221": // 1 2 2 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p3 = Approximate(p3p10, p3p11, g10, g11, l2);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p3, p3p10 }, new int[] { 1, 2 }));
                            break;
                        // p00 and p01 are above, p11 and p10 below. Sides 00–10 and 01–11 each
                        // cross both levels, and the band is the strip across the middle between
                        // the l2 line and the l1 line.
                        case "2200": // 2 2 0 0
                            p1 = Approximate(p3p00, p3p10, g00, g10, l2);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);
                            P3 p12 = Approximate(p3p01, p3p11, g01, g11, l1);
                            P3 p11Crossing = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, p12, p11Crossing }, new int[] { 0, 1, 2, 3 }));
                            break;
                        case "2002": // 2 0 0 2
                            // The same middle strip, running the other way between sides 00–01 and
                            // 10–11.
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p11Crossing = Approximate(p3p00, p3p01, g00, g01, l1);
                            P3 p21 = Approximate(p3p10, p3p11, g10, g11, l1);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p11Crossing, p21, p2 }, new int[] { 0, 3, 1, 2 }));
                            break;
                        case "0022": // 0 0 2 2
                            p1 = Approximate(p3p00, p3p10, g00, g10, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);
                            P3 p22 = Approximate(p3p01, p3p11, g01, g11, l2);
                            p3 = Approximate(p3p00, p3p10, g00, g10, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, p22, p3 }, new int[] { 0, 1, 2, 3 }));
                            break;
                        case "0220": // 0 2 2 0
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            P3 p01c1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p21 = Approximate(p3p10, p3p11, g10, g11, l2);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p01c1, p21, p2 }, new int[] { 0, 3, 1, 2 }));
                            break;
                        // Three classes meet in one cell: p00 below, p01 above and the other two
                        // in the band. The hexagon runs from the l1 crossing on 00–01 through the
                        // l2 crossings, along the in-band corners p11 and p10, and back to the l1
                        // crossing on 00–10.
                        case "0211": // 0 2 1 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            P3 p21c1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p3 = Approximate(p3p01, p3p11, g01, g11, l2);
                            P3 p31 = Approximate(p3p00, p3p10, g00, g10, l1);

                            result.Zones.Add(new Zone(new P3[] { p1, p21c1, p3, p3p11, p3p10, p31 }, new int[] { 0, 5, 1, 2 }));
                            break;
                        case "2110": // 2 1 1 0
                            p2 = Approximate(p3p00, p3p01, g00, g01, l2);
                            P3 p1c1 = Approximate(p3p10, p3p11, g10, g11, l1);
                            P3 p3c1 = Approximate(p3p00, p3p10, g00, g10, l1);
                            p3 = Approximate(p3p00, p3p10, g00, g10, l2);
                            result.Zones.Add(new Zone(new P3[] { p2, p3p01, p3p11, p1c1, p3c1, p3 }, new int[] { 0, 5, 3, 4 }));
                            break;
                        case "1102": // 1 1 0 2
                            p1 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l1);
                            p12 = Approximate(p3p10, p3p11, g10, g11, l2);
                            p3 = Approximate(p3p00, p3p10, g00, g10, l2);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p3p01, p1, p2, p12, p3 }, new int[] { 2, 3, 4, 5 }));
                            break;
                        case "1021": // 1 0 2 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);
                            P3 p21c = Approximate(p3p01, p3p11, g01, g11, l2);

                            P3 p22c = Approximate(p3p10, p3p11, g10, g11, l2);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2, p21c, p22c, p3p10 }, new int[] { 1, 2, 3, 4 }));
                            break;
                        case "2011": // 2 0 1 1
                            p2 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p11Crossing = Approximate(p3p00, p3p01, g00, g01, l1);
                            P3 pc11 = Approximate(p3p01, p3p11, g01, g11, l1);

                            p21 = Approximate(p3p00, p3p10, g00, g10, l2);

                            result.Zones.Add(new Zone(new P3[] { p2, p11Crossing, pc11, p3p11, p3p10, p21 }, new int[] { 0, 5, 1, 2 }));
                            break;
                        case "0112": // 0 1 1 2
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            P3 p1c = Approximate(p3p10, p3p11, g10, g11, l2);

                            P3 p2c = Approximate(p3p00, p3p10, g00, g10, l2);
                            P3 p3c = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p3p11, p1c, p2c, p3c }, new int[] { 0, 5, 3, 4 }));
                            break;
                        case "1120": // 1 1 2 0
                            p1c = Approximate(p3p01, p3p11, g01, g11, l2);
                            p2c = Approximate(p3p10, p3p11, g10, g11, l2);
                            P3 p3cc = Approximate(p3p10, p3p11, g10, g11, l1);

                            p3 = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p3p01, p1c, p2c, p3cc, p3 }, new int[] { 2, 3, 4, 5 }));
                            break;
                        case "1201": // 1 2 0 1
                            p1c = Approximate(p3p00, p3p01, g00, g01, l2);
                            P3 p2cc = Approximate(p3p01, p3p11, g01, g11, l2);
                            p1 = Approximate(p3p01, p3p11, g01, g11, l1);

                            p2 = Approximate(p3p10, p3p11, g10, g11, l1);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p1c, p2cc, p1, p2, p3p10 }, new int[] { 1, 2, 3, 4 }));
                            break;
                        case "2101": // 2 1 0 1
                            p1c = Approximate(p3p00, p3p01, g00, g01, l2);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p1 = Approximate(p3p10, p3p11, g10, g11, l1);

                            p3 = Approximate(p3p00, p3p10, g00, g10, l2);
                            result.Zones.Add(new Zone(new P3[] { p1c, p3p01, p2, p1, p3p10, p3 }, new int[] { 0, 5, 2, 3 }));
                            break;
                        case "0121": // 0 1 2 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);
                            p1c = Approximate(p3p10, p3p11, g10, g11, l2);

                            p2c = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p2, p1c, p3p10, p2c }, new int[] { 0, 5, 2, 3 }));
                            break;
                        case "1012": // 1 0 1 2
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);

                            p1c = Approximate(p3p10, p3p11, g10, g11, l2);

                            p2c = Approximate(p3p00, p3p10, g00, g10, l2);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2, p3p11, p1c, p2c }, new int[] { 1, 2, 4, 5 }));
                            break;
                        case "1210": // 1 2 1 0
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p1c = Approximate(p3p01, p3p11, g01, g11, l2);

                            p2 = Approximate(p3p10, p3p11, g10, g11, l1);
                            p2c = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p1c, p3p11, p2, p2c }, new int[] { 1, 2, 4, 5 }));
                            break;
                        // Only p01 is above the band. The zone is the pentagon left after cutting
                        // p01 off along the l2 line, whose ends sit at positions 1 and 2.
                        case "1211": // 1 2 1 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2, p3p11, p3p10 }, new int[] { 1, 2 }));
                            break;
                        case "2111": // 2 1 1 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p2 = Approximate(p3p00, p3p10, g00, g10, l2);

                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p3p11, p3p10, p2 }, new int[] { 0, 4 }));
                            break;
                        case "1112": // 1 1 1 2
                            p1 = Approximate(p3p10, p3p11, g10, g11, l2);
                            p2 = Approximate(p3p00, p3p10, g00, g10, l2);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p3p01, p3p11, p1, p2 }, new int[] { 3, 4 }));
                            break;
                        case "1121": // 1 1 2 1
                            p1 = Approximate(p3p01, p3p11, g01, g11, l2);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l2);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p3p01, p1, p2, p3p10 }, new int[] { 2, 3 }));
                            break;
                        // Same pentagon with p01 below the band instead, so the cut is along l1.
                        case "1011": // 1 0 1 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2, p3p11, p3p10 }, new int[] { 1, 2 }));
                            break;
                        case "0111": // 0 1 1 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p00, p3p10, g00, g10, l1);

                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p3p11, p3p10, p2 }, new int[] { 0, 4 }));
                            break;
                        case "1110": // 1 1 1 0
                            p1 = Approximate(p3p10, p3p11, g10, g11, l1);
                            p2 = Approximate(p3p00, p3p10, g00, g10, l1);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p3p01, p3p11, p1, p2 }, new int[] { 3, 4 }));
                            break;
                        case "1101": // 1 1 0 1
                            p1 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l1);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p3p01, p1, p2, p3p10 }, new int[] { 2, 3 }));
                            break;
                        case "1200": // 1 2 0 0
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);
                            p1c = Approximate(p3p01, p3p11, g01, g11, l1);

                            p2c = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2, p1c, p2c }, new int[0]));
                            break;
                        case "0120": // 0 1 2 0
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p1c = Approximate(p3p01, p3p11, g01, g11, l2);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l2);

                            p2c = Approximate(p3p10, p3p11, g10, g11, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p1c, p2, p2c }, new int[] { 0, 4, 2, 3 }));
                            break;
                        // p00 and p01 are below, p10 above and p11 in the band. An l1 line crosses
                        // 00–10 and 01–11, an l2 line crosses 10–11 and 00–10, and the pentagon
                        // between the two lines keeps p11.
                        case "0012": // 0 0 1 2
                            p1 = Approximate(p3p00, p3p10, g00, g10, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p1c = Approximate(p3p10, p3p11, g10, g11, l2);

                            p2c = Approximate(p3p00, p3p10, g00, g10, l2);

                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3p11, p1c, p2c }, new int[] { 0, 1, 3, 4 }));
                            break;
                        case "2001": // 2 0 0 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            P3 p2c1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l1);

                            p3c1 = Approximate(p3p00, p3p10, g00, g10, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p2c1, p2, p3p10, p3c1 }, new int[] { 0, 4, 1, 2 }));
                            break;
                        case "1022": // 1 0 2 2
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p1c = Approximate(p3p01, p3p11, g01, g11, l2);

                            p2c = Approximate(p3p00, p3p10, g00, g10, l2);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2, p1c, p2c }, new int[] { 1, 2, 3, 4 }));
                            break;
                        case "2102": // 2 1 0 2
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p1c = Approximate(p3p10, p3p11, g10, g11, l1);
                            p2c = Approximate(p3p10, p3p11, g10, g11, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p2, p1c, p2c }, new int[] { 0, 4, 2, 3 }));
                            break;
                        case "2210": // 2 2 1 0
                            p1 = Approximate(p3p00, p3p10, g00, g10, l2);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);
                            p1c = Approximate(p3p10, p3p11, g10, g11, l1);

                            p2c = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, p3p11, p1c, p2c }, new int[] { 0, 1, 3, 4 }));
                            break;
                        case "0221": // 0 2 2 1
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);

                            P3 p01c = Approximate(p3p00, p3p01, g00, g01, l2);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l2);

                            p3c = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p01c, p2, p3p10, p3c }, new int[] { 0, 4, 1, 2 }));
                            break;
                        case "1002": // 1 0 0 2
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l1);
                            p1c = Approximate(p3p10, p3p11, g10, g11, l2);

                            p2c = Approximate(p3p00, p3p10, g00, g10, l2);

                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2, p1c, p2c }, new int[] { 1, 2, 3, 4 }));
                            break;
                        case "2100": // 2 1 0 0
                            p2 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p1 = Approximate(p3p01, p3p11, g01, g11, l1);
                            p2c = Approximate(p3p00, p3p10, g00, g10, l1);

                            p1c = Approximate(p3p00, p3p10, g00, g10, l2);
                            result.Zones.Add(new Zone(new P3[] { p2, p3p01, p1, p2c, p1c }, new int[] { 0, 4, 2, 3 }));
                            break;
                        case "0210": // 0 2 1 0
                            P3 pc1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            P3 pc2 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p3 = Approximate(p3p01, p3p11, g01, g11, l2);

                            p4 = Approximate(p3p10, p3p11, g10, g11, l1);
                            result.Zones.Add(new Zone(new P3[] { pc1, pc2, p3, p3p11, p4 }, new int[] { 0, 4, 1, 2 }));
                            break;
                        case "0021": // 0 0 2 1
                            p1 = Approximate(p3p00, p3p10, g00, g10, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l1);

                            p22 = Approximate(p3p01, p3p11, g01, g11, l2);

                            p3 = Approximate(p3p10, p3p11, g10, g11, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, p22, p3, p3p10 }, new int[] { 0, 1, 2, 3 }));
                            break;
                        case "1220": // 1 2 2 0
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p2 = Approximate(p3p10, p3p11, g10, g11, l2);
                            pc1 = Approximate(p3p10, p3p11, g10, g11, l1);

                            pc2 = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p3p00, p1, p2, pc1, pc2 }, new int[] { 1, 2, 3, 4 }));
                            break;
                        case "0122": // 0 1 2 2
                            p1 = Approximate(p3p00, p3p01, g00, g01, l1);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);
                            pc1 = Approximate(p3p00, p3p10, g00, g10, l2);
                            pc2 = Approximate(p3p00, p3p10, g00, g10, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p3p01, p2, pc1, pc2 }, new int[] { 0, 4, 2, 3 }));
                            break;
                        case "2012": // 2 0 1 2
                            p1 = Approximate(p3p00, p3p01, g00, g01, l2);
                            p2 = Approximate(p3p00, p3p01, g00, g01, l1);
                            pc1 = Approximate(p3p01, p3p11, g01, g11, l1);

                            pc2 = Approximate(p3p10, p3p11, g10, g11, l2);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, pc1, p3p11, pc2 }, new int[] { 0, 4, 1, 2 }));
                            break;
                        case "2201": // 2 2 0 1
                            p1 = Approximate(p3p00, p3p10, g00, g10, l2);
                            p2 = Approximate(p3p01, p3p11, g01, g11, l2);
                            pc1 = Approximate(p3p01, p3p11, g01, g11, l1);

                            pc2 = Approximate(p3p10, p3p11, g10, g11, l1);
                            result.Zones.Add(new Zone(new P3[] { p1, p2, pc1, pc2, p3p10 }, new int[] { 0, 1, 2, 3 }));
                            break;
                        // All four corners are below l1, or all above l2 in the next case, so no
                        // part of the band enters the cell and nothing is added.
                        case "0000": // 0 0 0 0
                            break;
                        case "2222": // 2 2 2 2
                            break;
                    }
                    break;
            }

            return result;
        }
    }
}
