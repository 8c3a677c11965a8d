/*
 * Keeps a list of break positions along one axis, in ascending Position order. Add finds the slot
 * with the binary search in FindIndex and either updates an entry whose Position matches or
 * inserts a new one there, so order never has to be restored afterwards. AddForcePageBreak turns
 * an element's forced-break setting into entries measured from the top parent. RemoveMinAndMax
 * trims entries sitting at the start or at the given end.
 */
using System.Collections.Generic;

namespace C1.Win.FlexReport.Rendering
{
    /// <summary>
    /// AddForcePageBreak sets Before true for a break ahead of an element and false for one after
    /// it.
    /// </summary>
    internal class Break
    {
        public double Position;
        public BreakType BreakType;
        public bool Before;
    }

    internal class Breaks : List<Break>
    {
        /// <summary>
        /// Binary search over the ascending Position values, matching with FC.EQ. On a hit, index
        /// is the matching entry; on a miss it is the insertion point l. Example: positions 10 and
        /// 30 with key 20: index 0 gives l = 1, index 1 gives r = 0, the loop ends and index = 1,
        /// between the two. An empty list gives 0 and false.
        /// </summary>
        private bool FindIndex(double key, out int index)
        {
            if (Count <= 0)
            {
                index = 0;
                return false;
            }

            int l = 0;
            int r = Count - 1;
            do
            {
                index = (r - l) / 2 + l;
                if (FC.EQ(this[index].Position, key))
                    return true;

                if (this[index].Position < key)
                    l = index + 1;
                else
                    r = index - 1;
            }
            while (l <= r);

            index = l;
            return false;
        }

        /// <summary>
        /// Count is checked again between the two steps because removing the first entry can leave
        /// the list empty.
        /// </summary>
        public void RemoveMinAndMax(double maxPosition)
        {
            if (Count <= 0)
                return;

            if (FC.EQ(this[0].Position, 0))
                RemoveAt(0);

            if (Count <= 0)
                return;

            if (FC.EQ(this[Count - 1].Position, maxPosition))
                RemoveAt(Count - 1);
        }

        public void AddForcePageBreak(ForcePageBreakEnum forcePageBreak, double topParentSize, double offset, double parentMinBound, double parentMaxBound, double size)
        {
            if ((forcePageBreak & ForcePageBreakEnum.Before) != 0)
            {
                // Only PageBefore and PageBeforeAndAfter give a page break; any other value
                // carrying the Before bit gives KeepTogether.
                BreakType beforeBreakType = (forcePageBreak == ForcePageBreakEnum.PageBefore || forcePageBreak == ForcePageBreakEnum.PageBeforeAndAfter) ? BreakType.SimplePage : BreakType.KeepTogether;
                // A start at or before the parent's lower bound is recorded at 0, not at
                // parentMinBound.
                if (FC.LEQ(offset, parentMinBound))
                {
                    Add(0, beforeBreakType, true);
                }
                else
                {
                    Add(offset, beforeBreakType, true);
                }
            }

            if ((forcePageBreak & ForcePageBreakEnum.After) != 0)
            {
                BreakType afterBreakType = (forcePageBreak == ForcePageBreakEnum.PageAfter || forcePageBreak == ForcePageBreakEnum.PageBeforeAndAfter) ? BreakType.SimplePage : BreakType.KeepTogether;
                // An end at or past the parent's upper bound is recorded at topParentSize;
                // otherwise at offset + size, e.g. offset 100 and size 50 give 150.
                if (FC.GEQ(offset + size, parentMaxBound))
                {
                    Add(topParentSize, afterBreakType, false);
                }
                else
                {
                    Add(offset + size, afterBreakType, false);
                }
            }
        }

        /// <summary>
        /// If a break already sits at position, its type and Before flag are overwritten and
        /// nothing is inserted, so the later call wins. Otherwise the new break goes in at the
        /// index FindIndex returned, which keeps the order.
        /// </summary>
        public Break Add(double position, BreakType breakType, bool before)
        {
            int i;
            if (FindIndex(position, out i))
            {
                this[i].BreakType = breakType;
                this[i].Before = before;
                return this[i];
            }

            Break b = new Break
            {
                Position = position,
                BreakType = breakType,
                Before = before
            };
            Insert(i, b);
            return b;
        }
    }
}
