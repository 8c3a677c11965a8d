/*
 * Groups positioned blocks into visual lines. Build sorts the list top to bottom and pulls every
 * later block whose vertical extent overlaps the current line's first block into one contiguous
 * run. It then orders that run left to right and flags the run's last block with EndOfLine.
 */
using System;
using System.Collections.Generic;
using C1.Win.Interop;
using FC = C1.Win.Document.FloatExtensions;

namespace C1.Win.Document
{
    class Block
    {
        public bool EndOfLine;
        public Rect Bounds;
    }

    class BlockMap<TItem> : List<TItem> where TItem : Block
    {
        public void Build()
        {
            // MainComparer orders by Top and uses Left only when the Tops are equal within FC.EQ,
            // so each pass starts from the highest remaining block.
            Sort(MainComparer.Instance);
            int start = 0;
            while (start < Count)
            {
                var refBlock = this[start];
                int subCount = 1;
                for (int i = start + 1; i < Count; i++)
                {
                    var subBlock = this[i];
                    // Each range is shrunk by 1% of its own height at both ends, so blocks that
                    // only touch edges stay apart. For example, a reference block at 0..100
                    // becomes 1..99, and a block at 100..150 becomes 100.5..149.5.
                    double delta = refBlock.Bounds.Height / 100;
                    double d1 = subBlock.Bounds.Height / 100;
                    if (FC.AreIntersecting(refBlock.Bounds.Top + delta, refBlock.Bounds.Bottom - delta, subBlock.Bounds.Top + d1, subBlock.Bounds.Bottom - d1))
                    {
                        // RemoveAt(i) followed by Insert(start) leaves everything after i in
                        // place, so the next i is still the next unexamined block. The matched run
                        // stays contiguous at start..start+subCount-1.
                        RemoveAt(i);
                        this.Insert(start, subBlock);
                        subCount++;
                    }
                }
                Sort(start, subCount, HorzComparer.Instance);
                start += subCount;
                this[start - 1].EndOfLine = true;
            }
        }

        private class HorzComparer : IComparer<Block>
        {
            public static readonly HorzComparer Instance = new HorzComparer();

            int IComparer<Block>.Compare(Block x, Block y)
            {
                double a = x.Bounds.Left - y.Bounds.Left;
                if (!FC.EQ(a, 0))
                {
                    return Math.Sign(a);
                }
                return 0;

            }
        }

        private class MainComparer : IComparer<Block>
        {
            public static readonly MainComparer Instance = new MainComparer();

            int IComparer<Block>.Compare(Block x, Block y)
            {
                double a = x.Bounds.Top - y.Bounds.Top;
                if (!FC.EQ(a, 0))
                {
                    return 1000 * Math.Sign(a);
                }
                a = x.Bounds.Left - y.Bounds.Left;
                if (!FC.EQ(a, 0))
                {
                    return Math.Sign(a);
                }
                return 0;
            }
        }   
    }
}
