/*
 * Supplies the paper-size row as a combo box with one item per entry of PageSettings.Sizes.
 * Because the items follow the table order, a combo index is used directly as PaperSizeIndex in
 * both directions.
 */
using BELVIVAN.Input;

namespace BELVIVAN.Viewer
{
  class PaperSizeSetting : BaseSetting
  {
    internal PaperSizeSetting(PageSettingsView psv, int errFlag, string prompt)
      : base(psv, errFlag, prompt)
    {
    }

    protected override System.Windows.Controls.Control CreateInputElement()
    {
      // create UI element
      C1ComboBox cmb = new C1ComboBox();
      cmb.Style = (System.Windows.Style)_psv.Resources["rpCombo"];
      // Item positions must stay aligned with the table, since InitValue and CheckValue pass the
      // index through unchanged.
      foreach (PaperSize ps in PageSettings.Sizes)
      {
        C1ComboBoxItem cbi = new C1ComboBoxItem();
        cbi.Content = ps.Caption;
        cmb.Items.Add(cbi);
      }

      cmb.SelectedIndex = 0;

      cmb.SelectionChanged += (s, e) =>
      {
        if (!_innerChange)
          CheckValue();
      };

      return cmb;

    }

    internal override void InitValue(PageSettings ps)
    {
      _innerChange = true;
      ((C1ComboBox)InputElement).SelectedIndex = ps.PaperSizeIndex;
      _innerChange = false;
      ClearError();
    }

    protected override bool CheckValue()
    {
      // check value
      int index = ((C1ComboBox)InputElement).SelectedIndex;
      // An index of -1 means that nothing is selected. This is reported as an error, and the
      // current size is kept.
      if (index < 0)
      {
        SetError(Resources.Resources.ValueIsNotSelected);
        return false;
      }
      // set value
      PageSettings.PaperSizeIndex = index;
      ClearError();
      return true;
    }
  }
}
