/*
 * Lets the user pick which data source field feeds each of a series' X, Y, Y1, Y2 and Y3 arrays,
 * with one label-and-button row per array. The Chart setter fills every button's list with the
 * field names, led by a localized "(none)" entry. The DataSeries setter shows each array's current
 * field. The Group setter shows only as many rows as the chart type has array names. A click
 * writes the chosen field back to the series and updates the bound-marker icons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	using Label = System.Windows.Forms.Label;
	internal class BindingEditor : System.Windows.Forms.UserControl
	{
		#region UI Definition
		private System.Windows.Forms.Label label2;
		#endregion // UI Definition

		private ChartDataSeries m_ds;
		private C1Chart m_chart;
		private ChartGroup m_cg;
		private Label[] lbls;
		private DataFieldButton[] btns;
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.Label lblY1;
		private System.Windows.Forms.Label lblY2;
		private System.Windows.Forms.Label lblY3;
		private DataFieldButton btnX;
		private DataFieldButton btnY;
		private DataFieldButton btnY1;
		private DataFieldButton btnY2;
		private DataFieldButton btnY3;
		internal bool _DesignMode;
		/// <summary>
		/// Localized in the constructor. Selecting this entry means the array is unbound, and it
		/// maps to an empty DataField.
		/// </summary>
		private string _sNone = "(none)";
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private IDataFieldProvider _dataFieldProvider;

        public event EventHandler DataBindingChanged;

        internal IDataFieldProvider DataFieldProvider
        {
            get { return _dataFieldProvider; }
            set { _dataFieldProvider = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public C1Chart Chart
		{
			get
			{
				return m_chart;
			}
			set
			{
				m_chart = value;
                if (m_chart != null)
                {
                    // Field names come from the provider only when the chart has a DataSource.
                    // Without a provider, Utils supplies them from the chart itself.
                    string[] fields = null;

                    if (_dataFieldProvider != null)
                    {
                        if (m_chart.DataSource != null)
                        {
                            fields = _dataFieldProvider.GetFieldNames(m_chart.DataSource);
                        }
                    }
                    else
                    {
                        fields = Utils.GetFieldNames(m_chart);
                    }
                    
					string[] fields2 = null;
					if (fields != null)
					{
						fields2 = new string[fields.Length+1];
						// Index 0 is reserved for the "(none)" entry, so the real fields start at
						// index 1. When there are no fields, the list holds only "(none)". All
						// five buttons share the same array.
						fields.CopyTo(fields2 ,1);
					}
					else
					{
						fields2 = new string[1];
					}
					fields2[0] = _sNone;
					btnX.Items = fields2;
					btnY.Items = fields2;
					btnY1.Items = fields2;
					btnY2.Items = fields2;
					btnY3.Items = fields2;
				}
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ChartDataSeries DataSeries
		{
			get
			{
				return m_ds;
			}
			set
			{
				m_ds = value;
				if (m_ds != null)
				{
					// An empty DataField is shown as "(none)".
					if (m_ds.X.DataField.Length > 0)
						btnX.Value = m_ds.X.DataField;
					else
						btnX.Value = _sNone;
					if (m_ds.Y.DataField.Length > 0)
						btnY.Value = m_ds.Y.DataField;
					else
						btnY.Value = _sNone;
					if (m_ds.Y1.DataField.Length > 0)
						btnY1.Value = m_ds.Y1.DataField;
					else
						btnY1.Value = _sNone;
					if (m_ds.Y2.DataField.Length > 0)
						btnY2.Value = m_ds.Y2.DataField;
					else
						btnY2.Value = _sNone;
					if (m_ds.Y3.DataField.Length > 0)
						btnY3.Value = m_ds.Y3.DataField;
					else
						btnY3.Value = _sNone;
					RefreshImages();
				}
			}
		}

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartGroup Group
		{
			get
			{
				return m_cg;
			}
			set
			{
				m_cg = value;
				if (m_cg != null)
				{
					string[] data = Utils.GetArrayNames(m_cg.ChartType);
					// lbls and btns are parallel arrays, so index i pairs a label with its button.
					// For example, three array names show the X, Y and Y1 rows and hide Y2 and Y3.
					for (int i = 0; i < lbls.Length; i++)
					{
						if (i < data.Length)
						{
							lbls[i].Text = data[i];
							lbls[i].Visible = true;
							btns[i].Visible = true;
						}
						else
						{
							lbls[i].Visible = false;
							btns[i].Visible = false;
						}
					}
				}
			}
		}

		public BindingEditor()
		{
			_sNone = C1.Util.Localization.C1Localizer.GetString("(none)");
			InitializeComponent();
			// These arrays are built after InitializeComponent because the controls are null until
			// then.
			lbls = new Label[]{lblX, lblY, lblY1, lblY2, lblY3};
			btns = new DataFieldButton[]{btnX, btnY, btnY1, btnY2, btnY3};
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
            {
				if(components != null)
					components.Dispose();
			}
			base.Dispose ( disposing );
		}

        #region Designer
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BindingEditor));
            this.lblX = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.lblY1 = new System.Windows.Forms.Label();
            this.lblY2 = new System.Windows.Forms.Label();
            this.lblY3 = new System.Windows.Forms.Label();
            this.btnX = new C1.Win.C1Chart.Designer.DataFieldButton();
            this.btnY = new C1.Win.C1Chart.Designer.DataFieldButton();
            this.btnY1 = new C1.Win.C1Chart.Designer.DataFieldButton();
            this.btnY2 = new C1.Win.C1Chart.Designer.DataFieldButton();
            this.btnY3 = new C1.Win.C1Chart.Designer.DataFieldButton();
            this.SuspendLayout();
            // 
            // lblX
            // 
            this.lblX.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblX.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblX.ImageList = this.imageList1;
            this.lblX.Location = new System.Drawing.Point(0, 21);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(74, 23);
            this.lblX.TabIndex = 12;
            this.lblX.Text = "X";
            this.lblX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(200, 20);
            this.label2.TabIndex = 13;
            this.label2.Text = "Data binding";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblY
            // 
            this.lblY.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblY.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblY.ImageList = this.imageList1;
            this.lblY.Location = new System.Drawing.Point(0, 43);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(74, 23);
            this.lblY.TabIndex = 15;
            this.lblY.Text = "Y";
            this.lblY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblY1
            // 
            this.lblY1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblY1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblY1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblY1.ImageList = this.imageList1;
            this.lblY1.Location = new System.Drawing.Point(0, 65);
            this.lblY1.Name = "lblY1";
            this.lblY1.Size = new System.Drawing.Size(74, 23);
            this.lblY1.TabIndex = 17;
            this.lblY1.Text = "Y1";
            this.lblY1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblY2
            // 
            this.lblY2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblY2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblY2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblY2.ImageList = this.imageList1;
            this.lblY2.Location = new System.Drawing.Point(0, 87);
            this.lblY2.Name = "lblY2";
            this.lblY2.Size = new System.Drawing.Size(74, 23);
            this.lblY2.TabIndex = 19;
            this.lblY2.Text = "Y2";
            this.lblY2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblY3
            // 
            this.lblY3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblY3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblY3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblY3.ImageList = this.imageList1;
            this.lblY3.Location = new System.Drawing.Point(0, 109);
            this.lblY3.Name = "lblY3";
            this.lblY3.Size = new System.Drawing.Size(74, 23);
            this.lblY3.TabIndex = 21;
            this.lblY3.Text = "Y3";
            this.lblY3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnX
            // 
            this.btnX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnX.Location = new System.Drawing.Point(74, 21);
            this.btnX.Name = "btnX";
            this.btnX.Size = new System.Drawing.Size(126, 23);
            this.btnX.TabIndex = 22;
            this.btnX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnX.Value = null;
            this.btnX.Click += new System.EventHandler(this.btnX_Click);
            // 
            // btnY
            // 
            this.btnY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnY.Location = new System.Drawing.Point(74, 43);
            this.btnY.Name = "btnY";
            this.btnY.Size = new System.Drawing.Size(126, 23);
            this.btnY.TabIndex = 23;
            this.btnY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnY.Value = null;
            this.btnY.Click += new System.EventHandler(this.btnX_Click);
            // 
            // btnY1
            // 
            this.btnY1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnY1.Location = new System.Drawing.Point(74, 65);
            this.btnY1.Name = "btnY1";
            this.btnY1.Size = new System.Drawing.Size(126, 23);
            this.btnY1.TabIndex = 24;
            this.btnY1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnY1.Value = null;
            this.btnY1.Click += new System.EventHandler(this.btnX_Click);
            // 
            // btnY2
            // 
            this.btnY2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnY2.Location = new System.Drawing.Point(74, 87);
            this.btnY2.Name = "btnY2";
            this.btnY2.Size = new System.Drawing.Size(126, 23);
            this.btnY2.TabIndex = 25;
            this.btnY2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnY2.Value = null;
            this.btnY2.Click += new System.EventHandler(this.btnX_Click);
            // 
            // btnY3
            // 
            this.btnY3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnY3.Location = new System.Drawing.Point(74, 109);
            this.btnY3.Name = "btnY3";
            this.btnY3.Size = new System.Drawing.Size(126, 23);
            this.btnY3.TabIndex = 26;
            this.btnY3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnY3.Value = null;
            this.btnY3.Click += new System.EventHandler(this.btnX_Click);
            // 
            // BindingEditor
            // 
            this.Controls.Add(this.btnY3);
            this.Controls.Add(this.btnY2);
            this.Controls.Add(this.btnY1);
            this.Controls.Add(this.btnY);
            this.Controls.Add(this.btnX);
            this.Controls.Add(this.lblY3);
            this.Controls.Add(this.lblY2);
            this.Controls.Add(this.lblY1);
            this.Controls.Add(this.lblY);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblX);
            this.Name = "BindingEditor";
            this.Size = new System.Drawing.Size(200, 128);
            this.ResumeLayout(false);

		}
        #endregion

		#region Events
        /// <summary>
        /// Shared click handler for all five buttons; sender picks the target array. The data
        /// binding is refreshed and DataBindingChanged is raised only outside design mode, but the
        /// icons are always updated.
        /// </summary>
        private void btnX_Click(object sender, System.EventArgs e)
		{
			if (DataSeries != null)
			{
				ChartDataArray cda = null;
				DataFieldButton btn = sender as DataFieldButton;
				if (sender == btnX)
				{
					cda = DataSeries.X;
				}
				else if (sender == btnY)
				{
					cda = DataSeries.Y;
				}
				else if (sender == btnY1)
				{
					cda = DataSeries.Y1;
				}
				else if (sender == btnY2)
				{
					cda = DataSeries.Y2;
				}
				else if (sender == btnY3)
				{
					cda = DataSeries.Y3;
				}
				if (cda != null && btn != null)
				{
					if (btn.DataField != this._sNone)
					{
						cda.DataField = btn.DataField;
					}
					else
					{
						cda.DataField = string.Empty;
					}
					if (!this._DesignMode)
					{
						cda.BindingListChanged(this, null);
						OnDataBindingChanged();
					}
				}
				RefreshImages();
			}
		}
		#endregion // Events
        private void OnDataBindingChanged()
        {
            if (DataBindingChanged != null)
            {
                DataBindingChanged.Invoke(this, EventArgs.Empty);
            }
        }
		/// <summary>
		/// Label image 0 marks a bound row, and -1 removes the image for "(none)".
		/// </summary>
		private void RefreshImages()
		{
			for (int i = 0; i < lbls.Length; i++)
			{
				if (btns[i].DataField != _sNone)
				{
					lbls[i].ImageIndex = 0;
				}
				else
				{
					lbls[i].ImageIndex = -1;
				}
			}
		}
	}
}
