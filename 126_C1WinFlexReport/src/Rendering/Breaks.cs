/*
 * Keeps break points along one layout axis as a list sorted by Position. Add finds the slot by
 * binary search. When a break already sits at that position, Add updates its type and Before flag
 * instead of inserting a second one. AddForcePageBreak turns a forced-break setting into breaks at
 * an element's near and far edges. RemoveMinAndMax drops breaks lying at 0 or at the far end.
 */
using System;
using C1.Win.FlexReport.Interop;

namespace C1.Win.FlexReport.Rendering
{
    class Breaks : System.Collections.Generic.List<Break>
    {
        /// <summary>
        /// Binary search; on a miss, index ends as min, the slot that keeps the order. For example,
        /// positions 10, 20, 30 with key 25 probe 20, then 30, and give 2. An empty list gives 0.
        /// </summary>
        private bool FindIndex(double key, out int index)
        {
            if (this.Count <= 0)
            {
                index = 0;
                return false;
            }

            int min = 0;
            int max = this.Count - 1;
            do
            {
                index = (max - min) / 2 + min;
                if (FC.EQ(this[index].Position, key))
                {
                    return true;
                }
                else if (this[index].Position < key)
                {
                    min = index + 1;
                }
                else
                {
                    max = index - 1;
                }
            } while (min <= max);
            index = min;
            return false;
        }

        public void RemoveMinAndMax(double maxPosition)
        {
            if (this.Count <= 0)
            {
                return;
            }

            if (FC.EQ(this[0].Position, 0))
            {
                this.RemoveAt(0);
            }

            // Removing the only break empties the list, and this[Count - 1] would then throw.
            if (this.Count <= 0)
            {
                return;
            }

            if (FC.EQ(this[this.Count - 1].Position, maxPosition))
            {
                this.RemoveAt(this.Count - 1);
            }
        }

        public void AddForcePageBreak(ForcePageBreakEnum forcePageBreak, double topParentSize, double offset,
            double parentMinBound, double parentMaxBound, double size)
        {
            if ((forcePageBreak & ForcePageBreakEnum.Before) != 0)
            {
                // Only PageBefore and PageBeforeAndAfter give a page break; any other value with a
                // Before bit gives a simple break.
                BreakType breakType = (forcePageBreak == ForcePageBreakEnum.PageBefore
                    || forcePageBreak == ForcePageBreakEnum.PageBeforeAndAfter)
                    ? BreakType.ForcePageBreak : BreakType.ForceSimpleBreak;
                // When FC.LEQ holds for offset and parentMinBound, the break is recorded at 0
                // instead of at the element's near edge.
                if (FC.LEQ(offset, parentMinBound))
                {
                    Add(0, breakType, true);
                }
                else
                {
                    Add(offset, breakType, true);
                }
            }

            if ((forcePageBreak & ForcePageBreakEnum.After) != 0)
            {
                BreakType breakType = (forcePageBreak == ForcePageBreakEnum.PageAfter
                    || forcePageBreak == ForcePageBreakEnum.PageBeforeAndAfter)
                    ? BreakType.ForcePageBreak : BreakType.ForceSimpleBreak;
                // When FC.GEQ holds for offset + size and parentMaxBound, the break is recorded at
                // topParentSize instead of at the element's far edge.
                if (FC.GEQ(offset + size, parentMaxBound))
                {
                    Add(topParentSize, breakType, false);
                }
                else
                {
                    Add(offset + size, breakType, false);
                }
            }
        }

        /// <summary>
        /// A repeated position overwrites the existing break's type and Before flag. So a Before
        /// break and an After break landing on one position keep only the later settings.
        /// </summary>
        public Break Add(double position, BreakType breakType, bool before)
        {
            int index;
            if (FindIndex(position, out index))
            {
                this[index].BreakType = breakType;
                this[index].Before = before;
                return this[index];
            }

            Break b = new Break();
            b.Position = position;
            b.BreakType = breakType;
            b.Before = before;
            this.Insert(index, b);
            return b;
        }
    }

    class Break
    {
        public double Position;
        public BreakType BreakType;
        public bool Before;
    }
}
