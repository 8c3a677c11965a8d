/*
 * A design-time dialog that edits a tree column's DisplayFieldName, a backslash-separated path
 * with one field name per tree level. InitTree splits the path into a chain of nodes, each the
 * only child of the one before, and ends the chain with a grayed leaf that copies its parent's
 * value. When a cell edit begins, the combo box is filled with field names found in the bound data
 * source for that node's level. When an edit ends, the trailing leaf is kept in step with its
 * parent. ActionButtons rows remove or reorder levels by relinking nodes, and closing with OK
 * writes the rebuilt path back through the component change service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.TreeView.Localization;
using C1.Win.Localization;
using C1.Framework;

namespace C1.Win.TreeView.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DisplayFieldNameForm : Form
	{
		private System.ComponentModel.IContainer components = null;

		private C1TreeView _ownerTree;
		/// <summary>
		/// DataMember segment whose field list is currently loaded into column 0, so CellBeginEdit
		/// rebuilds the map only when the level's member changes.
		/// </summary>
		private string _lastMember;
		private IComponentChangeService _cs;
		private C1TreeColumn _ownerColumn;

		private C1TreeView c1TreeView1;
		private Button btnCancel;
		private Button btnOk;
		private Label lblDescription;

		#region ** ctor

		public DisplayFieldNameForm(C1TreeView tv, C1TreeColumn column, IComponentChangeService cs)
		{
			this._ownerTree = tv;
			this._ownerColumn = column;
			this._cs = cs;

			InitializeComponent();
			StringsManager.LocalizeControl(typeof(DesignStrings), this, "Forms.DisplayFieldNameForm");

			this.InitTree(column.DisplayFieldName);
		}
		#endregion

		#region ** public
		/// <summary>
		/// Follows the first child at each level and collects only nodes that have children, so the
		/// trailing leaf is left out. For example, Name &gt; Title &gt; Title(leaf) gives
		/// "Name\Title", and a lone empty root leaf gives an empty string.
		/// </summary>
		public string GetDisplayFieldName()
		{
			var list = new List<string>();

			var tree = c1TreeView1.Nodes;
			while (tree.Count > 0 && tree[0].Nodes.Count > 0)
			{
				list.Add(tree[0].GetValue(0).ToString());
				tree = tree[0].Nodes;
			}
			return string.Join("\\", list);
		}

		#endregion

		#region ** Tree Initialization
		/// <summary>
		/// For example, "Name\Title" builds Name &gt; Title &gt; Title(leaf), while a null or empty
		/// path builds a single root node with an empty value.
		/// </summary>
		private void InitTree(string displayFieldName)
		{
			C1TreeView tree = this.c1TreeView1;
			// Selected, hot and unfocused styles reuse the default colors, so selection does not
			// highlight a row.
			tree.Styles.Selected.BackColor = tree.Styles.Default.BackColor;
			tree.Styles.Selected.ForeColor = tree.Styles.Default.ForeColor;

			tree.Styles.HotSelected.BackColor = tree.Styles.Default.BackColor;
			tree.Styles.HotSelected.ForeColor = tree.Styles.Default.ForeColor;

			tree.Styles.UnfocusedSelected.BackColor = tree.Styles.Default.BackColor;
			tree.Styles.UnfocusedSelected.ForeColor = tree.Styles.Default.ForeColor;

			tree.AllowEditing = true;
			tree.Columns.Clear();
			tree.Columns.Add("FieldName");
			tree.Columns[0].HeaderText = DesignStrings.FieldNameColumnName;
			tree.Columns[0].EditorType = C1TreeViewEditorType.ComboBox;
			tree.Columns[0].AutoWidth = false;
			tree.Columns[0].Width = 300;
			tree.Columns.Add("Actions");
			tree.Columns[1].Width = 32;
			tree.Columns[1].HeaderText = string.Empty;
			tree.Columns[1].CustomContentPresenter = new ActionButtons();

			var fieldNames = new List<string>();
			if (!string.IsNullOrEmpty(displayFieldName))
			{
				fieldNames = displayFieldName.Split('\\').ToList();
			}
			var currentCollection = tree.Nodes;
			foreach (var fieldName in fieldNames)
			{
				currentCollection.Add(fieldName);
				currentCollection = currentCollection[0].Nodes;
			}
			// The last value is copied into a trailing leaf. With no path, the root collection has
			// no parent, so an empty node is added instead.
			if (currentCollection.Parent != null)
			{
				currentCollection.Add(currentCollection.Parent.GetValue(0));
			}
			else
			{
				currentCollection.Add(string.Empty);
			}
			tree.CellBeginEdit += new C1TreeViewNodeCellCancelEventHandler(Tree_CellBeginEdit);
			tree.CellEndEdit += new C1TreeViewNodeCellEventHandler(Tree_CellEndEdit);
			tree.ApplyNodeCellStyles += new C1TreeViewNodeCellStylesEventHandler(Tree_ApplyNodeCellStyles);

			tree.ExpandAll();
		}

		/// <summary>
		/// Leaves are drawn gray to mark them as the value carried on to deeper levels. Every other
		/// row uses the tree's normal color.
		/// </summary>
		private void Tree_ApplyNodeCellStyles(object sender, C1TreeViewNodeCellStylesEventArgs e)
		{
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
			// Selects the DataMember segment at this node's depth. For example, "Orders\Items" at
			// level 1 gives "Items", and an empty or too-short path gives an empty string.
			string member = this.GetValueByLevel(this._ownerTree.BindingInfo.DataMember, e.Node.Level);
			if (_lastMember != member)
			{
				_lastMember = member;
				this.c1TreeView1.Columns[0].DataMap = this.GetDataMap(member, e.Node.Level);
			}
		}

		/// <summary>
		/// If the edited node was the leaf, it gains a new leaf that copies its value, so the path
		/// grows by one level. If its child is the leaf, that leaf's value is updated to match the
		/// edit.
		/// </summary>
		private void Tree_CellEndEdit(object sender, C1TreeViewNodeCellEventArgs e)
		{
			if (!e.Node.HasChildren)
			{
				e.Node.Nodes.Add(e.Node.GetValue(0));
			}
			else if (!e.Node.Nodes[0].HasChildren)
			{
				e.Node.Nodes[0].SetValue(e.Node.GetValue(0));
			}

			// The edited node may have just gained a child, so its gray leaf style is recomputed.
			c1TreeView1.RaiseApplyNodeCellStyles(e.Node, 0);
			c1TreeView1.ExpandAll();
		}

		/// <summary>
		/// Builds a name-to-name map of fields for one level. A BindingSource is unwrapped first,
		/// then the code looks for a DataSet table, a DataTable or a DataView table matching
		/// member, or reflects over a generic enumerable's element type. The map always ends with
		/// ToStringPlaceHolder and an empty key shown as "Empty".
		/// </summary>
		private IDictionary GetDataMap(string member, int level)
		{
			Dictionary<string, string> dataMap = new Dictionary<string, string>();
			object dataSource = this._ownerTree.BindingInfo.DataSource;
			if (dataSource is BindingSource)
			{
				BindingSource bs = (BindingSource)dataSource;
				if (bs.DataSource is DataSet)
				{
					// DataTableCollection returns null for an unknown table name, which leaves
					// only the two fixed entries.
					dataSource = ((DataSet)bs.DataSource).Tables[member];
				}
				else
				{
					dataSource = bs.DataSource;
				}
			}
			if (dataSource is DataSet || dataSource is DataTable || dataSource is DataView)
			{
				DataTable selectedTable = null;

				if (dataSource is DataSet)
				{
					selectedTable = ((DataSet)dataSource).Tables[member];
				}
				if (dataSource is DataTable)
				{
					DataTable temp = (DataTable)dataSource;
					// A table whose name differs from member falls into the DataView branch below,
					// where member is looked up in the view manager's DataSet.
					if (temp.TableName != member)
					{
						dataSource = temp.DefaultView;
					}
					else
					{
						selectedTable = temp;
					}
				}
				if (dataSource is DataView)
				{
					DataView temp = (DataView)dataSource;
					if (
						temp.DataViewManager != null &&
						temp.DataViewManager.DataSet != null &&
						temp.DataViewManager.DataSet.Tables.Contains(member))
					{
						selectedTable = temp.DataViewManager.DataSet.Tables[member];
					}
				}
				if (selectedTable != null)
				{
					foreach (DataColumn column in selectedTable.Columns)
					{
						dataMap.Add(column.ColumnName, column.ColumnName);
					}
				}
			}
			else if (dataSource is IEnumerable)
			{
				Type type = dataSource.GetType();
				if (type.IsGenericType)
				{
					// Only the first generic argument is used. A non-generic enumerable adds no
					// field entries.
					Type elemenType = type.GetGenericArguments()[0];
					// Walks the DataMember segments from level 1 upward, descending into each
					// segment's item type until it reaches the segment equal to member. For
					// example, with "X\Orders\Lines" at level 2, i=1 moves to the Orders item type
					// and i=2 lists the Lines item type's properties. Segment 0 is never used
					// here.
					if (level > 0)
					{
						for (int i = 1; i <= level; i++)
						{
							var itemMember = this.GetValueByLevel(this._ownerTree.BindingInfo.DataMember, i);
							if (itemMember != member)
							{
								// select generic parent
								elemenType = this.GetPropertyItemType(elemenType, itemMember);
								// A segment that is not a property of the current type ends the
								// walk, so only the fixed entries remain.
								if (elemenType == null)
								{
									break;
								}
							}
							else
							{
								var itemType = this.GetPropertyItemType(elemenType, member);
								var publicMembers = itemType == null
									? new PropertyInfo[0]
									: itemType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
								foreach (var itemMie in publicMembers)
								{
									dataMap.Add(itemMie.Name, itemMie.Name);
								}
								break;
							}
						}
					}
					else
					{
						var publicMembers = elemenType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
						foreach (var itemMie in publicMembers)
						{
							dataMap.Add(itemMie.Name, itemMie.Name);
						}
					}
				}
			}
			dataMap.Add(C1TreeView.ToStringPlaceHolder, C1TreeView.ToStringPlaceHolder);
			dataMap.Add("", "Empty");
			return dataMap;
		}

		/// <summary>
		/// Returns the element type for a generic enumerable property (List&lt;Order&gt; gives
		/// Order) and otherwise the property's own type. Returns null when no public property has
		/// that name.
		/// </summary>
		private Type GetPropertyItemType(Type ownerType, string propertyName)
		{
			PropertyInfo property = ownerType.GetProperty(propertyName);
			if (property == null)
			{
				return null;
			}
			Type propertyType = property.PropertyType;
			if (propertyType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(propertyType))
			{
				return propertyType.GetGenericArguments()[0];
			}
			return propertyType;
		}

		private PropertyInfo GetProperty(object obj, string propertyName)
		{
			if (obj == null) return null;

			Type type = obj.GetType();
			return type.GetProperty(propertyName);
		}

		/// <summary>
		/// Returns the segment at a zero-based level, such as "A\B" at level 1 giving "B", or empty
		/// when the path is empty or too short.
		/// </summary>
		private string GetValueByLevel(string values, int level)
		{
			if (string.IsNullOrEmpty(values))
			{
				return string.Empty;
			}

			string[] valuesArr = values.Split('\\');
			if (valuesArr.Length <= level)
			{
				return string.Empty;
			}

			return valuesArr[level];
		}
		#endregion

		/// <summary>
		/// Only an OK close changes the column. The old value is read before the assignment, and
		/// the assignment sits between OnComponentChanging and OnComponentChanged so the designer
		/// can record the change.
		/// </summary>
		private void DisplayFieldNameForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (this.DialogResult == DialogResult.OK)
			{
				var newDisplayFieldName = GetDisplayFieldName();
				var pd = TypeDescriptor.GetProperties(this._ownerColumn)["DisplayFieldName"];

				var oldDisplayFieldName = this._ownerColumn.DisplayFieldName;

				this._cs.OnComponentChanging(this._ownerColumn, pd);
				this._ownerColumn.DisplayFieldName = newDisplayFieldName;
				this._cs.OnComponentChanged(this._ownerColumn, pd, oldDisplayFieldName, newDisplayFieldName);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            C1.Win.TreeView.C1TreeColumn c1TreeColumn1 = new C1.Win.TreeView.C1TreeColumn();
            this.c1TreeView1 = new C1.Win.TreeView.C1TreeView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.c1TreeView1)).BeginInit();
            this.SuspendLayout();
            // c1TreeView1
            this.c1TreeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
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
            // btnCancel
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(344, 278);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // btnOk
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(263, 278);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // lblDescription
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.Location = new System.Drawing.Point(12, 230);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(407, 45);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "The value of node on last level it\'s virtual DisplayFieldName value. This Display" +
                "FieldName will be set on all next level nodes.";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // DisplayFieldNameForm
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

	/// <summary>
	/// Cell presenter with remove, up and down buttons that edit the node chain directly. Its
	/// images are loaded from DisplayFieldNameForm's resources.
	/// </summary>
	internal class ActionButtons : CustomContentPresenter
	{
		ButtonElement _btnRemove;
		ButtonElement _btnMoveUp;
		ButtonElement _btnMoveDown;

		public ActionButtons()
			: base()
		{
			var panel = new RowPanel();
			panel.Style = new Style();
			panel.Style.VerticalAlignment = Alignment.Center;
			var resources = new System.Resources.ResourceManager(typeof(DisplayFieldNameForm));

			this._btnRemove = new ButtonElement();
			this._btnRemove.Width = 16;
			this._btnRemove.Height = 16;
			this._btnRemove.Click += btnRemove_Click;
			this._btnRemove.Image = (System.Drawing.Image)(resources.GetObject("delete.Image"));
			panel.Children.Add(this._btnRemove);

			this._btnMoveUp = new ButtonElement();
			this._btnMoveUp.Width = 16;
			this._btnMoveUp.Height = 16;
			this._btnMoveUp.Click += btnUp_Click;
			this._btnMoveUp.Image = (System.Drawing.Image)(resources.GetObject("up.Image"));
			panel.Children.Add(this._btnMoveUp); ;

			this._btnMoveDown = new ButtonElement();
			this._btnMoveDown.Width = 16;
			this._btnMoveDown.Height = 16;
			this._btnMoveDown.Click += btnDown_Click;
			this._btnMoveDown.Image = (System.Drawing.Image)(resources.GetObject("down.Image"));
			panel.Children.Add(this._btnMoveDown);

			this.Child = panel;
			this.ShowFocusRectangle = false;
		}

		#region ** private
		/// <summary>
		/// Swaps this node with its only child. The child takes this node's place, this node moves
		/// under the child, and the grandchild is reattached under this node. For example, A &gt; B
		/// &gt; C becomes B &gt; A &gt; C. Layout shows this button only when the grandchild
		/// exists.
		/// </summary>
		private void btnDown_Click(object sender, EventArgs e)
		{
			var collection = this.Node.ParentCollection;
			var parent = Node;
			var child = Node.Nodes[0];
			var childChild = child.Nodes[0];

			// Each node is removed from its old collection before it is added to the new one.
			parent.Nodes.Remove(child);
			collection.Add(child);
			child.Nodes.Remove(childChild);
			parent.Nodes.Add(childChild);
			
			collection.Remove(parent);
			child.Nodes.Add(parent);
		}

		/// <summary>
		/// Swaps this node with its parent, the mirror image of btnDown_Click, so A &gt; B &gt; C
		/// with B clicked becomes B &gt; A &gt; C. Layout hides this button at level 0, so a parent
		/// always exists.
		/// </summary>
		private void btnUp_Click(object sender, EventArgs e)
		{
			var collection = this.Node.ParentCollection.Parent.ParentCollection;
			var parent = this.Node.ParentCollection.Parent;
			var child = Node;
			var childChild = child.Nodes[0];

			parent.Nodes.Remove(child);
			collection.Add(child);
			collection.Remove(parent);
			child.Nodes.Add(parent);
			child.Nodes.Remove(childChild);
			parent.Nodes.Add(childChild);
		}

		/// <summary>
		/// After confirmation, drops this node with its whole subtree and adds a new leaf that
		/// copies the parent's value, or an empty one at the root. For example, A &gt; B &gt;
		/// B(leaf) with B removed becomes A &gt; A(leaf), giving the path "A".
		/// </summary>
		void btnRemove_Click(object sender, EventArgs e)
		{
			if(MessageBox.Show(DesignStrings.RemoveFieldDialogText, DesignStrings.RemoveFieldDialogCaption, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				var collection = this.Node.ParentCollection;
				collection.Remove(this.Node);
				if (collection.Parent != null)
				{
					collection.Add(collection.Parent.GetValue(0));
				}
				else
				{
					collection.Add(string.Empty);
				}
			}
		}
		#endregion

		#region ICustomContentPresenter
		public override string ToolTipText
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Value, format and style are ignored, because the buttons act on Node and do not show the
		/// cell's content.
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

		public override void Layout(System.Drawing.Graphics g)
		{
			// Leaf rows hide all buttons, so the trailing leaf cannot be moved or removed. Down is
			// hidden when the child is the leaf, so a real level never swaps below it.
			this.Child.Visible = this.Node != null && this.Node.HasChildren;
			this._btnMoveUp.Visible = this.Node != null && this.Node.Level != 0;
			this._btnMoveDown.Visible = this.Node != null && this.Node.HasChildren && this.Node.Nodes[0].HasChildren;
			base.Layout(g);
		}
		#endregion
	}
}
