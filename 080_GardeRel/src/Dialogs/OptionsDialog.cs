/*
 * Shows a modal options dialog that copies settings from a MainForm into its controls and, on OK,
 * writes them back along with the chosen designer theme. Edit fills the controls from the MainForm
 * and from DesignerData.DesignerThemeName, then returns true only when the dialog ends with OK;
 * DoEdit wraps this in a dialog instance that is disposed afterwards. The change handlers keep the
 * built-in and custom theme lists mutually exclusive. The Apply button sets the theme at once and
 * disables any ribbon form that creates a window handle meanwhile; those forms are enabled again
 * when this dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel.Classes;
using GardeRel.Controls;
using GardeRel.Forms;

namespace GardeRel.Dialogs
{
[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
[SmartAssembly.Attributes.DoNotObfuscateType]
public class OptionsDialog : BaseForm
{
	/// <summary>
	/// Set by Edit and read by btnOK_Click, so Edit must run before OK is pressed.
	/// </summary>
	private MainForm _mainForm;

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Button btnOK;
	private System.Windows.Forms.Button btnCancel;
	private System.Windows.Forms.TabPage tpNotRemoved;
	private System.Windows.Forms.TabControl tcMain;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.Button _btnThemeApply;
	private System.Windows.Forms.RadioButton _rbtThemeCustom;
	private System.Windows.Forms.RadioButton _rbtThemeBuiltIn;
	private System.Windows.Forms.ComboBox _cmbThemeCustom;
	private System.Windows.Forms.ComboBox _cmbThemeBuiltIn;
	private System.Windows.Forms.TabPage tpThemeTree;
	private C1.Win.GaldaZo.C1CheckBox ccbShowBaseThemePropertiesEditor;
	private System.Windows.Forms.TabPage tpPreview;
	private C1.Win.GaldaZo.C1CheckBox ccbExpandProductNodes;
	private C1.Win.GaldaZo.C1CheckBox ccbAutoPreview;
	private C1.Win.GaldaZo.C1CheckBox ccbActivePreview;
	private C1.Win.GaldaZo.C1CheckBox ccbShowDescription;
	private C1.Win.GaldaZo.C1Label c1Label1;
	private C1.Win.GaldaZo.C1ComboBox ccbDescriptionType;
	private GardeRel.Controls.ThemeTree.Editors.ColorEditor cePreviewAreaTextColor;
	private GardeRel.Controls.ThemeTree.Editors.ColorEditor cePreviewAreaColor;
	private C1.Win.GaldaZo.C1Label c1Label3;
	private C1.Win.GaldaZo.C1Label c1Label2;

	/// <summary>
	/// Win32 call: a bEnable of 0 blocks mouse and keyboard input to the window, and a nonzero
	/// value restores it.
	/// </summary>
	[DllImport("user32.dll")]
	public static extern int EnableWindow(IntPtr hWnd, int bEnable);

	/// <summary>Default constructor</summary>
	public OptionsDialog()
	{
		InitializeComponent();

		C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(OptionsDialog));

		_cmbThemeBuiltIn.Items.AddRange(C1ThemeLocator.GetAvailableThemes(C1ThemeLocator.LocationType.BuiltInContent).ToArray());
		_cmbThemeCustom.Items.AddRange(C1ThemeLocator.GetAvailableThemes(C1ThemeLocator.LocationType.DesignerContent).ToArray());
		// When no custom themes are found, the custom radio button and list are disabled, so only
		// a built-in theme can be chosen.
		if (_cmbThemeCustom.Items.Count == 0)
		{
			_cmbThemeCustom.Enabled = false;
			_rbtThemeCustom.Enabled = false;
		}

		cePreviewAreaColor.AllowReference = false;
		cePreviewAreaTextColor.AllowReference = false;
	}

	/// <summary>
	/// Attached only for the duration of _btnThemeApply_Click; the ribbon form stays disabled until
	/// OnFormClosing enables it.
	/// </summary>
	void RibbonFormHandleCreated(object sender, EventArgs e)
	{
		EnableWindow(((Control)sender).Handle, 0); //disable 
	}

	/// <summary>
	/// Takes the text of the list that matches the checked radio button and stores the locator
	/// string for that location.
	/// </summary>
	private void SetTheme()
	{
		if (_rbtThemeCustom.Checked)
			DesignerData.DesignerThemeName = new C1ThemeLocator(C1ThemeLocator.LocationType.DesignerContent, _cmbThemeCustom.Text).ToString();
		else
			DesignerData.DesignerThemeName = new C1ThemeLocator(C1ThemeLocator.LocationType.BuiltInContent, _cmbThemeBuiltIn.Text).ToString();
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		base.OnFormClosing(e);
		// Runs only when closing is not cancelled, and enables every ribbon form in ActiveForms,
		// whether or not it was disabled.
		if (!e.Cancel)
		{
			foreach (Form form in ActiveForms)
			{
				var ribonForm = form as C1.Win.C1Ribbon.C1RibbonForm;
				if (ribonForm != null)
					EnableWindow(ribonForm.Handle, 1); //enable
			}
		}
	}

	public bool Edit(IWin32Window owner, MainForm mainForm)
	{
		_mainForm = mainForm;

		C1ThemeLocator.LocationType locationType = default(C1ThemeLocator.LocationType);
		// GetThemeName parses the stored name and reports its location through the ref argument.
		string o = new C1ThemeLocator(DesignerData.DesignerThemeName).GetThemeName(ref locationType);
		if (locationType == C1ThemeLocator.LocationType.DesignerContent)
		{
			_cmbThemeCustom.SelectedItem = o;
			// If the stored custom theme is not in the list, SelectedIndex stays -1 and the
			// built-in branch is used, which tries the same name in the built-in list.
			if (_cmbThemeCustom.SelectedIndex < 0)
				locationType = C1ThemeLocator.LocationType.BuiltInContent;
		}

		if (locationType == C1ThemeLocator.LocationType.DesignerContent)
		{
			_rbtThemeCustom.Checked = true;
			// Clearing with -1 still fires SelectedIndexChanged, but both handlers ignore -1, so
			// the checked radio button is kept.
			_cmbThemeBuiltIn.SelectedIndex = -1;
		}
		else
		{
			_rbtThemeBuiltIn.Checked = true;
			_cmbThemeBuiltIn.SelectedItem = o;
			_cmbThemeCustom.SelectedIndex = -1;
		}

		ccbExpandProductNodes.Checked = _mainForm.ExpandProductNodes;
		ccbShowDescription.Checked = _mainForm.ThemeTreeControl.ShowDescription; ;

		// Index 0 is FullName and index 1 is FullDisplayName, matching the switch in btnOK_Click;
		// any other DescriptionType leaves nothing selected.
		ccbDescriptionType.Items.Add(Strings.OptionsDialog.FullNameOfSelectedItem);
		ccbDescriptionType.Items.Add(Strings.OptionsDialog.FullDisplayNameOfSelectedItem);
		switch (_mainForm.ThemeTreeControl.DescriptionType)
		{
			case GardeRel.Controls.ThemeTree.DescriptionType.FullName:
				ccbDescriptionType.SelectedIndex = 0;
				break;
			case GardeRel.Controls.ThemeTree.DescriptionType.FullDisplayName:
				ccbDescriptionType.SelectedIndex = 1;
				break;
		}

		ccbShowBaseThemePropertiesEditor.Checked = _mainForm.ShowBaseThemePropertiesEditor;

		ccbAutoPreview.Checked = _mainForm.AutoSwitchPreview;
		ccbActivePreview.Checked = _mainForm.ActivePreview;
		// Each color editor gets a SimpleLink with the Color converter before its Value is
		// assigned.
		cePreviewAreaColor.Link = new GardeRel.Controls.ThemeTree.Editors.SimpleLink(null, null, ValueConverter.Color, null);
		cePreviewAreaColor.Value = _mainForm.PreviewAreaColor;
		cePreviewAreaTextColor.Link = new GardeRel.Controls.ThemeTree.Editors.SimpleLink(null, null, ValueConverter.Color, null);
		cePreviewAreaTextColor.Value = _mainForm.PreviewAreaTextColor;

		// Only btnOK_Click sets OK; the Cancel button's DialogResult, like closing the window,
		// makes this return false.
		return ShowDialog(owner) == System.Windows.Forms.DialogResult.OK;
	}

	public static bool DoEdit(IWin32Window owner, MainForm mainForm)
	{
		// The using disposes the dialog as soon as Edit returns.
		using (OptionsDialog dlg = new OptionsDialog())
			return dlg.Edit(owner, mainForm);
	}


	#region Designer Theme

	private void _cmbThemeBuiltIn_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Ignoring -1 stops the clear made by the other list's handler from switching the radio
		// buttons back.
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

	private void _btnThemeApply_Click(object sender, EventArgs e)
	{
		// The handler is hooked only while SetTheme and BringToFront run, then removed.
		foreach (Form form in ActiveForms)
		{
			var ribonForm = form as C1.Win.C1Ribbon.C1RibbonForm;
			if (ribonForm != null)
				ribonForm.HandleCreated += RibbonFormHandleCreated;
		}

		SetTheme();

		BringToFront();

		foreach (Form form in ActiveForms)
		{
			var ribonForm = form as C1.Win.C1Ribbon.C1RibbonForm;
			if (ribonForm != null)
				ribonForm.HandleCreated -= RibbonFormHandleCreated;
		}
	}
	#endregion

	private void btnOK_Click(object sender, EventArgs e)
	{
		SetTheme();

		// Value is read with .Value, so both color editors must hold a color; an empty editor
		// throws here before any setting is saved.
		_mainForm.PreviewAreaColor = cePreviewAreaColor.Value.Value;
		_mainForm.PreviewAreaTextColor = cePreviewAreaTextColor.Value.Value;

		_mainForm.ExpandProductNodes = ccbExpandProductNodes.Checked;

		_mainForm.ShowBaseThemePropertiesEditor = ccbShowBaseThemePropertiesEditor.Checked;

		_mainForm.AutoSwitchPreview = ccbAutoPreview.Checked;
		_mainForm.ActivePreview = ccbActivePreview.Checked;
		_mainForm.ThemeTreeControl.ShowDescription = ccbShowDescription.Checked;
		// An index of -1 leaves the tree's DescriptionType unchanged.
		switch (ccbDescriptionType.SelectedIndex)
		{
			case 0:
				_mainForm.ThemeTreeControl.DescriptionType = GardeRel.Controls.ThemeTree.DescriptionType.FullName;
				break;
			case 1:
				_mainForm.ThemeTreeControl.DescriptionType = GardeRel.Controls.ThemeTree.DescriptionType.FullDisplayName;
				break;
		}

		// Setting DialogResult closes the modal dialog after all settings have been written, which
		// makes Edit return true.
		DialogResult = DialogResult.OK;
	}

	#region Component Designer generated code

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		btnOK = new System.Windows.Forms.Button();
		btnCancel = new System.Windows.Forms.Button();
		tpNotRemoved = new System.Windows.Forms.TabPage();
		ccbShowBaseThemePropertiesEditor = new C1.Win.GaldaZo.C1CheckBox();
		groupBox1 = new System.Windows.Forms.GroupBox();
		_btnThemeApply = new System.Windows.Forms.Button();
		_rbtThemeCustom = new System.Windows.Forms.RadioButton();
		_rbtThemeBuiltIn = new System.Windows.Forms.RadioButton();
		_cmbThemeCustom = new System.Windows.Forms.ComboBox();
		_cmbThemeBuiltIn = new System.Windows.Forms.ComboBox();
		tcMain = new System.Windows.Forms.TabControl();
		tpThemeTree = new System.Windows.Forms.TabPage();
		c1Label1 = new C1.Win.GaldaZo.C1Label();
		ccbDescriptionType = new C1.Win.GaldaZo.C1ComboBox();
		ccbShowDescription = new C1.Win.GaldaZo.C1CheckBox();
		ccbExpandProductNodes = new C1.Win.GaldaZo.C1CheckBox();
		tpPreview = new System.Windows.Forms.TabPage();
		cePreviewAreaTextColor = new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
		cePreviewAreaColor = new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
		c1Label3 = new C1.Win.GaldaZo.C1Label();
		c1Label2 = new C1.Win.GaldaZo.C1Label();
		ccbActivePreview = new C1.Win.GaldaZo.C1CheckBox();
		ccbAutoPreview = new C1.Win.GaldaZo.C1CheckBox();
		tpNotRemoved.SuspendLayout();
		groupBox1.SuspendLayout();
		tcMain.SuspendLayout();
		tpThemeTree.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)c1Label1).BeginInit();
		((System.ComponentModel.ISupportInitialize)ccbDescriptionType).BeginInit();
		tpPreview.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)cePreviewAreaTextColor).BeginInit();
		((System.ComponentModel.ISupportInitialize)cePreviewAreaColor).BeginInit();
		((System.ComponentModel.ISupportInitialize)c1Label3).BeginInit();
		((System.ComponentModel.ISupportInitialize)c1Label2).BeginInit();
		SuspendLayout();
		//
		// btnOK
		//
		btnOK.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
		btnOK.Location = new System.Drawing.Point(416, 321);
		btnOK.Name = "btnOK";
		btnOK.Size = new System.Drawing.Size(75, 23);
		btnOK.TabIndex = 1;
		btnOK.Text = "OK";
		btnOK.UseVisualStyleBackColor = true;
		btnOK.Click += new System.EventHandler(this.btnOK_Click);
		//
		// btnCancel
		//
		btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
		btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		btnCancel.Location = new System.Drawing.Point(497, 321);
		btnCancel.Name = "btnCancel";
		btnCancel.Size = new System.Drawing.Size(75, 23);
		btnCancel.TabIndex = 2;
		btnCancel.Text = "Cancel";
		btnCancel.UseVisualStyleBackColor = true;
		//
		// tpNotRemoved
		//
		tpNotRemoved.Controls.Add(ccbShowBaseThemePropertiesEditor);
		tpNotRemoved.Controls.Add(groupBox1);
		tpNotRemoved.Location = new System.Drawing.Point(4, 22);
		tpNotRemoved.Name = "tpNotRemoved";
		tpNotRemoved.Padding = new System.Windows.Forms.Padding(3);
		tpNotRemoved.Size = new System.Drawing.Size(552, 277);
		tpNotRemoved.TabIndex = 0;
		tpNotRemoved.Text = "General";
		tpNotRemoved.UseVisualStyleBackColor = true;
		//
		// ccbShowBaseThemePropertiesEditor
		//
		ccbShowBaseThemePropertiesEditor.AutoSize = true;
		ccbShowBaseThemePropertiesEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
		ccbShowBaseThemePropertiesEditor.Location = new System.Drawing.Point(6, 127);
		ccbShowBaseThemePropertiesEditor.Name = "ccbShowBaseThemePropertiesEditor";
		ccbShowBaseThemePropertiesEditor.Size = new System.Drawing.Size(225, 17);
		ccbShowBaseThemePropertiesEditor.TabIndex = 1;
		ccbShowBaseThemePropertiesEditor.Text = "Show Base Theme Properties (BTP) editor";
		ccbShowBaseThemePropertiesEditor.Value = null;
		//
		// groupBox1
		//
		groupBox1.Controls.Add(_btnThemeApply);
		groupBox1.Controls.Add(_rbtThemeCustom);
		groupBox1.Controls.Add(_rbtThemeBuiltIn);
		groupBox1.Controls.Add(_cmbThemeCustom);
		groupBox1.Controls.Add(_cmbThemeBuiltIn);
		groupBox1.Location = new System.Drawing.Point(6, 6);
		groupBox1.Name = "groupBox1";
		groupBox1.Size = new System.Drawing.Size(393, 104);
		groupBox1.TabIndex = 0;
		groupBox1.TabStop = false;
		groupBox1.Text = "Designer Theme";
		//
		// _btnThemeApply
		//
		_btnThemeApply.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
		_btnThemeApply.Location = new System.Drawing.Point(228, 72);
		_btnThemeApply.Name = "_btnThemeApply";
		_btnThemeApply.Size = new System.Drawing.Size(159, 23);
		_btnThemeApply.TabIndex = 4;
		_btnThemeApply.Text = "Apply (cannot be undone)";
		_btnThemeApply.UseVisualStyleBackColor = true;
		_btnThemeApply.Click += new System.EventHandler(this._btnThemeApply_Click);
		//
		// _rbtThemeCustom
		//
		_rbtThemeCustom.AutoSize = true;
		_rbtThemeCustom.Location = new System.Drawing.Point(6, 46);
		_rbtThemeCustom.Name = "_rbtThemeCustom";
		_rbtThemeCustom.Size = new System.Drawing.Size(95, 17);
		_rbtThemeCustom.TabIndex = 2;
		_rbtThemeCustom.TabStop = true;
		_rbtThemeCustom.Text = "Themes folder:";
		_rbtThemeCustom.UseVisualStyleBackColor = true;
		//
		// _rbtThemeBuiltIn
		//
		_rbtThemeBuiltIn.AutoSize = true;
		_rbtThemeBuiltIn.Location = new System.Drawing.Point(6, 19);
		_rbtThemeBuiltIn.Name = "_rbtThemeBuiltIn";
		_rbtThemeBuiltIn.Size = new System.Drawing.Size(59, 17);
		_rbtThemeBuiltIn.TabIndex = 0;
		_rbtThemeBuiltIn.TabStop = true;
		_rbtThemeBuiltIn.Text = "Built in:";
		_rbtThemeBuiltIn.UseVisualStyleBackColor = true;
		//
		// _cmbThemeCustom
		//
		_cmbThemeCustom.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
		_cmbThemeCustom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		_cmbThemeCustom.FormattingEnabled = true;
		_cmbThemeCustom.Location = new System.Drawing.Point(129, 45);
		_cmbThemeCustom.Name = "_cmbThemeCustom";
		_cmbThemeCustom.Size = new System.Drawing.Size(258, 21);
		_cmbThemeCustom.TabIndex = 3;
		_cmbThemeCustom.SelectedIndexChanged += new System.EventHandler(this._cmbThemeCustom_SelectedIndexChanged);
		//
		// _cmbThemeBuiltIn
		//
		_cmbThemeBuiltIn.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
		_cmbThemeBuiltIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		_cmbThemeBuiltIn.FormattingEnabled = true;
		_cmbThemeBuiltIn.Location = new System.Drawing.Point(129, 18);
		_cmbThemeBuiltIn.Name = "_cmbThemeBuiltIn";
		_cmbThemeBuiltIn.Size = new System.Drawing.Size(258, 21);
		_cmbThemeBuiltIn.TabIndex = 1;
		_cmbThemeBuiltIn.SelectedIndexChanged += new System.EventHandler(this._cmbThemeBuiltIn_SelectedIndexChanged);
		//
		// tcMain
		//
		tcMain.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
					| System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
		tcMain.Controls.Add(tpNotRemoved);
		tcMain.Controls.Add(tpThemeTree);
		tcMain.Controls.Add(tpPreview);
		tcMain.Location = new System.Drawing.Point(12, 12);
		tcMain.Name = "tcMain";
		tcMain.SelectedIndex = 0;
		tcMain.Size = new System.Drawing.Size(560, 303);
		tcMain.TabIndex = 0;
		//
		// tpThemeTree
		//
		tpThemeTree.Controls.Add(c1Label1);
		tpThemeTree.Controls.Add(ccbDescriptionType);
		tpThemeTree.Controls.Add(ccbShowDescription);
		tpThemeTree.Controls.Add(ccbExpandProductNodes);
		tpThemeTree.Location = new System.Drawing.Point(4, 22);
		tpThemeTree.Name = "tpThemeTree";
		tpThemeTree.Padding = new System.Windows.Forms.Padding(3);
		tpThemeTree.Size = new System.Drawing.Size(552, 277);
		tpThemeTree.TabIndex = 1;
		tpThemeTree.Text = "Theme Tree";
		tpThemeTree.UseVisualStyleBackColor = true;
		//
		// c1Label1
		//
		c1Label1.AutoSize = true;
		c1Label1.BorderStyle = System.Windows.Forms.BorderStyle.None;
		c1Label1.Location = new System.Drawing.Point(6, 55);
		c1Label1.Name = "c1Label1";
		c1Label1.Size = new System.Drawing.Size(102, 13);
		c1Label1.TabIndex = 3;
		c1Label1.Tag = null;
		c1Label1.Text = "Show in description:";
		c1Label1.TextDetached = true;
		//
		// ccbDescriptionType
		//
		ccbDescriptionType.AutoOpen = false;
		ccbDescriptionType.Cursor = System.Windows.Forms.Cursors.Arrow;
		ccbDescriptionType.DropDownStyle = C1.Win.GaldaZo.DropDownStyle.ListBox;
		ccbDescriptionType.GapHeight = 0;
		ccbDescriptionType.ImagePadding = new System.Windows.Forms.Padding(0);
		ccbDescriptionType.ItemsDisplayMember = "";
		ccbDescriptionType.ItemsValueMember = "";
		ccbDescriptionType.Location = new System.Drawing.Point(114, 52);
		ccbDescriptionType.Name = "ccbDescriptionType";
		ccbDescriptionType.Size = new System.Drawing.Size(194, 18);
		ccbDescriptionType.Style.DefaultItemForeColor = System.Drawing.Color.Black;
		ccbDescriptionType.Style.DropDownBackColor = System.Drawing.Color.FromArgb(253, 250, 255);
		ccbDescriptionType.Style.DropDownBorderColor = System.Drawing.Color.FromArgb(111, 112, 116);
		ccbDescriptionType.Style.HotItemBackColor = System.Drawing.Color.Transparent;
		ccbDescriptionType.Style.HotItemBorderColor = System.Drawing.Color.FromArgb(255, 189, 105);
		ccbDescriptionType.Style.HotItemForeColor = System.Drawing.Color.Black;
		ccbDescriptionType.TabIndex = 2;
		ccbDescriptionType.Tag = null;
		//
		// ccbShowDescription
		//
		ccbShowDescription.AutoSize = true;
		ccbShowDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
		ccbShowDescription.Location = new System.Drawing.Point(6, 29);
		ccbShowDescription.Name = "ccbShowDescription";
		ccbShowDescription.Size = new System.Drawing.Size(107, 17);
		ccbShowDescription.TabIndex = 1;
		ccbShowDescription.Text = "Show description";
		ccbShowDescription.Value = null;
		//
		// ccbExpandProductNodes
		//
		ccbExpandProductNodes.AutoSize = true;
		ccbExpandProductNodes.BorderStyle = System.Windows.Forms.BorderStyle.None;
		ccbExpandProductNodes.Location = new System.Drawing.Point(6, 6);
		ccbExpandProductNodes.Name = "ccbExpandProductNodes";
		ccbExpandProductNodes.Size = new System.Drawing.Size(267, 17);
		ccbExpandProductNodes.TabIndex = 0;
		ccbExpandProductNodes.Text = "Expand product nodes when opening a new theme";
		ccbExpandProductNodes.Value = null;
		//
		// tpPreview
		//
		tpPreview.Controls.Add(cePreviewAreaTextColor);
		tpPreview.Controls.Add(cePreviewAreaColor);
		tpPreview.Controls.Add(c1Label3);
		tpPreview.Controls.Add(c1Label2);
		tpPreview.Controls.Add(ccbActivePreview);
		tpPreview.Controls.Add(ccbAutoPreview);
		tpPreview.Location = new System.Drawing.Point(4, 22);
		tpPreview.Name = "tpPreview";
		tpPreview.Padding = new System.Windows.Forms.Padding(3);
		tpPreview.Size = new System.Drawing.Size(552, 277);
		tpPreview.TabIndex = 2;
		tpPreview.Text = "Preview";
		tpPreview.UseVisualStyleBackColor = true;
		//
		// cePreviewAreaTextColor
		//
		cePreviewAreaTextColor.AcceptsTab = true;
		cePreviewAreaTextColor.AutoOpen = false;
		cePreviewAreaTextColor.ImagePadding = new System.Windows.Forms.Padding(0);
		cePreviewAreaTextColor.Location = new System.Drawing.Point(159, 76);
		cePreviewAreaTextColor.Name = "cePreviewAreaTextColor";
		cePreviewAreaTextColor.Size = new System.Drawing.Size(200, 18);
		cePreviewAreaTextColor.TabIndex = 5;
		cePreviewAreaTextColor.Tag = null;
		//
		// cePreviewAreaColor
		//
		cePreviewAreaColor.AcceptsTab = true;
		cePreviewAreaColor.AutoOpen = false;
		cePreviewAreaColor.ImagePadding = new System.Windows.Forms.Padding(0);
		cePreviewAreaColor.Location = new System.Drawing.Point(159, 52);
		cePreviewAreaColor.Name = "cePreviewAreaColor";
		cePreviewAreaColor.Size = new System.Drawing.Size(200, 18);
		cePreviewAreaColor.TabIndex = 4;
		cePreviewAreaColor.Tag = null;
		//
		// c1Label3
		//
		c1Label3.BorderStyle = System.Windows.Forms.BorderStyle.None;
		c1Label3.Location = new System.Drawing.Point(6, 79);
		c1Label3.Name = "c1Label3";
		c1Label3.Size = new System.Drawing.Size(147, 13);
		c1Label3.TabIndex = 3;
		c1Label3.Tag = null;
		c1Label3.Text = "Preview area text color:";
		c1Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		c1Label3.TextDetached = true;
		//
		// c1Label2
		//
		c1Label2.BorderStyle = System.Windows.Forms.BorderStyle.None;
		c1Label2.Location = new System.Drawing.Point(6, 55);
		c1Label2.Name = "c1Label2";
		c1Label2.Size = new System.Drawing.Size(147, 13);
		c1Label2.TabIndex = 2;
		c1Label2.Tag = null;
		c1Label2.Text = "Preview area color:";
		c1Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		c1Label2.TextDetached = true;
		//
		// ccbActivePreview
		//
		ccbActivePreview.AutoSize = true;
		ccbActivePreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
		ccbActivePreview.Location = new System.Drawing.Point(6, 29);
		ccbActivePreview.Name = "ccbActivePreview";
		ccbActivePreview.Size = new System.Drawing.Size(374, 17);
		ccbActivePreview.TabIndex = 1;
		ccbActivePreview.Text = "Highlight control under the mouse, jump to it on Ctrl+Click (Active Preview)";
		ccbActivePreview.Value = null;
		//
		// ccbAutoPreview
		//
		ccbAutoPreview.AutoSize = true;
		ccbAutoPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
		ccbAutoPreview.Location = new System.Drawing.Point(6, 6);
		ccbAutoPreview.Name = "ccbAutoPreview";
		ccbAutoPreview.Size = new System.Drawing.Size(353, 17);
		ccbAutoPreview.TabIndex = 0;
		ccbAutoPreview.Text = "Automatically show preview for the product selected in the theme tree";
		ccbAutoPreview.Value = null;
		//
		// OptionsDialog
		//
		AcceptButton = btnOK;
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		CancelButton = btnCancel;
		ClientSize = new System.Drawing.Size(584, 356);
		Controls.Add(btnCancel);
		Controls.Add(btnOK);
		Controls.Add(tcMain);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "OptionsDialog";
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		Text = "Options";
		tpNotRemoved.ResumeLayout(false);
		tpNotRemoved.PerformLayout();
		groupBox1.ResumeLayout(false);
		groupBox1.PerformLayout();
		tcMain.ResumeLayout(false);
		tpThemeTree.ResumeLayout(false);
		tpThemeTree.PerformLayout();
		((System.ComponentModel.ISupportInitialize)c1Label1).EndInit();
		((System.ComponentModel.ISupportInitialize)ccbDescriptionType).EndInit();
		tpPreview.ResumeLayout(false);
		tpPreview.PerformLayout();
		((System.ComponentModel.ISupportInitialize)cePreviewAreaTextColor).EndInit();
		((System.ComponentModel.ISupportInitialize)cePreviewAreaColor).EndInit();
		((System.ComponentModel.ISupportInitialize)c1Label3).EndInit();
		((System.ComponentModel.ISupportInitialize)c1Label2).EndInit();
		ResumeLayout(false);
	}
	#endregion
}
}
