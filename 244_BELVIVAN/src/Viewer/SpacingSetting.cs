/*
 * Supplies one margin row as a numeric text box in which the user works in inches while
 * PageSettings stores millimetres. The ErrFlag passed to the constructor decides which of the four
 * margins the row reads and writes. Every text change is validated immediately, and a valid value
 * is converted and stored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Input;

namespace BELVIVAN.Viewer
{
  internal class SpacingSetting : BaseSetting
  {
    internal SpacingSetting(PageSettingsView psv, int errFlag, string prompt)
      : base(psv, errFlag, prompt)
    {
    }

    protected override Control CreateInputElement()
    {
      C1TextBox tb = new C1TextBox();
      tb.Style = (Style)_psv.Resources["rpText"];
      InputScope scopeNum = new InputScope();
      InputScopeName scopeName = new InputScopeName(InputScopeNameValue.Number);
      scopeNum.Names.Add(scopeName);
      // The Number input scope only hints at a numeric keyboard or input mode, so CheckValue still
      // has to parse the text.
      tb.InputScope = scopeNum;

      tb.TextChanged += (s, e) =>
      {
        if (!_innerChange)
          CheckValue();
      };

      return tb;
    }

    internal override void InitValue(PageSettings ps)
    {
      double value = 0;
      // ErrFlag also serves as the margin selector. A flag that names none of the four margins
      // leaves the displayed value at 0.
      switch (ErrFlag)
      {
        case PageSettings.ERR_TopMargin:
          value = ps.TopMargin;
          break;
        case PageSettings.ERR_BottomMargin:
          value = ps.BottomMargin;
          break;
        case PageSettings.ERR_LeftMargin:
          value = ps.LeftMargin;
          break;
        case PageSettings.ERR_RightMargin:
          value = ps.RightMargin;
          break;
      }
      _innerChange = true;
      ((C1TextBox)InputElement).Text = (PageSettings.ToInch(value)).ToString("0.0###");
      _innerChange = false;
      ClearError();
    }

    protected override bool CheckValue()
    {
      double value;
      string strValue = ((C1TextBox)InputElement).Text;
      // Empty text gets its own message. Any other text that double.TryParse rejects under the
      // current culture is quoted in the parse error.
      if (strValue.Length == 0 || !double.TryParse(strValue, out value))
      {
        if (strValue.Length == 0)
          SetError(Resources.Resources.EmptyNotValid);
        else
          SetError(string.Format(Resources.Resources.ErrorParsingNumeric, strValue));
        return false;
      }
      else if (value < 0 || value > 15.0)
      {
        SetError(Resources.Resources.ErrorSpacing);
        return false;
      }
      else
      {
        // For example, an input of 1 is stored as 25.4 mm.
        value = PageSettings.FromInch(value);
        PageSettings ps = PageSettings;
        switch (ErrFlag)
        {
          case PageSettings.ERR_TopMargin:
            ps.TopMargin = value;
            break;
          case PageSettings.ERR_BottomMargin:
            ps.BottomMargin = value;
            break;
          case PageSettings.ERR_LeftMargin:
            ps.LeftMargin = value;
            break;
          case PageSettings.ERR_RightMargin:
            ps.RightMargin = value;
            break;
        }
        ClearError();
        return true;
      }
    }
  }
}
