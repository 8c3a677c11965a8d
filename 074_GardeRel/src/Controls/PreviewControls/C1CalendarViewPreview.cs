/*
 * Hosts a calendar view with a property grid and a row of date editors and text boxes shown in
 * default, disabled and read-only states, so a chosen theme can be previewed on all of them at
 * once. The constructor builds the layout, then wraps the calendar in a private adapter and hands
 * that adapter to the property grid, so grid edits change the live calendar directly. It also
 * seeds bolded and disabled dates relative to today. ApplyTheme pushes the current theme through
 * the whole control tree, and the static Caption and Tooltip read their text from resource
 * strings.
 */
namespace GardeRel.Controls.PreviewControls
{
    using C1.Win.Calendar;
    using C1.Win.Themes;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Represents the C1CalendarViewPreview class which Theme desginer use.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1CalendarViewPreview : ThemePreviewBase
    {
        /// <summary>
        /// Adapter over c1Calendar1 that the property grid edits; it is created once in the
        /// constructor and kept for the control's lifetime.
        /// </summary>
        private TestProperty _testProperty;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CalendarViewPreview"/> class.
        /// </summary>
        public C1CalendarViewPreview()
        {
            // Must run first, because c1Calendar1 is only created inside InitializeComponent;
            // building the adapter before it would wrap a null calendar.
            InitializeComponent();
            _testProperty = new TestProperty(c1Calendar1);
            // The grid shows only the properties TestProperty exposes, not every property of the
            // calendar.
            this.propertyGrid1.SelectedObject = _testProperty;

            // Now is read once so every seeded date shares one base; if today is the 10th, the
            // 11th to 13th are bolded and the 14th and 15th are disabled.
            System.DateTime date = System.DateTime.Now;
            c1Calendar1.MaxSelectionCount = 7;
            c1Calendar1.BoldedDates = new System.DateTime[] { date.AddDays(1), date.AddDays(2), date.AddDays(3) };
            c1Calendar1.DisabledDates = new System.DateTime[] { date.AddDays(4), date.AddDays(5) };
        }

        /// <summary>
        /// Gets the caption of the preview control. 
        /// </summary>
        /// <value>
        /// The caption of the preview control.
        /// </value>
        public static string Caption
        {
            // Static, so callers can read the caption without creating the control.
            get { return GardeRel.Strings.C1CalendarViewPreview.Caption; }
        }

        /// <summary>
        /// Gets the tooltip which used to show users what the control is.
        /// </summary>
        /// <value>
        /// The tooltip.
        /// </value>
        public static string Tooltip
        {
            get { return GardeRel.Strings.C1CalendarViewPreview.Tooltip; }
        }

        /// <summary>
        /// Applies the theme.
        /// </summary>
        public override void ApplyTheme()
        {
            // The base theme work runs first, then ApplyThemeToControlTree walks this control and
            // its children, so the calendar, editors, labels and grid all receive this.Theme.
            base.ApplyTheme();
            C1ThemeController.ApplyThemeToControlTree(this, this.Theme, null, false);
        }

        #region Wapper Property
        /// <summary>
        /// Each property reads and writes straight through to the wrapped calendar with no cached
        /// copy, so the grid always shows the calendar's current value; the attributes supply the
        /// grid's category and description text.
        /// </summary>
        private class TestProperty
        {
            private C1.Win.Calendar.C1CalendarView _calendar;

            public TestProperty(C1.Win.Calendar.C1CalendarView calendar)
            {
                _calendar = calendar;
            }

            /// <summary>
            /// The grid shows a value in bold when it differs from DefaultValue, and can reset it
            /// back to this value.
            /// </summary>
            [DefaultValue(0)]
            [Strings.C1Category("Behavior")]
            [Strings.C1Description("C1CalendarView.MaxColumns", "Gets or sets the maximum columns for the CalendarDimensions property.")]
            public int MaxColumns
            {
                get { return _calendar.MaxColumns; }
                set { _calendar.MaxColumns = value; }
            }

            /// <summary>
            /// InitializeComponent sets CalendarDimensions to 9, which differs from this default of
            /// 1, so the grid shows it as changed.
            /// </summary>
            [DefaultValue(1)]
            [Strings.C1Category("Appearance")]
            [Strings.C1Description("C1CalendarView.CalendarDimensions", "Gets or sets a value that indicates how many months will be shown.")]
            public int CalendarDimensions
            {
                get { return _calendar.CalendarDimensions; }
                set { _calendar.CalendarDimensions = value; }
            }

            /// <summary>
            /// Unlike most properties here, MinDate and MaxDate carry no DefaultValue attribute.
            /// </summary>
            [Strings.C1Category("Calendar")]
            [Strings.C1Description("C1CalendarView.MinDate", "Gets or sets the minimum allowable date.")]
            public System.DateTime MinDate
            {
                get { return _calendar.MinDate; }
                set { _calendar.MinDate = value; }
            }

            [Strings.C1Category("Calendar")]
            [Strings.C1Description("C1CalendarView.MaxDate", "Gets or sets the maximum allowable date.")]
            public System.DateTime MaxDate
            {
                get { return _calendar.MaxDate; }
                set { _calendar.MaxDate = value; }
            }

            /// <summary>
            /// The default is Day, which is the value the grid compares against.
            /// </summary>
            [DefaultValue(C1.CalendarView.SelectionType.Day)]
            [Strings.C1Category("Appearance")]
            [Strings.C1Description("C1CalendarView.PeriodSelectionType", "Gets or sets a value that specifies how to get a date period.")]
            public C1.CalendarView.SelectionType PeriodSelectionType
            {
                get { return _calendar.PeriodSelectionType; }
                set { _calendar.PeriodSelectionType = value; }
            }

            [DefaultValue(true)]
            [Strings.C1Category("Appearance")]
            [Strings.C1Description("C1CalendarView.ShowWeekNumbers", "Indicates whether control displays week numbers.")]
            public bool ShowWeekNumbers
            {
                get { return _calendar.ShowWeekNumbers; }
                set { _calendar.ShowWeekNumbers = value; }
            }

            /// <summary>
            /// default(Position) is the enum's zero value, which is what the grid treats as
            /// unchanged.
            /// </summary>
            [DefaultValue(default(C1.CalendarView.Position))]
            [Strings.C1Category("Appearance")]
            [Strings.C1Description("C1CalendarView.MonthTitlePosition", "Gets or sets value indicating where control displays the month title.")]
            public C1.CalendarView.Position MonthTitlePosition
            {
                get { return _calendar.MonthTitlePosition; }
                set { _calendar.MonthTitlePosition = value; }
            }

            [DefaultValue(default(C1.CalendarView.Position))]
            [Strings.C1Category("Appearance")]
            [Strings.C1Description("C1CalendarView.DayTitlePosition", "Gets or sets value indicating where control displays the day title.")]
            public C1.CalendarView.Position DayTitlePosition
            {
                get { return _calendar.DayTitlePosition; }
                set { _calendar.DayTitlePosition = value; }
            }

            [Strings.C1Category("Layout")]
            [Strings.C1Description("C1CalendarView.VerticalOrientationLayout", "Gets or sets the value indicating whether positioned vertically of the month.")]
            [DefaultValue(false)]
            public bool VerticalOrientationLayout
            {
                get { return _calendar.VerticalOrientationLayout; }
                set { _calendar.VerticalOrientationLayout = value; }
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container only on an explicit dispose and only if one exists; the base
            // call then releases the child controls.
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
            this.c1Calendar1 = new C1.Win.Calendar.C1CalendarView();

            c1Label6 = new C1.Win.Input.C1Label();
            c1Label5 = new C1.Win.Input.C1Label();
            c1Label3 = new C1.Win.Input.C1Label();
            c1Label1 = new C1.Win.Input.C1Label();
            c1Label4 = new C1.Win.Input.C1Label();

            splitContainer1 = new System.Windows.Forms.SplitContainer();
            propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            c1DateEdit4 = new C1.Win.Calendar.C1DateEdit();
            c1DateEdit5 = new C1.Win.Calendar.C1DateEdit();
            c1DateEdit6 = new C1.Win.Calendar.C1DateEdit();
            c1TextBox1 = new C1.Win.Input.C1TextBox();
            c1TextBox2 = new C1.Win.Input.C1TextBox();
            c1TextBox3 = new C1.Win.Input.C1TextBox();

            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(propertyGrid1);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(tableLayoutPanel1);
            splitContainer1.Size = new System.Drawing.Size(674, 392);
            splitContainer1.SplitterDistance = 223;
            splitContainer1.TabIndex = 1;
            // 
            // propertyGrid1
            // 
            propertyGrid1.BackColor = System.Drawing.SystemColors.Control;
            propertyGrid1.CommandsBackColor = System.Drawing.SystemColors.Control;
            propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            propertyGrid1.Location = new System.Drawing.Point(0, 0);
            propertyGrid1.Name = "propertyGrid1";
            propertyGrid1.Size = new System.Drawing.Size(223, 392);
            propertyGrid1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 181F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel1.Controls.Add(c1Label6, 3, 1);
            tableLayoutPanel1.Controls.Add(c1Label5, 2, 1);
            tableLayoutPanel1.Controls.Add(c1Label3, 1, 1);
            tableLayoutPanel1.Controls.Add(c1Calendar1, 0, 0);
            tableLayoutPanel1.Controls.Add(c1Label1, 0, 2);
            tableLayoutPanel1.Controls.Add(c1Label4, 0, 3);
            tableLayoutPanel1.Controls.Add(c1DateEdit4, 1, 2);
            tableLayoutPanel1.Controls.Add(c1DateEdit5, 2, 2);
            tableLayoutPanel1.Controls.Add(c1DateEdit6, 3, 2);
            tableLayoutPanel1.Controls.Add(c1TextBox1, 1, 3);
            tableLayoutPanel1.Controls.Add(c1TextBox2, 2, 3);
            tableLayoutPanel1.Controls.Add(c1TextBox3, 3, 3);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(447, 392);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // c1Label6
            // 
            c1Label6.AutoSize = true;
            c1Label6.Dock = System.Windows.Forms.DockStyle.Fill;
            c1Label6.Location = new System.Drawing.Point(360, 296);
            c1Label6.Name = "c1Label6";
            c1Label6.Size = new System.Drawing.Size(84, 30);
            c1Label6.TabIndex = 7;
            c1Label6.Tag = null;
            c1Label6.Text = "ReadOnly";
            c1Label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // c1Label5
            // 
            c1Label5.AutoSize = true;
            c1Label5.Dock = System.Windows.Forms.DockStyle.Fill;
            c1Label5.Location = new System.Drawing.Point(272, 296);
            c1Label5.Name = "c1Label5";
            c1Label5.Size = new System.Drawing.Size(82, 30);
            c1Label5.TabIndex = 6;
            c1Label5.Tag = null;
            c1Label5.Text = "Disabled";
            c1Label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // c1Label3
            // 
            c1Label3.AutoSize = true;
            c1Label3.Dock = System.Windows.Forms.DockStyle.Fill;
            c1Label3.Location = new System.Drawing.Point(184, 296);
            c1Label3.Name = "c1Label3";
            c1Label3.Size = new System.Drawing.Size(82, 30);
            c1Label3.TabIndex = 5;
            c1Label3.Tag = null;
            c1Label3.Text = "Default";
            c1Label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // c1Label1
            // 
            c1Label1.AutoSize = true;
            c1Label1.Dock = System.Windows.Forms.DockStyle.Fill;
            c1Label1.Location = new System.Drawing.Point(3, 320);
            c1Label1.Name = "c1Label1";
            c1Label1.Size = new System.Drawing.Size(175, 30);
            c1Label1.TabIndex = 1;
            c1Label1.Tag = null;
            c1Label1.Text = "C1DateEdit";
            // 
            // c1Label4
            // 
            c1Label4.AutoSize = true;
            c1Label4.Dock = System.Windows.Forms.DockStyle.Fill;
            c1Label4.Location = new System.Drawing.Point(3, 368);
            c1Label4.Name = "c1Label4";
            c1Label4.Size = new System.Drawing.Size(175, 30);
            c1Label4.TabIndex = 4;
            c1Label4.Tag = null;
            c1Label4.Text = "Input.C1TextBox";
            // 
            // c1DateEdit4
            // 
            c1DateEdit4.AllowSpinLoop = false;
            c1DateEdit4.Calendar.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            c1DateEdit4.Dock = System.Windows.Forms.DockStyle.Fill;
            c1DateEdit4.Location = new System.Drawing.Point(184, 323);
            c1DateEdit4.Name = "c1DateEdit4";
            c1DateEdit4.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            c1DateEdit6.AutoSize = true;
            c1DateEdit4.TabIndex = 11;
            c1DateEdit4.Tag = null;
            // 
            // c1DateEdit5
            // 
            c1DateEdit5.AllowSpinLoop = false;
            c1DateEdit5.Calendar.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            c1DateEdit5.Dock = System.Windows.Forms.DockStyle.Fill;
            c1DateEdit5.Enabled = false;
            c1DateEdit5.Location = new System.Drawing.Point(272, 323);
            c1DateEdit5.Name = "c1DateEdit5";
            c1DateEdit5.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            c1DateEdit6.AutoSize = true;
            c1DateEdit5.TabIndex = 12;
            c1DateEdit5.Tag = null;
            // 
            // c1DateEdit6
            // 
            c1DateEdit6.AllowSpinLoop = false;
            c1DateEdit6.Calendar.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            c1DateEdit6.Dock = System.Windows.Forms.DockStyle.Fill;
            c1DateEdit6.Location = new System.Drawing.Point(360, 323);
            c1DateEdit6.Name = "c1DateEdit6";
            c1DateEdit6.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            c1DateEdit6.AutoSize = true;
            c1DateEdit6.TabIndex = 13;
            c1DateEdit6.Tag = null;
            // 
            // c1TextBox1
            // 
            c1TextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            c1TextBox1.Location = new System.Drawing.Point(184, 371);
            c1TextBox1.Name = "c1TextBox1";
            c1TextBox1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            c1TextBox1.Size = new System.Drawing.Size(82, 30);
            c1TextBox1.TabIndex = 14;
            c1TextBox1.Tag = null;
            // 
            // c1TextBox2
            // 
            c1TextBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            c1TextBox2.Enabled = false;
            c1TextBox2.Location = new System.Drawing.Point(272, 371);
            c1TextBox2.Name = "c1TextBox2";
            c1TextBox2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            c1TextBox2.Size = new System.Drawing.Size(82, 30);
            c1TextBox2.TabIndex = 15;
            c1TextBox2.Tag = null;
            // 
            // c1TextBox3
            // 
            c1TextBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            c1TextBox3.Location = new System.Drawing.Point(360, 371);
            c1TextBox3.Name = "c1TextBox3";
            c1TextBox3.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            c1TextBox3.ReadOnly = true;
            c1TextBox3.Size = new System.Drawing.Size(84, 30);
            c1TextBox3.TabIndex = 16;
            c1TextBox3.Tag = null;
            // 
            // c1Calendar1
            // 
            c1Calendar1.CalendarDimensions = 9;
            c1Calendar1.CaptionFormat = null;
            tableLayoutPanel1.SetColumnSpan(c1Calendar1, 4);
            c1Calendar1.Dock = System.Windows.Forms.DockStyle.Fill;
            c1Calendar1.FirstDayOfWeek = System.DayOfWeek.Monday;
            c1Calendar1.Location = new System.Drawing.Point(3, 3);
            c1Calendar1.MaxDate = new System.DateTime(9999, 12, 31, 0, 0, 0, 0);
            c1Calendar1.Name = "c1Calendar1";
            c1Calendar1.ScrollBars = System.Windows.Forms.ScrollBars.None;
            c1Calendar1.Size = new System.Drawing.Size(441, 290);
            c1Calendar1.TabIndex = 0;
            c1Calendar1.Text = "c1Calendar1";
            // 
            // C1CalendarViewPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(splitContainer1);
            this.Name = "C1CalendarViewPreview";
            this.Size = new System.Drawing.Size(674, 392);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The one calendar shared by the layout and the TestProperty adapter; the constructor's
        /// date seeding and every grid edit act on this instance.
        /// </summary>
        private C1.Win.Calendar.C1CalendarView c1Calendar1;
        private C1.Win.Calendar.C1DateEdit c1DateEdit4;
        private C1.Win.Calendar.C1DateEdit c1DateEdit5;
        private C1.Win.Calendar.C1DateEdit c1DateEdit6;
        private C1.Win.Input.C1Label c1Label1;
        private C1.Win.Input.C1Label c1Label4;
        private C1.Win.Input.C1Label c1Label5;
        private C1.Win.Input.C1Label c1Label6;
        private C1.Win.Input.C1Label c1Label3;
        private C1.Win.Input.C1TextBox c1TextBox1;
        private C1.Win.Input.C1TextBox c1TextBox2;
        private C1.Win.Input.C1TextBox c1TextBox3;
    }
}
