#region ================================================================================================================ USING
// ==============================================================================================|
// Imports                                                                                       |
// ==============================================================================================|
#region USING - .NET

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion
#region USING - 1CPrintExport

using C1.Win.FenleVel;

#endregion

#endregion

namespace C1.Win.FenleVel.Design
{
    /// <summary>
    /// Designer pane for editing a FenleVelTextSearchPanel's colors, fonts and border styles,
    /// grouped as Common, Search Text and Result List. Values are read from the panel in
    /// RefreshControlsValues, pushed back through SetValue as the user edits, and all restored at
    /// once by the reset link.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TextSearchPanelAppearanceForm : TextSearchPanelFormBase
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="TextSearchPanelAppearanceForm"/> class.
        /// </summary>
        public TextSearchPanelAppearanceForm()
        {
            // Need to call InitializeComponent();
            InitializeComponent();

            // Image for pictureBox
            m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneAppearance;

            // Localize the initialized component
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
        }
        #endregion

        #region Properties
        /// <summary>
        /// Casts the base class's Control to the search panel type. The form is meant only for a
        /// FenleVelTextSearchPanel, and this getter throws InvalidCastException for any other type
        /// of component.
        /// </summary>
        public FenleVelTextSearchPanel Control
        {
            get
            {
                // Each use of Control in this class repeats this cast of base.Control, so there is
                // no cached typed reference to keep in sync.
                return (FenleVelTextSearchPanel)base.Control;
            }
        }
        #endregion

        #region Private Overrides Methods
        /// <summary>
        /// Enables or disables the links depend on the state of the Form.
        /// </summary>
        protected override void RefreshControlsState()
        {
            // The link is enabled when at least one of the thirteen properties differs from the
            // value the reset handler restores. For example, if only SearchTextBorderStyle is
            // FixedSingle, every other test is false and that one makes the link enabled.
            // Own-panel colors, font and styles are compared directly. Search-text and result-list
            // colors and fonts rely on the panel's ShouldSerialize methods. The font test uses the
            // parent's font because the reset handler clears Font to null so it inherits. If a
            // property is added to the reset, add its test here too, or the link can stay disabled
            // when only that property has changed.
            m_lblResetToDefault.Enabled = (Control.ForeColor != SystemColors.ControlText ||
                                           Control.BackColor != SystemColors.Control ||
                                           Control.Font != Control.Parent.Font ||
                                           Control.BorderStyle != BorderStyle.Fixed3D ||
                                           Control.FlatStyle != FlatStyle.Standard ||
                                           Control.ShouldSerializeSearchTextForeColor() ||
                                           Control.ShouldSerializeSearchTextBackColor() ||
                                           Control.ShouldSerializeSearchTextFont() ||
                                           Control.SearchTextBorderStyle != BorderStyle.Fixed3D ||                                                                              
                                           Control.ShouldSerializeResultListForeColor() ||
                                           Control.ShouldSerializeResultListBackColor() ||
                                           Control.ShouldSerializeResultListFont() ||
                                           Control.ResultListBorderStyle != BorderStyle.Fixed3D);
        }

        /// <summary>
        /// Refresh the state of the controls.
        /// </summary>
        protected override void RefreshControlsValues()
        {
            // The base refresh runs first, and then the pickers are loaded group by group in the
            // same order as the group boxes on the form.
            base.RefreshControlsValues();

            // Common
            m_cpikForeColor.Value = Control.ForeColor;
            m_cpikBackColor.Value = Control.BackColor;
            m_fpikFont.Value = Control.Font;
            // The enum combos are filled through a helper given the property name as a string.
            // That string must match the panel's property name exactly, because nothing checks it
            // when compiling.
            EnumValue_ComboInit(Control, m_cmbBorderStyle, typeof(BorderStyle), "BorderStyle");
            EnumValue_ComboInit(Control, m_cmbFlatStyle, typeof(FlatStyle), "FlatStyle");

            // Search text
            m_cpikSearchTextForeColor.Value = Control.SearchTextForeColor;
            m_cpikSearchTextBackColor.Value = Control.SearchTextBackColor;
            m_fpikSearchTextFont.Value = Control.SearchTextFont;
            EnumValue_ComboInit(Control, m_cmbSearchTextBorderStyle, typeof(BorderStyle), "SearchTextBorderStyle");

            // Result list
            m_cpikResultListForeColor.Value = Control.ResultListForeColor;
            m_cpikResultListBackColor.Value = Control.ResultListBackColor;
            m_fpikResultListFont.Value = Control.ResultListFont;
            EnumValue_ComboInit(Control, m_cmbResultListBorderStyle, typeof(BorderStyle), "ResultListBorderStyle");
        }
      
        #endregion
      
        #region Private Event Handlers
        /// <summary>
        /// Restores every appearance property as one designer change. The update lock is checked
        /// first. OnComponentChanging is then raised before anything is touched. Next all
        /// properties are written, and OnComponentChanged is raised with no member named, so the
        /// whole component is treated as modified. FullRefresh last reloads the pickers from the
        /// new values.
        /// </summary>
        private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Prevent changes when the form state is locked
            if (UpdateLocked)
                return;
          
            // OnComponentChanging may throw, for example a CheckoutException when the designer
            // refuses the edit. In that case the message is shown and no property is changed.
            try
            {
                // Sent "changing" message
                Designer.ComponentChangeService.OnComponentChanging(this.Control, null);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return;
            }

            // Change properties
            Control.ForeColor = System.Drawing.Color.Empty;
            Control.BackColor = System.Drawing.Color.Empty;
            Control.Font = null;
            Control.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            Control.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            // The search-text and result-list colors and fonts go through the panel's Reset
            // methods rather than fixed values. The three border styles are set to Fixed3D, which
            // is the value RefreshControlsState compares against.
            Control.ResetSearchTextForeColor();
            Control.ResetSearchTextBackColor();
            Control.ResetSearchTextFont();
            Control.SearchTextBorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            Control.ResetResultListForeColor();
            Control.ResetResultListBackColor();
            Control.ResetResultListFont();
            Control.ResultListBorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            // Sent "changed" message
            Designer.ComponentChangeService.OnComponentChanged(this.Control, null, null, null);
            
            // Update displayed values
            FullRefresh();
        }

        /// <summary>
        /// Each picker and combo handler below forwards its current value to the base SetValue
        /// under the panel property's name. The name strings must match the panel's property names
        /// and the names used in RefreshControlsValues.
        /// </summary>
        private void m_cpikForeColor_ValueChanged(object sender, EventArgs e)
        {
            SetValue("ForeColor", m_cpikForeColor.Value);
        }

        private void m_cpikBackColor_ValueChanged(object sender, EventArgs e)
        {
            SetValue("BackColor", m_cpikBackColor.Value);
        }

        private void m_fpikFont_ValueChanged(object sender, EventArgs e)
        {
            SetValue("Font", m_fpikFont.Value);
        }

        /// <summary>
        /// For the style combos the selected item object is passed as is, so the value depends on
        /// what EnumValue_ComboInit put into the list.
        /// </summary>
        private void m_cmbBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetValue("BorderStyle", m_cmbBorderStyle.SelectedItem);
        }

        private void m_cmbFlatStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetValue("FlatStyle", m_cmbFlatStyle.SelectedItem);
        }

        private void m_cpikSearchTextForeColor_ValueChanged(object sender, EventArgs e)
        {
            SetValue("SearchTextForeColor", m_cpikSearchTextForeColor.Value);
        }

        private void m_cpikSearchTextBackColor_ValueChanged(object sender, EventArgs e)
        {
            SetValue("SearchTextBackColor", m_cpikSearchTextBackColor.Value);
        }

        private void m_fpikSearchTextFont_ValueChanged(object sender, EventArgs e)
        {
            SetValue("SearchTextFont", m_fpikSearchTextFont.Value);
        }

        private void m_cmbSearchTextBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetValue("SearchTextBorderStyle", m_cmbSearchTextBorderStyle.SelectedItem);
        }

        private void m_cpikResultListForeColor_ValueChanged(object sender, EventArgs e)
        {
            SetValue("ResultListForeColor", m_cpikResultListForeColor.Value);
        }

        private void m_cpikResultListBackColor_ValueChanged(object sender, EventArgs e)
        {
            SetValue("ResultListBackColor", m_cpikResultListBackColor.Value);
        }

        private void m_fpikResultListFont_ValueChanged(object sender, EventArgs e)
        {
            SetValue("ResultListFont", m_fpikResultListFont.Value);
        }

        private void m_cmbResultListBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetValue("ResultListBorderStyle", m_cmbResultListBorderStyle.SelectedItem);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here. The base Dispose then releases the
            // rest of the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_grpPagesPaddingSmall = new System.Windows.Forms.GroupBox();
            this.m_fpikSearchTextFont = new C1.Util.Design.FontPicker();
            this.m_cpikSearchTextBackColor = new C1.Util.Design.ColorPicker();
            this.label7 = new System.Windows.Forms.Label();
            this.m_cmbSearchTextBorderStyle = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cpikSearchTextForeColor = new C1.Util.Design.ColorPicker();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.m_cpikBackColor = new C1.Util.Design.ColorPicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.m_cpikForeColor = new C1.Util.Design.ColorPicker();
            this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
            this.m_fpikFont = new C1.Util.Design.FontPicker();
            this.m_cmbFlatStyle = new System.Windows.Forms.ComboBox();
            this.m_cmbBorderStyle = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_fpikResultListFont = new C1.Util.Design.FontPicker();
            this.m_cpikResultListBackColor = new C1.Util.Design.ColorPicker();
            this.label10 = new System.Windows.Forms.Label();
            this.m_cmbResultListBorderStyle = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.m_cpikResultListForeColor = new C1.Util.Design.ColorPicker();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.m_pnlCaption.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
            this.m_grpPagesPaddingSmall.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlCaption
            // 
            this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.groupBox2);
            this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
            this.m_pnlContent.Controls.Add(this.groupBox3);
            this.m_pnlContent.Controls.Add(this.m_grpPagesPaddingSmall);
            this.m_pnlContent.Size = new System.Drawing.Size(298, 449);
            // 
            // m_lblFormCaption
            // 
            this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
            this.m_lblFormCaption.TabIndex = 0;
            this.m_lblFormCaption.Text = "Appearance";
            // 
            // m_grpPagesPaddingSmall
            // 
            this.m_grpPagesPaddingSmall.Controls.Add(this.m_fpikSearchTextFont);
            this.m_grpPagesPaddingSmall.Controls.Add(this.m_cpikSearchTextBackColor);
            this.m_grpPagesPaddingSmall.Controls.Add(this.label7);
            this.m_grpPagesPaddingSmall.Controls.Add(this.m_cmbSearchTextBorderStyle);
            this.m_grpPagesPaddingSmall.Controls.Add(this.label3);
            this.m_grpPagesPaddingSmall.Controls.Add(this.m_cpikSearchTextForeColor);
            this.m_grpPagesPaddingSmall.Controls.Add(this.label8);
            this.m_grpPagesPaddingSmall.Controls.Add(this.label9);
            this.m_grpPagesPaddingSmall.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_grpPagesPaddingSmall.Location = new System.Drawing.Point(12, 166);
            this.m_grpPagesPaddingSmall.Name = "m_grpPagesPaddingSmall";
            this.m_grpPagesPaddingSmall.Size = new System.Drawing.Size(274, 127);
            this.m_grpPagesPaddingSmall.TabIndex = 1;
            this.m_grpPagesPaddingSmall.TabStop = false;
            this.m_grpPagesPaddingSmall.Text = "Search Text";
            // 
            // m_fpikSearchTextFont
            // 
            this.m_fpikSearchTextFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_fpikSearchTextFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_fpikSearchTextFont.FormattingEnabled = true;
            this.m_fpikSearchTextFont.Location = new System.Drawing.Point(94, 73);
            this.m_fpikSearchTextFont.Name = "m_fpikSearchTextFont";
            this.m_fpikSearchTextFont.Size = new System.Drawing.Size(174, 21);
            this.m_fpikSearchTextFont.TabIndex = 5;
            this.m_fpikSearchTextFont.ValueChanged += new System.EventHandler(this.m_fpikSearchTextFont_ValueChanged);
            // 
            // m_cpikSearchTextBackColor
            // 
            this.m_cpikSearchTextBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cpikSearchTextBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cpikSearchTextBackColor.FormattingEnabled = true;
            this.m_cpikSearchTextBackColor.Location = new System.Drawing.Point(116, 46);
            this.m_cpikSearchTextBackColor.Name = "m_cpikSearchTextBackColor";
            this.m_cpikSearchTextBackColor.Size = new System.Drawing.Size(152, 21);
            this.m_cpikSearchTextBackColor.TabIndex = 3;
            this.m_cpikSearchTextBackColor.ValueChanged += new System.EventHandler(this.m_cpikSearchTextBackColor_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 49);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(94, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Background color:";
            // 
            // m_cmbSearchTextBorderStyle
            // 
            this.m_cmbSearchTextBorderStyle.FormattingEnabled = true;
            this.m_cmbSearchTextBorderStyle.Location = new System.Drawing.Point(94, 100);
            this.m_cmbSearchTextBorderStyle.Name = "m_cmbSearchTextBorderStyle";
            this.m_cmbSearchTextBorderStyle.Size = new System.Drawing.Size(174, 21);
            this.m_cmbSearchTextBorderStyle.TabIndex = 7;
            this.m_cmbSearchTextBorderStyle.SelectedIndexChanged += new System.EventHandler(this.m_cmbSearchTextBorderStyle_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Text color:";
            // 
            // m_cpikSearchTextForeColor
            // 
            this.m_cpikSearchTextForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cpikSearchTextForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cpikSearchTextForeColor.FormattingEnabled = true;
            this.m_cpikSearchTextForeColor.Location = new System.Drawing.Point(116, 19);
            this.m_cpikSearchTextForeColor.Name = "m_cpikSearchTextForeColor";
            this.m_cpikSearchTextForeColor.Size = new System.Drawing.Size(152, 21);
            this.m_cpikSearchTextForeColor.TabIndex = 1;
            this.m_cpikSearchTextForeColor.ValueChanged += new System.EventHandler(this.m_cpikSearchTextForeColor_ValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 76);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(31, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "Font:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 103);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 13);
            this.label9.TabIndex = 6;
            this.label9.Text = "Border style:";
            // 
            // m_cpikBackColor
            // 
            this.m_cpikBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cpikBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cpikBackColor.FormattingEnabled = true;
            this.m_cpikBackColor.Location = new System.Drawing.Point(116, 46);
            this.m_cpikBackColor.Name = "m_cpikBackColor";
            this.m_cpikBackColor.Size = new System.Drawing.Size(152, 21);
            this.m_cpikBackColor.TabIndex = 3;
            this.m_cpikBackColor.ValueChanged += new System.EventHandler(this.m_cpikBackColor_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(94, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Background color:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(57, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Text color:";
            // 
            // m_cpikForeColor
            // 
            this.m_cpikForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cpikForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cpikForeColor.FormattingEnabled = true;
            this.m_cpikForeColor.Location = new System.Drawing.Point(116, 19);
            this.m_cpikForeColor.Name = "m_cpikForeColor";
            this.m_cpikForeColor.Size = new System.Drawing.Size(152, 21);
            this.m_cpikForeColor.TabIndex = 1;
            this.m_cpikForeColor.ValueChanged += new System.EventHandler(this.m_cpikForeColor_ValueChanged);
            // 
            // m_lblResetToDefault
            // 
            this.m_lblResetToDefault.AutoSize = true;
            this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 429);
            this.m_lblResetToDefault.Name = "m_lblResetToDefault";
            this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
            this.m_lblResetToDefault.TabIndex = 3;
            this.m_lblResetToDefault.TabStop = true;
            this.m_lblResetToDefault.Text = "Reset properties to default";
            this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
            // 
            // m_fpikFont
            // 
            this.m_fpikFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_fpikFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_fpikFont.FormattingEnabled = true;
            this.m_fpikFont.Location = new System.Drawing.Point(94, 73);
            this.m_fpikFont.Name = "m_fpikFont";
            this.m_fpikFont.Size = new System.Drawing.Size(174, 21);
            this.m_fpikFont.TabIndex = 5;
            this.m_fpikFont.ValueChanged += new System.EventHandler(this.m_fpikFont_ValueChanged);
            // 
            // m_cmbFlatStyle
            // 
            this.m_cmbFlatStyle.FormattingEnabled = true;
            this.m_cmbFlatStyle.Location = new System.Drawing.Point(94, 127);
            this.m_cmbFlatStyle.Name = "m_cmbFlatStyle";
            this.m_cmbFlatStyle.Size = new System.Drawing.Size(174, 21);
            this.m_cmbFlatStyle.TabIndex = 9;
            this.m_cmbFlatStyle.SelectedIndexChanged += new System.EventHandler(this.m_cmbFlatStyle_SelectedIndexChanged);
            // 
            // m_cmbBorderStyle
            // 
            this.m_cmbBorderStyle.FormattingEnabled = true;
            this.m_cmbBorderStyle.Location = new System.Drawing.Point(94, 100);
            this.m_cmbBorderStyle.Name = "m_cmbBorderStyle";
            this.m_cmbBorderStyle.Size = new System.Drawing.Size(174, 21);
            this.m_cmbBorderStyle.TabIndex = 7;
            this.m_cmbBorderStyle.SelectedIndexChanged += new System.EventHandler(this.m_cmbBorderStyle_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 76);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(31, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Font:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 130);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Flat style:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 103);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Border style:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_fpikFont);
            this.groupBox2.Controls.Add(this.m_cpikForeColor);
            this.groupBox2.Controls.Add(this.m_cmbFlatStyle);
            this.groupBox2.Controls.Add(this.m_cmbBorderStyle);
            this.groupBox2.Controls.Add(this.m_cpikBackColor);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(12, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(274, 154);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Common";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_fpikResultListFont);
            this.groupBox3.Controls.Add(this.m_cpikResultListBackColor);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.m_cmbResultListBorderStyle);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.m_cpikResultListForeColor);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(12, 299);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(274, 127);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Result List";
            // 
            // m_fpikResultListFont
            // 
            this.m_fpikResultListFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_fpikResultListFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_fpikResultListFont.FormattingEnabled = true;
            this.m_fpikResultListFont.Location = new System.Drawing.Point(94, 73);
            this.m_fpikResultListFont.Name = "m_fpikResultListFont";
            this.m_fpikResultListFont.Size = new System.Drawing.Size(174, 21);
            this.m_fpikResultListFont.TabIndex = 5;
            this.m_fpikResultListFont.ValueChanged += new System.EventHandler(this.m_fpikResultListFont_ValueChanged);
            // 
            // m_cpikResultListBackColor
            // 
            this.m_cpikResultListBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cpikResultListBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cpikResultListBackColor.FormattingEnabled = true;
            this.m_cpikResultListBackColor.Location = new System.Drawing.Point(116, 46);
            this.m_cpikResultListBackColor.Name = "m_cpikResultListBackColor";
            this.m_cpikResultListBackColor.Size = new System.Drawing.Size(152, 21);
            this.m_cpikResultListBackColor.TabIndex = 3;
            this.m_cpikResultListBackColor.ValueChanged += new System.EventHandler(this.m_cpikResultListBackColor_ValueChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(94, 13);
            this.label10.TabIndex = 2;
            this.label10.Text = "Background color:";
            // 
            // m_cmbResultListBorderStyle
            // 
            this.m_cmbResultListBorderStyle.FormattingEnabled = true;
            this.m_cmbResultListBorderStyle.Location = new System.Drawing.Point(94, 100);
            this.m_cmbResultListBorderStyle.Name = "m_cmbResultListBorderStyle";
            this.m_cmbResultListBorderStyle.Size = new System.Drawing.Size(174, 21);
            this.m_cmbResultListBorderStyle.TabIndex = 7;
            this.m_cmbResultListBorderStyle.SelectedIndexChanged += new System.EventHandler(this.m_cmbResultListBorderStyle_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(57, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "Text color:";
            // 
            // m_cpikResultListForeColor
            // 
            this.m_cpikResultListForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cpikResultListForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cpikResultListForeColor.FormattingEnabled = true;
            this.m_cpikResultListForeColor.Location = new System.Drawing.Point(116, 19);
            this.m_cpikResultListForeColor.Name = "m_cpikResultListForeColor";
            this.m_cpikResultListForeColor.Size = new System.Drawing.Size(152, 21);
            this.m_cpikResultListForeColor.TabIndex = 1;
            this.m_cpikResultListForeColor.ValueChanged += new System.EventHandler(this.m_cpikResultListForeColor_ValueChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 76);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(31, 13);
            this.label12.TabIndex = 4;
            this.label12.Text = "Font:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 103);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(65, 13);
            this.label13.TabIndex = 6;
            this.label13.Text = "Border style:";
            // 
            // TextSearchPanelAppearanceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(298, 472);
            this.Name = "TextSearchPanelAppearanceForm";
            this.m_pnlCaption.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
            this.m_grpPagesPaddingSmall.ResumeLayout(false);
            this.m_grpPagesPaddingSmall.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Private Fields
        private IContainer components = null;

        /// <summary>
        /// Despite its name, this group box holds the Search Text controls, placed between the
        /// Common and Result List groups.
        /// </summary>
        protected GroupBox m_grpPagesPaddingSmall;
        /// <summary>
        /// The reset link is protected, while the pickers are private. Its Enabled state is driven
        /// only by RefreshControlsState.
        /// </summary>
        protected LinkLabel m_lblResetToDefault;
        private C1.Util.Design.ColorPicker m_cpikBackColor;
        private Label label2;
        private ComboBox m_cmbBorderStyle;
        private Label label1;
        private C1.Util.Design.FontPicker m_fpikFont;
        private Label label4;
        private ComboBox m_cmbFlatStyle;
        private Label label5;
        private Label label6;
        private C1.Util.Design.ColorPicker m_cpikForeColor;
        private C1.Util.Design.ColorPicker m_cpikSearchTextBackColor;
        private Label label7;
        private Label label3;
        private C1.Util.Design.ColorPicker m_cpikSearchTextForeColor;
        /// <summary>
        /// Holds the Common controls, which edit the panel's own ForeColor, BackColor, Font,
        /// BorderStyle and FlatStyle.
        /// </summary>
        private GroupBox groupBox2;
        private C1.Util.Design.FontPicker m_fpikSearchTextFont;
        private Label label8;
        private ComboBox m_cmbSearchTextBorderStyle;
        private Label label9;
        /// <summary>
        /// Holds the Result List controls, which edit the ResultList color, font and border style
        /// properties.
        /// </summary>
        protected GroupBox groupBox3;
        private C1.Util.Design.FontPicker m_fpikResultListFont;
        private C1.Util.Design.ColorPicker m_cpikResultListBackColor;
        private Label label10;
        private ComboBox m_cmbResultListBorderStyle;
        private Label label11;
        private C1.Util.Design.ColorPicker m_cpikResultListForeColor;
        private Label label12;
        private Label label13;
        #endregion
    }
}
