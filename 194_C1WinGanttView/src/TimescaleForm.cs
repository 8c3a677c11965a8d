/*
 * Edits the three tiers of a RenvaLin timescale and a few appearance options in a modal dialog.
 * The constructor fills the fixed unit, instant and alignment lists. AssignView must then be
 * called: it builds the culture-specific format lists in _formats and copies the view's current
 * settings into the controls, after which the form can be shown. While the user edits, handlers
 * refill the format and example lists when a tier's units change, keep the example text in step
 * with the format text, and raise _modified. btnOK_Click checks that no visible tier uses coarser
 * units than a visible tier above it, then builds a TimescaleState from the controls and runs a
 * ChangeTimescaleCommand against the view.
 */
#nullable disable
namespace C1.Win.GanttView
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using C1.Win.GanttView.Localization;
  using System.Collections.Generic;
  using System.Globalization;

  /// <summary>
  /// Modal dialog that edits a RenvaLin's time ruler. It works on control values only and writes
  /// nothing to the view until OK is pressed with changes pending.
  /// </summary>
  internal class TimescaleForm : Form
  {
    /// <summary>
    /// Pairs a format string with the caption shown for it in the example combo; because
    /// FillFormats fills both combos from one list of these, an index in the format combo names the
    /// same entry in the example combo.
    /// </summary>
    private class FormatItem
    {
      #region Fields

      string _format;
      string _caption;

      #endregion

      #region Constructor

      public FormatItem(DateTime dt, CultureInfo ci, string format)
      {
        _format = format;
        // An empty format gets the localized none caption rather than being passed to
        // Util.FormatDateTime.
        _caption = format.Length > 0 ? Util.FormatDateTime(dt, format, ci) : Strings.Common.NoneListItem;
      }

      /// <summary>
      /// Appends a suffix to the rendered caption only, so format "uu:ii" with comment " (00...23)"
      /// shows the formatted sample followed by that text in the example combo, while Format stays
      /// "uu:ii".
      /// </summary>
      public FormatItem(DateTime dt, CultureInfo ci, string format, string comment)
        : this(dt, ci, format)
      {
        _caption += comment;
      }

      #endregion

      #region Properies

      public string Format
      {
        get
        {
          return _format;
        }
      }

      public string Caption
      {
        get
        {
          return _caption;
        }
      }

      #endregion
    }

    #region Fields

    /// <summary>
    /// The view being edited; it is set by AssignView and read by OnShown, OnFormClosed,
    /// UpdateFormatExample and btnOK_Click, so AssignView has to run before the form is shown.
    /// </summary>
    RenvaLin _view;
    /// <summary>
    /// Fixed sample moment from AssignView; every example caption and example text is this value
    /// rendered with the view's culture, so previews do not change with the clock.
    /// </summary>
    DateTime _dt;
    /// <summary>
    /// Set by the edit handlers and cleared at the end of AssignView; while it is false, OK closes
    /// the dialog without touching the view.
    /// </summary>
    bool _modified;
    /// <summary>
    /// One list of format choices per TimescaleUnits value, indexed by the enum's integer value and
    /// sized by the enum's member count; built in AssignView and read by FillFormats.
    /// </summary>
    List<FormatItem>[] _formats;

    #endregion

    #region Constructor

    /// <summary>
    /// Creates the controls and fills the fixed lists, but leaves the tab control empty; AssignView
    /// restores the tabs from the tier visibility.
    /// </summary>
    public TimescaleForm()
    {
      InitializeComponent();
      Localize();

      // Setting the tier check boxes in AssignView fires chkTier_CheckedChanged, which adds back
      // the visible tier tabs and the appearance tab.
      tabControl1.TabPages.Clear();

      // Units are listed from coarsest to finest, Years at index 0 through Minutes at index 8;
      // every unit lookup in this class converts with 8 minus the combo index, so this order and
      // the count of nine must match that formula.
      var units = new List<string>();
      units.Add(Strings.Timescale.Units_Years);
      units.Add(Strings.Timescale.Units_HalfYears);
      units.Add(Strings.Timescale.Units_Quarters);
      units.Add(Strings.Timescale.Units_Months);
      units.Add(Strings.Timescale.Units_ThirdsOfMonths);
      units.Add(Strings.Timescale.Units_Weeks);
      units.Add(Strings.Timescale.Units_Days);
      units.Add(Strings.Timescale.Units_Hours);
      units.Add(Strings.Timescale.Units_Minutes);

      var topItems = cbTopUnits.Items;
      var middleItems = cbMiddleUnits.Items;
      var bottomItems = cbBottomUnits.Items;
      foreach (var unit in units)
      {
        topItems.Add(unit);
        middleItems.Add(unit);
        bottomItems.Add(unit);
      }

      // These labels must follow the numeric order of ScaleLabelInstant, because AssignView
      // selects by (int)st.Instant and btnOK_Click casts the selected index back.
      units.Clear();
      units.Add(Strings.Timescale.Instant_Start);
      units.Add(Strings.Timescale.Instant_End);
      units.Add(Strings.Timescale.Instant_Middle);
      units.Add(Strings.Timescale.Instant_Range);
      units.Add(Strings.Timescale.Instant_OverlappedRange);
      topItems = cbTopInstant.Items;
      middleItems = cbMiddleInstant.Items;
      bottomItems = cbBottomInstant.Items;
      foreach (var unit in units)
      {
        topItems.Add(unit);
        middleItems.Add(unit);
        bottomItems.Add(unit);
      }

      // Same rule as the instant list: the order must match ScaleLabelAlignment, since the index
      // is cast to and from that enum.
      units.Clear();
      units.Add(Strings.Timescale.Align_Left);
      units.Add(Strings.Timescale.Align_Center);
      units.Add(Strings.Timescale.Align_Right);
      units.Add(Strings.Timescale.Align_Justify);
      topItems = cbTopAlign.Items;
      middleItems = cbMiddleAlign.Items;
      bottomItems = cbBottomAlign.Items;
      foreach (var unit in units)
      {
        topItems.Add(unit);
        middleItems.Add(unit);
        bottomItems.Add(unit);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Replaces the designer texts with localized strings; it must run after InitializeComponent,
    /// since it writes to the controls created there.
    /// </summary>
    void Localize()
    {
      btnCancel.Text = Strings.Common.Cancel;
      btnOK.Text = Strings.Common.OK;

      // tiers
      chkTopTier.Text = Strings.Timescale.Top;
      chkMiddleTier.Text = Strings.Timescale.Middle;
      chkBottomTier.Text = Strings.Timescale.Bottom;

      // tiers group box
      groupBox1.Text = Strings.Timescale.VisibleTiers;

      // top tier tab
      tpTopTier.Text = Strings.Timescale.TopTier;
      label15.Text = Strings.Timescale.Example; 
      label14.Text = Strings.Timescale.Format;
      label13.Text = Strings.Timescale.LabelAlign;
      label12.Text = Strings.Timescale.LabelInstant;
      label10.Text = Strings.Timescale.MinimalCellWidth;
      label11.Text = Strings.Timescale.Count;
      label3.Text = Strings.Timescale.Units;
      chkUseFYTop.Text = Strings.Timescale.UseFiscalYear;

      // middle tier tab
      tpMiddleTier.Text = Strings.Timescale.MiddleTier;
      label19.Text = Strings.Timescale.Example;
      label16.Text = Strings.Timescale.Format;
      label17.Text = Strings.Timescale.LabelAlign;
      label18.Text = Strings.Timescale.LabelInstant;
      label8.Text = Strings.Timescale.MinimalCellWidth;
      label9.Text = Strings.Timescale.Count;
      label4.Text = Strings.Timescale.Units;
      chkUseFYMiddle.Text = Strings.Timescale.UseFiscalYear;

      // bottom tier tab
      tpBottomTier.Text = Strings.Timescale.BottomTier;
      label23.Text = Strings.Timescale.Example;
      label20.Text = Strings.Timescale.Format;
      label21.Text = Strings.Timescale.LabelAlign;
      label22.Text = Strings.Timescale.LabelInstant;
      label7.Text = Strings.Timescale.MinimalCellWidth;
      label6.Text = Strings.Timescale.Count;
      label5.Text = Strings.Timescale.Units;
      chkUseFYBottom.Text = Strings.Timescale.UseFiscalYear;

      // appearance tab
      tpAppearance.Text = Strings.Timescale.Appearance;
      chkShowNWT.Text = Strings.Timescale.NonworkingBrushColor;
      label26.Text = Strings.Timescale.TaskMarqueeColor;
      chkShowToday.Text = Strings.Timescale.TodayLineColor;
      chkShowStartFinish.Text = Strings.Timescale.ShowStartFinish;

      // form caption
      this.Text = Strings.Timescale.Title;
    }

    /// <summary>
    /// Loads the view into the dialog in a fixed order: format lists first, then each tier's units
    /// before its format text, then the appearance values, and finally clearing _modified. Setting
    /// control values here raises the same change handlers that user edits do, which is why the
    /// flag is reset last.
    /// </summary>
    internal void AssignView(RenvaLin view)
    {
      _view = view;
      this.Font = _view.GetDialogFont();

      var ts = view.Timescale;
      var ci = view.CultureInfo;
      var name = ci.Name;
      var dt = new DateTime(2009, 1, 28, 13, 45, 0);
      // _formats gets one slot per enum member; the nine units filled below each get a list, and
      // FillFormats indexes it with the unit's integer value.
      var unitCount = Enum.GetValues(typeof(TimescaleUnits)).Length;
      _formats = new List<FormatItem>[unitCount];
      _dt = dt;

      // The culture name prefix selects one of four format sets: Korean, Chinese, Japanese, or the
      // default set. Within each unit list the first entry matters, because FillFormats falls back
      // to it when the current format text is not in the list.
      if (name.StartsWith("ko"))
      {
        var fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Minutes] = fmts;
        fmts.Add(new FormatItem(dt, ci, "tt a:ii"));
        fmts.Add(new FormatItem(dt, ci, "uu:ii", " (00...23)"));
        fmts.Add(new FormatItem(dt, ci, "i"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Hours] = fmts;
        fmts.Add(new FormatItem(dt, ci, "www nnn d, tt a"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, tt a"));
        fmts.Add(new FormatItem(dt, ci, "m/d tt a"));
        fmts.Add(new FormatItem(dt, ci, "tt a:ii"));
        fmts.Add(new FormatItem(dt, ci, "tt a"));
        fmts.Add(new FormatItem(dt, ci, "a"));
        fmts.Add(new FormatItem(dt, ci, "uu:ii", " (00...23)"));
        fmts.Add(new FormatItem(dt, ci, "uu", " (00...23)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Days] = fmts;
        fmts.Add(new FormatItem(dt, ci, "www nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "www nnn d"));
        fmts.Add(new FormatItem(dt, ci, "www n d"));
        fmts.Add(new FormatItem(dt, ci, "ww n d"));
        fmts.Add(new FormatItem(dt, ci, "w n d"));
        fmts.Add(new FormatItem(dt, ci, "www m/d"));
        fmts.Add(new FormatItem(dt, ci, "ww m/d"));
        fmts.Add(new FormatItem(dt, ci, "w m/d"));
        fmts.Add(new FormatItem(dt, ci, "www d"));
        fmts.Add(new FormatItem(dt, ci, "ww d"));
        fmts.Add(new FormatItem(dt, ci, "w d"));
        fmts.Add(new FormatItem(dt, ci, "wd"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnn d"));
        fmts.Add(new FormatItem(dt, ci, "n d"));
        fmts.Add(new FormatItem(dt, ci, "wwww"));
        fmts.Add(new FormatItem(dt, ci, "www"));
        fmts.Add(new FormatItem(dt, ci, "ww"));
        fmts.Add(new FormatItem(dt, ci, "w"));
        fmts.Add(new FormatItem(dt, ci, "m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "www m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "d'일'", " (달의 날)"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'년' b", " (년의 날)"));
        fmts.Add(new FormatItem(dt, ci, "b \\'yy", " (년의 날)"));
        fmts.Add(new FormatItem(dt, ci, "b", " (년의 날)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Weeks] = fmts;
        fmts.Add(new FormatItem(dt, ci, "nnnn d, yyyy"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d'일'"));
        fmts.Add(new FormatItem(dt, ci, "nnn d"));
        fmts.Add(new FormatItem(dt, ci, "n d"));
        fmts.Add(new FormatItem(dt, ci, "m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "d'일'", " (달의 날)"));
        fmts.Add(new FormatItem(dt, ci, "www d"));
        fmts.Add(new FormatItem(dt, ci, "www m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "www nnn d"));
        fmts.Add(new FormatItem(dt, ci, "ww nnn d"));
        fmts.Add(new FormatItem(dt, ci, "w nnn d"));
        fmts.Add(new FormatItem(dt, ci, "www n d"));
        fmts.Add(new FormatItem(dt, ci, "ww n d"));
        fmts.Add(new FormatItem(dt, ci, "w n d"));
        fmts.Add(new FormatItem(dt, ci, "www m/d"));
        fmts.Add(new FormatItem(dt, ci, "ww m/d"));
        fmts.Add(new FormatItem(dt, ci, "w m/d"));
        fmts.Add(new FormatItem(dt, ci, "yyyy k"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy k"));
        fmts.Add(new FormatItem(dt, ci, "k", " (주올해의)"));
        fmts.Add(new FormatItem(dt, ci, "www k"));
        fmts.Add(new FormatItem(dt, ci, "w{1,2,3,4,5,6,7} k", " (일 주)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.ThirdsOfMonths] = fmts;
        fmts.Add(new FormatItem(dt, ci, "d'일'", " (달의 날)"));
        fmts.Add(new FormatItem(dt, ci, "e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "e{시작,중간,끝}"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "m/e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "nnnn e{시작,중간,끝}"));
        fmts.Add(new FormatItem(dt, ci, "nnn d"));
        fmts.Add(new FormatItem(dt, ci, "nnn e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "m/e{B,M,E}/yy"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnn e{B,M,E}, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d, yyyy"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'년' nnnn e{시작,중간,끝}"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Months] = fmts;
        fmts.Add(new FormatItem(dt, ci, "nnnn yyyy"));
        fmts.Add(new FormatItem(dt, ci, "nnn \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn"));
        fmts.Add(new FormatItem(dt, ci, "nnn"));
        fmts.Add(new FormatItem(dt, ci, "n"));
        fmts.Add(new FormatItem(dt, ci, "m"));
        fmts.Add(new FormatItem(dt, ci, "m \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "m/yy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Quarters] = fmts;
        fmts.Add(new FormatItem(dt, ci, "'올' q{1,2,3,4} '분기'"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'년 올' q{1,2,3,4} '분기'"));
        fmts.Add(new FormatItem(dt, ci, "'Qtr' q"));
        fmts.Add(new FormatItem(dt, ci, "'Q'q \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "'Q'q"));
        fmts.Add(new FormatItem(dt, ci, "q"));
        fmts.Add(new FormatItem(dt, ci, "q'Q'yy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.HalfYears] = fmts;
        fmts.Add(new FormatItem(dt, ci, "'년' h{상,하}'반기'"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'년' h{상,하}'반기'"));
        fmts.Add(new FormatItem(dt, ci, "h{상,하}'반기'"));
        fmts.Add(new FormatItem(dt, ci, "'H'h \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "'H'h"));
        fmts.Add(new FormatItem(dt, ci, "h"));
        fmts.Add(new FormatItem(dt, ci, "h'H'yy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Years] = fmts;
        fmts.Add(new FormatItem(dt, ci, "yyyy"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy"));
        fmts.Add(new FormatItem(dt, ci, "yy"));
        fmts.Add(new FormatItem(dt, ci, "sy"));
      }
      else if (name.StartsWith("zh"))
      {
        var fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Minutes] = fmts;
        fmts.Add(new FormatItem(dt, ci, "tt a:ii"));
        fmts.Add(new FormatItem(dt, ci, "uu:ii", " (00...23)"));
        fmts.Add(new FormatItem(dt, ci, "i"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Hours] = fmts;
        fmts.Add(new FormatItem(dt, ci, "www nnn d, tt a"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, tt a"));
        fmts.Add(new FormatItem(dt, ci, "m/d tt a"));
        fmts.Add(new FormatItem(dt, ci, "tt a:ii"));
        fmts.Add(new FormatItem(dt, ci, "tt a"));
        fmts.Add(new FormatItem(dt, ci, "a"));
        fmts.Add(new FormatItem(dt, ci, "uu:ii", " (00...23)"));
        fmts.Add(new FormatItem(dt, ci, "uu", " (00...23)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Days] = fmts;
        fmts.Add(new FormatItem(dt, ci, "www nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "www nnn d"));
        fmts.Add(new FormatItem(dt, ci, "www n d"));
        fmts.Add(new FormatItem(dt, ci, "ww n d"));
        fmts.Add(new FormatItem(dt, ci, "w n d"));
        fmts.Add(new FormatItem(dt, ci, "www m/d"));
        fmts.Add(new FormatItem(dt, ci, "ww m/d"));
        fmts.Add(new FormatItem(dt, ci, "w m/d"));
        fmts.Add(new FormatItem(dt, ci, "www d"));
        fmts.Add(new FormatItem(dt, ci, "ww d"));
        fmts.Add(new FormatItem(dt, ci, "w d"));
        fmts.Add(new FormatItem(dt, ci, "wd"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnn d"));
        fmts.Add(new FormatItem(dt, ci, "n d"));
        fmts.Add(new FormatItem(dt, ci, "wwww"));
        fmts.Add(new FormatItem(dt, ci, "www"));
        fmts.Add(new FormatItem(dt, ci, "ww"));
        fmts.Add(new FormatItem(dt, ci, "w"));
        fmts.Add(new FormatItem(dt, ci, "m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "www m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "d'日'", " (月的一天)"));
        fmts.Add(new FormatItem(dt, ci, "b yyyy", " (年中的一天)"));
        fmts.Add(new FormatItem(dt, ci, "b \\'yy", " (年中的一天)"));
        fmts.Add(new FormatItem(dt, ci, "b", " (年中的一天)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Weeks] = fmts;
        fmts.Add(new FormatItem(dt, ci, "nnnn d, yyyy"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "nnn d"));
        fmts.Add(new FormatItem(dt, ci, "n d"));
        fmts.Add(new FormatItem(dt, ci, "m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "d'日'", " (月的一天)"));
        fmts.Add(new FormatItem(dt, ci, "www d"));
        fmts.Add(new FormatItem(dt, ci, "www m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "www nnn d"));
        fmts.Add(new FormatItem(dt, ci, "ww nnn d"));
        fmts.Add(new FormatItem(dt, ci, "w nnn d"));
        fmts.Add(new FormatItem(dt, ci, "www n d"));
        fmts.Add(new FormatItem(dt, ci, "ww n d"));
        fmts.Add(new FormatItem(dt, ci, "w n d"));
        fmts.Add(new FormatItem(dt, ci, "www m/d"));
        fmts.Add(new FormatItem(dt, ci, "ww m/d"));
        fmts.Add(new FormatItem(dt, ci, "w m/d"));
        fmts.Add(new FormatItem(dt, ci, "yyyy k"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy k"));
        fmts.Add(new FormatItem(dt, ci, "k", " (星期的一年)"));
        fmts.Add(new FormatItem(dt, ci, "www k"));
        fmts.Add(new FormatItem(dt, ci, "w{1,2,3,4,5,6,7} k", " (日 周)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.ThirdsOfMonths] = fmts;
        fmts.Add(new FormatItem(dt, ci, "d'日'", " (月的一天)"));
        fmts.Add(new FormatItem(dt, ci, "e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "e{上旬,中旬,下旬}"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "m/e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "nnnne{上旬,中旬,下旬}"));
        fmts.Add(new FormatItem(dt, ci, "nnn d"));
        fmts.Add(new FormatItem(dt, ci, "nnn e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "m/e{B,M,E}/yy"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnn e{B,M,E}, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d, yyyy"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'年'nnnne{上旬,中旬,下旬}"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Months] = fmts;
        fmts.Add(new FormatItem(dt, ci, "nnnn yyyy"));
        fmts.Add(new FormatItem(dt, ci, "nnn \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn"));
        fmts.Add(new FormatItem(dt, ci, "nnn"));
        fmts.Add(new FormatItem(dt, ci, "n"));
        fmts.Add(new FormatItem(dt, ci, "m"));
        fmts.Add(new FormatItem(dt, ci, "m \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "m/yy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Quarters] = fmts;
        fmts.Add(new FormatItem(dt, ci, "q{第一,第二,第三,第四}'季度'"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'年'q{第一,第二,第三,第四}'季度'"));
        fmts.Add(new FormatItem(dt, ci, "'Qtr' q"));
        fmts.Add(new FormatItem(dt, ci, "'Q'q \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "'Q'q"));
        fmts.Add(new FormatItem(dt, ci, "q"));
        fmts.Add(new FormatItem(dt, ci, "q'Q'yy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.HalfYears] = fmts;
        fmts.Add(new FormatItem(dt, ci, "h{上,下}'半年'"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'年'h{上,下}'半'"));
        fmts.Add(new FormatItem(dt, ci, "h{上,下}'半'"));
        fmts.Add(new FormatItem(dt, ci, "'H'h \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "'H'h"));
        fmts.Add(new FormatItem(dt, ci, "h"));
        fmts.Add(new FormatItem(dt, ci, "h'H'yy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Years] = fmts;
        fmts.Add(new FormatItem(dt, ci, "yyyy"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy"));
        fmts.Add(new FormatItem(dt, ci, "yy"));
        fmts.Add(new FormatItem(dt, ci, "sy"));
      }
      else if (name.StartsWith("ja"))
      {
        var fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Minutes] = fmts;
        fmts.Add(new FormatItem(dt, ci, "tt a:ii"));
        fmts.Add(new FormatItem(dt, ci, "uu:ii", " (00...23)"));
        fmts.Add(new FormatItem(dt, ci, "i"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Hours] = fmts;
        fmts.Add(new FormatItem(dt, ci, "n d w, tt a"));
        fmts.Add(new FormatItem(dt, ci, "n d, tt a'時'"));
        fmts.Add(new FormatItem(dt, ci, "m/d tt a"));
        fmts.Add(new FormatItem(dt, ci, "tt a:ii"));
        fmts.Add(new FormatItem(dt, ci, "tt a"));
        fmts.Add(new FormatItem(dt, ci, "a"));
        fmts.Add(new FormatItem(dt, ci, "uu:ii", " (00...23)"));
        fmts.Add(new FormatItem(dt, ci, "uu", " (00...23)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Days] = fmts;
        fmts.Add(new FormatItem(dt, ci, "\\'yy, n, d, w"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d'日' (www)"));
        fmts.Add(new FormatItem(dt, ci, "n d w"));
        fmts.Add(new FormatItem(dt, ci, "n d wwww"));
        fmts.Add(new FormatItem(dt, ci, "m/d w"));
        fmts.Add(new FormatItem(dt, ci, "m/d wwww"));
        fmts.Add(new FormatItem(dt, ci, "d w"));
        fmts.Add(new FormatItem(dt, ci, "d wwww"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy, nnn, d,"));
        fmts.Add(new FormatItem(dt, ci, "n d"));
        fmts.Add(new FormatItem(dt, ci, "wwww"));
        fmts.Add(new FormatItem(dt, ci, "w"));
        fmts.Add(new FormatItem(dt, ci, "yy/m/d"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "yy/mm/d w"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "d'日'", " (日にち)"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'年' '第'b'日'", " (年間通算日)"));
        fmts.Add(new FormatItem(dt, ci, "b \\'yy", "(年間通算日)"));
        fmts.Add(new FormatItem(dt, ci, "'第'b'日'", " (年間通算日)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Weeks] = fmts;
        fmts.Add(new FormatItem(dt, ci, "yyyy'年'nnd'日'"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy, nnn, d,"));
        fmts.Add(new FormatItem(dt, ci, "nn d '日'"));
        fmts.Add(new FormatItem(dt, ci, "n d"));
        fmts.Add(new FormatItem(dt, ci, "yy/m/d"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "d'日'", " (日にち)"));
        fmts.Add(new FormatItem(dt, ci, "d w"));
        fmts.Add(new FormatItem(dt, ci, "yy/mm/d w"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy, n, d, w"));
        fmts.Add(new FormatItem(dt, ci, "nnd'日' w"));
        fmts.Add(new FormatItem(dt, ci, "n d w"));
        fmts.Add(new FormatItem(dt, ci, "n d wwww"));
        fmts.Add(new FormatItem(dt, ci, "m/d w"));
        fmts.Add(new FormatItem(dt, ci, "m/d wwww"));
        fmts.Add(new FormatItem(dt, ci, "yyyy k"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy k"));
        fmts.Add(new FormatItem(dt, ci, "'第'k'週'", "(年間通算週)"));
        fmts.Add(new FormatItem(dt, ci, "k w"));
        fmts.Add(new FormatItem(dt, ci, "'第'k'週' w{1,2,3,4,5,6,7} '日'", " (週間通算日)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.ThirdsOfMonths] = fmts;
        fmts.Add(new FormatItem(dt, ci, "d'日'", " (日にち)"));
        fmts.Add(new FormatItem(dt, ci, "e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "e{上旬,中旬,下旬}"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "m/e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "nn e{上旬,中旬,下旬}"));
        fmts.Add(new FormatItem(dt, ci, "n d"));
        fmts.Add(new FormatItem(dt, ci, "n e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "nn d'日'"));
        fmts.Add(new FormatItem(dt, ci, "yy/m/d"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "yy/m/e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy, nnn, d,"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy, n, e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'年'nnd'日'"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'年'nne{上旬,中旬,下旬}"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Months] = fmts;
        fmts.Add(new FormatItem(dt, ci, "yyyy'年' nn"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy n"));
        fmts.Add(new FormatItem(dt, ci, "nn"));
        fmts.Add(new FormatItem(dt, ci, "n"));
        fmts.Add(new FormatItem(dt, ci, "m'月'"));
        fmts.Add(new FormatItem(dt, ci, "mm'月'"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy m"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Quarters] = fmts;
        fmts.Add(new FormatItem(dt, ci, "q{第1,第2,第3,第4}'四半期'"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'年' q{第1,第2,第3,第4}'四半期'"));
        fmts.Add(new FormatItem(dt, ci, "'Qtr' q"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy 'Q'q"));
        fmts.Add(new FormatItem(dt, ci, "'Q'q"));
        fmts.Add(new FormatItem(dt, ci, "q"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.HalfYears] = fmts;
        fmts.Add(new FormatItem(dt, ci, "h{上,下}'半期'"));
        fmts.Add(new FormatItem(dt, ci, "yyyy'年' h{上,下}'期'"));
        fmts.Add(new FormatItem(dt, ci, "h{上,下}'期'"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy 'H'h"));
        fmts.Add(new FormatItem(dt, ci, "'H'h"));
        fmts.Add(new FormatItem(dt, ci, "h"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Years] = fmts;
        fmts.Add(new FormatItem(dt, ci, "yyyy"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy"));
        fmts.Add(new FormatItem(dt, ci, "yy"));
        fmts.Add(new FormatItem(dt, ci, "sy"));
      }
      else
      {
        var fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Minutes] = fmts;
        fmts.Add(new FormatItem(dt, ci, "a:ii tt"));
        fmts.Add(new FormatItem(dt, ci, "uu:ii", " (00...23)"));
        fmts.Add(new FormatItem(dt, ci, "i"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Hours] = fmts;
        fmts.Add(new FormatItem(dt, ci, "www nnn d, a tt"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, a tt"));
        fmts.Add(new FormatItem(dt, ci, "m/d a tt"));
        fmts.Add(new FormatItem(dt, ci, "a:ii tt"));
        fmts.Add(new FormatItem(dt, ci, "a tt"));
        fmts.Add(new FormatItem(dt, ci, "a"));
        fmts.Add(new FormatItem(dt, ci, "uu:ii", " (00...23)"));
        fmts.Add(new FormatItem(dt, ci, "uu", " (00...23)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Days] = fmts;
        fmts.Add(new FormatItem(dt, ci, "www nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "www nnn d"));
        fmts.Add(new FormatItem(dt, ci, "www n d"));
        fmts.Add(new FormatItem(dt, ci, "ww n d"));
        fmts.Add(new FormatItem(dt, ci, "w n d"));
        fmts.Add(new FormatItem(dt, ci, "www m/d"));
        fmts.Add(new FormatItem(dt, ci, "ww m/d"));
        fmts.Add(new FormatItem(dt, ci, "w m/d"));
        fmts.Add(new FormatItem(dt, ci, "www d"));
        fmts.Add(new FormatItem(dt, ci, "ww d"));
        fmts.Add(new FormatItem(dt, ci, "w d"));
        fmts.Add(new FormatItem(dt, ci, "wd"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnn d"));
        fmts.Add(new FormatItem(dt, ci, "n d"));
        fmts.Add(new FormatItem(dt, ci, "wwww"));
        fmts.Add(new FormatItem(dt, ci, "www"));
        fmts.Add(new FormatItem(dt, ci, "ww"));
        fmts.Add(new FormatItem(dt, ci, "w"));
        fmts.Add(new FormatItem(dt, ci, "m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "www m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "d", " (Day of Month)"));
        fmts.Add(new FormatItem(dt, ci, "b yyyy", " (Day of Year)"));
        fmts.Add(new FormatItem(dt, ci, "b \\'yy", " (Day of Year)"));
        fmts.Add(new FormatItem(dt, ci, "b", " (Day of Year)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Weeks] = fmts;
        fmts.Add(new FormatItem(dt, ci, "nnnn d, yyyy"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "nnn d"));
        fmts.Add(new FormatItem(dt, ci, "n d"));
        fmts.Add(new FormatItem(dt, ci, "m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "d", " (Day of Month)"));
        fmts.Add(new FormatItem(dt, ci, "www d"));
        fmts.Add(new FormatItem(dt, ci, "www m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "www nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "www nnn d"));
        fmts.Add(new FormatItem(dt, ci, "ww nnn d"));
        fmts.Add(new FormatItem(dt, ci, "w nnn d"));
        fmts.Add(new FormatItem(dt, ci, "www n d"));
        fmts.Add(new FormatItem(dt, ci, "ww n d"));
        fmts.Add(new FormatItem(dt, ci, "w n d"));
        fmts.Add(new FormatItem(dt, ci, "www m/d"));
        fmts.Add(new FormatItem(dt, ci, "ww m/d"));
        fmts.Add(new FormatItem(dt, ci, "w m/d"));
        fmts.Add(new FormatItem(dt, ci, "yyyy k"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy k"));
        fmts.Add(new FormatItem(dt, ci, "k", " (Week of Year)"));
        fmts.Add(new FormatItem(dt, ci, "www k"));
        fmts.Add(new FormatItem(dt, ci, "w{1,2,3,4,5,6,7} k", " (Day Week)"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.ThirdsOfMonths] = fmts;
        fmts.Add(new FormatItem(dt, ci, "d", " (Day of Month)"));
        fmts.Add(new FormatItem(dt, ci, "e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "e{Beginning,Middle,End}"));
        fmts.Add(new FormatItem(dt, ci, "m/d"));
        fmts.Add(new FormatItem(dt, ci, "m/e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "nnnn e{Beginning,Middle,End}"));
        fmts.Add(new FormatItem(dt, ci, "nnn d"));
        fmts.Add(new FormatItem(dt, ci, "nnn e{B,M,E}"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d"));
        fmts.Add(new FormatItem(dt, ci, "m/d/yy"));
        fmts.Add(new FormatItem(dt, ci, "sd"));
        fmts.Add(new FormatItem(dt, ci, "m/e{B,M,E}/yy"));
        fmts.Add(new FormatItem(dt, ci, "nnn d, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnn e{B,M,E}, \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn d, yyyy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn e{Beginning,Middle,End} yyyy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Months] = fmts;
        fmts.Add(new FormatItem(dt, ci, "nnnn yyyy"));
        fmts.Add(new FormatItem(dt, ci, "nnn \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "nnnn"));
        fmts.Add(new FormatItem(dt, ci, "nnn"));
        fmts.Add(new FormatItem(dt, ci, "n"));
        fmts.Add(new FormatItem(dt, ci, "m"));
        fmts.Add(new FormatItem(dt, ci, "m \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "m/yy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Quarters] = fmts;
        fmts.Add(new FormatItem(dt, ci, "q{1st,2nd,3rd,4th} 'Quarter'"));
        fmts.Add(new FormatItem(dt, ci, "'Qtr' q, yyyy"));
        fmts.Add(new FormatItem(dt, ci, "'Qtr' q"));
        fmts.Add(new FormatItem(dt, ci, "'Q'q \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "'Q'q"));
        fmts.Add(new FormatItem(dt, ci, "q"));
        fmts.Add(new FormatItem(dt, ci, "q'Q'yy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.HalfYears] = fmts;
        fmts.Add(new FormatItem(dt, ci, "h{1st,2nd} 'Half'"));
        fmts.Add(new FormatItem(dt, ci, "'Half' h, yyyy"));
        fmts.Add(new FormatItem(dt, ci, "'Half' h"));
        fmts.Add(new FormatItem(dt, ci, "'H'h \\'yy"));
        fmts.Add(new FormatItem(dt, ci, "'H'h"));
        fmts.Add(new FormatItem(dt, ci, "h"));
        fmts.Add(new FormatItem(dt, ci, "h'H'yy"));

        fmts = new List<FormatItem>();
        _formats[(int)TimescaleUnits.Years] = fmts;
        fmts.Add(new FormatItem(dt, ci, "yyyy"));
        fmts.Add(new FormatItem(dt, ci, "\\'yy"));
        fmts.Add(new FormatItem(dt, ci, "yy"));
        fmts.Add(new FormatItem(dt, ci, "sy"));
      }

      ComboBoxAutoSelectEx.AutoSelectOff(cbMiddleFormat);
      ComboBoxAutoSelectEx.AutoSelectOff(cbBottomFormat);
      ComboBoxAutoSelectEx.AutoSelectOff(cbTopFormat);

      // Each tier is loaded units first: assigning SelectedIndex raises SelectedIndexChanged,
      // which runs FillFormats and may select the first format; the saved Format is assigned
      // afterwards so it replaces whatever FillFormats chose.
      var st = ts.TopTier;
      // Checking a tier raises chkTier_CheckedChanged, which rebuilds the tab pages; a value that
      // stays false raises nothing.
      chkTopTier.Checked = st.Visible;
      // Converts the enum to a combo index, e.g. a units value of 3 gives index 5, the sixth label
      // in the list built by the constructor.
      cbTopUnits.SelectedIndex = 8 - (int)st.Units;
      // NumericUpDown throws if Value is outside its designer range, so the top tier's Count must
      // be 1 to 999999 and MinWidth 5 to 500.
      numTopCount.Value = st.Count;
      numTopMinWidth.Value = st.MinWidth;
      chkUseFYTop.Checked = st.UseFiscalYear;
      cbTopInstant.SelectedIndex = (int)st.Instant;
      cbTopAlign.SelectedIndex = (int)st.Align;
      // The combo is editable, so a saved format that is not one of the listed choices is still
      // shown as is.
      cbTopFormat.Text = st.Format;

      st = ts.MiddleTier;
      chkMiddleTier.Checked = st.Visible;
      cbMiddleUnits.SelectedIndex = 8 - (int)st.Units;
      // The middle and bottom count controls accept up to 10000000.
      numMiddleCount.Value = st.Count;
      numMiddleMinWidth.Value = st.MinWidth;
      chkUseFYMiddle.Checked = st.UseFiscalYear;
      cbMiddleInstant.SelectedIndex = (int)st.Instant;
      cbMiddleAlign.SelectedIndex = (int)st.Align;
      cbMiddleFormat.Text = st.Format;

      st = ts.BottomTier;
      chkBottomTier.Checked = st.Visible;
      cbBottomUnits.SelectedIndex = 8 - (int)st.Units;
      numBottomCount.Value = st.Count;
      numBottomMinWidth.Value = st.MinWidth;
      chkUseFYBottom.Checked = st.UseFiscalYear;
      cbBottomInstant.SelectedIndex = (int)st.Instant;
      cbBottomAlign.SelectedIndex = (int)st.Align;
      cbBottomFormat.Text = st.Format;

      // Appearance values come straight from the view's properties and go back through
      // TimescaleState on OK.
      chkShowToday.Checked = view.ShowToday;
      cpTodayColor.Color = view.TodayLineColor;
      chkShowNWT.Checked = view.ShowNonworkingTime;
      cpNWTColor.Color = view.NonworkingTimeColor;
      chkShowStartFinish.Checked = view.ShowStartFinish;
      cpStartFinishColor.Color = view.StartFinishLineColor;
      cpMarqueeColor.Color = view.MarqueeColor;

      // When no tier is visible no check box changed, so chkTier_CheckedChanged never ran and the
      // tab control is still empty; the appearance tab is added directly in that case.
      if (tabControl1.TabPages.Count == 0)
      {
        tabControl1.TabPages.Add(tpAppearance);
      }

      // Cleared last because the assignments above raised ValueChanged, TextChanged and
      // CheckedChanged handlers that set the flag, which would otherwise make an untouched dialog
      // apply on OK.
      _modified = false;
    }

    /// <summary>
    /// Zoom-factor notifications stay suspended while the dialog is open. OnFormClosed resumes them.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      // _view is dereferenced here, so AssignView must have been called before Show or ShowDialog.
      _view.SuspendZoomFactorChanged();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      // Resumed before the base raises the FormClosed event, so its listeners already see
      // notifications active.
      _view.ResumeZoomFactorChanged();
      base.OnFormClosed(e);
    }

    #endregion
    
    #region Event Handlers

    /// <summary>
    /// Validates unit order across the visible tiers and, only when something was edited, builds
    /// the new state and applies it; a validation failure shows a warning and leaves the dialog
    /// open.
    /// </summary>
    void btnOK_Click(object sender, EventArgs e)
    {
      // Moving focus to the OK button ends any edit in progress in the focused control before the
      // values are read; pressing Enter also lands here through AcceptButton with focus possibly
      // still inside an editor.
      this.ActiveControl = btnOK;

      if (_modified)
      {
        // Reverse of the mapping in AssignView: index 0 gives 8 and index 8 gives 0, so a larger
        // enum value means a coarser unit in the list order.
        TimescaleUnits topUnits = (TimescaleUnits)(8 - cbTopUnits.SelectedIndex);
        TimescaleUnits middleUnits = (TimescaleUnits)(8 - cbMiddleUnits.SelectedIndex);
        TimescaleUnits bottomUnits = (TimescaleUnits)(8 - cbBottomUnits.SelectedIndex);

        bool topTier = chkTopTier.Checked;
        bool middleTier = chkMiddleTier.Checked;
        bool bottomTier = chkBottomTier.Checked;

        // Each visible tier must not use a coarser unit than the nearest visible tier above it;
        // maxUnits starts at the coarsest value, so a hidden top tier places no limit on the
        // middle one.
        TimescaleUnits maxUnits = TimescaleUnits.Years;

        if (topTier)
        {
          maxUnits = topUnits;
        }

        bool unitError = false;
        if (middleTier)
        {
          // Example: top tier on Months (index 3, value 5) and middle tier on Years (index 0,
          // value 8); 8 > 5, so the middle tab is selected and the error is flagged.
          if (middleUnits > maxUnits)
          {
            tabControl1.SelectedTab = tpMiddleTier;
            this.ActiveControl = cbMiddleUnits;
            unitError = true;
          }
          // Updated even after a mismatch, so the bottom tier is compared with the middle tier's
          // units; when the middle tier is hidden it is compared with the top tier's, or with
          // Years if both are hidden.
          maxUnits = middleUnits;
        }

        // If both lower tiers fail, the bottom tab and combo end up selected because they are set
        // last.
        if (bottomTier && (bottomUnits > maxUnits))
        {
          tabControl1.SelectedTab = tpBottomTier;
          this.ActiveControl = cbBottomUnits;
          unitError = true;
        }

        // Nothing is written to the view on a mismatch; returning skips Close so the user can
        // correct the units.
        if (unitError)
        {
          MessageBox.Show(Strings.Timescale.UnitSizeMismatch, Strings.Timescale.Title,
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }

        // The command receives a snapshot of the view's current settings along with the new state
        // built from the controls.
        var oldState = new TimescaleState(_view);
        var newState = new TimescaleState();

        ScaleTierSettings tier;

        // Hidden tiers are still written with their edited values, only with Visible set to false.
        tier = newState.TopTier;
        tier.Visible = topTier;
        tier.Units = topUnits;
        // Convert.ToInt32 on the decimal Value; the designer ranges keep these within int range,
        // e.g. MinWidth is 5 to 500.
        tier.Count = Convert.ToInt32(numTopCount.Value);
        tier.MinWidth = Convert.ToInt32(numTopMinWidth.Value);
        tier.UseFiscalYear = chkUseFYTop.Checked;
        // These casts rely on the combo items being in enum order, as set up in the constructor.
        tier.Instant = (ScaleLabelInstant)cbTopInstant.SelectedIndex;
        tier.Align = (ScaleLabelAlignment)cbTopAlign.SelectedIndex;
        // Raw combo text, not a list item, so a hand-typed format is applied exactly as typed;
        // only the preview in UpdateFormatExample trims it.
        tier.Format = cbTopFormat.Text;

        tier = newState.MiddleTier;
        tier.Visible = middleTier;
        tier.Units = middleUnits;
        tier.Count = Convert.ToInt32(numMiddleCount.Value);
        tier.MinWidth = Convert.ToInt32(numMiddleMinWidth.Value);
        tier.UseFiscalYear = chkUseFYMiddle.Checked;
        tier.Instant = (ScaleLabelInstant)cbMiddleInstant.SelectedIndex;
        tier.Align = (ScaleLabelAlignment)cbMiddleAlign.SelectedIndex;
        tier.Format = cbMiddleFormat.Text;

        tier = newState.BottomTier;
        tier.Visible = bottomTier;
        tier.Units = bottomUnits;
        tier.Count = Convert.ToInt32(numBottomCount.Value);
        tier.MinWidth = Convert.ToInt32(numBottomMinWidth.Value);
        tier.UseFiscalYear = chkUseFYBottom.Checked;

        tier.Instant = (ScaleLabelInstant)cbBottomInstant.SelectedIndex;
        tier.Align = (ScaleLabelAlignment)cbBottomAlign.SelectedIndex;
        tier.Format = cbBottomFormat.Text;

        newState.ShowToday = chkShowToday.Checked;
        newState.TodayLineColor = cpTodayColor.Color;
        newState.ShowNonworkingTime = chkShowNWT.Checked;
        newState.NonworkingTimeColor = cpNWTColor.Color;
        newState.ShowStartFinish = chkShowStartFinish.Checked;
        newState.StartFinishLineColor = cpStartFinishColor.Color;
        newState.MarqueeColor = cpMarqueeColor.Color;

        // The only place the dialog writes to the view.
        new ChangeTimescaleCommand(_view, oldState, newState).Execute();
      }

      // Reached after a successful apply and also when nothing changed. OnFormClosed balances the
      // suspend in OnShown.
      this.Close();
    }

    /// <summary>
    /// Shared handler for numeric, color, check box and committed-selection events; it only marks
    /// the dialog dirty.
    /// </summary>
    void item_ValueChanged(object sender, EventArgs e)
    {
      _modified = true;
    }

    /// <summary>
    /// Rebuilds the tab list in a fixed order, top, middle, bottom, appearance, whatever order the
    /// boxes were toggled in; the controls of a removed tier tab keep their values.
    /// </summary>
    void chkTier_CheckedChanged(object sender, EventArgs e)
    {
      var tabPages = tabControl1.TabPages;
      tabPages.Clear();

      if (chkTopTier.Checked)
      {
        tabPages.Add(tpTopTier);
      }

      if (chkMiddleTier.Checked)
      {
        tabPages.Add(tpMiddleTier);
      }

      if (chkBottomTier.Checked)
      {
        tabPages.Add(tpBottomTier);
      }

      // The appearance tab is always present and always last.
      tabPages.Add(tpAppearance);
      _modified = true;
    }

    /// <summary>
    /// Refills the format combo and its example combo from _formats[index] in the same order, so an
    /// index in one names the same entry in the other. index is the TimescaleUnits integer value;
    /// when it is negative both lists are left empty.
    /// </summary>
    void FillFormats(ComboBox cbFormat, ComboBox cbExample, int index)
    {
      // BeginUpdate and EndUpdate hold off repainting while the lists are cleared and refilled.
      cbFormat.BeginUpdate();
      cbExample.BeginUpdate();

      var formats = cbFormat.Items;
      var examples = cbExample.Items;
      formats.Clear();
      examples.Clear();

      if (index >= 0)
      {
        foreach (var fi in _formats[index])
        {
          formats.Add(fi.Format);
          examples.Add(fi.Caption);
        }
      }

      cbFormat.EndUpdate();
      cbExample.EndUpdate();

      // Keeps a typed or loaded format that matches a list entry; otherwise selects the first
      // entry, whose text change then refreshes the example through the TextChanged handler.
      // Example: switching from Days to Months with text "www d" in the default set selects "nnnn
      // yyyy".
      if (cbFormat.Items.Count > 0 && cbFormat.FindStringExact(cbFormat.Text) == -1)
      {
        cbFormat.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Runs for programmatic changes too, including the SelectedIndex assignment in AssignView,
    /// because it is wired to SelectedIndexChanged rather than SelectionChangeCommitted.
    /// </summary>
    void cbTopUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
      FillFormats(cbTopFormat, cbTopExample, 8 - cbTopUnits.SelectedIndex);
    }

    void cbMiddleUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
      FillFormats(cbMiddleFormat, cbMiddleExample, 8 - cbMiddleUnits.SelectedIndex);
    }

    void cbBottomUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
      FillFormats(cbBottomFormat, cbBottomExample, 8 - cbBottomUnits.SelectedIndex);
    }

    /// <summary>
    /// Renders the sample moment with the typed format so the example shows what the tier label
    /// would look like; blank or whitespace-only text clears the example instead of calling the
    /// formatter.
    /// </summary>
    void UpdateFormatExample(ComboBox cbFormat, ComboBox cbExample)
    {
      var format = cbFormat.Text.Trim();
      if (format.Length > 0)
      {
        cbExample.Text = Util.FormatDateTime(_dt, format, _view.CultureInfo);
      }
      else
      {
        cbExample.Text = string.Empty;
      }
      // Any format text change marks the dialog dirty, including the ones caused by FillFormats
      // and AssignView.
      _modified = true;
    }

    void cbTopFormat_TextChanged(object sender, EventArgs e)
    {
      UpdateFormatExample(cbTopFormat, cbTopExample);
    }

    void cbMiddleFormat_TextChanged(object sender, EventArgs e)
    {
      UpdateFormatExample(cbMiddleFormat, cbMiddleExample);
    }

    void cbBottomFormat_TextChanged(object sender, EventArgs e)
    {
      UpdateFormatExample(cbBottomFormat, cbBottomExample);
    }

    /// <summary>
    /// Copies the chosen example's index to the format combo, which works only because FillFormats
    /// fills both lists in the same order; the resulting text change then rewrites the example text
    /// from the new format.
    /// </summary>
    void UpdateFormat(ComboBox cbExample, ComboBox cbFormat)
    {
      var index = cbExample.SelectedIndex;
      // A negative index means no list entry is selected, so the format is left as it is.
      if (index >= 0)
      {
        cbFormat.SelectedIndex = index;
      }
    }

    /// <summary>
    /// Example combos are wired to SelectionChangeCommitted, so only a user's pick from the list
    /// arrives here, not the refill done by FillFormats.
    /// </summary>
    void cbTopExample_SelectionChangeCommitted(object sender, EventArgs e)
    {
      UpdateFormat(cbTopExample, cbTopFormat);
    }

    void cbMiddleExample_SelectionChangeCommitted(object sender, EventArgs e)
    {
      UpdateFormat(cbMiddleExample, cbMiddleFormat);
    }

    void cbBottomExample_SelectionChangeCommitted(object sender, EventArgs e)
    {
      UpdateFormat(cbBottomExample, cbBottomFormat);
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The designer container stays null unless components are added to it, hence the check.
        if (components != null)
          components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the controls and wires their events. Units combos are hooked to both
    /// SelectionChangeCommitted, marking the dialog dirty on a user pick, and SelectedIndexChanged,
    /// refilling formats on any change; format combos use TextChanged. OK is the AcceptButton and
    /// has no DialogResult, so it always reaches btnOK_Click; Cancel has DialogResult.Cancel and
    /// closes without applying.
    /// </summary>
    void InitializeComponent()
    {
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.chkTopTier = new System.Windows.Forms.CheckBox();
      this.chkMiddleTier = new System.Windows.Forms.CheckBox();
      this.chkBottomTier = new System.Windows.Forms.CheckBox();
      this.cpTodayColor = new C1.Win.GanttView.ColorPicker();
      this.cpMarqueeColor = new C1.Win.GanttView.ColorPicker();
      this.cpNWTColor = new C1.Win.GanttView.ColorPicker();
      this.cpStartFinishColor = new C1.Win.GanttView.ColorPicker();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tpTopTier = new System.Windows.Forms.TabPage();
      this.cbTopExample = new System.Windows.Forms.ComboBox();
      this.label15 = new System.Windows.Forms.Label();
      this.label14 = new System.Windows.Forms.Label();
      this.cbTopFormat = new System.Windows.Forms.ComboBox();
      this.cbTopAlign = new System.Windows.Forms.ComboBox();
      this.label13 = new System.Windows.Forms.Label();
      this.cbTopInstant = new System.Windows.Forms.ComboBox();
      this.label12 = new System.Windows.Forms.Label();
      this.numTopMinWidth = new System.Windows.Forms.NumericUpDown();
      this.label10 = new System.Windows.Forms.Label();
      this.numTopCount = new System.Windows.Forms.NumericUpDown();
      this.label11 = new System.Windows.Forms.Label();
      this.cbTopUnits = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.tpMiddleTier = new System.Windows.Forms.TabPage();
      this.cbMiddleExample = new System.Windows.Forms.ComboBox();
      this.label19 = new System.Windows.Forms.Label();
      this.label16 = new System.Windows.Forms.Label();
      this.cbMiddleFormat = new System.Windows.Forms.ComboBox();
      this.cbMiddleAlign = new System.Windows.Forms.ComboBox();
      this.label17 = new System.Windows.Forms.Label();
      this.cbMiddleInstant = new System.Windows.Forms.ComboBox();
      this.label18 = new System.Windows.Forms.Label();
      this.numMiddleMinWidth = new System.Windows.Forms.NumericUpDown();
      this.label8 = new System.Windows.Forms.Label();
      this.numMiddleCount = new System.Windows.Forms.NumericUpDown();
      this.label9 = new System.Windows.Forms.Label();
      this.cbMiddleUnits = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.tpBottomTier = new System.Windows.Forms.TabPage();
      this.cbBottomExample = new System.Windows.Forms.ComboBox();
      this.label23 = new System.Windows.Forms.Label();
      this.label20 = new System.Windows.Forms.Label();
      this.cbBottomFormat = new System.Windows.Forms.ComboBox();
      this.cbBottomAlign = new System.Windows.Forms.ComboBox();
      this.label21 = new System.Windows.Forms.Label();
      this.cbBottomInstant = new System.Windows.Forms.ComboBox();
      this.label22 = new System.Windows.Forms.Label();
      this.numBottomMinWidth = new System.Windows.Forms.NumericUpDown();
      this.label7 = new System.Windows.Forms.Label();
      this.numBottomCount = new System.Windows.Forms.NumericUpDown();
      this.label6 = new System.Windows.Forms.Label();
      this.cbBottomUnits = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.tpAppearance = new System.Windows.Forms.TabPage();
      this.chkShowNWT = new System.Windows.Forms.CheckBox();
      this.label26 = new System.Windows.Forms.Label();
      this.chkShowToday = new System.Windows.Forms.CheckBox();
      this.chkShowStartFinish = new System.Windows.Forms.CheckBox();
      this.chkUseFYTop = new System.Windows.Forms.CheckBox();
      this.chkUseFYMiddle = new System.Windows.Forms.CheckBox();
      this.chkUseFYBottom = new System.Windows.Forms.CheckBox();
      this.groupBox1.SuspendLayout();
      this.tabControl1.SuspendLayout();
      this.tpTopTier.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numTopMinWidth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numTopCount)).BeginInit();
      this.tpMiddleTier.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numMiddleMinWidth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMiddleCount)).BeginInit();
      this.tpBottomTier.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numBottomMinWidth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numBottomCount)).BeginInit();
      this.tpAppearance.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(359, 251);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 25);
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(278, 251);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 25);
      this.btnOK.TabIndex = 2;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // chkTopTier
      // 
      this.chkTopTier.AutoSize = true;
      this.chkTopTier.Location = new System.Drawing.Point(10, 23);
      this.chkTopTier.Name = "chkTopTier";
      this.chkTopTier.Size = new System.Drawing.Size(47, 19);
      this.chkTopTier.TabIndex = 0;
      this.chkTopTier.Text = "Top";
      this.chkTopTier.UseVisualStyleBackColor = true;
      this.chkTopTier.CheckedChanged += new System.EventHandler(this.chkTier_CheckedChanged);
      // 
      // chkMiddleTier
      // 
      this.chkMiddleTier.AutoSize = true;
      this.chkMiddleTier.Location = new System.Drawing.Point(90, 23);
      this.chkMiddleTier.Name = "chkMiddleTier";
      this.chkMiddleTier.Size = new System.Drawing.Size(63, 19);
      this.chkMiddleTier.TabIndex = 1;
      this.chkMiddleTier.Text = "Middle";
      this.chkMiddleTier.UseVisualStyleBackColor = true;
      this.chkMiddleTier.CheckedChanged += new System.EventHandler(this.chkTier_CheckedChanged);
      // 
      // chkBottomTier
      // 
      this.chkBottomTier.AutoSize = true;
      this.chkBottomTier.Location = new System.Drawing.Point(170, 23);
      this.chkBottomTier.Name = "chkBottomTier";
      this.chkBottomTier.Size = new System.Drawing.Size(66, 19);
      this.chkBottomTier.TabIndex = 2;
      this.chkBottomTier.Text = "Bottom";
      this.chkBottomTier.UseVisualStyleBackColor = true;
      this.chkBottomTier.CheckedChanged += new System.EventHandler(this.chkTier_CheckedChanged);
      // 
      // cpTodayColor
      // 
      this.cpTodayColor.Location = new System.Drawing.Point(22, 54);
      this.cpTodayColor.Name = "cpTodayColor";
      this.cpTodayColor.Size = new System.Drawing.Size(121, 24);
      this.cpTodayColor.TabIndex = 2;
      this.cpTodayColor.ColorChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // cpMarqueeColor
      // 
      this.cpMarqueeColor.FormattingEnabled = true;
      this.cpMarqueeColor.Location = new System.Drawing.Point(24, 127);
      this.cpMarqueeColor.Name = "cpMarqueeColor";
      this.cpMarqueeColor.Size = new System.Drawing.Size(121, 24);
      this.cpMarqueeColor.TabIndex = 4;
      this.cpMarqueeColor.ColorChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // cpNWTColor
      // 
      this.cpNWTColor.Location = new System.Drawing.Point(198, 54);
      this.cpNWTColor.Name = "cpNWTColor";
      this.cpNWTColor.Size = new System.Drawing.Size(121, 24);
      this.cpNWTColor.TabIndex = 7;
      this.cpNWTColor.ColorChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // cpStartFinishColor
      // 
      this.cpStartFinishColor.FormattingEnabled = true;
      this.cpStartFinishColor.Location = new System.Drawing.Point(198, 127);
      this.cpStartFinishColor.Name = "cpStartFinishColor";
      this.cpStartFinishColor.Size = new System.Drawing.Size(121, 24);
      this.cpStartFinishColor.TabIndex = 10;
      this.cpStartFinishColor.ColorChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.chkMiddleTier);
      this.groupBox1.Controls.Add(this.chkBottomTier);
      this.groupBox1.Controls.Add(this.chkTopTier);
      this.groupBox1.Location = new System.Drawing.Point(8, 232);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(258, 50);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Visible Tiers";
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tpTopTier);
      this.tabControl1.Controls.Add(this.tpMiddleTier);
      this.tabControl1.Controls.Add(this.tpBottomTier);
      this.tabControl1.Controls.Add(this.tpAppearance);
      this.tabControl1.Location = new System.Drawing.Point(12, 12);
      this.tabControl1.Multiline = true;
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(422, 212);
      this.tabControl1.TabIndex = 0;
      // 
      // tpTopTier
      // 
      this.tpTopTier.Controls.Add(this.cbTopExample);
      this.tpTopTier.Controls.Add(this.label15);
      this.tpTopTier.Controls.Add(this.label14);
      this.tpTopTier.Controls.Add(this.cbTopFormat);
      this.tpTopTier.Controls.Add(this.cbTopAlign);
      this.tpTopTier.Controls.Add(this.label13);
      this.tpTopTier.Controls.Add(this.cbTopInstant);
      this.tpTopTier.Controls.Add(this.label12);
      this.tpTopTier.Controls.Add(this.numTopMinWidth);
      this.tpTopTier.Controls.Add(this.label10);
      this.tpTopTier.Controls.Add(this.numTopCount);
      this.tpTopTier.Controls.Add(this.label11);
      this.tpTopTier.Controls.Add(this.cbTopUnits);
      this.tpTopTier.Controls.Add(this.label3);
      this.tpTopTier.Controls.Add(this.chkUseFYTop);
      this.tpTopTier.Location = new System.Drawing.Point(4, 24);
      this.tpTopTier.Name = "tpTopTier";
      this.tpTopTier.Padding = new System.Windows.Forms.Padding(3);
      this.tpTopTier.Size = new System.Drawing.Size(414, 184);
      this.tpTopTier.TabIndex = 0;
      this.tpTopTier.Text = "Top Tier";
      this.tpTopTier.UseVisualStyleBackColor = true;
      // 
      // cbTopExample
      // 
      this.cbTopExample.FormattingEnabled = true;
      this.cbTopExample.Location = new System.Drawing.Point(15, 153);
      this.cbTopExample.Name = "cbTopExample";
      this.cbTopExample.Size = new System.Drawing.Size(225, 23);
      this.cbTopExample.TabIndex = 10;
      this.cbTopExample.SelectionChangeCommitted += new System.EventHandler(this.cbTopExample_SelectionChangeCommitted);
      // 
      // label15
      // 
      this.label15.AutoSize = true;
      this.label15.Location = new System.Drawing.Point(12, 132);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(54, 15);
      this.label15.TabIndex = 9;
      this.label15.Text = "Example:";
      // 
      // label14
      // 
      this.label14.AutoSize = true;
      this.label14.Location = new System.Drawing.Point(12, 75);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(48, 15);
      this.label14.TabIndex = 7;
      this.label14.Text = "Format:";
      // 
      // cbTopFormat
      // 
      this.cbTopFormat.FormattingEnabled = true;
      this.cbTopFormat.Location = new System.Drawing.Point(15, 100);
      this.cbTopFormat.Name = "cbTopFormat";
      this.cbTopFormat.Size = new System.Drawing.Size(225, 23);
      this.cbTopFormat.TabIndex = 8;
      this.cbTopFormat.TextChanged += new System.EventHandler(this.cbTopFormat_TextChanged);
      // 
      // cbTopAlign
      // 
      this.cbTopAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbTopAlign.FormattingEnabled = true;
      this.cbTopAlign.Location = new System.Drawing.Point(256, 153);
      this.cbTopAlign.Name = "cbTopAlign";
      this.cbTopAlign.Size = new System.Drawing.Size(96, 23);
      this.cbTopAlign.TabIndex = 14;
      this.cbTopAlign.SelectionChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // label13
      // 
      this.label13.AutoSize = true;
      this.label13.Location = new System.Drawing.Point(253, 132);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(69, 15);
      this.label13.TabIndex = 13;
      this.label13.Text = "Label Align:";
      // 
      // cbTopInstant
      // 
      this.cbTopInstant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbTopInstant.FormattingEnabled = true;
      this.cbTopInstant.Location = new System.Drawing.Point(256, 100);
      this.cbTopInstant.Name = "cbTopInstant";
      this.cbTopInstant.Size = new System.Drawing.Size(140, 23);
      this.cbTopInstant.TabIndex = 12;
      this.cbTopInstant.SelectionChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(253, 75);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(77, 15);
      this.label12.TabIndex = 11;
      this.label12.Text = "Label Instant:";
      // 
      // numTopMinWidth
      // 
      this.numTopMinWidth.Location = new System.Drawing.Point(256, 26);
      this.numTopMinWidth.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
      this.numTopMinWidth.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numTopMinWidth.Name = "numTopMinWidth";
      this.numTopMinWidth.Size = new System.Drawing.Size(70, 23);
      this.numTopMinWidth.TabIndex = 5;
      this.numTopMinWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numTopMinWidth.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numTopMinWidth.ValueChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(253, 8);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(112, 15);
      this.label10.TabIndex = 4;
      this.label10.Text = "Minimal Cell Width:";
      // 
      // numTopCount
      // 
      this.numTopCount.Location = new System.Drawing.Point(170, 26);
      this.numTopCount.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
      this.numTopCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numTopCount.Name = "numTopCount";
      this.numTopCount.Size = new System.Drawing.Size(70, 23);
      this.numTopCount.TabIndex = 3;
      this.numTopCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numTopCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numTopCount.ValueChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(167, 8);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(43, 15);
      this.label11.TabIndex = 2;
      this.label11.Text = "Count:";
      // 
      // cbTopUnits
      // 
      this.cbTopUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbTopUnits.FormattingEnabled = true;
      this.cbTopUnits.Location = new System.Drawing.Point(15, 26);
      this.cbTopUnits.Name = "cbTopUnits";
      this.cbTopUnits.Size = new System.Drawing.Size(140, 23);
      this.cbTopUnits.TabIndex = 1;
      this.cbTopUnits.SelectionChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      this.cbTopUnits.SelectedIndexChanged += new System.EventHandler(this.cbTopUnits_SelectedIndexChanged);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(12, 8);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(37, 15);
      this.label3.TabIndex = 0;
      this.label3.Text = "Units:";
      // 
      // tpMiddleTier
      // 
      this.tpMiddleTier.Controls.Add(this.cbMiddleExample);
      this.tpMiddleTier.Controls.Add(this.label19);
      this.tpMiddleTier.Controls.Add(this.label16);
      this.tpMiddleTier.Controls.Add(this.cbMiddleFormat);
      this.tpMiddleTier.Controls.Add(this.cbMiddleAlign);
      this.tpMiddleTier.Controls.Add(this.label17);
      this.tpMiddleTier.Controls.Add(this.cbMiddleInstant);
      this.tpMiddleTier.Controls.Add(this.label18);
      this.tpMiddleTier.Controls.Add(this.numMiddleMinWidth);
      this.tpMiddleTier.Controls.Add(this.label8);
      this.tpMiddleTier.Controls.Add(this.numMiddleCount);
      this.tpMiddleTier.Controls.Add(this.label9);
      this.tpMiddleTier.Controls.Add(this.cbMiddleUnits);
      this.tpMiddleTier.Controls.Add(this.label4);
      this.tpMiddleTier.Controls.Add(this.chkUseFYMiddle);
      this.tpMiddleTier.Location = new System.Drawing.Point(4, 24);
      this.tpMiddleTier.Name = "tpMiddleTier";
      this.tpMiddleTier.Padding = new System.Windows.Forms.Padding(3);
      this.tpMiddleTier.Size = new System.Drawing.Size(414, 184);
      this.tpMiddleTier.TabIndex = 1;
      this.tpMiddleTier.Text = "Middle Tier";
      this.tpMiddleTier.UseVisualStyleBackColor = true;
      // 
      // cbMiddleExample
      // 
      this.cbMiddleExample.FormattingEnabled = true;
      this.cbMiddleExample.Location = new System.Drawing.Point(15, 153);
      this.cbMiddleExample.Name = "cbMiddleExample";
      this.cbMiddleExample.Size = new System.Drawing.Size(225, 23);
      this.cbMiddleExample.TabIndex = 10;
      this.cbMiddleExample.SelectionChangeCommitted += new System.EventHandler(this.cbMiddleExample_SelectionChangeCommitted);
      // 
      // label19
      // 
      this.label19.AutoSize = true;
      this.label19.Location = new System.Drawing.Point(12, 132);
      this.label19.Name = "label19";
      this.label19.Size = new System.Drawing.Size(54, 15);
      this.label19.TabIndex = 9;
      this.label19.Text = "Example:";
      // 
      // label16
      // 
      this.label16.AutoSize = true;
      this.label16.Location = new System.Drawing.Point(12, 75);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(48, 15);
      this.label16.TabIndex = 7;
      this.label16.Text = "Format:";
      // 
      // cbMiddleFormat
      // 
      this.cbMiddleFormat.FormattingEnabled = true;
      this.cbMiddleFormat.Location = new System.Drawing.Point(15, 100);
      this.cbMiddleFormat.Name = "cbMiddleFormat";
      this.cbMiddleFormat.Size = new System.Drawing.Size(225, 23);
      this.cbMiddleFormat.TabIndex = 8;
      this.cbMiddleFormat.TextChanged += new System.EventHandler(this.cbMiddleFormat_TextChanged);
      // 
      // cbMiddleAlign
      // 
      this.cbMiddleAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMiddleAlign.FormattingEnabled = true;
      this.cbMiddleAlign.Location = new System.Drawing.Point(256, 153);
      this.cbMiddleAlign.Name = "cbMiddleAlign";
      this.cbMiddleAlign.Size = new System.Drawing.Size(96, 23);
      this.cbMiddleAlign.TabIndex = 14;
      this.cbMiddleAlign.SelectionChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // label17
      // 
      this.label17.AutoSize = true;
      this.label17.Location = new System.Drawing.Point(253, 132);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(69, 15);
      this.label17.TabIndex = 13;
      this.label17.Text = "Label Align:";
      // 
      // cbMiddleInstant
      // 
      this.cbMiddleInstant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMiddleInstant.FormattingEnabled = true;
      this.cbMiddleInstant.Location = new System.Drawing.Point(256, 100);
      this.cbMiddleInstant.Name = "cbMiddleInstant";
      this.cbMiddleInstant.Size = new System.Drawing.Size(140, 23);
      this.cbMiddleInstant.TabIndex = 12;
      this.cbMiddleInstant.SelectionChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // label18
      // 
      this.label18.AutoSize = true;
      this.label18.Location = new System.Drawing.Point(253, 75);
      this.label18.Name = "label18";
      this.label18.Size = new System.Drawing.Size(77, 15);
      this.label18.TabIndex = 11;
      this.label18.Text = "Label Instant:";
      // 
      // numMiddleMinWidth
      // 
      this.numMiddleMinWidth.Location = new System.Drawing.Point(256, 26);
      this.numMiddleMinWidth.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
      this.numMiddleMinWidth.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numMiddleMinWidth.Name = "numMiddleMinWidth";
      this.numMiddleMinWidth.Size = new System.Drawing.Size(70, 23);
      this.numMiddleMinWidth.TabIndex = 5;
      this.numMiddleMinWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numMiddleMinWidth.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numMiddleMinWidth.ValueChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(253, 8);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(112, 15);
      this.label8.TabIndex = 4;
      this.label8.Text = "Minimal Cell Width:";
      // 
      // numMiddleCount
      // 
      this.numMiddleCount.Location = new System.Drawing.Point(170, 26);
      this.numMiddleCount.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
      this.numMiddleCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numMiddleCount.Name = "numMiddleCount";
      this.numMiddleCount.Size = new System.Drawing.Size(70, 23);
      this.numMiddleCount.TabIndex = 3;
      this.numMiddleCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numMiddleCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numMiddleCount.ValueChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(167, 8);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(43, 15);
      this.label9.TabIndex = 2;
      this.label9.Text = "Count:";
      // 
      // cbMiddleUnits
      // 
      this.cbMiddleUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMiddleUnits.FormattingEnabled = true;
      this.cbMiddleUnits.Location = new System.Drawing.Point(15, 26);
      this.cbMiddleUnits.Name = "cbMiddleUnits";
      this.cbMiddleUnits.Size = new System.Drawing.Size(140, 23);
      this.cbMiddleUnits.TabIndex = 1;
      this.cbMiddleUnits.SelectionChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      this.cbMiddleUnits.SelectedIndexChanged += new System.EventHandler(this.cbMiddleUnits_SelectedIndexChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(12, 8);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(37, 15);
      this.label4.TabIndex = 0;
      this.label4.Text = "Units:";
      // 
      // tpBottomTier
      // 
      this.tpBottomTier.Controls.Add(this.chkUseFYBottom);
      this.tpBottomTier.Controls.Add(this.cbBottomExample);
      this.tpBottomTier.Controls.Add(this.label23);
      this.tpBottomTier.Controls.Add(this.label20);
      this.tpBottomTier.Controls.Add(this.cbBottomFormat);
      this.tpBottomTier.Controls.Add(this.cbBottomAlign);
      this.tpBottomTier.Controls.Add(this.label21);
      this.tpBottomTier.Controls.Add(this.cbBottomInstant);
      this.tpBottomTier.Controls.Add(this.label22);
      this.tpBottomTier.Controls.Add(this.numBottomMinWidth);
      this.tpBottomTier.Controls.Add(this.label7);
      this.tpBottomTier.Controls.Add(this.numBottomCount);
      this.tpBottomTier.Controls.Add(this.label6);
      this.tpBottomTier.Controls.Add(this.cbBottomUnits);
      this.tpBottomTier.Controls.Add(this.label5);
      this.tpBottomTier.Location = new System.Drawing.Point(4, 24);
      this.tpBottomTier.Name = "tpBottomTier";
      this.tpBottomTier.Size = new System.Drawing.Size(414, 184);
      this.tpBottomTier.TabIndex = 2;
      this.tpBottomTier.Text = "Bottom Tier";
      this.tpBottomTier.UseVisualStyleBackColor = true;
      // 
      // cbBottomExample
      // 
      this.cbBottomExample.FormattingEnabled = true;
      this.cbBottomExample.Location = new System.Drawing.Point(15, 153);
      this.cbBottomExample.Name = "cbBottomExample";
      this.cbBottomExample.Size = new System.Drawing.Size(225, 23);
      this.cbBottomExample.TabIndex = 10;
      this.cbBottomExample.SelectionChangeCommitted += new System.EventHandler(this.cbBottomExample_SelectionChangeCommitted);
      // 
      // label23
      // 
      this.label23.AutoSize = true;
      this.label23.Location = new System.Drawing.Point(12, 132);
      this.label23.Name = "label23";
      this.label23.Size = new System.Drawing.Size(54, 15);
      this.label23.TabIndex = 9;
      this.label23.Text = "Example:";
      // 
      // label20
      // 
      this.label20.AutoSize = true;
      this.label20.Location = new System.Drawing.Point(12, 75);
      this.label20.Name = "label20";
      this.label20.Size = new System.Drawing.Size(48, 15);
      this.label20.TabIndex = 7;
      this.label20.Text = "Format:";
      // 
      // cbBottomFormat
      // 
      this.cbBottomFormat.FormattingEnabled = true;
      this.cbBottomFormat.Location = new System.Drawing.Point(15, 100);
      this.cbBottomFormat.Name = "cbBottomFormat";
      this.cbBottomFormat.Size = new System.Drawing.Size(225, 23);
      this.cbBottomFormat.TabIndex = 8;
      this.cbBottomFormat.TextChanged += new System.EventHandler(this.cbBottomFormat_TextChanged);
      // 
      // cbBottomAlign
      // 
      this.cbBottomAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbBottomAlign.FormattingEnabled = true;
      this.cbBottomAlign.Location = new System.Drawing.Point(256, 153);
      this.cbBottomAlign.Name = "cbBottomAlign";
      this.cbBottomAlign.Size = new System.Drawing.Size(96, 23);
      this.cbBottomAlign.TabIndex = 14;
      this.cbBottomAlign.SelectionChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // label21
      // 
      this.label21.AutoSize = true;
      this.label21.Location = new System.Drawing.Point(253, 132);
      this.label21.Name = "label21";
      this.label21.Size = new System.Drawing.Size(69, 15);
      this.label21.TabIndex = 13;
      this.label21.Text = "Label Align:";
      // 
      // cbBottomInstant
      // 
      this.cbBottomInstant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbBottomInstant.FormattingEnabled = true;
      this.cbBottomInstant.Location = new System.Drawing.Point(256, 100);
      this.cbBottomInstant.Name = "cbBottomInstant";
      this.cbBottomInstant.Size = new System.Drawing.Size(140, 23);
      this.cbBottomInstant.TabIndex = 12;
      this.cbBottomInstant.SelectionChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      // 
      // label22
      // 
      this.label22.AutoSize = true;
      this.label22.Location = new System.Drawing.Point(253, 75);
      this.label22.Name = "label22";
      this.label22.Size = new System.Drawing.Size(77, 15);
      this.label22.TabIndex = 11;
      this.label22.Text = "Label Instant:";
      // 
      // numBottomMinWidth
      // 
      this.numBottomMinWidth.Location = new System.Drawing.Point(256, 26);
      this.numBottomMinWidth.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
      this.numBottomMinWidth.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numBottomMinWidth.Name = "numBottomMinWidth";
      this.numBottomMinWidth.Size = new System.Drawing.Size(70, 23);
      this.numBottomMinWidth.TabIndex = 5;
      this.numBottomMinWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numBottomMinWidth.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numBottomMinWidth.ValueChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(253, 8);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(112, 15);
      this.label7.TabIndex = 4;
      this.label7.Text = "Minimal Cell Width:";
      // 
      // numBottomCount
      // 
      this.numBottomCount.Location = new System.Drawing.Point(170, 26);
      this.numBottomCount.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
      this.numBottomCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numBottomCount.Name = "numBottomCount";
      this.numBottomCount.Size = new System.Drawing.Size(70, 23);
      this.numBottomCount.TabIndex = 3;
      this.numBottomCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numBottomCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numBottomCount.ValueChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(167, 8);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(43, 15);
      this.label6.TabIndex = 2;
      this.label6.Text = "Count:";
      // 
      // cbBottomUnits
      // 
      this.cbBottomUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbBottomUnits.FormattingEnabled = true;
      this.cbBottomUnits.Location = new System.Drawing.Point(15, 26);
      this.cbBottomUnits.Name = "cbBottomUnits";
      this.cbBottomUnits.Size = new System.Drawing.Size(140, 23);
      this.cbBottomUnits.TabIndex = 1;
      this.cbBottomUnits.SelectionChangeCommitted += new System.EventHandler(this.item_ValueChanged);
      this.cbBottomUnits.SelectedIndexChanged += new System.EventHandler(this.cbBottomUnits_SelectedIndexChanged);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(12, 8);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(37, 15);
      this.label5.TabIndex = 0;
      this.label5.Text = "Units:";
      // 
      // tpAppearance
      // 
      this.tpAppearance.Controls.Add(this.cpStartFinishColor);
      this.tpAppearance.Controls.Add(this.cpNWTColor);
      this.tpAppearance.Controls.Add(this.cpTodayColor);
      this.tpAppearance.Controls.Add(this.chkShowNWT);
      this.tpAppearance.Controls.Add(this.label26);
      this.tpAppearance.Controls.Add(this.chkShowToday);
      this.tpAppearance.Controls.Add(this.cpMarqueeColor);
      this.tpAppearance.Controls.Add(this.chkShowStartFinish);
      this.tpAppearance.Location = new System.Drawing.Point(4, 24);
      this.tpAppearance.Name = "tpAppearance";
      this.tpAppearance.Size = new System.Drawing.Size(414, 184);
      this.tpAppearance.TabIndex = 3;
      this.tpAppearance.Text = "Appearance";
      this.tpAppearance.UseVisualStyleBackColor = true;
      // 
      // chkShowNWT
      // 
      this.chkShowNWT.AutoSize = true;
      this.chkShowNWT.Location = new System.Drawing.Point(198, 29);
      this.chkShowNWT.Name = "chkShowNWT";
      this.chkShowNWT.Size = new System.Drawing.Size(190, 19);
      this.chkShowNWT.TabIndex = 5;
      this.chkShowNWT.Text = "Nonworking Time Brush Color:";
      this.chkShowNWT.UseVisualStyleBackColor = true;
      this.chkShowNWT.CheckedChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // label26
      // 
      this.label26.AutoSize = true;
      this.label26.Location = new System.Drawing.Point(21, 103);
      this.label26.Name = "label26";
      this.label26.Size = new System.Drawing.Size(116, 15);
      this.label26.TabIndex = 3;
      this.label26.Text = "Task Marquee Color:";
      // 
      // chkShowToday
      // 
      this.chkShowToday.AutoSize = true;
      this.chkShowToday.Location = new System.Drawing.Point(24, 29);
      this.chkShowToday.Name = "chkShowToday";
      this.chkShowToday.Size = new System.Drawing.Size(119, 19);
      this.chkShowToday.TabIndex = 0;
      this.chkShowToday.Text = "Today Line Color:";
      this.chkShowToday.UseVisualStyleBackColor = true;
      this.chkShowToday.CheckedChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // chkShowStartFinish
      // 
      this.chkShowStartFinish.AutoSize = true;
      this.chkShowStartFinish.Location = new System.Drawing.Point(198, 102);
      this.chkShowStartFinish.Name = "chkShowStartFinish";
      this.chkShowStartFinish.Size = new System.Drawing.Size(186, 19);
      this.chkShowStartFinish.TabIndex = 8;
      this.chkShowStartFinish.Text = "Project Start/Finish Line Color:";
      this.chkShowStartFinish.UseVisualStyleBackColor = true;
      this.chkShowStartFinish.CheckedChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // chkUseFYTop
      // 
      this.chkUseFYTop.Location = new System.Drawing.Point(170, 55);
      this.chkUseFYTop.Name = "chkUseFYTop";
      this.chkUseFYTop.Size = new System.Drawing.Size(187, 22);
      this.chkUseFYTop.TabIndex = 6;
      this.chkUseFYTop.Text = "Use Fiscal Year";
      this.chkUseFYTop.UseVisualStyleBackColor = true;
      this.chkUseFYTop.CheckedChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // chkUseFYMiddle
      // 
      this.chkUseFYMiddle.Location = new System.Drawing.Point(170, 55);
      this.chkUseFYMiddle.Name = "chkUseFYMiddle";
      this.chkUseFYMiddle.Size = new System.Drawing.Size(187, 22);
      this.chkUseFYMiddle.TabIndex = 6;
      this.chkUseFYMiddle.Text = "Use Fiscal Year";
      this.chkUseFYMiddle.UseVisualStyleBackColor = true;
      this.chkUseFYMiddle.CheckedChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // chkUseFYBottom
      // 
      this.chkUseFYBottom.Location = new System.Drawing.Point(170, 55);
      this.chkUseFYBottom.Name = "chkUseFYBottom";
      this.chkUseFYBottom.Size = new System.Drawing.Size(187, 22);
      this.chkUseFYBottom.TabIndex = 6;
      this.chkUseFYBottom.Text = "Use Fiscal Year";
      this.chkUseFYBottom.UseVisualStyleBackColor = true;
      this.chkUseFYBottom.CheckedChanged += new System.EventHandler(this.item_ValueChanged);
      // 
      // TimescaleForm
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(446, 290);
      this.Controls.Add(this.tabControl1);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TimescaleForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Timescale";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.tabControl1.ResumeLayout(false);
      this.tpTopTier.ResumeLayout(false);
      this.tpTopTier.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numTopMinWidth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numTopCount)).EndInit();
      this.tpMiddleTier.ResumeLayout(false);
      this.tpMiddleTier.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numMiddleMinWidth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMiddleCount)).EndInit();
      this.tpBottomTier.ResumeLayout(false);
      this.tpBottomTier.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numBottomMinWidth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numBottomCount)).EndInit();
      this.tpAppearance.ResumeLayout(false);
      this.tpAppearance.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private Button btnCancel;
    private Button btnOK;
    private CheckBox chkTopTier;
    private CheckBox chkMiddleTier;
    private CheckBox chkBottomTier;
    private GroupBox groupBox1;
    /// <summary>
    /// Its pages are managed at run time by AssignView and chkTier_CheckedChanged rather than kept
    /// as the designer adds them.
    /// </summary>
    private TabControl tabControl1;
    private TabPage tpTopTier;
    private TabPage tpMiddleTier;
    private TabPage tpBottomTier;
    /// <summary>
    /// Drop-down list; its index converts to TimescaleUnits as 8 minus the index.
    /// </summary>
    private ComboBox cbTopUnits;
    private Label label3;
    private ComboBox cbMiddleUnits;
    private Label label4;
    private ComboBox cbBottomUnits;
    private Label label5;
    /// <summary>
    /// Range 1 to 10000000, the same as the middle tier; the top tier's count stops at 999999.
    /// </summary>
    private NumericUpDown numBottomCount;
    private Label label6;
    /// <summary>
    /// Range 5 to 500, the same for all three tiers.
    /// </summary>
    private NumericUpDown numBottomMinWidth;
    private Label label7;
    private NumericUpDown numTopMinWidth;
    private Label label10;
    private NumericUpDown numTopCount;
    private Label label11;
    private NumericUpDown numMiddleMinWidth;
    private Label label8;
    private NumericUpDown numMiddleCount;
    private Label label9;
    private Label label12;
    private ComboBox cbTopInstant;
    private ComboBox cbTopAlign;
    private Label label13;
    private Label label14;
    /// <summary>
    /// Editable, so its text may be any format string, listed or typed.
    /// </summary>
    private ComboBox cbTopFormat;
    private Label label16;
    private ComboBox cbMiddleFormat;
    private ComboBox cbMiddleAlign;
    private Label label17;
    private ComboBox cbMiddleInstant;
    private Label label18;
    private Label label20;
    private ComboBox cbBottomFormat;
    private ComboBox cbBottomAlign;
    private Label label21;
    private ComboBox cbBottomInstant;
    private Label label22;
    /// <summary>
    /// Entries line up by index with cbTopFormat; its text is rewritten from the format on every
    /// format text change.
    /// </summary>
    private ComboBox cbTopExample;
    private Label label15;
    private ComboBox cbMiddleExample;
    private Label label19;
    private ComboBox cbBottomExample;
    private Label label23;
    /// <summary>
    /// Added last by chkTier_CheckedChanged and, when no tier is visible, by AssignView.
    /// </summary>
    private TabPage tpAppearance;
    private CheckBox chkShowNWT;
    private CheckBox chkShowToday;
    /// <summary>
    /// Each color picker marks the dialog dirty through ColorChangeCommitted.
    /// </summary>
    private ColorPicker cpTodayColor;
    private ColorPicker cpNWTColor;
    private CheckBox chkShowStartFinish;
    private ColorPicker cpMarqueeColor;
    private Label label26;
    private ColorPicker cpStartFinishColor;
    /// <summary>
    /// Each tier's fiscal-year box sits at the same position on its own tab and feeds
    /// ScaleTierSettings.UseFiscalYear for that tier.
    /// </summary>
    private CheckBox chkUseFYTop;
    private CheckBox chkUseFYMiddle;
    private CheckBox chkUseFYBottom;
  }
}
