/*
 * Shows four bullet graphs and a settings panel whose controls change how all four are drawn. On
 * load, the caption-position combo box is filled with every caption position and each checkbox
 * gets a starting state and localized text. Each change handler then copies one setting onto all
 * four graphs, so the graphs always share the same display options. ApplyTheme pushes the
 * inherited Theme onto this control and all its children. The static Caption and Tooltip give the
 * localized name and hint for the preview.
 */
using System;
using System.Windows.Forms;
using C1.Win.Gauge;
using C1.Win.Themes;

namespace GardeRel.Controls.PreviewControls
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class C1GaugePreview : ThemePreviewBase
    {
        #region Constructors

        public C1GaugePreview()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region event handlers

        /// <summary>
        /// Load sets no graph property itself. The graphs pick up the starting states only through
        /// the change handlers wired in InitializeComponent.
        /// </summary>
        private void C1GaugePreview_Load(object sender, EventArgs e)
        {
            // Enum.GetValues gives an array holding every BulletGraphCaptionPosition, which
            // becomes the list of choices. Its items are the enum values themselves, which the
            // handler below depends on.
            this.cbPosition.ItemsDataSource = Enum.GetValues( typeof( C1.Win.Gauge.BulletGraphCaptionPosition ) );
            this.cbPosition.SelectedValue = C1.Win.Gauge.BulletGraphCaptionPosition.Left;
            this.chbShowValueText.Checked = false;
            this.chbShowScaleText.Checked = true;
            this.chbShowScaleMarks.Checked = true;
            this.chbIsReversed.Checked = false;
            this.chbShowCaption.Checked = true;

            // Localized strings replace the fixed English texts set in InitializeComponent, so the
            // labels follow the UI language.
            this.label1.Text = Strings.C1GaugePreview.CaptionPosition;
            this.chbShowScaleMarks.Text = Strings.C1GaugePreview.ShowScaleMarks;
            this.chbShowScaleText.Text = Strings.C1GaugePreview.ShowScaleText;
            this.chbShowValueText.Text = Strings.C1GaugePreview.ShowValueText;
            this.chbShowCaption.Text = Strings.C1GaugePreview.ShowCaption;
            this.chbIsReversed.Text = Strings.C1GaugePreview.IsReversed;
        }

        private void chbShowValueText_CheckedChanged( object sender, EventArgs e )
        {
            // ShowValue controls whether a graph shows its current value as text.
            this.c1BulletGraph1.ShowValue = this.chbShowValueText.Checked;
            this.c1BulletGraph2.ShowValue = this.chbShowValueText.Checked;
            this.c1BulletGraph3.ShowValue = this.chbShowValueText.Checked;
            this.c1BulletGraph4.ShowValue = this.chbShowValueText.Checked;
        }

        private void chbShowScaleText_CheckedChanged( object sender, EventArgs e )
        {
            // Labels and marks on the scale are switched separately, so each has its own checkbox.
            this.c1BulletGraph1.GraphScale.ShowLabels = this.chbShowScaleText.Checked;
            this.c1BulletGraph2.GraphScale.ShowLabels = this.chbShowScaleText.Checked;
            this.c1BulletGraph3.GraphScale.ShowLabels = this.chbShowScaleText.Checked;
            this.c1BulletGraph4.GraphScale.ShowLabels = this.chbShowScaleText.Checked;
        }

        private void chbShowScaleMarks_CheckedChanged( object sender, EventArgs e )
        {
            this.c1BulletGraph1.GraphScale.ShowMarks = this.chbShowScaleMarks.Checked;
            this.c1BulletGraph2.GraphScale.ShowMarks = this.chbShowScaleMarks.Checked;
            this.c1BulletGraph3.GraphScale.ShowMarks = this.chbShowScaleMarks.Checked;
            this.c1BulletGraph4.GraphScale.ShowMarks = this.chbShowScaleMarks.Checked;
        }

        private void chbIsReversed_CheckedChanged( object sender, EventArgs e )
        {
            this.c1BulletGraph1.IsReversed = this.chbIsReversed.Checked;
            this.c1BulletGraph2.IsReversed = this.chbIsReversed.Checked;
            this.c1BulletGraph3.IsReversed = this.chbIsReversed.Checked;
            this.c1BulletGraph4.IsReversed = this.chbIsReversed.Checked;
        }

        private void chbShowCaption_CheckedChanged( object sender, EventArgs e )
        {
            // A caption is hidden by emptying its text rather than through a visibility flag.
            // Checking the box again always restores these fixed English titles, replacing
            // whatever caption text a graph had before.
            if ( this.chbShowCaption.Checked )
            {
                this.c1BulletGraph1.Caption.Text = "Horizontal graph";
                this.c1BulletGraph2.Caption.Text = "Vertical graph";
                this.c1BulletGraph3.Caption.Text = "Bidirectional graph";
                this.c1BulletGraph4.Caption.Text = "Negativity graph";
            }
            else
            {
                this.c1BulletGraph1.Caption.Text = "";
                this.c1BulletGraph2.Caption.Text = "";
                this.c1BulletGraph3.Caption.Text = "";
                this.c1BulletGraph4.Caption.Text = "";
            }
        }

        private void cbPosition_SelectedItemChanged( object sender, EventArgs e )
        {
            // The type check passes only when the selected value is a caption position. Anything
            // else, such as null when nothing is selected, leaves the graphs as they are.
            object val = this.cbPosition.SelectedValue;
            if ( val is C1.Win.Gauge.BulletGraphCaptionPosition )
            {
                C1.Win.Gauge.BulletGraphCaptionPosition selectedPosition = (C1.Win.Gauge.BulletGraphCaptionPosition)val;
                this.c1BulletGraph1.Caption.Position = selectedPosition;
                this.c1BulletGraph2.Caption.Position = selectedPosition;
                this.c1BulletGraph3.Caption.Position = selectedPosition;
                this.c1BulletGraph4.Caption.Position = selectedPosition;
            }
        }

        #endregion event handlers

        #region Proporties

        /// <summary>
        /// Applies this.Theme, inherited from the base class, to this control and every control
        /// nested in it, including the graphs and the settings panel.
        /// </summary>
        public override void ApplyTheme()
        {
            C1ThemeController.ApplyThemeToControlTree(this, this.Theme, null, false);
        }

        /// <summary>
        /// Get Preview name
        /// </summary>
        public static string Caption
        {
            // Localized name of this preview, readable without creating an instance.
            get
            {
                return Strings.C1GaugePreview.Caption;
            }
        }

        /// <summary>
        /// Localized tooltip text, also static so it can be read without an instance.
        /// </summary>
        public static string Tooltip
        {
            get
            {
                return Strings.C1GaugePreview.Tooltip;
            }
        }

        #endregion Proporties
    }
}
