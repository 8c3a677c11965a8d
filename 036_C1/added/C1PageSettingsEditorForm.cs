// The page settings dialog of the page layout editor, in no part, written from its caller (036's
// PageLayoutEditorControl, whose "Customize..." button opens it on a copy of the layout's settings): the paper (a kind
// the engine knows, or Custom with its width and height), the orientation, the printer's paper and the four margins.
// OK checks that every length is absolute and writes them into the settings; "Use default" (offered unless the
// settings are the document's default layout's) ends the dialog with no settings, which the editor takes as the
// document's default paper size.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.FenleVel.Localization;
using C1.Win.Localization;

namespace C1.FenleVel.Design
{
    /// <summary>Edits the paper, orientation and margins of a <see cref="C1PageSettings"/>.</summary>
    internal class C1PageSettingsEditorForm : Form
    {
        private C1PageSettings _pageSettings;
        private bool _loading;

        private readonly ComboBox cbPaperKind = new ComboBox();
        private readonly TextBox tbWidth = new TextBox();
        private readonly TextBox tbHeight = new TextBox();
        private readonly CheckBox chkLandscape = new CheckBox();
        private readonly CheckBox chkUsePrinterPaperSize = new CheckBox();
        private readonly TextBox tbLeftMargin = new TextBox();
        private readonly TextBox tbTopMargin = new TextBox();
        private readonly TextBox tbRightMargin = new TextBox();
        private readonly TextBox tbBottomMargin = new TextBox();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();
        private readonly Button btnUseDefault = new Button();
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public C1PageSettingsEditorForm()
        {
            Text = "Page Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 250);

            cbPaperKind.Name = "cbPaperKind";
            cbPaperKind.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (PaperKind kind in Enum.GetValues(typeof(PaperKind)))
                if (kind == PaperKind.Custom || C1PageSettings.PaperByKind(kind) != null)
                    cbPaperKind.Items.Add(kind);
            cbPaperKind.SelectedIndexChanged += cbPaperKind_SelectedIndexChanged;
            chkUsePrinterPaperSize.CheckedChanged += chkUsePrinterPaperSize_CheckedChanged;

            AddRow("lblPaperKind", "Paper:", cbPaperKind, 10);
            AddRow("lblWidth", "Width:", tbWidth, 40);
            AddRow("lblHeight", "Height:", tbHeight, 65);
            AddCheckBox(chkLandscape, "chkLandscape", "Landscape", 90);
            AddCheckBox(chkUsePrinterPaperSize, "chkUsePrinterPaperSize", "Use printer paper size", 110);
            AddRow("lblLeftMargin", "Left margin:", tbLeftMargin, 135);
            AddRow("lblTopMargin", "Top margin:", tbTopMargin, 160);
            AddRow("lblRightMargin", "Right margin:", tbRightMargin, 185);
            AddRow("lblBottomMargin", "Bottom margin:", tbBottomMargin, 210);
            tbWidth.Name = "tbWidth";
            tbHeight.Name = "tbHeight";
            tbLeftMargin.Name = "tbLeftMargin";
            tbTopMargin.Name = "tbTopMargin";
            tbRightMargin.Name = "tbRightMargin";
            tbBottomMargin.Name = "tbBottomMargin";

            AddButton(btnOk, "btnOk", "OK", 10);
            AddButton(btnCancel, "btnCancel", "Cancel", 40);
            AddButton(btnUseDefault, "btnUseDefault", "Use default", 70);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnOk.Click += btnOk_Click;
            btnUseDefault.Click += btnUseDefault_Click;
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(C1PageSettingsEditorForm));
        }

        private void AddRow(string labelName, string text, Control editor, int top)
        {
            Label label = new Label();
            label.Name = labelName;
            label.Text = text;
            label.Location = new Point(10, top + 3);
            label.AutoSize = true;
            editor.Location = new Point(100, top);
            editor.Width = 100;
            Controls.Add(label);
            Controls.Add(editor);
        }

        private void AddCheckBox(CheckBox checkBox, string name, string text, int top)
        {
            checkBox.Name = name;
            checkBox.Text = text;
            checkBox.Location = new Point(100, top);
            checkBox.AutoSize = true;
            Controls.Add(checkBox);
        }

        private void AddButton(Button button, string name, string text, int top)
        {
            button.Name = name;
            button.Text = text;
            button.Location = new Point(215, top);
            button.Size = new Size(75, 23);
            Controls.Add(button);
        }

        /// <summary>The edited settings; null after "Use default" (the document's default paper size).</summary>
        public C1PageSettings PageSettings
        {
            get { return _pageSettings; }
            set
            {
                _pageSettings = value;
                UpdateControls();
            }
        }

        /// <summary>Whether the settings are those of the document's default layout, which has no default to fall back to.</summary>
        private bool IsDefaultLayout
        {
            get
            {
                PageLayout layout = _pageSettings == null ? null : _pageSettings.PageLayout;
                return layout != null && layout.Document != null && layout.Document.PageLayouts.Default == layout;
            }
        }

        private void UpdateControls()
        {
            _loading = true;
            C1PageSettings settings = _pageSettings ?? C1PageSettings.CreateDefaultPageSettings();
            cbPaperKind.SelectedItem = cbPaperKind.Items.Contains(settings.PaperKind) ? settings.PaperKind : PaperKind.Custom;
            tbWidth.Text = settings.Width.ToString();
            tbHeight.Text = settings.Height.ToString();
            chkLandscape.Checked = settings.Landscape;
            chkUsePrinterPaperSize.Checked = settings.UsePrinterPaperSize;
            tbLeftMargin.Text = settings.LeftMargin.ToString();
            tbTopMargin.Text = settings.TopMargin.ToString();
            tbRightMargin.Text = settings.RightMargin.ToString();
            tbBottomMargin.Text = settings.BottomMargin.ToString();
            btnUseDefault.Visible = !IsDefaultLayout;
            UpdatePaperControls();
            _loading = false;
        }

        /// <summary>The printer's paper leaves the paper and orientation to the printer.</summary>
        private void UpdatePaperControls()
        {
            bool ownPaper = !chkUsePrinterPaperSize.Checked;
            cbPaperKind.Enabled = ownPaper;
            tbWidth.Enabled = ownPaper;
            tbHeight.Enabled = ownPaper;
            chkLandscape.Enabled = ownPaper;
        }

        /// <summary>A paper kind shows its size (in inches).</summary>
        private void cbPaperKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading || cbPaperKind.SelectedItem == null)
                return;
            PaperSize paper = C1PageSettings.PaperByKind((PaperKind)cbPaperKind.SelectedItem);
            if (paper == null)
                return;
            tbWidth.Text = new Unit(paper.Width / 100.0, UnitTypeEnum.Inch).ToString();
            tbHeight.Text = new Unit(paper.Height / 100.0, UnitTypeEnum.Inch).ToString();
        }

        private void chkUsePrinterPaperSize_CheckedChanged(object sender, EventArgs e)
        {
            UpdatePaperControls();
        }

        /// <summary>The absolute length in <paramref name="textBox"/>, or null (the box then shows an error).</summary>
        private LengthAbs ReadLength(TextBox textBox)
        {
            LengthAbs length = LengthBase.Parse(textBox.Text, false) as LengthAbs;
            errorProvider.SetError(textBox, length == null ? C1.FenleVel.Localization.Strings.PageSettingsEditor.InvalidSize : string.Empty);
            return length;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            LengthAbs width = ReadLength(tbWidth);
            LengthAbs height = ReadLength(tbHeight);
            LengthAbs left = ReadLength(tbLeftMargin);
            LengthAbs top = ReadLength(tbTopMargin);
            LengthAbs right = ReadLength(tbRightMargin);
            LengthAbs bottom = ReadLength(tbBottomMargin);
            if (width == null || height == null || left == null || top == null || right == null || bottom == null)
            {
                DialogResult = DialogResult.None;
                return;
            }

            if (_pageSettings == null)
                _pageSettings = C1PageSettings.CreateDefaultPageSettings();
            // A known paper kind whose size was left as the kind's sets the kind (and its size); other sizes are Custom.
            PaperKind kind = cbPaperKind.SelectedItem == null ? PaperKind.Custom : (PaperKind)cbPaperKind.SelectedItem;
            PaperSize paper = C1PageSettings.PaperByKind(kind);
            if (paper != null && SameLength(width, paper.Width) && SameLength(height, paper.Height))
                _pageSettings.PaperKind = kind;
            else
            {
                _pageSettings.Width = new Unit(width);
                _pageSettings.Height = new Unit(height);
            }
            _pageSettings.Landscape = chkLandscape.Checked;
            _pageSettings.LeftMargin = new Unit(left);
            _pageSettings.TopMargin = new Unit(top);
            _pageSettings.RightMargin = new Unit(right);
            _pageSettings.BottomMargin = new Unit(bottom);
            // Last: the printer's paper (where a printer is installed) replaces the paper and orientation set above.
            _pageSettings.UsePrinterPaperSize = chkUsePrinterPaperSize.Checked;
            DialogResult = DialogResult.OK;
        }

        /// <summary>Whether <paramref name="length"/> is <paramref name="hundredthsOfInch"/> (to a hundredth of an inch).</summary>
        private static bool SameLength(LengthAbs length, int hundredthsOfInch)
        {
            return Math.Abs(new Unit(length).ConvertUnit(UnitTypeEnum.InHs) - hundredthsOfInch) < 1;
        }

        private void btnUseDefault_Click(object sender, EventArgs e)
        {
            _pageSettings = null;
            DialogResult = DialogResult.OK;
        }
    }
}
