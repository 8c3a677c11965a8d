using System.Windows.Forms;
using C1.Win.Localization;
namespace GardeRel.Controls.PreviewControls
{
    partial class GaldaZoPanelPreview
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaldaZoPanelPreview));
            this.galdaZoPanel1 = new C1.Win.InputPanel.GaldaZoPanel();
            this.inputGroupHeader6 = new C1.Win.InputPanel.InputGroupHeader();
            this.inputDataNavigator1 = new C1.Win.InputPanel.InputDataNavigator();
            this.inputProgressBar1 = new C1.Win.InputPanel.InputProgressBar();
            this.inputTextBox1 = new C1.Win.InputPanel.InputTextBox();
            this.inputGroupHeader1 = new C1.Win.InputPanel.InputGroupHeader();
            this.inputCheckBox1 = new C1.Win.InputPanel.InputCheckBox();
            this.inputRadioButton1 = new C1.Win.InputPanel.InputRadioButton();
            this.inputRadioButton2 = new C1.Win.InputPanel.InputRadioButton();
            this.inputDatePicker1 = new C1.Win.InputPanel.InputDatePicker();
            this.inputComboBox1 = new C1.Win.InputPanel.InputComboBox();
            this.inputGroupHeader4 = new C1.Win.InputPanel.InputGroupHeader();
            this.inputOption1 = new C1.Win.InputPanel.InputOption();
            this.inputOption2 = new C1.Win.InputPanel.InputOption();
            this.inputOption3 = new C1.Win.InputPanel.InputOption();
            this.inputGroupHeader5 = new C1.Win.InputPanel.InputGroupHeader();
            this.inputOption4 = new C1.Win.InputPanel.InputOption();
            this.inputOption5 = new C1.Win.InputPanel.InputOption();
            this.inputComboBox2 = new C1.Win.InputPanel.InputComboBox();
            this.inputOption6 = new C1.Win.InputPanel.InputOption();
            this.inputOption7 = new C1.Win.InputPanel.InputOption();
            this.inputOption8 = new C1.Win.InputPanel.InputOption();
            this.inputImage1 = new C1.Win.InputPanel.InputImage();
            this.inputMenu1 = new C1.Win.InputPanel.InputMenu();
            this.inputButton2 = new C1.Win.InputPanel.InputButton();
            this.inputSeparator1 = new C1.Win.InputPanel.InputSeparator();
            this.inputButton3 = new C1.Win.InputPanel.InputButton();
            this.inputGroupHeader2 = new C1.Win.InputPanel.InputGroupHeader();
            this.inputSplitButton2 = new C1.Win.InputPanel.InputSplitButton();
            this.inputButton4 = new C1.Win.InputPanel.InputButton();
            this.inputButton5 = new C1.Win.InputPanel.InputButton();
            this.inputButton6 = new C1.Win.InputPanel.InputButton();
            this.inputMenu2 = new C1.Win.InputPanel.InputMenu();
            this.inputGroupHeader3 = new C1.Win.InputPanel.InputGroupHeader();
            this.inputButton7 = new C1.Win.InputPanel.InputButton();
            this.inputButton8 = new C1.Win.InputPanel.InputButton();
            this.inputSplitButton1 = new C1.Win.InputPanel.InputSplitButton();
            this.inputButton9 = new C1.Win.InputPanel.InputButton();
            this.inputButton10 = new C1.Win.InputPanel.InputButton();
            this.inputButton11 = new C1.Win.InputPanel.InputButton();
            this.inputButton12 = new C1.Win.InputPanel.InputButton();
            this.inputButton13 = new C1.Win.InputPanel.InputButton();
            this.inputButton14 = new C1.Win.InputPanel.InputButton();
            this.inputButton15 = new C1.Win.InputPanel.InputButton();
            this.inputTrackBar1 = new C1.Win.InputPanel.InputTrackBar();
            this.inputLabel1 = new C1.Win.InputPanel.InputLabel();
            this.inputButton1 = new C1.Win.InputPanel.InputButton();
            this.inputButton23 = new C1.Win.InputPanel.InputButton();
            this.inputTrackBar2 = new C1.Win.InputPanel.InputTrackBar();
            this.inputLabel2 = new C1.Win.InputPanel.InputLabel();
            this.inputNumericBox1 = new C1.Win.InputPanel.InputNumericBox();
            this.inputLabel3 = new C1.Win.InputPanel.InputLabel();
            this.inputTimePicker1 = new C1.Win.InputPanel.InputTimePicker();
            this.inputSeparator2 = new C1.Win.InputPanel.InputSeparator();
            this.inputHtmlLabel1 = new C1.Win.InputPanel.InputHtmlLabel();
            this.inputGroupHeader7 = new C1.Win.InputPanel.InputGroupHeader();
            this.inputDataNavigator2 = new C1.Win.InputPanel.InputDataNavigator();
            this.inputProgressBar2 = new C1.Win.InputPanel.InputProgressBar();
            this.inputTrackBar3 = new C1.Win.InputPanel.InputTrackBar();
            this.inputButton16 = new C1.Win.InputPanel.InputButton();
            this.inputButton17 = new C1.Win.InputPanel.InputButton();
            this.inputMenu3 = new C1.Win.InputPanel.InputMenu();
            this.inputCheckBox2 = new C1.Win.InputPanel.InputCheckBox();
            this.inputNumericBox2 = new C1.Win.InputPanel.InputNumericBox();
            this.inputComboBox3 = new C1.Win.InputPanel.InputComboBox();
            this.inputRadioButton3 = new C1.Win.InputPanel.InputRadioButton();
            this.inputSeparator3 = new C1.Win.InputPanel.InputSeparator();
            this.inputHtmlLabel2 = new C1.Win.InputPanel.InputHtmlLabel();
            this.SuspendLayout();
            // 
            // galdaZoPanel1
            // 
            this.galdaZoPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.galdaZoPanel1.BorderThickness = 1;
            this.galdaZoPanel1.ChildSpacing = new System.Drawing.Size(4, 4);
            this.galdaZoPanel1.ErrorFrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.galdaZoPanel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galdaZoPanel1.Items.Add(this.inputGroupHeader6);
            this.galdaZoPanel1.Items.Add(this.inputDataNavigator1);
            this.galdaZoPanel1.Items.Add(this.inputProgressBar1);
            this.galdaZoPanel1.Items.Add(this.inputTextBox1);
            this.galdaZoPanel1.Items.Add(this.inputGroupHeader1);
            this.galdaZoPanel1.Items.Add(this.inputCheckBox1);
            this.galdaZoPanel1.Items.Add(this.inputRadioButton1);
            this.galdaZoPanel1.Items.Add(this.inputRadioButton2);
            this.galdaZoPanel1.Items.Add(this.inputDatePicker1);
            this.galdaZoPanel1.Items.Add(this.inputComboBox1);
            this.galdaZoPanel1.Items.Add(this.inputComboBox2);
            this.galdaZoPanel1.Items.Add(this.inputImage1);
            this.galdaZoPanel1.Items.Add(this.inputMenu1);
            this.galdaZoPanel1.Items.Add(this.inputSplitButton1);
            this.galdaZoPanel1.Items.Add(this.inputTrackBar1);
            this.galdaZoPanel1.Items.Add(this.inputLabel1);
            this.galdaZoPanel1.Items.Add(this.inputButton1);
            this.galdaZoPanel1.Items.Add(this.inputButton23);
            this.galdaZoPanel1.Items.Add(this.inputTrackBar2);
            this.galdaZoPanel1.Items.Add(this.inputLabel2);
            this.galdaZoPanel1.Items.Add(this.inputNumericBox1);
            this.galdaZoPanel1.Items.Add(this.inputLabel3);
            this.galdaZoPanel1.Items.Add(this.inputTimePicker1);
            this.galdaZoPanel1.Items.Add(this.inputSeparator2);
            this.galdaZoPanel1.Items.Add(this.inputHtmlLabel1);
            this.galdaZoPanel1.Items.Add(this.inputGroupHeader7);
            this.galdaZoPanel1.Items.Add(this.inputDataNavigator2);
            this.galdaZoPanel1.Items.Add(this.inputProgressBar2);
            this.galdaZoPanel1.Items.Add(this.inputTrackBar3);
            this.galdaZoPanel1.Items.Add(this.inputButton16);
            this.galdaZoPanel1.Items.Add(this.inputButton17);
            this.galdaZoPanel1.Items.Add(this.inputMenu3);
            this.galdaZoPanel1.Items.Add(this.inputCheckBox2);
            this.galdaZoPanel1.Items.Add(this.inputNumericBox2);
            this.galdaZoPanel1.Items.Add(this.inputComboBox3);
            this.galdaZoPanel1.Items.Add(this.inputRadioButton3);
            this.galdaZoPanel1.Items.Add(this.inputSeparator3);
            this.galdaZoPanel1.Items.Add(this.inputHtmlLabel2);
            this.galdaZoPanel1.Location = new System.Drawing.Point(12, 12);
            this.galdaZoPanel1.Name = "galdaZoPanel1";
            this.galdaZoPanel1.Size = new System.Drawing.Size(551, 419);
            this.galdaZoPanel1.TabIndex = 0;
            this.galdaZoPanel1.ToolTipSettings.HitTestVisible = true;
            // 
            // inputGroupHeader6
            // 
            this.inputGroupHeader6.Collapsible = true;
            this.inputGroupHeader6.Image = (System.Drawing.Image)(resources.GetObject("inputGroupHeader6.Image"));
            this.inputGroupHeader6.Name = "inputGroupHeader6";
            this.inputGroupHeader6.Text = "Bound Items";
            // 
            // inputDataNavigator1
            // 
            this.inputDataNavigator1.AddNewImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.AddNewImage"));
            this.inputDataNavigator1.AddNewToolTip = "Add New";
            this.inputDataNavigator1.ApplyImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.ApplyImage"));
            this.inputDataNavigator1.ApplyToolTip = "Apply Changes";
            this.inputDataNavigator1.CancelImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.CancelImage"));
            this.inputDataNavigator1.CancelToolTip = "Cancel Changes";
            this.inputDataNavigator1.DeleteImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.DeleteImage"));
            this.inputDataNavigator1.DeleteToolTip = "Delete";
            this.inputDataNavigator1.EditImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.EditImage"));
            this.inputDataNavigator1.EditToolTip = "Edit";
            this.inputDataNavigator1.MoveFirstImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.MoveFirstImage"));
            this.inputDataNavigator1.MoveFirstToolTip = "Move First";
            this.inputDataNavigator1.MoveLastImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.MoveLastImage"));
            this.inputDataNavigator1.MoveLastToolTip = "Move Last";
            this.inputDataNavigator1.MoveNextImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.MoveNextImage"));
            this.inputDataNavigator1.MoveNextToolTip = "Move Next";
            this.inputDataNavigator1.MovePreviousImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.MovePreviousImage"));
            this.inputDataNavigator1.MovePreviousToolTip = "Move Previous";
            this.inputDataNavigator1.Name = "inputDataNavigator1";
            this.inputDataNavigator1.ReloadImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.ReloadImage"));
            this.inputDataNavigator1.ReloadToolTip = "Reload Data";
            this.inputDataNavigator1.SaveImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator1.SaveImage"));
            this.inputDataNavigator1.SaveToolTip = "Save Data";
            this.inputDataNavigator1.ShowEditButton = true;
            this.inputDataNavigator1.ShowReloadButton = true;
            this.inputDataNavigator1.ShowSaveButton = true;
            this.inputDataNavigator1.ReloadData += new System.EventHandler(this.inputDataNavigator1_ReloadData);
            // 
            // inputProgressBar1
            // 
            this.inputProgressBar1.Height = 20;
            this.inputProgressBar1.Name = "inputProgressBar1";
            this.inputProgressBar1.Value = 46;
            this.inputProgressBar1.Width = 278;
            // 
            // inputTextBox1
            // 
            this.inputTextBox1.Name = "inputTextBox1";
            this.inputTextBox1.Width = 200;
            // 
            // inputGroupHeader1
            // 
            this.inputGroupHeader1.Collapsible = true;
            this.inputGroupHeader1.Name = "inputGroupHeader1";
            this.inputGroupHeader1.Text = "Unbound Items";
            // 
            // inputCheckBox1
            // 
            this.inputCheckBox1.Break = C1.Win.InputPanel.BreakType.None;
            this.inputCheckBox1.Height = 24;
            this.inputCheckBox1.Name = "inputCheckBox1";
            this.inputCheckBox1.Text = "Check Box";
            this.inputCheckBox1.ThreeState = true;
            this.inputCheckBox1.Width = 137;
            // 
            // inputRadioButton1
            // 
            this.inputRadioButton1.Break = C1.Win.InputPanel.BreakType.None;
            this.inputRadioButton1.Checked = true;
            this.inputRadioButton1.Name = "inputRadioButton1";
            this.inputRadioButton1.Text = "Radio Button";
            // 
            // inputRadioButton2
            // 
            this.inputRadioButton2.Name = "inputRadioButton2";
            this.inputRadioButton2.Text = "Radio Button";
            // 
            // inputDatePicker1
            // 
            this.inputDatePicker1.Name = "inputDatePicker1";
            this.inputDatePicker1.Width = 200;
            // 
            // inputComboBox1
            // 
            this.inputComboBox1.Break = C1.Win.InputPanel.BreakType.None;
            this.inputComboBox1.GripHandleVisible = true;
            this.inputComboBox1.Items.Add(this.inputGroupHeader4);
            this.inputComboBox1.Items.Add(this.inputOption1);
            this.inputComboBox1.Items.Add(this.inputOption2);
            this.inputComboBox1.Items.Add(this.inputOption3);
            this.inputComboBox1.Items.Add(this.inputGroupHeader5);
            this.inputComboBox1.Items.Add(this.inputOption4);
            this.inputComboBox1.Items.Add(this.inputOption5);
            this.inputComboBox1.Name = "inputComboBox1";
            this.inputComboBox1.Width = 143;
            // 
            // inputGroupHeader4
            // 
            this.inputGroupHeader4.Name = "inputGroupHeader4";
            this.inputGroupHeader4.Text = "Group";
            // 
            // inputOption1
            // 
            this.inputOption1.Name = "inputOption1";
            this.inputOption1.Text = "Option 1";
            // 
            // inputOption2
            // 
            this.inputOption2.Name = "inputOption2";
            this.inputOption2.Text = "Option 2";
            // 
            // inputOption3
            // 
            this.inputOption3.Name = "inputOption3";
            this.inputOption3.Text = "Option 3";
            // 
            // inputGroupHeader5
            // 
            this.inputGroupHeader5.Name = "inputGroupHeader5";
            this.inputGroupHeader5.Text = "Group";
            // 
            // inputOption4
            // 
            this.inputOption4.Name = "inputOption4";
            this.inputOption4.Text = "Option 4";
            // 
            // inputOption5
            // 
            this.inputOption5.Name = "inputOption5";
            this.inputOption5.Text = "Option 5";
            // 
            // inputComboBox2
            // 
            this.inputComboBox2.Break = C1.Win.InputPanel.BreakType.None;
            this.inputComboBox2.DropDownStyle = C1.Win.InputPanel.InputComboBoxStyle.DropDownList;
            this.inputComboBox2.Items.Add(this.inputOption6);
            this.inputComboBox2.Items.Add(this.inputOption7);
            this.inputComboBox2.Items.Add(this.inputOption8);
            this.inputComboBox2.Name = "inputComboBox2";
            this.inputComboBox2.Width = 114;
            // 
            // inputOption6
            // 
            this.inputOption6.Name = "inputOption6";
            this.inputOption6.Text = "Option 1";
            // 
            // inputOption7
            // 
            this.inputOption7.Name = "inputOption7";
            this.inputOption7.Text = "Option 2";
            // 
            // inputOption8
            // 
            this.inputOption8.Name = "inputOption8";
            this.inputOption8.Text = "Option 3";
            // 
            // inputImage1
            // 
            this.inputImage1.Height = 48;
            this.inputImage1.Image = (System.Drawing.Image)(resources.GetObject("inputImage1.Image"));
            this.inputImage1.ImageAlign = C1.Win.InputPanel.InputImageAlignment.TopLeft;
            this.inputImage1.ImageScaling = C1.Win.InputPanel.InputImageScaling.ClipImage;
            this.inputImage1.Name = "inputImage1";
            this.inputImage1.Width = 50;
            // 
            // inputMenu1
            // 
            this.inputMenu1.Items.Add(this.inputButton2);
            this.inputMenu1.Items.Add(this.inputSeparator1);
            this.inputMenu1.Items.Add(this.inputButton3);
            this.inputMenu1.Items.Add(this.inputGroupHeader2);
            this.inputMenu1.Items.Add(this.inputSplitButton2);
            this.inputMenu1.Items.Add(this.inputMenu2);
            this.inputMenu1.Name = "inputMenu1";
            this.inputMenu1.Text = "Menu";
            this.inputMenu1.Width = 128;
            // 
            // inputButton2
            // 
            this.inputButton2.CheckOnClick = true;
            this.inputButton2.Name = "inputButton2";
            this.inputButton2.Text = "Button";
            // 
            // inputSeparator1
            // 
            this.inputSeparator1.Name = "inputSeparator1";
            // 
            // inputButton3
            // 
            this.inputButton3.CheckOnClick = true;
            this.inputButton3.Image = (System.Drawing.Image)(resources.GetObject("inputButton3.Image"));
            this.inputButton3.Name = "inputButton3";
            this.inputButton3.Text = "Button";
            // 
            // inputGroupHeader2
            // 
            this.inputGroupHeader2.Image = (System.Drawing.Image)(resources.GetObject("inputGroupHeader2.Image"));
            this.inputGroupHeader2.Name = "inputGroupHeader2";
            this.inputGroupHeader2.Text = "Group";
            // 
            // inputSplitButton2
            // 
            this.inputSplitButton2.Image = (System.Drawing.Image)(resources.GetObject("inputSplitButton2.Image"));
            this.inputSplitButton2.Items.Add(this.inputButton4);
            this.inputSplitButton2.Items.Add(this.inputButton5);
            this.inputSplitButton2.Items.Add(this.inputButton6);
            this.inputSplitButton2.Name = "inputSplitButton2";
            this.inputSplitButton2.Text = "Split Button";
            // 
            // inputButton4
            // 
            this.inputButton4.Image = (System.Drawing.Image)(resources.GetObject("inputButton4.Image"));
            this.inputButton4.Name = "inputButton4";
            this.inputButton4.Text = "Button";
            // 
            // inputButton5
            // 
            this.inputButton5.Image = (System.Drawing.Image)(resources.GetObject("inputButton5.Image"));
            this.inputButton5.Name = "inputButton5";
            this.inputButton5.Text = "Button";
            // 
            // inputButton6
            // 
            this.inputButton6.Image = (System.Drawing.Image)(resources.GetObject("inputButton6.Image"));
            this.inputButton6.Name = "inputButton6";
            this.inputButton6.Text = "Button";
            // 
            // inputMenu2
            // 
            this.inputMenu2.Image = (System.Drawing.Image)(resources.GetObject("inputMenu2.Image"));
            this.inputMenu2.Items.Add(this.inputGroupHeader3);
            this.inputMenu2.Items.Add(this.inputButton7);
            this.inputMenu2.Items.Add(this.inputButton8);
            this.inputMenu2.Name = "inputMenu2";
            this.inputMenu2.Text = "Menu";
            // 
            // inputGroupHeader3
            // 
            this.inputGroupHeader3.Name = "inputGroupHeader3";
            this.inputGroupHeader3.Text = "Group";
            // 
            // inputButton7
            // 
            this.inputButton7.Image = (System.Drawing.Image)(resources.GetObject("inputButton7.Image"));
            this.inputButton7.Name = "inputButton7";
            this.inputButton7.Text = "Button";
            // 
            // inputButton8
            // 
            this.inputButton8.Image = (System.Drawing.Image)(resources.GetObject("inputButton8.Image"));
            this.inputButton8.Name = "inputButton8";
            this.inputButton8.Text = "Button";
            // 
            // inputSplitButton1
            // 
            this.inputSplitButton1.Break = C1.Win.InputPanel.BreakType.None;
            this.inputSplitButton1.Image = (System.Drawing.Image)(resources.GetObject("inputSplitButton1.Image"));
            this.inputSplitButton1.Items.Add(this.inputButton9);
            this.inputSplitButton1.Items.Add(this.inputButton10);
            this.inputSplitButton1.Items.Add(this.inputButton11);
            this.inputSplitButton1.Items.Add(this.inputButton12);
            this.inputSplitButton1.Items.Add(this.inputButton13);
            this.inputSplitButton1.Items.Add(this.inputButton14);
            this.inputSplitButton1.Items.Add(this.inputButton15);
            this.inputSplitButton1.Name = "inputSplitButton1";
            this.inputSplitButton1.Text = "Split Button";
            this.inputSplitButton1.Width = 128;
            // 
            // inputButton9
            // 
            this.inputButton9.Image = (System.Drawing.Image)(resources.GetObject("inputButton9.Image"));
            this.inputButton9.Name = "inputButton9";
            this.inputButton9.Text = "Button";
            // 
            // inputButton10
            // 
            this.inputButton10.Image = (System.Drawing.Image)(resources.GetObject("inputButton10.Image"));
            this.inputButton10.Name = "inputButton10";
            this.inputButton10.Text = "Button";
            // 
            // inputButton11
            // 
            this.inputButton11.Image = (System.Drawing.Image)(resources.GetObject("inputButton11.Image"));
            this.inputButton11.Name = "inputButton11";
            this.inputButton11.Text = "Button";
            // 
            // inputButton12
            // 
            this.inputButton12.Image = (System.Drawing.Image)(resources.GetObject("inputButton12.Image"));
            this.inputButton12.Name = "inputButton12";
            this.inputButton12.Text = "Button";
            // 
            // inputButton13
            // 
            this.inputButton13.Image = (System.Drawing.Image)(resources.GetObject("inputButton13.Image"));
            this.inputButton13.Name = "inputButton13";
            this.inputButton13.Text = "Button";
            // 
            // inputButton14
            // 
            this.inputButton14.Image = (System.Drawing.Image)(resources.GetObject("inputButton14.Image"));
            this.inputButton14.Name = "inputButton14";
            this.inputButton14.Text = "Button";
            // 
            // inputButton15
            // 
            this.inputButton15.Image = (System.Drawing.Image)(resources.GetObject("inputButton15.Image"));
            this.inputButton15.Name = "inputButton15";
            this.inputButton15.Text = "Button";
            // 
            // inputTrackBar1
            // 
            this.inputTrackBar1.Name = "inputTrackBar1";
            this.inputTrackBar1.TickFrequency = 1;
            this.inputTrackBar1.Value = 3;
            this.inputTrackBar1.Width = 243;
            // 
            // inputLabel1
            // 
            this.inputLabel1.Height = 36;
            this.inputLabel1.Name = "inputLabel1";
            this.inputLabel1.Text = "Long multiline Label with &Key accelerator";
            this.inputLabel1.Width = 143;
            // 
            // inputButton1
            // 
            this.inputButton1.Break = C1.Win.InputPanel.BreakType.None;
            this.inputButton1.Image = (System.Drawing.Image)(resources.GetObject("inputButton1.Image"));
            this.inputButton1.Name = "inputButton1";
            this.inputButton1.Text = "Button";
            this.inputButton1.ToolTipText = resources.GetString("inputButton1.ToolTipText");
            // 
            // inputButton23
            // 
            this.inputButton23.Break = C1.Win.InputPanel.BreakType.Group;
            this.inputButton23.CheckOnClick = true;
            this.inputButton23.Height = 46;
            this.inputButton23.Image = (System.Drawing.Image)(resources.GetObject("inputButton23.Image"));
            this.inputButton23.Name = "inputButton23";
            this.inputButton23.Text = "Button";
            this.inputButton23.ToolTipText = "This is a toggle button.<br>\r\nClick it to toggle";
            this.inputButton23.Width = 143;
            // 
            // inputTrackBar2
            // 
            this.inputTrackBar2.Break = C1.Win.InputPanel.BreakType.Column;
            this.inputTrackBar2.Height = 216;
            this.inputTrackBar2.Maximum = 100;
            this.inputTrackBar2.Name = "inputTrackBar2";
            this.inputTrackBar2.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.inputTrackBar2.StepFrequency = 5;
            this.inputTrackBar2.TickFrequency = 20;
            this.inputTrackBar2.Value = 65;
            this.inputTrackBar2.Width = 22;
            // 
            // inputLabel2
            // 
            this.inputLabel2.Name = "inputLabel2";
            this.inputLabel2.Text = "NumericBox: ";
            this.inputLabel2.Width = 100;
            // 
            // inputNumericBox1
            // 
            this.inputNumericBox1.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.inputNumericBox1.Name = "inputNumericBox1";
            this.inputNumericBox1.Value = new decimal(new int[] {
            123456,
            0,
            0,
            0});
            this.inputNumericBox1.Width = 147;
            // 
            // inputLabel3
            // 
            this.inputLabel3.Name = "inputLabel3";
            this.inputLabel3.Text = "TimePicker:";
            this.inputLabel3.Width = 100;
            // 
            // inputTimePicker1
            // 
            this.inputTimePicker1.Break = C1.Win.InputPanel.BreakType.Column;
            this.inputTimePicker1.Name = "inputTimePicker1";
            this.inputTimePicker1.Value = System.TimeSpan.Parse("20:31:55");
            this.inputTimePicker1.Width = 147;
            // 
            // inputSeparator2
            // 
            this.inputSeparator2.HorizontalAlign = C1.Win.InputPanel.InputContentAlignment.Stretch;
            this.inputSeparator2.Name = "inputSeparator2";
            this.inputSeparator2.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            this.inputSeparator2.Width = 356;
            // 
            // inputHtmlLabel1
            // 
            this.inputHtmlLabel1.Break = C1.Win.InputPanel.BreakType.Row;
            this.inputHtmlLabel1.Name = "inputHtmlLabel1";
            this.inputHtmlLabel1.Text = resources.GetString("inputHtmlLabel1.Text");
            this.inputHtmlLabel1.Width = 500;
            // 
            // inputGroupHeader7
            // 
            this.inputGroupHeader7.Collapsible = true;
            this.inputGroupHeader7.Enabled = false;
            this.inputGroupHeader7.Name = "inputGroupHeader7";
            this.inputGroupHeader7.Text = "Disabled Items";
            // 
            // inputDataNavigator2
            // 
            this.inputDataNavigator2.AddNewImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.AddNewImage"));
            this.inputDataNavigator2.AddNewToolTip = "Add New";
            this.inputDataNavigator2.ApplyImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.ApplyImage"));
            this.inputDataNavigator2.ApplyToolTip = "Apply Changes";
            this.inputDataNavigator2.CancelImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.CancelImage"));
            this.inputDataNavigator2.CancelToolTip = "Cancel Changes";
            this.inputDataNavigator2.DeleteImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.DeleteImage"));
            this.inputDataNavigator2.DeleteToolTip = "Delete";
            this.inputDataNavigator2.EditImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.EditImage"));
            this.inputDataNavigator2.EditToolTip = "Edit";
            this.inputDataNavigator2.Enabled = false;
            this.inputDataNavigator2.MoveFirstImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.MoveFirstImage"));
            this.inputDataNavigator2.MoveFirstToolTip = "Move First";
            this.inputDataNavigator2.MoveLastImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.MoveLastImage"));
            this.inputDataNavigator2.MoveLastToolTip = "Move Last";
            this.inputDataNavigator2.MoveNextImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.MoveNextImage"));
            this.inputDataNavigator2.MoveNextToolTip = "Move Next";
            this.inputDataNavigator2.MovePreviousImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.MovePreviousImage"));
            this.inputDataNavigator2.MovePreviousToolTip = "Move Previous";
            this.inputDataNavigator2.Name = "inputDataNavigator2";
            this.inputDataNavigator2.ReloadImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.ReloadImage"));
            this.inputDataNavigator2.ReloadToolTip = "Reload Data";
            this.inputDataNavigator2.SaveImage = (System.Drawing.Image)(resources.GetObject("inputDataNavigator2.SaveImage"));
            this.inputDataNavigator2.SaveToolTip = "Save Data";
            // 
            // inputProgressBar2
            // 
            this.inputProgressBar2.Break = C1.Win.InputPanel.BreakType.None;
            this.inputProgressBar2.Enabled = false;
            this.inputProgressBar2.Name = "inputProgressBar2";
            this.inputProgressBar2.Value = 55;
            this.inputProgressBar2.Width = 159;
            // 
            // inputTrackBar3
            // 
            this.inputTrackBar3.Enabled = false;
            this.inputTrackBar3.Maximum = 100;
            this.inputTrackBar3.Name = "inputTrackBar3";
            this.inputTrackBar3.StepFrequency = 5;
            this.inputTrackBar3.TickFrequency = 20;
            this.inputTrackBar3.Value = 65;
            this.inputTrackBar3.Width = 216;
            // 
            // inputButton16
            // 
            this.inputButton16.Break = C1.Win.InputPanel.BreakType.None;
            this.inputButton16.Enabled = false;
            this.inputButton16.Height = 31;
            this.inputButton16.Image = (System.Drawing.Image)(resources.GetObject("inputButton16.Image"));
            this.inputButton16.Name = "inputButton16";
            this.inputButton16.Text = "Button";
            this.inputButton16.Width = 75;
            // 
            // inputButton17
            // 
            this.inputButton17.Break = C1.Win.InputPanel.BreakType.None;
            this.inputButton17.CheckOnClick = true;
            this.inputButton17.Enabled = false;
            this.inputButton17.Height = 31;
            this.inputButton17.Image = (System.Drawing.Image)(resources.GetObject("inputButton17.Image"));
            this.inputButton17.Name = "inputButton17";
            this.inputButton17.Pressed = true;
            this.inputButton17.Text = "Pressed Button";
            this.inputButton17.Width = 119;
            // 
            // inputMenu3
            // 
            this.inputMenu3.Break = C1.Win.InputPanel.BreakType.None;
            this.inputMenu3.Enabled = false;
            this.inputMenu3.Image = (System.Drawing.Image)(resources.GetObject("inputMenu3.Image"));
            this.inputMenu3.Name = "inputMenu3";
            this.inputMenu3.Text = "Menu";
            // 
            // inputCheckBox2
            // 
            this.inputCheckBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.inputCheckBox2.Enabled = false;
            this.inputCheckBox2.Name = "inputCheckBox2";
            this.inputCheckBox2.Text = "Check Box";
            // 
            // inputNumericBox2
            // 
            this.inputNumericBox2.Break = C1.Win.InputPanel.BreakType.None;
            this.inputNumericBox2.Enabled = false;
            this.inputNumericBox2.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.inputNumericBox2.Name = "inputNumericBox2";
            this.inputNumericBox2.Tag = "";
            this.inputNumericBox2.Value = new decimal(new int[] {
            12345,
            0,
            0,
            0});
            this.inputNumericBox2.Width = 132;
            // 
            // inputComboBox3
            // 
            this.inputComboBox3.Enabled = false;
            this.inputComboBox3.Name = "inputComboBox3";
            this.inputComboBox3.Text = "ABCD";
            this.inputComboBox3.Width = 124;
            // 
            // inputRadioButton3
            // 
            this.inputRadioButton3.Enabled = false;
            this.inputRadioButton3.Name = "inputRadioButton3";
            this.inputRadioButton3.Text = "Radio Button";
            // 
            // inputSeparator3
            // 
            this.inputSeparator3.Name = "inputSeparator3";
            // 
            // inputHtmlLabel2
            // 
            this.inputHtmlLabel2.Break = C1.Win.InputPanel.BreakType.Row;
            this.inputHtmlLabel2.Enabled = false;
            this.inputHtmlLabel2.Name = "inputHtmlLabel2";
            this.inputHtmlLabel2.Text = resources.GetString("inputHtmlLabel2.Text");
            this.inputHtmlLabel2.Width = 500;
            // 
            // GaldaZoPanelPreview
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.galdaZoPanel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "GaldaZoPanelPreview";
            this.Size = new System.Drawing.Size(575, 443);
            this.ResumeLayout(false);

        }
        #endregion

        private C1.Win.InputPanel.GaldaZoPanel galdaZoPanel1;
        private C1.Win.InputPanel.InputGroupHeader inputGroupHeader6;
        private C1.Win.InputPanel.InputDataNavigator inputDataNavigator1;
        private C1.Win.InputPanel.InputProgressBar inputProgressBar1;
        private C1.Win.InputPanel.InputTextBox inputTextBox1;
        private C1.Win.InputPanel.InputGroupHeader inputGroupHeader1;
        private C1.Win.InputPanel.InputCheckBox inputCheckBox1;
        private C1.Win.InputPanel.InputRadioButton inputRadioButton1;
        private C1.Win.InputPanel.InputRadioButton inputRadioButton2;
        private C1.Win.InputPanel.InputDatePicker inputDatePicker1;
        private C1.Win.InputPanel.InputComboBox inputComboBox1;
        private C1.Win.InputPanel.InputGroupHeader inputGroupHeader4;
        private C1.Win.InputPanel.InputOption inputOption1;
        private C1.Win.InputPanel.InputOption inputOption2;
        private C1.Win.InputPanel.InputOption inputOption3;
        private C1.Win.InputPanel.InputGroupHeader inputGroupHeader5;
        private C1.Win.InputPanel.InputOption inputOption4;
        private C1.Win.InputPanel.InputOption inputOption5;
        private C1.Win.InputPanel.InputComboBox inputComboBox2;
        private C1.Win.InputPanel.InputOption inputOption6;
        private C1.Win.InputPanel.InputOption inputOption7;
        private C1.Win.InputPanel.InputOption inputOption8;
        private C1.Win.InputPanel.InputImage inputImage1;
        private C1.Win.InputPanel.InputMenu inputMenu1;
        private C1.Win.InputPanel.InputButton inputButton2;
        private C1.Win.InputPanel.InputSeparator inputSeparator1;
        private C1.Win.InputPanel.InputButton inputButton3;
        private C1.Win.InputPanel.InputGroupHeader inputGroupHeader2;
        private C1.Win.InputPanel.InputSplitButton inputSplitButton2;
        private C1.Win.InputPanel.InputButton inputButton4;
        private C1.Win.InputPanel.InputButton inputButton5;
        private C1.Win.InputPanel.InputButton inputButton6;
        private C1.Win.InputPanel.InputMenu inputMenu2;
        private C1.Win.InputPanel.InputGroupHeader inputGroupHeader3;
        private C1.Win.InputPanel.InputButton inputButton7;
        private C1.Win.InputPanel.InputButton inputButton8;
        private C1.Win.InputPanel.InputSplitButton inputSplitButton1;
        private C1.Win.InputPanel.InputButton inputButton9;
        private C1.Win.InputPanel.InputButton inputButton10;
        private C1.Win.InputPanel.InputButton inputButton11;
        private C1.Win.InputPanel.InputButton inputButton12;
        private C1.Win.InputPanel.InputButton inputButton13;
        private C1.Win.InputPanel.InputButton inputButton14;
        private C1.Win.InputPanel.InputButton inputButton15;
        private C1.Win.InputPanel.InputTrackBar inputTrackBar1;
        private C1.Win.InputPanel.InputLabel inputLabel1;
        private C1.Win.InputPanel.InputButton inputButton1;
        private C1.Win.InputPanel.InputButton inputButton23;
        private C1.Win.InputPanel.InputTrackBar inputTrackBar2;
        private C1.Win.InputPanel.InputLabel inputLabel2;
        private C1.Win.InputPanel.InputNumericBox inputNumericBox1;
        private C1.Win.InputPanel.InputLabel inputLabel3;
        private C1.Win.InputPanel.InputTimePicker inputTimePicker1;
        private C1.Win.InputPanel.InputSeparator inputSeparator2;
        [EndUserLocalizeOptions(true)]
        private C1.Win.InputPanel.InputHtmlLabel inputHtmlLabel1;
        private C1.Win.InputPanel.InputTrackBar inputTrackBar3;
        private C1.Win.InputPanel.InputGroupHeader inputGroupHeader7;
        private C1.Win.InputPanel.InputDataNavigator inputDataNavigator2;
        private C1.Win.InputPanel.InputProgressBar inputProgressBar2;
        private C1.Win.InputPanel.InputRadioButton inputRadioButton3;
        private C1.Win.InputPanel.InputMenu inputMenu3;
        private C1.Win.InputPanel.InputCheckBox inputCheckBox2;
        private C1.Win.InputPanel.InputButton inputButton16;
        private C1.Win.InputPanel.InputButton inputButton17;
        private C1.Win.InputPanel.InputNumericBox inputNumericBox2;
        private C1.Win.InputPanel.InputComboBox inputComboBox3;
        private C1.Win.InputPanel.InputSeparator inputSeparator3;
        [EndUserLocalizeOptions(true)]
        private C1.Win.InputPanel.InputHtmlLabel inputHtmlLabel2;
    }
}
