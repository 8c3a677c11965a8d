// Types of C1.Win.TreeView that the tree's files use and no part holds: enums, event delegates,
// the cell-presenter contract, the in-place editor host, drag, search, data-connector selection,
// XML persistence and the check box / expand button images.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml;
using C1.Framework;
using C1.Win.Input;

namespace C1.Win.TreeView
{
    public enum C1TreeViewSelectionMode { None, Single, Multi, MultiSibling }
    public enum SelectionModifier { None, Ctrl }
    /// <summary>Selection of a check list; the multi-select control (089) names Single and Radio One and OneWithCheckBox.</summary>
    public enum SelectionMode { None, Single, Radio, Multiple, Extended, One = Single, OneWithCheckBox = Radio }
    public enum BindingMode { OneWay, TwoWay }
    public enum C1TreeViewEditorType { Text, CheckBox, ComboBox, DatePicker, NumericEdit }
    public enum C1TreeViewEditMode { EditOnEnter, EditOnF2, EditOnKeystroke, EditOnKeystrokeOrF2, EditProgrammatically }
    public enum C1TreeViewBorderStyle { None, Full, ColumnsHeaderOnly, ColumnsLineOnly, RowsLineOnly }
    public enum CheckBoxStyle { System, Windows10 }
    public enum ExpandButtonStyle { System, Windows10 }
    public enum ComparisonType { Equal, Contains, StartsWith }
    internal enum GlyphType { Filter }

    internal enum C1TreeViewChangedAction
    {
        AddedNode, InsertedNode, RemovedNode, MovedNode, ClearedNode, NodeChanged, Reset, Invalidate,
        AddedColunm, InsertColumn, RemovedColumn, UpdateColumnHeader, UpdateCheckBoxes, UpdateImageNode,
        UpdateImages, UpdateStyleNode,
    }

    public delegate void C1TreeViewEventHandler(object sender, C1TreeViewEventArgs e);
    public delegate void C1TreeViewCancelEventHandler(object sender, C1TreeViewCancelEventArgs e);
    public delegate void C1TreeViewNodeStylesEventHandler(object sender, C1TreeViewNodeStylesEventArgs e);
    public delegate void C1TreeViewNodeCellEventHandler(object sender, C1TreeViewNodeCellEventArgs e);
    public delegate void C1TreeViewNodeCellCancelEventHandler(object sender, C1TreeViewNodeCellCancelEventArgs e);
    public delegate void C1TreeViewNodeCellStylesEventHandler(object sender, C1TreeViewNodeCellStylesEventArgs e);
    public delegate void C1TreeViewToolTipTextEventHandler(object sender, C1TreeViewToolTipTextEventArgs e);
    public delegate void C1TreeViewItemDragEventHandler(object sender, C1TreeViewItemDragEventArgs e);
    public delegate void C1CheckListItemStylesEventHandler(object sender, C1CheckListItemStylesEventArgs e);
    internal delegate void C1TreeViewChangedEventHandler(object sender, C1TreeViewChangedEventArgs e);

    /// <summary>What a node cell shows its value with (the text presenter or a custom one).</summary>
    public interface ICellContentPresenter
    {
        string ToolTipText { get; }
        void SetStyle(TreeNodeCellStyles styles);
        void SetValue(object value);
        void SetFormat(string format);
    }

    /// <summary>
    /// Element that shows an editor control over its bounds in the host; Enter or Escape in the
    /// editor, or leaving it, finishes the edit.
    /// </summary>
    internal class C1TreeEditorHostElement : Element
    {
        private Control _control;

        public IInputEditor Editor { get; set; }

        public event EventHandler FinishedEdit;

        public Control Control
        {
            get => _control;
            set
            {
                if (_control == value) return;
                if (_control != null)
                {
                    _control.KeyDown -= Control_KeyDown;
                    _control.Leave -= Control_Leave;
                    _control.Visible = false;
                    _control.Parent?.Controls.Remove(_control);
                }
                _control = value;
                if (_control != null)
                {
                    HostControl?.Controls.Add(_control);
                    _control.KeyDown += Control_KeyDown;
                    _control.Leave += Control_Leave;
                }
            }
        }

        public void SetSize(Size size)
        {
            Width = size.Width;
            Height = size.Height;
        }

        public override void Render(Graphics g, Rectangle r)
        {
            if (_control == null) return;
            if (_control.Parent == null)
                HostControl?.Controls.Add(_control);
            if (Editor is IEmbeddedEditor ee) ee.UpdateBounds(r); else _control.Bounds = r;
            if (!_control.Focused)
                _control.Focus();
        }

        private void Control_KeyDown(object sender, KeyEventArgs e)
        {
            bool finish = Editor is IEmbeddedEditor ee ? ee.HandleFinishEdit(e) : e.KeyData == Keys.Return || e.KeyData == Keys.Escape;
            if (finish && (Editor == null || Editor.IsValueValid()))
            {
                e.Handled = true;
                FinishedEdit?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Control_Leave(object sender, EventArgs e)
        {
            if (Editor == null || Editor.IsValueValid())
                FinishedEdit?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Drag of the selected nodes: starts once the mouse has moved a drag distance from the press point.</summary>
    internal class DragService
    {
        private Point _start;
        private bool _armed;

        public C1TreeNode[] DraggedNodes { get; private set; }

        public void DragInit(Point location, C1TreeNode[] nodes)
        {
            _start = location;
            DraggedNodes = nodes;
            _armed = nodes != null && nodes.Length > 0;
        }

        public void DragCancel()
        {
            _armed = false;
            DraggedNodes = null;
        }

        public bool IsCanDragItem(Point location)
        {
            if (!_armed) return false;
            Size d = SystemInformation.DragSize;
            var r = new Rectangle(_start.X - d.Width / 2, _start.Y - d.Height / 2, d.Width, d.Height);
            return !r.Contains(location);
        }

        public IDataObject GetDraggedData()
        {
            var data = new DataObject();
            data.SetData(typeof(C1TreeNode[]), DraggedNodes);
            if (DraggedNodes != null && DraggedNodes.Length > 0)
                data.SetData(typeof(C1TreeNode), DraggedNodes[0]);
            return data;
        }

        public DragDropEffects GetDragEffect() => DragDropEffects.Move;

        /// <summary>In the lower quarter of the row.</summary>
        public static bool IsDragAfter(Rectangle rect, Point pt) => pt.Y >= rect.Bottom - rect.Height / 4;

        /// <summary>In the upper quarter of the row.</summary>
        public static bool IsDragBefore(Rectangle rect, Point pt) => pt.Y < rect.Top + rect.Height / 4;
    }

    /// <summary>
    /// Chooses the data connector for the bound source: self-referencing when key fields are set, else
    /// by relations (tables) or by child-list properties (lists of objects).
    /// </summary>
    internal class TreeDataConnetorProvider : IDisposable
    {
        private readonly BindingInfo _bindingInfo;

        public TreeDataConnetorProvider(BindingInfo bindingInfo)
        {
            _bindingInfo = bindingInfo;
            _bindingInfo.PropertyChanged += BindingInfo_PropertyChanged;
        }

        public BaseDataConnector DataConnector { get; private set; }

        public bool IsSelfReferencing => DataConnector is BaseSelfReferencingDataConnector;

        public event EventHandler ConnectorChanged;

        public void SetDataConnetor(object dataSource)
        {
            DataConnector?.UnbindDataSource();
            DataConnector = null;
            bool selfReferencing = !string.IsNullOrEmpty(_bindingInfo.KeyField) && !string.IsNullOrEmpty(_bindingInfo.ParentKeyField);
            string table = DefaultTable(dataSource);
            if (table == null)
            {
                // Any other source is a list of objects (or an object holding one).
                if (dataSource != null)
                    DataConnector = selfReferencing ? (BaseDataConnector)new ListSelfReferencingDataConnector() : new ListDataConnector();
                return;
            }
            if (selfReferencing)
                DataConnector = new DataViewSelfReferencingDataConnector(table);
            else
                DataConnector = new DataViewDataConnector(table);
        }

        /// <summary>The first table's name for a DataSet, empty for a table or view; null for other sources (lists of objects).</summary>
        private static string DefaultTable(object dataSource)
        {
            if (dataSource is BindingSource bs)
                dataSource = bs.DataSource;
            if (dataSource is DataSet ds)
                return ds.Tables.Count > 0 ? ds.Tables[0].TableName : string.Empty;
            return dataSource is DataTable || dataSource is DataView ? string.Empty : null;
        }

        private void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_bindingInfo.DataSource == null || e.PropertyName == nameof(BindingInfo.DataSource))
                return;
            if (e.PropertyName == nameof(BindingInfo.DataMember) || e.PropertyName == nameof(BindingInfo.KeyField) || e.PropertyName == nameof(BindingInfo.ParentKeyField))
            {
                SetDataConnetor(_bindingInfo.DataSource);
                ConnectorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            _bindingInfo.PropertyChanged -= BindingInfo_PropertyChanged;
            DataConnector?.UnbindDataSource();
            DataConnector = null;
        }
    }

    internal interface IDataConnector
    {
        bool EventsLook { get; set; }
        void AddNode(C1TreeNode node);
        void InsertNode(C1TreeNode node, int newIndex);
        void RemoveNode(C1TreeNode node, C1TreeNode parent);
        void ClearNodes(C1TreeNode parent, C1TreeNode[] nodeChilds);
        void MoveNode(C1TreeNode node, int oldIndex, int newIndex);
        void BindDataSource(object dataSource, TreeModel treeModel);
        void UnbindDataSource();
    }

    /// <summary>Writes the nodes (cell values, expanded state) as XML.</summary>
    internal class TreeViewXmlWriter
    {
        private readonly C1TreeView _tree;

        public TreeViewXmlWriter(C1TreeView tree)
        {
            _tree = tree;
        }

        public void Save(XmlWriter w, bool saveStyles, bool saveExpandedState)
        {
            w.WriteStartElement("C1TreeView");
            WriteNodes(w, _tree.Nodes, saveExpandedState);
            w.WriteEndElement();
            w.Flush();
        }

        private void WriteNodes(XmlWriter w, C1TreeNodeCollection nodes, bool saveExpandedState)
        {
            foreach (C1TreeNode node in nodes)
            {
                w.WriteStartElement("Node");
                if (saveExpandedState)
                    w.WriteAttributeString("Expanded", node.Expanded ? "true" : "false");
                for (int i = 0; i < _tree.Columns.Count; i++)
                {
                    w.WriteStartElement("Value");
                    w.WriteString(Convert.ToString(node.GetValue(i)));
                    w.WriteEndElement();
                }
                WriteNodes(w, node.Nodes, saveExpandedState);
                w.WriteEndElement();
            }
        }
    }

    /// <summary>Reads nodes written by <see cref="TreeViewXmlWriter"/>.</summary>
    internal class TreeViewXmlReader
    {
        private readonly C1TreeView _tree;

        public TreeViewXmlReader(C1TreeView tree)
        {
            _tree = tree;
        }

        public void Load(XmlDocument doc) => Load(doc.DocumentElement);

        public void Load(XmlNode root)
        {
            _tree.Nodes.Clear();
            ReadNodes(root, _tree.Nodes);
        }

        private static void ReadNodes(XmlNode parent, C1TreeNodeCollection nodes)
        {
            foreach (XmlNode x in parent.ChildNodes)
            {
                if (x.Name != "Node") continue;
                var node = new C1TreeNode();
                nodes.Add(node);
                int i = 0;
                foreach (XmlNode v in x.SelectNodes("Value"))
                    node.SetValue(v.InnerText, i++);
                ReadNodes(x, node.Nodes);
                if (x.Attributes["Expanded"]?.Value == "true")
                    node.Expand();
            }
        }
    }

    /// <summary>The check box and expand button images for each state, drawn for the chosen style.</summary>
    internal class ImageWorkerService
    {
        private readonly Dictionary<CheckBoxState, Image> _checkBoxes = new Dictionary<CheckBoxState, Image>();
        private readonly Dictionary<CheckBoxState, Image> _buttons = new Dictionary<CheckBoxState, Image>();

        public CheckBoxStyle CurrentCheckBoxStyle { get; private set; }
        public ExpandButtonStyle CurrentExpandButtonStyle { get; private set; }

        private static IEnumerable<CheckBoxState> States => Enum.GetValues(typeof(CheckBoxState)).Cast<CheckBoxState>();

        public void LoadCheckBoxImages(CheckBoxStyle style)
        {
            CurrentCheckBoxStyle = style;
            _checkBoxes.Clear();
            foreach (var s in States)
            {
                var bmp = new Bitmap(13, 13);
                using (var g = Graphics.FromImage(bmp))
                {
                    int group = ((int)s - 1) / 4;   // 0 unchecked, 1 checked, 2 mixed
                    bool disabled = ((int)s - 1) % 4 == 3;
                    var state = group == 1 ? ButtonState.Checked : ButtonState.Normal;
                    if (disabled) state |= ButtonState.Inactive;
                    if (style == CheckBoxStyle.Windows10) state |= ButtonState.Flat;
                    if (group == 2)
                        ControlPaint.DrawMixedCheckBox(g, 0, 0, 13, 13, state | ButtonState.Checked);
                    else
                        ControlPaint.DrawCheckBox(g, 0, 0, 13, 13, state);
                }
                _checkBoxes[s] = bmp;
            }
        }

        public void LoadExpandButtonImages(ExpandButtonStyle style, bool rightToLeft)
        {
            CurrentExpandButtonStyle = style;
            _buttons.Clear();
            foreach (var s in States)
            {
                bool expanded = ((int)s - 1) / 4 == 1;
                bool hot = ((int)s - 1) % 4 == 1;
                var bmp = new Bitmap(9, 9);
                using (var g = Graphics.FromImage(bmp))
                {
                    Color c = hot ? SystemColors.HotTrack : SystemColors.ControlDarkDark;
                    using (var pen = new Pen(c))
                    {
                        if (style == ExpandButtonStyle.System)
                        {
                            g.FillRectangle(SystemBrushes.Window, 0, 0, 8, 8);
                            g.DrawRectangle(pen, 0, 0, 8, 8);
                            g.DrawLine(pen, 2, 4, 6, 4);
                            if (!expanded)
                                g.DrawLine(pen, 4, 2, 4, 6);
                        }
                        else if (expanded)
                            g.DrawLines(pen, new[] { new Point(1, 3), new Point(4, 6), new Point(7, 3) });
                        else
                            g.DrawLines(pen, new[] { new Point(3, 1), new Point(6, 4), new Point(3, 7) });
                    }
                }
                _buttons[s] = bmp;
            }
            if (rightToLeft)
                Rotate180FlipY();
        }

        /// <summary>Mirrors the expand buttons for right-to-left.</summary>
        public void Rotate180FlipY()
        {
            foreach (var img in _buttons.Values)
                img.RotateFlip(RotateFlipType.Rotate180FlipY);
        }

        public Image GetCheckBoxStateImage(CheckBoxState state) => _checkBoxes.TryGetValue(state, out var i) ? i : null;

        public Image GetExpandButtonStateImage(CheckBoxState state) => _buttons.TryGetValue(state, out var i) ? i : null;
    }
}

namespace C1.Win.C1TreeView.Search
{
    using C1.Win.TreeView;

    /// <summary>Finds and selects the next node after the selected one whose cell text matches.</summary>
    internal class AutoSearchService
    {
        protected readonly TreeModel _model;

        public AutoSearchService(TreeModel model)
        {
            _model = model;
        }

        public bool DFS { get; set; } = true;
        public ComparisonType ComparisonType { get; set; }
        public StringComparison StringComparison { get; set; }

        protected bool Matches(C1TreeNode node, string value, int columnIndex)
        {
            string text = Convert.ToString(node.GetValue(columnIndex)) ?? string.Empty;
            switch (ComparisonType)
            {
                case ComparisonType.Contains: return text.IndexOf(value, StringComparison) >= 0;
                case ComparisonType.StartsWith: return text.StartsWith(value, StringComparison);
                default: return string.Equals(text, value, StringComparison);
            }
        }

        protected IEnumerable<C1TreeNode> AllNodes(bool dfs)
        {
            if (dfs)
            {
                var stack = new Stack<C1TreeNode>(_model.Nodes.Cast<C1TreeNode>().Reverse());
                while (stack.Count > 0)
                {
                    var n = stack.Pop();
                    yield return n;
                    foreach (var c in n.Nodes.Cast<C1TreeNode>().Reverse())
                        stack.Push(c);
                }
            }
            else
            {
                var queue = new Queue<C1TreeNode>(_model.Nodes.Cast<C1TreeNode>());
                while (queue.Count > 0)
                {
                    var n = queue.Dequeue();
                    yield return n;
                    foreach (C1TreeNode c in n.Nodes)
                        queue.Enqueue(c);
                }
            }
        }

        protected static void Reveal(C1TreeNode node)
        {
            for (var p = node.ParentCollection?.Parent; p != null; p = p.ParentCollection?.Parent)
                if (!p.Expanded) p.Expand();
        }

        public virtual bool Search(string value, int columnIndex)
        {
            var nodes = AllNodes(DFS).ToList();
            var selected = _model.SelectedNodes;
            int start = selected.Length > 0 ? nodes.IndexOf(selected[selected.Length - 1]) + 1 : 0;
            for (int i = 0; i < nodes.Count; i++)
            {
                var n = nodes[(start + i) % nodes.Count];
                if (Matches(n, value, columnIndex))
                {
                    Reveal(n);
                    n.Selected = true;
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>Selects every node whose cell text matches.</summary>
    internal class AllSearchService : AutoSearchService
    {
        public AllSearchService(TreeModel model) : base(model) { }

        public override bool Search(string value, int columnIndex)
        {
            var found = AllNodes(true).Where(n => Matches(n, value, columnIndex)).ToList();
            if (found.Count == 0)
                return false;
            _model.ClearSelectedNodes();
            _model.BeginMultiSelection();
            foreach (var n in found)
            {
                Reveal(n);
                n.Selected = true;
            }
            _model.EndMultiSelection();
            return true;
        }
    }
}

namespace C1.Win.Collections.ObjectModel
{
    using System.Collections.Specialized;

    public class ObservableKeyValuePair<TKey, TValue>
    {
        public ObservableKeyValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; }
        public TValue Value { get; }
    }

    public class ItemChangedEventArgs<T> : EventArgs
    {
        public ItemChangedEventArgs(T oldItem, T newItem)
        {
            OldItem = oldItem;
            NewItem = newItem;
        }

        public T OldItem { get; }
        public T NewItem { get; }
    }

    /// <summary>A dictionary that reports adds, removes and clears (CollectionChanged) and value replacements (ItemChanged).</summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged
    {
        private readonly Dictionary<TKey, TValue> _dict = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler<ItemChangedEventArgs<ObservableKeyValuePair<TKey, TValue>>> ItemChanged;

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e) => CollectionChanged?.Invoke(this, e);
        protected virtual void OnItemChanged(ItemChangedEventArgs<ObservableKeyValuePair<TKey, TValue>> e) => ItemChanged?.Invoke(this, e);

        public TValue this[TKey key]
        {
            get => _dict.TryGetValue(key, out var v) ? v : default(TValue);
            set
            {
                if (_dict.TryGetValue(key, out var old))
                {
                    _dict[key] = value;
                    OnItemChanged(new ItemChangedEventArgs<ObservableKeyValuePair<TKey, TValue>>(
                        new ObservableKeyValuePair<TKey, TValue>(key, old), new ObservableKeyValuePair<TKey, TValue>(key, value)));
                }
                else
                    Add(key, value);
            }
        }

        public ICollection<TKey> Keys => _dict.Keys;
        public ICollection<TValue> Values => _dict.Values;
        public int Count => _dict.Count;
        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            _dict.Add(key, value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public bool Remove(TKey key)
        {
            if (!_dict.TryGetValue(key, out var v))
                return false;
            _dict.Remove(key);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, v)));
            return true;
        }

        public void Clear()
        {
            _dict.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => _dict.ContainsKey(key);
        public bool TryGetValue(TKey key, out TValue value) => _dict.TryGetValue(key, out value);
        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);
        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_dict).Contains(item);
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)_dict).CopyTo(array, arrayIndex);
        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _dict.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _dict.GetEnumerator();
    }
}
