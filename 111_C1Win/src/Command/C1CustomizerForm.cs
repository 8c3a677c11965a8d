/*
 * Runs a dialog for customizing the toolbars, command categories and menu options that a
 * CustomizerAddIn owner exposes. CompleteInit must attach the owner before the form loads. OnLoad
 * then fills the toolbar, category and menu lists from the owner and from a CalviNixHolder copy of
 * its commands, and OnClosed reports that customization has finished and detaches. Most change
 * handlers return early until _loaded is set, so controls filled during load do not write their
 * values back. Edits apply at once to the owner's toolbars and holder, and Cancel rolls them back
 * by reassigning the layout string saved at load.
 */
using C1.Win.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// Toolbar customization dialog.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]	
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class C1CustomizerForm : Form
	{
		/// <summary>
		/// Scan cursor shared by FindFirst and FindNext: the index just past the last match, where
		/// the next FindNext call resumes.
		/// </summary>
		int	_curindex=-1;
		/// <summary>
		/// Holder layout captured in OnLoad; Cancel assigns it back to undo the edits made while
		/// the dialog was open.
		/// </summary>
		string	_startLayout = string.Empty;

		public C1CustomizerForm()
		{
			InitializeComponent();
			// Working copy of the owner's commands. CompleteInit fills it, and the commands list,
			// the category search and the menu list all read from it.
			_copyholder = new CalviNixHolder(true);
			_commandsList = new C1ToolBar(true);
			_commandsList.ButtonLayoutVert = ButtonLayoutEnum.TextOnRight;
			_commandsList.ButtonLookEnforceVert = true;
			_commandsList.ButtonLookHorz = ButtonLookFlags.TextAndImage;
			_commandsList.ButtonLookVert = ButtonLookFlags.TextAndImage;
			_commandsList.Dock = DockStyle.Fill;
			_commandsList.Name = "CommandsList";
			_commandsList.AutoSize = true;
			_commandsList.Horizontal = false;
			_commandsList.ButtonAlign = StringAlignment.Near;
			_commandsList.AllowDrop = false;
			((IBarInternal)_commandsList).CustomizeMode = true;
			m_commandsPanel.Controls.Add(_commandsList);
			// Runs after the commands list has been added to its panel, so localization sees every
			// control built so far.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Localization.DesignStrings), this, typeof(C1CustomizerForm));
		}

		/// <summary>
		/// Must run before the form loads, because OnLoad does nothing while _owner is null. The
		/// copy holder is filled before it is handed to the commands list, so the list receives an
		/// already filled holder.
		/// </summary>
		internal void CompleteInit(CustomizerAddIn owner)
		{
			_owner = owner;
			_owner.OwnerForm.AddOwnedForm(this);
			_owner.FillCopyHolder(_copyholder, null);
			_uistrings = _owner.UIStrings;

			((IBarInternal)_commandsList).SetHolderAndMasterForm(_copyholder, this);
			m_btnSave.Enabled = _owner.CanSaveRestore;
			m_btnRestore.Enabled = _owner.CanSaveRestore;
			m_btnNew.Enabled = _owner.CanAddNew;
			m_chkCustomizeButton.Enabled = m_toolbarsList.Items.Count > 0;
			m_grpVisualStyle.Visible = false;
		}

		public Form OwnerForm
		{
			get
			{
				// Null until CompleteInit has attached an owner.
				if (_owner != null) 
					return _owner.OwnerForm;
				else
					return null;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{                  
			base.Dispose( disposing );
		}
			
		private void InitializeComponent()
		{
			this.m_tabPages = new System.Windows.Forms.TabControl();
			this.m_tabToolbars = new System.Windows.Forms.TabPage();
			this.m_grpButtonAlign = new System.Windows.Forms.GroupBox();
			this.m_alignFar = new System.Windows.Forms.RadioButton();
			this.m_alignCenter = new System.Windows.Forms.RadioButton();
			this.m_alignNear = new System.Windows.Forms.RadioButton();
			this.m_chkCustomizeButton = new System.Windows.Forms.CheckBox();
			this.m_btnRename = new System.Windows.Forms.Button();
			this.m_grpButtonLayout = new System.Windows.Forms.GroupBox();
			this.m_textBelow = new System.Windows.Forms.RadioButton();
			this.m_textAbove = new System.Windows.Forms.RadioButton();
			this.m_textOnRight = new System.Windows.Forms.RadioButton();
			this.m_textOnLeft = new System.Windows.Forms.RadioButton();
			this.m_grpButtonLook = new System.Windows.Forms.GroupBox();
			this.m_textAndImage = new System.Windows.Forms.RadioButton();
			this.m_textOnly = new System.Windows.Forms.RadioButton();
			this.m_imageOnly = new System.Windows.Forms.RadioButton();
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.m_btnNew = new System.Windows.Forms.Button();
			this.m_toolbarsList = new System.Windows.Forms.CheckedListBox();
			this.m_tabCommands = new System.Windows.Forms.TabPage();
			this.m_lblCommandsHelp = new System.Windows.Forms.Label();
			this.m_commandsParentPanel = new System.Windows.Forms.Panel();
			this.m_commandsPanel = new System.Windows.Forms.Panel();
			this.m_grpDescription = new System.Windows.Forms.GroupBox();
			this.m_lblDescription = new System.Windows.Forms.Label();
			this.m_lblCommands = new System.Windows.Forms.Label();
			this.m_lblCategories = new System.Windows.Forms.Label();
			this.m_categoriesList = new System.Windows.Forms.ListBox();
			this.m_tabOptions = new System.Windows.Forms.TabPage();
			this.m_menuList = new System.Windows.Forms.CheckedListBox();
			this.m_updownThreshold = new System.Windows.Forms.NumericUpDown();
			this.m_lblRecentThreshold = new System.Windows.Forms.Label();
			this.m_grpColorFont = new System.Windows.Forms.GroupBox();
			this.m_btnFont = new System.Windows.Forms.Button();
			this.m_btnBackColor = new System.Windows.Forms.Button();
			this.m_btnForeColor = new System.Windows.Forms.Button();
			this.m_chkSmooth = new System.Windows.Forms.CheckBox();
			this.m_grpVisualStyle = new System.Windows.Forms.GroupBox();
			this.m_comboStyle = new System.Windows.Forms.ComboBox();
			this.m_lblHideOldLinks = new System.Windows.Forms.Label();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnSave = new System.Windows.Forms.Button();
			this.m_btnRestore = new System.Windows.Forms.Button();
			this.m_statusBar = new System.Windows.Forms.StatusStrip();
			this.m_statusText = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_btnReset = new System.Windows.Forms.Button();
			this.m_fontDialog = new System.Windows.Forms.FontDialog();
			this.m_colorDialog = new System.Windows.Forms.ColorDialog();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_tabPages.SuspendLayout();
			this.m_tabToolbars.SuspendLayout();
			this.m_grpButtonAlign.SuspendLayout();
			this.m_grpButtonLayout.SuspendLayout();
			this.m_grpButtonLook.SuspendLayout();
			this.m_tabCommands.SuspendLayout();
			this.m_commandsParentPanel.SuspendLayout();
			this.m_grpDescription.SuspendLayout();
			this.m_tabOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_updownThreshold)).BeginInit();
			this.m_grpColorFont.SuspendLayout();
			this.m_grpVisualStyle.SuspendLayout();
			this.m_statusBar.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tabPages
			// 
			this.m_tabPages.Controls.Add(this.m_tabToolbars);
			this.m_tabPages.Controls.Add(this.m_tabCommands);
			this.m_tabPages.Controls.Add(this.m_tabOptions);
			this.m_tabPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tabPages.Location = new System.Drawing.Point(0, 0);
			this.m_tabPages.Name = "m_tabPages";
			this.m_tabPages.SelectedIndex = 0;
			this.m_tabPages.Size = new System.Drawing.Size(461, 342);
			this.m_tabPages.TabIndex = 0;
			// 
			// m_tabToolbars
			// 
			this.m_tabToolbars.AutoScroll = true;
			this.m_tabToolbars.Controls.Add(this.m_grpButtonAlign);
			this.m_tabToolbars.Controls.Add(this.m_chkCustomizeButton);
			this.m_tabToolbars.Controls.Add(this.m_btnRename);
			this.m_tabToolbars.Controls.Add(this.m_grpButtonLayout);
			this.m_tabToolbars.Controls.Add(this.m_grpButtonLook);
			this.m_tabToolbars.Controls.Add(this.m_btnDelete);
			this.m_tabToolbars.Controls.Add(this.m_btnNew);
			this.m_tabToolbars.Controls.Add(this.m_toolbarsList);
			this.m_tabToolbars.Location = new System.Drawing.Point(4, 26);
			this.m_tabToolbars.Name = "m_tabToolbars";
			this.m_tabToolbars.Size = new System.Drawing.Size(453, 312);
			this.m_tabToolbars.TabIndex = 0;
			this.m_tabToolbars.Text = "Toolbars";
			// 
			// m_grpButtonAlign
			// 
			this.m_grpButtonAlign.Controls.Add(this.m_alignFar);
			this.m_grpButtonAlign.Controls.Add(this.m_alignCenter);
			this.m_grpButtonAlign.Controls.Add(this.m_alignNear);
			this.m_grpButtonAlign.Location = new System.Drawing.Point(264, 196);
			this.m_grpButtonAlign.Name = "m_grpButtonAlign";
			this.m_grpButtonAlign.Size = new System.Drawing.Size(164, 82);
			this.m_grpButtonAlign.TabIndex = 3;
			this.m_grpButtonAlign.TabStop = false;
			this.m_grpButtonAlign.Text = "Button Align";
			// 
			// m_alignFar
			// 
			this.m_alignFar.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_alignFar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_alignFar.Location = new System.Drawing.Point(9, 61);
			this.m_alignFar.Name = "m_alignFar";
			this.m_alignFar.Size = new System.Drawing.Size(149, 22);
			this.m_alignFar.TabIndex = 2;
			this.m_alignFar.Text = "Far";
			this.m_alignFar.CheckedChanged += new System.EventHandler(this.m_alignFar_CheckedChanged);
			// 
			// m_alignCenter
			// 
			this.m_alignCenter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_alignCenter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_alignCenter.Location = new System.Drawing.Point(9, 39);
			this.m_alignCenter.Name = "m_alignCenter";
			this.m_alignCenter.Size = new System.Drawing.Size(149, 22);
			this.m_alignCenter.TabIndex = 1;
			this.m_alignCenter.Text = "Center";
			this.m_alignCenter.CheckedChanged += new System.EventHandler(this.m_alignCenter_CheckedChanged);
			// 
			// m_alignNear
			// 
			this.m_alignNear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_alignNear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_alignNear.Location = new System.Drawing.Point(9, 17);
			this.m_alignNear.Name = "m_alignNear";
			this.m_alignNear.Size = new System.Drawing.Size(149, 22);
			this.m_alignNear.TabIndex = 0;
			this.m_alignNear.Text = "Near";
			this.m_alignNear.CheckedChanged += new System.EventHandler(this.m_alignNear_CheckedChanged);
			// 
			// m_chkCustomizeButton
			// 
			this.m_chkCustomizeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkCustomizeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_chkCustomizeButton.Location = new System.Drawing.Point(8, 226);
			this.m_chkCustomizeButton.Name = "m_chkCustomizeButton";
			this.m_chkCustomizeButton.Size = new System.Drawing.Size(152, 16);
			this.m_chkCustomizeButton.TabIndex = 4;
			this.m_chkCustomizeButton.Text = "Customize Button";
			this.m_chkCustomizeButton.CheckedChanged += new System.EventHandler(this.chkCust_CheckedChanged);
			// 
			// m_btnRename
			// 
			this.m_btnRename.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnRename.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnRename.Location = new System.Drawing.Point(88, 255);
			this.m_btnRename.Name = "m_btnRename";
			this.m_btnRename.Size = new System.Drawing.Size(73, 23);
			this.m_btnRename.TabIndex = 6;
			this.m_btnRename.Text = "Rename";
			this.m_btnRename.Click += new System.EventHandler(this.m_btnRename_Click);
			// 
			// m_grpButtonLayout
			// 
			this.m_grpButtonLayout.Controls.Add(this.m_textBelow);
			this.m_grpButtonLayout.Controls.Add(this.m_textAbove);
			this.m_grpButtonLayout.Controls.Add(this.m_textOnRight);
			this.m_grpButtonLayout.Controls.Add(this.m_textOnLeft);
			this.m_grpButtonLayout.Enabled = false;
			this.m_grpButtonLayout.Location = new System.Drawing.Point(264, 88);
			this.m_grpButtonLayout.Name = "m_grpButtonLayout";
			this.m_grpButtonLayout.Size = new System.Drawing.Size(164, 109);
			this.m_grpButtonLayout.TabIndex = 2;
			this.m_grpButtonLayout.TabStop = false;
			this.m_grpButtonLayout.Text = "Button Layout";
			// 
			// m_textBelow
			// 
			this.m_textBelow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textBelow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textBelow.Location = new System.Drawing.Point(9, 84);
			this.m_textBelow.Name = "m_textBelow";
			this.m_textBelow.Size = new System.Drawing.Size(149, 22);
			this.m_textBelow.TabIndex = 3;
			this.m_textBelow.Text = "Text Below";
			this.m_textBelow.CheckedChanged += new System.EventHandler(this.m_textBelow_CheckedChanged);
			// 
			// m_textAbove
			// 
			this.m_textAbove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textAbove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textAbove.Location = new System.Drawing.Point(9, 62);
			this.m_textAbove.Name = "m_textAbove";
			this.m_textAbove.Size = new System.Drawing.Size(149, 22);
			this.m_textAbove.TabIndex = 2;
			this.m_textAbove.Text = "Text Above";
			this.m_textAbove.CheckedChanged += new System.EventHandler(this.m_textAbove_CheckedChanged);
			// 
			// m_textOnRight
			// 
			this.m_textOnRight.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textOnRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textOnRight.Location = new System.Drawing.Point(9, 40);
			this.m_textOnRight.Name = "m_textOnRight";
			this.m_textOnRight.Size = new System.Drawing.Size(149, 22);
			this.m_textOnRight.TabIndex = 1;
			this.m_textOnRight.Text = "Text on Right";
			this.m_textOnRight.CheckedChanged += new System.EventHandler(this.m_textOnRight_CheckedChanged);
			// 
			// m_textOnLeft
			// 
			this.m_textOnLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textOnLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textOnLeft.Location = new System.Drawing.Point(9, 18);
			this.m_textOnLeft.Name = "m_textOnLeft";
			this.m_textOnLeft.Size = new System.Drawing.Size(149, 22);
			this.m_textOnLeft.TabIndex = 0;
			this.m_textOnLeft.Text = "Text on Left";
			this.m_textOnLeft.CheckedChanged += new System.EventHandler(this.m_textOnLeft_CheckedChanged);
			// 
			// m_grpButtonLook
			// 
			this.m_grpButtonLook.Controls.Add(this.m_textAndImage);
			this.m_grpButtonLook.Controls.Add(this.m_textOnly);
			this.m_grpButtonLook.Controls.Add(this.m_imageOnly);
			this.m_grpButtonLook.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpButtonLook.Location = new System.Drawing.Point(264, 3);
			this.m_grpButtonLook.Name = "m_grpButtonLook";
			this.m_grpButtonLook.Size = new System.Drawing.Size(164, 83);
			this.m_grpButtonLook.TabIndex = 1;
			this.m_grpButtonLook.TabStop = false;
			this.m_grpButtonLook.Text = "Button Look";
			// 
			// m_textAndImage
			// 
			this.m_textAndImage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textAndImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textAndImage.Location = new System.Drawing.Point(9, 61);
			this.m_textAndImage.Name = "m_textAndImage";
			this.m_textAndImage.Size = new System.Drawing.Size(149, 22);
			this.m_textAndImage.TabIndex = 2;
			this.m_textAndImage.Text = "Text and Image";
			this.m_textAndImage.CheckedChanged += new System.EventHandler(this.m_textAndImage_CheckedChanged);
			// 
			// m_textOnly
			// 
			this.m_textOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textOnly.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textOnly.Location = new System.Drawing.Point(9, 39);
			this.m_textOnly.Name = "m_textOnly";
			this.m_textOnly.Size = new System.Drawing.Size(149, 22);
			this.m_textOnly.TabIndex = 1;
			this.m_textOnly.Text = "Text Only";
			this.m_textOnly.CheckedChanged += new System.EventHandler(this.m_textOnly_CheckedChanged);
			// 
			// m_imageOnly
			// 
			this.m_imageOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_imageOnly.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_imageOnly.Location = new System.Drawing.Point(9, 17);
			this.m_imageOnly.Name = "m_imageOnly";
			this.m_imageOnly.Size = new System.Drawing.Size(149, 22);
			this.m_imageOnly.TabIndex = 0;
			this.m_imageOnly.Text = "Image Only";
			this.m_imageOnly.CheckedChanged += new System.EventHandler(this.m_imageOnly_CheckedChanged);
			// 
			// m_btnDelete
			// 
			this.m_btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnDelete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnDelete.Location = new System.Drawing.Point(168, 255);
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.Size = new System.Drawing.Size(73, 23);
			this.m_btnDelete.TabIndex = 7;
			this.m_btnDelete.Text = "Delete";
			this.m_btnDelete.Click += new System.EventHandler(this.m_btnDelete_Click);
			// 
			// m_btnNew
			// 
			this.m_btnNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnNew.Location = new System.Drawing.Point(8, 255);
			this.m_btnNew.Name = "m_btnNew";
			this.m_btnNew.Size = new System.Drawing.Size(73, 23);
			this.m_btnNew.TabIndex = 5;
			this.m_btnNew.Text = "New";
			this.m_btnNew.Click += new System.EventHandler(this.m_btnNew_Click);
			// 
			// m_toolbarsList
			// 
			this.m_toolbarsList.Location = new System.Drawing.Point(8, 8);
			this.m_toolbarsList.Name = "m_toolbarsList";
			this.m_toolbarsList.Size = new System.Drawing.Size(232, 204);
			this.m_toolbarsList.TabIndex = 0;
			this.m_toolbarsList.SelectedIndexChanged += new System.EventHandler(this.ToolbarList_SelectedIndexChanged);
			// 
			// m_tabCommands
			// 
			this.m_tabCommands.Controls.Add(this.m_lblCommandsHelp);
			this.m_tabCommands.Controls.Add(this.m_commandsParentPanel);
			this.m_tabCommands.Controls.Add(this.m_grpDescription);
			this.m_tabCommands.Controls.Add(this.m_lblCommands);
			this.m_tabCommands.Controls.Add(this.m_lblCategories);
			this.m_tabCommands.Controls.Add(this.m_categoriesList);
			this.m_tabCommands.Location = new System.Drawing.Point(4, 26);
			this.m_tabCommands.Name = "m_tabCommands";
			this.m_tabCommands.Size = new System.Drawing.Size(453, 312);
			this.m_tabCommands.TabIndex = 1;
			this.m_tabCommands.Text = "Commands";
			// 
			// m_lblCommandsHelp
			// 
			this.m_lblCommandsHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblCommandsHelp.Location = new System.Drawing.Point(8, 6);
			this.m_lblCommandsHelp.Name = "m_lblCommandsHelp";
			this.m_lblCommandsHelp.Size = new System.Drawing.Size(432, 46);
			this.m_lblCommandsHelp.TabIndex = 6;
			this.m_lblCommandsHelp.Text = "To add a command to a toolbar: select a category and drag the command out of this" +
    " dialog box to the toolbar";
			// 
			// m_commandsParentPanel
			// 
			this.m_commandsParentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_commandsParentPanel.AutoScroll = true;
			this.m_commandsParentPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_commandsParentPanel.Controls.Add(this.m_commandsPanel);
			this.m_commandsParentPanel.Location = new System.Drawing.Point(176, 82);
			this.m_commandsParentPanel.Name = "m_commandsParentPanel";
			this.m_commandsParentPanel.Size = new System.Drawing.Size(264, 174);
			this.m_commandsParentPanel.TabIndex = 5;
			// 
			// m_commandsPanel
			// 
			this.m_commandsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_commandsPanel.Location = new System.Drawing.Point(0, 0);
			this.m_commandsPanel.Name = "m_commandsPanel";
			this.m_commandsPanel.Size = new System.Drawing.Size(171, 1000);
			this.m_commandsPanel.TabIndex = 0;
			// 
			// m_grpDescription
			// 
			this.m_grpDescription.Controls.Add(this.m_lblDescription);
			this.m_grpDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_grpDescription.Location = new System.Drawing.Point(0, 263);
			this.m_grpDescription.Name = "m_grpDescription";
			this.m_grpDescription.Size = new System.Drawing.Size(453, 49);
			this.m_grpDescription.TabIndex = 4;
			this.m_grpDescription.TabStop = false;
			this.m_grpDescription.Text = "Description";
			// 
			// m_lblDescription
			// 
			this.m_lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblDescription.Location = new System.Drawing.Point(3, 21);
			this.m_lblDescription.Name = "m_lblDescription";
			this.m_lblDescription.Size = new System.Drawing.Size(447, 25);
			this.m_lblDescription.TabIndex = 0;
			// 
			// m_lblCommands
			// 
			this.m_lblCommands.AutoSize = true;
			this.m_lblCommands.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblCommands.Location = new System.Drawing.Point(178, 52);
			this.m_lblCommands.Name = "m_lblCommands";
			this.m_lblCommands.Size = new System.Drawing.Size(74, 17);
			this.m_lblCommands.TabIndex = 3;
			this.m_lblCommands.Text = "Commands";
			this.m_lblCommands.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_lblCategories
			// 
			this.m_lblCategories.AutoSize = true;
			this.m_lblCategories.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblCategories.Location = new System.Drawing.Point(8, 52);
			this.m_lblCategories.Name = "m_lblCategories";
			this.m_lblCategories.Size = new System.Drawing.Size(71, 17);
			this.m_lblCategories.TabIndex = 2;
			this.m_lblCategories.Text = "Categories";
			this.m_lblCategories.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_categoriesList
			// 
			this.m_categoriesList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_categoriesList.ItemHeight = 17;
			this.m_categoriesList.Location = new System.Drawing.Point(8, 82);
			this.m_categoriesList.Name = "m_categoriesList";
			this.m_categoriesList.Size = new System.Drawing.Size(160, 174);
			this.m_categoriesList.TabIndex = 0;
			this.m_categoriesList.SelectedIndexChanged += new System.EventHandler(this.m_categoriesList_SelectedIndexChanged);
			// 
			// m_tabOptions
			// 
			this.m_tabOptions.Controls.Add(this.m_menuList);
			this.m_tabOptions.Controls.Add(this.m_updownThreshold);
			this.m_tabOptions.Controls.Add(this.m_lblRecentThreshold);
			this.m_tabOptions.Controls.Add(this.m_grpColorFont);
			this.m_tabOptions.Controls.Add(this.m_chkSmooth);
			this.m_tabOptions.Controls.Add(this.m_grpVisualStyle);
			this.m_tabOptions.Controls.Add(this.m_lblHideOldLinks);
			this.m_tabOptions.Location = new System.Drawing.Point(4, 26);
			this.m_tabOptions.Name = "m_tabOptions";
			this.m_tabOptions.Size = new System.Drawing.Size(453, 312);
			this.m_tabOptions.TabIndex = 2;
			this.m_tabOptions.Text = "Options";
			// 
			// m_menuList
			// 
			this.m_menuList.Location = new System.Drawing.Point(192, 116);
			this.m_menuList.Name = "m_menuList";
			this.m_menuList.Size = new System.Drawing.Size(208, 124);
			this.m_menuList.TabIndex = 10;
			// 
			// m_updownThreshold
			// 
			this.m_updownThreshold.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.m_updownThreshold.Location = new System.Drawing.Point(320, 56);
			this.m_updownThreshold.Name = "m_updownThreshold";
			this.m_updownThreshold.Size = new System.Drawing.Size(56, 25);
			this.m_updownThreshold.TabIndex = 9;
			this.m_updownThreshold.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.m_updownThreshold.ValueChanged += new System.EventHandler(this.m_updownThreshold_ValueChanged);
			this.m_updownThreshold.Leave += new System.EventHandler(this.m_updownThreshold_Leave);
			// 
			// m_lblRecentThreshold
			// 
			this.m_lblRecentThreshold.Location = new System.Drawing.Point(192, 56);
			this.m_lblRecentThreshold.Name = "m_lblRecentThreshold";
			this.m_lblRecentThreshold.Size = new System.Drawing.Size(128, 20);
			this.m_lblRecentThreshold.TabIndex = 8;
			this.m_lblRecentThreshold.Text = "Recent Links Threshold:";
			this.m_lblRecentThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_grpColorFont
			// 
			this.m_grpColorFont.Controls.Add(this.m_btnFont);
			this.m_grpColorFont.Controls.Add(this.m_btnBackColor);
			this.m_grpColorFont.Controls.Add(this.m_btnForeColor);
			this.m_grpColorFont.Location = new System.Drawing.Point(8, 88);
			this.m_grpColorFont.Name = "m_grpColorFont";
			this.m_grpColorFont.Size = new System.Drawing.Size(152, 152);
			this.m_grpColorFont.TabIndex = 7;
			this.m_grpColorFont.TabStop = false;
			this.m_grpColorFont.Text = "Colors and Font";
			// 
			// m_btnFont
			// 
			this.m_btnFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnFont.Location = new System.Drawing.Point(10, 114);
			this.m_btnFont.Name = "m_btnFont";
			this.m_btnFont.Size = new System.Drawing.Size(134, 23);
			this.m_btnFont.TabIndex = 13;
			this.m_btnFont.Text = "Change Font";
			this.m_btnFont.Click += new System.EventHandler(this.m_btnFont_Click);
			// 
			// m_btnBackColor
			// 
			this.m_btnBackColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnBackColor.Location = new System.Drawing.Point(10, 69);
			this.m_btnBackColor.Name = "m_btnBackColor";
			this.m_btnBackColor.Size = new System.Drawing.Size(134, 23);
			this.m_btnBackColor.TabIndex = 12;
			this.m_btnBackColor.Text = "Change Back Color";
			this.m_btnBackColor.Click += new System.EventHandler(this.m_btnBackColor_Click);
			// 
			// m_btnForeColor
			// 
			this.m_btnForeColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnForeColor.Location = new System.Drawing.Point(10, 24);
			this.m_btnForeColor.Name = "m_btnForeColor";
			this.m_btnForeColor.Size = new System.Drawing.Size(134, 23);
			this.m_btnForeColor.TabIndex = 11;
			this.m_btnForeColor.Text = "Change Fore Color";
			this.m_btnForeColor.Click += new System.EventHandler(this.m_btnForeColor_Click);
			// 
			// m_chkSmooth
			// 
			this.m_chkSmooth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkSmooth.Location = new System.Drawing.Point(168, 13);
			this.m_chkSmooth.Name = "m_chkSmooth";
			this.m_chkSmooth.Size = new System.Drawing.Size(192, 24);
			this.m_chkSmooth.TabIndex = 6;
			this.m_chkSmooth.Text = "Smooth Images";
			this.m_chkSmooth.CheckedChanged += new System.EventHandler(this.m_chkSmooth_CheckedChanged);
			// 
			// m_grpVisualStyle
			// 
			this.m_grpVisualStyle.Controls.Add(this.m_comboStyle);
			this.m_grpVisualStyle.Location = new System.Drawing.Point(8, 11);
			this.m_grpVisualStyle.Name = "m_grpVisualStyle";
			this.m_grpVisualStyle.Size = new System.Drawing.Size(152, 61);
			this.m_grpVisualStyle.TabIndex = 5;
			this.m_grpVisualStyle.TabStop = false;
			this.m_grpVisualStyle.Text = "Visual style";
			// 
			// m_comboStyle
			// 
			this.m_comboStyle.Location = new System.Drawing.Point(10, 21);
			this.m_comboStyle.Name = "m_comboStyle";
			this.m_comboStyle.Size = new System.Drawing.Size(126, 25);
			this.m_comboStyle.TabIndex = 0;
			this.m_comboStyle.SelectedIndexChanged += new System.EventHandler(this.m_comboStyle_SelectedIndexChanged);
			// 
			// m_lblHideOldLinks
			// 
			this.m_lblHideOldLinks.Location = new System.Drawing.Point(192, 92);
			this.m_lblHideOldLinks.Name = "m_lblHideOldLinks";
			this.m_lblHideOldLinks.Size = new System.Drawing.Size(176, 16);
			this.m_lblHideOldLinks.TabIndex = 8;
			this.m_lblHideOldLinks.Text = "Hide Old Links in:";
			// 
			// m_btnOK
			// 
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnOK.Location = new System.Drawing.Point(250, 6);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 1;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnSave
			// 
			this.m_btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnSave.Location = new System.Drawing.Point(10, 6);
			this.m_btnSave.Name = "m_btnSave";
			this.m_btnSave.Size = new System.Drawing.Size(75, 23);
			this.m_btnSave.TabIndex = 2;
			this.m_btnSave.Text = "Save";
			this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
			// 
			// m_btnRestore
			// 
			this.m_btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnRestore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnRestore.Location = new System.Drawing.Point(90, 6);
			this.m_btnRestore.Name = "m_btnRestore";
			this.m_btnRestore.Size = new System.Drawing.Size(75, 23);
			this.m_btnRestore.TabIndex = 3;
			this.m_btnRestore.Text = "Restore";
			this.m_btnRestore.Click += new System.EventHandler(this.m_btnRestore_Click);
			// 
			// m_statusBar
			// 
			this.m_statusBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusText});
			this.m_statusBar.Location = new System.Drawing.Point(0, 376);
			this.m_statusBar.Name = "m_statusBar";
			this.m_statusBar.SizingGrip = false;
			this.m_statusBar.Size = new System.Drawing.Size(461, 22);
			this.m_statusBar.TabIndex = 4;
			// 
			// m_statusText
			// 
			this.m_statusText.Name = "m_statusText";
			this.m_statusText.Size = new System.Drawing.Size(0, 17);
			// 
			// m_btnReset
			// 
			this.m_btnReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnReset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnReset.Location = new System.Drawing.Point(170, 6);
			this.m_btnReset.Name = "m_btnReset";
			this.m_btnReset.Size = new System.Drawing.Size(75, 23);
			this.m_btnReset.TabIndex = 4;
			this.m_btnReset.Text = "Reset";
			this.m_btnReset.Click += new System.EventHandler(this.m_btnReset_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnCancel.Location = new System.Drawing.Point(330, 6);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 5;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.m_btnReset);
			this.panel1.Controls.Add(this.m_btnCancel);
			this.panel1.Controls.Add(this.m_btnOK);
			this.panel1.Controls.Add(this.m_btnSave);
			this.panel1.Controls.Add(this.m_btnRestore);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 342);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(461, 34);
			this.panel1.TabIndex = 6;
			// 
			// C1CustomizerForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(461, 398);
			this.ControlBox = false;
			this.Controls.Add(this.m_tabPages);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_statusBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "C1CustomizerForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Customize toolbars";
			this.m_tabPages.ResumeLayout(false);
			this.m_tabToolbars.ResumeLayout(false);
			this.m_grpButtonAlign.ResumeLayout(false);
			this.m_grpButtonLayout.ResumeLayout(false);
			this.m_grpButtonLook.ResumeLayout(false);
			this.m_tabCommands.ResumeLayout(false);
			this.m_tabCommands.PerformLayout();
			this.m_commandsParentPanel.ResumeLayout(false);
			this.m_grpDescription.ResumeLayout(false);
			this.m_tabOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_updownThreshold)).EndInit();
			this.m_grpColorFont.ResumeLayout(false);
			this.m_grpVisualStyle.ResumeLayout(false);
			this.m_statusBar.ResumeLayout(false);
			this.m_statusBar.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		protected TabPage	m_tabToolbars;
		protected TabPage	m_tabCommands;
		protected Button	m_btnOK;
		protected Button	m_btnCancel;
		protected Button	m_btnNew;
		protected Button	m_btnDelete;
		protected ListBox	m_categoriesList;
		protected Label		m_lblCategories;
		protected Label		m_lblCommands;
		protected Label		m_lblDescription;
		protected RadioButton m_textAndImage;
		protected RadioButton m_textOnly;
		protected RadioButton m_imageOnly;
		protected RadioButton m_textBelow;
		protected RadioButton m_textAbove;
		protected RadioButton m_textOnRight;
		protected RadioButton m_textOnLeft;
		protected Button m_btnSave;
		protected Button m_btnRename;
		protected Button m_btnRestore;
		protected Panel m_commandsParentPanel;
		protected Panel m_commandsPanel;
		protected Label m_lblCommandsHelp;
		protected StatusStrip m_statusBar;
		protected ToolStripStatusLabel m_statusText;
		protected Button m_btnReset;
		protected CheckedListBox m_toolbarsList;
		protected GroupBox m_grpButtonLook;
		protected GroupBox m_grpButtonLayout;
		protected CheckBox m_chkCustomizeButton;
		protected TabControl m_tabPages;
		protected GroupBox m_grpDescription;
		protected GroupBox m_grpButtonAlign;
		protected RadioButton m_alignFar;
		protected RadioButton m_alignCenter;
		protected RadioButton m_alignNear;
		protected TabPage m_tabOptions;
		protected GroupBox m_grpVisualStyle;
		protected CheckBox m_chkSmooth;
		protected GroupBox m_grpColorFont;
		protected Button m_btnFont;
		protected Button m_btnBackColor;
		protected Button m_btnForeColor;
		protected FontDialog m_fontDialog;
		protected ColorDialog m_colorDialog;
		protected NumericUpDown m_updownThreshold;
		protected CheckedListBox m_menuList;
		protected ComboBox m_comboStyle;
		protected Label m_lblRecentThreshold;
		protected Label m_lblHideOldLinks;
		private CustomizerAddIn	_owner;
		private CalviNixHolder	_copyholder;
		private UIStrings _uistrings;
		private C1ToolBar _commandsList;
		/// <summary>
		/// Toolbar chosen in the toolbar list; the look, layout, align and customize-button
		/// handlers write to it.
		/// </summary>
		private C1ToolBar	_curtoolbar;
		/// <summary>
		/// Gates the change handlers. It stays false during load, so setting control values from
		/// the toolbars and holder does not write them back.
		/// </summary>
		private bool	_loaded;
		private Panel panel1;
		/// <summary>
		/// Static, so the last colors and font carry over between instances of the dialog. They are
		/// seeded from each selected toolbar and given to toolbars created with New.
		/// </summary>
		private static Font s_lastFont = null;
		private static Color s_lastBackColor = Color.Empty;
		private static Color s_lastForeColor = Color.Empty;

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);
			if(_owner==null) return;
			_startLayout = _owner.OwnerHolder.Layout;

			TopLevel = true;

			for(int i=0;i<_owner.ToolbarCount;++i)
			{
				C1ToolBar t = _owner.ToolbarItem(i);
				m_toolbarsList.Items.Add(t.Text, t.Visible);
			}

			if (m_toolbarsList.Items.Count > 0)
			{
				m_toolbarsList.SelectedIndex = 0;
			}
			else
			{
				EnableButtons(false);
			}

			// Subscribed only after the list is filled, so adding items with their checked state
			// does not ask the owner to change visibility.
			m_toolbarsList.ItemCheck += new ItemCheckEventHandler(ToolbarList_ItemCheck);

			for(int i=0;i<_owner.CategoryCount; ++i)
			{
				m_categoriesList.Items.Add(_owner.CategoryName(i));
			}
			if (m_categoriesList.Items.Count > 0)
			{
				// Raised briefly so that the category handler, which returns while _loaded is
				// false, fills the commands list for the first category. It is lowered again so
				// the option controls below are set without writing back.
				_loaded = true;
				m_categoriesList.SelectedIndex = 0;
				_loaded = false;
			}

			// Example: a parent client width of 260 gives the commands panel a width of 240.
			m_commandsPanel.Width = m_commandsParentPanel.ClientSize.Width - 20;

			for(int i=0;i<_copyholder.Commands.Count;++i)
			{
				CalviNix item = _copyholder.Commands[i];
				// Only commands carrying a CalviNixMenu with non-empty text appear in the menu
				// list, checked when that menu hides non-recent links.
				if(item.UserData is CalviNixMenu && item.Text.Length>0)
					m_menuList.Items.Add(item.Text, ((CalviNixMenu)item.UserData).HideNonRecentLinks);
			}
			// Like the toolbar list, this is subscribed after filling, so the initial checks do
			// not reach the handler.
			m_menuList.ItemCheck +=new ItemCheckEventHandler(m_MenuList_ItemCheck);
			
			BarAddIn.IsCustomizerOpen = true;

			// The layout group is usable only when the horizontal look is text and image.
			if(_curtoolbar!=null)
				m_grpButtonLayout.Enabled = _curtoolbar.ButtonLookHorz == ButtonLookFlags.TextAndImage;

			// options settings
			m_chkSmooth.Checked = _owner.OwnerHolder.SmoothImages;
			// Set while _loaded is still false, so ValueChanged does not write the value straight
			// back to the holder.
			m_updownThreshold.Value = _owner.OwnerHolder.RecentLinksThreshold;

			// notify holder the customizer is opened
			_owner.OwnerHolder.OnCustomizationStarted(EventArgs.Empty);

			// commands list
			_loaded = true;
		}

		protected override void OnClosed(System.EventArgs e)
		{
			// Cleanup runs only when an owner was attached, which matches the early return in
			// OnLoad; the owner form is activated last.
			if (_owner != null)
			{
				// notify the holder the customization is finished
				_owner.OwnerHolder.OnCustomizationFinished(EventArgs.Empty);

				BarAddIn.IsCustomizerOpen = false;
				((IBarInternal)_commandsList).CustomizeMode = false;
				_owner.OwnerForm.RemoveOwnedForm(this);
				_owner.BarCustMode(false);
				ToolBarAddIn.s_activeCust = null;

				_owner.OwnerForm.Activate();
			}
			base.OnClosed (e);

		}

		private void m_categoriesList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	
				return;
			
			// Links are rebuilt from scratch between BeginUpdate and EndUpdate each time the
			// category changes.
			_commandsList.CommandLinks.BeginUpdate();
			_commandsList.CommandLinks.ClearAll();


			string catname = m_categoriesList.SelectedItem.ToString();

			CalviNix c = null;
			// FindFirst and FindNext share _curindex, so the loop visits each command of the
			// category once, in holder order.
			c = FindFirst(catname);
			if (c != null) 
			{
				do 
				{
					c.Select += new EventHandler(CommandsList_Select);
					CalviNixLink link = new CalviNixLink(c);
					_commandsList.CommandLinks.Add(link);
					c = FindNext(catname);
				} 
				while (c != null);
			}

			// Height grows with the link count: a menu height of 19 and 5 links give 19 * 5 + 10 =
			// 105 pixels, and the scrolling parent panel shows any overflow.
			m_commandsPanel.Height = SystemInformation.MenuHeight * 
                _commandsList.CommandLinks.Count + 10;

			_commandsList.CommandLinks.EndUpdate();            
		}

		/// <summary>
		/// Scans from index 0 and resets the shared cursor; matching is exact string equality on
		/// Category. Example: with categories A, B, A, searching for A returns index 0 and sets the
		/// cursor to 1.
		/// </summary>
		public CalviNix FindFirst(string catname)
		{
			CalviNix c = null;

			for(int i=0;i<_copyholder.Commands.Count;++i)
			{
				c = _copyholder.Commands[i];
				if(c.Category == catname)
				{
					_curindex = i + 1;
					return c;
				}
			}

			return null;
		}

		/// <summary>
		/// Continues from the cursor left by FindFirst or the previous FindNext. In the A, B, A
		/// example it returns index 2 and sets the cursor to 3, and the next call returns null at
		/// once because 3 is not below the count of 3.
		/// </summary>
		public CalviNix FindNext(string catname)
		{
			if(_curindex>=_copyholder.Commands.Count)
				return null;

			CalviNix c = null;

			for(int i=_curindex;i<_copyholder.Commands.Count;++i)
			{
				c = _copyholder.Commands[i];
				if(c.Category == catname)
				{
					_curindex = i + 1;
					return c;
				}
			}
			return null;
		}

		private void ToolbarList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// If the owner refuses the visibility change, the new state is forced to Checked, so
			// the item stays checked.
			if (!_owner.ToolbarVisibleChanged(e.Index, (e.NewValue == CheckState.Checked)))
				e.NewValue= CheckState.Checked;
		}

		private void ToolbarList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_statusText.Text = string.Empty;
			// The list index is passed straight to ToolbarItem, so the list order must match the
			// owner's toolbar order. A null result leaves the controls as they were.
			_curtoolbar = _owner.ToolbarItem(m_toolbarsList.SelectedIndex);
			if(_curtoolbar==null) return;

			// Seeds the shared colors and font from the selected toolbar; New and the color and
			// font dialogs use them.
			s_lastBackColor = _curtoolbar.BackColor;
			s_lastForeColor = _curtoolbar.ForeColor;
			s_lastFont = _curtoolbar.Font;
		
			m_chkCustomizeButton.Enabled = _curtoolbar.Movable || _curtoolbar.Floating;
			m_btnDelete.Enabled = (_curtoolbar.CustomizeOptions & CustomizeOptionsFlags.Delete) > 0;
			m_chkCustomizeButton.Enabled = (_curtoolbar.CustomizeOptions & 
				CustomizeOptionsFlags.CustomizeButton) > 0;
			
			// After load, checking a radio here also fires its handler, which writes the same
			// value back to the toolbar. Values not listed in a switch leave its radio buttons
			// unchanged.
			switch(_curtoolbar.ButtonLookCurrent)
			{
				case ButtonLookFlags.Image:
					m_imageOnly.Checked = true;
					break;
				case ButtonLookFlags.Text:
					m_textOnly.Checked = true;
					break;
				case ButtonLookFlags.TextAndImage:
					m_textAndImage.Checked = true;
					break;
			}

			switch(_curtoolbar.ButtonLayoutCurrent)
			{
				case ButtonLayoutEnum.TextOnLeft:
					m_textOnLeft.Checked = true;
					break;
				case ButtonLayoutEnum.TextOnRight:
					m_textOnRight.Checked = true;
					break;
				case ButtonLayoutEnum.TextAbove:
					m_textAbove.Checked = true;
					break;
				case ButtonLayoutEnum.TextBelow:
					m_textBelow.Checked = true;
					break;
			}

			switch(_curtoolbar.ButtonAlign)
			{
				case StringAlignment.Near:
					m_alignNear.Checked = true;
					break;
				case StringAlignment.Center:
					m_alignCenter.Checked = true;
					break;
				case StringAlignment.Far:
					m_alignFar.Checked = true;
					break;
			}

			m_chkCustomizeButton.Checked = _curtoolbar.CustomizeButton;

		}

		private void m_textAndImage_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	
				return;
			
			// The layout group follows this radio, because layout choices are offered only for
			// text-and-image buttons.
			m_grpButtonLayout.Enabled = m_textAndImage.Checked;

			if (m_textAndImage.Checked)
			{
				// Look and layout are stored per orientation, and only the setting for the
				// toolbar's current orientation changes.
				if (_curtoolbar.Horizontal)
					_curtoolbar.ButtonLookHorz = ButtonLookFlags.TextAndImage;
				else
					_curtoolbar.ButtonLookVert = ButtonLookFlags.TextAndImage;
			}
		}

		private void m_imageOnly_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	
				return;

			if (m_imageOnly.Checked)
			{
				if (_curtoolbar.Horizontal)
					_curtoolbar.ButtonLookHorz = ButtonLookFlags.Image;
				else
					_curtoolbar.ButtonLookVert = ButtonLookFlags.Image;
			}
		}

		private void m_textOnly_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	return;

			if (m_textOnly.Checked)
			{
				if (_curtoolbar.Horizontal)
					_curtoolbar.ButtonLookHorz = ButtonLookFlags.Text;
				else
					_curtoolbar.ButtonLookVert = ButtonLookFlags.Text;
			}
		}

		private void m_textOnLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	return;

			if (m_textOnLeft.Checked)
			{
				if (_curtoolbar.Horizontal)
					_curtoolbar.ButtonLayoutHorz = ButtonLayoutEnum.TextOnLeft;
				else
					_curtoolbar.ButtonLayoutVert = ButtonLayoutEnum.TextOnLeft;
			}
		}

		private void m_textOnRight_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	return;

			if (m_textOnRight.Checked)
			{
				if (_curtoolbar.Horizontal)
					_curtoolbar.ButtonLayoutHorz = ButtonLayoutEnum.TextOnRight;
				else
					_curtoolbar.ButtonLayoutVert = ButtonLayoutEnum.TextOnRight;
			}
		}

		private void m_textAbove_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	return;

			if (m_textAbove.Checked)
			{
				if (_curtoolbar.Horizontal)
					_curtoolbar.ButtonLayoutHorz = ButtonLayoutEnum.TextAbove;
				else
					_curtoolbar.ButtonLayoutVert = ButtonLayoutEnum.TextAbove;
			}
		}

		private void m_textBelow_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	return;

			if (m_textBelow.Checked)
			{
				if (_curtoolbar.Horizontal)
					_curtoolbar.ButtonLayoutHorz = ButtonLayoutEnum.TextBelow;
				else
					_curtoolbar.ButtonLayoutVert = ButtonLayoutEnum.TextBelow;
			}
		}

		/// <summary>
		/// IndexOf compares list items with Equals, so for string items the match is exact and
		/// case-sensitive. When a match is found, the method shows the localized duplicate message
		/// and returns false.
		/// </summary>
		private bool CheckUnique(string name)
		{
			// check for unique name
			int nextindex = m_toolbarsList.Items.IndexOf(name);
			if (nextindex >= 0)
			{
				MessageBox.Show(string.Format(_uistrings[UIStringsEnum.CustomizeDuplicateToolbarName], name));
				return false;
			}

			return true;
		}

		private void m_btnNew_Click(object sender, System.EventArgs e)
		{
			C1NewToolbarForm form = _owner.NewToolbarForm();

			if (form.ShowDialog() == DialogResult.OK)
			{
				if (CheckUnique(form.ToolbarName))
				{
					// The new toolbar takes the shared colors and font, so it matches the last
					// selected or edited toolbar.
					_owner.AddNewToolbar(form.ToolbarName, s_lastBackColor, s_lastForeColor, s_lastFont);
					m_toolbarsList.Items.Add(form.ToolbarName, true);
					// Selecting the new item runs ToolbarList_SelectedIndexChanged, which makes it
					// the current toolbar.
					m_toolbarsList.SelectedItem = form.ToolbarName;
					EnableButtons(true);
				}
			}
			// Disposed on every path once the dialog returns.
			form.Dispose();
		}

		private void m_btnRename_Click(object sender, System.EventArgs e)
		{
			C1NewToolbarForm form = _owner.NewToolbarForm();
			// The name dialog is reused for renaming, preset with the current name and a rename
			// title.
			form.ToolbarName = m_toolbarsList.SelectedItem.ToString();
			form.Text = _uistrings[UIStringsEnum.CustomizeRenameToolbarDlg];
			if (form.ShowDialog() == DialogResult.OK)
			{
				if (CheckUnique(form.ToolbarName))
				{
					// The owner and the list are updated at the same index, which keeps their
					// order aligned.
					_owner.RenameToolbar(m_toolbarsList.SelectedIndex, form.ToolbarName);
					m_toolbarsList.Items[m_toolbarsList.SelectedIndex] = form.ToolbarName;
				}
			}

			form.Dispose();
		}

		private void m_btnDelete_Click(object sender, System.EventArgs e)
		{
			if (m_toolbarsList.SelectedIndex < 0)
				return;

			DialogResult dr = MessageBox.Show(
				string.Format(_uistrings[UIStringsEnum.CustomizeDeleteToolbarFmt], 
				m_toolbarsList.SelectedItem.ToString()), this.Text, 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dr == DialogResult.Yes)
			{
				_owner.DeleteToolbar(m_toolbarsList.SelectedIndex);
				// Keeps the selection at the same position: deleting index 0 of 3 selects the
				// former index 1, now at 0. Deleting the last of 3 selects index 1, and deleting
				// the only toolbar disables the editing controls.
				int sel = m_toolbarsList.SelectedIndex;
				m_toolbarsList.Items.RemoveAt(m_toolbarsList.SelectedIndex);
				if (sel < m_toolbarsList.Items.Count)
					m_toolbarsList.SelectedIndex = sel;
				else
				{
					if (m_toolbarsList.Items.Count > 0)
					{
						m_toolbarsList.SelectedIndex = m_toolbarsList.Items.Count - 1;
					}
					else
					{
						EnableButtons(false);
					}
				}
			}
		}

		private void CommandsList_Select(object sender, System.EventArgs e)
		{
			CalviNix item = (CalviNix)sender;

			// Falls back to the command text when the command has no tooltip.
			if (MiscHelper.IsEmptyString(item.ToolTipText))
				m_lblDescription.Text = item.Text;
			else
				m_lblDescription.Text = item.ToolTipText;
		}

		private void m_btnSave_Click(object sender, System.EventArgs e)
		{
			m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusSaving];
			_owner.Save();
			m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusDone];
		}

		private void m_btnRestore_Click(object sender, System.EventArgs e)
		{
			m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusRestoring];
			// Restore and Reset close the dialog once they finish, unlike Save.
			_owner.Restore();
			m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusDone];
			Close();
		}

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			_owner.OwnerHolder.Layout = _startLayout;
			Close();
		}

		private void m_btnReset_Click(object sender, System.EventArgs e)
		{
			m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusResetting];
			_owner.Reset();
			m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusDone];
			Close();
		}

		private void chkCust_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	
				return;
			
			_curtoolbar.CustomizeButton = m_chkCustomizeButton.Checked;
		}

		private void m_alignNear_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	
				return;
			
			if (m_alignNear.Checked)
				_curtoolbar.ButtonAlign = StringAlignment.Near;
		}

		private void m_alignCenter_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	
				return;
			
			if (m_alignCenter.Checked)
				_curtoolbar.ButtonAlign = StringAlignment.Center;
		}

		private void m_alignFar_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)	
				return;
			
			if (m_alignFar.Checked)
				_curtoolbar.ButtonAlign = StringAlignment.Far;
		}

		private void m_comboStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void m_chkSmooth_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_loaded)
				return;
			_owner.OwnerHolder.SmoothImages = m_chkSmooth.Checked;
		}

		private void m_btnForeColor_Click(object sender, System.EventArgs e)
		{
			// An empty color means nothing has seeded it yet, so the dialog keeps its own current
			// color.
			if (!s_lastForeColor.IsEmpty)
				m_colorDialog.Color = s_lastForeColor;
			if (m_colorDialog.ShowDialog() == DialogResult.OK)
			{
				s_lastForeColor = m_colorDialog.Color;
				// The chosen color goes to every toolbar of the owner, not only the selected one.
				for(int i=0;i<_owner.ToolbarCount;++i)
				{
					C1ToolBar t = _owner.ToolbarItem(i);
					t.ForeColor = s_lastForeColor;
				}
			}
		}

		private void m_btnBackColor_Click(object sender, System.EventArgs e)
		{
			if (!s_lastBackColor.IsEmpty)
				m_colorDialog.Color = s_lastBackColor;
			if (m_colorDialog.ShowDialog() == DialogResult.OK)
			{
				s_lastBackColor = m_colorDialog.Color;
				for(int i=0;i<_owner.ToolbarCount;++i)
				{
					C1ToolBar t = _owner.ToolbarItem(i);
					t.BackColor = s_lastBackColor;
					// The parent is invalidated so that it repaints after the back color changes.
					if(t.Parent != null)
						t.Parent.Invalidate();
				}
			}
		}

		private void m_btnFont_Click(object sender, System.EventArgs e)
		{
			if (s_lastFont != null)
				m_fontDialog.Font = s_lastFont;
			if (m_fontDialog.ShowDialog() == DialogResult.OK)
			{
				s_lastFont = m_fontDialog.Font;
				for(int i=0;i<_owner.ToolbarCount;++i)
				{
					C1ToolBar t = _owner.ToolbarItem(i);
					t.Font = s_lastFont;
				}
			}
		}

		private void m_updownThreshold_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_loaded) 
				return;

			// The menu list is enabled only while the threshold is above zero.
			_owner.OwnerHolder.RecentLinksThreshold = (int)m_updownThreshold.Value;
			m_menuList.Enabled = (_owner.OwnerHolder.RecentLinksThreshold > 0);
		}

		private void m_updownThreshold_Leave(object sender, System.EventArgs e)
		{
			// Same update as ValueChanged but without the _loaded check, so it also applies when
			// focus leaves the box.
			_owner.OwnerHolder.RecentLinksThreshold = (int)m_updownThreshold.Value;
			m_menuList.Enabled = (_owner.OwnerHolder.RecentLinksThreshold > 0);
		}

		private void m_MenuList_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// Matches by text, so only the first CalviNixMenu command with this text is updated.
			string text = (string)m_menuList.Items[e.Index];
			for(int i=0;i<_copyholder.Commands.Count;++i)
			{
				CalviNix item = _copyholder.Commands[i];
				if(item.UserData is CalviNixMenu && item.Text == text)
				{
					((CalviNixMenu)item.UserData).HideNonRecentLinks = 
						(e.NewValue == CheckState.Checked);
					return;
				}
			}
			return;
		}

		/// <summary>
		/// Turns the toolbar editing controls on or off together; the layout group is not included.
		/// Called with false when the toolbar list is empty and with true when New adds one.
		/// </summary>
		private void EnableButtons(bool val)
		{
			this.m_grpButtonLook.Enabled = val;
			this.m_grpButtonAlign.Enabled = val;
			this.m_btnDelete.Enabled = val;
			this.m_btnRename.Enabled = val;
			this.m_chkCustomizeButton.Enabled = val;
		}
	}
}
