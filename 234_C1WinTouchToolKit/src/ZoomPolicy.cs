using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// A policy to Zoom controls or control type
    /// </summary>
    public abstract class ZoomPolicy
    {
        /// <summary>
        /// When false, this policy is not applied.
        /// </summary>
        bool _enabled = true;

        /// <summary>
        /// Get the control type which supported by zoom policy
        /// </summary>
        [Browsable(false)]
        public abstract Type TargetType { get; }
        /// <summary>
        /// Used for matching only when TargetType is null, for example for a policy that names its
        /// target type by string.
        /// </summary>
        internal virtual string TargetTypeFullName
        {
            get
            {
                return "Control";
            }
        }

        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        /// <summary>
        /// Matches the exact type only. Derived control types do not match.
        /// </summary>
        internal bool IsForType(Type type)
        {
            if (TargetType != null)
                return TargetType == type;
            return TargetTypeFullName == type.FullName;
        }

        /// <summary>
        /// A function to detecte the control can be zoomed by this policy
        /// </summary>
        /// <param name="control">a control object to be detected</param>
        /// <returns>True if this control can be zoomed by this policy; false others.</returns>
        public virtual bool CanZoom(Control control)
        {
            return true;
        }

        /// <summary>
        /// A function to detect the control childern can be zoomed by this policy
        /// </summary>
        /// <param name="control">a control object to be detected</param>
        /// <returns>True if this control childern can be zoomed by this policy; false others.</returns>
        public virtual bool CanZoomChildren(Control control)
        {
            return true;
        }

        /// <summary>
        /// A function to deal with the bounds zooming.
        /// </summary>
        /// <param name="control">A control object be zoomed this bounds</param>
        /// <param name="infos">A struct object represents bound zooming informations</param>
        public virtual void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            // The maximum and minimum sizes are zoomed before SetBounds, so the old limits do not
            // clamp the new bounds.
            var newBounds = infos.Zoom(infos.CurrentBounds);
            if (!control.MaximumSize.IsEmpty)
                control.MaximumSize = infos.Zoom(control.MaximumSize);
            if (!control.MinimumSize.IsEmpty)
                control.MinimumSize = infos.Zoom(control.MinimumSize);
            control.SetBounds(newBounds.X, newBounds.Y, newBounds.Width, newBounds.Height);
            ZoomSizeHelper.ZoomPadding(control, infos.CurrentFactor, infos.TargetFactor);
        }

        /// <summary>
        /// A function to deal with the font zooming.
        /// </summary>
        /// <param name="control">A control object be zoomed this font</param>
        /// <param name="infos">A struct object represents font zooming informations</param>
        /// <remarks>
        /// Should Override this method if this control don't support "Font" property.
        /// or your zoom policy ignore the font zooming.
        /// </remarks>
        public virtual void ZoomFont(Control control, ZoomFontInfo infos)
        {
            try
            {
                // Setting the font on a control that does not support it can throw. The error is
                // ignored and the font is left as it was.
                control.Font = infos.Zoom(control.Font);
            }
            catch
            {
                // NOP
            }
        }

        /// <summary>
        /// A function to deal with the control before zooming.
        /// </summary>
        /// <param name="control">A control to be zooming</param>
        public virtual void Initialize(Control control)
        {

        }

        /// <summary>
        /// A function to deal with the control after zooming.
        /// </summary>
        /// <param name="control">A control to be zoomed</param>
        public virtual void Terminate(Control control)
        {

        }

        /// <summary>
        /// Yields the children lazily, so changes to the collection during enumeration affect
        /// iteration.
        /// </summary>
        public virtual IEnumerable<Control> GetChildren(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
            }
        }

        /// <summary>
        /// Check if a property value should be serialized for propery grid
        /// Resource file only
        /// </summary>
        /// <remarks>
        /// True if a property value should be serialized; otherwise, false
        /// </remarks>
        public static bool ShouldSerializeValue(object obj, string propertyName)
        {
            // Throws if the object has no property with that name, because the indexer then
            // returns null.
            return (TypeDescriptor.GetProperties(obj)[propertyName].ShouldSerializeValue(obj));
        }
    }

    /// <summary>
    /// A default zoom policy workds for controls which don't define any zoom policy in storege.
    /// </summary>
    internal class DefaultZoomPolicy : ZoomPolicy
    {
        public override Type TargetType
        {
            get { return typeof(Control); }
        }
    }


    /// <summary>
    /// Abstraction class for a zoom policy which ignores font zoom.
    /// </summary>
    public abstract class NoZoomFontZoomPolicy : ZoomPolicy
    {
        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            return;
        }

        /// <summary>
        /// Initialize and Terminate must run in pairs for each control. A second Initialize without
        /// a Terminate throws on the duplicate key.
        /// </summary>
        public override void Initialize(Control control)
        {
            _initFont.Add(control, control.Font);
            control.Font = control.Font.Clone() as Font;
            //Change the control.Font but this property dont run OnChage or other similar action,
            //so we need keep the font for detach; 
            base.Initialize(control);
        }

        public override void Terminate(Control control)
        {
            control.Font = _initFont[control];
            _initFont.Remove(control);
            base.Terminate(control);
        }

        private Dictionary<Control, Font> _initFont = new Dictionary<Control, Font>();
    }

    /// <summary>
    /// A generic zoom policy for Control objects
    /// </summary>
    public class ControlZoomPolicy : ZoomPolicy
    {
        public ControlZoomPolicy()
        {

        }

        public override Type TargetType
        {
            get { return typeof(Control); }
        }

        private Dictionary<Type, PropertyDescriptor> _cache = new Dictionary<Type, PropertyDescriptor>();

        /// <summary>
        /// A control that exposes a writable float or double "zoomfactor" property zooms itself.
        /// Its font only gets the current font size, and its children are skipped. The lookup
        /// result is cached per type, including a null for types that lack the property.
        /// </summary>
        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            PropertyDescriptor pd;
            if (_cache.TryGetValue((control.GetType()), out pd))
            {
                if (pd != null)
                {
                    // Uses CurrentFontSize, not a scaled size, to keep the size unchanged while
                    // the control applies the factor itself.
                    control.Font = FontHelper.ChangeFontSize(control.Font, infos.CurrentFontSize);
                    return;
                }
            }
            else
            {
                pd = TypeDescriptor.GetProperties(control).Find("zoomfactor", true);

                if (pd != null && (pd.PropertyType == typeof(float) || pd.PropertyType == typeof(double)) && !pd.IsReadOnly)
                {
                    _cache.Add((control.GetType()), pd);
                    control.Font = FontHelper.ChangeFontSize(control.Font, infos.CurrentFontSize);
                    return;
                }

                _cache.Add((control.GetType()), null);
            }

            base.ZoomFont(control, infos);
        }

        public override bool CanZoomChildren(Control control)
        {
            PropertyDescriptor pd;
            if (_cache.TryGetValue((control.GetType()), out pd) && pd != null)
                return false;

            return base.CanZoomChildren(control);
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            PropertyDescriptor pd;
            if (_cache.TryGetValue((control.GetType()), out pd) && pd != null)
            {
                try
                {
                    // Errors from the control's own zoom setter are ignored. The bounds are still
                    // zoomed.
                    pd.SetValue(control, infos.TargetFactor);
                }
                catch
                {
                }
            }
            base.ZoomBounds(control, infos);
        }
    }

    /// <summary>
    /// A generic zoom policy for Scrollable Control objects
    /// </summary>
    public class ScrollableControlZoomPolicy : ControlZoomPolicy
    {
        
        /// <summary>
        /// Get zoom policy type.
        /// </summary>
        public override Type TargetType
        {
            get
            {
                return typeof(System.Windows.Forms.ScrollableControl);
            }
        }

        /// <summary>
        /// The scroll position is saved and reset to the origin, so the bounds are zoomed in
        /// unscrolled coordinates. Terminate scrolls to the saved offset scaled by the last factor
        /// ratio.
        /// </summary>
        public override void Initialize(Control control)
        {
            ScrollableControl sc = control as ScrollableControl;
            if (sc.AutoScroll)
            {
                if (sc.AutoScrollPosition != Point.Empty)
                {
                    _autoScrollCache.Add(sc, sc.AutoScrollPosition);
                    sc.AutoScrollPosition = Point.Empty;
                    // Reset so that a stale ratio from an earlier control is not used if no zoom
                    // step runs.
                    _factorDelta = 1.0f;
                }
            }
            base.Initialize(control);
        }

        public override void Terminate(Control control)
        {
            base.Terminate(control);
            ScrollableControl sc = control as ScrollableControl;
            if (_autoScrollCache.ContainsKey(sc))
            {
                Point p = _autoScrollCache[sc];
                // AutoScrollPosition reads back negative values but is set with positive ones,
                // hence the negation. Example: a saved (-50,-20) with a ratio of 2 scrolls to
                // (100,40).
                sc.AutoScrollPosition = new Point((int)(-p.X * _factorDelta), (int)(-p.Y * _factorDelta));
                _autoScrollCache.Remove(sc);
            }
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            // One field is shared by all controls, so the ratio that Terminate uses comes from the
            // last zoom call on this policy.
            _factorDelta = infos.TargetFactor / infos.CurrentFactor;
            base.ZoomBounds(control, infos);
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            _factorDelta = infos.DeltaFactor;
            base.ZoomFont(control, infos);
        }

        private Dictionary<ScrollableControl, Point> _autoScrollCache = new Dictionary<ScrollableControl, Point>();
        private float _factorDelta = 1.0f;
    }

    /// <summary>
    /// A zoom policy for DataGridView
    /// </summary>
    public class DataGridViewZoomPolicy : ZoomPolicy
    {

        /// <summary>
        /// Get zoom policy type.
        /// </summary>
        public override Type TargetType
        {
            get
            {
                return typeof(DataGridView);
            }
        }

        private bool _resizeRow = true;
        /// <summary>
        /// Get or set a value indicating whether the row height of cell style can be auto-sized.
        /// </summary>
        [DefaultValue(true)]
        public bool ZoomRowHeight
        {
            get
            {
                return _resizeRow;
            }
            set
            {
                _resizeRow = value;
            }
        }

        private bool _resizeColumn = true;
        /// <summary>
        /// Get or set a value indicating whether the column width of cell style can be auto-sized.
        /// </summary>
        [DefaultValue(true)]
        public bool ZoomColumnWidth
        {
            get
            {
                return _resizeColumn;
            }
            set
            {
                _resizeColumn = value;
            }
        }

        private bool _resizeCellStyleFont = true;
        /// <summary>
        /// Get or set a value indicating whether the cell style font can be auto-sized.
        /// </summary>
        [DefaultValue(true)]
        public bool ZoomCellStyleFont
        {
            get
            {
                return _resizeCellStyleFont;
            }
            set
            {
                _resizeCellStyleFont = value;
            }
        }


        /// <summary>
        /// Non-public grid members, found once. Without them, row heights are set one row at a
        /// time, which unshares rows.
        /// </summary>
        static readonly System.Reflection.MethodInfo InvalidateCachedRowsHeightsMethodInfo;
        static readonly System.Reflection.FieldInfo ThicknessFieldInfo;
        static readonly bool ReflectionFailed;

        static DataGridViewZoomPolicy()
        {
            try
            {
                InvalidateCachedRowsHeightsMethodInfo = typeof(System.Windows.Forms.DataGridViewRowCollection).GetMethod("InvalidateCachedRowsHeights", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                ThicknessFieldInfo = typeof(System.Windows.Forms.DataGridViewBand).GetField("thickness", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (ThicknessFieldInfo == null)
                    ReflectionFailed = true;
            }
            catch
            {
                ReflectionFailed = true;
            }
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            DataGridView dgv = control as DataGridView;

            if (dgv == null)
                return;

            if (ZoomCellStyleFont)
            {
                var colC = dgv.Columns.Count;
                var rowC = dgv.Rows.Count;
                var pd = TypeDescriptor.GetProperties(typeof(DataGridViewCellStyle))["Font"];

                if (dgv.AlternatingRowsDefaultCellStyle != null)
                    dgv.AlternatingRowsDefaultCellStyle.Font = infos.Zoom(dgv.AlternatingRowsDefaultCellStyle.Font);
                // Styles whose font is the same as the grid's own font are skipped, so they are
                // not zoomed twice.
                if (dgv.ColumnHeadersDefaultCellStyle != null && dgv.Font != dgv.ColumnHeadersDefaultCellStyle.Font)
                    dgv.ColumnHeadersDefaultCellStyle.Font = infos.Zoom(dgv.ColumnHeadersDefaultCellStyle.Font);
                if (dgv.DefaultCellStyle != null && dgv.Font != dgv.DefaultCellStyle.Font)
                    dgv.DefaultCellStyle.Font = infos.Zoom(dgv.DefaultCellStyle.Font);
                if (dgv.RowHeadersDefaultCellStyle != null && dgv.Font != dgv.RowHeadersDefaultCellStyle.Font)
                    dgv.RowHeadersDefaultCellStyle.Font = infos.Zoom(dgv.RowHeadersDefaultCellStyle.Font);
                if (dgv.RowsDefaultCellStyle != null)
                    dgv.RowsDefaultCellStyle.Font = infos.Zoom(dgv.RowsDefaultCellStyle.Font);

                // Shared rows appear at several indexes as the same object. The set makes sure
                // each row's style is zoomed only once.
                Dictionary<DataGridViewRow, int> cache = new Dictionary<DataGridViewRow, int>();
                for (int i = 0; i < rowC; i++)
                {
                    // SharedRow reads a row without unsharing it, which keeps memory low on large
                    // grids.
                    DataGridViewRow row = dgv.Rows.SharedRow(i);

                    if (cache.ContainsKey(row))
                        continue;

                    if (row.HasDefaultCellStyle && pd.ShouldSerializeValue(row.DefaultCellStyle))
                        row.DefaultCellStyle.Font = infos.Zoom(row.DefaultCellStyle.Font);

                    cache.Add(row, 0);
                }

                for (int i = 0; i < colC; i++)
                {
                    if (dgv.Columns[i].HasDefaultCellStyle && pd.ShouldSerializeValue(dgv.Columns[i].DefaultCellStyle))
                        dgv.Columns[i].DefaultCellStyle.Font = infos.Zoom(dgv.Columns[i].DefaultCellStyle.Font);

                    foreach (var row in cache.Keys)
                    {
                        // Cell styles are zoomed only for the distinct rows gathered above.
                        var cellSubject = row.Cells[i];
                        if (cellSubject.HasStyle && pd.ShouldSerializeValue(cellSubject.Style))
                            cellSubject.Style.Font = infos.Zoom(cellSubject.Style.Font);
                    }
                }
            }
            base.ZoomFont(control, infos);
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            DataGridView dgv = control as DataGridView;
            if (dgv == null)
                return;

            
            if (ZoomColumnWidth)
            {
                if (dgv.RowHeadersWidthSizeMode == DataGridViewRowHeadersWidthSizeMode.EnableResizing || dgv.RowHeadersWidthSizeMode == DataGridViewRowHeadersWidthSizeMode.DisableResizing)
                    dgv.RowHeadersWidth = infos.Zoom(dgv.RowHeadersWidth);
                var colC = dgv.Columns.Count;
                for (int i = 0; i < colC; i++)
                {
                    var column = dgv.Columns[i];
                    if (column.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.None)
                        column.Width = infos.Zoom(column.Width);
                    else
                        column.FillWeight = column.FillWeight;
                }
            }
            if (ZoomRowHeight)
            {
                if (dgv.ColumnHeadersHeightSizeMode != DataGridViewColumnHeadersHeightSizeMode.AutoSize)
                    dgv.ColumnHeadersHeight = infos.Zoom(dgv.ColumnHeadersHeight);
                if (dgv.AutoSizeRowsMode == DataGridViewAutoSizeRowsMode.None)
                {
                    if (ReflectionFailed)
                    {
                        var rowC = dgv.Rows.Count;
                        for (int i = 0; i < rowC; i++)
                        {
                            dgv.Rows[i].Height = infos.Zoom(dgv.Rows[i].Height);
                        }
                    }
                    else
                    {
                        try
                        {
                            Dictionary<DataGridViewRow, int> cache = new Dictionary<DataGridViewRow, int>();
                            var rowC = dgv.Rows.Count;

                            for (int i = 0; i < rowC; i++)
                            {
                                DataGridViewRow row = dgv.Rows.SharedRow(i);
                                // Unshared rows (with an index other than -1) are always
                                // scaled. Shared rows are scaled once each.
                                if (row.Index != -1 || !cache.ContainsKey(row))
                                {
                                    // Writes the private thickness field directly, which
                                    // avoids unsharing the row and raising height events. The
                                    // cached heights are then invalidated so the layout sees
                                    // the new values.
                                    ThicknessFieldInfo.SetValue(row, infos.Zoom(row.Height));
                                    if (row.Index == -1)
                                        cache.Add(row, 0);
                                }
                            }

                            var mi = InvalidateCachedRowsHeightsMethodInfo;
                            if (mi != null)
                                mi.Invoke(dgv.Rows, null);
                            dgv.PerformLayout();
                            dgv.Refresh();
                        }
                        catch (Exception)
                        {
                            // NOP
                        }
                    }
                }
            }
            
            base.ZoomBounds(control, infos);
        }
    }

    /// <summary>
    /// A zoom policy for ListBox
    /// </summary>
    public class ListBoxZoomPolicy : ControlZoomPolicy
    {

        /// <summary>
        /// Get zoom policy type.
        /// </summary>
        public override Type TargetType
        {
            get
            {
                return typeof(ListBox);
            }
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            ListBox lb = control as ListBox;
            if (lb == null)
                return;
            if (lb.MultiColumn && lb.ColumnWidth > 0)
                lb.ColumnWidth = infos.Zoom(lb.ColumnWidth);

            base.ZoomBounds(control, infos);
        }
    }

    /// <summary>
    /// A zoom policy for ComboBox
    /// </summary>
    public class ComboBoxZoomPolicy : ControlZoomPolicy
    {

        #region Inner Class
        class ComboBoxSelection
        {
            public ComboBoxSelection(int selStart, int selLength)
            {
                SelectionStart = selStart;
                SelectionLength = selLength;
            }
            public int SelectionStart
            {
                get;
                set;
            }
            public int SelectionLength
            {
                get;
                set;
            }
        }
        #endregion

        /// <summary>
        /// Get zoom policy type.
        /// </summary>
        public override Type TargetType
        {
            get
            {
                return typeof(ComboBox);
            }
        }

        public override void Initialize(Control control)
        {
            var cb = control as ComboBox;

            // Only DropDown combo boxes have editable text with a selection. The selection is
            // saved because resizing resets it, and ZoomBounds puts it back.
            if (cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown && !_comboBoxSelections.ContainsKey(cb))
            {
                _comboBoxSelections.Add(cb, new ComboBoxSelection(cb.SelectionStart, cb.SelectionLength));
            }
            base.Initialize(control);
        }

        public override void Terminate(Control control)
        {
            base.Terminate(control);
            // Clears the selections saved for every combo box, not just this one.
            _comboBoxSelections.Clear();
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            var cb = control as ComboBox;
            base.ZoomBounds(control, infos);
            if (!control.IsHandleCreated)
                return;

            if (cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown && _comboBoxSelections.ContainsKey(cb))
            {
                cb.SelectionStart = _comboBoxSelections[cb].SelectionStart;
                cb.SelectionLength = _comboBoxSelections[cb].SelectionLength;
                _comboBoxSelections.Remove(cb);
            }
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            // Fonts are left unzoomed until the control has a handle.
            if (!control.IsHandleCreated)
                return;
            base.ZoomFont(control, infos);
        }

        private Dictionary<ComboBox, ComboBoxSelection> _comboBoxSelections = new Dictionary<ComboBox, ComboBoxSelection>();
    }

    /// <summary>
    /// A zoom policy for TreeView
    /// </summary>
    public class TreeViewZoomPolicy : ControlZoomPolicy
    {
        Dictionary<TreeView, int> treeViewItemsHeight = new Dictionary<TreeView, int>();

        /// <summary>
        /// Get zoom policy type.
        /// </summary>
        public override Type TargetType
        {
            get
            {
                return typeof(TreeView);
            }
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            TreeView tv = control as TreeView;
            if (tv.Nodes == null)
                return;
            SetTreeNodeFont(tv, infos);
            base.ZoomFont(control, infos);
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            TreeView tv = control as TreeView;
            var pd = TypeDescriptor.GetProperties(typeof(TreeView))["ItemHeight"];
            // Only an ItemHeight that was set explicitly is zoomed. A default height follows the
            // font.
            if (pd.ShouldSerializeValue(control))
            {
                // Zooming starts from the stored unrounded height, so rounding to an even value
                // does not build up over repeated zooms.
                int itemHeight = GetItemHeight(tv);
                /////fix bug,if the itemHeigt not an even, nod node will overlaping with the only one child node
                SetItemHeight(tv, infos.Zoom(itemHeight));
            }
            tv.Indent = infos.Zoom(tv.Indent);
            base.ZoomBounds(control, infos);
        }

        /// <summary>
        /// Remarks:
        /// None to set ItemHeight an even value,if not win7 bug may occur when TreeNode expand,only one child Node will be displayed and 
        /// will overlap with the node.
        /// This bug might related to win7 Themes
        /// </summary>
        private void SetItemHeight(TreeView control, int value)
        {
            treeViewItemsHeight[control] = value;
            // Odd values are rounded up to the next even number. Example: 17 becomes 18.
            control.ItemHeight = value % 2 == 0 ? value : (int)Math.Round(value/2.0, MidpointRounding.AwayFromZero)*2;
        }

        private int GetItemHeight(TreeView control)
        {
             int value;
            if (treeViewItemsHeight.TryGetValue(control, out value))
            {
                return value;
            }
            // The Disposed hook removes the entry, so the dictionary does not keep disposed trees
            // alive.
            treeViewItemsHeight.Add(control, control.ItemHeight);
            control.Disposed += control_Disposed; 
            return control.ItemHeight;
        }

         void control_Disposed(object sender, EventArgs e)
        {
            treeViewItemsHeight.Remove(sender as TreeView);
            (sender as TreeView).Disposed -= control_Disposed; 
        }

        private void SetTreeNodeFont(TreeView treeView, ZoomFontInfo infos)
        {
            treeView.SuspendLayout();
            foreach (TreeNode fatherNode in treeView.Nodes)
            {
                if(fatherNode.NodeFont != null)
                    fatherNode.NodeFont = infos.Zoom(fatherNode.NodeFont);
                SetNodeFont(fatherNode, infos);
            }
            treeView.ResumeLayout(true);
        }

        private void SetNodeFont(TreeNode fatherNode, ZoomFontInfo infos)
        {
            if (fatherNode.Nodes != null)
            {
                foreach (TreeNode childNode in fatherNode.Nodes)
                {
                    if (childNode.NodeFont != null)
                    {
                        childNode.NodeFont = infos.Zoom(childNode.NodeFont);
                        var text = childNode.Text;
                        // Clearing and resetting the text makes the node remeasure its label with
                        // the new font.
                        childNode.Text = string.Empty;
                        childNode.Text = text;
                    }
                    SetNodeFont(childNode, infos);
                }
            }
        }
    }
}
