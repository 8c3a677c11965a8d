/*
 * Edits a tree column's DisplayFieldName, a backslash-separated list with one field name per tree
 * level, by laying it out as a chain of single nested nodes in the dialog's own tree. Each node's
 * first cell is a combo box whose choices come from the owner tree's data source at the matching
 * level of its DataMember. The deepest node is a greyed placeholder that repeats its parent's
 * value and is not part of the result. ActionButtons draws remove, up and down buttons that
 * reshape the chain, and closing with OK joins the chain back into a string for the column.
 */
namespace C1.Win.TreeView.Design
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel.Design;
    using C1.Framework;
    using System.ComponentModel;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;

    //------------------------------------------------------------
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DisplayFieldNameForm : Form
    {
        /// <summary>
        /// The tree whose column is edited; its BindingInfo supplies the data source and the
        /// backslash-separated DataMember that GetDataMap and Tree_CellBeginEdit split by level.
        /// </summary>
        private C1TreeView _ownerTree;
        /// <summary>
        /// The DataMember part for which the combo list was last built, so Tree_CellBeginEdit
        /// rebuilds the DataMap only when the level's member differs.
        /// </summary>
        private string _lastMember;
        /// <summary>
        /// Used only when the dialog closes with OK, to announce the DisplayFieldName change on
        /// _ownerColumn.
        /// </summary>
        private IComponentChangeService _cs;
        private C1TreeColumn _ownerColumn;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private C1TreeView c1TreeView1;
        private Button btnCancel;
        private Button btnOk;
        private Label lblDescription;

        public DisplayFieldNameForm(C1TreeView tv, C1TreeColumn column, IComponentChangeService cs)
        {
            _ownerTree = tv;
            _ownerColumn = column;
            _cs = cs;
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.TreeView.Localization.DesignStrings), this, "Forms.DisplayFieldNameForm");
            // InitTree works on c1TreeView1, so it must run after InitializeComponent; the
            // column's current value seeds the chain.
            InitTree(column.DisplayFieldName);
        }

        //------------------------------------------------------------
        public string GetDisplayFieldName()
        {
            List<string> path = new List<string>();

            // Walks down the first node of each level and stops at the node without children, so
            // the trailing placeholder is left out: the chain Name -> Title -> Title gives
            // Name\Title, and a lone placeholder gives an empty string.
            for (C1TreeNodeCollection nodes = c1TreeView1.Nodes; nodes.Count > 0 && nodes[0].Nodes.Count > 0; nodes = nodes[0].Nodes)
            {
                path.Add(nodes[0].GetValue(0).ToString());
            }
            return string.Join("\\", path);
        }
        //------------------------------------------------------------
        private void InitTree(string displayFieldName)
        {
            C1TreeView tree = this.c1TreeView1;
            // The selected, hot and unfocused selection colours are set to the default ones, so a
            // clicked node looks no different from the others.
            tree.Styles.Selected.BackColor = tree.Styles.Default.BackColor;
            tree.Styles.Selected.ForeColor = tree.Styles.Default.ForeColor;
            tree.Styles.HotSelected.BackColor = tree.Styles.Default.BackColor;
            tree.Styles.HotSelected.ForeColor = tree.Styles.Default.ForeColor;
            tree.Styles.UnfocusedSelected.BackColor = tree.Styles.Default.BackColor;
            tree.Styles.UnfocusedSelected.ForeColor = tree.Styles.Default.ForeColor;

            tree.AllowEditing = true;
            tree.Columns.Clear();
            tree.Columns.Add("FieldName");
            tree.Columns[0].HeaderText = C1.Win.TreeView.Localization.DesignStrings.FieldNameColumnName;
            // Column 0 holds the field name and is edited with a combo box whose DataMap
            // Tree_CellBeginEdit fills for each level.
            tree.Columns[0].EditorType = C1TreeViewEditorType.ComboBox;
            tree.Columns[0].AutoWidth = false;
            tree.Columns[0].Width = 300;

            tree.Columns.Add("Actions");
            tree.Columns[1].Width = 32;
            tree.Columns[1].HeaderText = string.Empty;
            // Column 1 shows no value; ActionButtons draws the remove and move buttons in it.
            tree.Columns[1].CustomContentPresenter = new ActionButtons();
            List<string> fields = new List<string>();
            if (!string.IsNullOrEmpty(displayFieldName))
            {
                fields = displayFieldName.Split('\\').ToList();
            }
            C1TreeNodeCollection nodes = tree.Nodes;
            // Each name becomes one node nested under the previous one, so Name\Title builds Name
            // with a child Title; nodes[0] is the node just added because each new collection
            // starts empty.
            foreach (string f in fields)
            {
                nodes.Add(f);
                nodes = nodes[0].Nodes;
            }
            // The placeholder below the last level repeats that level's name, or is an empty
            // string when the value was empty and the chain has no levels.
            if (nodes.Parent != null)
            {
                nodes.Add(nodes.Parent.GetValue(0));
            }
            else
            {
                nodes.Add(string.Empty);
            }

            tree.CellBeginEdit += Tree_CellBeginEdit;
            tree.CellEndEdit += Tree_CellEndEdit;
            tree.ApplyNodeCellStyles += Tree_ApplyNodeCellStyles;

            // Every level stays expanded, since the whole chain is the value being edited.
            tree.ExpandAll();
        }

        private void Tree_ApplyNodeCellStyles(object sender, C1TreeViewNodeCellStylesEventArgs e)
        {
            // A node without children is the placeholder, so it is drawn grey to mark that it is
            // not yet part of the value.
            if (!e.Node.HasChildren)
            {
                e.NodeCellStyles.Default.ForeColor = System.Drawing.Color.Gray;
            }
            else
            {
                e.NodeCellStyles.Default.ForeColor = c1TreeView1.Styles.Default.ForeColor;
            }
        }

        private void Tree_CellBeginEdit(object sender, C1TreeViewNodeCellCancelEventArgs e)
        {
            // A node's level picks the DataMember part its names come from: with DataMember
            // Orders\Items, level 1 gets Items, and levels past the end get an empty string.
            string member = GetValueByLevel(_ownerTree.BindingInfo.DataMember, e.Node.Level);
            if (_lastMember != member)
            {
                _lastMember = member;
                c1TreeView1.Columns[0].DataMap = GetDataMap(member, e.Node.Level);
            }
        }

        private void Tree_CellEndEdit(object sender, C1TreeViewNodeCellEventArgs e)
        {
            // Picking a name on the placeholder turns it into a real level by giving it a child
            // placeholder with the same value; on the last real level the existing placeholder is
            // updated so it keeps mirroring its parent, and deeper levels are left alone.
            if (!e.Node.HasChildren)
            {
                e.Node.Nodes.Add(e.Node.GetValue(0));
            }
            else if (!e.Node.Nodes[0].HasChildren)
            {
                e.Node.Nodes[0].SetValue(e.Node.GetValue(0));
            }
            // The edited node may have just gained a child, so its style is reapplied to drop the
            // grey colour, and the new placeholder is expanded into view.
            c1TreeView1.RaiseApplyNodeCellStyles(e.Node, 0);
            c1TreeView1.ExpandAll();
        }

        /// <summary>
        /// Builds the combo choices for one level as a map whose keys and shown text are the same
        /// name; it always ends with the ToString placeholder entry and an empty key shown as
        /// Empty.
        /// </summary>
        private IDictionary GetDataMap(string member, int level)
        {
            Dictionary<string, string> dataMap = new Dictionary<string, string>();
            object ds = _ownerTree.BindingInfo.DataSource;
            // A BindingSource is unwrapped; when it wraps a DataSet, the table named by this
            // level's member is taken directly, and a missing table leaves only the two fixed
            // entries.
            if (ds is BindingSource)
            {
                var bs = (BindingSource)ds;
                if (bs.DataSource is DataSet)
                {
                    ds = ((DataSet)bs.DataSource).Tables[member];
                }
                else
                {
                    ds = bs.DataSource;
                }
            }
            if (ds is DataSet || ds is DataTable || ds is DataView)
            {
                DataTable table = null;
                if (ds is DataSet)
                {
                    table = ((DataSet)ds).Tables[member];
                }
                if (ds is DataTable)
                {
                    var dt = (DataTable)ds;
                    // A table with a different name is not this level's table, so its DefaultView
                    // is used, and the DataView branch below looks the member up in the view's
                    // DataViewManager data set when it has one.
                    if (dt.TableName != member)
                    {
                        ds = dt.DefaultView;
                    }
                    else
                    {
                        table = dt;
                    }
                }
                if (ds is DataView)
                {
                    var dv = (DataView)ds;
                    if (dv.DataViewManager != null && dv.DataViewManager.DataSet != null && dv.DataViewManager.DataSet.Tables.Contains(member))
                    {
                        table = dv.DataViewManager.DataSet.Tables[member];
                    }
                }
                // The column names of the resolved table become the choices; when no table was
                // found, only the fixed entries remain.
                if (table != null)
                {
                    foreach (DataColumn col in table.Columns)
                    {
                        dataMap.Add(col.ColumnName, col.ColumnName);
                    }
                }
            }
            else if (ds is IEnumerable)
            {
                // For a generic collection the first type argument is taken as the item type; a
                // non-generic enumerable adds no names.
                Type type = ((IEnumerable)ds).GetType();
                if (type.IsGenericType)
                {
                    var type1 = type.GetGenericArguments()[0];
                    // Deeper levels walk the DataMember parts from 1 up to this level and replace
                    // the type with each part's property item type; with DataMember Orders\Items
                    // at level 1, the part Items equals the member, so the public properties of
                    // the item type of Items on the collection's item type are listed.
                    if (level > 0)
                    {
                        for (int i = 1; i <= level; i++)
                        {
                            string path = GetValueByLevel(_ownerTree.BindingInfo.DataMember, i);
                            if (path != member)
                            {
                                type1 = GetPropertyItemType(type1, path);
                                // A part that names no property ends the walk with no names added.
                                if (type1 == null)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // A member that is not a property of the current type yields no
                                // names.
                                var itemType = GetPropertyItemType(type1, member);
                                var props = itemType == null
                                    ? new PropertyInfo[0]
                                    : itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                                foreach (var p in props)
                                {
                                    dataMap.Add(p.Name, p.Name);
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Level 0 lists the public instance properties of the collection's item
                        // type directly.
                        var props = type1.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                        foreach (var p in props)
                        {
                            dataMap.Add(p.Name, p.Name);
                        }
                    }
                }
            }
            dataMap.Add(C1TreeView.ToStringPlaceHolder, C1TreeView.ToStringPlaceHolder);
            dataMap.Add("", "Empty");

            return dataMap;
        }

        //-----------------------------------------------------------------------------
        private Type GetPropertyItemType(Type ownerType, string propertyName)
        {
            // A generic list property stands for its item type.
            PropertyInfo property = ownerType.GetProperty(propertyName);
            if (property == null)
            {
                return null;
            }
            Type propertyType = property.PropertyType;
            // For example, a List<Order> property gives Order, while a string property, which is
            // enumerable but not generic, gives string itself.
            if (propertyType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(propertyType))
            {
                return propertyType.GetGenericArguments()[0];
            }
            return propertyType;
        }

        //-----------------------------------------------------------------------------
        private PropertyInfo GetProperty(object obj, string propertyName)
        {
            if (obj == null)
            {
                return null;
            }
            return obj.GetType().GetProperty(propertyName);
        }

        //-----------------------------------------------------------------------------
        private string GetValueByLevel(string values, int level)
        {
            if (string.IsNullOrEmpty(values))
            {
                return string.Empty;
            }
            // Levels count from 0, so A\B returns A for level 0, B for level 1 and an empty string
            // for level 2 or higher.
            string[] path = values.Split('\\');
            if (path.Length <= level)
            {
                return string.Empty;
            }
            return path[level];
        }

        private void DisplayFieldNameForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cancel, or closing the window, leaves the column unchanged.
            if (DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                string name = GetDisplayFieldName();
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_ownerColumn)["DisplayFieldName"];
                string oldName = _ownerColumn.DisplayFieldName;
                // The Changing and Changed calls bracket the assignment and carry the old and new
                // names, so the designer host learns of the edit through the property descriptor.
                _cs.OnComponentChanging(_ownerColumn, pd);
                _ownerColumn.DisplayFieldName = name;
                _cs.OnComponentChanged(_ownerColumn, pd, oldName, name);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            C1TreeColumn c1TreeColumn1 = new C1TreeColumn();
            this.c1TreeView1 = new C1.Win.TreeView.C1TreeView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.c1TreeView1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1TreeView1
            // 
            this.c1TreeView1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.c1TreeView1.ButtonImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.c1TreeView1.ButtonImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.c1TreeView1.ButtonImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.c1TreeView1.CheckImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.c1TreeView1.CheckImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.c1TreeView1.CheckImageList.TransparentColor = System.Drawing.Color.Transparent;
            c1TreeColumn1.DisplayFieldName = null;
            c1TreeColumn1.HeaderText = "Column1";
            c1TreeColumn1.Name = "Column1";
            this.c1TreeView1.Columns.Add(c1TreeColumn1);
            this.c1TreeView1.BindingInfo.DataMember = null;
            this.c1TreeView1.BindingInfo.KeyField = null;
            this.c1TreeView1.Location = new System.Drawing.Point(13, 13);
            this.c1TreeView1.Name = "c1TreeView1";
            this.c1TreeView1.BindingInfo.ParentKeyField = null;
            this.c1TreeView1.Size = new System.Drawing.Size(406, 214);
            this.c1TreeView1.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(344, 278);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(263, 278);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.lblDescription.Location = new System.Drawing.Point(12, 230);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(407, 45);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "The value of node on last level it\'s virtual DisplayFieldName value. This Display" +
    "FieldName will be set on all next level nodes.";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DisplayFieldNameForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(431, 311);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.c1TreeView1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(447, 350);
            this.Name = "DisplayFieldNameForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DisplayFieldName Editor";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DisplayFieldNameForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.c1TreeView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }

    //-----------------------------------------------------------------------------
    internal class ActionButtons : CustomContentPresenter
    {
        /// <summary>
        /// The button cell supplies no tooltip text.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return string.Empty;
            }
        }

        private ButtonElement _btnRemove;
        private ButtonElement _btnMoveUp;
        private ButtonElement _btnMoveDown;
        /// <summary>
        /// Builds a centred row of three 16 by 16 image buttons (remove, up and down), with the
        /// images read from the DisplayFieldNameForm resources.
        /// </summary>
        public ActionButtons()
        {
            RowPanel panel = new RowPanel();
            panel.Style = new C1.Framework.Style();
            panel.Style.VerticalAlignment = Alignment.Center;

            System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(DisplayFieldNameForm));
            _btnRemove = new ButtonElement();
            _btnRemove.Width = 16;
            _btnRemove.Height = 16;
            _btnRemove.Click += btnRemove_Click;
            _btnRemove.Image = ((System.Drawing.Image)(res.GetObject("delete.Image")));
            panel.Children.Add(_btnRemove);

            _btnMoveUp = new ButtonElement();
            _btnMoveUp.Width = 16;
            _btnMoveUp.Height = 16;
            _btnMoveUp.Click += btnUp_Click;
            _btnMoveUp.Image = ((System.Drawing.Image)(res.GetObject("up.Image")));
            panel.Children.Add(_btnMoveUp);

            _btnMoveDown = new ButtonElement();
            _btnMoveDown.Width = 16;
            _btnMoveDown.Height = 16;
            _btnMoveDown.Click += btnDown_Click;
            _btnMoveDown.Image = ((System.Drawing.Image)(res.GetObject("down.Image")));
            panel.Children.Add(_btnMoveDown);


            this.Child = panel;
            this.ShowFocusRectangle = false;
        }

        /// <summary>
        /// Swaps this level with the one below: clicking A in the chain A -&gt; B -&gt; C puts B in
        /// A's place, moves A under B and moves C under A, giving B -&gt; A -&gt; C. The child is
        /// added to the owning collection before the original node is removed, so each collection
        /// again holds a single node, the one GetDisplayFieldName reads at index 0.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            var parent = Node.ParentCollection;
            var parentNode = Node;
            var node = Node.Nodes[0];
            var child = node.Nodes[0];
            parentNode.Nodes.Remove(node);
            parent.Add(node);
            node.Nodes.Remove(child);
            parentNode.Nodes.Add(child);
            parent.Remove(parentNode);
            node.Nodes.Add(parentNode);
        }

        /// <summary>
        /// Swaps this level with the one above, mirroring btnDown_Click: clicking B in A -&gt; B
        /// -&gt; C gives B -&gt; A -&gt; C. It needs both a parent and a child, which Layout
        /// provides by hiding this button at level 0 and hiding every button on the placeholder.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            var parent = Node.ParentCollection.Parent.ParentCollection;
            var parentNode = Node.ParentCollection.Parent;
            var node = Node;
            var child = node.Nodes[0];
            parentNode.Nodes.Remove(node);
            parent.Add(node);
            parent.Remove(parentNode);
            node.Nodes.Add(parentNode);
            node.Nodes.Remove(child);
            parentNode.Nodes.Add(child);
        }

        /// <summary>
        /// After confirmation, the node is removed along with every level below it, and a new
        /// placeholder takes its place that repeats the parent's value, or is empty at the top;
        /// removing B from A -&gt; B -&gt; C -&gt; C leaves A -&gt; A, whose value is A.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                C1.Win.TreeView.Localization.DesignStrings.RemoveFieldDialogText, 
                C1.Win.TreeView.Localization.DesignStrings.RemoveFieldDialogCaption, 
                MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                var col = Node.ParentCollection;
                col.Remove(Node);
                if (col.Parent != null)
                {
                    col.Add(col.Parent.GetValue(0));
                }
                else
                {
                    col.Add(string.Empty);
                }
            }
        }

        /// <summary>
        /// The cell's value, format and style are ignored, because the presenter shows only its
        /// buttons.
        /// </summary>
        public override void SetFormat(string format)
        {
            
        }

        public override void SetStyle(TreeNodeCellStyles styles)
        {
            
        }

        public override void SetValue(object value)
        {
            
        }

        /// <summary>
        /// All buttons are hidden on the placeholder, Up is hidden on the first level, and Down is
        /// shown only when the next node is a real level, so the click handlers find the parent and
        /// child nodes they reshape.
        /// </summary>
        public override void Layout(System.Drawing.Graphics g)
        {
            this.Child.Visible = Node != null && Node.HasChildren;
            _btnMoveUp.Visible = Node != null && Node.Level != 0;
            _btnMoveDown.Visible = Node != null && Node.HasChildren && Node.Nodes[0].HasChildren;
            base.Layout(g);
        }
    }
}
