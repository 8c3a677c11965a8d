/*
 * Edits a chart field's script expression in an owner-drawn combo box. The text can be typed, or
 * an entry can be picked from a list that IScriptValueListService fills for the resolved data
 * source. In that list, bold label rows are headings and cannot be selected. Value rows and a
 * script-editor row can be selected. Choosing the script-editor row and closing the drop-down
 * opens IScriptEditorService on the EditorExpression property, then copies the result back into
 * the text. _escapedCombo records whether the drop-down was left by Escape, Tab, Alt or loss of
 * focus, so those exits do not open the editor.
 */
namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Linq;
    using System.ComponentModel;
    using C1.Win.FlexReport.FlexDesigner;

    internal class ExpressionEditorControl : ChartEditorControl
    {
        IChartFieldService _fieldService;
        /// <summary>
        /// Reset to false each time the drop-down opens; set to true by any exit that should not
        /// open the script editor.
        /// </summary>
        bool _escapedCombo;
        Font _labelFont;
        string _scriptName = "";
        ScriptEditorContextKind _kind = ScriptEditorContextKind.ReportScript;
        /// <summary>
        /// The text saved when the drop-down opens. Escape restores it, and the script editor reads
        /// and writes it through the EditorExpression property.
        /// </summary>
        string _editorExpression = "";
        /// <summary>
        /// Fixed data source name for the script. When it is empty, the name comes from the field,
        /// or else from the report.
        /// </summary>
        string _scriptSource;
        Font _valueFont = SystemFonts.DialogFont;

        public ExpressionEditorControl()
        {
            InitializeComponent();
            cmbExpression.DrawMode = DrawMode.OwnerDrawVariable;
            cmbExpression.MeasureItem += new MeasureItemEventHandler(cmbExpression_MeasureItem);
            cmbExpression.DrawItem += new DrawItemEventHandler(cmbExpression_DrawItem);
            cmbExpression.SelectedIndexChanged += new EventHandler(cmbExpression_SelectedIndexChanged);
            cmbExpression.LostFocus += new EventHandler(cmbExpression_LostFocus);
            cmbExpression.PreviewKeyDown += new PreviewKeyDownEventHandler(cmbExpression_PreviewKeyDown);
            cmbExpression.DropDownHeight = 200;
            // Label rows use the dialog font's family, bold and 0.5 point smaller.
            _labelFont = new Font(_valueFont.FontFamily, _valueFont.Size - 0.5f, FontStyle.Bold);
            cmbExpression.Validating += new CancelEventHandler(cmbExpression_Validating);
            cmbExpression.DropDown += new EventHandler(cmbExpression_DropDown);
            cmbExpression.DropDownClosed += new EventHandler(cmbExpression_DropDownClosed);
            cmbExpression.KeyDown += new KeyEventHandler(cmbExpression_KeyDown);
        }

        /// <summary>
        /// Tab, Alt and Ctrl+Tab leave the combo, so closing the drop-down this way must not count
        /// as picking an entry.
        /// </summary>
        void cmbExpression_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Keys kc = e.KeyData;
            switch (kc)
            {
                case Keys.Tab:
                case Keys.Menu:
                case Keys.Control | Keys.Tab:
                case Keys.Control | Keys.Menu:
                case Keys.Alt | Keys.Menu:
                    _escapedCombo = true;
                    break;
            }
        }

        void cmbExpression_LostFocus(object sender, EventArgs e)
        {
            _escapedCombo = true;
        }

        void cmbExpression_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A label row is skipped by moving to the next row, so selecting a label at row 3
            // moves the selection to row 4. The last row has no next row and is left as is.
            if(cmbExpression.SelectedIndex < 0 || cmbExpression.SelectedIndex >= cmbExpression.Items.Count - 1) return ;
            if(!IsItemSelectable(cmbExpression.SelectedIndex))
            {
                cmbExpression.SelectedIndex = cmbExpression.SelectedIndex + 1;
            }
        }

        void cmbExpression_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            IScriptValueListItem li = cmbExpression.Items[e.Index] as IScriptValueListItem;
            if (li == null) return;

            string text = li.DisplayText;
            SizeF sizef = e.Graphics.MeasureString(text, li.IsLabel ? _labelFont : this.Font);
            // Each row's height is its measured text height plus 2 pixels, using the label font
            // for label rows.
            e.ItemHeight = (int)sizef.Height + 2;
        }

        void cmbExpression_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            IScriptValueListItem li = cmbExpression.Items[e.Index] as IScriptValueListItem;
            if (li == null) return;

            string text = li.DisplayText;
            bool isLabel = li.IsLabel;
            if (isLabel)
            {
                // Label rows get a plain control-colored background instead of the selection
                // highlight.
                e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
            }
            else
            {
                e.DrawBackground();
            }
            e.Graphics.DrawString(text, isLabel ? _labelFont : this.Font, Brushes.Black, e.Bounds);
            // Only selectable rows get a focus rectangle, and only when the state is exactly
            // Focus.
            if (e.State == DrawItemState.Focus)
            {
                if (li.IsScriptEditor || li.IsValue) e.DrawFocusRectangle();
            }
        }

        void cmbExpression_KeyDown(object sender, KeyEventArgs e)
        {
            Keys kc = e.KeyData;
            switch (kc)
            {
                case Keys.Escape:
                    _escapedCombo = true;
                    // Escape restores the text saved when the drop-down opened, and closes the
                    // list without acting on it.
                    cmbExpression.Text = _editorExpression;
                    cmbExpression.DroppedDown = false;
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    return;
                case Keys.Up:
                    if (cmbExpression.SelectedIndex > 0)
                    {
                        // don't select non-selectable items
                        if (IsItemSelectable(cmbExpression.SelectedIndex - 1))
                        {
                            cmbExpression.SelectedIndex--;
                        }
                        else
                        {
                            // When the row above is a label, the selection jumps over it. For
                            // example, from row 4 with a label at row 3, it goes to row 2. From
                            // row 1 with a label at row 0, the result is -1, which clears the
                            // selection.
                            cmbExpression.SelectedIndex -= 2;
                        }
                    }
                    // The default Up handling is stopped so it cannot land on a label row.
                    e.Handled = true;
                    return;
            }
        }

        void cmbExpression_DropDown(object sender, EventArgs e)
        {
            _editorExpression = cmbExpression.Text;
            _escapedCombo = false;
        }

        void cmbExpression_DropDownClosed(object sender, EventArgs e)
        {
            if (_escapedCombo) return;
            IScriptValueListItem li = cmbExpression.SelectedItem as IScriptValueListItem;
            if (li == null) return;
            if (li.IsScriptEditor)
            {
                IScriptEditorService sep = ServiceProvider.GetService(typeof(IScriptEditorService)) as IScriptEditorService;
                if (sep == null) return;
                ScriptEditorContextKind kind = _kind;
                // The data source is chosen in this order: the fixed script source, then the
                // field's own data source, then the report's data source. PopulateFields uses the
                // same order.
                string dataSource = _scriptSource;
                if (string.IsNullOrEmpty(dataSource))
                {
                    dataSource = Field.DataSource;
                    if (string.IsNullOrEmpty(dataSource)) dataSource = Field.ParentReport.DataSourceName;
                }
                string controlName = Field.Name + "." + ScriptName;
                object sender2;
                // The editor gets this control and the property name EditorExpression, which holds
                // the text saved when the drop-down opened.
                sep.EditScript(Field.ParentReport, dataSource, kind, this, "EditorExpression", controlName, true, out sender2);
                // preselect formula. Right after script editor dialog box closes the GotFocus is raised instead of
                // Validating so we can't use Validating to preselect the expression.
                cmbExpression.BeginInvoke(new Action(() =>
                {
                    Expression = EditorExpression;
                    cmbExpression.SelectAll();
                }));
            }
        }
        void cmbExpression_Validating(object sender, CancelEventArgs e)
        {
            // Passes the combo's validation on to this control's Validating handlers, with the
            // same cancel arguments.
            OnValidating(e);
        }

        private bool IsItemSelectable(int idx)
        {
            if (idx < 0 || idx >= cmbExpression.Items.Count) return false;
            IScriptValueListItem li = cmbExpression.Items[idx] as IScriptValueListItem;
            if (li == null) return false;
            return li.IsScriptEditor || li.IsValue;
        }

        [DefaultValue("")]
        public string ScriptName
        {
            get { return _scriptName; }
            set { _scriptName = value; }
        }
        [DefaultValue(ScriptEditorContextKind.ReportScript)]
        public ScriptEditorContextKind ScriptKind
        {
            get { return _kind; }
            set { _kind = value; }
        }
        [DefaultValue("")]
        public string Expression
        {
            get { return cmbExpression.Text; }
            set
            {
                // Updating is held so that setting the selection and text here is treated as a
                // change made by the code. Index -1 detaches the text from any list row.
                Updating = true;
                cmbExpression.SelectedIndex = -1;
                cmbExpression.Text = value;
                Updating = false;
            }
        }
        [DefaultValue("")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EditorExpression
        {
            get { return _editorExpression; }
            set { _editorExpression = value; }
        }
        public override void Init(IServiceProvider provider)
        {
            base.Init(provider);
            _fieldService = provider.GetService(typeof(IChartFieldService)) as IChartFieldService;
            // The list is refilled when the chart's data source changes, but only when no fixed
            // script source was given. With a fixed source the list stays as filled.
            if (string.IsNullOrEmpty(_scriptSource)) _fieldService.DataSourceChanged += new EventHandler(fieldProvider_DataSourceChanged);
            PopulateFields();
        }
        public void Init(IServiceProvider provider, string scriptSource)
        {
            // Must be set before Init runs, because Init checks it to decide whether to follow
            // data source changes.
            _scriptSource = scriptSource;
            Init(provider);
        }
        void fieldProvider_DataSourceChanged(object sender, EventArgs e)
        {
            PopulateFields();
        }

        private void PopulateFields()
        {
            Updating = true;
            cmbExpression.Items.Clear();
            IScriptValueListService svs = ServiceProvider.GetService(typeof(IScriptValueListService)) as IScriptValueListService;
            DataSource ds = null;
            string dataSourceName = _scriptSource;
            if (string.IsNullOrEmpty(dataSourceName))
            {
                dataSourceName = Field.DataSource;
                if (string.IsNullOrEmpty(dataSourceName))
                {
                    dataSourceName = Field.ParentReport.DataSourceName;
                }
            }
            // A name not found among the report's data sources passes null, so the list is filled
            // without that data source.
            if (Field.ParentReport.DataSources.Contains(dataSourceName)) ds = Field.ParentReport.DataSources[dataSourceName];
            svs.FillListWithFields(cmbExpression.Items, Field.ParentReport, ds, _kind, false);
            Updating = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.cmbExpression = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cmbExpression
            // 
            this.cmbExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbExpression.FormattingEnabled = true;
            this.cmbExpression.ItemHeight = 12;
            this.cmbExpression.Location = new System.Drawing.Point(0, 0);
            this.cmbExpression.Name = "cmbExpression";
            this.cmbExpression.Size = new System.Drawing.Size(217, 20);
            this.cmbExpression.TabIndex = 0;
            // 
            // ExpressionEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbExpression);
            this.Name = "ExpressionEditorControl";
            this.Size = new System.Drawing.Size(217, 20);
            this.ResumeLayout(false);
        }
        #endregion

        private IContainer components;
        private ComboBox cmbExpression;
    }
}
