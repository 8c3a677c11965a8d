/*
 * Lets a user bind chart data arrays to named data members. A tree lists each chart group, its
 * series, and each series' X and Y arrays, plus Y1, Y2 and Y3 in extended view, while a list box
 * holds the member names. A binding is made with the Bind button or by dragging a name from the
 * list onto an array node, which sets that array's DataField; Unbind clears it. Chart must be set
 * to fill the tree, and SetDataMemebers fills the list. Two link labels switch extended arrays on
 * and off and hide names that are already bound.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1Chart.DataBinding
{
	/// <summary>
	/// Summary description for DataBindingEditor.
	/// </summary>
	internal class DataBindingEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TreeView tvSeries;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox lbDataMembers;
		private System.Windows.Forms.Button btnBind;
		private System.Windows.Forms.Button btnUnbind;
		private System.Windows.Forms.LinkLabel llDataMembersFilter;
		private System.Windows.Forms.LinkLabel llDataSeriesFilter;
		private System.Windows.Forms.Button btnAddSeries;
		private System.Windows.Forms.Button btnRemoveSeries;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// True means the list shows every member; false hides each name already used as a
		/// DataField by an array node in the tree.
		/// </summary>
		private bool _showAllFields = true;
		C1Chart _chart = null;
		/// <summary>
		/// Acts only on a real change. The link then names the other mode, and UpdateFields
		/// refilters the list.
		/// </summary>
		private bool ShowAllFields
		{
			get
			{
				return _showAllFields;
			}
			set
			{
				if (_showAllFields != value)
				{
					_showAllFields = value;
					if (!_showAllFields)
						llDataMembersFilter.Text = C1Localizer.GetString("Show All");
					else
						llDataMembersFilter.Text = C1Localizer.GetString("Show Unbound");
					UpdateFields();
				}
			}
		}
		/// <summary>
		/// Assigning a different chart rebuilds the tree. Assigning the same chart again does
		/// nothing.
		/// </summary>
		public C1Chart Chart
		{
			get 
			{
				return _chart; 
			}
			set
			{
				if (_chart != value)
				{
					_chart = value; 
					UpdateSeriesTree();
				}
			}
		}

		/// <summary>
		/// Full member list, kept so UpdateFields can restore names the unbound filter removed.
		/// </summary>
		string[] _members = null;
		public void SetDataMemebers(string[] members)
		{
			_members = members;
			lbDataMembers.Items.Clear();
			if (members != null && members.Length > 0)
			{
				for (int i=0; i < members.Length; i++)
				{
					lbDataMembers.Items.Add(members[i]);
				}
			}
			// After a new member list, ClearDataFields is called on the chart and the tree is
			// rebuilt, so node text matches the arrays' DataField values.
			if (_chart != null)
			{
				_chart.ClearDataFields();
				UpdateSeriesTree();
			}
		}

		/// <summary>
		/// Recovers the array name from the node's text prefix, because the text may already read
		/// like "Y2: Sales". Y1, Y2 and Y3 are tested before Y, otherwise "Y2: Sales" would resolve
		/// to "Y". Nodes not tagged with a ChartDataArray are left untouched.
		/// </summary>
		private void UpdateNodeText(System.Windows.Forms.TreeNode tn)
		{
			ChartDataArray cda = tn.Tag as ChartDataArray;
			if (cda != null)
			{
				string arrayName = "";
				if (tn.Text.StartsWith("X"))
					arrayName = "X";
				else if (tn.Text.StartsWith("Y1"))
					arrayName = "Y1";
				else if (tn.Text.StartsWith("Y2"))
					arrayName = "Y2";
				else if (tn.Text.StartsWith("Y3"))
					arrayName = "Y3";
				else if (tn.Text.StartsWith("Y"))
					arrayName = "Y";
				// Bound arrays show "name: field" with images 7/6; unbound arrays show the bare
				// name with images 5/4.
				if (cda.DataField.Length > 0)
				{
					tn.Text = string.Format("{0}: {1}", arrayName, cda.DataField);
					tn.ImageIndex = 7;
					tn.SelectedImageIndex = 6;
				}
				else
				{
					tn.Text = arrayName;
					tn.ImageIndex = 5;
					tn.SelectedImageIndex = 4;
				}
			}
		}
		/// <summary>
		/// Rebuilds the whole tree, so earlier TreeNode references become stale. Nodes are cleared
		/// before the null check, so a null chart leaves the tree empty.
		/// </summary>
		private void UpdateSeriesTree()
		{
			tvSeries.Nodes.Clear();
			if (_chart == null)
				return;
			tvSeries.BeginUpdate();
			foreach (ChartGroup grp in _chart.ChartGroups.ChartGroupsCollection)
			{
				System.Windows.Forms.TreeNode tnGroup = tvSeries.Nodes.Add(grp.Name);
				tnGroup.Tag = grp;
				tnGroup.ImageIndex = 1;
				tnGroup.SelectedImageIndex = 0;

				// The mode is read from the link text: if the link no longer offers "Show Extended
				// Data", extended arrays are already showing.
				bool isExtended = (C1Localizer.GetString("Show Extended Data") != llDataSeriesFilter.Text);

				foreach (ChartDataSeries cda in grp.ChartData.SeriesList)
				{
					System.Windows.Forms.TreeNode tnArrayY = tnGroup.Nodes.Add(cda.Label);
					tnArrayY.Tag = cda;
					tnArrayY.ImageIndex = 3;
					tnArrayY.SelectedImageIndex = 2;

					// Child order X, Y, Y1, Y2, Y3 is relied on by UpdateNodes, which checks for a
					// count of 2 and removes indexes 2 to 4.
					System.Windows.Forms.TreeNode tn = tnArrayY.Nodes.Add("X");
					tn.Tag = cda.X;
					UpdateNodeText(tn);

					tn = tnArrayY.Nodes.Add("Y");
					tn.Tag = cda.Y;
					UpdateNodeText(tn);

					if (isExtended)
					{
						tn = tnArrayY.Nodes.Add("Y1");
						tn.Tag = cda.Y1;
						UpdateNodeText(tn);

						tn = tnArrayY.Nodes.Add("Y2");
						tn.Tag = cda.Y2;
						UpdateNodeText(tn);

						tn = tnArrayY.Nodes.Add("Y3");
						tn.Tag = cda.Y3;
						UpdateNodeText(tn);
					}
				}
			}
			tvSeries.ExpandAll();
			tvSeries.EndUpdate();
		}

		/// <summary>
		/// With no selection nothing changes. On a group or series node only Add and Remove are
		/// updated, and Bind and Unbind keep their previous state.
		/// </summary>
		private void UpdateActionVisibilty()
		{
			System.Windows.Forms.TreeNode tn = tvSeries.SelectedNode;
			if (tn != null)
			{
				if (tn.Tag is ChartDataArray)
				{
					ChartDataArray f = (ChartDataArray)tn.Tag;
					// Bind needs both an unbound array and a selected list item.
					btnBind.Enabled = (f.DataField.Length == 0) && (lbDataMembers.SelectedIndex >= 0);
					btnUnbind.Enabled = (f.DataField.Length > 0);
					btnAddSeries.Enabled = false;
					btnRemoveSeries.Enabled = false;
				}
				else
				{
					btnAddSeries.Enabled = (tn.Tag is ChartGroup || tn.Tag is ChartDataSeries);
					btnRemoveSeries.Enabled = (tn.Tag is ChartDataSeries);
				}
			}
		}

		public DataBindingEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The image indexes set in UpdateSeriesTree and UpdateNodeText refer to this list.
			tvSeries.ImageList = imageList1;

			// Link texts are later compared with C1Localizer.GetString results, so mode detection
			// depends on both passing through the same localization.
			C1Localizer.LocalizeForm(this, this.components);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataBindingEditor));
            this.tvSeries = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.lbDataMembers = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnBind = new System.Windows.Forms.Button();
            this.btnUnbind = new System.Windows.Forms.Button();
            this.llDataMembersFilter = new System.Windows.Forms.LinkLabel();
            this.llDataSeriesFilter = new System.Windows.Forms.LinkLabel();
            this.btnAddSeries = new System.Windows.Forms.Button();
            this.btnRemoveSeries = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tvSeries
            // 
            this.tvSeries.AllowDrop = true;
            this.tvSeries.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Bottom)));
            this.tvSeries.HideSelection = false;
            this.tvSeries.ImageIndex = -1;
            this.tvSeries.Location = new System.Drawing.Point(8, 28);
            this.tvSeries.Name = "tvSeries";
            this.tvSeries.SelectedImageIndex = -1;
            this.tvSeries.Size = new System.Drawing.Size(248, 224);
            this.tvSeries.TabIndex = 0;
            this.tvSeries.DragOver += new System.Windows.Forms.DragEventHandler(this.tvSeries_DragOver);
            this.tvSeries.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSeries_AfterSelect);
            this.tvSeries.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvSeries_DragEnter);
            this.tvSeries.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvSeries_DragDrop);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Data Series:";
            // 
            // lbDataMembers
            // 
            this.lbDataMembers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDataMembers.HorizontalScrollbar = true;
            this.lbDataMembers.IntegralHeight = false;
            this.lbDataMembers.Location = new System.Drawing.Point(328, 28);
            this.lbDataMembers.Name = "lbDataMembers";
            this.lbDataMembers.Size = new System.Drawing.Size(144, 224);
            this.lbDataMembers.TabIndex = 2;
            this.lbDataMembers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbDataMembers_MouseDown);
            this.lbDataMembers.SelectedIndexChanged += new System.EventHandler(this.lbDataMembers_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(328, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Available Data Members:";
            // 
            // btnBind
            // 
            this.btnBind.Enabled = false;
            this.btnBind.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnBind.Location = new System.Drawing.Point(264, 48);
            this.btnBind.Name = "btnBind";
            this.btnBind.Size = new System.Drawing.Size(56, 23);
            this.btnBind.TabIndex = 4;
            this.btnBind.Text = "Bind";
            this.btnBind.Click += new System.EventHandler(this.btnBind_Click);
            // 
            // btnUnbind
            // 
            this.btnUnbind.Enabled = false;
            this.btnUnbind.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnUnbind.Location = new System.Drawing.Point(264, 80);
            this.btnUnbind.Name = "btnUnbind";
            this.btnUnbind.Size = new System.Drawing.Size(56, 23);
            this.btnUnbind.TabIndex = 5;
            this.btnUnbind.Text = "Unbind";
            this.btnUnbind.Click += new System.EventHandler(this.btnUnbind_Click);
            // 
            // llDataMembersFilter
            // 
            this.llDataMembersFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llDataMembersFilter.Location = new System.Drawing.Point(328, 256);
            this.llDataMembersFilter.Name = "llDataMembersFilter";
            this.llDataMembersFilter.Size = new System.Drawing.Size(150, 20);
            this.llDataMembersFilter.TabIndex = 7;
            this.llDataMembersFilter.TabStop = true;
            this.llDataMembersFilter.Text = "Show Unbound";
            this.llDataMembersFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.llDataMembersFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llDataMembersFilter_LinkClicked);
            // 
            // llDataSeriesFilter
            // 
            this.llDataSeriesFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llDataSeriesFilter.Location = new System.Drawing.Point(8, 256);
            this.llDataSeriesFilter.Name = "llDataSeriesFilter";
            this.llDataSeriesFilter.Size = new System.Drawing.Size(150, 20);
            this.llDataSeriesFilter.TabIndex = 8;
            this.llDataSeriesFilter.TabStop = true;
            this.llDataSeriesFilter.Text = "Show Extended Data";
            this.llDataSeriesFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.llDataSeriesFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llDataSeriesFilter_LinkClicked);
            // 
            // btnAddSeries
            // 
            this.btnAddSeries.Location = new System.Drawing.Point(264, 144);
            this.btnAddSeries.Name = "btnAddSeries";
            this.btnAddSeries.Size = new System.Drawing.Size(56, 23);
            this.btnAddSeries.TabIndex = 9;
            this.btnAddSeries.Text = "Add";
            this.btnAddSeries.Click += new System.EventHandler(this.btnAddSeries_Click);
            // 
            // btnRemoveSeries
            // 
            this.btnRemoveSeries.Location = new System.Drawing.Point(264, 176);
            this.btnRemoveSeries.Name = "btnRemoveSeries";
            this.btnRemoveSeries.Size = new System.Drawing.Size(56, 23);
            this.btnRemoveSeries.TabIndex = 10;
            this.btnRemoveSeries.Text = "Remove";
            this.btnRemoveSeries.Click += new System.EventHandler(this.btnRemoveSeries_Click);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.label3.Location = new System.Drawing.Point(262, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 16);
            this.label3.TabIndex = 11;
            this.label3.Text = "Fields";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.label4.Location = new System.Drawing.Point(262, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 16);
            this.label4.TabIndex = 12;
            this.label4.Text = "Series";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            // 
            // DataBindingEditor
            // 
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnRemoveSeries);
            this.Controls.Add(this.btnAddSeries);
            this.Controls.Add(this.llDataSeriesFilter);
            this.Controls.Add(this.llDataMembersFilter);
            this.Controls.Add(this.btnUnbind);
            this.Controls.Add(this.btnBind);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbDataMembers);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tvSeries);
            this.Name = "DataBindingEditor";
            this.Size = new System.Drawing.Size(480, 288);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// If the unbound filter is on, UpdateFields then drops the newly bound name from the list.
		/// </summary>
		private void btnBind_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TreeNode tn = tvSeries.SelectedNode;
			if (tn != null && tn.Tag is ChartDataArray)
			{
				ChartDataArray cda = (ChartDataArray)tn.Tag;
				if (lbDataMembers.SelectedIndex >= 0)
				{
					cda.DataField = (string)lbDataMembers.Items[lbDataMembers.SelectedIndex];
					UpdateNodeText(tn);
					UpdateActionVisibilty();
					if (!ShowAllFields)
						UpdateFields();
				}
			}
		}

		private void tvSeries_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			UpdateActionVisibilty();
		}

		private void lbDataMembers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateActionVisibilty();
		}

		/// <summary>
		/// Returns every node, at any depth, whose Tag type equals type exactly; subclasses do not
		/// match.
		/// </summary>
		private System.Windows.Forms.TreeNode[] GetNodes(Type type)
		{
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			GetNodes(type, al, tvSeries.Nodes);
			return (System.Windows.Forms.TreeNode[])al.ToArray(typeof(System.Windows.Forms.TreeNode));
		}

		private void tvSeries_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Drag coordinates are in screen space, so they are converted to tree client space
			// before hit-testing.
			Point screenLocation = new Point(e.X, e.Y);
			Point treeLocation = tvSeries.PointToClient(screenLocation);
			System.Windows.Forms.TreeNode tn = tvSeries.GetNodeAt(treeLocation.X, treeLocation.Y);
			if (tn != null && tn.Tag is ChartDataArray)
			{
				ChartDataArray ca = (ChartDataArray)tn.Tag;
				// Replaces any field already bound to the array under the cursor.
				ca.DataField = e.Data.GetData(DataFormats.Text).ToString();
				UpdateNodeText(tn);
				UpdateActionVisibilty();
			}
		}

		/// <summary>
		/// Offers a Link effect only while text is dragged over an array node; everywhere else the
		/// drop is refused.
		/// </summary>
		private void tvSeries_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.Text))
			{
				Point screenLocation = new Point(e.X, e.Y);
				Point treeLocation = tvSeries.PointToClient(screenLocation);
				System.Windows.Forms.TreeNode tn = tvSeries.GetNodeAt(treeLocation.X, treeLocation.Y);
				if (tn != null && tn.Tag is ChartDataArray)
					e.Effect = DragDropEffects.Link;
				else
					e.Effect = DragDropEffects.None;
			}
			else
				e.Effect = DragDropEffects.None;
		}

		private void tvSeries_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// DragOver refines this as the cursor moves.
			e.Effect = DragDropEffects.Link;		// initial value
		}

		/// <summary>
		/// Each mouse down with a selected item starts a drag of that item's text. DoDragDrop does
		/// not return until the drag ends.
		/// </summary>
		private void lbDataMembers_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			UpdateActionVisibilty();
			if (lbDataMembers.SelectedIndex >= 0)
			{
				string selValue = lbDataMembers.Items[lbDataMembers.SelectedIndex].ToString();
				lbDataMembers.DoDragDrop(selValue, DragDropEffects.Link);
			}
		}

		/// <summary>
		/// The link text names the mode to switch to. UpdateNodes adds or removes the Y1 to Y3
		/// nodes in place. UpdateFields then refilters, because a hidden array's binding no longer
		/// counts as used.
		/// </summary>
		private void llDataSeriesFilter_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string s = C1Localizer.GetString("Show Extended Data");
			if (llDataSeriesFilter.Text == s)
			{
				llDataSeriesFilter.Text = C1Localizer.GetString("Show Basic Data");
				UpdateNodes(true);
			}
			else
			{
				llDataSeriesFilter.Text = s;
				UpdateNodes(false);
			}
			UpdateFields();
		}

		private void llDataMembersFilter_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ShowAllFields = !ShowAllFields;
		}

		private void btnUnbind_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TreeNode tn = tvSeries.SelectedNode;
			if (tn != null && tn.Tag is ChartDataArray)
			{
				ChartDataArray cda = (ChartDataArray)tn.Tag;
				if (cda.DataField.Length > 0)
				{
					cda.DataField = "";
					UpdateNodeText(tn);
					UpdateActionVisibilty();
					if (!ShowAllFields)
						UpdateFields();
				}
			}
		}

		/// <summary>
		/// Extended mode adds Y1 to Y3 only to series with exactly two children (X and Y), so
		/// repeated calls add no duplicates. Basic mode removes from the highest index down so the
		/// lower indexes stay valid. Example: 5 children lose indexes 4, 3 and 2, leaving X and Y.
		/// </summary>
		private void UpdateNodes(bool extended)
		{
			System.Windows.Forms.TreeNode[] tns = GetNodes(typeof(ChartDataSeries));
			tvSeries.BeginUpdate();
			foreach (System.Windows.Forms.TreeNode tnSeries in tns)
			{
				ChartDataSeries cda = (ChartDataSeries)tnSeries.Tag;
				if (extended)
				{
					if (tnSeries.Nodes.Count == 2)
					{
						System.Windows.Forms.TreeNode tn;
						tn = tnSeries.Nodes.Add("Y1");
						tn.Tag = cda.Y1;
						UpdateNodeText(tn);

						tn = tnSeries.Nodes.Add("Y2");
						tn.Tag = cda.Y2;
						UpdateNodeText(tn);

						tn = tnSeries.Nodes.Add("Y3");
						tn.Tag = cda.Y3;
						UpdateNodeText(tn);
					}
				}
				else
				{
					if (tnSeries.Nodes.Count >= 5)
						tnSeries.Nodes.RemoveAt(4);
					if (tnSeries.Nodes.Count >= 4)
						tnSeries.Nodes.RemoveAt(3);
					if (tnSeries.Nodes.Count >= 3)
						tnSeries.Nodes.RemoveAt(2);
				}
			}
			tvSeries.EndUpdate();
		}
		private void UpdateFields()
		{
			lbDataMembers.BeginUpdate();
			// A count mismatch means names were filtered out earlier. Example: 5 members with 2
			// hidden gives 3 items, so the list is refilled from _members.
			if (_members != null && _members.Length != lbDataMembers.Items.Count)
			{
				lbDataMembers.Items.Clear();
				lbDataMembers.Items.AddRange(_members);
			}

			if (!_showAllFields)
			{
				System.Windows.Forms.TreeNode[] tns = GetNodes(typeof(ChartDataArray));
				foreach (System.Windows.Forms.TreeNode tn in tns)
				{
					ChartDataArray cda = (ChartDataArray)tn.Tag;
					// Removes only the first matching item per array, so two arrays bound to one
					// field remove two copies of that name if it appears twice.
					for (int i=0; i < lbDataMembers.Items.Count; i++)
						if ((string)lbDataMembers.Items[i] == cda.DataField)
						{
							lbDataMembers.Items.RemoveAt(i);
							break;
						}
				}
			}
			lbDataMembers.EndUpdate();
		}
		/// <summary>
		/// Depth-first walk that appends matching nodes to al in tree order.
		/// </summary>
		private void GetNodes(Type type, System.Collections.ArrayList al, System.Windows.Forms.TreeNodeCollection nodes)
		{
			foreach (System.Windows.Forms.TreeNode tn in nodes)
			{
				if (tn.Tag != null && tn.Tag.GetType() == type)
					al.Add(tn);
				if (tn.Nodes.Count > 0)
					GetNodes(type, al, tn.Nodes);
			}
		}
		/// <summary>
		/// Returns the first top-level node whose text equals name, or null for a null or empty
		/// name.
		/// </summary>
		private System.Windows.Forms.TreeNode GetGroupNode(string name)
		{
			System.Windows.Forms.TreeNode tn = null;
			if (name != null && name.Length > 0)
			{
				foreach (System.Windows.Forms.TreeNode t in tvSeries.Nodes)
				{
					if (t.Text == name)
					{
						tn = t;
						break;
					}
				}
			}
			return tn;
		}
		/// <summary>
		/// Returns the first child of the named group whose text equals seriesName, or null.
		/// </summary>
		private System.Windows.Forms.TreeNode GetSeriesNode(string groupName, string seriesName)
		{
			System.Windows.Forms.TreeNode tnRet = null;
			System.Windows.Forms.TreeNode tn = GetGroupNode(groupName);
			if (tn != null && tn.Nodes != null)
			{
				foreach (System.Windows.Forms.TreeNode t in tn.Nodes)
				{
					if (t.Text == seriesName)
					{
						tnRet = t;
						break;
					}
				}
			}
			return tnRet;
		}

		/// <summary>
		/// Walks up from the selection to the group node, so Add also works when a series or array
		/// node is selected.
		/// </summary>
		private void btnAddSeries_Click(object sender, System.EventArgs e)
		{
			// get group node for current node
			System.Windows.Forms.TreeNode tn = tvSeries.SelectedNode;
			while (tn != null && !(tn.Tag is ChartGroup))
				tn = tn.Parent;
			if (tn != null && tn.Tag is ChartGroup)
			{
				string groupName = tn.Text;
				C1.Win.C1Chart.ChartDataSeries cds = ((ChartGroup)tn.Tag).ChartData.SeriesList.AddNewSeries();
				// The rebuild discards the old nodes, so the new series is found again by group
				// name and its Label.
				UpdateSeriesTree();
				tn = GetSeriesNode(groupName, cds.Label);
				if (tn != null)
				{
					// Focuses the tree before selecting the node.
					tvSeries.Select();
					tvSeries.SelectedNode = tn;
				}
			}
		}

		private void btnRemoveSeries_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TreeNode tn = tvSeries.SelectedNode;
			if (tn != null && tn.Tag is ChartDataSeries)
			{
				// The group name and previous sibling's text are saved now, because
				// UpdateSeriesTree replaces every node.
				string groupName = null;
				if (tn.Parent != null && tn.Parent.Tag is ChartGroup)
					groupName = tn.Parent.Text;
				string prevSeriesName = null;
				if (tn.PrevNode != null && tn.PrevNode.Text != null)
					prevSeriesName = tn.PrevNode.Text;

				C1.Win.C1Chart.ChartDataSeries cds = (C1.Win.C1Chart.ChartDataSeries)tn.Tag;
				// The series is removed through its parent data object's SeriesList.
				cds.m_dataParent.SeriesList.Remove(cds);
				UpdateSeriesTree();

				// select previous series in the group
				if (groupName != null && groupName.Length > 0)
				{
					tn = null;
					foreach (System.Windows.Forms.TreeNode t in tvSeries.Nodes)
					{
						if (t.Text == groupName)
						{
							tn = t;
							break;
						}
					}
					if (tn != null)
					{
						foreach (System.Windows.Forms.TreeNode t in tn.Nodes)
						{
							if (t.Text == prevSeriesName)
							{
								tvSeries.Select();
								tvSeries.SelectedNode = t;
								break;
							}
						}
					}
				}
			}
		}
    }
}
