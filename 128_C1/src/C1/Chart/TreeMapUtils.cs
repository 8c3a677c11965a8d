/*
 * Splits a rectangle among tree map items in proportion to their values and writes each item's
 * Rect. Each layout turns values into areas by scaling with the rectangle's area over the total.
 * It then passes rows of items to LayoutRowedItems, which fills a strip along one side and returns
 * what remains for the next row. Horizontal and Vertical give each item its own strip. Squarified
 * groups items into rows and adds the next item only while that lowers the row's worst aspect
 * ratio.
 */
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart
{
    internal class TreeMapUtils
    {
        /// <summary>
        /// Pairs an item with its area in layout units.
        /// </summary>
        private class ItemVal
        {
            public ItemVal(TreeMapItem item, double val)
            {
                Item = item;
                Val = val;                
            }

            public TreeMapItem Item { get; set; }
            public double Val { get; set; }
        }

        /// <summary>
        /// Works on a copy because GetRowedItems removes consumed items, so the caller's list is
        /// untouched. The items must be non-empty. For example, a 100 by 50 rectangle with a total
        /// of 10 gives 500 area units per unit of value, and a wider rectangle gets a column at its
        /// left.
        /// </summary>
        public static void Squarified(List<TreeMapItem> items, _Rect rect, double sum)
        {
            var children = new List<TreeMapItem>();
            children.AddRange(items);

            var rc = rect;
            var total = rc.Width * rc.Height / sum;
                do
                {
                    var rowedItems = GetRowedItems(children, rc, total);
                    rc = LayoutRowedItems(rect, rowedItems, rc, rc.Width > rc.Height);
                }
                while (children.Count > 0);
        }

        /// <summary>
        /// Stacks full-width strips from top to bottom in list order. With a total of 10 and a
        /// height of 200, a value of 3 gets a strip 60 high.
        /// </summary>
        public static void Horizontal(List<TreeMapItem> items, _Rect rect, double sum)
        {
            var rc = rect;
            items.ForEach(v =>
            {
                var rowedItems = new List<ItemVal>();
                rowedItems.Add(new ItemVal(v, v.Value * rect.Width * rect.Height / sum));
                rc = LayoutRowedItems(rect, rowedItems, rc, false);
            });
        }

        /// <summary>
        /// Places full-height columns from left to right in list order, sized as in Horizontal but
        /// by width.
        /// </summary>
        public static void Vertical(List<TreeMapItem> items, _Rect rect, double sum)
        {
            var rc = rect;
            items.ForEach(v =>
            {
                var rowedItems = new List<ItemVal>();
                rowedItems.Add(new ItemVal(v, v.Value * rect.Width * rect.Height / sum));
                rc = LayoutRowedItems(rect, rowedItems, rc, true);
            });
        }

        #region Squarify Methods
        private static double getNarrowLen(_Rect bounds)
        {
            return System.Math.Min(bounds.Width, bounds.Height);
        }

        private static ItemVal GetRowedItem(TreeMapItem item, _Rect bounds, double ratio)
        {
            var adjVal = ratio * item.Value;
            return new ItemVal(item, adjVal);
        }

        /// <summary>
        /// The first item always joins the row. Each next item joins only while the row's worst
        /// ratio strictly improves. Joined items are removed from the list, and the rejected
        /// candidate stays for the next row.
        /// </summary>
        private static List<ItemVal> GetRowedItems(List<TreeMapItem> items, _Rect bounds, double ratio)
        {
            var v1 = items[0];
            items.RemoveAt(0);

            var prevArr = new List<ItemVal>();
            var nextArr = new List<ItemVal>();

            var narrowLen = getNarrowLen(bounds);

            var item = GetRowedItem(v1, bounds, ratio);
            prevArr.Add(item);
            nextArr.Add(item);

            if (items.Count > 0)
            {
                do
                {
                    nextArr.Add(GetRowedItem(items[0], bounds, ratio));
                    if (!(Worst(prevArr, narrowLen) > Worst(nextArr, narrowLen)))
                    {
                        break;
                    }

                    prevArr.Clear();
                    prevArr.AddRange(nextArr);
                    items.RemoveAt(0);
                }
                while (items.Count > 0);
            }

            return prevArr;
        }

        /// <summary>
        /// When isVertical is true, a column of width sum/height goes at the left and its items
        /// stack downward; otherwise a row of height sum/width goes at the top and its items run
        /// left to right. For example, a 100 by 50 area with 1000 units gives a column 20 wide,
        /// where 600 units take height 30 and the last item takes the remaining 20. The last item
        /// and any overflowing item are stretched or clipped to the far edge, and the rectangle
        /// left after the strip is returned.
        /// </summary>
        private static _Rect LayoutRowedItems(_Rect containerRect, List<ItemVal> rowedItems, _Rect rect, bool isVertical)
        {
            double rowHeight;

            var left = rect.Left;
            var top = rect.Top;

            var maxX = left + rect.Width;
            var maxY = top + rect.Height;

            var sum = sumRowedArray(rowedItems);

            if (isVertical)
            {
                rowHeight = rect.Height == 0 ? 0 : sum / rect.Height;
                // The strip never exceeds the remaining width.
                if (left + rowHeight >= maxX)
                {
                    rowHeight = maxX - left;
                }

                rowedItems.ForEach(item =>
                {
                    var h = rowHeight == 0 ? 0 : item.Val / rowHeight;
                    if (top + h > maxY || rowedItems.IndexOf(item) == rowedItems.Count - 1)
                    {
                        h = maxY - top;
                    }

                    var rc = new _Rect(left, top, rowHeight, h);
                    item.Item.Rect = rc;

                    top += h;
                });

                rect.Left += rowHeight;
                rect.Width -= rowHeight;
            }
            else
            {
                rowHeight = rect.Width == 0 ? 0 : sum / rect.Width;
                // The strip never exceeds the remaining height.
                if (top + rowHeight >= maxY)
                {
                    rowHeight = maxY - top;
                }

                rowedItems.ForEach(item =>
                {
                    var v = rowHeight == 0 ? 0 : item.Val / rowHeight;
                    if (left + v > maxX || rowedItems.IndexOf(item) == rowedItems.Count - 1)
                    {
                        v = maxX - left;
                    }

                    var rc = new _Rect(left, top, v, rowHeight);
                    item.Item.Rect = rc;

                    left += v;
                });

                rect.Top += rowHeight;
                rect.Height -= rowHeight;
            }

            return rect;
        }

        private static double sumRowedArray(List<ItemVal> arr)
        {
            double num = 0;
            for (int j = arr.Count, i = 0; i < j; i++)
            {
                num += arr[i].Val;
            }
            return num;
        }

        /// <summary>
        /// Returns the worst aspect ratio of a row laid along side w, as the larger of w²·max/s²
        /// and s²/(w²·min). With w = 10 and areas 40 and 60, that gives max(0.6, 2.5) = 2.5.
        /// </summary>
        private static double Worst(List<ItemVal> arr, double w)
        {
            var s = sumRowedArray(arr);
            var s2 = s * s;
            var w2 = w * w;

            double max;
            double min = max = arr[0].Val;

            arr.ForEach(item =>
            {
                if (item.Val > max)
                {
                    max = item.Val;
                }
                else if (item.Val < min)
                {
                    min = item.Val;
                }
            });

            return System.Math.Max(w2 * max / s2, s2 / (w2 * min));
        }
        #endregion
    }
}
