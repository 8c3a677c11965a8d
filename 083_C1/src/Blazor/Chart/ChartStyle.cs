/*
 * Parses CSS-like style strings for chart elements and turns them into the rendering _Style.
 * ChartStyle.Parse splits a string such as "fill:red;stroke-width:2px" into key/value pairs.
 * Colors go through ParseColor, fonts through Font.Parse and Font.ParseFontSize, and unknown keys
 * are kept in Attributes. ToStyle copies fill, stroke, width, font and a dash array into a _Style,
 * and FromStyle copies them back. Colors are stored as boxed ARGB ints in Stroke and Fill, and
 * setters raise PropertyChanged only on a real change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using C1.Chart;

namespace C1.Blazor.Chart
{
  /// <summary>
  /// Font settings read from a space-separated spec, taken from its last tokens.
  /// </summary>
  internal class Font
  {
    public string FontFamily
    {
      get;
      set;
    }

    public double FontSize
    {
      get;
      set;
    }

    public FontUnit FontUnit
    {
      get;
      set;
    }

    /// <summary>
    /// For "bold 12px Arial" the tokens are read from the end: "Arial" becomes FontFamily, "12px"
    /// goes to ParseFontSize, and "bold" is ignored; a one-token string sets only the family.
    /// </summary>
    public static Font Parse(string s)
    {
      Font font = new Font();
      var ss = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      int n = ss.Length;
      if (ss.Length > 0)
      {
        // Only the last space-separated token becomes the family, so a multi-word family name
        // keeps just its final word.
        font.FontFamily = ss[n - 1];
        if (n > 1)
        {
          font.ParseFontSize(ss[n - 2]);
        }
      }
      return font;
    }

    /// <summary>
    /// Splits at the first letter, so "12px" gives size "12" and unit "px"; with no letter the unit
    /// part is empty and FontUnit is left as it was.
    /// </summary>
    public void ParseFontSize(string s)
    {
      if (string.IsNullOrEmpty(s))
      {
        return; 
      }

      int start = 0;
      for (; start < s.Length; start++)
      {
        if (char.IsLetter(s[start]))
        {
          break;
        }
      }
      string szSize = s.Substring(0, start);
      string szUnit = s.Substring(start, s.Length - start);
      double v = 0d;
      // A size or unit that fails to parse leaves the current value unchanged rather than
      // resetting it.
      if (double.TryParse(szSize, out v))
      {
        FontSize = v;
      }
      FontUnit unit = FontUnit.px;
      if (Enum.TryParse<FontUnit>(szUnit, out unit))
      {
        FontUnit = unit;
      }
    }
  }

  /// <summary>
  /// The converter hides any property named in _hiddenProperties from property browsing, through
  /// IDynamicConverter.IsBrowsable.
  /// </summary>
  [TypeConverter(typeof(ChartStyleConverter))]
  internal class ChartStyle : INotifyPropertyChanged, IDynamicConverter
  {
    public ChartStyle()
    {
    }

    /// <summary>
    /// Names given here are hidden by ChartStyleConverter; a "Font" entry also makes FromStyle skip
    /// the font.
    /// </summary>
    internal ChartStyle(params string[] hiddenProperties)
    {
      _hiddenProperties = hiddenProperties;
    }

    #region Public properties
    private float _strokeWidth = 1f;
    /// <summary>
    /// Holds a boxed ARGB int when set through StrokeColor; any other object is passed to _Style
    /// unchanged, but StrokeColor then reads as Color.Empty.
    /// </summary>
    object _stroke;
    [Browsable(false)]
    [DefaultValue(null)]
    public object Stroke
    {
      get
      {
        return _stroke;
      }
      set
      {
        if (_stroke != value)
        {
          _stroke = value;
          OnPropertyChanged("Stroke");
        }
      }
    }

    public System.Drawing.Color StrokeColor
    {
      get
      {
        if (_stroke is int)
        {
          return System.Drawing.Color.FromArgb((int)_stroke);
        }
        return System.Drawing.Color.Empty;
      }
      set
      {
        // Color.Empty clears the stroke to null, while an explicit Color.FromArgb(0) is not
        // IsEmpty and is stored as 0.
        if (value.IsEmpty)
        {
          this.Stroke = null;
        }
        else
        {
          this.Stroke = value.ToArgb();
        }
      }
    }

    bool ShouldSerializeStrokeColor()
    {
      return !IsEmpty(StrokeColor);
    }

    /// <summary>
    /// Treats a color as empty when all four channels are zero, so fully transparent black is not
    /// serialized, unlike the IsEmpty test used by the setters.
    /// </summary>
    bool IsEmpty(System.Drawing.Color c)
    {
      return c.A == 0 && c.B == 0 && c.G == 0 && c.R == 0;
    }

    object _fill;
    [Browsable(false)]
    [DefaultValue(null)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Fill
    {
      get
      {
        return _fill;
      }
      set
      {
        if (_fill != value)
        {
          _fill = value;
          OnPropertyChanged("Fill");
        }
      }
    }

    public System.Drawing.Color FillColor
    {
      get
      {
        if (_fill is int)
        {
          return System.Drawing.Color.FromArgb((int)_fill);
        }
        return Color.Empty;
      }
      set
      {
        if (value.IsEmpty)
        {
          this.Fill = null;
        }
        else
        {
          this.Fill = value.ToArgb();
        }
      }
    }

    bool ShouldSerializeFillColor()
    {
      return !IsEmpty(FillColor);
    }

    [DefaultValue(1f)]
    public float StrokeWidth
    {
      get
      {
        return _strokeWidth;
      }
      set
      {
        if (_strokeWidth != value)
        {
          _strokeWidth = value;
          OnPropertyChanged("StrokeWidth");
        }
      }
    }

    private float[] _strokeDashPattern;
    [Browsable(false)]
    [DefaultValue(null)]
    public float[] StrokeDashPattern
    {
      get
      {
        return _strokeDashPattern;
      }
      set
      {
        if (_strokeDashPattern != value)
        {
          _strokeDashPattern = value;
          OnPropertyChanged("StrokeDashPattern");
        }
      }
    }

    private LinePatternEnum _linePattern = LinePatternEnum.None;
    [Browsable(false)]
    [DefaultValue(LinePatternEnum.None)]
    public LinePatternEnum LinePattern
    {
      get
      {
        return _linePattern;
      }
      set
      {
        if (_linePattern != value)
        {
          _linePattern = value;
          OnPropertyChanged("LinePatternEnum");
        }
      }
    }

    private Font _font;
    [DefaultValue(null)]
    public Font Font
    {
      get
      {
        return _font;
      }
      set
      {
        if (_font != value)
        {
          _font = value;
          OnPropertyChanged("Font");
        }
      }
    }

    string[] _hiddenProperties;

    /// <summary>
    /// Created on first access, so styles with no unknown keys never allocate the dictionary.
    /// </summary>
    Dictionary<string, string> attrs;
    public Dictionary<string, string> Attributes
    {
      get
      {
        if (attrs == null)
        {
          attrs = new Dictionary<string, string>();
        }
        return attrs;
      }
    }
    #endregion

    #region Private methods
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region Methods
    /// <summary>
    /// An explicit StrokeDashPattern takes precedence over LinePattern; for example a pattern {4,2}
    /// is widened to doubles and LinePattern is ignored.
    /// </summary>
    internal _Style ToStyle()
    {
      var style = new _Style()
      {
        Fill = Fill,
        Font = Font,
        Stroke = Stroke,
        StrokeThickness = StrokeWidth
      };
      if (StrokeDashPattern != null)
      {
        style.StrokePattern = StrokeDashPattern.Select(i => (double)i).ToArray();
      }
      else
      {
        style.StrokePattern = LinePatternToDashArray();
      }
      return style;
    }

    /// <summary>
    /// Maps named patterns to dash/gap arrays, e.g. Dash gives {2,2}; any other pattern, including
    /// None, gives null, meaning a solid line.
    /// </summary>
    internal double[] LinePatternToDashArray()
    {
      switch (_linePattern)
      {
        case LinePatternEnum.Dash:
          return new double[] { 2, 2 };
        case LinePatternEnum.DashDot:
          return new double[] { 2, 2, 1, 2 };
        case LinePatternEnum.DashDotDot:
          return new double[] { 2, 2, 1, 2, 1, 2 };
        case LinePatternEnum.Dot:
          return new double[] { 1, 2 };
      }
      return null;
    }

    /// <summary>
    /// Copies stroke, fill and thickness unconditionally; the font is taken only when it is this
    /// Font type, since the as cast yields null otherwise.
    /// </summary>
    internal void FromStyle(_Style style)
    {
      Stroke = style.Stroke;
      Fill = style.Fill;
      // The thickness is kept as given, so 2.7 stays 2.7.
      StrokeWidth = (float)style.StrokeThickness;

      // Ignore the Font if Font hidden
      if (_hiddenProperties == null || _hiddenProperties.Length == 0 || _hiddenProperties.FirstOrDefault(p => p == "Font") == null)
      {
        Font = style.Font as Font;
      }
    }

    void OnPropertyChanged(string name)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(name));
      }
    }
    #endregion

    #region ** IDynamicConverter

    /// <summary>
    /// Returns false only for names listed at construction; everything is browsable when no list
    /// was given.
    /// </summary>
    bool IDynamicConverter.IsBrowsable(string name)
    {
      return _hiddenProperties == null || !_hiddenProperties.Contains(name);
    }

    #endregion

    #region Static methods

    /// <summary>
    /// When baseStyle is given it is changed in place and returned, so the caller's instance
    /// receives the parsed values; null or empty input returns the base or a fresh default style.
    /// </summary>
    public static ChartStyle Parse(string s, ChartStyle baseStyle = null)
    {
      ChartStyle cs = baseStyle != null ? baseStyle : new ChartStyle();
      if (string.IsNullOrEmpty(s))
      {
        return cs;
      }
      var ss = s.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
      foreach (string kv in ss)
      {
        // Only pairs splitting into exactly two parts are used, so "fill" alone or a value with an
        // extra colon is skipped; keys match case-sensitively after trimming.
        string[] item = kv.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        if (item.Length == 2)
        {
          string k = item[0].Trim();
          string v = item[1].Trim();
          switch (k)
          {
            case "background":
            case "fill":
              cs.FillColor = ParseColor(v);
              break;
            case "color":
            case "stroke":
              cs.StrokeColor = ParseColor(v);
              break;
            case "stroke-width":
              // A trailing "px" is removed, so "2px" and "2" both give a width of 2.
              if (v.EndsWith("px"))
              {
                v = v.Substring(0, v.Length - 2);
              }
              cs.StrokeWidth = float.Parse(v);
              break;
            case "font":
              cs.Font = Font.Parse(v);
              break;
            case "font-size":
              // Creates a Font if none exists; a later "font" key replaces the whole Font,
              // discarding a size or family set earlier in the string.
              if (cs.Font == null)
              {
                cs.Font = new Font();
              }
              cs.Font.ParseFontSize(v);
              break;
            case "font-family":
              if (cs.Font == null)
              {
                cs.Font = new Font();
              }
              cs.Font.FontFamily = v;
              break;
            case "stroke-dasharray":
              // "4,2,x" yields {4,2}, with unparsable entries dropped; if no entry parses, any
              // existing pattern is kept.
              string[] pp = v.Split(',');
              List<float> ll = new List<float>();
              foreach (var p in pp)
              {
                float t;
                if (float.TryParse(p, out t))
                {
                  ll.Add(t);
                }
              }
              if (ll.Count > 0)
              {
                cs.StrokeDashPattern = ll.ToArray();
              }
              break;
            default:
              // Unrecognized keys are kept as raw strings, and a repeated key overwrites the
              // earlier value.
              cs.Attributes[k] = v;
              break;
          }
        }
      }
      return cs;
    }

    /// <summary>
    /// Fills a missing family and a zero size from baseStyle, copying the unit together with the
    /// size; baseStyle.Font must be non-null when a gap needs filling.
    /// </summary>
    public void ConpleteFont(ChartStyle baseStyle)
    {
      if (Font != null)
      {
        if (string.IsNullOrEmpty(Font.FontFamily))
        {
          Font.FontFamily = baseStyle.Font.FontFamily;
        }
        if (Font.FontSize == 0)
        {
          Font.FontSize = baseStyle.Font.FontSize;
          Font.FontUnit = baseStyle.Font.FontUnit;
        }
      }
    }

    /// <summary>
    /// Emits only the fill and stroke colors, as "background" and "color" pairs; width, font and
    /// dash settings are left out.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      if (!FillColor.IsEmpty)
      {
        sb.AppendFormat("{0}:{1};", "background", FillColor.ToString());
      }
      if (!StrokeColor.IsEmpty)
      {
        sb.AppendFormat("{0}:{1};", "color", StrokeColor.ToString());
      }
      return sb.ToString();
    }

    /// <summary>
    /// An "rgb"/"rgba" prefix is parsed with invariant culture and an optional fourth opacity from
    /// 0 to 1; "rgba(255,0,0,0.5)" gives alpha (byte)127.5 = 127 with red 255.
    /// </summary>
    public static Color ParseColor(string s)
    {
      Color color = System.Drawing.Color.Empty;
      if (s.IndexOf("rgb") == 0)
      {
        int b = s.IndexOf('(');
        int e = s.IndexOf(')');
        if (b > -1 && e > -1)
        {
          string[] tt = s.Substring(b + 1, e - b - 1).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
          if (tt.Length > 2)
          {
            int r = int.Parse(tt[0], CultureInfo.InvariantCulture.NumberFormat);
            int g = int.Parse(tt[1], CultureInfo.InvariantCulture.NumberFormat);
            int bb = int.Parse(tt[2], CultureInfo.InvariantCulture.NumberFormat);
            double opacity = tt.Length > 3 ? double.Parse(tt[3], CultureInfo.InvariantCulture.NumberFormat) : 1.0;
            color = Color.FromArgb((byte)(opacity * 255), (byte)r, (byte)g, (byte)bb);
          }
        }
      }
      else
      {
        // Other values are lowercased and treated as color names, with "grey" mapped to Gray.
        string s1 = s.ToLower(CultureInfo.InvariantCulture);
        if (s1 == "grey")
        {
          color = Color.Gray;
        }
        else
        {
          color = Color.FromName(s1);
        }
      }
      return color;
    }
    #endregion
  }
}
