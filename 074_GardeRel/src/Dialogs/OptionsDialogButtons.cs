/*
 * Lets the user pick the designer theme and several main-window options. Edit copies the current
 * values from the MainForm into the controls and shows the dialog modally; btnOK_Click writes them
 * back, and DoEdit wraps both in a dialog that is created and disposed per call. The theme can
 * also be applied at once with the Apply button, which stores it through SetTheme. While that
 * runs, ribbon forms whose handles are created get disabled through user32 EnableWindow, and
 * OnFormClosing enables every ribbon form again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SmartAssembly.Attributes;
using System.Reflection;
using System.Runtime.InteropServices;

using C1.Win.Themes;
using C1.Win.Input;
using C1.Win.Ribbon;
using C1.Win.Localization;

using GardeRel.Forms;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree;
using GardeRel.Controls.ThemeTree.Editors;
namespace GardeRel.Dialogs
{
	[DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
	public partial class OptionsDialog : BaseForm
	{
		#region Private fields

		private MainForm _mainForm;

		#endregion // Private fields

		#region Constructor / Destructor

		public OptionsDialog()
		{
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(OptionsDialog));

			_cmbThemeBuiltIn.Items.AddRange(C1ThemeLocator.GetAvailableThemes(C1ThemeLocator.LocationType.BuiltIn).ToArray());
			_cmbThemeCustom.Items.AddRange(C1ThemeLocator.GetAvailableThemes(C1ThemeLocator.LocationType.Custom).ToArray());
			// With no custom themes found, the custom radio button and its list are disabled, so
			// only built-in themes can be chosen.
			if (_cmbThemeCustom.Items.Count == 0)
			{
				_cmbThemeCustom.Enabled = false;
				_rbtThemeCustom.Enabled = false;
			}

			cePreviewAreaColor.AllowReference = false;
			cePreviewAreaTextColor.AllowReference = false;

			ccbShowBaseThemePropertiesEditor.Visible = false;
		}

		#endregion // Constructor / Destructor

		#region

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int EnableWindow(IntPtr hWnd, int bEnable);

		/// <summary>
		/// Passing 0 to EnableWindow disables the window that just got its handle.
		/// </summary>
		private void RibbonFormHandleCreated(object sender, EventArgs e)
		{
			EnableWindow(((Control)sender).Handle, 0);
		}

		/// <summary>
		/// The chosen radio button decides which list's text goes into the theme locator, and its
		/// string form becomes DesignerData.DesignerThemeName.
		/// </summary>
		void SetTheme()
		{
			if (_rbtThemeCustom.Checked)
				DesignerData.DesignerThemeName = new C1ThemeLocator(C1ThemeLocator.LocationType.Custom, _cmbThemeCustom.Text).ToString();
			else
				DesignerData.DesignerThemeName = new C1ThemeLocator(C1ThemeLocator.LocationType.BuiltIn, _cmbThemeBuiltIn.Text).ToString();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);

			// Enable Ribbon Forms
			if (!e.Cancel)
			{
				foreach (Form form in ActiveForms)
				{
					C1RibbonForm ribbonForm = form as C1RibbonForm;
					if (ribbonForm != null)
						EnableWindow(ribbonForm.Handle, 1);
				}
			}
		}

		public bool Edit(IWin32Window owner, MainForm mainForm)
		{
			_mainForm = mainForm;

			C1ThemeLocator.LocationType locationType;
			string themeName = new C1ThemeLocator(DesignerData.DesignerThemeName).GetThemeName(out locationType);

			// A custom theme that is not in the custom list leaves SelectedIndex at -1, so the
			// code falls back to treating the name as built-in.
			if (locationType == C1ThemeLocator.LocationType.Custom)
			{
				_cmbThemeCustom.SelectedItem = themeName;
				if (_cmbThemeCustom.SelectedIndex < 0)
					locationType = C1ThemeLocator.LocationType.BuiltIn;
			}

			if (locationType == C1ThemeLocator.LocationType.Custom)
			{
				_rbtThemeCustom.Checked = true;
				_cmbThemeBuiltIn.SelectedIndex = -1;
			}
			else
			{
				_rbtThemeBuiltIn.Checked = true;
				_cmbThemeBuiltIn.SelectedItem = themeName;
				_cmbThemeCustom.SelectedIndex = -1;
			}

			ccbExpandProductNodes.Checked = _mainForm.ExpandProductNodes;

			ccbShowDescription.Checked = _mainForm.ThemeTreeControl.ShowDescription;
			// The order these items are added sets the indexes: 0 is FullName and 1 is
			// FullDisplayName. btnOK_Click reads them back in the same order.
			ccbDescriptionType.Items.Add(Strings.OptionsDialog.FullNameOfSelectedItem);
			ccbDescriptionType.Items.Add(Strings.OptionsDialog.FullDisplayNameOfSelectedItem);
			switch (_mainForm.ThemeTreeControl.DescriptionType)
			{
				case DescriptionType.FullName:
					ccbDescriptionType.SelectedIndex = 0;
					break;
				case DescriptionType.FullDisplayName:
					ccbDescriptionType.SelectedIndex = 1;
					break;
			}

			ccbShowBaseThemePropertiesEditor.Checked = _mainForm.ShowBaseThemePropertiesEditor;

			ccbAutoPreview.Checked = _mainForm.AutoSwitchPreview;
			ccbActivePreview.Checked = _mainForm.ActivePreview;

			// Each color editor gets a link with a Color converter before its Value is set, so the
			// color taken from the main form is handled as a Color.
			cePreviewAreaColor.Link = new SimpleLink(null, null, ValueConverter.Color, null);
			cePreviewAreaColor.Value = _mainForm.PreviewAreaColor;

			cePreviewAreaTextColor.Link = new SimpleLink(null, null, ValueConverter.Color, null);
			cePreviewAreaTextColor.Value = _mainForm.PreviewAreaTextColor;

			return ShowDialog(owner) == DialogResult.OK;
		}

		public static bool DoEdit(IWin32Window owner, MainForm mainForm)
		{
			using (OptionsDialog dialog = new OptionsDialog())
				return dialog.Edit(owner, mainForm);
		}

		#endregion

		#region Theme-related Functions

		private void _cmbThemeBuiltIn_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only a real selection moves the radio button and clears the other list. The event
			// raised when the other list is cleared to -1 then does nothing, which stops the two
			// handlers from calling each other in a loop.
			if (_cmbThemeBuiltIn.SelectedIndex != -1)
			{
				_rbtThemeBuiltIn.Checked = true;
				_cmbThemeCustom.SelectedIndex = -1;
			}
		}

		private void _cmbThemeCustom_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_cmbThemeCustom.SelectedIndex != -1)
			{
				_rbtThemeCustom.Checked = true;
				_cmbThemeBuiltIn.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// The HandleCreated handler is attached only while SetTheme runs, so any ribbon form whose
		/// handle is created during that time comes up disabled. The handler is detached right
		/// after.
		/// </summary>
		private void _btnThemeApply_Click(object sender, EventArgs e)
		{
			// Disable Ribbon Forms
			foreach (Form form in ActiveForms)
			{
				C1RibbonForm ribbonForm = form as C1RibbonForm;
				if (ribbonForm != null)
					ribbonForm.HandleCreated += RibbonFormHandleCreated;
			}

			SetTheme();

			BringToFront();
			
			foreach (Form form in ActiveForms)
			{
				C1RibbonForm ribbonForm = form as C1RibbonForm;
				if (ribbonForm != null)
					ribbonForm.HandleCreated -= RibbonFormHandleCreated;
			}
		}

		#endregion //Theme-related Functions

		private void btnOK_Click(object sender, EventArgs e)
		{
			SetTheme();

			// The casts need non-null Values, which Edit supplies from the main form.
			_mainForm.PreviewAreaColor = (Color)cePreviewAreaColor.Value;
			_mainForm.PreviewAreaTextColor = (Color)cePreviewAreaTextColor.Value;

			_mainForm.ExpandProductNodes = ccbExpandProductNodes.Checked;

            _mainForm.ShowBaseThemePropertiesEditor = ccbShowBaseThemePropertiesEditor.Checked;

			_mainForm.AutoSwitchPreview = ccbAutoPreview.Checked;
			_mainForm.ActivePreview = ccbActivePreview.Checked;

			_mainForm.ThemeTreeControl.ShowDescription = ccbShowDescription.Checked;
			// A SelectedIndex of -1 matches neither case, so DescriptionType is left unchanged.
			switch (ccbDescriptionType.SelectedIndex)
			{
				case 0:
					_mainForm.ThemeTreeControl.DescriptionType = DescriptionType.FullName;
					break;
				case 1:
					_mainForm.ThemeTreeControl.DescriptionType = DescriptionType.FullDisplayName;
					break;
			}

			DialogResult = DialogResult.OK;
		}
	}
}
