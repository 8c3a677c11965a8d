namespace GardeRel.Controls.PreviewPrimitives
{
    partial class C1FlexGridPrimitive
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1FlexGridPrimitive));
            C1.Win.C1FlexGrid.FooterDescription footerDescription = new C1.Win.C1FlexGrid.FooterDescription();
            C1.Win.C1FlexGrid.AggregateDefinition aggregateDefinition = new C1.Win.C1FlexGrid.AggregateDefinition();
            this.employeesDataSet = new GardeRel.Data.EmployeesDataSet();
            this.employeesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.c1FlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.c1FlexGridGroupPanel = new C1.Win.C1FlexGrid.C1FlexGridGroupPanel();
            ((System.ComponentModel.ISupportInitialize)(this.employeesDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.employeesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // employeesDataSet
            // 
            this.employeesDataSet.DataSetName = "C1NWINDDataSet1";
            // 
            // employeesBindingSource
            // 
            this.employeesBindingSource.DataMember = "Employees";
            this.employeesBindingSource.DataSource = this.employeesDataSet;
            this.employeesBindingSource.Position = 0;
            // 
            // c1FlexGrid
            // 
            this.c1FlexGrid.AllowAddNew = true;
            this.c1FlexGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Both;
            this.c1FlexGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.c1FlexGrid.ColumnContextMenuEnabled = true;
            this.c1FlexGrid.ColumnInfo = resources.GetString("c1FlexGrid.ColumnInfo");
            this.c1FlexGrid.DataSource = this.employeesBindingSource;
            this.c1FlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            aggregateDefinition.Aggregate = C1.Win.C1FlexGrid.AggregateEnum.Count;
            aggregateDefinition.Caption = "Total: ";
            aggregateDefinition.Column = 1;
            footerDescription.Aggregates.Add(aggregateDefinition);
            this.c1FlexGrid.Footers.Descriptions.Add(footerDescription);
            this.c1FlexGrid.Location = new System.Drawing.Point(0, 40);
            this.c1FlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGrid.Name = "c1FlexGrid";
            this.c1FlexGrid.Rows.Count = 11;
            this.c1FlexGrid.Rows.DefaultSize = 19;
            this.c1FlexGrid.Size = new System.Drawing.Size(673, 383);
            this.c1FlexGrid.TabIndex = 8;
            // 
            // c1FlexGridGroupPanel
            // 
            this.c1FlexGridGroupPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.c1FlexGridGroupPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1FlexGridGroupPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1FlexGridGroupPanel.FlexGrid = this.c1FlexGrid;
            this.c1FlexGridGroupPanel.Location = new System.Drawing.Point(0, 0);
            this.c1FlexGridGroupPanel.Name = "c1FlexGridGroupPanel";
            this.c1FlexGridGroupPanel.Size = new System.Drawing.Size(673, 40);
            this.c1FlexGridGroupPanel.TabIndex = 0;
            // 
            // C1FlexGridPrimitive
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.c1FlexGrid);
            this.Controls.Add(this.c1FlexGridGroupPanel);
            this.Name = "C1FlexGridPrimitive";
            this.Size = new System.Drawing.Size(673, 423);
            ((System.ComponentModel.ISupportInitialize)(this.employeesDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.employeesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GardeRel.Data.EmployeesDataSet employeesDataSet;
        private System.Windows.Forms.BindingSource employeesBindingSource;
        private C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid;
        private C1.Win.C1FlexGrid.C1FlexGridGroupPanel c1FlexGridGroupPanel;
    }
}
