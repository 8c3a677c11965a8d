/*
 * Renders hierarchical data as a sunburst: top-level items form the inner ring and each deeper
 * level an outer ring, with children sharing their parent's arc in proportion to their values.
 * CalculateValueAndLevel walks the parsed tree once. It gives each parent the sum of its
 * children's absolute values, numbers the items so children come before their parent, and fills
 * the value, name and index-to-item caches that GetRotation, GetSum and GetTreeItem read.
 * PrepareHierarchicalItems or a CurrentItems assignment must therefore run before rendering.
 * Selected items are collected while drawing and painted last.
 */
namespace C1.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class SunburstRenderer : PieRenderer
    {
        #region render cache

        /// <summary>
        /// Names of the top-level items only, in order, used for the legend.
        /// </summary>
        private List<string> _legendLabels = new List<string>();
        /// <summary>
        /// Values and names in item-index order; the out parameters of PrepareHierarchicalItems are
        /// these same list instances.
        /// </summary>
        private List<double> _values = new List<double>();
        private List<string> _names = new List<string>();
        /// <summary>
        /// Next RootIndex to give a top-level item.
        /// </summary>
        private int _rootIndex;

        /// <summary>
        /// Next item index; items are numbered as they finish, children before their parent.
        /// </summary>
        private int _index;
        private double _sum;
        /// <summary>
        /// Deepest level seen, at least 1; it sets the number of rings.
        /// </summary>
        private int _level = 1;

        /// <summary>
        /// Stack of ancestors during CalculateValueAndLevel; each item takes the top entry as its
        /// ParentItem.
        /// </summary>
        private List<TreeItem> _parents = new List<TreeItem>();

        /// <summary>
        /// Maps an item index to its item, matching the indices compared with SelectedIndex and
        /// passed for slices.
        /// </summary>
        private Dictionary<int, TreeItem> _maps = new Dictionary<int, TreeItem>();

        /// <summary>
        /// Result of the last parse, kept when CurrentItems is replaced.
        /// </summary>
        private List<TreeItem> _processedDataCache = new List<TreeItem>();

        private List<TreeItem> _processedData = new List<TreeItem>();

        /// <summary>
        /// Selected slices collected during a render and drawn after all others; the Slice keys
        /// compare by reference.
        /// </summary>
        private Dictionary<Slice, TreeItem> _selectedSlices = new Dictionary<Slice, TreeItem>();
        #endregion
        #region ctor

        public SunburstRenderer(IPieChart chart) : base(chart)
        {
            _chart = chart;
        }

        /// <summary>
        /// Rebuilds everything from the source: resets the caches, parses the source into a tree,
        /// then computes values and levels. The out lists are the renderer's own instances, so a
        /// later reset or CurrentItems assignment clears and refills them.
        /// </summary>
        internal void PrepareHierarchicalItems(object itemsSource, string binding, string bindingName, string childItemsPath, out List<string> names, out List<string> legendLabels, out List<double> values)
        {
            InitialData();
            this._processedDataCache = this._processedData = HierarchicalUtils.ParseDataToHierarchical(itemsSource, binding, bindingName, childItemsPath);
            this._sum = CalculateValueAndLevel(_processedData, _level);
            names = this._names;
            legendLabels = this._legendLabels;
            values = this._values;
        }

        #endregion
        #region override methods

        /// <summary>
        /// selIdx is an item index, not a position in vals, which is ignored. The rotation runs to
        /// the middle of that item: roots A(3: a1=1, a2=2) and B(5) are numbered a1=0, a2=1, A=2,
        /// B=3, and for index 1 the preceding total is 1, so the result is 360*(1+1)/8 = 90
        /// degrees.
        /// </summary>
        protected override double GetRotation(int selIdx, double[] vals = null)
        {
            var item = _maps[selIdx];
            var total = GetTotal(item);
            return 360.0 * (total + Math.Abs(0.5 * item.Value)) / _sum;
        }

        /// <summary>
        /// Top-level total from CalculateValueAndLevel; vals is ignored, so the base RenderData's
        /// sum check also uses this value.
        /// </summary>
        internal override double GetSum(double[] vals = null)
        {
            return _sum;
        }

        /// <summary>
        /// Ignores vals and draws the tree from the centre set by RenderData. Afterwards each
        /// selected slice is drawn on top with the colour for its RootIndex and the Selected style,
        /// and its IsSelected flag is cleared so the next render recomputes the selection from
        /// SelectedIndex.
        /// </summary>
        protected override void RenderPie(IRenderEngine2 engine, double[] vals, double radius, double innerRadius, double startAngle, double offset, int igr = 0)
        {
           _selectedSlices.Clear();
            var sum = this.GetSum(null);
            RenderHierarchicalSlices(engine, _center.X, _center.Y, _processedData, sum, radius, innerRadius, startAngle, 2 * Math.PI, offset, 1);
            if (_selectedSlices.Count != 0)
            {
                _selectedSlices.Keys.ToList().ForEach(selSlice =>
                {
                var v = _selectedSlices[selSlice];
                object color = this._chart.GetColor(v.RootIndex);
                engine.SetFill(color);
                engine.SetStroke(color);
                _Style s = ((IStyleProvider)this._chart).GetStyle("Selected");
                if (s != null)
                {
                    if (s.Fill != null)
                    {
                        engine.SetFill(s.Fill);
                    }
                    if (s.Stroke != null)
                    {
                        engine.SetStroke(s.Stroke);
                    }
                    engine.SetStrokeThickness(s.StrokeThickness);
                    if (s.StrokePattern != null)
                    {
                        engine.SetStrokePattern(s.StrokePattern);
                    }
                }

                RenderSelectedSlice(engine, selSlice);
                _selectedSlices[selSlice].IsSelected = false;
            });
            }
        }

        /// <summary>
        /// Draws one ring level and recurses into children before drawing each parent. The ring
        /// width is (radius - innerRadius)/_level: with radius 100, innerRadius 20 and 4 levels,
        /// level 2 spans 40 to 60. Each item sweeps totalSweep*|value|/sum, so children given the
        /// parent's arc and value exactly fill the parent's wedge.
        /// </summary>
        private void RenderHierarchicalSlices(IRenderEngine2 engine, double cx, double cy, List<TreeItem> values, double sum, double radius, double innerRadius, double startAngle, double totalSweep, double offset, double level)
        {
            double sa;
            double r;
            double ri;
            double selOffset = this._chart.SelectedItemOffset;
            bool reversed = this._chart.Reversed;
            int count = values.Count;

            double angle = startAngle;
            double step = (radius - innerRadius) / _level;
            r = radius - (_level - level) * step;
            ri = innerRadius + (level - 1) * step;

            for (int i = 0; i < count; i++)
            {
                double tcx = cx, tcy = cy;

                // Colours are set only at the top level; deeper items set none and draw with the
                // current engine colours, those chosen for their top-level ancestor.
                if (level == 1)
                {
                    object color = this._chartBase.GetColor(i);
                    engine.SetStroke(color);
                    engine.SetStrokePattern(null);
                    engine.SetStrokeThickness(1);

                    color = this.AddTransparency(color);
                    engine.SetFill(color);
                }

                var item = values[i];
                var val = Math.Abs(item.Value);
                double sweep = Math.Abs(val - sum) < 1e-10 ? totalSweep : totalSweep * val / sum;

                bool isSelected = this._chart.SelectionMode == ChartSelectionMode.Point && item.Index == this._chart.SelectedIndex;

                // A match with SelectedIndex marks the item; the flag then stays set until the
                // selected pass in RenderPie clears it.
                if (isSelected)
                {
                    item.IsSelected = isSelected;
                }
                isSelected = item.IsSelected;

                // Only the topmost selected item in a chain is pushed out by SelectedItemOffset; a
                // child of a selected parent already moves with the parent's shifted centre.
                // Non-selected items use offset, which is 0 below the top level.
                double off1 = isSelected && (item.ParentItem == null || !item.ParentItem.IsSelected) ? selOffset * r : offset;
                double angle2 = reversed ? angle - 0.5 * sweep : angle + 0.5 * sweep;        //the angle of the direction of the offset
                if (off1 > 0)                //calculate the offset of the selected slice                    
                {
                    double ang = angle + 0.5 * sweep;
                    if (reversed)
                    {
                        ang = -ang;
                    }

                    tcx += off1 * Math.Cos(angle2);
                    tcy += off1 * Math.Sin(angle2);
                }

                if (sweep >= 2 * Math.PI)
                {
                    tcx = cx;
                    tcy = cy;
                }

                // Children get offset 0, the parent's shifted centre, and the parent's arc as
                // their full sweep.
                if (item.HasItems)
                {
                    RenderHierarchicalSlices(engine, tcx, tcy, item.Items, val, radius, innerRadius, angle, sweep, 0, level + 1);
                }

                if (isSelected)
                {
                    // Selected items are recorded here and drawn in RenderPie after every other
                    // slice.
                    Slice selSlice = new Slice
                    {
                        I = item.Index,
                        CX = tcx,
                        CY = tcy,
                        R = r,
                        RI = ri,
                        Angle = angle,
                        Sweep = sweep,
                    };
                    _selectedSlices.Add(selSlice, item);
                }
                else
                {
                    // draw
                    this.RenderSlice(engine, tcx, tcy, angle2, item.Index, r, ri, angle, sweep, item.IsSelected);
                }

                if (reversed)
                {
                    angle -= sweep;
                }
                else
                {
                    angle += sweep;
                }
            }
        }

        /// <summary>
        /// Resets the counters and caches before a new parse; the current processed list is cleared
        /// in place, which also empties OriginalItems when both refer to the same list.
        /// </summary>
        private void InitialData()
        {
            this._rootIndex = 0;
            this._index = 0;
            this._sum = 0;
            this._level = 1;
            this._values.Clear();
            this._names.Clear();
            this._legendLabels.Clear();
            this._maps.Clear();
            this._parents.Clear();
            this._processedData.Clear();
            this._selectedSlices.Clear();
        }

        /// <summary>
        /// Sums the absolute values of everything before the item along its ring path: the
        /// preceding siblings at its level plus, recursively, whatever precedes its parent. Items
        /// in the current top-level list end the recursion.
        /// </summary>
        private double GetTotal(TreeItem item)
        {
            double val = 0;
            var parentItem = item.ParentItem;
            if (parentItem != null && !this._processedData.Contains(item))
            {
                foreach (TreeItem v in parentItem.Items)
                {
                    if (v == item)
                    {
                        break;
                    }
                    val += Math.Abs(v.Value);
                }
                val += GetTotal(parentItem);
            }
            else
            {
                foreach (TreeItem v in this._processedData)
                {
                    if (v == item)
                    {
                        break;
                    }
                    val += Math.Abs(v.Value);
                }
            }
            return val;
        }

        /// <summary>
        /// Assigns each item's value, index, parent and root index, and returns the sum of absolute
        /// values at this level. Leaves keep their own value, while a parent's value becomes the
        /// absolute sum of its children, so a parent with children -2 and 3 gets 5.
        /// </summary>
        private double CalculateValueAndLevel(List<TreeItem> arr, int level)
        {
            double sum = 0;
            if (_level < level)
            {
                _level = level;
            }
            arr.ForEach(v =>
            {
                double val;
                if (level == 1)
                {
                    // Only top-level items get a RootIndex and a legend label.
                    v.RootIndex = _rootIndex++;
                    _legendLabels.Add(v.Name);
                }
                if (v.HasItems)
                {
                    // The parent is pushed before recursing so its children pick it up as their
                    // ParentItem; the recursive call pops it on return.
                    _parents.Add(v);
                    val = CalculateValueAndLevel(v.Items, level + 1);
                }
                else
                {
                    val = v.Value;
                }
                if (_parents.Count != 0)
                {
                    v.ParentItem = _parents[_parents.Count - 1];
                }
                v.Value = val;
                v.Index = _index;
                _values.Add(val);
                _names.Add(v.Name);
                // Dictionary.Add throws on a duplicate key, so _index and _maps must be reset
                // before each full pass.
                _maps.Add(_index++, v);
                sum += Math.Abs(val);
            });
            // Pops the parent pushed by the caller; at the top level the stack is already empty.
            if (_parents.Count != 0)
            {
                _parents.RemoveAt(_parents.Count - 1);
            }
            return sum;
        }

        private Dictionary<int, TreeItem> Maps
        {
            get
            {
                return _maps;
            }
        }

        /// <summary>
        /// Returns null for an unknown index.
        /// </summary>
        internal TreeItem GetTreeItem(int i)
        {
            return Maps != null && Maps.ContainsKey(i) ? Maps[i] : null;
        }

        /// <summary>
        /// Returns the item's OriginalItem when a child-items path is given, otherwise its
        /// OriginalFlatItems; returns null for an unknown index.
        /// </summary>
        internal object GetItem(string childItemsPath, int i)
        {
            var item = GetTreeItem(i);
            return (item != null) ? (!string.IsNullOrEmpty(childItemsPath) ? item.OriginalItem : (object)item.OriginalFlatItems) : null;
        }

        /// <summary>
        /// The setter clears _values, _names, _maps and the counters, then recomputes values
        /// for the new items.
        /// </summary>
        internal List<TreeItem> CurrentItems
        {
            get { return this._processedData; }
            // Assigning a new list also replaces the legend labels with the new top-level names,
            // numbers items from 0 again, and leaves OriginalItems and the selected-slice cache
            // unchanged.
            set
            {
                this._processedData = value;
                this._legendLabels.Clear();
                this._values.Clear();
                this._names.Clear();
                this._maps.Clear();
                this._parents.Clear();
                this._index = 0;
                this._rootIndex = 0;
                this._level = 1;
                this._sum = CalculateValueAndLevel(_processedData, 1);
            }
        }

        /// <summary>
        /// The list from the last PrepareHierarchicalItems call, unaffected by assigning
        /// CurrentItems.
        /// </summary>
        internal List<TreeItem> OriginalItems
        {
            get { return this._processedDataCache; }
        }
        #endregion
    }
}
