/*
 * Modal dialog that lets the user pick a data source for a chart and edit its bindings through an
 * embedded DataBindingEditor. The constructor fills the combo box from the supplied sources,
 * preselects the one equal to the chart's current DataSource, and snapshots the chart's layout as
 * a string along with its data source. Changing the selection pushes field names into the editor.
 * OK assigns the selected source to the chart while m_init is raised, and Cancel restores the
 * snapshot but keeps the chart's current background and label images.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1Chart.Designer;

namespace C1.Win.C1Chart.DataBinding
{
	public class DataBindingForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cbDataSource;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		
		private C1.Win.C1Chart.C1Chart _chart;
		private string _savedChart;
		private object _savedDataSource;
		private object[] _dataSources = null;
		private System.Windows.Forms.Panel panel1;
		private System.Data.DataTable _dataTable = new System.Data.DataTable();
        private DataBindingEditor dataBindingEditor1;

        /// <summary>
        /// Maps the combo's selected index back to the parallel _dataSources array. Returns null
        /// when nothing is selected (index -1) or when the "(null)" placeholder entry is chosen.
        /// </summary>
        private object SelectedDataSource
		{
			get
			{
				int idx = this.cbDataSource.SelectedIndex;
				if (idx >= 0)
					return this._dataSources[idx];
				return null;
			}
		}

		private object[] DataSources
		{
			get
			{
				return this._dataSources;
			}
			set
			{
				// Reference comparison, so assigning the same array again does not rebuild the
				// list.
				if (this._dataSources != value)
				{
					this._dataSources = value;

					this.cbDataSource.Items.Clear();
					if (this._dataSources != null)
					{
						int count = this._dataSources.Length;
						int idxSelected = -1;
						for (int i = 0; i < count; i++)
						{
							// Null entries get a "(null)" text item so that item positions stay
							// aligned with _dataSources indexes, which SelectedDataSource relies
							// on.
							if (this._dataSources[i] == null)
								this.cbDataSource.Items.Add("(null)");
							else
								this.cbDataSource.Items.Add(this._dataSources[i]);

							// If several entries equal the chart's source, the last match wins.
							// With no match, idxSelected stays -1 and nothing is selected.
							if (this._chart != null && this._chart.DataSource == this._dataSources[i])
								idxSelected = i;
						}
						// Items.Clear left the index at -1, so a match here raises
						// SelectedIndexChanged and loads field names before
						// dataBindingEditor1.Chart is assigned below.
						this.cbDataSource.SelectedIndex = idxSelected;
					}
				}				
			}
		}


		public DataBindingForm(C1.Win.C1Chart.C1Chart chart, object[] dataSources)
		{
			InitializeComponent();

			// chart
			if (chart == null)
				throw new ArgumentNullException();
			this._chart = chart;

			// With no list supplied, a fallback is built: {null, current source} when the chart is
			// bound, otherwise a single null entry. Example: a chart bound to a table shows
			// "(null)" and the table, with the table preselected.
			if (dataSources == null || dataSources.Length == 0)
			{
				if (this._chart.DataSource != null)
					dataSources = new object[2] {null, this._chart.DataSource};
				else 
					dataSources = new object[1];
			}
			this.DataSources = dataSources;

			this.dataBindingEditor1.Chart = this._chart;

			C1.Util.Localization.C1Localizer.LocalizeForm(this, this.components);

			// Keep a safety copy of the chart data and data source
			this._savedChart = this._chart.SaveChartToString();
			// The snapshot is taken after the editor is attached, so btnCancel_Click can roll back
			// any changes made through it.
			this._savedDataSource = this._chart.DataSource;
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbDataSource = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
			this.dataBindingEditor1 = new DataBindingEditor();
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// cbDataSource
			// 
			this.cbDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDataSource.Location = new System.Drawing.Point(120, 8);
			this.cbDataSource.Name = "cbDataSource";
			this.cbDataSource.Size = new System.Drawing.Size(184, 21);
			this.cbDataSource.TabIndex = 0;
			this.cbDataSource.SelectedIndexChanged += new System.EventHandler(this.cbDataSource_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 21);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select data source:";
			this.label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = FlatStyle.Flat;
			this.btnOK.Location = new System.Drawing.Point(328, 344);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "Ok";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
            this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.FlatStyle = FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(432, 344);
            this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// dataBindingEditor1
			// 
			this.dataBindingEditor1.Chart = null;
			this.dataBindingEditor1.Location = new System.Drawing.Point(0, 32);
			this.dataBindingEditor1.Name = "dataBindingEditor1";
			this.dataBindingEditor1.Size = new System.Drawing.Size(512, 296);
			this.dataBindingEditor1.TabIndex = 9;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.Location = new System.Drawing.Point(8, 328);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(496, 4);
			this.panel1.TabIndex = 10;
			// 
			// DataBindingForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(514, 376);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.dataBindingEditor1,
																		  this.btnCancel,
																		  this.btnOK,
																		  this.label1,
																		  this.cbDataSource});
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Name = "DataBindingForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "C1Chart Data Binding";
			this.Load += new System.EventHandler(this.DataBindingForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// When the control implements IDataFieldProvider, fills members from GetFieldNames(null)
		/// and returns true. Otherwise it leaves members untouched and returns false.
		/// </summary>
		private bool IDataFieldProviderGetFieldNames(Control control, ref string[] members)
		{
			IDataFieldProvider control2 = control as IDataFieldProvider;
			if (control2 != null)
			{
				members = control2.GetFieldNames(null);
				return true;
			}
			return false;
		}

		private void cbDataSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			object ds = this.SelectedDataSource;

			string[] members = null;
			// Field names come from the chart itself when it provides them; otherwise
			// Utils.GetFieldNames reads them from the binding context. For a null source, members
			// stays null and the editor receives null.
			if (ds != null && !IDataFieldProviderGetFieldNames(_chart, ref members))
				members = Utils.GetFieldNames(this._chart, ds);
			this.dataBindingEditor1.SetDataMemebers(members);
		
		}		

		private void DataBindingForm_Load(object sender, System.EventArgs e)
		{
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// m_init is raised only around the DataSource assignment and lowered right after it.
			this._chart.m_init = true;
			this._chart.DataSource = this.SelectedDataSource;
			this._chart.m_init = false;

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

        /// <summary>
        /// btnCancel carries DialogResult.Cancel, so the form closes after this handler. The
        /// handler itself only rolls back the chart.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Store the original image.
            Image image = this._chart.BackgroundImage;
            // The background and label images are captured before the reload and reapplied after
            // it, so the images present at cancel time survive LoadChartFromString. A null
            // background is not reapplied.
            Image[] images = C1.Win.C1Chart.Designer.Utils.SaveLabelsImages(this._chart);

            // Restore the original data.
            this._chart.DataSource = this._savedDataSource;
            // The data source is restored first, then the saved layout string is loaded over the
            // chart.
            this._chart.LoadChartFromString(this._savedChart);

            // Restore the original image.
            if (image != null)
                this._chart.BackgroundImage = image;
            C1.Win.C1Chart.Designer.Utils.RestoreLabelsImages(this._chart, images);
        }

	}
}
