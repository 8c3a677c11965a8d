/*
 * Lets the user edit a PrintStyle in a dialog. The constructor copies the style's fonts, colors,
 * header and footer texts and even-page flag into controls, and shows standard tags as readable
 * bracketed labels. It then builds one input control for each custom tag that should appear in the
 * dialog. The four toolbar buttons paste those labels into the header or footer box that last
 * gained or lost focus. btnOk_Click writes everything back in order: style properties,
 * UpdateTagsFromStyle, then each custom tag's value from its control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Schedule.Printing;
using C1.Win.Localization;
using C1.Win.Schedule.Extensions;
using C1.Win.Schedule.Localization;
using C1.Win.Schedule.Properties;
using Microsoft.Win32;

namespace C1.Win.Schedule.Printing
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[EndUserLocalizeOptions]
	public class PrintStyleOptionsForm : System.Windows.Forms.Form
	{
		// Required designer variable.
		private System.ComponentModel.IContainer components;
		[EndUserLocalizeOptions(true)]
		private System.Windows.Forms.TextBox txtStyleDescription;
		[EndUserLocalizeOptions(true)]
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage pageFormat;
		private System.Windows.Forms.TabPage pageColontitles;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.GroupBox grpPreview;
		[EndUserLocalizeOptions(true)]
		private System.Windows.Forms.PictureBox imPreview;
		private System.Windows.Forms.GroupBox grpFonts;
		private System.Windows.Forms.GroupBox grpOptions;
		private Label lblFooter;
		private Label lblHeader;
		private CheckBox chkReverseHeaders;
		[EndUserLocalizeOptions(true)]
		private TextBox txtFooterRight;
		[EndUserLocalizeOptions(true)]
		private TextBox txtFooterCenter;
		[EndUserLocalizeOptions(true)]
		private TextBox txtFooterLeft;
		[EndUserLocalizeOptions(true)]
		private TextBox txtHeaderRight;
		[EndUserLocalizeOptions(true)]
		private TextBox txtHeaderCenter;
		[EndUserLocalizeOptions(true)]
		private TextBox txtHeaderLeft;
		private Label lblAppointmentsFont;
		private Label lblDateFont;
		[EndUserLocalizeOptions(true)]
		private FontPicker fntAppointments;
		[EndUserLocalizeOptions(true)]
		private FontPicker fntDateHeadings;
		[EndUserLocalizeOptions(true)]
		private FontPicker fntFooter;
		[EndUserLocalizeOptions(true)]
		private FontPicker fntHeader;
		[EndUserLocalizeOptions(true)]
		private ToolStrip toolStrip1;
		private ToolStripButton btnPage;
		private ToolStripButton btnPages;
		private ToolStripButton btnDate;
		private ToolStripButton btnTime;
		[EndUserLocalizeOptions(true)]
		private TextBox _activeText;

		/// <summary>
		/// The style being edited; it is changed in place only by btnOk_Click.
		/// </summary>
		private PrintStyle _style;

		/// <summary>
		/// Each custom tag paired with the control built for it; btnOk_Click reads the controls
		/// back by their type.
		/// </summary>
		private Dictionary<TagInfo, Control> _tagControls = new Dictionary<TagInfo, Control>();
		/// <summary>
		/// Maps the tag text stored in the style to the label shown in the text boxes;
		/// ConvertToUITags and ConvertToPrintDocTags walk the same pairs in opposite directions.
		/// </summary>
		private Dictionary<string, string> _standardTags = new Dictionary<string, string>();

		/// <summary>
		/// Replaced by the culture passed to the public constructor before InitializeComponent
		/// runs, because the FontPicker controls are created with it there.
		/// </summary>
		private System.Globalization.CultureInfo _culture = System.Globalization.CultureInfo.CurrentUICulture;

		/// <summary>
		/// Localizes with the current UI culture but loads no style and fills no standard tags.
		/// </summary>
		internal PrintStyleOptionsForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			StringsManager.LocalizeControl(typeof(Strings), this, GetType());
		}

		public PrintStyleOptionsForm(PrintStyle style, System.Globalization.CultureInfo culture)
		{
			// Must come before InitializeComponent, which passes _culture to every FontPicker.
			_culture = culture;
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), this, GetType(), _culture);

			// add standard tags
			// PageNo
			_standardTags.Add("[PageNo]", "[Page number]");
			// PageCount
			_standardTags.Add("[PageCount]", "[Page count]");
			// GeneratedDateTime
			_standardTags.Add("[GeneratedDateTime]", "[Date printed]");
			// Time printed
			_standardTags.Add("[Convert.ToDateTime(Document.SystemTags!GeneratedDateTime.Value).ToShortTimeString()]", "[Time printed]");

			_style = style;
			// Runs before the style's properties are copied into the controls; btnOk_Click does
			// the opposite step with UpdateTagsFromStyle after writing them back.
			_style.FillStyleFromTags();

			txtStyleDescription.Text = style.DisplayName;

			if (style.PreviewImage != null)
				imPreview.Image = style.PreviewImage;

			// Appended after localization, so the localized caption is followed by the style name.
			Text = Text + " " + style.DisplayName;

			fntDateHeadings.Value = style.DateHeadingsFont;
			fntAppointments.Value = style.AppointmentsFont;
			fntHeader.Value = style.HeaderFont;
			fntHeader.Color = style.HeaderColor;
			fntFooter.Value = style.FooterFont;
			fntFooter.Color = style.FooterColor;

			// A stored footer "Page [PageNo] of [PageCount]" is shown as "Page [Page number] of
			// [Page count]".
			txtFooterCenter.Text = ConvertToUITags(style.FooterCenter);
			txtFooterLeft.Text = ConvertToUITags(style.FooterLeft);
			txtFooterRight.Text = ConvertToUITags(style.FooterRight);
			txtHeaderCenter.Text = ConvertToUITags(style.HeaderCenter);
			txtHeaderLeft.Text = ConvertToUITags(style.HeaderLeft);
			txtHeaderRight.Text = ConvertToUITags(style.HeaderRight);
			chkReverseHeaders.Checked = style.ReverseOnEvenPages;

			// Called last; besides adding controls it may grow the form, so it needs the designer
			// layout finished.
			InitCustomTagControls();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The toolbar starts disabled. All six header and footer boxes share
		/// txt_FocusChanged for both Enter and Leave. btnOk and btnCancel carry DialogResult
		/// values, so either one closes the dialog, and OK does so after btnOk_Click has run.
		/// </summary>
		private void InitializeComponent()
		{
			RightToLeftLayout = true;
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintStyleOptionsForm));
			txtStyleDescription = new System.Windows.Forms.TextBox();
			tabControl = new System.Windows.Forms.TabControl();
			pageFormat = new System.Windows.Forms.TabPage();
			grpFonts = new System.Windows.Forms.GroupBox();
			lblAppointmentsFont = new System.Windows.Forms.Label();
			lblDateFont = new System.Windows.Forms.Label();
			grpOptions = new System.Windows.Forms.GroupBox();
			grpPreview = new System.Windows.Forms.GroupBox();
			imPreview = new System.Windows.Forms.PictureBox();
			pageColontitles = new System.Windows.Forms.TabPage();
			toolStrip1 = new System.Windows.Forms.ToolStrip();
			btnPage = new System.Windows.Forms.ToolStripButton();
			btnPages = new System.Windows.Forms.ToolStripButton();
			btnDate = new System.Windows.Forms.ToolStripButton();
			btnTime = new System.Windows.Forms.ToolStripButton();
			chkReverseHeaders = new System.Windows.Forms.CheckBox();
			txtFooterRight = new System.Windows.Forms.TextBox();
			txtFooterCenter = new System.Windows.Forms.TextBox();
			txtFooterLeft = new System.Windows.Forms.TextBox();
			txtHeaderRight = new System.Windows.Forms.TextBox();
			txtHeaderCenter = new System.Windows.Forms.TextBox();
			txtHeaderLeft = new System.Windows.Forms.TextBox();
			fntHeader = new FontPicker(_culture);
			fntFooter = new FontPicker(_culture);
			fntDateHeadings = new FontPicker(_culture);
			fntAppointments = new FontPicker(_culture);
			lblFooter = new System.Windows.Forms.Label();
			lblHeader = new System.Windows.Forms.Label();
			btnOk = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			lblName = new System.Windows.Forms.Label();
			tabControl.SuspendLayout();
			pageFormat.SuspendLayout();
			grpFonts.SuspendLayout();
			grpPreview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)imPreview).BeginInit();
			pageColontitles.SuspendLayout();
			toolStrip1.SuspendLayout();
			SuspendLayout();
			// 
			// txtStyleDescription
			// 
			txtStyleDescription.BackColor = System.Drawing.SystemColors.Control;
			txtStyleDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			txtStyleDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			txtStyleDescription.Location = new System.Drawing.Point(120, 11);
			txtStyleDescription.Margin = new System.Windows.Forms.Padding(4);
			txtStyleDescription.Name = "txtStyleDescription";
			txtStyleDescription.ReadOnly = true;
			txtStyleDescription.Size = new System.Drawing.Size(282, 24);
			txtStyleDescription.TabIndex = 0;
			txtStyleDescription.TabStop = false;
			// 
			// tabControl
			// 
			tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			tabControl.Controls.Add(pageFormat);
			tabControl.Controls.Add(pageColontitles);
			tabControl.Location = new System.Drawing.Point(15, 45);
			tabControl.Margin = new System.Windows.Forms.Padding(4);
			tabControl.Name = "tabControl";
			tabControl.SelectedIndex = 0;
			tabControl.Size = new System.Drawing.Size(582, 395);
			tabControl.TabIndex = 1;
			// 
			// pageFormat
			// 
			pageFormat.Controls.Add(grpFonts);
			pageFormat.Controls.Add(grpOptions);
			pageFormat.Controls.Add(grpPreview);
			pageFormat.Location = new System.Drawing.Point(4, 26);
			pageFormat.Margin = new System.Windows.Forms.Padding(4);
			pageFormat.Name = "pageFormat";
			pageFormat.Padding = new System.Windows.Forms.Padding(4);
			pageFormat.Size = new System.Drawing.Size(574, 365);
			pageFormat.TabIndex = 0;
			pageFormat.Text = "Format";
			pageFormat.UseVisualStyleBackColor = true;
			// 
			// grpFonts
			// 
			grpFonts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Right)));
			grpFonts.AutoSize = true;
			grpFonts.Controls.Add(fntAppointments);
			grpFonts.Controls.Add(fntDateHeadings);
			grpFonts.Controls.Add(lblAppointmentsFont);
			grpFonts.Controls.Add(lblDateFont);
			grpFonts.Location = new System.Drawing.Point(280, 141);
			grpFonts.Margin = new System.Windows.Forms.Padding(4);
			grpFonts.Name = "grpFonts";
			grpFonts.Padding = new System.Windows.Forms.Padding(4);
			grpFonts.Size = new System.Drawing.Size(284, 214);
			grpFonts.TabIndex = 2;
			grpFonts.TabStop = false;
			grpFonts.Text = "Fonts";
			// 
			// fntAppointments
			// 
			fntAppointments.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			fntAppointments.Location = new System.Drawing.Point(11, 139);
			fntAppointments.Margin = new System.Windows.Forms.Padding(5);
			fntAppointments.Name = "fntAppointments";
			fntAppointments.Size = new System.Drawing.Size(264, 30);
			fntAppointments.TabIndex = 3;
			// 
			// fntDateHeadings
			// 
			fntDateHeadings.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			fntDateHeadings.Location = new System.Drawing.Point(11, 59);
			fntDateHeadings.Margin = new System.Windows.Forms.Padding(5);
			fntDateHeadings.Name = "fntDateHeadings";
			fntDateHeadings.Size = new System.Drawing.Size(264, 30);
			fntDateHeadings.TabIndex = 1;
			// 
			// lblAppointmentsFont
			// 
			lblAppointmentsFont.AutoSize = true;
			lblAppointmentsFont.Location = new System.Drawing.Point(8, 108);
			lblAppointmentsFont.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			lblAppointmentsFont.Name = "lblAppointmentsFont";
			lblAppointmentsFont.Size = new System.Drawing.Size(93, 17);
			lblAppointmentsFont.TabIndex = 2;
			lblAppointmentsFont.Text = "Appointments";
			// 
			// lblDateFont
			// 
			lblDateFont.AutoSize = true;
			lblDateFont.Location = new System.Drawing.Point(8, 34);
			lblDateFont.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			lblDateFont.Name = "lblDateFont";
			lblDateFont.Size = new System.Drawing.Size(95, 17);
			lblDateFont.TabIndex = 0;
			lblDateFont.Text = "Date headings";
			// 
			// grpOptions
			// 
			grpOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			grpOptions.AutoSize = true;
			grpOptions.Location = new System.Drawing.Point(10, 141);
			grpOptions.Margin = new System.Windows.Forms.Padding(4);
			grpOptions.Name = "grpOptions";
			grpOptions.Padding = new System.Windows.Forms.Padding(4);
			grpOptions.Size = new System.Drawing.Size(262, 214);
			grpOptions.TabIndex = 1;
			grpOptions.TabStop = false;
			grpOptions.Text = "Options";
			// 
			// grpPreview
			// 
			grpPreview.Controls.Add(imPreview);
			grpPreview.Location = new System.Drawing.Point(156, 8);
			grpPreview.Margin = new System.Windows.Forms.Padding(4);
			grpPreview.Name = "grpPreview";
			grpPreview.Padding = new System.Windows.Forms.Padding(4);
			grpPreview.Size = new System.Drawing.Size(250, 125);
			grpPreview.TabIndex = 0;
			grpPreview.TabStop = false;
			grpPreview.Text = "Preview:";
			// 
			// imPreview
			// 
			imPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			imPreview.Location = new System.Drawing.Point(64, 15);
			imPreview.Margin = new System.Windows.Forms.Padding(4);
			imPreview.Name = "imPreview";
			imPreview.Size = new System.Drawing.Size(125, 102);
			imPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			imPreview.TabIndex = 0;
			imPreview.TabStop = false;
			// 
			// pageColontitles
			// 
			pageColontitles.Controls.Add(toolStrip1);
			pageColontitles.Controls.Add(fntFooter);
			pageColontitles.Controls.Add(fntHeader);
			pageColontitles.Controls.Add(chkReverseHeaders);
			pageColontitles.Controls.Add(txtFooterRight);
			pageColontitles.Controls.Add(txtFooterCenter);
			pageColontitles.Controls.Add(txtFooterLeft);
			pageColontitles.Controls.Add(txtHeaderRight);
			pageColontitles.Controls.Add(txtHeaderCenter);
			pageColontitles.Controls.Add(txtHeaderLeft);
			pageColontitles.Controls.Add(lblFooter);
			pageColontitles.Controls.Add(lblHeader);
			pageColontitles.Location = new System.Drawing.Point(4, 26);
			pageColontitles.Margin = new System.Windows.Forms.Padding(4);
			pageColontitles.Name = "pageColontitles";
			pageColontitles.Padding = new System.Windows.Forms.Padding(4);
			pageColontitles.Size = new System.Drawing.Size(574, 365);
			pageColontitles.TabIndex = 1;
			pageColontitles.Text = "Header/Footer";
			pageColontitles.UseVisualStyleBackColor = true;
			// 
			// toolStrip1
			// 
			toolStrip1.CanOverflow = false;
			toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			toolStrip1.Items.AddRange(new ToolStripItem[] { btnPage, btnPages, btnDate, btnTime });
			toolStrip1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			toolStrip1.Enabled = false;
			toolStrip1.Location = new System.Drawing.Point(235, 300);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new System.Drawing.Size(126, 25);
			toolStrip1.TabIndex = 17;
			// 
			// btnPage
			// 
			btnPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnPage.Image = Resources.btnPage;
			btnPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnPage.Name = "btnPage";
			btnPage.Size = new System.Drawing.Size(23, 22);
			btnPage.ToolTipText = "Insert page field";
			btnPage.Click += new System.EventHandler(btnPage_Click);
			// 
			// btnPages
			// 
			btnPages.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnPages.Image = Resources.btnPages;
			btnPages.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnPages.Name = "btnPages";
			btnPages.Size = new System.Drawing.Size(23, 22);
			btnPages.ToolTipText = "Insert number of pages field";
			btnPages.Click += new System.EventHandler(btnPages_Click);
			// 
			// btnDate
			// 
			btnDate.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnDate.Image = Resources.btnDate;
			btnDate.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnDate.Name = "btnDate";
			btnDate.Size = new System.Drawing.Size(23, 22);
			btnDate.ToolTipText = "Insert date printed field";
			btnDate.Click += new System.EventHandler(btnDate_Click);
			// 
			// btnTime
			// 
			btnTime.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnTime.Image = Resources.btnTime;
			btnTime.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnTime.Name = "btnTime";
			btnTime.Size = new System.Drawing.Size(23, 22);
			btnTime.ToolTipText = "Insert time printed field";
			btnTime.Click += new System.EventHandler(btnTime_Click);
			// 
			// chkReverseHeaders
			// 
			chkReverseHeaders.AutoSize = true;
			chkReverseHeaders.Location = new System.Drawing.Point(16, 330);
			chkReverseHeaders.Margin = new System.Windows.Forms.Padding(4);
			chkReverseHeaders.Name = "chkReverseHeaders";
			chkReverseHeaders.Size = new System.Drawing.Size(170, 21);
			chkReverseHeaders.TabIndex = 12;
			chkReverseHeaders.Text = "Reverse on even pages";
			chkReverseHeaders.UseVisualStyleBackColor = true;
			// 
			// txtFooterRight
			// 
			txtFooterRight.Location = new System.Drawing.Point(379, 208);
			txtFooterRight.Margin = new System.Windows.Forms.Padding(4);
			txtFooterRight.Multiline = true;
			txtFooterRight.Name = "txtFooterRight";
			txtFooterRight.Size = new System.Drawing.Size(178, 70);
			txtFooterRight.TabIndex = 11;
			txtFooterRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			txtFooterRight.Leave += new System.EventHandler(txt_FocusChanged);
			txtFooterRight.Enter += new System.EventHandler(txt_FocusChanged);
			// 
			// txtFooterCenter
			// 
			txtFooterCenter.Location = new System.Drawing.Point(198, 208);
			txtFooterCenter.Margin = new System.Windows.Forms.Padding(4);
			txtFooterCenter.Multiline = true;
			txtFooterCenter.Name = "txtFooterCenter";
			txtFooterCenter.Size = new System.Drawing.Size(178, 70);
			txtFooterCenter.TabIndex = 10;
			txtFooterCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			txtFooterCenter.Leave += new System.EventHandler(txt_FocusChanged);
			txtFooterCenter.Enter += new System.EventHandler(txt_FocusChanged);
			// 
			// txtFooterLeft
			// 
			txtFooterLeft.Location = new System.Drawing.Point(16, 208);
			txtFooterLeft.Margin = new System.Windows.Forms.Padding(4);
			txtFooterLeft.Multiline = true;
			txtFooterLeft.Name = "txtFooterLeft";
			txtFooterLeft.Size = new System.Drawing.Size(178, 70);
			txtFooterLeft.TabIndex = 9;
			txtFooterLeft.Leave += new System.EventHandler(txt_FocusChanged);
			txtFooterLeft.Enter += new System.EventHandler(txt_FocusChanged);
			// 
			// txtHeaderRight
			// 
			txtHeaderRight.Location = new System.Drawing.Point(379, 68);
			txtHeaderRight.Margin = new System.Windows.Forms.Padding(4);
			txtHeaderRight.Multiline = true;
			txtHeaderRight.Name = "txtHeaderRight";
			txtHeaderRight.Size = new System.Drawing.Size(178, 70);
			txtHeaderRight.TabIndex = 5;
			txtHeaderRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			txtHeaderRight.Leave += new System.EventHandler(txt_FocusChanged);
			txtHeaderRight.Enter += new System.EventHandler(txt_FocusChanged);
			// 
			// txtHeaderCenter
			// 
			txtHeaderCenter.Location = new System.Drawing.Point(198, 68);
			txtHeaderCenter.Margin = new System.Windows.Forms.Padding(4);
			txtHeaderCenter.Multiline = true;
			txtHeaderCenter.Name = "txtHeaderCenter";
			txtHeaderCenter.Size = new System.Drawing.Size(178, 70);
			txtHeaderCenter.TabIndex = 4;
			txtHeaderCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			txtHeaderCenter.Leave += new System.EventHandler(txt_FocusChanged);
			txtHeaderCenter.Enter += new System.EventHandler(txt_FocusChanged);
			// 
			// txtHeaderLeft
			// 
			txtHeaderLeft.Location = new System.Drawing.Point(16, 68);
			txtHeaderLeft.Margin = new System.Windows.Forms.Padding(4);
			txtHeaderLeft.Multiline = true;
			txtHeaderLeft.Name = "txtHeaderLeft";
			txtHeaderLeft.Size = new System.Drawing.Size(178, 70);
			txtHeaderLeft.TabIndex = 3;
			txtHeaderLeft.Leave += new System.EventHandler(txt_FocusChanged);
			txtHeaderLeft.Enter += new System.EventHandler(txt_FocusChanged);
			// 
			// fntHeader
			// 
			fntHeader.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			fntHeader.Location = new System.Drawing.Point(16, 34);
			fntHeader.Margin = new System.Windows.Forms.Padding(5);
			fntHeader.Name = "fntHeader";
			fntHeader.ShowColor = true;
			fntHeader.ShowEffects = true;
			fntHeader.Size = new System.Drawing.Size(301, 30);
			fntHeader.TabIndex = 1;
			// 
			// fntFooter
			// 
			fntFooter.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			fntFooter.Location = new System.Drawing.Point(16, 174);
			fntFooter.Margin = new System.Windows.Forms.Padding(5);
			fntFooter.Name = "fntFooter";
			fntFooter.ShowColor = true;
			fntFooter.ShowEffects = true;
			fntFooter.Size = new System.Drawing.Size(301, 30);
			fntFooter.TabIndex = 7;
			// 
			// lblFooter
			// 
			lblFooter.AutoSize = true;
			lblFooter.Location = new System.Drawing.Point(12, 154);
			lblFooter.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			lblFooter.Name = "lblFooter";
			lblFooter.Size = new System.Drawing.Size(53, 17);
			lblFooter.TabIndex = 6;
			lblFooter.Text = "Footer:";
			// 
			// lblHeader
			// 
			lblHeader.AutoSize = true;
			lblHeader.Location = new System.Drawing.Point(12, 14);
			lblHeader.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			lblHeader.Name = "lblHeader";
			lblHeader.Size = new System.Drawing.Size(56, 17);
			lblHeader.TabIndex = 0;
			lblHeader.Text = "Header:";
			// 
			// btnOk
			// 
			btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOk.Location = new System.Drawing.Point(332, 462);
			btnOk.Margin = new System.Windows.Forms.Padding(4);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(80, 25);
			btnOk.TabIndex = 2;
			btnOk.Text = "OK";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new System.EventHandler(btnOk_Click);
			// 
			// btnCancel
			// 
			btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(484, 462);
			btnCancel.Margin = new System.Windows.Forms.Padding(4);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(80, 25);
			btnCancel.TabIndex = 3;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// lblName
			// 
			lblName.AutoSize = true;
			lblName.Location = new System.Drawing.Point(20, 15);
			lblName.Margin = new Padding(4, 0, 4, 0);
			lblName.Name = "lblName";
			lblName.Size = new Size(81, 17);
			lblName.TabIndex = 4;
			lblName.Text = "Style name:";
			// 
			// PrintStyleOptionsForm
			// 
			AcceptButton = btnOk;
			AutoSize = true;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(608, 505);
			Controls.Add(lblName);
			Controls.Add(btnCancel);
			Controls.Add(btnOk);
			Controls.Add(tabControl);
			Controls.Add(txtStyleDescription);
			Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Margin = new System.Windows.Forms.Padding(4);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "PrintStyleOptionsForm";
			ShowIcon = false;
			Text = "Page Setup: ";
			tabControl.ResumeLayout(false);
			pageFormat.ResumeLayout(false);
			pageFormat.PerformLayout();
			grpFonts.ResumeLayout(false);
			grpFonts.PerformLayout();
			grpPreview.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)imPreview).EndInit();
			pageColontitles.ResumeLayout(false);
			pageColontitles.PerformLayout();
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			ResumeLayout(false);
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			PerformLayout();
		}

		#region Event handlers
		/// <summary>
		/// Fonts and colors are stored directly; texts go through ConvertToPrintDocTags so that
		/// labels typed or inserted become real tags again.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			_style.DateHeadingsFont = fntDateHeadings.Value;
			_style.AppointmentsFont = fntAppointments.Value;
			_style.HeaderFont = fntHeader.Value;
			_style.HeaderColor = fntHeader.Color;
			_style.FooterFont = fntFooter.Value;
			_style.FooterColor = fntFooter.Color;

			_style.FooterCenter = ConvertToPrintDocTags(txtFooterCenter.Text);
			_style.FooterLeft = ConvertToPrintDocTags(txtFooterLeft.Text);
			_style.FooterRight = ConvertToPrintDocTags(txtFooterRight.Text);
			_style.HeaderCenter = ConvertToPrintDocTags(txtHeaderCenter.Text);
			_style.HeaderLeft = ConvertToPrintDocTags(txtHeaderLeft.Text);
			_style.HeaderRight = ConvertToPrintDocTags(txtHeaderRight.Text);
			_style.ReverseOnEvenPages = chkReverseHeaders.Checked;

			// Placed after the style properties are assigned and before the custom tags are
			// written from their controls below.
			_style.UpdateTagsFromStyle();

			foreach (TagInfo tag in _tagControls.Keys)
			{
				Control control = _tagControls[tag];
				// Picks the value by control type. For a list or combo box, the stored value is
				// the raw item Key, not the localized text.
				if (control is TextBox textbox)
					tag.Value = textbox.Text;
				else if (control is CheckBox checkBox)
					tag.Value = checkBox.Checked;
				else if (control is NumericUpDown numeric)
					tag.Value = numeric.Value;
				else if (control is DateTimePicker dateTime)
					tag.Value = dateTime.Value;
				else if (control is ListBox listBox)
				{
					// With nothing selected, the tag keeps its earlier value.
					if (listBox.SelectedItem is ComboBoxItem listItem)
						tag.Value = listItem.Key;
				}
				else if (control is ComboBox comboBox)
				{
					if (comboBox.SelectedItem is ComboBoxItem comboItem)
						tag.Value = comboItem.Key;
				}
			}
		}

		private void btnPages_Click(object sender, System.EventArgs e)
		{
			// Inserts the label, not the raw tag; btnOk_Click converts it back.
			InsertTag(_standardTags["[PageCount]"]);
		}

		private void btnTime_Click(object sender, System.EventArgs e)
		{
			// The time label maps back to the long expression key when saved.
			InsertTag(_standardTags["[Convert.ToDateTime(Document.SystemTags!GeneratedDateTime.Value).ToShortTimeString()]"]);
		}

		private void btnDate_Click(object sender, System.EventArgs e)
		{
			InsertTag(_standardTags["[GeneratedDateTime]"]);
		}

		private void btnPage_Click(object sender, System.EventArgs e)
		{
			InsertTag(_standardTags["[PageNo]"]);
		}

		private void txt_FocusChanged(object sender, System.EventArgs e)
		{
			// Set on Leave as well as Enter, so when a box loses focus to the toolbar, _activeText
			// still points at it.
			_activeText = sender as TextBox;
			bool enabled = txtHeaderRight.Focused || txtHeaderLeft.Focused || txtHeaderCenter.Focused ||
							txtFooterRight.Focused || txtFooterLeft.Focused || txtFooterCenter.Focused;
			// Keeps the toolbar enabled while focus is inside it, for example while a button click
			// is handled.
			if (!enabled)
				enabled |= toolStrip1.ContainsFocus;
			toolStrip1.Enabled = enabled;
		}
		#endregion

		/// <summary>
		/// Does nothing when no box has been active. Paste replaces the current selection, or
		/// inserts at the caret.
		/// </summary>
		private void InsertTag(string str)
		{
			if (_activeText != null)
			{
				// Focus is given back first so the pasted text lands in the box and the caret
				// stays there.
				_activeText.Focus();
				_activeText.Paste(str);
			}
		}

		/// <summary>
		/// Stacks the controls down grpOptions: vOffset starts at 16 and grows by each control's
		/// height plus 6. Without a label a control sits at x=8. With one, it sits at 8 + label
		/// width + 6, and all such controls are later moved to the largest of those offsets. Labels
		/// 40 and 60 wide give 54 and 74, so both controls end up at 74.
		/// </summary>
		private void InitCustomTagControls()
		{
			int vOffset = 16;
			int hOffset = 8;
			int maxWidth = hOffset;
			List<Control> controls = new List<Control>();
			List<TextBox> textBoxes = new List<TextBox>();

			foreach (TagInfo tag in _style.Tags.Values)
			{
				// Standard tags are handled by the header and footer boxes. Tags without
				// InputParams get no control.
				if (!_style.IsStandardTag(tag) && tag.ShowInDialog)
				{
					// Reset for each tag, so only a label in the same row moves the control right.
					hOffset = 8;
					if (tag.InputParams != null)
					{
						if (tag.InputParams.IsShowLabel)
						{
							//Add label
							Label label = new Label();
							label.AutoSize = true;
							label.Text = Strings.PrintingStrings.TryFindValue(tag.Description, _culture);
							label.Top = vOffset;
							label.Left = hOffset;
							grpOptions.Controls.Add(label);
							hOffset += label.Width + 6;
						}

						if (tag.InputParams is TagBoolInputParams)
						{
							//check box
							CheckBox chkBox = new CheckBox();
							chkBox.Text = Strings.PrintingStrings.TryFindValue(tag.Description, _culture);
							// The cast throws InvalidCastException if the tag value is not a bool;
							// the casts in the other branches behave the same way.
							chkBox.Checked = (bool)tag.Value;
							chkBox.AutoSize = true;
							chkBox.Top = vOffset;
							chkBox.Left = hOffset;
							if (hOffset > 8)
							{
								controls.Add(chkBox);
								if (hOffset > maxWidth)
									maxWidth = hOffset;
							}
							grpOptions.Controls.Add(chkBox);
							_tagControls.Add(tag, chkBox);
							vOffset += 6 + chkBox.Height;
						}
						else if (tag.InputParams is TagStringInputParams)
						{
							//text box
							TextBox txtBox = new TextBox();
							txtBox.Text = (string)tag.Value;
							txtBox.MaxLength = ((TagStringInputParams)tag.InputParams).MaxLength;
							txtBox.AutoSize = true;
							txtBox.Top = vOffset;
							txtBox.Left = hOffset;
							if (hOffset > 8)
							{
								controls.Add(txtBox);
								if (hOffset > maxWidth)
									maxWidth = hOffset;
							}
							textBoxes.Add(txtBox);
							grpOptions.Controls.Add(txtBox);
							_tagControls.Add(tag, txtBox);
							vOffset += 6 + txtBox.Height;
						}
						else if (tag.InputParams is TagNumericInputParams)
						{
							//numeric
							NumericUpDown numericUp = new NumericUpDown();
							numericUp.DecimalPlaces = 0;
							numericUp.Maximum = (decimal)((TagNumericInputParams)tag.InputParams).Maximum;
							numericUp.Minimum = (decimal)((TagNumericInputParams)tag.InputParams).Minimum;
							numericUp.Increment = (decimal)((TagNumericInputParams)tag.InputParams).Increment;
							numericUp.AutoSize = true;
							numericUp.Top = vOffset;
							numericUp.Left = hOffset;
							// Set after Minimum and Maximum so the value is checked against the
							// tag's own range; a value outside it throws
							// ArgumentOutOfRangeException.
							numericUp.Value = (int)tag.Value;
							if (hOffset > 8)
							{
								controls.Add(numericUp);
								if (hOffset > maxWidth)
									maxWidth = hOffset;
							}
							grpOptions.Controls.Add(numericUp);
							_tagControls.Add(tag, numericUp);
							vOffset += 6 + numericUp.Height;
						}
						else if (tag.InputParams is TagDateTimeInputParams)
						{
							//DateTime picker
							DateTimePicker picker = new DateTimePicker();
							picker.Format = (DateTimePickerFormat)((TagDateTimeInputParams)tag.InputParams).Format;
							// A time-only picker shows spin buttons instead of a drop-down
							// calendar.
							if (picker.Format == DateTimePickerFormat.Time)
								picker.ShowUpDown = true;
							picker.Value = (System.DateTime)tag.Value;
							picker.Top = vOffset;
							picker.Left = hOffset;
							if (hOffset > 8)
							{
								controls.Add(picker);
								if (hOffset > maxWidth)
									maxWidth = hOffset;
							}
							grpOptions.Controls.Add(picker);
							_tagControls.Add(tag, picker);
							vOffset += 6 + picker.Height;
						}
						else if (tag.InputParams is TagListInputParams)
						{
							//List/Comboboiox
							TagListInputParams listParams = (TagListInputParams)tag.InputParams;
							ListControl listBox = null;
							// Only SingleSelectedListBox gets a ListBox; every other list type
							// gets a ComboBox.
							if (listParams.Type == TagListType.SingleSelectedListBox)
							{
								//ListBox
								ListBox box = new ListBox();
								box.DisplayMember = "Value";
								object itemToSelect = null;
								foreach (object listItem in listParams.Items)
								{
									string listItemText = Strings.PrintingStrings.TryFindValue(listItem.ToString(), _culture);
									// The raw item is kept as Key for saving, and the localized
									// text is shown through DisplayMember "Value". The item is
									// selected when it Equals the current tag value; if none
									// matches, nothing is selected.
									ComboBoxItem item = new ComboBoxItem(listItem, listItemText);
									if (listItem.Equals(tag.Value))
										itemToSelect = item;
									box.Items.Add(item);
								}
								box.SelectedItem = itemToSelect;
								listBox = box;
							}
							else
							{
								//ComboBox
								ComboBox box = new ComboBox();
								box.DisplayMember = "Value";
								object itemToSelect = null;
								foreach (object listItem in listParams.Items)
								{
									string listItemText = Strings.PrintingStrings.TryFindValue(listItem.ToString(), _culture);
									ComboBoxItem item = new ComboBoxItem(listItem, listItemText);
									if (listItem.Equals(tag.Value))
										itemToSelect = item;
									box.Items.Add(item);
								}
								box.SelectedItem = itemToSelect;
								listBox = box;
							}

							listBox.Top = vOffset;
							listBox.Left = hOffset;
							if (hOffset > 8)
							{
								controls.Add(listBox);
								if (hOffset > maxWidth)
									maxWidth = hOffset;
							}
							grpOptions.Controls.Add(listBox);
							_tagControls.Add(tag, listBox);
							vOffset += 6 + listBox.Height;
						}
					}
				}
			}
			// Runs after every row is placed, when maxWidth is final.
			foreach (Control control in controls)
			{
				//always align options to the left
				control.Left = maxWidth;
			}

			// grpOptions is AutoSize, so extra rows can make it taller than grpFonts; the form
			// grows by the difference.
			int delta = grpOptions.Height - grpFonts.Height;
			if (delta > 0)
				Height += delta;

			// If grpOptions grew wider, e.g. Left 10, Width 300, grpFonts.Left 280, then
			// 10+300+8-280 = 38 and the form widens by 38.
			delta = grpOptions.Left + grpOptions.Width + 8 - grpFonts.Left;
			if (delta > 0)
				Width += delta;

			// Done after the group has its final width, so each text box reaches 8 pixels short of
			// the group's right edge.
			foreach (TextBox txtBox in textBoxes)
			{
				txtBox.Width = grpOptions.Width - 8 - txtBox.Left;
			}
		}

		/// <summary>
		/// Plain string replacement in dictionary order; a null source would throw on Replace.
		/// </summary>
		private string ConvertToUITags(string source)
		{
			string res = source;
			foreach (KeyValuePair<string, string> kvp in _standardTags)
			{
				res = res.Replace(kvp.Key, kvp.Value);
			}

			return res;
		}

		/// <summary>
		/// Labels typed by hand, such as "[Date printed]", also turn into tags.
		/// </summary>
		private string ConvertToPrintDocTags(string source)
		{
			string res = source;
			foreach (KeyValuePair<string, string> kvp in _standardTags)
			{
				res = res.Replace(kvp.Value, kvp.Key);
			}

			return res;
		}

		/// <summary>
		/// Pairs a raw list item with its display text; ListBox and ComboBox show Value through
		/// DisplayMember, and btnOk_Click saves Key.
		/// </summary>
		private struct ComboBoxItem
		{
			private object _key;
			private string _value;
			public ComboBoxItem(object key, string value)
			{
				_key = key;
				_value = value;
			}

			public object Key
			{
				get { return _key; }
			}

			public string Value
			{
				get { return _value; }
			}
		}
	}
}
