/*
 * Lets the user pick and edit a theme background value in one of three modes, empty, solid or
 * gradient, chosen with radio buttons. Init must be called first: it stores the handler and
 * property, reads the current value, shows only the modes the property allows, seeds both
 * sub-editors and checks the matching mode. The checked radio button decides which of the two
 * prebuilt sub-editors is hosted in the panel; with none hosted the background counts as
 * transparent. The preview draws the initial value beside the hosted sub-editor's result and is
 * redrawn on every sub-editor change. OK validates, saves through ThemeHandler.ChangePropValue and
 * then raises ClickOk, while Cancel only raises ClickCancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.Themes;
using GardeRel.Classes;
using GardeRel.Utils;

namespace GardeRel.Controls.BackgroundEditor
{
    /// <summary>
    /// Editor for a theme background property.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class BackgroundEditor : GardeRel.Controls.BackgroundEditor.BaseUserControl
    {
        #region Fields -----------------------------------------------------------------------

        private ThemeHandler _themeHandler;
        private BackgroundProp _backgroundProp;
        private ThemeSectionPropBag _themeSection;
        /// <summary>
        /// Value read from the property in Init, or null when the property had none; it is what the
        /// preview draws as the initial side.
        /// </summary>
        private ThemeBackground _initial;
        [EndUserLocalizeOptions(true)]
        private ThemeSolidBackgroundEditor _solidEditor;
        [EndUserLocalizeOptions(true)]
        private ThemeGradientBackgroundEditor _gradientEditor;
        [EndUserLocalizeOptions(true)]
        private ThemeBackgroundEditorBase _backgroundEditor;
        /// <summary>
        /// Backing delegates for the ClickOk and ClickCancel events, invoked by OnClickOk and
        /// OnClickCancel.
        /// </summary>
        private EventHandler _clickOk;
        private EventHandler _clickCancel;

        #endregion Fields --------------------------------------------------------------------

        #region Controls ---------------------------------------------------------------------

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton rbGradient;
        private System.Windows.Forms.RadioButton rbSolid;
        private System.Windows.Forms.RadioButton rbEmpty;
        private System.Windows.Forms.Panel pnlBrushEditor;
        private PreviewControl pcPreview;
        public System.Windows.Forms.Button btnOk;
        public System.Windows.Forms.Button btnCancel;

        #endregion Controls ------------------------------------------------------------------

        #region Constructors -----------------------------------------------------------------

        public BackgroundEditor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(GardeRel.Properties.Strings), this, typeof(BackgroundEditor));

            // Both sub-editors are created once here and kept for the life of the control;
            // switching modes only reparents them rather than building new ones.
            _solidEditor = (ThemeSolidBackgroundEditor)InitBackgroundEditor(new ThemeSolidBackgroundEditor());
            _gradientEditor = (ThemeGradientBackgroundEditor)InitBackgroundEditor(new ThemeGradientBackgroundEditor());
        }

        #endregion Constructors --------------------------------------------------------------

        #region EventHandlers ----------------------------------------------------------------

        /// <summary>
        /// Either sub-editor raises Changed when its value changes; the current preview calls
        /// GetBackground on every repaint, so invalidating is enough.
        /// </summary>
        private void OnBackgroundEditorChanged(object sender, EventArgs e)
        {
            pcPreview.Invalidate();
        }

        #endregion EventHandlers -------------------------------------------------------------

        #region Private methods --------------------------------------------------------------

        /// <summary>
        /// Makes a new sub-editor fill its host panel and refresh the preview on change, then
        /// returns the same instance so the constructor can cast and store it.
        /// </summary>
        private ThemeBackgroundEditorBase InitBackgroundEditor(ThemeBackgroundEditorBase editor)
        {
            editor.Dock = DockStyle.Fill;
            editor.Visible = true;
            editor.Changed += new EventHandler(this.OnBackgroundEditorChanged);
            return editor;
        }

        private bool HasColor(ColorProp prop)
        {
            Color value;
            if (!prop.TryGetValue(out value))
                return false;
            return (!value.IsEmpty) ? value.A != 0 : false;
        }

        /// <summary>
        /// Maps the checked radio button to a sub-editor: Solid gives _solidEditor, Gradient gives
        /// _gradientEditor, Empty or none gives null. If that one is already hosted nothing
        /// happens; otherwise the old one is detached by clearing its Parent, the new one is put
        /// into pnlBrushEditor and told it is active, and the preview is redrawn.
        /// </summary>
        private void UpdateBackgroundEditor()
        {
            ThemeBackgroundEditorBase newEditor = null;
            if (rbSolid.Checked)
                newEditor = _solidEditor;
            else if (rbGradient.Checked)
                newEditor = _gradientEditor;

            // A mode switch raises CheckedChanged on two radio buttons, the one unchecked and the
            // one checked, so this method runs twice and the second run returns here.
            if (object.ReferenceEquals(_backgroundEditor, newEditor))
                return;

            if (_backgroundEditor != null)
                _backgroundEditor.Parent = null;

            _backgroundEditor = newEditor;

            if (_backgroundEditor != null)
            {
                _backgroundEditor.Parent = this.pnlBrushEditor;
                _backgroundEditor.Activated();
            }

            pcPreview.Invalidate();
        }

        /// <summary>
        /// Invokes the ClickOk subscribers, if any, with this control as sender.
        /// </summary>
        protected virtual void OnClickOk()
        {
            if (_clickOk != null)
                _clickOk(this, EventArgs.Empty);
        }

        protected virtual void OnClickCancel()
        {
            if (_clickCancel != null)
                _clickCancel(this, EventArgs.Empty);
        }
        #endregion Private methods -----------------------------------------------------------

        #region Public methods ---------------------------------------------------------------

        /// <summary>
        /// Initializes editor.
        /// </summary>
        /// <param name="themeHandler">The ThemeHandler instance this editor will work with.</param>
        /// <param name="backgroundProp">An instance of <see cref="BackgroundProp"/> to edit.</param>
        /// <remarks>
        /// Call this method before using of this editor.
        /// </remarks>
        public void Init(ThemeHandler themeHandler, BackgroundProp backgroundProp)
        {
            _themeHandler = themeHandler;
            _backgroundProp = backgroundProp;
            _themeSection = _backgroundProp.ThemeSection;

            ThemeBackground initial;
            // With no stored value, _initial stays null for the preview, and a white background is
            // used only to seed the sub-editors.
            if (!_backgroundProp.TryGetValue( out initial))
            {
                _initial = null;
                initial = ThemeBackground.White;
            }
            else
            {
                _initial = initial;
            }
            // Brackets the radio changes below; while UpdateLocked reports true,
            // rbNoBackground_CheckedChanged skips them, and the editor is switched once by the
            // explicit UpdateBackgroundEditor call at the end.
            BeginUpdate();
            // Empty is offered only when the property both allows the Empty type and may be
            // assigned a none value; with AllowedTypes of Solid alone, only the Solid option stays
            // visible.
            rbEmpty.Visible = rbEmpty.Enabled = ((_backgroundProp.AllowedTypes & ThemeBackgroundType.Empty) != 0) && ((_backgroundProp.Flags & PropModifierFlags.CanAssignNoneValue) != 0);
            rbSolid.Visible = rbSolid.Enabled = (_backgroundProp.AllowedTypes & ThemeBackgroundType.Solid) != 0;
            // Any of the three gradient types enables the single Gradient option; which gradient
            // kind is used is left to the gradient sub-editor.
            rbGradient.Visible = rbGradient.Enabled = (_backgroundProp.AllowedTypes & (ThemeBackgroundType.LinearGradient | ThemeBackgroundType.CircularGradient | ThemeBackgroundType.RectangularGradient)) != 0;

            // The solid editor gets the initial value run through
            // Convert(ThemeBackgroundType.Solid), so it starts from a solid value even when the
            // initial one is a gradient; the gradient editor gets the value unchanged.
            _solidEditor.Init(this, initial.Convert(ThemeBackgroundType.Solid));
            _gradientEditor.Init(this, initial);

            // A solid value whose color equals Color.Transparent is shown as Empty; any other
            // solid value, including one whose color cannot be read, shows as Solid. Color
            // equality also compares the known-color identity, so a color built from ARGB with
            // zero alpha does not match.
            if (initial.BackgroundType == ThemeBackgroundType.Solid)
            {
                Color color;
                if (((ThemeSolidBackground)initial).Color.TryGetValue( out color) && color == Color.Transparent)
                {
                    rbEmpty.Checked = true;
                }
                else
                {
                    rbSolid.Checked = true;
                }
            }
            else if ((initial.BackgroundType & (ThemeBackgroundType.LinearGradient | ThemeBackgroundType.CircularGradient | ThemeBackgroundType.RectangularGradient)) != 0)
            {
                rbGradient.Checked = true;
            }
            // If the initial type matched neither branch, no option is checked and this call
            // leaves _backgroundEditor null.
            UpdateBackgroundEditor();

            EndUpdate();
        }

        /// <summary>
        /// Checks if all editor's controls contain valid data.
        /// </summary>
        /// <returns>True if controls are valid; false othwerwise</returns>
        public bool IsValid()
        {
            // Only the hosted sub-editor is checked, so Empty, with no sub-editor, is always
            // valid.
            if (_backgroundEditor != null && !_backgroundEditor.IsValid())
                return false;
            return true;
        }

        /// <summary>
        /// Stores data to theme.
        /// </summary>
        /// <returns>True if new background differs from initial; false otherwise.</returns>
        /// <remarks>The caller's responsibility is to check if editor is valid and to call the ThemeHandler's BeginUpdateContent() before and EndUpdateContent() after the call to this method.</remarks>
        public bool Save()
        {
            ThemeBackground background;
            // With no sub-editor hosted, the value written is ThemeBackground.Transparent.
            if (_backgroundEditor == null)
                background = ThemeBackground.Transparent;
            else
                background = _backgroundEditor.GetBackground();

            // Returns the result of ChangePropValue as it comes; btnOk_Click does not use it.
            return ThemeHandler.ChangePropValue(_backgroundProp, background);
        }
        #endregion Public methods ------------------------------------------------------------

        #region Public properties ------------------------------------------------------------

        /// <summary>
        /// Returns themeHandler specified in Init method.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public ThemeHandler ThemeHandler
        {
            get { return _themeHandler; }
        }

        /// <summary>
        /// Returns section to which the BackgroundProp belongs.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public ThemeSectionPropBag ThemeSection
        {
            get { return _themeSection; }
        }

        /// <summary>
        /// Returns the current BackgroundProp.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public BackgroundProp BackgroundProp
        {
            get { return _backgroundProp; }
        }
        #endregion Public properties ---------------------------------------------------------

        #region Public events ----------------------------------------------------------------

        /// <summary>
        /// Raises when user clicks 'Ok' button.
        /// </summary>
        public event EventHandler ClickOk
        {
            add { _clickOk += value; }
            remove { _clickOk -= value; }
        }

        /// <summary>
        /// Raises when user clicks 'Cancel' button.
        /// </summary>
        public event EventHandler ClickCancel
        {
            add { _clickCancel += value; }
            remove { _clickCancel -= value; }
        }
        #endregion Public events -------------------------------------------------------------

        #region Handlers ---------------------------------------------------------------------

        /// <summary>
        /// Shared by all three radio buttons.
        /// </summary>
        private void rbNoBackground_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            UpdateBackgroundEditor();
        }

        private void pcPreview_DrawInitial(object sender, DrawPreviewEventArgs e)
        {
            // Draws the value captured in Init; when DrawBackground returns false, the
            // invalid-background pattern is drawn in the preview's own colors and font instead.
            if (!GardeRel.Utils.Utils.DrawBackground(e.Graphics, _initial, e.Bounds))
                GardeRel.Utils.Utils.DrawInvalidBackground(e.Graphics, e.Bounds, pcPreview.BackColor, pcPreview.ForeColor, pcPreview.Font);
        }

        private void pcPreview_DrawCurrent(object sender, DrawPreviewEventArgs e)
        {
            // A fresh background is asked of the sub-editor on every paint, so the preview follows
            // edits without keeping a copy.
            ThemeBackground current = _backgroundEditor == null ? ThemeBackground.Transparent : _backgroundEditor.GetBackground();
            
            if (!GardeRel.Utils.Utils.DrawBackground(e.Graphics, current, e.Bounds))
                GardeRel.Utils.Utils.DrawInvalidBackground(e.Graphics, e.Bounds, pcPreview.BackColor, pcPreview.ForeColor, pcPreview.Font);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Invalid input keeps the editor open with nothing saved and no event raised; once
            // valid, ClickOk fires whether or not the saved value differs from the initial one.
            if (!IsValid())
                return;
            Save();
            OnClickOk();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written to the property on cancel.
            OnClickCancel();
        }
        #endregion Handlers ------------------------------------------------------------------

        #region Clean up ------------------------------------------------------------------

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
        #endregion Clean up ---------------------------------------------------------------

        /// <summary>
        /// Builds the radio row, the brush panel, the preview and the two buttons; all three radio
        /// buttons share rbNoBackground_CheckedChanged and the preview's two draw events go to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBrushEditor = new System.Windows.Forms.Panel();
            this.rbGradient = new System.Windows.Forms.RadioButton();
            this.rbSolid = new System.Windows.Forms.RadioButton();
            this.rbEmpty = new System.Windows.Forms.RadioButton();
            this.pcPreview = new PreviewControl();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlBrushEditor
            // 
            this.pnlBrushEditor.AutoSize = true;
            this.pnlBrushEditor.Location = new System.Drawing.Point(5, 33);
            this.pnlBrushEditor.Name = "pnlBrushEditor";
            this.pnlBrushEditor.Size = new System.Drawing.Size(335, 350);
            this.pnlBrushEditor.TabIndex = 3;
            // 
            // rbGradient
            // 
            this.rbGradient.AutoSize = true;
            this.rbGradient.Location = new System.Drawing.Point(210, 4);
            this.rbGradient.Name = "rbGradient";
            this.rbGradient.Size = new System.Drawing.Size(87, 24);
            this.rbGradient.TabIndex = 2;
            this.rbGradient.TabStop = true;
            this.rbGradient.Text = "Gradient";
            this.rbGradient.UseVisualStyleBackColor = true;
            this.rbGradient.CheckedChanged += new System.EventHandler(this.rbNoBackground_CheckedChanged);
            // 
            // rbSolid
            // 
            this.rbSolid.AutoSize = true;
            this.rbSolid.Location = new System.Drawing.Point(113, 4);
            this.rbSolid.Name = "rbSolid";
            this.rbSolid.Size = new System.Drawing.Size(64, 24);
            this.rbSolid.TabIndex = 1;
            this.rbSolid.TabStop = true;
            this.rbSolid.Text = "Solid";
            this.rbSolid.UseVisualStyleBackColor = true;
            this.rbSolid.CheckedChanged += new System.EventHandler(this.rbNoBackground_CheckedChanged);
            // 
            // rbEmpty
            // 
            this.rbEmpty.AutoSize = true;
            this.rbEmpty.Location = new System.Drawing.Point(8, 4);
            this.rbEmpty.Name = "rbEmpty";
            this.rbEmpty.Size = new System.Drawing.Size(72, 24);
            this.rbEmpty.TabIndex = 0;
            this.rbEmpty.TabStop = true;
            this.rbEmpty.Text = "Empty";
            this.rbEmpty.UseVisualStyleBackColor = true;
            this.rbEmpty.CheckedChanged += new System.EventHandler(this.rbNoBackground_CheckedChanged);
            // 
            // pcPreview
            // 
            this.pcPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pcPreview.Location = new System.Drawing.Point(6, 389);
            this.pcPreview.Name = "pcPreview";
            this.pcPreview.Size = new System.Drawing.Size(96, 113);
            this.pcPreview.TabIndex = 4;
            this.pcPreview.Text = "previewControl1";
            this.pcPreview.DrawInitial += new DrawPreviewEventHandler(this.pcPreview_DrawInitial);
            this.pcPreview.DrawCurrent += new DrawPreviewEventHandler(this.pcPreview_DrawCurrent);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(186, 476);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 28);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(267, 476);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // BackgroundEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlBrushEditor);
            this.Controls.Add(this.pcPreview);
            this.Controls.Add(this.rbGradient);
            this.Controls.Add(this.rbSolid);
            this.Controls.Add(this.rbEmpty);
            this.Name = "BackgroundEditor";
            this.Size = new System.Drawing.Size(345, 517);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
