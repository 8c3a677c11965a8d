namespace C1.Win.FlexPivot
{
	partial class C1FlexPivotPanel
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1FlexPivotPanel));
            this._split = new System.Windows.Forms.SplitContainer();
            this._fields = new C1.Win.FlexPivot.C1FlexPivotFieldListPanel();
            this._cubeFields = new C1.Win.FlexPivot.C1FlexPivotFieldTreePanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._filter = new C1.Win.FlexPivot.C1FlexPivotFieldListPanel();
            this._columns = new C1.Win.FlexPivot.C1FlexPivotFieldListPanel();
            this._rows = new C1.Win.FlexPivot.C1FlexPivotFieldListPanel();
            this._values = new C1.Win.FlexPivot.C1FlexPivotFieldListPanel();
            this._panelDefer = new System.Windows.Forms.Panel();
            this._chkDeferUpdates = new C1.Win.Input.C1CheckBox();
            this._btnUpdate = new C1.Win.Input.C1Button();
            this._lblDragFields = new System.Windows.Forms.Label();
            this._c1ContextMenu = new C1.Win.Command.C1ContextMenu();
            this._clMoveUp = new C1.Win.Command.CalviNixLink();
            this._cMoveUp = new C1.Win.Command.CalviNix();
            this._clMoveDown = new C1.Win.Command.CalviNixLink();
            this._cMoveDown = new C1.Win.Command.CalviNix();
            this._clMoveToBeginning = new C1.Win.Command.CalviNixLink();
            this._cMoveToBeginning = new C1.Win.Command.CalviNix();
            this._clMoveToEnd = new C1.Win.Command.CalviNixLink();
            this._cMoveToEnd = new C1.Win.Command.CalviNix();
            this._clMoveToFilter = new C1.Win.Command.CalviNixLink();
            this._cMoveToFilter = new C1.Win.Command.CalviNix();
            this._clMoveToColumn = new C1.Win.Command.CalviNixLink();
            this._cMoveToColumn = new C1.Win.Command.CalviNix();
            this._clMoveToRow = new C1.Win.Command.CalviNixLink();
            this._cMoveToRow = new C1.Win.Command.CalviNix();
            this._clMoveToValue = new C1.Win.Command.CalviNixLink();
            this._cMoveToValue = new C1.Win.Command.CalviNix();
            this._clAddToFilter = new C1.Win.Command.CalviNixLink();
            this._cAddToFilter = new C1.Win.Command.CalviNix();
            this._clAddToColumn = new C1.Win.Command.CalviNixLink();
            this._cAddToColumn = new C1.Win.Command.CalviNix();
            this._clAddToRow = new C1.Win.Command.CalviNixLink();
            this._cAddToRow = new C1.Win.Command.CalviNix();
            this._clAddToValue = new C1.Win.Command.CalviNixLink();
            this._cAddToValue = new C1.Win.Command.CalviNix();
            this._clRemoveField = new C1.Win.Command.CalviNixLink();
            this._cRemoveField = new C1.Win.Command.CalviNix();
            this._clFieldSettings = new C1.Win.Command.CalviNixLink();
            this._cFieldSettings = new C1.Win.Command.CalviNix();
            this._commandHolder = new C1.Win.Command.CalviNixHolder();
            ((System.ComponentModel.ISupportInitialize)(this._split)).BeginInit();
            this._split.Panel1.SuspendLayout();
            this._split.Panel2.SuspendLayout();
            this._split.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this._panelDefer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._commandHolder)).BeginInit();
            this.SuspendLayout();
            // 
            // _split
            // 
            resources.ApplyResources(this._split, "_split");
            this._split.Name = "_split";
            // 
            // _split.Panel1
            // 
            this._split.Panel1.Controls.Add(this._fields);
            this._split.Panel1.Controls.Add(this._cubeFields);
            // 
            // _split.Panel2
            // 
            this._split.Panel2.Controls.Add(this.tableLayoutPanel1);
            this._split.Panel2.Controls.Add(this._lblDragFields);
            resources.ApplyResources(this._split.Panel2, "_split.Panel2");
            this._split.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this._split_SplitterMoved);
            this._split.Paint += new System.Windows.Forms.PaintEventHandler(this._split_Paint);
            // 
            // _fields
            // 
            this._fields.AllowDrag = true;
            this._fields.AllowDrop = true;
            this._fields.DataSource = null;
            resources.ApplyResources(this._fields, "_fields");
            this._fields.Image = null;
            this._fields.Name = "_fields";
            this._fields.ShowCheckBoxes = true;
            this._fields.IsFieldsBox = true;
            // 
            // _cubeFields
            // 
            this._cubeFields.AllowDrop = true;
            this._cubeFields.DataSource = null;
            resources.ApplyResources(this._cubeFields, "_cubeFields");
            this._cubeFields.Image = null;
            this._cubeFields.Name = "_cubeFields";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._filter, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._columns, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._rows, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._values, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._panelDefer, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel1_CellPaint);
            // 
            // _filter
            // 
            this._filter.AllowDrag = true;
            this._filter.AllowDrop = true;
            this._filter.DataSource = null;
            resources.ApplyResources(this._filter, "_filter");
            this._filter.Image = ((System.Drawing.Image)(resources.GetObject("_filter.Image")));
            this._filter.Name = "_filter";
            // 
            // _columns
            // 
            this._columns.AllowDrag = true;
            this._columns.AllowDrop = true;
            this._columns.DataSource = null;
            resources.ApplyResources(this._columns, "_columns");
            this._columns.Image = ((System.Drawing.Image)(resources.GetObject("_columns.Image")));
            this._columns.Name = "_columns";
            // 
            // _rows
            // 
            this._rows.AllowDrag = true;
            this._rows.AllowDrop = true;
            this._rows.DataSource = null;
            resources.ApplyResources(this._rows, "_rows");
            this._rows.Image = ((System.Drawing.Image)(resources.GetObject("_rows.Image")));
            this._rows.Name = "_rows";
            // 
            // _values
            // 
            this._values.AllowDrag = true;
            this._values.AllowDrop = true;
            this._values.DataSource = null;
            resources.ApplyResources(this._values, "_values");
            this._values.Image = ((System.Drawing.Image)(resources.GetObject("_values.Image")));
            this._values.Name = "_values";
            this._values.ShowSubtotals = true;
            // 
            // _panelDefer
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._panelDefer, 2);
            this._panelDefer.Controls.Add(this._chkDeferUpdates);
            this._panelDefer.Controls.Add(this._btnUpdate);
            resources.ApplyResources(this._panelDefer, "_panelDefer");
            this._panelDefer.Name = "_panelDefer";
            // 
            // _chkDeferUpdates
            // 
            this._chkDeferUpdates.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            resources.ApplyResources(this._chkDeferUpdates, "_chkDeferUpdates");
            this._chkDeferUpdates.Name = "_chkDeferUpdates";
            this._chkDeferUpdates.CheckedChanged += new System.EventHandler(this._chkDeferUpdates_CheckedChanged);
            // 
            // _btnUpdate
            // 
            resources.ApplyResources(this._btnUpdate, "_btnUpdate");
            this._btnUpdate.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this._btnUpdate.Name = "_btnUpdate";
            this._btnUpdate.Click += new System.EventHandler(this._btnUpdate_Click);
            // 
            // _lblDragFields
            // 
            this._lblDragFields.AutoEllipsis = true;
            resources.ApplyResources(this._lblDragFields, "_lblDragFields");
            this._lblDragFields.Name = "_lblDragFields";
            // 
            // _c1ContextMenu
            // 
            this._c1ContextMenu.CommandLinks.AddRange(new C1.Win.Command.CalviNixLink[] {
            this._clMoveUp,
            this._clMoveDown,
            this._clMoveToBeginning,
            this._clMoveToEnd,
            this._clMoveToFilter,
            this._clMoveToColumn,
            this._clMoveToRow,
            this._clMoveToValue,
            this._clAddToFilter,
            this._clAddToColumn,
            this._clAddToRow,
            this._clAddToValue,
            this._clRemoveField,
            this._clFieldSettings});
            this._c1ContextMenu.Name = "_c1ContextMenu";
            resources.ApplyResources(this._c1ContextMenu, "_c1ContextMenu");
            this._c1ContextMenu.Click += new C1.Win.Command.ClickEventHandler(this._c1ContextMenu_Click);
            // 
            // _clMoveUp
            // 
            this._clMoveUp.Command = this._cMoveUp;
            // 
            // _cMoveUp
            // 
            this._cMoveUp.Name = "_cMoveUp";
            resources.ApplyResources(this._cMoveUp, "_cMoveUp");
            this._cMoveUp.Click += new C1.Win.Command.ClickEventHandler(this._cMoveUp_Click);
            // 
            // _clMoveDown
            // 
            this._clMoveDown.Command = this._cMoveDown;
            this._clMoveDown.SortOrder = 1;
            // 
            // _cMoveDown
            // 
            this._cMoveDown.Name = "_cMoveDown";
            resources.ApplyResources(this._cMoveDown, "_cMoveDown");
            this._cMoveDown.Click += new C1.Win.Command.ClickEventHandler(this._cMoveDown_Click);
            // 
            // _clMoveToBeginning
            // 
            this._clMoveToBeginning.Command = this._cMoveToBeginning;
            this._clMoveToBeginning.SortOrder = 2;
            // 
            // _cMoveToBeginning
            // 
            this._cMoveToBeginning.Name = "_cMoveToBeginning";
            resources.ApplyResources(this._cMoveToBeginning, "_cMoveToBeginning");
            this._cMoveToBeginning.Click += new C1.Win.Command.ClickEventHandler(this._cMoveToBeginning_Click);
            // 
            // _clMoveToEnd
            // 
            this._clMoveToEnd.Command = this._cMoveToEnd;
            this._clMoveToEnd.SortOrder = 3;
            // 
            // _cMoveToEnd
            // 
            this._cMoveToEnd.Name = "_cMoveToEnd";
            resources.ApplyResources(this._cMoveToEnd, "_cMoveToEnd");
            this._cMoveToEnd.Click += new C1.Win.Command.ClickEventHandler(this._cMoveToEnd_Click);
            // 
            // _clMoveToFilter
            // 
            this._clMoveToFilter.Command = this._cMoveToFilter;
            this._clMoveToFilter.Delimiter = true;
            this._clMoveToFilter.SortOrder = 4;
            // 
            // _cMoveToFilter
            // 
            this._cMoveToFilter.Image = ((System.Drawing.Image)(resources.GetObject("_cMoveToFilter.Image")));
            this._cMoveToFilter.Name = "_cMoveToFilter";
            resources.ApplyResources(this._cMoveToFilter, "_cMoveToFilter");
            this._cMoveToFilter.Click += new C1.Win.Command.ClickEventHandler(this._cMoveToFilter_Click);
            // 
            // _clMoveToColumn
            // 
            this._clMoveToColumn.Command = this._cMoveToColumn;
            this._clMoveToColumn.SortOrder = 5;
            // 
            // _cMoveToColumn
            // 
            this._cMoveToColumn.Image = ((System.Drawing.Image)(resources.GetObject("_cMoveToColumn.Image")));
            this._cMoveToColumn.Name = "_cMoveToColumn";
            resources.ApplyResources(this._cMoveToColumn, "_cMoveToColumn");
            this._cMoveToColumn.Click += new C1.Win.Command.ClickEventHandler(this._cMoveToColumn_Click);
            // 
            // _clMoveToRow
            // 
            this._clMoveToRow.Command = this._cMoveToRow;
            this._clMoveToRow.SortOrder = 6;
            // 
            // _cMoveToRow
            // 
            this._cMoveToRow.Image = ((System.Drawing.Image)(resources.GetObject("_cMoveToRow.Image")));
            this._cMoveToRow.Name = "_cMoveToRow";
            resources.ApplyResources(this._cMoveToRow, "_cMoveToRow");
            this._cMoveToRow.Click += new C1.Win.Command.ClickEventHandler(this._cMoveToRow_Click);
            // 
            // _clMoveToValue
            // 
            this._clMoveToValue.Command = this._cMoveToValue;
            this._clMoveToValue.SortOrder = 7;
            // 
            // _cMoveToValue
            // 
            this._cMoveToValue.Image = ((System.Drawing.Image)(resources.GetObject("_cMoveToValue.Image")));
            this._cMoveToValue.Name = "_cMoveToValue";
            resources.ApplyResources(this._cMoveToValue, "_cMoveToValue");
            this._cMoveToValue.Click += new C1.Win.Command.ClickEventHandler(this._cMoveToValue_Click);
            // 
            // _clAddToFilter
            // 
            this._clAddToFilter.Command = this._cAddToFilter;
            this._clAddToFilter.SortOrder = 8;
            // 
            // _cAddToFilter
            // 
            this._cAddToFilter.Image = ((System.Drawing.Image)(resources.GetObject("_cAddToFilter.Image")));
            this._cAddToFilter.Name = "_cAddToFilter";
            resources.ApplyResources(this._cAddToFilter, "_cAddToFilter");
            this._cAddToFilter.Click += new C1.Win.Command.ClickEventHandler(this._cAddToFilter_Click);
            // 
            // _clAddToColumn
            // 
            this._clAddToColumn.Command = this._cAddToColumn;
            this._clAddToColumn.SortOrder = 9;
            // 
            // _cAddToColumn
            // 
            this._cAddToColumn.Image = ((System.Drawing.Image)(resources.GetObject("_cAddToColumn.Image")));
            this._cAddToColumn.Name = "_cAddToColumn";
            resources.ApplyResources(this._cAddToColumn, "_cAddToColumn");
            this._cAddToColumn.Click += new C1.Win.Command.ClickEventHandler(this._cAddToColumn_Click);
            // 
            // _clAddToRow
            // 
            this._clAddToRow.Command = this._cAddToRow;
            this._clAddToRow.SortOrder = 10;
            // 
            // _cAddToRow
            // 
            this._cAddToRow.Image = ((System.Drawing.Image)(resources.GetObject("_cAddToRow.Image")));
            this._cAddToRow.Name = "_cAddToRow";
            resources.ApplyResources(this._cAddToRow, "_cAddToRow");
            this._cAddToRow.Click += new C1.Win.Command.ClickEventHandler(this._cAddToRow_Click);
            // 
            // _clAddToValue
            // 
            this._clAddToValue.Command = this._cAddToValue;
            this._clAddToValue.SortOrder = 11;
            // 
            // _cAddToValue
            // 
            this._cAddToValue.Image = ((System.Drawing.Image)(resources.GetObject("_cAddToValue.Image")));
            this._cAddToValue.Name = "_cAddToValue";
            resources.ApplyResources(this._cAddToValue, "_cAddToValue");
            this._cAddToValue.Click += new C1.Win.Command.ClickEventHandler(this._cAddToValue_Click);
            // 
            // _clRemoveField
            // 
            this._clRemoveField.Command = this._cRemoveField;
            this._clRemoveField.Delimiter = true;
            this._clRemoveField.SortOrder = 12;
            // 
            // _cRemoveField
            // 
            this._cRemoveField.Image = ((System.Drawing.Image)(resources.GetObject("_cRemoveField.Image")));
            this._cRemoveField.Name = "_cRemoveField";
            resources.ApplyResources(this._cRemoveField, "_cRemoveField");
            this._cRemoveField.Click += new C1.Win.Command.ClickEventHandler(this._cRemoveField_Click);
            // 
            // _clFieldSettings
            // 
            this._clFieldSettings.Command = this._cFieldSettings;
            this._clFieldSettings.SortOrder = 13;
            // 
            // _cFieldSettings
            // 
            this._cFieldSettings.Image = ((System.Drawing.Image)(resources.GetObject("_cFieldSettings.Image")));
            this._cFieldSettings.Name = "_cFieldSettings";
            resources.ApplyResources(this._cFieldSettings, "_cFieldSettings");
            this._cFieldSettings.Click += new C1.Win.Command.ClickEventHandler(this._cFieldSettings_Click);
            // 
            // _commandHolder
            // 
            this._commandHolder.Commands.Add(this._c1ContextMenu);
            this._commandHolder.Commands.Add(this._cMoveUp);
            this._commandHolder.Commands.Add(this._cMoveDown);
            this._commandHolder.Commands.Add(this._cMoveToBeginning);
            this._commandHolder.Commands.Add(this._cMoveToEnd);
            this._commandHolder.Commands.Add(this._cMoveToFilter);
            this._commandHolder.Commands.Add(this._cMoveToColumn);
            this._commandHolder.Commands.Add(this._cMoveToRow);
            this._commandHolder.Commands.Add(this._cMoveToValue);
            this._commandHolder.Commands.Add(this._cAddToFilter);
            this._commandHolder.Commands.Add(this._cAddToColumn);
            this._commandHolder.Commands.Add(this._cAddToRow);
            this._commandHolder.Commands.Add(this._cAddToValue);
            this._commandHolder.Commands.Add(this._cRemoveField);
            this._commandHolder.Commands.Add(this._cFieldSettings);
            this._commandHolder.Owner = this;
            // 
            // C1FlexPivotPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._split);
            this.Name = "C1FlexPivotPanel";
            this._split.Panel1.ResumeLayout(false);
            this._split.Panel2.ResumeLayout(false);
            this._split.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._split)).EndInit();
            this._split.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this._panelDefer.ResumeLayout(false);
            this._panelDefer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._commandHolder)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion

		private System.Windows.Forms.SplitContainer _split;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label _lblDragFields;
		private C1FlexPivotFieldListPanel _filter;
		private C1FlexPivotFieldListPanel _columns;
		private C1FlexPivotFieldListPanel _rows;
		private C1FlexPivotFieldListPanel _values;
        private C1FlexPivotFieldListPanel _fields;
        private C1FlexPivotFieldTreePanel _cubeFields;
        private C1.Win.Command.C1ContextMenu _c1ContextMenu;
        private C1.Win.Command.CalviNixLink _clMoveUp;
        private C1.Win.Command.CalviNixHolder _commandHolder;
        private C1.Win.Command.CalviNix _cMoveUp;
        private C1.Win.Command.CalviNix _cMoveDown;
        private C1.Win.Command.CalviNix _cMoveToBeginning;
        private C1.Win.Command.CalviNix _cMoveToEnd;
        private C1.Win.Command.CalviNix _cMoveToFilter;
        private C1.Win.Command.CalviNix _cMoveToColumn;
        private C1.Win.Command.CalviNix _cMoveToRow;
        private C1.Win.Command.CalviNix _cMoveToValue;
        private C1.Win.Command.CalviNix _cAddToFilter;
        private C1.Win.Command.CalviNix _cAddToColumn;
        private C1.Win.Command.CalviNix _cAddToRow;
        private C1.Win.Command.CalviNix _cAddToValue;
        private C1.Win.Command.CalviNix _cRemoveField;
        private C1.Win.Command.CalviNix _cFieldSettings;
        private C1.Win.Command.CalviNixLink _clMoveDown;
        private C1.Win.Command.CalviNixLink _clMoveToBeginning;
        private C1.Win.Command.CalviNixLink _clMoveToEnd;
        private C1.Win.Command.CalviNixLink _clMoveToFilter;
        private C1.Win.Command.CalviNixLink _clMoveToColumn;
        private C1.Win.Command.CalviNixLink _clMoveToRow;
        private C1.Win.Command.CalviNixLink _clMoveToValue;
        private C1.Win.Command.CalviNixLink _clAddToFilter;
        private C1.Win.Command.CalviNixLink _clAddToColumn;
        private C1.Win.Command.CalviNixLink _clAddToRow;
        private C1.Win.Command.CalviNixLink _clAddToValue;
        private C1.Win.Command.CalviNixLink _clRemoveField;
        private C1.Win.Command.CalviNixLink _clFieldSettings;
        private System.Windows.Forms.Panel _panelDefer;
        private C1.Win.Input.C1Button _btnUpdate;
		private C1.Win.Input.C1CheckBox _chkDeferUpdates;
	}
}
