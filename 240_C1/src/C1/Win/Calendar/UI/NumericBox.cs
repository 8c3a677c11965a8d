/*
 * Hosts a single-line text box of at most four characters, sized to its content, bottom-aligned
 * and skipped by Tab. After a bounds update, the box takes focus the first time its control gains
 * a parent. Applying a style re-runs the bounds update and alignment.
 */
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Localization;
using C1.Win.Localization;

namespace C1.Win.Calendar.UI
{
    internal class NumericBox : TextBoxElement
    {
    private TextBox _textBox;
    public NumericBox()
      : base()
    {
      AutoWidth = true;
      _textBox = TextBox;
      _textBox.MaxLength = 4;
      _textBox.TabStop = false;
      _textBox.AcceptsReturn = false;
      _textBox.Multiline = false;
      Style = new Style();
      Style.VerticalAlignment = Alignment.Far;
      Style.Padding = new Thickness(1, 1, 1, 2);
    }

    public override void UpdateControlBounds()
    {
      bool parent = Control.Parent != null;
      base.UpdateControlBounds();
      if (!parent && Control.Parent != null)
        Control.Focus();
    }

    public override void ApplyStyle()
    {
      base.ApplyStyle();
      UpdateControlBounds();
      UpdateAlignment();
    }
  }
}
