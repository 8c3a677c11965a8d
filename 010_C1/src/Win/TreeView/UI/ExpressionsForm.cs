/*
 * Edits a list of per-level expression strings for a tree model in a dialog. Populate copies the
 * editable levels from an ExpressionInfo into a new DataTable (level, expression text, model,
 * column) and binds it to an inner C1TreeView. The Expression column uses a nested presenter that
 * shows the text with an edit button; the button opens the model's expression editor and writes
 * the result back into the node. The add and remove buttons append or drop the last row, and
 * CheckEnabledInterface re-evaluates the buttons after each change. The Expressions getter merges
 * the edited rows with the untouched original levels into the result array.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using C1.Win.TreeView;
using C1.Win.TreeView.Localization;
using System.Collections.Generic;
using C1.Win.C1Themes.Shared;
namespace C1.Win.TreeView.UI
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ExpressionsForm : System.Windows.Forms.Form, C1.Win.C1Themes.Shared.IC1ThemeControl
	{
		/// <summary>
		/// Cell indexes into each node. They must match the column order of the DataTable in
		/// Populate and of the tree columns added in InitializeComponent.
		/// </summary>
		internal static int s_lvlIdx       = 0;
		internal static int s_expressionIdx= 1;
		internal static int s_data         = 2;
		internal static int s_column       = 3;



		/// <summary>
		/// Wraps the raw strings in an ExpressionInfo and goes through the chained constructors, so
		/// the tree is populated before this returns.
		/// </summary>
		public ExpressionsForm(C1TreeView treeView, string[] expressions) : this(treeView.TreeModel, new ExpressionInfo(expressions))
		{
		}
		
		/// <summary>
		/// Cell content for the Expression column: a right-aligned row of the expression text and a
		/// 20x20 edit button. It reads the level, expression, model and column from the hosting
		/// node's cells by the static indexes.
		/// </summary>
		class ExpressionPresenter : CustomContentPresenter, IDisposable
		{
			C1.Reflection.AssemblyLoader _loader;
			string _displayFormat;
			C1.Framework.RowPanel _panel;
			C1.Framework.TextElement _text;
			C1.Framework.ButtonElement _btn;

			public ExpressionPresenter()
			{
				_loader = new C1.Reflection.AssemblyLoader("C1.Win.ExpressionEditor", System.Reflection.Assembly.GetExecutingAssembly());
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExpressionsForm));
   
				_btn = new C1.Framework.ButtonElement();
				_btn.Width  = 20;
				_btn.Height = 20;
				_btn.Style  = new C1.Framework.Style();
				_btn.Style.Margins = new C1.Framework.Thickness(2);
				_btn.Image  = (System.Drawing.Image)resources.GetObject("btnEdit.Image");
				_btn.Click += new EventHandler(_btn_Click);
				_text = new C1.Framework.TextElement();
				_panel = new C1.Framework.RowPanel();

				_panel.Style = new C1.Framework.Style();
				_panel.Style.HorizontalAlignment = C1.Framework.Alignment.FarRight;
				_panel.Children.Add(_text);
				_panel.Children.Add(_btn);

				Child = _panel;
			}

			private TreeModel TreeModel
			{
				get
				{
					return (TreeModel)Node.GetValue(s_data);
				}
			}
			private object DataSource
			{
				get
				{
					return this.TreeModel.BindingInfo.DataSource;
				}
			}
			private C1TreeColumn Column
			{
				get
				{
					return Node.GetValue(s_column) as C1TreeColumn;
				}
			}
			private string[] DataMembers
			{
				get
				{
					return ((TreeModel)Node.GetValue(s_data)).BindingInfo.DataMember.Split('\\');
				}
			}
			private string GetStringFromArray(string[] array, int index)
			{
				// Clamps the index to the last element. For example, an array of 2 with index 5
				// gives array[1], and an empty array gives level -1 and returns null.
				int level = (array.Length <= index) ? (array.Length - 1) : index;
				if (level >= 0 )
					return array[level];
				else
					return null;
			}
			
			private string GetDataMember(int index)
			{
				return GetStringFromArray(DataMembers, index);
			}
			
			void _btn_Click(object sender, EventArgs e)
			{
				OpenExpressionEditorForm();
			}

			private void OpenExpressionEditorForm()
			{
				// Passes the column name, or "" when the row carries no column, then stores
				// whatever the editor returns back into the node's Expression cell.
				int curLevel = (int)Node.GetValue(s_lvlIdx);
				string curExpression = Node.GetValue(s_expressionIdx) as string;
				string resultExpression = TreeModel.Expressions.OpenCustomForm((Column == null) ? "" : Column.Name, curExpression, curLevel);
				Node.SetValue(resultExpression, s_expressionIdx);
			}

			public override string ToolTipText
			{
				get
				{
					return "";
				}
			}
			public override void SetFormat(string format)
			{
				_displayFormat = format;
			}
			public override void SetStyle(TreeNodeCellStyles styles)
			{
			}
			public override void SetValue(object value)
			{
				_text.Text = value.ToString();
			}


			/// <summary>
			/// Unhooks the button's Click handler that the constructor attached.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					_btn.Click -= new EventHandler(_btn_Click);
				}
			}

			#region IDisposable Members

			public void Dispose()
			{
				Dispose(true);
			}

			#endregion
		}


		#region own form variables
		/// <summary>
		/// DataSource of bounded C1TreeView
		/// </summary>
		DataTable _data = null;
		/// <summary>
		/// Reference to own expressions object
		/// </summary>
		ExpressionInfo   _expressionInfo = null;
		/// <summary>
		/// Tree model whose expressions are edited
		/// </summary>
		TreeModel    _model = null;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Builds the controls, localizes them, stores the model and installs the presenter, but
		/// does not populate. ExpressionInfo must be assigned afterwards, through the other
		/// constructor or the property, because Populate and CheckEnabledInterface dereference it.
		/// </summary>
		internal ExpressionsForm(TreeModel model)
		{
			InitializeComponent();
			
			// Localizatoion stuff
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.TreeView.Localization.DesignStrings), this, "Forms.ExpressionEditorForm");

			this.Font = new System.Drawing.Font("Segoe UI", 9f);

			_model = model;
			
			c1TreeView1.Columns[s_expressionIdx].CustomContentPresenter = new ExpressionPresenter();
		}
		
		internal ExpressionsForm(TreeModel model, ExpressionInfo info) : this(model)
		{
			this._expressionInfo = info;
			Populate();
			CheckEnabledInterface();
		}
		#endregion
		

		#region Public interface
		/// <summary>
		/// Walks the original levels in order, relying on nodes being in ascending level order as
		/// Populate and btnAddNew_Click append them. A level that matches the current node takes
		/// the node's text; any other level keeps its original. For example, originals [a,b,c] with
		/// nodes at levels 1 and 2 holding B and C give [a,B,C].
		/// </summary>
		public string[] Expressions
		{
			get
			{
				List<string> newExpr = new List<string>();
				int minLevel     = 0;
				int nodeIdx      = 0;
				C1TreeNodeCollection nodes = c1TreeView1.Nodes;

				if ( this.ExpressionInfo.Expressions != null)
				{
					// Process expression one by one
					for (; minLevel < this.ExpressionInfo.Expressions.Length && nodeIdx < nodes.Count; ++minLevel )
					{
						C1TreeNode level = nodes[ nodeIdx ];
						if ( (int)level[ s_lvlIdx ] == minLevel )
						{
							newExpr.Add( (string)level[ s_expressionIdx ] );
							++nodeIdx;
						}
						else
						{
							newExpr.Add( this.ExpressionInfo.Expressions[ minLevel ] );
						}
					}

					// If C1TreeView have lesser than expression has
					if ( minLevel < this.ExpressionInfo.Expressions.Length )
					{
						// Add all rest expressions
						for ( ; minLevel < this.ExpressionInfo.Expressions.Length; ++minLevel )
						{
							if ( !this.ExpressionInfo.IsEditableExpression( minLevel ) )
							{
								newExpr.Add( this.ExpressionInfo.Expressions[ minLevel ] );
							}
						}
					}
				}

				// If C1TreeView have more than expressions has
				if ( nodeIdx < nodes.Count )
				{
					// Add all rest expressions
					for ( ; nodeIdx < nodes.Count; ++nodeIdx )
					{
						newExpr.Add((string)nodes[nodeIdx][s_expressionIdx]);
					}
				}
				
				return newExpr.ToArray();
			}
		}

		/// <summary>
		/// Anchor point used by OnShown; while it is null, the designer's CenterScreen placement
		/// stands.
		/// </summary>
		internal Point? OpenLocation
		{
			get;
			set;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			c1TreeView1.ThemeChanged(theme);

			// With no theme, tp stays null and the background falls back to SystemColors.Control.
			C1ThemeProxy tp = null;
			if (theme != null)
				tp = new C1ThemeProxy(theme);

			Color clr = SystemColors.Control;

			if (tp != null)
			{
				ThemeBrushBase tbr = ThemeBrushHelper.CreateThemeBrush(tp, "C1ExpressionEditor\\C1ExpressionEditorPanelStyles\\ButtonPanel\\Background", null);
				clr = GetBackColor(tbr); 
			}

			// A fully transparent theme color (alpha 0) also falls back to SystemColors.Control.
			BackColor = (clr.A != 0) ? clr : SystemColors.Control;
		}
		#endregion

		#region Private properties
		/// <summary>
		/// Retrieve data source of the edited tree model
		/// </summary>
		object DataSource
		{
			get
			{
				return _model.BindingInfo.DataSource;
			}
		}

		/// <summary>
		/// Expression object. At set, it build interface and check functional buttons
		/// </summary>
		internal ExpressionInfo ExpressionInfo
		{
			get
			{
				return _expressionInfo;
			}
			// Assigning rebuilds the DataTable and the button states, which discards any rows the
			// user has edited so far.
			set
			{
				_expressionInfo = value;
				Populate();
				CheckEnabledInterface();
			}
		}
		private string[] DataMembers
		{
			get
			{
				return _model.BindingInfo.DataMember.Split('\\');
			}
		}
		#endregion

		#region Private methods
		private void Populate()
		{
			// Clear all nodes
			c1TreeView1.Nodes.Clear();
			// A fresh table on each call. Its column order defines the static cell indexes.
			_data = new DataTable();
			_data.Columns.Add("NodeLevel", typeof(int));			// 0
			_data.Columns.Add("Expression", typeof(string));		// 1		// column for editing
			_data.Columns.Add("Data", typeof(TreeModel));		// 2
			_data.Columns.Add("Column", typeof(C1TreeColumn));	// 3

			// Populate tree
			if ( this.ExpressionInfo.Expressions != null )
			{
				for ( int i = 0; i < this.ExpressionInfo.Expressions.Length; i++ )
				{
					// Only editable levels get a row. The others stay in ExpressionInfo and are
					// merged back by the Expressions getter.
					if ( ExpressionInfo.IsEditableExpression( i ) )
					{
						// Each row carries the model and column so the presenter can reach them
						// from its node.
						_data.Rows.Add( new object[] { i, this.ExpressionInfo.Expressions[ i ], _model, _expressionInfo.Column } );
					}
				}
			}

			// Refresh data source binding
			c1TreeView1.BindingInfo.DataSource = _data;
		}

		private void CheckEnabledInterface()
		{
			// Show level column when it is more than one
			c1TreeView1.Columns[0].Visible = c1TreeView1.Nodes.Count > 1;

			// Add new enabled only for enabled levels
			btnAddNew.Enabled = ExpressionInfo.AllowAddNew && this.ExpressionInfo.IsEditableExpression( c1TreeView1.Nodes.Count > 0 ? (int)c1TreeView1.Nodes[ c1TreeView1.Nodes.Count - 1 ][ s_lvlIdx ] + 1 : ExpressionInfo.FirstEditableExpressionLevel );
			// Delete only enabled when something is in tree
			btnRemoveNode.Enabled = c1TreeView1.Nodes.Count > 0 && ExpressionInfo.AllowDelete;
		}
		#endregion

		#region Private Routines for Themes Support
		/// <summary>
		/// Reduces a theme brush to one color: the solid color, the start color of a two-color
		/// linear brush, the center color of a two-color radial brush, or the first interpolation
		/// color of a multi-color brush. Any other brush, or null, gives SystemColors.Control.
		/// </summary>
		private Color GetBackColor(ThemeBrushBase tbr)
		{
			//returns the first color in the Colors collections that is used for creating the brush
			// it could be enhanced if necessary to create composite colors 
			// (e.g. combining the first and the last colors or extract HSV components from all the colors and feed them to the resulting color based on some algorithm

			if (tbr is C1.Win.C1Themes.Shared.ThemeSolidBrush)
				return ((C1.Win.C1Themes.Shared.ThemeSolidBrush)tbr).Color;

			if (tbr is C1.Win.C1Themes.Shared.ThemeTwoColorLinearBrush)
				return ((C1.Win.C1Themes.Shared.ThemeTwoColorLinearBrush)tbr).StartColor;

			if (tbr is C1.Win.C1Themes.Shared.ThemeTwoColorRadialBrush)
				return ((C1.Win.C1Themes.Shared.ThemeTwoColorRadialBrush)tbr).CenterColor;

			if (tbr is C1.Win.C1Themes.Shared.ThemeMultiColorLinearBrush)
				return ((C1.Win.C1Themes.Shared.ThemeMultiColorLinearBrush)tbr).InterpolationColors.Colors[0];

			if (tbr is C1.Win.C1Themes.Shared.ThemeMultiColorRadialBrush)
				return ((C1.Win.C1Themes.Shared.ThemeMultiColorRadialBrush)tbr).InterpolationColors.Colors[0];

			return SystemColors.Control;
		}
		#endregion

		#region Event Handlers
		private void btnAddNew_Click(object sender, EventArgs e)
		{
			// The new row's level is the last node's level plus one, so a last node at level 2
			// yields 3. An empty tree starts at FirstEditableExpressionLevel, with empty text.
			int level = c1TreeView1.Nodes.Count > 0 ? (int)c1TreeView1.Nodes[ c1TreeView1.Nodes.Count - 1 ][ s_lvlIdx ] + 1 : ExpressionInfo.FirstEditableExpressionLevel;
			_data.Rows.Add( new object[] { level, "", _model,_expressionInfo.Column  } );
			// Force focus on last added note
			c1TreeView1.Nodes[ c1TreeView1.Nodes.Count - 1 ].Selected = true;
			// Check options
			CheckEnabledInterface();
		}

		private void btnRemoveNode_Click(object sender, EventArgs e)
		{
			// Nothing to delete when the tree is empty
			if ( c1TreeView1.Nodes.Count > 0 )
			{
				// Remove item from data source end forget it
				_data.Rows.RemoveAt( _data.Rows.Count - 1 );

				// Force focus on last added note
				if ( c1TreeView1.Nodes.Count > 0 )
					c1TreeView1.Nodes[ c1TreeView1.Nodes.Count - 1 ].Selected = true;

				// Check options
				CheckEnabledInterface();
			}
		}
		#endregion

		/// <summary>
		/// Fix C1ExpressionEditor location displaying
		/// also check if it fits it screen resolution and adjust it if needed
		/// </summary>
		/// <param name="e"></param>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			if (OpenLocation.HasValue)
			{
				Size sz = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size;
				// Places the form so the anchor sits a third across and a quarter down it, then
				// clamps it to the primary screen. For example, anchor (100,50) with a 372x352
				// form gives (-24,-38), which is clamped to (0,0).
				Point pt = new Point(OpenLocation.Value.X - this.Width / 3, OpenLocation.Value.Y - this.Height / 4);
				if (pt.X < 0) pt.X = 0;
				if (pt.Y < 0) pt.Y = 0;
				if (pt.X + this.Width > sz.Width)
					pt.X = sz.Width - this.Width;

				if (pt.Y + this.Height > sz.Height)
					pt.Y = sz.Height - this.Height;

				this.Location = pt;
			}
		}

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components = null;
		private C1TreeView c1TreeView1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button btnRemoveNode;
		private System.Windows.Forms.Button btnAddNew;
		private System.Windows.Forms.Splitter splitter1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The columns are added in the order NodeLevel, Expression, Data, Column, which the static
		/// indexes address. Data and Column are hidden, and AllowEditing is false, so expression
		/// text changes only through the presenter's edit button.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionsForm));
			C1TreeColumn c1TreeColumn1 = new C1TreeColumn();
			C1TreeColumn c1TreeColumn2 = new C1TreeColumn();
			C1TreeColumn c1TreeColumn3 = new C1TreeColumn();
			C1TreeColumn c1TreeColumn4 = new C1TreeColumn();
			this.panel2 = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.btnRemoveNode = new System.Windows.Forms.Button();
			this.btnAddNew = new System.Windows.Forms.Button();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.c1TreeView1 = new C1TreeView();
			((System.ComponentModel.ISupportInitialize)(this.c1TreeView1)).BeginInit();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.buttonCancel);
			this.panel2.Controls.Add(this.buttonOk);
			this.panel2.Controls.Add(this.btnRemoveNode);
			this.panel2.Controls.Add(this.btnAddNew);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 262);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(356, 51);
			this.panel2.TabIndex = 2;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(269, 13);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(184, 13);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 3;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			// 
			// btnRemoveNode
			// 
			this.btnRemoveNode.Location = new System.Drawing.Point(94, 13);
			this.btnRemoveNode.Name = "btnRemoveNode";
			this.btnRemoveNode.Size = new System.Drawing.Size(75, 23);
			this.btnRemoveNode.TabIndex = 1;
			this.btnRemoveNode.Text = "Remove last";
			this.btnRemoveNode.UseVisualStyleBackColor = true;
			this.btnRemoveNode.Click += new System.EventHandler(this.btnRemoveNode_Click);
			// 
			// btnAddNew
			// 
			this.btnAddNew.Location = new System.Drawing.Point(13, 13);
			this.btnAddNew.Name = "button1";
			this.btnAddNew.Size = new System.Drawing.Size(75, 23);
			this.btnAddNew.TabIndex = 0;
			this.btnAddNew.Text = "Add new";
			this.btnAddNew.UseVisualStyleBackColor = true;
			this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 259);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(356, 3);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// c1TreeView1
			// 
			c1TreeColumn1.DisplayFieldName = "NodeLevel";
			c1TreeColumn1.HeaderText = "Node level";
			c1TreeColumn1.AutoWidth = true;
			c1TreeColumn1.Name = "NodeLevel";
			c1TreeColumn2.DisplayFieldName = "Expression";
			c1TreeColumn2.HeaderText = "Expression";
			c1TreeColumn2.Name = "Expressions";
			c1TreeColumn3.DisplayFieldName = "Data";
			c1TreeColumn3.HeaderText = "Data";
			c1TreeColumn3.Name = "Data";
			c1TreeColumn3.Visible = false;
			c1TreeColumn4.DisplayFieldName = "Column";
			c1TreeColumn4.HeaderText = "Column";
			c1TreeColumn4.Name = "Column";
			c1TreeColumn4.Visible = false;
			this.c1TreeView1.Columns.Add(c1TreeColumn1);
			this.c1TreeView1.Columns.Add(c1TreeColumn2);
			this.c1TreeView1.Columns.Add(c1TreeColumn3);
			this.c1TreeView1.Columns.Add(c1TreeColumn4);
			this.c1TreeView1.AllowEditing = false;
			this.c1TreeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.c1TreeView1.BindingInfo.DataMember = null;
			this.c1TreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1TreeView1.BindingInfo.KeyField = null;
			this.c1TreeView1.Location = new System.Drawing.Point(0, 0);
			this.c1TreeView1.Name = "c1TreeView1";
			this.c1TreeView1.BindingInfo.ParentKeyField = null;
			this.c1TreeView1.Size = new System.Drawing.Size(319, 259);
			this.c1TreeView1.TabIndex = 0;
			// 
			// ExpressionsForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(356, 313);
			this.Controls.Add(this.c1TreeView1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(372, 352);
			this.Name = "ExpressionsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Expressions editor";
			((System.ComponentModel.ISupportInitialize)(this.c1TreeView1)).EndInit();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
