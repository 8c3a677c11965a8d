/*
 * Check box view whose glyph follows a CheckState, with the IButtonBaseView members forwarded to
 * the base view's hot, pressed and invalidate members.
 */
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Utils;

namespace C1.Win.Input.Views
{
  internal class CheckBoxView : CheckBoxBaseView, ICheckBoxView
  {
    private CheckState _checkState;

    public CheckBoxView()
    {
      var icon = Glyphs.Checked;
      icon.Size = Consts.CheckBox_GlyphSize;
      SetIcon(icon);
    }

    public void SetCheckState(CheckState checkState)
    {
      // The Checked glyph is the fallback for any value outside the three cases, and the glyph
      // size is reapplied after the choice.
      var icon = Glyphs.Checked;
      switch (checkState)
      {
        case CheckState.Checked:
          break;
        case CheckState.Unchecked:
          icon = Glyphs.Unchecked;
          break;
        case CheckState.Indeterminate:
          icon = Glyphs.Indeterminate;
          break;
      }
      icon.Size = Consts.CheckBox_GlyphSize;
      SetIcon(icon);
      _checkState = checkState;
      Invalidate();
    }

    /// <summary>
    /// Indeterminate counts as checked; only Unchecked gives false.
    /// </summary>
    protected override bool Checked => _checkState != CheckState.Unchecked;
    bool IButtonBaseView.IsPressed { get => base.IsPressed; set => base.IsPressed = value; }
    bool IButtonBaseView.IsHot { get => base.IsHot; set => base.IsHot = value; }
    void IButtonBaseView.Invalidate() => Invalidate();
  }
}
