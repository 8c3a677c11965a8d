using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor
{
    /// <summary>
    /// The dialog of <see cref="ExpressionEditorCollection"/>: an expression editor with its panel,
    /// and OK, Cancel and (when shown) Apply buttons.
    /// </summary>
    internal class ExpressionEditorForm : Form
    {
        private readonly C1ExpressionEditor _editor;
        private readonly C1ExpressionEditorPanel _panel;
        private readonly Button _okButton;
        private readonly Button _cancelButton;
        private readonly Button _applyButton;

        public ExpressionEditorForm()
        {
            _editor = new C1ExpressionEditor(false);
            _panel = new C1ExpressionEditorPanel(false);
            _okButton = new Button();
            _cancelButton = new Button();
            _applyButton = new Button();

            SuspendLayout();
            Text = string.Empty;
            ClientSize = new Size(560, 420);
            MinimumSize = new Size(400, 320);
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            var buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Padding = new Padding(4);

            _okButton.Text = DesignStrings.OK;
            _okButton.DialogResult = DialogResult.OK;
            _cancelButton.Text = DesignStrings.Cancel;
            _cancelButton.DialogResult = DialogResult.Cancel;
            _applyButton.Text = DesignStrings.Apply;
            _applyButton.Visible = false;
            _applyButton.Click += ApplyButton_Click;
            buttons.Controls.Add(_applyButton);
            buttons.Controls.Add(_cancelButton);
            buttons.Controls.Add(_okButton);

            _editor.Dock = DockStyle.Fill;
            _panel.Dock = DockStyle.Bottom;
            _panel.Height = 250;
            _panel.ExpressionEditor = _editor;

            Controls.Add(_editor);
            Controls.Add(_panel);
            Controls.Add(buttons);
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ResumeLayout(true);
        }

        /// <summary>Occurs when the Apply button is clicked: the edited expression is to take effect with the dialog open.</summary>
        public event EventHandler Apply;

        /// <summary>The editor of the dialog.</summary>
        public C1ExpressionEditor Editor
        {
            get { return _editor; }
        }

        /// <summary>The panel of the dialog, tied to <see cref="Editor"/>.</summary>
        public C1ExpressionEditorPanel Panel
        {
            get { return _panel; }
        }

        /// <summary>Where the dialog opens (screen coordinates); null centres it on its owner.</summary>
        public Point? OpenLocation { get; set; }

        public string Expression
        {
            get { return _editor.Expression; }
            set { _editor.Expression = value ?? string.Empty; }
        }

        public bool ShowApplyButton
        {
            get { return _applyButton.Visible; }
            set { _applyButton.Visible = value; }
        }

        /// <summary>Clears what the previous opening left: the expression, the engine, the location and the Apply button.</summary>
        public void Reset()
        {
            _editor.ResetEngine();
            _editor.Expression = string.Empty;
            OpenLocation = null;
            ShowApplyButton = false;
            Text = string.Empty;
        }

        public void ThemeChanged(object theme)
        {
            _editor.ThemeChanged(theme);
            _panel.ThemeChanged(theme);
        }

        protected override void OnLoad(EventArgs e)
        {
            if (OpenLocation.HasValue)
            {
                StartPosition = FormStartPosition.Manual;
                Location = OpenLocation.Value;
            }
            else
            {
                StartPosition = FormStartPosition.CenterParent;
            }
            base.OnLoad(e);
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            Apply?.Invoke(this, EventArgs.Empty);
        }
    }
}
