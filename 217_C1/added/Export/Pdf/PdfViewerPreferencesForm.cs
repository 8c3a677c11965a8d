// PdfViewerPreferencesForm (in no part), written from its callers: 217's PDF options form, which creates it (of
// the exporter's custom class, if any) to edit the exported document's viewer preferences, and the PDF exporter, which
// checks that a custom class derives from it. Compiled with them. One control per
// preference of PDF.cs's PdfViewerPreferences: the page layout and page mode, and the four window flags.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel.Forms;

namespace C1.FenleVel.Export
{
	public class PdfViewerPreferencesForm : BaseForm
	{
		private readonly ComboBox m_cmbPageLayout = new ComboBox();
		private readonly ComboBox m_cmbPageMode = new ComboBox();
		private readonly CheckBox m_chkHideToolBar = new CheckBox();
		private readonly CheckBox m_chkHideMenuBar = new CheckBox();
		private readonly CheckBox m_chkFitWindow = new CheckBox();
		private readonly CheckBox m_chkCenterWindow = new CheckBox();

		public PdfViewerPreferencesForm()
		{
			Text = "Viewer Preferences";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 240);
			AddRow("Page layout:", m_cmbPageLayout, 12, Enum.GetValues(typeof(C1.Pdf.PageLayout)));
			AddRow("Page mode:", m_cmbPageMode, 40, Enum.GetValues(typeof(C1.Pdf.PageMode)));
			AddCheck(m_chkHideToolBar, "Hide the tool bar", 76);
			AddCheck(m_chkHideMenuBar, "Hide the menu bar", 100);
			AddCheck(m_chkFitWindow, "Fit the window to the first page", 124);
			AddCheck(m_chkCenterWindow, "Center the window on the screen", 148);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(152, ClientSize.Height - 36);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Location = new Point(233, ClientSize.Height - 36);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			SetViewerPreferences(new PdfViewerPreferences());
		}

		private void AddRow(string caption, ComboBox box, int top, Array values)
		{
			Label label = new Label();
			label.Text = caption;
			label.Location = new Point(12, top + 3);
			label.Size = new Size(90, 20);
			box.DropDownStyle = ComboBoxStyle.DropDownList;
			box.Location = new Point(106, top);
			box.Size = new Size(200, 21);
			foreach (object value in values)
				box.Items.Add(value);
			Controls.Add(label);
			Controls.Add(box);
		}

		private void AddCheck(CheckBox box, string caption, int top)
		{
			box.Text = caption;
			box.Location = new Point(12, top);
			box.Size = new Size(294, 20);
			Controls.Add(box);
		}

		/// <summary>A form of <paramref name="customType"/> (when given; it must derive from this class), else of <paramref name="defaultType"/>.</summary>
		public static PdfViewerPreferencesForm CreateForm(Type customType, Type defaultType)
		{
			return (PdfViewerPreferencesForm)Activator.CreateInstance(customType ?? defaultType);
		}

		/// <summary>Shows the preferences of <paramref name="viewerPreferences"/>.</summary>
		public void SetViewerPreferences(PdfViewerPreferences viewerPreferences)
		{
			m_cmbPageLayout.SelectedItem = viewerPreferences.PageLayout;
			m_cmbPageMode.SelectedItem = viewerPreferences.PageMode;
			m_chkHideToolBar.Checked = viewerPreferences.HideToolBar;
			m_chkHideMenuBar.Checked = viewerPreferences.HideMenuBar;
			m_chkFitWindow.Checked = viewerPreferences.FitWindow;
			m_chkCenterWindow.Checked = viewerPreferences.CenterWindow;
		}

		/// <summary>New viewer preferences with the values the form shows.</summary>
		public PdfViewerPreferences BuildViewerPreferences()
		{
			PdfViewerPreferences result = new PdfViewerPreferences();
			if (m_cmbPageLayout.SelectedItem != null)
				result.PageLayout = (C1.Pdf.PageLayout)m_cmbPageLayout.SelectedItem;
			if (m_cmbPageMode.SelectedItem != null)
				result.PageMode = (C1.Pdf.PageMode)m_cmbPageMode.SelectedItem;
			result.HideToolBar = m_chkHideToolBar.Checked;
			result.HideMenuBar = m_chkHideMenuBar.Checked;
			result.FitWindow = m_chkFitWindow.Checked;
			result.CenterWindow = m_chkCenterWindow.Checked;
			return result;
		}
	}
}
