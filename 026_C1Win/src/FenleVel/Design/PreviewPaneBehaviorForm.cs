/*
 * A designer drop-down page for the behaviour properties of the edited preview Control: mouse
 * mode, keyboard handling, page margins, rulers and history options. RefreshControlsValues copies
 * the current property values into the widgets, and RefreshControlsState enables or disables the
 * dependent controls. Each widget's change handler writes its value back to Control, wrapped in a
 * designer change section or done through SetValue. After the write it re-runs the state or full
 * refresh. The handlers that check UpdateLocked do nothing while it is set, and the reset link
 * puts every shown property back to fixed default values.
 */
using System;
using System.Windows.Forms;

using C1.Util.Design;
using C1.Win.Localization;

namespace C1.Win.FenleVel.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class PreviewPaneBehaviorForm: PreviewPaneFormBase
	{
		/// <summary>
		/// The default history action set. It must match both the comparison in
		/// RefreshControlsState and the assignment in the reset handler, together with the literals
		/// 64, 10 and Memory, or the reset link's enabled state will disagree with what reset
		/// writes.
		/// </summary>
		private const HistorySavedActionsEnum c_defaultSavedActions =
			HistorySavedActionsEnum.Continuous | HistorySavedActionsEnum.PageLayout |
			HistorySavedActionsEnum.Rows | HistorySavedActionsEnum.Cols |
			HistorySavedActionsEnum.HideMarginsState | HistorySavedActionsEnum.ShowRulers |
			HistorySavedActionsEnum.ShowPrintableArea | HistorySavedActionsEnum.PrintingLayout |
			HistorySavedActionsEnum.PrinterSettings | HistorySavedActionsEnum.ZoomMode |
			HistorySavedActionsEnum.ZoomFactor | HistorySavedActionsEnum.StartPageChange |
			HistorySavedActionsEnum.HyperlinkJump | HistorySavedActionsEnum.Scroll |
			HistorySavedActionsEnum.TextSearch;

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox m_chkHandleKeyboard;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.NumericUpDown m_numMaxVisitedDocuments;
		private System.Windows.Forms.NumericUpDown m_numMaxHistoryLength;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Edits SavedActions as a combination of HistorySavedActionsEnum flags rather than a
		/// single value.
		/// </summary>
		private FlagsEnumPicker m_fpicSavedActions;
		private System.Windows.Forms.ComboBox m_cmbVisitedDocumentStorage;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.ComboBox m_cmbMouseMode;
		private System.Windows.Forms.Label label10;
		protected System.Windows.Forms.CheckBox m_chkMarginVertVisible;
		protected System.Windows.Forms.CheckBox m_chkMarginVertAllowHide;
		protected System.Windows.Forms.GroupBox m_grpHorizontal;
		protected System.Windows.Forms.CheckBox m_chkMarginHorzVisible;
		private System.Windows.Forms.Label label1;
		protected System.Windows.Forms.CheckBox m_chkMarginHorzAllowHide;
		private System.Windows.Forms.Label label2;
		protected System.Windows.Forms.CheckBox m_chkRulerVertVisible;
		protected System.Windows.Forms.CheckBox m_chkTrackMousePosition;
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.CheckBox m_chkRulerHorzVisible;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;

		public PreviewPaneBehaviorForm()
		{
			// InitializeComponent must run first so that the image box and child controls exist
			// before the image is assigned and the texts are localized.
			InitializeComponent();
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneBehavior;
			StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}

		protected override void RefreshControlsState()
		{
			base.RefreshControlsState();

			// The mouse-tracking option only makes sense with a ruler shown. If both the
			// Horizontal and Vertical ruler bits are cleared, ShowRulers is 0 and the checkbox is
			// disabled.
			m_chkTrackMousePosition.Enabled = (Control.ShowRulers != 0);

			// The link is enabled as soon as any one property differs from the value the reset
			// handler would assign. Adding a property to the reset requires adding a clause here.
			m_lblResetToDefault.Enabled =
			 Control.MouseMode != MouseModeEnum.Hand ||
			 !Control.HandleKeyboard ||
			 Control.HideMargins != HideMarginsFlags.All ||
			 Control.HideMarginsState != HideMarginsFlags.None ||
			 Control.ShowRulers != ShowRulersFlags.All ||
			 Control.TrackMousePosition ||
			 Control.HistoryOptions.SavedActions != c_defaultSavedActions ||
			 Control.HistoryOptions.MaxHistoryLength != 64 ||
			 Control.HistoryOptions.MaxVisitedDocuments != 10 ||
			 Control.HistoryOptions.VisitedDocumentStorage != VisitedDocumentStorageEnum.Memory;
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			DropDownFormBase.EnumValue_ComboInit(Control, m_cmbMouseMode, typeof(MouseModeEnum), "MouseMode");

			m_chkHandleKeyboard.Checked = Control.HandleKeyboard;
			// The Visible boxes are the inverse of HideMarginsState, where a set bit means hidden.
			// The "User can toggle" boxes follow HideMargins directly. For example,
			// HideMarginsState = Vertical leaves horizontal Visible checked and vertical Visible
			// unchecked.
			m_chkMarginHorzVisible.Checked = ((Control.HideMarginsState & HideMarginsFlags.Horizontal) == 0);
			m_chkMarginHorzAllowHide.Checked = (Control.HideMargins & HideMarginsFlags.Horizontal) != 0;
			m_chkMarginVertVisible.Checked = ((Control.HideMarginsState & HideMarginsFlags.Vertical) == 0);
			m_chkMarginVertAllowHide.Checked = (Control.HideMargins & HideMarginsFlags.Vertical) != 0;

			m_chkRulerHorzVisible.Checked = (Control.ShowRulers & ShowRulersFlags.Horizontal) != 0;
			m_chkRulerVertVisible.Checked = (Control.ShowRulers & ShowRulersFlags.Vertical) != 0;
			m_chkTrackMousePosition.Checked = Control.TrackMousePosition;

			System.ComponentModel.PropertyDescriptor propDesc;
			// Builds a type-descriptor context bound to the SavedActions property of
			// HistoryOptions and hands it to the flags picker with the current value.
			propDesc = System.ComponentModel.TypeDescriptor.GetProperties(Control.HistoryOptions).Find("SavedActions", false);
			C1.Util.Design.TypeDescriptorContextImpl cxt = new C1.Util.Design.TypeDescriptorContextImpl(null, propDesc, Designer, Designer);

			m_fpicSavedActions.Value = Control.HistoryOptions.SavedActions;
			m_fpicSavedActions.TypeDescriptorContext = cxt;

			// NumericUpDown.Value throws ArgumentOutOfRangeException for values outside Minimum
			// (2) and Maximum (left at the default 100).
			m_numMaxHistoryLength.Value = Control.HistoryOptions.MaxHistoryLength;
			m_numMaxVisitedDocuments.Value = Control.HistoryOptions.MaxVisitedDocuments;
			DropDownFormBase.EnumValue_ComboInit(Control.HistoryOptions, m_cmbVisitedDocumentStorage,
				typeof(VisitedDocumentStorageEnum), "VisitedDocumentStorage");
		}

		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Exits at once while UpdateLocked is set.
			if (UpdateLocked)
				return;

			try
			{
				// If the change service refuses the change, the message is shown and nothing is
				// modified.
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			Control.MouseMode = MouseModeEnum.Hand;
			Control.HandleKeyboard = true;
			Control.HideMargins = HideMarginsFlags.All;
			Control.HideMarginsState = HideMarginsFlags.None;
			Control.ShowRulers = ShowRulersFlags.All;
			Control.TrackMousePosition = false;
			Control.HistoryOptions.SavedActions = c_defaultSavedActions;
			Control.HistoryOptions.MaxHistoryLength = 64;
			Control.HistoryOptions.MaxVisitedDocuments = 10;
			Control.HistoryOptions.VisitedDocumentStorage = VisitedDocumentStorageEnum.Memory;

			// The preview is updated after all properties are set, and OnComponentChanged is
			// raised after that, with null member and values to report the component as a whole.
			Control.UpdatePreview();

			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);

			// Reloads every widget from the new values, which also disables the reset link because
			// all values now equal the defaults.
			FullRefresh();
		}

		private void m_cmbMouseMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Writes through the base class SetValue by property name. This handler has no
			// UpdateLocked check of its own.
			SetValue("MouseMode", m_cmbMouseMode.SelectedItem);
		}

		private void m_chkHandleKeyboard_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("HandleKeyboard", m_chkHandleKeyboard.Checked);
		}

		private void m_chkMarginsVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			// One handler serves both Visible boxes, and the sender picks the bit. Any sender
			// other than the horizontal box is treated as Vertical.
			HideMarginsFlags scope =
				(sender == m_chkMarginHorzVisible) ?
				HideMarginsFlags.Horizontal :
				HideMarginsFlags.Vertical;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "HideMarginsState", null))
				{
					// Checked means visible, so the hidden bit is cleared. For example, with the
					// state at None, unchecking vertical makes it Vertical.
					if (((CheckBox)sender).Checked)
						Control.HideMarginsState &= ~scope;
					else
						Control.HideMarginsState |= scope;
				}
				// Only enabled states depend on this change, so the lighter state refresh is
				// enough; it updates the reset link.
				RefreshControlsState();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_chkMarginsAllowHide_CheckedChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			HideMarginsFlags scope =
				(sender == m_chkMarginHorzAllowHide) ?
				HideMarginsFlags.Horizontal :
				HideMarginsFlags.Vertical;

			try
			{
				// Checked here sets the bit, the opposite sense from the Visible boxes above.
				using (Designer.CreateChangePropertySection(Control, "HideMargins", null))
				{
					if (((CheckBox)sender).Checked)
						Control.HideMargins |= scope;
					else
						Control.HideMargins &= ~scope;
				}
				RefreshControlsState();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_chkRulersVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			ShowRulersFlags scope =
				(sender == m_chkRulerHorzVisible) ?
				ShowRulersFlags.Horizontal :
				ShowRulersFlags.Vertical;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "ShowRulers", null))
				{
					if (((CheckBox)sender).Checked)
						Control.ShowRulers |= scope;
					else
						Control.ShowRulers &= ~scope;
				}
				// The state refresh re-evaluates the track-mouse checkbox. Clearing the last
				// visible ruler disables it.
				RefreshControlsState();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_chkTrackMousePosition_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("TrackMousePosition", m_chkTrackMousePosition.Checked);
		}

		private void m_numMaxHistoryLength_ValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			try
			{
				// The section names HistoryOptions because the edited value is a sub-property of
				// that object.
				using (Designer.CreateChangePropertySection(Control, "HistoryOptions", null))
				{
					Control.HistoryOptions.MaxHistoryLength = (int)m_numMaxHistoryLength.Value;
				}
				// A full refresh reloads every widget, including this one, after the write.
				FullRefresh();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_numMaxVisitedDocuments_ValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "HistoryOptions", null))
				{
					Control.HistoryOptions.MaxVisitedDocuments = (int)m_numMaxVisitedDocuments.Value;
				}
				FullRefresh();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_cmbVisitedDocumentStorage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "HistoryOptions", null))
				{
					// Unboxing a null SelectedItem throws, and that exception is caught and shown
					// like any other failure.
					Control.HistoryOptions.VisitedDocumentStorage =
						(VisitedDocumentStorageEnum)m_cmbVisitedDocumentStorage.SelectedItem;
				}
				FullRefresh();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_fpicSavedActions_ValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "HistoryOptions", null))
				{
					// The picker returns its value untyped, so it is cast back to the flags type
					// before being stored.
					Control.HistoryOptions.SavedActions = (HistorySavedActionsEnum)m_fpicSavedActions.Value;
				}
				FullRefresh();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#region " Wizard code "

		protected override void Dispose(bool disposing)
		{
			// Managed components are disposed only on an explicit Dispose, not from the finalizer
			// path.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Creates the widgets inside suspended layout and wires their change events. Both numeric
		/// boxes start at their minimum of 2 until RefreshControlsValues loads the real values.
		/// </summary>
		private void InitializeComponent() 
		{
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.m_chkHandleKeyboard = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.m_cmbVisitedDocumentStorage = new System.Windows.Forms.ComboBox();
			this.m_fpicSavedActions = new C1.Util.Design.FlagsEnumPicker();
			this.m_numMaxVisitedDocuments = new System.Windows.Forms.NumericUpDown();
			this.m_numMaxHistoryLength = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.m_cmbMouseMode = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.m_chkMarginVertVisible = new System.Windows.Forms.CheckBox();
			this.m_chkMarginVertAllowHide = new System.Windows.Forms.CheckBox();
			this.m_grpHorizontal = new System.Windows.Forms.GroupBox();
			this.m_chkMarginHorzAllowHide = new System.Windows.Forms.CheckBox();
			this.m_chkMarginHorzVisible = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_chkRulerVertVisible = new System.Windows.Forms.CheckBox();
			this.m_chkTrackMousePosition = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_chkRulerHorzVisible = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numMaxVisitedDocuments)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numMaxHistoryLength)).BeginInit();
			this.groupBox5.SuspendLayout();
			this.m_grpHorizontal.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.groupBox1);
			this.m_pnlContent.Controls.Add(this.m_grpHorizontal);
			this.m_pnlContent.Controls.Add(this.groupBox5);
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Controls.Add(this.groupBox3);
			this.m_pnlContent.Controls.Add(this.groupBox4);
			this.m_pnlContent.Size = new System.Drawing.Size(298, 403);
			this.m_pnlContent.TabIndex = 0;
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
			this.m_lblFormCaption.Text = "Behavior";
			// 
			// m_btnClose
			// 
			this.m_btnClose.FlatAppearance.BorderSize = 0;
			this.m_btnClose.Location = new System.Drawing.Point(277, 3);
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 382);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 5;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_chkHandleKeyboard);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 59);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(274, 42);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Keyboard";
			// 
			// m_chkHandleKeyboard
			// 
			this.m_chkHandleKeyboard.AutoSize = true;
			this.m_chkHandleKeyboard.Location = new System.Drawing.Point(6, 19);
			this.m_chkHandleKeyboard.Name = "m_chkHandleKeyboard";
			this.m_chkHandleKeyboard.Size = new System.Drawing.Size(150, 17);
			this.m_chkHandleKeyboard.TabIndex = 0;
			this.m_chkHandleKeyboard.Text = "Default keyboard handling";
			this.m_chkHandleKeyboard.UseVisualStyleBackColor = true;
			this.m_chkHandleKeyboard.CheckedChanged += new System.EventHandler(this.m_chkHandleKeyboard_CheckedChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.m_cmbVisitedDocumentStorage);
			this.groupBox4.Controls.Add(this.m_fpicSavedActions);
			this.groupBox4.Controls.Add(this.m_numMaxVisitedDocuments);
			this.groupBox4.Controls.Add(this.m_numMaxHistoryLength);
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Controls.Add(this.label8);
			this.groupBox4.Controls.Add(this.label7);
			this.groupBox4.Controls.Add(this.label6);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(12, 254);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(274, 125);
			this.groupBox4.TabIndex = 4;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "History";
			// 
			// m_cmbVisitedDocumentStorage
			// 
			this.m_cmbVisitedDocumentStorage.FormattingEnabled = true;
			this.m_cmbVisitedDocumentStorage.Location = new System.Drawing.Point(133, 98);
			this.m_cmbVisitedDocumentStorage.Name = "m_cmbVisitedDocumentStorage";
			this.m_cmbVisitedDocumentStorage.Size = new System.Drawing.Size(135, 21);
			this.m_cmbVisitedDocumentStorage.TabIndex = 7;
			this.m_cmbVisitedDocumentStorage.SelectedIndexChanged += new System.EventHandler(this.m_cmbVisitedDocumentStorage_SelectedIndexChanged);
			// 
			// m_fpicSavedActions
			// 
			this.m_fpicSavedActions.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_fpicSavedActions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_fpicSavedActions.FormattingEnabled = true;
			this.m_fpicSavedActions.Location = new System.Drawing.Point(90, 71);
			this.m_fpicSavedActions.Name = "m_fpicSavedActions";
			this.m_fpicSavedActions.Size = new System.Drawing.Size(178, 21);
			this.m_fpicSavedActions.TabIndex = 5;
			this.m_fpicSavedActions.ValueChanged += new System.EventHandler(this.m_fpicSavedActions_ValueChanged);
			// 
			// m_numMaxVisitedDocuments
			// 
			this.m_numMaxVisitedDocuments.Location = new System.Drawing.Point(199, 45);
			this.m_numMaxVisitedDocuments.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.m_numMaxVisitedDocuments.Name = "m_numMaxVisitedDocuments";
			this.m_numMaxVisitedDocuments.Size = new System.Drawing.Size(69, 20);
			this.m_numMaxVisitedDocuments.TabIndex = 3;
			this.m_numMaxVisitedDocuments.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.m_numMaxVisitedDocuments.ValueChanged += new System.EventHandler(this.m_numMaxVisitedDocuments_ValueChanged);
			// 
			// m_numMaxHistoryLength
			// 
			this.m_numMaxHistoryLength.Location = new System.Drawing.Point(199, 19);
			this.m_numMaxHistoryLength.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.m_numMaxHistoryLength.Name = "m_numMaxHistoryLength";
			this.m_numMaxHistoryLength.Size = new System.Drawing.Size(69, 20);
			this.m_numMaxHistoryLength.TabIndex = 1;
			this.m_numMaxHistoryLength.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.m_numMaxHistoryLength.ValueChanged += new System.EventHandler(this.m_numMaxHistoryLength_ValueChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 101);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(97, 13);
			this.label9.TabIndex = 6;
			this.label9.Text = "Document storage:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(6, 74);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(78, 13);
			this.label8.TabIndex = 4;
			this.label8.Text = "Saved actions:";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 47);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(142, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "Maximum visited documents:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 21);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(119, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Maximum history length:";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.m_cmbMouseMode);
			this.groupBox5.Controls.Add(this.label10);
			this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox5.Location = new System.Drawing.Point(12, 6);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(274, 47);
			this.groupBox5.TabIndex = 0;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Mouse";
			// 
			// m_cmbMouseMode
			// 
			this.m_cmbMouseMode.FormattingEnabled = true;
			this.m_cmbMouseMode.Location = new System.Drawing.Point(90, 19);
			this.m_cmbMouseMode.Name = "m_cmbMouseMode";
			this.m_cmbMouseMode.Size = new System.Drawing.Size(178, 21);
			this.m_cmbMouseMode.TabIndex = 1;
			this.m_cmbMouseMode.SelectedIndexChanged += new System.EventHandler(this.m_cmbMouseMode_SelectedIndexChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(6, 22);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(71, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "Mouse mode:";
			// 
			// m_chkMarginVertVisible
			// 
			this.m_chkMarginVertVisible.AutoSize = true;
			this.m_chkMarginVertVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkMarginVertVisible.Location = new System.Drawing.Point(82, 43);
			this.m_chkMarginVertVisible.Name = "m_chkMarginVertVisible";
			this.m_chkMarginVertVisible.Size = new System.Drawing.Size(62, 18);
			this.m_chkMarginVertVisible.TabIndex = 4;
			this.m_chkMarginVertVisible.Text = "Visible";
			this.m_chkMarginVertVisible.UseVisualStyleBackColor = true;
			this.m_chkMarginVertVisible.CheckedChanged += new System.EventHandler(this.m_chkMarginsVisible_CheckedChanged);
			// 
			// m_chkMarginVertAllowHide
			// 
			this.m_chkMarginVertAllowHide.AutoSize = true;
			this.m_chkMarginVertAllowHide.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkMarginVertAllowHide.Location = new System.Drawing.Point(150, 43);
			this.m_chkMarginVertAllowHide.Name = "m_chkMarginVertAllowHide";
			this.m_chkMarginVertAllowHide.Size = new System.Drawing.Size(107, 18);
			this.m_chkMarginVertAllowHide.TabIndex = 5;
			this.m_chkMarginVertAllowHide.Text = "User can toggle";
			this.m_chkMarginVertAllowHide.UseVisualStyleBackColor = true;
			this.m_chkMarginVertAllowHide.CheckedChanged += new System.EventHandler(this.m_chkMarginsAllowHide_CheckedChanged);
			// 
			// m_grpHorizontal
			// 
			this.m_grpHorizontal.Controls.Add(this.m_chkMarginVertAllowHide);
			this.m_grpHorizontal.Controls.Add(this.m_chkMarginHorzAllowHide);
			this.m_grpHorizontal.Controls.Add(this.m_chkMarginVertVisible);
			this.m_grpHorizontal.Controls.Add(this.m_chkMarginHorzVisible);
			this.m_grpHorizontal.Controls.Add(this.label2);
			this.m_grpHorizontal.Controls.Add(this.label1);
			this.m_grpHorizontal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpHorizontal.Location = new System.Drawing.Point(12, 107);
			this.m_grpHorizontal.Name = "m_grpHorizontal";
			this.m_grpHorizontal.Size = new System.Drawing.Size(274, 68);
			this.m_grpHorizontal.TabIndex = 2;
			this.m_grpHorizontal.TabStop = false;
			this.m_grpHorizontal.Text = "Page Margins";
			// 
			// m_chkMarginHorzAllowHide
			// 
			this.m_chkMarginHorzAllowHide.AutoSize = true;
			this.m_chkMarginHorzAllowHide.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkMarginHorzAllowHide.Location = new System.Drawing.Point(150, 19);
			this.m_chkMarginHorzAllowHide.Name = "m_chkMarginHorzAllowHide";
			this.m_chkMarginHorzAllowHide.Size = new System.Drawing.Size(107, 18);
			this.m_chkMarginHorzAllowHide.TabIndex = 2;
			this.m_chkMarginHorzAllowHide.Text = "User can toggle";
			this.m_chkMarginHorzAllowHide.UseVisualStyleBackColor = true;
			this.m_chkMarginHorzAllowHide.CheckedChanged += new System.EventHandler(this.m_chkMarginsAllowHide_CheckedChanged);
			// 
			// m_chkMarginHorzVisible
			// 
			this.m_chkMarginHorzVisible.AutoSize = true;
			this.m_chkMarginHorzVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkMarginHorzVisible.Location = new System.Drawing.Point(82, 19);
			this.m_chkMarginHorzVisible.Name = "m_chkMarginHorzVisible";
			this.m_chkMarginHorzVisible.Size = new System.Drawing.Size(62, 18);
			this.m_chkMarginHorzVisible.TabIndex = 1;
			this.m_chkMarginHorzVisible.Text = "Visible";
			this.m_chkMarginHorzVisible.UseVisualStyleBackColor = true;
			this.m_chkMarginHorzVisible.CheckedChanged += new System.EventHandler(this.m_chkMarginsVisible_CheckedChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Vertical:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Horizontal:";
			// 
			// m_chkRulerVertVisible
			// 
			this.m_chkRulerVertVisible.AutoSize = true;
			this.m_chkRulerVertVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkRulerVertVisible.Location = new System.Drawing.Point(206, 19);
			this.m_chkRulerVertVisible.Name = "m_chkRulerVertVisible";
			this.m_chkRulerVertVisible.Size = new System.Drawing.Size(62, 18);
			this.m_chkRulerVertVisible.TabIndex = 3;
			this.m_chkRulerVertVisible.Text = "Visible";
			this.m_chkRulerVertVisible.UseVisualStyleBackColor = true;
			this.m_chkRulerVertVisible.CheckedChanged += new System.EventHandler(this.m_chkRulersVisible_CheckedChanged);
			// 
			// m_chkTrackMousePosition
			// 
			this.m_chkTrackMousePosition.AutoSize = true;
			this.m_chkTrackMousePosition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkTrackMousePosition.Location = new System.Drawing.Point(66, 43);
			this.m_chkTrackMousePosition.Name = "m_chkTrackMousePosition";
			this.m_chkTrackMousePosition.Size = new System.Drawing.Size(133, 18);
			this.m_chkTrackMousePosition.TabIndex = 4;
			this.m_chkTrackMousePosition.Text = "Track mouse position";
			this.m_chkTrackMousePosition.UseVisualStyleBackColor = true;
			this.m_chkTrackMousePosition.CheckedChanged += new System.EventHandler(this.m_chkTrackMousePosition_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_chkRulerVertVisible);
			this.groupBox1.Controls.Add(this.m_chkTrackMousePosition);
			this.groupBox1.Controls.Add(this.m_chkRulerHorzVisible);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 181);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 67);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Rulers";
			// 
			// m_chkRulerHorzVisible
			// 
			this.m_chkRulerHorzVisible.AutoSize = true;
			this.m_chkRulerHorzVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkRulerHorzVisible.Location = new System.Drawing.Point(66, 19);
			this.m_chkRulerHorzVisible.Name = "m_chkRulerHorzVisible";
			this.m_chkRulerHorzVisible.Size = new System.Drawing.Size(62, 18);
			this.m_chkRulerHorzVisible.TabIndex = 1;
			this.m_chkRulerHorzVisible.Text = "Visible";
			this.m_chkRulerHorzVisible.UseVisualStyleBackColor = true;
			this.m_chkRulerHorzVisible.CheckedChanged += new System.EventHandler(this.m_chkRulersVisible_CheckedChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 21);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Horizontal:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(147, 21);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(45, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Vertical:";
			// 
			// PreviewPaneBehaviorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 426);
			this.Name = "PreviewPaneBehaviorForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numMaxVisitedDocuments)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numMaxHistoryLength)).EndInit();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.m_grpHorizontal.ResumeLayout(false);
			this.m_grpHorizontal.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
