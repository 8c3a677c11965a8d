// The sizer's grid (C1.Win.Sizer), which no part holds, written from its callers (the sizer's design server,
// part 004): rows and columns are bands of a pixel size that divide the sizer's client area; fixed-size bands
// keep their size when the sizer is resized, the others share the rest in proportion. The line after a band
// can be dragged with the mouse: at design time any line, at run time the lines of splitter bands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Sizer
{
    /// <summary>A row or column of the grid.</summary>
    public class Band
    {
        internal const int MinSize = 4;

        private int _size;
        private bool _isFixedSize, _isSplitter;

        internal Band(BandCollection owner, int size)
        {
            Owner = owner;
            _size = Math.Max(MinSize, size);
        }

        internal BandCollection Owner { get; set; }

        /// <summary>The band's height (a row) or width (a column), in pixels.</summary>
        public int Size
        {
            get => _size;
            set
            {
                _size = Math.Max(MinSize, value);
                Owner?.OnChanged();
            }
        }

        /// <summary>Whether the band keeps its size when the sizer is resized.</summary>
        public bool IsFixedSize
        {
            get => _isFixedSize;
            set
            {
                _isFixedSize = value;
                Owner?.OnChanged();
            }
        }

        /// <summary>Whether the line after the band can be dragged at run time.</summary>
        public bool IsSplitter
        {
            get => _isSplitter;
            set
            {
                _isSplitter = value;
                Owner?.OnChanged();
            }
        }

        /// <summary>The band's offset from the start of the client area.</summary>
        public int Position => Owner == null ? 0 : Owner.PositionOf(this);

        public int Index => Owner == null ? -1 : Owner.IndexOf(this);
    }

    /// <summary>The rows or the columns of a grid; there is always at least one band.</summary>
    public class BandCollection : IEnumerable<Band>
    {
        private readonly List<Band> _bands = new List<Band>();
        private readonly Grid _grid;

        internal BandCollection(Grid grid, bool rows)
        {
            _grid = grid;
            IsRows = rows;
        }

        /// <summary>Whether the bands are rows (else columns).</summary>
        public bool IsRows { get; }

        public int Count => _bands.Count;

        public Band this[int index] => _bands[index];

        /// <summary>The length the bands fill: the sizer's client height (rows) or width (columns).</summary>
        internal int Extent => Math.Max(Band.MinSize, IsRows ? _grid.Sizer.ClientSize.Height : _grid.Sizer.ClientSize.Width);

        public int IndexOf(Band band) => _bands.IndexOf(band);

        internal int PositionOf(Band band)
        {
            int position = 0;
            foreach (var b in _bands)
            {
                if (b == band) return position;
                position += b.Size;
            }
            return -1;
        }

        /// <summary>Splits the band at the index in two halves; a new band at the index takes the first half.</summary>
        public void Insert(int index)
        {
            index = Math.Max(0, Math.Min(index, _bands.Count - 1));
            var band = _bands[index];
            int half = band.Size / 2;
            var added = new Band(this, half);
            band.Owner = null;
            band.Size = band.Size - half;
            band.Owner = this;
            _bands.Insert(index, added);
            _grid.OnLinesChanged();
        }

        /// <summary>Removes the band at the index; the band before it (or after it, for the first) takes its size.</summary>
        public void Remove(int index)
        {
            if (_bands.Count < 2 || index < 0 || index >= _bands.Count) return;
            var band = _bands[index];
            var neighbour = _bands[index > 0 ? index - 1 : 1];
            _bands.RemoveAt(index);
            band.Owner = null;
            neighbour.Owner = null;
            neighbour.Size += band.Size;
            neighbour.Owner = this;
            _grid.OnLinesChanged();
        }

        /// <summary>Sets the sizes of the first bands, in order.</summary>
        public void SetSizes(int[] sizes)
        {
            if (sizes == null) return;
            for (int i = 0; i < sizes.Length && i < _bands.Count; i++)
            {
                _bands[i].Owner = null;
                _bands[i].Size = sizes[i];
                _bands[i].Owner = this;
            }
            OnChanged();
        }

        /// <summary>Replaces the bands with bands of the sizes (at least one band of the whole extent).</summary>
        internal void Reset(IEnumerable<Band> bands)
        {
            foreach (var b in _bands) b.Owner = null;
            _bands.Clear();
            foreach (var b in bands)
            {
                b.Owner = this;
                _bands.Add(b);
            }
            if (_bands.Count == 0)
                _bands.Add(new Band(this, Extent));
        }

        internal Band NewBand(int size, bool isFixedSize, bool isSplitter)
        {
            var band = new Band(null, size);
            band.IsFixedSize = isFixedSize;
            band.IsSplitter = isSplitter;
            return band;
        }

        /// <summary>
        /// Fits the bands to the extent: fixed bands keep their size, the others are scaled in proportion; the last
        /// flexible band (or the last band) takes the rounding rest.
        /// </summary>
        internal void Fit()
        {
            int extent = Extent;
            int total = _bands.Sum(b => b.Size);
            if (total == extent || _bands.Count == 0) return;
            var flexible = _bands.Where(b => !b.IsFixedSize).ToList();
            if (flexible.Count == 0) flexible = new List<Band> { _bands[_bands.Count - 1] };
            int fixedTotal = total - flexible.Sum(b => b.Size);
            int flexibleTotal = total - fixedTotal;
            int room = Math.Max(flexible.Count * Band.MinSize, extent - fixedTotal);
            int used = 0;
            for (int i = 0; i < flexible.Count; i++)
            {
                int size = i == flexible.Count - 1 ? room - used : (int)Math.Round((double)flexible[i].Size * room / Math.Max(1, flexibleTotal));
                flexible[i].Owner = null;
                flexible[i].Size = size;
                flexible[i].Owner = this;
                used += flexible[i].Size;
            }
        }

        internal void OnChanged() => _grid.OnBandsChanged();

        public IEnumerator<Band> GetEnumerator() => _bands.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Text form: the sizes in order, separated by ',', a fixed band's size followed by 'F', a splitter band's by 'S'.</summary>
        internal string Save() => string.Join(",", _bands.Select(b => b.Size + (b.IsFixedSize ? "F" : "") + (b.IsSplitter ? "S" : "")));

        internal void Load(string text)
        {
            var bands = new List<Band>();
            foreach (var entry in (text ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var digits = new string(entry.Trim().TakeWhile(char.IsDigit).ToArray());
                if (!int.TryParse(digits, out int size)) continue;
                var flags = entry.Substring(entry.IndexOf(digits, StringComparison.Ordinal) + digits.Length).ToUpperInvariant();
                bands.Add(NewBand(size, flags.Contains("F"), flags.Contains("S")));
            }
            Reset(bands);
        }
    }

    /// <summary>The line after a band, being dragged.</summary>
    public class Splitter
    {
        internal Splitter(Band band) => Band = band;

        /// <summary>The band before the line: dragging the line resizes it and the band after it.</summary>
        public Band Band { get; }
    }

    /// <summary>The rows and columns that divide a sizer's client area, and where its child controls lie in them.</summary>
    public class Grid
    {
        private const int HitDistance = 3;
        private readonly Dictionary<Control, Rectangle> _cells = new Dictionary<Control, Rectangle>();
        private Point _dragStart;
        private int _dragSizeBefore, _dragSizeAfter;
        private bool _updating;

        internal Grid(C1Sizer sizer)
        {
            Sizer = sizer;
            Rows = new BandCollection(this, true);
            Columns = new BandCollection(this, false);
            Rows.Reset(new Band[0]);
            Columns.Reset(new Band[0]);
        }

        public C1Sizer Sizer { get; }

        public BandCollection Rows { get; }

        public BandCollection Columns { get; }

        /// <summary>The bands selected in the grid editor (drawn highlighted), or null.</summary>
        public object[] SelectedObjects { get; set; }

        /// <summary>The splitter the mouse is dragging, or null.</summary>
        public Splitter DraggingSplitter { get; private set; }

        /// <summary>Makes the grid one row and one column.</summary>
        public void Clear()
        {
            Rows.Reset(new Band[0]);
            Columns.Reset(new Band[0]);
            SelectedObjects = null;
            Rows.Fit();
            Columns.Fit();
            OnLinesChanged();
        }

        /// <summary>Makes rows and columns whose lines run along the edges of the child controls.</summary>
        public void AutoGenerate()
        {
            var controls = Sizer.Controls.Cast<Control>().Where(c => c.Visible || !Sizer.Created).ToList();
            Rows.Reset(BandsBetween(controls.SelectMany(c => new[] { c.Top, c.Bottom }), Rows));
            Columns.Reset(BandsBetween(controls.SelectMany(c => new[] { c.Left, c.Right }), Columns));
            SelectedObjects = null;
            Rows.Fit();
            Columns.Fit();
            HoldAlignedControls();
            UpdateLayout();
        }

        private static IEnumerable<Band> BandsBetween(IEnumerable<int> edges, BandCollection bands)
        {
            int extent = bands.Extent;
            var lines = edges.Where(e => e > Band.MinSize && e < extent - Band.MinSize).Distinct().OrderBy(e => e).ToList();
            int start = 0;
            foreach (var line in lines.Concat(new[] { extent }))
            {
                if (line - start < Band.MinSize) continue;
                yield return bands.NewBand(line - start, false, false);
                start = line;
            }
        }

        /// <summary>Fits the bands to the sizer's client area and places the child controls in their cells.</summary>
        public void UpdateLayout()
        {
            if (_updating) return;
            _updating = true;
            try
            {
                Rows.Fit();
                Columns.Fit();
                foreach (var pair in _cells.ToList())
                {
                    if (pair.Key.Parent != Sizer) { _cells.Remove(pair.Key); continue; }
                    pair.Key.Bounds = CellBounds(pair.Value);
                }
            }
            finally { _updating = false; }
            Sizer.Invalidate();
        }

        /// <summary>Puts each child control in the cells nearest to its edges, and gives it their bounds.</summary>
        internal void SnapToGrid()
        {
            _cells.Clear();
            foreach (Control c in Sizer.Controls)
            {
                int left = Nearest(Columns, c.Left), right = Math.Max(left + 1, Nearest(Columns, c.Right));
                int top = Nearest(Rows, c.Top), bottom = Math.Max(top + 1, Nearest(Rows, c.Bottom));
                _cells[c] = Rectangle.FromLTRB(left, top, Math.Min(right, Columns.Count), Math.Min(bottom, Rows.Count));
            }
            UpdateLayout();
        }

        /// <summary>
        /// The grid holds (keeps in their cells) the child controls whose four edges lie on grid lines; the others
        /// are left where they are.
        /// </summary>
        private void HoldAlignedControls()
        {
            _cells.Clear();
            foreach (Control c in Sizer.Controls)
            {
                int left = Line(Columns, c.Left), right = Line(Columns, c.Right), top = Line(Rows, c.Top), bottom = Line(Rows, c.Bottom);
                if (left >= 0 && top >= 0 && right > left && bottom > top)
                    _cells[c] = Rectangle.FromLTRB(left, top, right, bottom);
            }
        }

        /// <summary>The index of the grid line at the position (within a pixel), or -1.</summary>
        private static int Line(BandCollection bands, int position)
        {
            int index = Nearest(bands, position);
            return Math.Abs(bands.Take(index).Sum(b => b.Size) - position) <= 1 ? index : -1;
        }

        /// <summary>The index of the grid line (0 = start, Count = end) nearest to the position.</summary>
        private static int Nearest(BandCollection bands, int position)
        {
            int best = 0, bestDistance = Math.Abs(position), line = 0;
            for (int i = 0; i < bands.Count; i++)
            {
                line += bands[i].Size;
                if (Math.Abs(position - line) < bestDistance)
                {
                    best = i + 1;
                    bestDistance = Math.Abs(position - line);
                }
            }
            return best;
        }

        private Rectangle CellBounds(Rectangle cell)
        {
            int x = Columns.Take(cell.Left).Sum(b => b.Size), y = Rows.Take(cell.Top).Sum(b => b.Size);
            int w = Columns.Skip(cell.Left).Take(cell.Width).Sum(b => b.Size), h = Rows.Skip(cell.Top).Take(cell.Height).Sum(b => b.Size);
            return new Rectangle(x, y, w, h);
        }

        /// <summary>Lines were added or taken away: the grid holds the controls that lie on the lines now.</summary>
        internal void OnLinesChanged()
        {
            HoldAlignedControls();
            OnBandsChanged();
        }

        internal void OnBandsChanged()
        {
            if (!_updating) UpdateLayout();
            Sizer.OnGridChanged();
        }

        /// <summary>The line after a band near the point, which the mouse may drag; null if none.</summary>
        private Splitter HitTest(Point p)
        {
            bool design = Sizer.Site?.DesignMode == true;
            foreach (var bands in new[] { Columns, Rows })
            {
                int line = 0, at = bands.IsRows ? p.Y : p.X;
                for (int i = 0; i < bands.Count - 1; i++)
                {
                    line += bands[i].Size;
                    if (Math.Abs(at - line) <= HitDistance && (design || bands[i].IsSplitter))
                        return new Splitter(bands[i]);
                }
            }
            return null;
        }

        public void HandleMouseDown(MouseEventArgs e)
        {
            DraggingSplitter = e.Button == MouseButtons.Left ? HitTest(e.Location) : null;
            if (DraggingSplitter == null) return;
            var bands = DraggingSplitter.Band.Owner;
            int index = DraggingSplitter.Band.Index;
            _dragStart = e.Location;
            _dragSizeBefore = bands[index].Size;
            _dragSizeAfter = bands[index + 1].Size;
        }

        /// <summary>While a line is dragged, the bands on its two sides trade size; otherwise shows the splitter cursor over a line.</summary>
        public void HandleMouseMove(MouseEventArgs e)
        {
            if (DraggingSplitter == null)
            {
                var hit = HitTest(e.Location);
                Sizer.Cursor = hit == null ? Cursors.Default : hit.Band.Owner.IsRows ? Cursors.HSplit : Cursors.VSplit;
                return;
            }
            var bands = DraggingSplitter.Band.Owner;
            int index = DraggingSplitter.Band.Index;
            int delta = bands.IsRows ? e.Y - _dragStart.Y : e.X - _dragStart.X;
            delta = Math.Max(Band.MinSize - _dragSizeBefore, Math.Min(_dragSizeAfter - Band.MinSize, delta));
            bands.SetSizes(bands.Select((b, i) => i == index ? _dragSizeBefore + delta : i == index + 1 ? _dragSizeAfter - delta : b.Size).ToArray());
        }

        public void HandleMouseUp(MouseEventArgs e) => DraggingSplitter = null;

        internal string Save() => Rows.Save() + "|" + Columns.Save();

        internal void Load(string definition)
        {
            var parts = (definition ?? "").Split('|');
            Rows.Load(parts[0]);
            Columns.Load(parts.Length > 1 ? parts[1] : "");
            Rows.Fit();
            Columns.Fit();
            HoldAlignedControls();
            UpdateLayout();
        }
    }
}
