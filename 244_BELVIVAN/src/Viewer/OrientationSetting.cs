/*
 * Supplies the orientation row as a two-item combo box, where index 0 means portrait and index 1
 * means landscape. Every user selection is checked and written to PageSettings.IsLandscape.
 * InitValue sets the index without triggering that write.
 */
using BELVIVAN.Input;

namespace BELVIVAN.Viewer
{
  class OrientationSetting : BaseSetting
  {
    internal OrientationSetting(PageSettingsView psv, int errFlag, string prompt)
      : base(psv, errFlag, prompt)
    {
    }

    protected override System.Windows.Controls.Control CreateInputElement()
    {
      C1ComboBox cmb = new C1ComboBox();
      cmb.Style = (System.Windows.Style)_psv.Resources["rpCombo"];

      C1ComboBoxItem cbi = new C1ComboBoxItem();
      cbi.Content = Resources.Resources.Portrait;
      cmb.Items.Add(cbi);

      cbi = new C1ComboBoxItem();
      cbi.Content = Resources.Resources.Landscape;
      cmb.Items.Add(cbi);

      // The default is portrait until InitValue loads the real value.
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
      ((C1ComboBox)InputElement).SelectedIndex = ps.IsLandscape ? 1 : 0;
      _innerChange = false;
      ClearError();
    }

    protected override bool CheckValue()
    {
      // check value
      int index = ((C1ComboBox)InputElement).SelectedIndex;
      // An index of -1 means that nothing is selected, so the row reports an error and leaves
      // IsLandscape unchanged.
      if (index < 0)
      {
        SetError(Resources.Resources.ValueIsNotSelected);
        return false;
      }
      // set value
      PageSettings.IsLandscape = (index == 1);
      ClearError();
      return true;
    }
  }
}
