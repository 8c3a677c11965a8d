/*
 * Edits a gradient blend as a list of points, each with a position and a factor. gpeMain holds the
 * points, and each point's Tag carries the ThemeBlendItem that GetBlend returns, so every edit
 * path rebuilds that Tag. SetBlend loads the points, and the two percent editors show the selected
 * point. The handlers keep the control and the editors in step, using BeginUpdate/EndUpdate with
 * the UpdateLocked check so one side's update does not echo back. User changes end in OnChanged,
 * which raises Changed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Input;
using C1.Win.Themes;
using GardeRel.Classes;
using SmartAssembly.Attributes;

using NetPropGrid = C1.Win.Input.C1PropertyGrid;

namespace GardeRel.Controls.BackgroundEditor
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ThemeBlendEditor : BaseUserControl
    {
        #region Fields

        private EventHandler _changed;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the blend points. GetBlend reads each point's Tag, not its raw floats.
        /// </summary>
        private GradientPointsControl gpeMain;
        private C1.Win.Input.C1Label lblPosition;
        private GardeRel.Controls.ThemeTree.Editors.PercentEditor peFactor;
        private C1.Win.Input.C1Label lblFactor;
        private GardeRel.Controls.ThemeTree.Editors.PercentEditor pePosition;
        private C1.Win.Input.C1Button btnRemove;
        private C1.Win.Input.C1Button btnAdd;

        #endregion

        #region Constructor & Destructor

        public ThemeBlendEditor()
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeBlendEditor));

            peFactor.ButtonsSettings.CustomButton.Visible = false;
            pePosition.ButtonsSettings.CustomButton.Visible = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a point whose Tag is a fresh ThemeBlendItem built from the raw floats, then
        /// appends it. SetBlend calls it only for the default 0/0 and 1/1 pair.
        /// </summary>
        private GradientPoint AddPoint(float position, float factor)
        {
            GradientPoint gradientPoint = new GradientPoint();
            gradientPoint.Position = position;
            gradientPoint.Factor = factor;
            gradientPoint.Tag = new ThemeBlendItem(position, factor);

            gpeMain.GradientPoints.Add(gradientPoint);

            return gradientPoint;
        }

        protected virtual void OnChanged()
        {
            if (_changed != null)
            {
                _changed(this, EventArgs.Empty);
            }
        }

        public void Init(ThemeHandler themeHandler, ThemeSectionPropBag themeSection)
        {
            // Both editors get a range of 0 to 100 and a float link to the given theme handler and
            // section.
            int valueRange = 100;

            pePosition.Link = new ThemeTree.Editors.SimpleLink(themeHandler, themeSection, ValueConverter.Float, Classes.ThemeValueInfo.NoValue);
            pePosition.MinValue = 0;
            pePosition.MaxValue = valueRange;

            peFactor.Link = new ThemeTree.Editors.SimpleLink(themeHandler, themeSection, ValueConverter.Float, Classes.ThemeValueInfo.NoValue);
            peFactor.MinValue = 0;
            peFactor.MaxValue = valueRange;
        }

        public void SetBlend(ThemeBlend themeBlend)
        {
            // The point list is rebuilt inside gpeMain's own update bracket.
            gpeMain.BeginUpdate();
            gpeMain.GradientPoints.Clear();

            // A null or invalid blend becomes a linear two-point ramp: position 0 with factor 0,
            // and position 1 with factor 1. GetBlend maps exactly this pair back to
            // ThemeBlend.Default.
            if (themeBlend == null || !themeBlend.Valid)
            {
                AddPoint(0f, 0f);
                AddPoint(1f, 1f);
            }
            else
            {
                // Each point keeps the original ThemeBlendItem as its Tag, so points the user does
                // not touch come back from GetBlend as the same objects.
                foreach (ThemeBlendItem themeBlendItem in themeBlend)
                {
                    GradientPoint gradientPoint = new GradientPoint();
                    gradientPoint.Position = themeBlendItem.Position.Value;
                    gradientPoint.Factor = themeBlendItem.Factor.Value;
                    gradientPoint.Tag = themeBlendItem;

                    gpeMain.GradientPoints.Add(gradientPoint);
                }
            }

            // Selects the first point so the editors and buttons have a current point.
            gpeMain.SelectedPoint = gpeMain.GradientPoints[0];

            gpeMain.EndUpdate();
        }

        public ThemeBlend GetBlend()
        {
            // Two points at exactly (0, 0) and (1, 1) form the linear ramp and are returned as
            // ThemeBlend.Default instead of a new blend. For example, after SetBlend(null) with no
            // edits, GetBlend returns Default.
            if (gpeMain.GradientPoints.Count == 2)
            {
                if (gpeMain.GradientPoints[0].Position == 0f
                    && gpeMain.GradientPoints[0].Factor == 0f
                    && gpeMain.GradientPoints[1].Position == 1f
                    && gpeMain.GradientPoints[1].Factor == 1f)
                {
                    return ThemeBlend.Default;
                }
            }

            // Any other point list is built from the Tags in list order. The ThemeFloatValue
            // objects set by the editors are kept as they are, not rebuilt from the points'
            // floats.
            ThemeBlendItem[] themeBlendItems = new ThemeBlendItem[gpeMain.GradientPoints.Count];
            for (int i = 0; i < gpeMain.GradientPoints.Count; i++)
            {
                themeBlendItems[i] = (ThemeBlendItem)gpeMain.GradientPoints[i].Tag;
            }
            return new ThemeBlend(themeBlendItems);
        }

        #endregion

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color StartColor
        {
            get
            {
                return gpeMain.StartColor;
            }
            set
            {
                gpeMain.StartColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color EndColor
        {
            get
            {
                return gpeMain.EndColor;
            }
            set
            {
                gpeMain.EndColor = value;
            }
        }

        /// <summary>
        /// Returns the ThemeBlendItem of the selected point. It is null when nothing is selected or
        /// when the Tag is not a ThemeBlendItem.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ThemeBlendItem SelectedPoint
        {
            get
            {
                if (gpeMain.SelectedPoint != null)
                {
                    return gpeMain.SelectedPoint.Tag as ThemeBlendItem;
                }

                return null;
            }
        }

        #endregion

        #region Events

        public event EventHandler Changed
        {
            add
            {
                _changed += value;
            }
            remove
            {
                _changed -= value;
            }
        }

        #endregion

        #region Control event Handlers

        /// <summary>
        /// Matches buttons and editors to the selection. With no point selected, everything is
        /// disabled and both editors are cleared. Otherwise Remove is enabled only when there are
        /// more than two points.
        /// </summary>
        private void gpeMain_SelectedPointChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }

            var selectedPoint = SelectedPoint;
            if (selectedPoint == null)
            {
                btnAdd.Enabled = false;
                btnRemove.Enabled = false;
                lblPosition.Enabled = false;
                lblFactor.Enabled = false;
                pePosition.Enabled = false;
                peFactor.Enabled = false;

                BeginUpdate();
                pePosition.SetEmpty();
                peFactor.SetEmpty();
                EndUpdate();
            }
            else
            {
                btnAdd.Enabled = true;
                btnRemove.Enabled = gpeMain.GradientPoints.Count > 2;
                lblPosition.Enabled = true;
                lblFactor.Enabled = true;
                pePosition.Enabled = true;
                peFactor.Enabled = true;

                // Editor values are set inside BeginUpdate so that their ThemeValueChanged
                // handlers return at the UpdateLocked check instead of writing back to the point.
                BeginUpdate();
                pePosition.ThemeValue = selectedPoint.Position;
                peFactor.ThemeValue = selectedPoint.Factor;
                EndUpdate();
            }
        }

        /// <summary>
        /// Runs when a point moves in gpeMain. The new position replaces the Tag's position and the
        /// old factor is kept. For example, a point dragged to 0.4 with factor 0.7 gets Tag (0.4,
        /// 0.7).
        /// </summary>
        private void gpeMain_PointChanged(GradientPointsControl sender, GradientPointEventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }

            ThemeBlendItem oldBlendPoint = (ThemeBlendItem)e.Point.Tag;
            ThemeFloatValue newPos = new ThemeFloatValue(e.Point.Position);
            e.Point.Tag = new ThemeBlendItem(newPos, oldBlendPoint.Factor);

            // Shows the new position in pePosition without running its change handler, then
            // reports the edit.
            BeginUpdate();
            pePosition.SetValue(e.Point.Position);
            EndUpdate();

            OnChanged();
        }

        /// <summary>
        /// A point added in the control gets a new Tag from its raw position and factor, so
        /// GetBlend can cast every Tag to ThemeBlendItem.
        /// </summary>
        private void gpeMain_PointAdded(GradientPointsControl sender, GradientPointEventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }

            BeginUpdate();
            e.Point.Tag = new ThemeBlendItem(e.Point.Position, e.Point.Factor);
            EndUpdate();

            OnChanged();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (SelectedPoint == null)
            {
                return;
            }

            // gpeMain creates the point. The PointAdded handler then tags it and raises Changed.
            gpeMain.AddPoint();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Never removes a point when only two are left, which matches the Remove button's
            // enabled state.
            if (SelectedPoint == null || gpeMain.GradientPoints.Count <= 2)
            {
                return;
            }

            gpeMain.GradientPoints.Remove(gpeMain.SelectedPoint);

            OnChanged();
        }

        /// <summary>
        /// Writes an edited position into the selected point. A null value moves the point to 0 but
        /// leaves its Tag unchanged. Otherwise the Tag gets the new value with the old factor, and
        /// the point moves to the value's float, or to 0 when TryGetValue fails.
        /// </summary>
        private void pePosition_ThemeValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }

            var selectedPoint = SelectedPoint;
            if (selectedPoint == null)
            {
                return;
            }

            // Moving the point may raise PointChanged. If it does, that handler stops at the
            // UpdateLocked check instead of rebuilding the Tag set below.
            BeginUpdate();

            var themeFloatValue = (ThemeFloatValue)pePosition.ThemeValue;
            if (themeFloatValue == null)
            {
                gpeMain.SelectedPoint.Position = 0;
            }
            else
            {
                gpeMain.SelectedPoint.Tag = new ThemeBlendItem(themeFloatValue, selectedPoint.Factor);

                float val;
                if (themeFloatValue.TryGetValue(out val))
                {
                    gpeMain.SelectedPoint.Position = val;
                }
                else
                {
                    gpeMain.SelectedPoint.Position = 0;
                }
            }

            EndUpdate();

            OnChanged();
        }

        /// <summary>
        /// Same steps as pePosition_ThemeValueChanged, but for the factor. The Tag keeps the old
        /// position and gets the new factor value, and the point's Factor becomes the value's
        /// float, or 0.
        /// </summary>
        private void peFactor_ThemeValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }

            var selectedPoint = SelectedPoint;
            if (selectedPoint == null)
            {
                return;
            }

            BeginUpdate();

            var themeFloatValue = (ThemeFloatValue)peFactor.ThemeValue;
            if (themeFloatValue == null)
            {
                gpeMain.SelectedPoint.Factor = 0;
            }
            else
            {
                gpeMain.SelectedPoint.Tag = new ThemeBlendItem(selectedPoint.Position, themeFloatValue);

                float val;
                if (themeFloatValue.TryGetValue(out val))
                {
                    gpeMain.SelectedPoint.Factor = val;
                }
                else
                {
                    gpeMain.SelectedPoint.Factor = 0;
                }
            }

            EndUpdate();

            OnChanged();
        }

        #endregion

        #region Standart control class code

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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeBlendEditor));
            this.lblPosition = new C1.Win.Input.C1Label();
            this.lblFactor = new C1.Win.Input.C1Label();
            this.btnAdd = new C1.Win.Input.C1Button();
            this.btnRemove = new C1.Win.Input.C1Button();
            this.peFactor = new GardeRel.Controls.ThemeTree.Editors.PercentEditor();
            this.pePosition = new GardeRel.Controls.ThemeTree.Editors.PercentEditor();
            this.gpeMain = new GradientPointsControl();
            this.SuspendLayout();
            // 
            // lblPosition
            // 
            this.lblPosition.ForeColor = System.Drawing.Color.Black;
            this.lblPosition.Location = new System.Drawing.Point(3, 42);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new System.Drawing.Size(65, 25);
            this.lblPosition.TabIndex = 3;
            this.lblPosition.Tag = null;
            this.lblPosition.Text = "Position:";
            this.lblPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFactor
            // 
            this.lblFactor.ForeColor = System.Drawing.Color.Black;
            this.lblFactor.Location = new System.Drawing.Point(3, 79);
            this.lblFactor.Name = "lblFactor";
            this.lblFactor.Size = new System.Drawing.Size(65, 25);
            this.lblFactor.TabIndex = 5;
            this.lblFactor.Tag = null;
            this.lblFactor.Text = "Factor:";
            this.lblFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.Location = new System.Drawing.Point(233, 4);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(30, 30);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Image = ((System.Drawing.Image)(resources.GetObject("btnRemove.Image")));
            this.btnRemove.Location = new System.Drawing.Point(266, 4);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(30, 30);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // peFactor
            // 
            this.peFactor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.peFactor.DecimalPlaces = 1;
            this.peFactor.Location = new System.Drawing.Point(75, 79);
            this.peFactor.Name = "peFactor";
            this.peFactor.NumericType = GardeRel.Controls.ThemeTree.Editors.NumericType.Float;
            this.peFactor.Size = new System.Drawing.Size(220, 25);
            this.peFactor.TabIndex = 6;
            this.peFactor.Tag = null;
            this.peFactor.ThemeValueChanged += new System.EventHandler(this.peFactor_ThemeValueChanged);
            this.peFactor.ButtonsSettings.CustomButton.Visible = false;
            // 
            // pePosition
            // 
            this.pePosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pePosition.DecimalPlaces = 1;
            this.pePosition.Location = new System.Drawing.Point(75, 44);
            this.pePosition.Name = "pePosition";
            this.pePosition.NumericType = GardeRel.Controls.ThemeTree.Editors.NumericType.Float;
            this.pePosition.Size = new System.Drawing.Size(220, 25);
            this.pePosition.TabIndex = 4;
            this.pePosition.Tag = null;
            this.pePosition.ThemeValueChanged += new System.EventHandler(this.pePosition_ThemeValueChanged);
            this.peFactor.ButtonsSettings.CustomButton.Visible = false;
            // 
            // gpeMain
            // 
            this.gpeMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gpeMain.GradientType = GradientType.Blend;
            this.gpeMain.Location = new System.Drawing.Point(3, 3);
            this.gpeMain.Name = "gpeMain";
            this.gpeMain.Size = new System.Drawing.Size(228, 32);
            this.gpeMain.TabIndex = 0;
            this.gpeMain.Text = "gradientPointsEditor1";
            this.gpeMain.PointAdded += new GardeRel.Controls.BackgroundEditor.GradientPointEventHandler(this.gpeMain_PointAdded);
            this.gpeMain.PointChanged += new GardeRel.Controls.BackgroundEditor.GradientPointEventHandler(this.gpeMain_PointChanged);
            this.gpeMain.SelectedPointChanged += new System.EventHandler(this.gpeMain_SelectedPointChanged);
            // 
            // ThemeBlendEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblPosition);
            this.Controls.Add(this.lblFactor);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.peFactor);
            this.Controls.Add(this.pePosition);
            this.Controls.Add(this.gpeMain);
            this.Name = "ThemeBlendEditor";
            this.Size = new System.Drawing.Size(300, 115);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }

}
