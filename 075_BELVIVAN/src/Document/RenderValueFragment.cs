/*
 * Text fragment for a RenderValue: it cuts a slice of the value's Text by FirstCharIndex and
 * Length and lays it out as one run formatted from the style's font settings.
 */
using System;
using System.Windows;

using BELVIVAN.Core;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public partial class RenderValueFragment : RenderTextFragment
  {
    public RenderValueFragment(RenderValue renderObject)
      : base(renderObject)
    {
    }

    #region object model
    public new RenderValue RenderObject { get { return (RenderValue)base.RenderObject; } }
    #endregion

    #region protected
    /// <summary>
    /// Value fragments add nothing to hit-test results beyond what the base hit test already sets.
    /// </summary>
    protected override void CalcHitTest(HitTestInfo hti, C1TextLayout.HitTestInfo tlht)
    {
      // do nothing
    }

    protected override void InternalBuildTextLayout(C1TextLayout tl)
    {
      var text = GetText();

      if (String.IsNullOrEmpty(text))
        return;

      var tf = new C1TextFormat { BackColor = ColorEx.Transparent };
      var style = RenderObject.Style;
      tf.Culture = style.Culture;
      tf.FontName = style.FontName;
      tf.FontSize = style.FontSize;
      tf.FontStretch = style.FontStretch;
      tf.FontStyle = style.FontStyle;
      tf.FontWeight = style.FontWeight;
      tf.ForeColor = style.ForeColor;
      tf.TextDecoration = style.TextDecoration;
      tl.AddText(text, tf);
    }
    #endregion
    #region public
    public override bool HasText()
    {
      // There is no text when Length is 0, the value text is null or empty, or FirstCharIndex is
      // at or past its end; Text "Hello" with FirstCharIndex 5 has none.
      return Length != 0 && !String.IsNullOrEmpty(RenderObject.Text) && FirstCharIndex < RenderObject.Text.Length;
    }

    public override RenderFragment CreateSame()
    {
      return new RenderValueFragment(RenderObject);
    }

    public override string GetText()
    {
      if (!HasText())
        return String.Empty;
      // A negative Length takes the rest: with "Hello" and FirstCharIndex 1, Length -1 gives
      // "ello" and Length 2 gives "el".
      return Length < 0
        ? RenderObject.Text.Substring(FirstCharIndex)
        : RenderObject.Text.Substring(FirstCharIndex, Length);
    }
    #endregion
  }
}
