using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// The pane's zoom dialog (in no part): the zoom mode (actual size, page width, whole page, custom) and the custom
    /// zoom in percent, applied to the pane as they are changed; the pane calls <see cref="UpdateFromPreview"/> when its
    /// zoom changes while the dialog is open.
    /// </summary>
    internal class ZoomDialog : Form
    {
        private SelbeVexPane _pane;
        private bool _updating;
        private readonly GroupBox _autoZoomGroup = new GroupBox();
        private readonly RadioButton _actualSize = new RadioButton();
        private readonly RadioButton _pageWidth = new RadioButton();
        private readonly RadioButton _wholePage = new RadioButton();
        private readonly RadioButton _custom = new RadioButton();
        private readonly Label _zoomLabel = new Label();
        private readonly NumericUpDown _zoom = new NumericUpDown();
        private readonly Button _close = new Button();

        public ZoomDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 190);

            _autoZoomGroup.SetBounds(8, 8, 224, 120);
            int y = 18;
            foreach (var option in new[] { _actualSize, _pageWidth, _wholePage, _custom })
            {
                option.SetBounds(10, y, 200, 22);
                option.CheckedChanged += OptionChanged;
                _autoZoomGroup.Controls.Add(option);
                y += 24;
            }
            _zoomLabel.SetBounds(8, 138, 100, 22);
            _zoom.SetBounds(110, 136, 80, 22);
            _zoom.Minimum = 1;
            _zoom.Maximum = 10000;
            _zoom.ValueChanged += ZoomChanged;
            _close.SetBounds(152, 162, 80, 24);
            _close.DialogResult = DialogResult.OK;
            Controls.AddRange(new Control[] { _autoZoomGroup, _zoomLabel, _zoom, _close });
            AcceptButton = CancelButton = _close;
        }

        /// <summary>Binds the dialog to the pane it zooms and takes its texts from <paramref name="strings"/>.</summary>
        public void SetViewerPane(SelbeVexPane pane, ZoomDialogStrings strings)
        {
            _pane = pane;
            Text = strings.DialogCaption;
            _autoZoomGroup.Text = strings.AutoZoomGroupBox;
            _actualSize.Text = strings.ActualSizeOption;
            _pageWidth.Text = strings.PageWidthOption;
            _wholePage.Text = strings.WholePageOption;
            _custom.Text = strings.CustomZoomOption;
            _zoomLabel.Text = strings.ZoomLabel;
            _close.Text = strings.CloseButton;
            RightToLeft = pane.RightToLeft;
            UpdateFromPreview();
        }

        /// <summary>Shows the pane's current zoom mode and factor.</summary>
        public void UpdateFromPreview()
        {
            if (_pane == null)
                return;
            _updating = true;
            try
            {
                switch (_pane.ZoomMode)
                {
                    case FlexViewerZoomMode.ActualSize: _actualSize.Checked = true; break;
                    case FlexViewerZoomMode.PageWidth: _pageWidth.Checked = true; break;
                    case FlexViewerZoomMode.WholePage: _wholePage.Checked = true; break;
                    default: _custom.Checked = true; break;
                }
                _zoom.Value = Math.Max(_zoom.Minimum, Math.Min(_zoom.Maximum, (decimal)Math.Round(_pane.ZoomFactor * 100)));
                _zoom.Enabled = _custom.Checked;
            }
            finally
            {
                _updating = false;
            }
        }

        private void OptionChanged(object sender, EventArgs e)
        {
            var option = (RadioButton)sender;
            if (_updating || !option.Checked)
                return;
            _zoom.Enabled = option == _custom;
            _pane.ZoomMode = option == _actualSize ? FlexViewerZoomMode.ActualSize
                : option == _pageWidth ? FlexViewerZoomMode.PageWidth
                : option == _wholePage ? FlexViewerZoomMode.WholePage
                : FlexViewerZoomMode.Custom;
            UpdateFromPreview();
        }

        private void ZoomChanged(object sender, EventArgs e)
        {
            if (_updating || !_custom.Checked)
                return;
            _pane.ZoomFactor = (float)_zoom.Value / 100f;
        }
    }
}
