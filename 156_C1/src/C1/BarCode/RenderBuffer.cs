/*
 * Builds a barcode as a flat list of items that each hold a width index. Each AppendPattern method
 * checks its string against its own alphabet and returns false without adding anything if any
 * character falls outside it; otherwise it appends one item per character. Label characters
 * collect in a StringBuilder and become a CaptionItem when a guard section starts or
 * RenderComplete runs. Leaving a guard section adds a CaptionStartItem. Bar colors for 93 and 412
 * patterns keep alternating across calls, and _guardBar tags each BarItem added by the 505, 93, S
 * and 412 methods.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace C1.BarCode
{
    internal sealed class RenderBuffer : IBarcodeRenderBuffer
    {
        private readonly IList<BufferItem> _itemBuffer = new List<BufferItem>();
        private readonly StringBuilder _labelBuffer = new StringBuilder();
        /// <summary>
        /// Color of the next 93 bar; kept across calls so consecutive patterns continue the
        /// alternation.
        /// </summary>
        private Boolean _93black = true;
        /// <summary>
        /// Same role for 412 patterns; Reset does not restore it.
        /// </summary>
        private Boolean _412black = true;
        private bool _guardBar;

        private const Char BC412_MAX_WIDTH_CODE = '5';

        public Boolean AppendPattern505(string data505)
        {
            if ( ! data505.All(c => c >= '0' &&  c <= '8'))
            {
                return false;
            }
            // '0' to '3' give white bars of index 0 to 3, '4' to '8' black bars of index 0, 0, 1,
            // 2, 3; e.g. "27" yields a white then a black bar, both index 2.
            var widths = new[] {0, 1, 2, 3, 0, 0, 1, 2, 3};
            AddBufferItems(data505.Select(ch => new BarItem(widths[ch - '0'], ch >= '4', _guardBar)));
            return true;
        }

        private void AddBufferItems (IEnumerable items)
        {
            foreach (BufferItem b in items)
                _itemBuffer.Add(b);
        }

        public Boolean AppendPattern93(string data93)
        {
            if ( ! data93.All(c => c >= '1' && c <= '4'))
            {
                return false;
            }

            Boolean isBlack = _93black;
            foreach (Char t in data93)
            {
                // E.g. starting black, "213" gives black index 1, white 0, black 2, and leaves
                // white as the next color.
                var barItem = new BarItem(t - '1', isBlack, _guardBar);
                _itemBuffer.Add(barItem);
                isBlack = !isBlack;
            }
            _93black = isBlack;
            return true;
        }

        /// <summary>
        /// Acts only on a change: entering a guard section first flushes pending label text as a
        /// caption, and leaving one adds a CaptionStartItem marker.
        /// </summary>
        public void GuardBar(Boolean startEnd)
        {
            if (_guardBar == startEnd)
            {
                return;
            }
            _guardBar = startEnd;

            if (startEnd)
            {
                FlushLabel();
            }
            else
            {
                _itemBuffer.Add(new CaptionStartItem());
            }
        }

        /// <summary>
        /// Restores only the 93 color; the 412 color, items and label text are left as they are.
        /// </summary>
        public void Reset()
        {
            _93black = true;
        }

        private void FlushLabel()
        {
            // Empty label text adds no caption, so extra flushes add nothing.
            if (_labelBuffer.Length > 0)
            {
                _itemBuffer.Add(new CaptionItem(_labelBuffer.ToString()));
                _labelBuffer.Remove(0, _labelBuffer.Length);
            }
        }

        public Boolean AppendPatternS2(string dataS2)
        {
            // The '*' is stripped before validation and marks the last remaining bar as the stop
            // bar; a lone "*" appends nothing and returns true.
            bool endWithStar = dataS2.EndsWith("*");
            int length = dataS2.Length;
            if (endWithStar)
            {
                dataS2 = dataS2.Substring(0, length - 1);
            }
            if (!dataS2.All(c => c == '0' || c == '1'))
            {
                return false;
            }
            for (int i = 0; i < dataS2.Length; i++)
            {
                var isThisStop = i == dataS2.Length - 1;
                _itemBuffer.Add(new BarItemS2(dataS2[i] == '1', endWithStar && isThisStop));
            }
            return true;
        }

        public Boolean AppendPatternS(string dataS)
        {
            if ( ! dataS.All(c => c == '0' || c == '1'))
            {
                return false;
            }

            AddBufferItems(dataS.Select(ch => new BarItem(1, ch == '1', _guardBar)));
            return true;
        }

        public Boolean AppendPatternS4(string dataS4)
        {
            bool endWithStar = dataS4.EndsWith("*");
            int length = dataS4.Length;
            if (endWithStar)
            {
                dataS4 = dataS4.Substring(0, length - 1);
            }
            
            if (!dataS4.All(c => c >= '0' && c <= '3'))
            {
                return false;
            }
            for (int i = 0; i < dataS4.Length; i++)
            {
                var isThisStop = i == dataS4.Length - 1;
                _itemBuffer.Add(new BarItemS4(dataS4[i] - '0', endWithStar && isThisStop));
            }
            return true;
        }

        public Boolean AppendPattern412(string data412)
        {
            if (!data412.All(c => c >= '1' && c <= '5'))
            {
                return false;
            }

            Boolean isBlack = _412black;
            foreach (Char t in data412)
			{
                // '1' to '5' give width index 0 to 4, so the widths array needs at least five
                // entries.
                var barItem = new BarItem(t - '1', isBlack, _guardBar, 5);
				_itemBuffer.Add(barItem);
				isBlack = !isBlack;
            }
            _412black = isBlack;
            return true;
        }

        public IEnumerable<BufferItem> Items
        {
            // Returns a lazy view of the live list rather than the list itself, so later items
            // show up and callers cannot cast it back to add items; appending while it is being
            // enumerated makes the enumeration throw.
            get { return _itemBuffer.Where(_ => true); }
        }

        public void AppendLabel(Char ch)
        {
            _labelBuffer.Append(ch);
        }

        /// <summary>
        /// Behaves like AppendLabel; only RenderBufferOmitLabel treats checksum characters
        /// separately.
        /// </summary>
        public void AppendChecksumLabel(char ch)
        {
            AppendLabel(ch);
        }

        public void RenderComplete()
        {
            FlushLabel();
        }

        public abstract class BufferItem
        {
            public abstract Single GetWidth(Single[] widths);
        }

        public class BarItem : BufferItem
        {
            private readonly Int32 _widthIndex;
            private const int DEFAULT_MAX_WIDTH = 4;

            public Boolean Black { get; private set; }
            public Boolean IsGuardbar { get; private set; }

            public BarItem(Int32 widthIndex, Boolean isBlack, Boolean guardBar) : this(widthIndex, isBlack, guardBar, DEFAULT_MAX_WIDTH)
            {
            }
            public BarItem(Int32 widthIndex, Boolean isBlack, Boolean guardBar, Int32 maxWidth)
            {
                _widthIndex = widthIndex;
                Black = isBlack;
                IsGuardbar = guardBar;
            }

            /// <summary>
            /// The index must lie within widths: at most 3 for 505 and 93 items, 4 for 412 items.
            /// </summary>
            public override float GetWidth(Single[] widths)
            {
                return widths[_widthIndex];
            }

            public void ResetBlack()
            {
                Black = true;
            }
        }

        public class BarItemS2 : BufferItem
        {
            private bool _isStop;
            public Boolean Tall { get; private set; }

            public BarItemS2(Boolean tall) : this (tall, false)
            {
            }

            public BarItemS2(Boolean tall, bool isStop)
            {
                Tall = tall;
                _isStop = isStop;
            }

            /// <summary>
            /// E.g. widths {2, 3} give 2 for a stop bar and 5 for any other.
            /// </summary>
            public override float GetWidth(Single[] widths)
            {
                return _isStop ? widths[0] : widths[0] + widths[1];
            }
        }

        public class BarItemS4 : BufferItem
        {
            private bool _isStop;

            public int Code { get; private set; }

            public BarItemS4(int code) : this(code, false)
            {

            }

            public BarItemS4(int code, bool isStop)
            {
                Code = code;
                _isStop = isStop;
            }

            public override float GetWidth(Single[] widths)
            {
                // A stop item is half as wide, e.g. 3 against 6 when widths[0] is 3.
                return _isStop ? widths[0] : 2 * widths[0];
            }
        }

        public class CaptionItem : BufferItem
        {
            public string Caption { get; private set; }

            public CaptionItem(String caption)
            {
                Caption = caption;
            }

            public override Single GetWidth(Single[] widths)
            {
                return 0;
            }
        }

        public class CaptionStartItem : BufferItem
        {
            public override Single GetWidth(Single[] widths)
            {
                return 0;
            }
        }
    }
}
