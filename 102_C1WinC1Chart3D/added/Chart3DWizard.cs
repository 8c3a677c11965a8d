// The chart wizard and property pages of the 3D chart (Chart3DWizard), in no file: written from their callers
// (C1Chart3D.ShowWizard/ShowProperties, the designer's RunWizard/RunProps/CreateWizard and the view editor).
// The gallery page sets the chart code of WizardProps (type, mesh, shading, contours, zones, drop lines,
// 2D projection); the view page edits the chart's view. Finish/OK applies the code to the chart.
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Dialog that sets the type and look of a 3D chart, step by step (wizard) or as property pages.
	/// </summary>
	public class Chart3DWizard : Form
	{
		private TabControl tabControl;
		private TabPage tpGallery;
		private TabPage tpView;
		private RadioButton rbSurface;
		private RadioButton rbBar;
		private RadioButton rbScatter;
		private CheckBox[] cbOptions;
		private TextBox tbInfo;
		private PropertyGrid pgView;
		private Button btnBack;
		private Button btnNext;
		private Button btnOK;
		private Button btnCancel;

		private WizardProps m_props;
		private bool m_wizardMode;
		private bool m_update;

		private static readonly string[] s_optionNames = new string[]
		{ "Meshed", "Shaded", "Contoured", "Zoned", "Drop lines", "2D projection" };

		/// <summary>
		/// Creates the dialog; set Props before showing it.
		/// </summary>
		public Chart3DWizard()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.Text = C1Localizer.GetString("Chart Properties");
			this.ClientSize = new Size(440, 360);
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;

			tabControl = new TabControl();
			tabControl.Location = new Point(8, 8);
			tabControl.Size = new Size(424, 304);
			tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			tpGallery = new TabPage(C1Localizer.GetString("Gallery"));
			rbSurface = new RadioButton();
			rbSurface.Text = C1Localizer.GetString("Surface");
			rbSurface.Location = new Point(12, 12);
			rbSurface.AutoSize = true;
			rbBar = new RadioButton();
			rbBar.Text = C1Localizer.GetString("Bar");
			rbBar.Location = new Point(132, 12);
			rbBar.AutoSize = true;
			rbScatter = new RadioButton();
			rbScatter.Text = C1Localizer.GetString("Scatter");
			rbScatter.Location = new Point(252, 12);
			rbScatter.AutoSize = true;
			tpGallery.Controls.Add(rbSurface);
			tpGallery.Controls.Add(rbBar);
			tpGallery.Controls.Add(rbScatter);
			rbSurface.CheckedChanged += new EventHandler(onGalleryChanged);
			rbBar.CheckedChanged += new EventHandler(onGalleryChanged);
			rbScatter.CheckedChanged += new EventHandler(onGalleryChanged);

			cbOptions = new CheckBox[s_optionNames.Length];
			for (int i = 0; i < cbOptions.Length; i++)
			{
				CheckBox cb = new CheckBox();
				cb.Text = C1Localizer.GetString(s_optionNames[i]);
				cb.Location = new Point(12 + (i % 2) * 200, 48 + (i / 2) * 28);
				cb.AutoSize = true;
				cb.CheckedChanged += new EventHandler(onGalleryChanged);
				cbOptions[i] = cb;
				tpGallery.Controls.Add(cb);
			}

			tbInfo = new TextBox();
			tbInfo.Multiline = true;
			tbInfo.ReadOnly = true;
			tbInfo.Location = new Point(12, 140);
			tbInfo.Size = new Size(392, 120);
			tbInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tpGallery.Controls.Add(tbInfo);

			tpView = new TabPage(C1Localizer.GetString("View"));
			pgView = new PropertyGrid();
			pgView.Dock = DockStyle.Fill;
			pgView.ToolbarVisible = false;
			tpView.Controls.Add(pgView);

			tabControl.TabPages.Add(tpGallery);
			tabControl.TabPages.Add(tpView);

			btnBack = new Button();
			btnBack.Text = C1Localizer.GetString("< Back");
			btnBack.Location = new Point(104, 324);
			btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnBack.Visible = false;
			btnBack.Click += new EventHandler(onBack);
			btnNext = new Button();
			btnNext.Text = C1Localizer.GetString("Next >");
			btnNext.Location = new Point(184, 324);
			btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnNext.Visible = false;
			btnNext.Click += new EventHandler(onNext);
			btnOK = new Button();
			btnOK.Text = C1Localizer.GetString("OK");
			btnOK.Location = new Point(272, 324);
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Click += new EventHandler(onOK);
			btnCancel = new Button();
			btnCancel.Text = C1Localizer.GetString("Cancel");
			btnCancel.Location = new Point(356, 324);
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;

			this.Controls.Add(tabControl);
			this.Controls.Add(btnBack);
			this.Controls.Add(btnNext);
			this.Controls.Add(btnOK);
			this.Controls.Add(btnCancel);
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}

		#region properties
		/// <summary>
		/// The chart code and view state the dialog edits, and the chart it applies them to.
		/// </summary>
		internal WizardProps Props
		{
			get { return m_props; }
			set
			{
				m_props = value;
				loadGallery();
				pgView.SelectedObject = m_props == null ? null : m_props.Chart.ChartArea.View;
			}
		}

		/// <summary>
		/// The page shown first: 0 the gallery, 1 (or more) the view.
		/// </summary>
		public int SelectedTabIndex
		{
			get { return tabControl.SelectedIndex; }
			set { tabControl.SelectedIndex = Math.Max(0, Math.Min(value, tabControl.TabCount - 1)); }
		}
		#endregion

		#region running
		/// <summary>
		/// Shows the dialog as a wizard (Back, Next, Finish).
		/// </summary>
		internal DialogResult RunWizard(IUIService uiSvc)
		{
			m_wizardMode = true;
			this.Text = C1Localizer.GetString("Chart Wizard");
			btnBack.Visible = true;
			btnNext.Visible = true;
			btnOK.Text = C1Localizer.GetString("Finish");
			tabControl.SelectedIndex = 0;
			updateButtons();
			return RunDialog(uiSvc);
		}

		/// <summary>
		/// Shows the dialog (through the designer's UI service when there is one); on OK the gallery
		/// code is applied to the chart, on Cancel the chart's view is put back.
		/// </summary>
		internal DialogResult RunDialog(IUIService uiSvc)
		{
			DialogResult res = uiSvc != null ? uiSvc.ShowDialog(this) : this.ShowDialog();
			if (res != DialogResult.OK && m_props != null && m_props.ViewState != null)
				m_props.Chart.ChartArea.View.Restore(m_props.ViewState);
			return res;
		}

		/// <summary>Runs the wizard on a chart.</summary>
		public static DialogResult RunWizard(C1Chart3D chart)
		{
			return ChartDesigner.RunWizard(chart);
		}

		/// <summary>Runs the wizard on a chart, from its designer.</summary>
		public static DialogResult RunWizard(C1Chart3D chart, IDesigner designer)
		{
			return ChartDesigner.RunWizard(chart, designer);
		}

		/// <summary>Runs the property pages on a chart, from its designer.</summary>
		public static DialogResult RunProps(C1Chart3D chart, IDesigner designer)
		{
			return ChartDesigner.RunProps(chart, designer);
		}

		/// <summary>
		/// Runs the property pages on a chart in the given bounds (none when empty), and returns the
		/// bounds the dialog had when it closed.
		/// </summary>
		public static DialogResult RunProps(C1Chart3D chart, ref Rectangle rect)
		{
			using (Chart3DWizard wizDlg = new Chart3DWizard())
			{
				wizDlg.Props = new WizardProps(chart);
				if (!rect.IsEmpty)
				{
					wizDlg.StartPosition = FormStartPosition.Manual;
					wizDlg.Bounds = rect;
				}
				DialogResult res = wizDlg.RunDialog(null);
				rect = wizDlg.Bounds;
				return res;
			}
		}
		#endregion

		#region gallery
		private void loadGallery()
		{
			if (m_props == null)
				return;
			m_update = true;
			System.Collections.BitArray code = m_props.Code;
			rbScatter.Checked = code[0];
			rbBar.Checked = !code[0] && code[1];
			rbSurface.Checked = !code[0] && !code[1];
			for (int i = 0; i < cbOptions.Length; i++)
				cbOptions[i].Checked = code[i + 2];
			m_update = false;
			showInfo();
		}

		private void onGalleryChanged(object sender, EventArgs e)
		{
			if (m_update || m_props == null)
				return;
			System.Collections.BitArray code = new System.Collections.BitArray(8, false);
			code[0] = rbScatter.Checked;
			code[1] = rbBar.Checked;
			for (int i = 0; i < cbOptions.Length; i++)
				code[i + 2] = cbOptions[i].Checked;
			m_props.Code = code;
			showInfo();
		}

		private void showInfo()
		{
			tbInfo.Text = m_props.GetInfo(WizardProps.BitsToInt(m_props.Code));
		}

		private void onOK(object sender, EventArgs e)
		{
			if (m_props == null)
				return;
			// The view page edits the live view; its state is what the gallery applies over.
			m_props.ViewState = m_props.Chart.ChartArea.View.Save();
			m_props.ApplyToChart(m_props.Chart);
			m_props.ViewState = null;
		}
		#endregion

		#region wizard navigation
		private void onBack(object sender, EventArgs e)
		{
			if (tabControl.SelectedIndex > 0)
				tabControl.SelectedIndex--;
			updateButtons();
		}

		private void onNext(object sender, EventArgs e)
		{
			if (tabControl.SelectedIndex < tabControl.TabCount - 1)
				tabControl.SelectedIndex++;
			updateButtons();
		}

		private void updateButtons()
		{
			if (!m_wizardMode)
				return;
			btnBack.Enabled = tabControl.SelectedIndex > 0;
			btnNext.Enabled = tabControl.SelectedIndex < tabControl.TabCount - 1;
		}
		#endregion
	}
}
