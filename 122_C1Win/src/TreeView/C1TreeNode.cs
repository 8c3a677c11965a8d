/*
 * Models one node of the tree: it wraps a data item and resolves each column's cell by the
 * column's display field for the node's level, tried as a property and then as a DataRow column.
 * Check and enabled state live in fields in unbound mode; in bound mode with a checked or disabled
 * field name they are read from and written to that field of the item. The state setters raise
 * cancellable "-ing" events and then "-ed" events through TreeModel, but only while the node sits
 * in a collection attached to a model. The parent node is reached as Parent.Parent. Node and cell
 * style overrides fall back to the tree and column styles.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
	/// <summary>
	/// Represents the node of the C1TreeView control.
	/// </summary>
	[TypeConverter(typeof(C1TreeNodeConverter))]
    public class C1TreeNode : ICloneable
    {
        bool _expanded;
        /// <summary>
        /// Stored check state, used only when the check state is not bound to a data field.
        /// </summary>
        CheckState _checkState;
        bool _selected;
        /// <summary>
        /// Stored enabled flag for unbound mode; the effective value also depends on the ancestor
        /// nodes.
        /// </summary>
        bool _enabled;
        /// <summary>
        /// The node's data item; GetValue returns it whole for columns without a display field.
        /// </summary>
        object _value;
        C1TreeNodeCollection _nodes;
        /// <summary>
        /// The collection that holds this node; its own Parent is the parent node, which is null
        /// for top-level nodes.
        /// </summary>
        C1TreeNodeCollection _parent;
        ObservableCollection<int> _images;
        TreeNodeCellStyles _nodeStyles;
        /// <summary>
        /// Per-column style overrides keyed by column index; _nodeStyles overrides the whole node
        /// and is used when a column has no entry here.
        /// </summary>
        Dictionary<int, TreeNodeCellStyles> _nodeCellStyles;
        /// <summary>
        /// Expression-column results per column. GetValue reads them after asking the model's
        /// Expressions to evaluate, and SetValue writes them directly for expression columns.
        /// </summary>
        Dictionary<C1TreeColumn, object> _calcData;

        /// <summary>
        /// Starts with an empty string instead of null, so GetValue does not return the node
        /// itself.
        /// </summary>
        public C1TreeNode()
            : this("") { }

        /// <summary>
        /// The node has no parent collection yet. Its child collection starts without a model and
        /// gets one later through the Parent setter.
        /// </summary>
        public C1TreeNode(object value)
        {
            _nodeCellStyles = new Dictionary<int, TreeNodeCellStyles>(0);
            this._calcData = new Dictionary<C1TreeColumn, object>();
            _value = value;
            _expanded = false;
            _enabled = true;
            _images = new ObservableCollection<int>();
            // Any change to the image list raises an UpdateImageNode tree change once the node is
            // in a model.
            _images.CollectionChanged += new NotifyCollectionChangedEventHandler(images_CollectionChanged);
            if (_nodes == null) _nodes = new C1TreeNodeCollection(null, this);
        }

        /// <summary>
        /// Replaces the model-less child collection made by the chained constructor with one bound
        /// to the parent collection's model.
        /// </summary>
        internal C1TreeNode(object value, C1TreeNodeCollection parent)
            : this(value)
        {
            _parent = parent;
            _nodes = new C1TreeNodeCollection(_parent.TreeModel, this);
        }
       
        #region ** P R O P E R T I E S

        internal C1TreeNodeCollection Parent
        {
            get
            {
                return _parent;
            }
            // Moving the node to a collection of another model carries that model down to the
            // child collection; setting null leaves the children's model unchanged.
            set
            {
                if (_parent != value)
                {
                    _parent = value;
                    if (_parent != null && _nodes.TreeModel != _parent.TreeModel)
                    {
                        _nodes.SetTreeModel(_parent.TreeModel);
                    }
                }
            }
        }

        internal TreeModel TreeModel
        {
            // Needs a parent collection: with none, _parent is null and this access throws, so
            // callers that may run detached test IsInTreeModel first.
            get { return _parent.TreeModel; }
        }

        internal bool IsInTreeModel
        {
            get { return _parent != null && _parent.TreeModel != null; }
        }

        internal bool IsAncestorExpanded
        {
            // True when every ancestor node is expanded; a top-level node counts, and a detached
            // node gives false. For a grandchild, both its parent and the top-level node must be
            // expanded.
            get
            {
                return Parent != null && (Parent.Parent == null || (Parent.Parent.Expanded && Parent.Parent.IsAncestorExpanded));
            }
        }

        internal  bool HasInternalStyles
        {
            get { return _nodeStyles != null; }
        }

        /// <summary>
        /// Gives the column's data type: the display property's type, else the DataRow column's
        /// DataType, else the item's own type; null and DBNull give object.
        /// </summary>
        internal Type GetDataType(int columnIndex)
        {
            if (_value != null)
            {
                if (_value == DBNull.Value)
                {
                    return typeof(object);
                }
                else
                {
                    string displayFieldName = TreeModel.Columns[columnIndex].GetDisplayFieldByLevel(Level);
                    PropertyInfo propInfo = _value.GetType().GetProperty(displayFieldName);
                    if (propInfo != null)
                    {
                        return propInfo.PropertyType;
                    }
                    else if (_value.GetType() == typeof(DataRow) &&
                       ((DataRow)_value).Table.Columns.Contains(displayFieldName))
                    {
                        return ((DataRow)_value).Table.Columns[displayFieldName].DataType;
                    }
                    else
                    {
                        return _value.GetType();
                    }                    
                }               
            }
            else
            {
                return typeof(object);
            }
        }


        /// <summary>
        /// Returns an object that contains data about the C1TreeNode.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data")]
        [C1Description("C1TreeNode.Tag", "Gets or sets the object that contains data about the C1TreeNode.")]
        public object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the parent C1TreeNodeCollection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1TreeNode.ParentCollection", "Gets the parent C1TreeNodeCollection.")]
        public C1TreeNodeCollection ParentCollection
        {
            get { return Parent; }
        }

        /// <summary>
        /// Gets or sets the node value.
        /// </summary>
        public object this[int index]
        {
            get { return GetValue(index); }
            set { SetValue(value, index); }
        }

        /// <summary>
        /// Returns the zero-based depth of the tree node in the C1TreeView control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1TreeNode.Level", "Gets the zero-based depth of the tree node in the C1TreeView control.")]
        public int Level
        {
            get
            {
                // Counts ancestor nodes recursively: a top-level node is 0, its child 1, a
                // grandchild 2.
                if (Parent != null && Parent.Parent != null)
                {
                    return Parent.Parent.Level + 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tree node is in the expanded state.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1TreeNode.Expanded", "Gets or sets a value indicating whether the tree node is in the expanded state.")]
        public bool Expanded
        {
            get { return _expanded; }
            // Only a change of value does anything. When attached, Collapsing or Expanding is
            // raised first and can cancel the change; detached nodes change without events. On
            // expand, the model's expressions are evaluated for this node before Expanded is
            // raised.
            set
            {
                if (_expanded != value)
                {
                    if (IsInTreeModel)
                    {
                        C1TreeViewCancelEventArgs e = new C1TreeViewCancelEventArgs();
                        e.Node = this;
                        if (!value)
                        {
                            TreeModel.OnCollapsing(e);
                            if (e.Cancel) return;                          
                        }
                        if (value)
                        {
                            TreeModel.OnExpanding(e);
                            if (e.Cancel) return;                         
                        }                       
                    }
                    _expanded = value;
                    if (IsInTreeModel)
                    {
                        C1TreeViewEventArgs e = new C1TreeViewEventArgs();
                        e.Node = this;
                        if (_expanded)
                        {
                            TreeModel.Expressions.Evaluate(this);
                            TreeModel.OnExpanded(e);
                        }
                        else
                        {
                            TreeModel.OnCollapsed(e);
                        }
                       
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tree node checkbox is in the checked state.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1TreeNode.Checked", "Gets or sets a value indicating whether the tree node checkbox is in the checked state.")]
        public bool Checked
        {
            // Indeterminate counts as checked, so setting true on an Indeterminate node does
            // nothing, while setting false makes it Unchecked.
            get
            {               
                return GetCheckState() != CheckState.Unchecked;
            }
            set
            {
                if (value != Checked)
                {
                    CheckState = value ? CheckState.Checked : CheckState.Unchecked;
                }
            }
        }

        /// <summary>
        /// Gets or sets the state of the tree node checkbox.
        /// </summary>
        [DefaultValue(CheckState.Unchecked)]
        [C1Category("Behavior")]
        [C1Description("C1TreeNode.CheckState", "Gets or sets the state of the tree node checkbox.")]
        public CheckState CheckState
        {
            get
            {               
                return GetCheckState();
            }
            set
            {
                // A disabled node ignores check changes except in design mode.
                bool isDesignMode = IsInTreeModel && TreeModel.IsDesignMode;
                if (!Enabled && !isDesignMode)
                {
                    return;
                }              

                CheckState oldState = GetCheckState();
                if (value != oldState)
                {

                    // Raise CheckStateChanging event
                    if (IsInTreeModel)
                    {
                        C1TreeViewCancelEventArgs e = new C1TreeViewCancelEventArgs();
                        e.Node = this;
                        this.TreeModel.OnCheckStateChanging(e);
                        if (e.Cancel) return;                       
                    }

                    // Set the state
                    SetCheckState(value);
                    // From here oldState holds the new state, and that state is what propagates to
                    // children and parent.
                    oldState = value;
                    
                    // Raise the CheckStateChanged event
                    if (IsInTreeModel)
                    {
                        C1TreeViewEventArgs e = new C1TreeViewEventArgs();
                        e.Node = this;
                        this.TreeModel.OnCheckStateChanged(e);              
                        
                       
                        // Auto-check runs only after CheckStateChanged: the new state goes to all
                        // descendants and the parent or header checkbox is recomputed.
                        if (IsInTreeModel && TreeModel.AutoCheckChildNodes)
                        {    
                            SetAutoCheckChildNodes(oldState);
                        }
                        // With a bound disabled field, a node that now reads as disabled deselects
                        // itself and its direct children.
                        if (IsEnabledBinding() && !Enabled)
                        { 
                            SetDisabledProperties();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this node is enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TreeNode.Enabled", "Gets or sets a value indicating whether this node is enabled.")]
        public bool Enabled
        {
            get
            {
                return GetEnabled();
            }
            // Compares against the effective value, which includes the ancestors. Under a disabled
            // parent, setting false does nothing; setting true stores true, but the node still
            // reads as disabled until the parent is enabled.
            set
            {
                if (GetEnabled() != value)
                {
                    SetEnabled(value);
                    bool isDisabledBinding = value;
                    if (IsInTreeModel)
                    {
                        C1TreeViewEventArgs e = new C1TreeViewEventArgs();
                        e.Node = this;
                        TreeModel.OnNodeEnabledChanged(e);
                    }
                    // Disabling deselects this node and its direct children outside design mode
                    // and sets each child's Enabled to false. The children already read as
                    // disabled through GetEnabled's parent check.
                    if (!isDisabledBinding)
                    {
                        SetDisabledProperties();
                    }
                }
            }
        }

        /// <summary>
        /// Serialized only when false, since true is the default that ResetEnabled restores.
        /// </summary>
        protected bool ShouldSerializeEnabled()
        {
            return !_enabled;
        }

        protected void ResetEnabled()
        {
            Enabled = true;
        }

        /// <summary>
        /// Gets a value indicating whether the tree node is in the selected state.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1TreeNode.Selected", "Gets or sets a value indicating whether the tree node is in the selected state.")]
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Selecting is refused when the model's CheckSelectedMode rejects the node, or
                // when the node is disabled outside design mode; deselecting skips both checks.
                // SelectionChanging can cancel either direction.
                if (_selected != value)
                {
                    if (IsInTreeModel)
                    {
                        if (value)
                        {
                            if (!TreeModel.CheckSelectedMode(this) || (!Enabled && !TreeModel.IsDesignMode))
                            {
                                return;
                            }
                        }
                        C1TreeViewCancelEventArgs e = new C1TreeViewCancelEventArgs();
                        e.Node = this;
                        TreeModel.OnSelectionChanging(e);
                        if (e.Cancel) return;
                    }
                    _selected = value;
                    if (IsInTreeModel)
                    {                        
                        C1TreeViewEventArgs e = new C1TreeViewEventArgs();
                        e.Node = this;
                        // SelectionChanged runs inside a Begin/EndMultiSelection pair.
                        // EndMultiSelection is called only if the node is still attached after the
                        // handler ran.
                        this.TreeModel.BeginMultiSelection();
                        this.TreeModel.RaiseSelectionChanged(e);                                               
                        if (IsInTreeModel) this.TreeModel.EndMultiSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the collection of nodes of tree.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1TreeNode.Nodes", "Gets the collection of nodes of tree.")]
        public C1TreeNodeCollection Nodes
        {
            get { return _nodes; }
        }

        /// <summary>
        /// Returns true if tree node has child nodes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1TreeNode.HasChildren", "Returns true if tree node has child nodes.")]
        public bool HasChildren
        {
            get { return _nodes.Count > 0; }
        }

        /// <summary>
        /// Gets the collection of images indices which displayed in node.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1TreeNode.Images", "Gets the collection of images indices which displayed in node.")]
        public ObservableCollection<int> Images
        {
            get { return _images; }
        }

        /// <summary>
        /// Designer serialization hook: Images is written only when it holds at least one index.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeImages()
        {
            return _images.Count > 0;
        }

       #endregion

        /// <summary>
        /// Editable means a writable display property, or a DataRow column whose ReadOnly flag is
        /// off. Otherwise only column 0 of a primitive, string, DateTime, TimeSpan or Color item
        /// (or DBNull in unbound mode) is editable. A null item is editable only in unbound mode. A
        /// column index at or past Count throws IndexOutOfRangeException.
        /// </summary>
        public bool IsReadOnly(int columnIndex)
        {
            if (TreeModel.Columns.Count <= columnIndex)
            {
                throw new IndexOutOfRangeException();
            }
            if (_value != null)
            {
                string displayFieldName = TreeModel.Columns[columnIndex].GetDisplayFieldByLevel(Level);
                PropertyInfo propInfo = _value.GetType().GetProperty(displayFieldName);
                if (propInfo != null)
                {
                    if (propInfo.CanWrite)
                    {
                        return false;
                    }
                    return true;
                }
                else if (_value.GetType() == typeof(DataRow) &&
                            ((DataRow)_value).Table.Columns.Contains(displayFieldName))
                {
                    if (!((DataRow)_value).Table.Columns[displayFieldName].ReadOnly)
                    {
                        return false;
                    }                   
                    return true;
                }
                else if (IsEditableType() && columnIndex == 0)
                {
                    return false;
                }
                return true;
               
            }
            else if (!TreeModel.IsBoundMode)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the whole data item and raises NodeChanged when attached; in bound mode under a
        /// model the call does nothing.
        /// </summary>
        public void SetValue(object value)
        {
            if(Parent != null && TreeModel != null && TreeModel.IsBoundMode)
            {
                return;
            }
            
            _value = value;
            if(Parent != null && TreeModel != null)
            {
                TreeModel.OnTreeChanged(new C1TreeViewChangedEventArgs(){Node = this, Action = C1TreeViewChangedAction.NodeChanged});
            }
        }

        /// <summary>
        /// Writes one cell. Through a property, the value is converted with Convert.ChangeType to
        /// the property type, so the string "5" becomes 5 for an int property; a DataRow field gets
        /// the value as is. Both writes sit between BeginUpdateData and EndUpdateData.
        /// </summary>
        public void SetValue(object value, int columnIndex)
        {
            if (!IsReadOnly(columnIndex) && _value != null)
            {
                string displayFieldName = TreeModel.Columns[columnIndex].GetDisplayFieldByLevel(Level);
                // A null value never reaches this line. IsReadOnly returns false for a null value
                // in unbound mode, and that case is handled by the adopt-first-value branch below.
                PropertyInfo propInfo = _value.GetType().GetProperty(displayFieldName);
                if (propInfo != null)
                { 
                        TreeModel.BeginUpdateData();
                        propInfo.SetValue(_value, Convert.ChangeType(value, propInfo.PropertyType), null);
                        TreeModel.EndUpdateData();
                }
                else if (_value.GetType() == typeof(DataRow) &&
                         ((DataRow)_value).Table.Columns.Contains(displayFieldName))
                {                    
                    TreeModel.BeginUpdateData();
                    ((DataRow)_value)[displayFieldName] = value;
                    TreeModel.EndUpdateData();
                }
                else if (IsEditableType() && columnIndex == 0)
				{
					_value = value;
                }
               
            }
            // An expression column stores the given value as its result; any other column triggers
            // evaluation of the node's expressions after the edit.
            C1TreeColumn column = TreeModel.Columns[columnIndex];
            if (column.IsExpressionColumn)
            {
                this._calcData[column] = value;
            }
            else
            {
                 TreeModel.Expressions.Evaluate(this);
            }
            // In unbound mode, a node with no item takes the first value written to any column as
            // its item.
            if (_value == null && !this.TreeModel.IsBoundMode)
            { 				
                _value = value; 
            }
            if (IsInTreeModel)
            {
                TreeModel.OnTreeChanged(new C1TreeViewChangedEventArgs() { Node = this, Action = C1TreeViewChangedAction.NodeChanged });
            }
        }
        
        /// <summary>
        /// Order of lookup: the node itself when the item is null; the whole item when the display
        /// field is the ToString placeholder or the column has no DisplayFieldName; a cached
        /// expression result, evaluated once if missing; the display property; a DataRow field;
        /// finally an empty string.
        /// </summary>
        public object GetValue(int columnIndex)
        {
            if (TreeModel.Columns.Count <= columnIndex)
            {
                throw new IndexOutOfRangeException();
            }
            if (_value == null)
            {
                return this;
            }
            string displayFieldName = TreeModel.Columns[columnIndex].GetDisplayFieldByLevel(Level);
            if (displayFieldName.Equals(C1TreeView.ToStringPlaceHolder) || String.IsNullOrEmpty(TreeModel.Columns[columnIndex].DisplayFieldName))
            {
                return _value;
            }
            C1TreeColumn column = TreeModel.Columns[columnIndex];
            if (column.IsExpressionColumn)
            {
                if (!_calcData.ContainsKey(column))
                { 
                    TreeModel.Expressions.Evaluate(this);
                }
                // If evaluation leaves no entry, the lookup falls through to the property and
                // DataRow paths.
                if (_calcData.ContainsKey(column))
                {
                    return _calcData[column];
                }
            }
            PropertyInfo propInfo = _value.GetType().GetProperty(displayFieldName);
            if (propInfo != null)
                return propInfo.GetValue(_value, null);
            if (_value is DataRow)
            {
                DataRow row = _value as DataRow;                
                if (row.Table.Columns.Contains(displayFieldName))
                {
                    return row[displayFieldName];
                }
            }
            return string.Empty;
        }

        public object GetValue()
        {
            return _value;
        }

        /// <summary>
        /// The node itself changes first. With allChildrens set, the call recurses through every
        /// descendant, and a cancelled Collapsing on one node still lets its children be processed.
        /// </summary>
        public void Collapse(bool allChildrens = false)
        {
            this.Expanded = false;
            if (allChildrens)
            {
                foreach (C1TreeNode node in Nodes)
                {
                    node.Collapse(true);
                }
            }
        }

        /// <summary>
        /// Same order as Collapse: each node expands before its children, and a cancelled Expanding
        /// does not stop the recursion.
        /// </summary>
        public void Expand(bool allChildrens = false)
        {
            this.Expanded = true;
            if (allChildrens)
            {
                foreach (C1TreeNode node in Nodes)
                {
                    node.Expand(true);
                }
            }
        }

        /// <summary>
        /// Performs uncheck.
        /// </summary>
        /// <param name="allChildrens">true to perform uncheck for all child nodes</param>
        public void Uncheck(bool allChildrens = false)
        {
            // Goes through the Checked setter for each node, so events and auto-check propagation
            // fire per node.
            this.Checked = false;
            if (allChildrens)
            {
                foreach (C1TreeNode node in this.Nodes)
                {
                    node.Uncheck(true);
                }
            }
        }

        /// <summary>
        /// Performs check.
        /// </summary>
        /// <param name="allChildrens">true to perform check for all child nodes</param>
        public void Check(bool allChildrens = false)
        {
            this.Checked = true;
            if (allChildrens)
            {
                foreach (C1TreeNode node in this.Nodes)
                {
                    node.Check(true);
                }
            }
        }

        /// <summary>
        /// Unbinds and drops the override for one column, then raises UpdateStyleNode; a column
        /// with no override is left alone and raises nothing.
        /// </summary>
        public void ResetCellStyles(int columnIndex)
        {
            if (_nodeCellStyles.ContainsKey(columnIndex))
            {
                _nodeCellStyles[columnIndex].UnbindStyles();
                _nodeCellStyles.Remove(columnIndex);
                TreeModel.OnTreeChanged(new C1TreeViewChangedEventArgs() { Action = C1TreeViewChangedAction.UpdateStyleNode, Node = this });
            }
        }

        /// <summary>
        /// Unbinds and drops the node-wide override and raises UpdateStyleNode; does nothing when
        /// there is no override.
        /// </summary>
        public void ResetStyles()
        {
            if (_nodeStyles != null)
            {
                _nodeStyles.UnbindStyles();
                _nodeStyles = null;
                TreeModel.OnTreeChanged(new C1TreeViewChangedEventArgs() { Action = C1TreeViewChangedAction.UpdateStyleNode, Node = this });
            }
        }

        /// <summary>
        /// Reapplies bound state: a node that reads as disabled deselects itself and its children,
        /// and with AutoCheckChildNodes the bound check state is pushed down and the parent
        /// recomputed.
        /// </summary>
        internal void UpdateBinding()
        {
            if (IsEnabledBinding() && !Enabled)
            {
                SetDisabledProperties();
            }
            if (IsCheckStateBinding() && TreeModel.AutoCheckChildNodes)
            {
                SetAutoCheckChildNodes(CheckState); 
            }
        }

        /// <summary>
        /// Drops the cached result for the column from this node and all its descendants;
        /// ClearCalcData drops it from this node only.
        /// </summary>
        internal void RemoveExpressionEditor(C1TreeColumn column)
        {
            _calcData.Remove(column);
            foreach (C1TreeNode node in Nodes)
            {
                node.RemoveExpressionEditor(column);
            }
        }

        internal void ClearCalcData(C1TreeColumn column)
        {
            _calcData.Remove(column);
        }

        /// <summary>
        /// Sets every descendant, depth first, through the CheckState setter. Disabled nodes
        /// therefore keep their state outside design mode, and events fire per node.
        /// </summary>
        internal void SetHierarchicalCheckState(CheckState state)
        { 
            foreach (C1TreeNode node in Nodes)
            {
                node.CheckState = state;
                node.SetHierarchicalCheckState(state);
            }
        }

        /// <summary>
        /// True when the given node is any ancestor, not only the direct parent: a grandchild gives
        /// true for its top-level node. A null argument matches a top-level node that is in a
        /// collection.
        /// </summary>
        internal bool IsParent(C1TreeNode parent)
        {
            if (Parent != null)
            {
                if (Parent.Parent == parent || (Parent.Parent != null && Parent.Parent.IsParent(parent)))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool HasInternalCellStyles(int columnIndex)
        {
            return _nodeCellStyles.ContainsKey(columnIndex);
        }

        /// <summary>
        /// The earlier node-wide override is unbound through ResetStyles before the new one is
        /// stored.
        /// </summary>
        internal void SetStyles(TreeNodeCellStyles nodeCellStyles)
        {
            ResetStyles();
            _nodeStyles = nodeCellStyles;
        }

        internal void SetCellStyles(TreeNodeCellStyles nodeCellStyles, int columnIndex)
        {
            // Removing any existing entry first keeps Dictionary.Add from throwing on a duplicate
            // column index.
            ResetCellStyles(columnIndex);
            _nodeCellStyles.Add(columnIndex, nodeCellStyles);
        }

        /// <summary>
        /// Returns the node override with the tree styles set as its defaults, or the tree styles
        /// themselves.
        /// </summary>
        internal TreeNodeCellStyles GetNodeStyles()
        { 
            TreeViewStyles baseStyles = TreeModel.Styles;
            if (_nodeStyles != null)
            {
                _nodeStyles.SetDefaultStyles(baseStyles, true);
                return _nodeStyles;
            }
            else
            {
                return baseStyles;
            }
        }

        /// <summary>
        /// Order: the cell override, then the node-wide override, then the column's actual styles.
        /// The returned override gets the column styles as defaults, so the shared _nodeStyles is
        /// re-pointed to whichever base the latest call passed.
        /// </summary>
        internal TreeNodeCellStyles GetNodeCellStyles(int columnIndex)
        {
            TreeColumnStyles baseStyles = TreeModel.Columns[columnIndex].GetActualColumnStyles();
            if (_nodeCellStyles.ContainsKey(columnIndex))
            {
                TreeNodeCellStyles nodeCellStyles = _nodeCellStyles[columnIndex];
                nodeCellStyles.SetDefaultStyles(baseStyles, true);
                return nodeCellStyles;
            }
            else if (_nodeStyles != null)
            {
                _nodeStyles.SetDefaultStyles(baseStyles, true);
                return _nodeStyles;
            }
            else
            {
                return baseStyles;
            }
        }
      
        #region #ICloneable
        /// <summary>
        /// Copies the item, the state flags and the image indices into a detached node; children,
        /// styles, Tag and the parent link are not copied. The clone has no model, so its setters
        /// store values without raising events.
        /// </summary>
        object ICloneable.Clone()
        {
            C1TreeNode clonedNode = new C1TreeNode(_value)
            {
                Checked = Checked,
                CheckState = CheckState,
                Expanded = Expanded,
                Selected = Selected,
                Enabled = _enabled
            };
            foreach (int img in _images)
            {
                clonedNode.Images.Add(img);
            }
            
            return clonedNode;
        }

        #endregion

        /// <summary>
        /// Outside design mode, deselects this node and its direct children; in any mode, sets each
        /// direct child's Enabled to false.
        /// </summary>
        private void SetDisabledProperties()
        {
            if (IsInTreeModel && !TreeModel.IsDesignMode)
            { 
                Selected = false;                
            }
            foreach (C1TreeNode node in Nodes)
            {
                node.Enabled = false;
                if (IsInTreeModel && !TreeModel.IsDesignMode)
                {			
					node.Selected = false;
                }
            }
        }

        /// <summary>
        /// Checked or Unchecked goes first to all descendants. The level above is then recomputed
        /// from this node's siblings: it takes the shared state when all agree and Indeterminate
        /// otherwise, and for a top-level node the header checkbox takes that role. Checking one of
        /// three unchecked siblings makes the parent Indeterminate; checking the last makes it
        /// Checked. Setting the parent's CheckState runs its setter, so the recomputation climbs
        /// the tree.
        /// </summary>
        private void SetAutoCheckChildNodes(CheckState checkState)
        {
            if (checkState != CheckState.Indeterminate)
            {
                this.SetHierarchicalCheckState(checkState);
                // Skipped when the parent already has this state, which stops the upward climb.
                if (ParentCollection.Parent != null &&
                    ParentCollection.Parent.CheckState != checkState)
                {
                    foreach (C1TreeNode n in ParentCollection)
                    {
                        if(n.CheckState != checkState) 
                        {
                            ParentCollection.Parent.CheckState = CheckState.Indeterminate;
                            return;
                        }
                    } 
                    ParentCollection.Parent.CheckState = checkState;  
                }
                else if (ParentCollection.Parent == null && 
                     TreeModel.HeaderCheckBox.CheckState != checkState)
                {

                    foreach (C1TreeNode n in ParentCollection)
                    {
                        if (n.CheckState != checkState)
                        {
                            TreeModel.HeaderCheckBox.CheckState = CheckState.Indeterminate;
                            return;
                        }
                    }
                    TreeModel.HeaderCheckBox.CheckState = checkState;
                }
            }
            else
            {
                // Indeterminate is only passed upward, never down to descendants.
                if (ParentCollection.Parent != null)
                {
                    foreach (C1TreeNode n in ParentCollection)
                    {
                        if (n.CheckState != checkState)
                        {
                            ParentCollection.Parent.CheckState = CheckState.Indeterminate;
                            return;
                        }
                    }
                    ParentCollection.Parent.CheckState = checkState;
                }
                else
                {
                    foreach (C1TreeNode n in ParentCollection)
                    {
                        if (n.CheckState != checkState)
                        {
                            TreeModel.HeaderCheckBox.CheckState = CheckState.Indeterminate;
                            return;
                        }
                    }
                    TreeModel.HeaderCheckBox.CheckState = checkState;
                }
            }              
        }
      
        /// <summary>
        /// When bound, the state comes from a bool or bool? field of the item: true gives Checked;
        /// false, null, DBNull or no matching field give Unchecked. A bound node therefore never
        /// reads as Indeterminate.
        /// </summary>
        private CheckState GetCheckState()
        {
            if (IsCheckStateBinding())
            {
                string nodeCheckedFieldName = TreeModel.GetCheckedFieldByLevel(Level);
                object value = GetPropertyValue(nodeCheckedFieldName, new Type[] { typeof(bool), typeof(bool?) });

                return (value != null && value != DBNull.Value && (bool)value) ? CheckState.Checked
                                                : CheckState.Unchecked;
                    
            }
            else
            {
               return _checkState;
            }
        }

        /// <summary>
        /// Bound writes store true for Checked and Indeterminate and false for Unchecked.
        /// </summary>
        private void SetCheckState(CheckState state)
        {
            if (IsCheckStateBinding())
            {
                bool isChecked = state != CheckState.Unchecked;
                string nodeCheckedFieldName = TreeModel.GetCheckedFieldByLevel(Level);
                SetPropertyValue(nodeCheckedFieldName, isChecked, new Type[] { typeof(bool), typeof(bool?) });
            }
            else
            {
               _checkState = state;
            }
        }

        private bool IsCheckStateBinding()
        {
            return IsInTreeModel && TreeModel.IsBoundMode && !string.IsNullOrEmpty(TreeModel.BindingInfo.CheckedFieldName);
        }

        /// <summary>
        /// A disabled parent node makes this node disabled whatever its own flag; the check
        /// recurses, so any disabled ancestor counts. A bound disabled field is inverted: true
        /// means disabled, and null, DBNull or no matching field mean enabled.
        /// </summary>
        private bool GetEnabled()
        {
            C1TreeNode parent = (Parent != null) ? Parent.Parent : null;
            if (parent != null && !parent.Enabled)
            {
                return false;
            }
            if (IsEnabledBinding())
            {
                string nodeDisabledFieldName = TreeModel.GetDisabledFieldByLevel(Level);
                object value = GetPropertyValue(nodeDisabledFieldName, new Type[] { typeof(bool), typeof(bool?) });
                return (value == null || value == DBNull.Value || !(bool)value);
            }
            else
            {
                return _enabled;
            }
        }

        private void SetEnabled(bool enabled)
        {
           if (IsEnabledBinding())
           {
                bool isDisabled = !enabled;
                string nodeDisabledFieldName = TreeModel.GetDisabledFieldByLevel(Level);
                SetPropertyValue(nodeDisabledFieldName, isDisabled, new Type[] { typeof(bool), typeof(bool?)});
           }
           else
           {
                _enabled = enabled;
           }
        }

        private bool IsEnabledBinding()
        {
            return IsInTreeModel && TreeModel.IsBoundMode && !string.IsNullOrEmpty(TreeModel.BindingInfo.DisabledFieldName);
        }

        /// <summary>
        /// Callers pass a non-null item. DBNull counts as editable only in unbound mode; otherwise
        /// editable means a primitive, string, DateTime, TimeSpan or Color.
        /// </summary>
        private bool IsEditableType()
        {
            if (_value == DBNull.Value && !TreeModel.IsBoundMode)
            {
                return true;
            }
            if(!_value.GetType().IsPrimitive &&
               _value.GetType() != typeof(string) &&
               _value.GetType() != typeof(DateTime) &&
               _value.GetType() != typeof(TimeSpan) &&
               _value.GetType() != typeof(System.Drawing.Color))
            {
			    return false;
            }
            else
            {
                return true;
            }
        }

        private void images_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsInTreeModel)
            {
                TreeModel.OnTreeChanged(new C1TreeViewChangedEventArgs() { Node = this, Action = C1TreeViewChangedAction.UpdateImageNode });
            }
        }
        /// <summary>
        /// Writes only to a writable property whose type is in propTypes, or to a DataRow column
        /// that is not read-only and whose DataType is in propTypes. Each write sits between
        /// BeginUpdateData and EndUpdateData; a name that matches neither leaves the data
        /// unchanged.
        /// </summary>
        private void SetPropertyValue(string prop, object value, Type[] propTypes)
        {
            PropertyInfo propInfo = _value.GetType().GetProperty(prop);
            if (propInfo != null &&
                propTypes.Contains(propInfo.PropertyType) &&
                propInfo.CanWrite)
            {
                TreeModel.BeginUpdateData();
                propInfo.SetValue(_value, value, null);
                TreeModel.EndUpdateData();
            }

            if (_value.GetType() == typeof(DataRow))
            {
                DataRow dataRow = (DataRow)_value;
                DataColumnCollection columns = dataRow.Table.Columns;
                if (columns.Contains(prop) && !columns[prop].ReadOnly &&
                    propTypes.Contains(columns[prop].DataType))
                {
                    TreeModel.BeginUpdateData();
                    dataRow[prop] = value;
                    TreeModel.EndUpdateData();
                }
            }

        }
        
        /// <summary>
        /// Returns null when neither a property nor a DataRow column of a listed type matches;
        /// GetCheckState reads that null as unchecked and GetEnabled as enabled.
        /// </summary>
        private object GetPropertyValue(string prop, Type[] propTypes)
        {
            PropertyInfo propInfo = _value.GetType().GetProperty(prop);
            if (propInfo != null &&
                propTypes.Contains(propInfo.PropertyType))
            {
                return propInfo.GetValue(_value, null);
            }

            if (_value is DataRow)
            {
                DataRow dataRow = _value as DataRow;
                DataColumnCollection columns = dataRow.Table.Columns;
                if (columns.Contains(prop) &&
                    propTypes.Contains(columns[prop].DataType))
                {
                    return dataRow[prop];
                }
            }
            return null;
        }      
    }
}
