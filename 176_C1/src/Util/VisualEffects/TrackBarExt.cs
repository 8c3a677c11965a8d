/*
 * Pairs a TrackBar with a label that shows its current value, for editing a numeric property in a
 * drop-down. In factor mode the bar runs over 0–100 ticks that are scaled onto the float range
 * Minimum..Maximum. Otherwise the bar's own range is that range truncated to integers, and the
 * value is the tick itself. Every change, by the user or through the Value setter, refreshes the
 * label and raises Scroll.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Util.VisualEffects
{
    internal class TrackBarExt : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Label label1;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private float _min;
        /// <summary>
        /// The range defaults to 0..1 when nothing sets it.
        /// </summary>
        private float _max = 1f;
        private bool _factor = true;
        public event EventHandler Scroll;
        public float Minimum
        {
            get { return _min; }
            set
            {
                _min = value;
            }
        }
        public float Maximum
        {
            get { return _max; }
            set { _max = value; }
        }

        public bool Factor
        {
            get 
            {
                return _factor;
            }
            set
            {
                _factor = value;
                if (!_factor)
                {

                    // The range is copied to the bar only when Factor is assigned, so Minimum and
                    // Maximum must be set before Factor.
                    trackBar1.Minimum = (int)_min;
                    trackBar1.Maximum = (int)_max;
                }
                else
                {
                    trackBar1.Minimum = 0;
                    trackBar1.Maximum = 100;
                }    
            }
        }

        public float Value
        {
            get
            {
                if (_factor)
                {
                    // Example: Minimum 0.5, Maximum 2.5 and tick 25 give 0.5 + 0.25 × 2 = 1.0,
                    // rounded to three decimals.
                    return (float)Math.Round((_min + trackBar1.Value * (1/100f)* (_max - _min)),3);
                }
                else
                {
                    return trackBar1.Value;
                }
            }
            set
            {
                // Values outside the range are clamped to Minimum or Maximum before mapping.
                if (value > _max)
                {
                    value = _max;
                }
                else if (value < _min)
                {
                    value = _min;
                }
                if (_factor)
                {
                    // Inverse mapping: 1.0 in the range 0.5..2.5 gives round(100 × 0.5 / 2) = 25.
                    trackBar1.Value = (int)Math.Round((100f * (value - _min) / (_max - _min)));
                }
                else
                {
                    // Truncated toward zero, so 2.7 selects tick 2.
                    trackBar1.Value = (int)value;
                }
                // Calling the scroll handler keeps the label in step and raises Scroll for
                // programmatic changes as well.
                trackBar1_Scroll(this, EventArgs.Empty);
            }
        }
        public TrackBarExt()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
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
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBar1
            // 
            this.trackBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBar1.Maximum = 100;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(96, 44);
            this.trackBar1.TabIndex = 0;
            this.trackBar1.TickFrequency = 10;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(0, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TrackBarExt
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                this.label1 ,
                                                                          this.trackBar1});
            this.Name = "TrackBarExt";
            this.Size = new System.Drawing.Size(96, 44);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void trackBar1_Scroll(object sender, System.EventArgs e)
        {
            // Factor mode shows two decimals even though Value is rounded to three.
            label1.Text = string.Format((_factor ? "{0:0.00}" : "{0}"), Value);
            if (Scroll != null)
            {
                Scroll(this, e);
            }
        }
    }
}
