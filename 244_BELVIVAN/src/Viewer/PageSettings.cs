/*
 * Holds the page layout chosen in the viewer, namely orientation, media size and four margins in
 * millimetres, and raises PropertyChanged whenever one of them changes. A static table of known
 * paper sizes, stored in millimetres as portrait width by height, backs the size choice. Entry 0
 * stands for an unknown size, whose dimensions come from the page instead of the table.
 * SetDefaultSize records the page's real dimensions and looks up the matching table entry. The
 * setting rows record validation failures as bits in a shared mask.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Printing;

namespace BELVIVAN.Viewer
{
  [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Warnings here can be ignored.")]
  class PageSettings : INotifyPropertyChanged
  {
    #region Static Elements

    // error flags
    internal const int ERR_IsLandscape = 0x01;
    /// <summary>
    /// Each flag is a distinct power of two, so any combination fits in _errBits and each row can
    /// test or clear its own bit.
    /// </summary>
    internal const int ERR_MediaSize = 0x02;
    internal const int ERR_TopMargin = 0x04;
    internal const int ERR_BottomMargin = 0x08;
    internal const int ERR_LeftMargin = 0x10;
    internal const int ERR_RightMargin = 0x20;

    /// <summary>
    /// The bitmask of rows that currently fail validation, where zero means the whole form is
    /// valid.
    /// </summary>
    private int _errBits;
    private bool _isLandscape;
    private PageMediaSizeName _mediaSize;
    /// <summary>
    /// The position in _sizes; 0 selects the unknown entry, which uses _pageWidth and _pageHeight.
    /// </summary>
    private int _sizeIndex;
    private double _topMargin;
    private double _bottomMargin;
    private double _leftMargin;
    private double _rightMargin;
    /// <summary>
    /// These hold the page's own dimensions in millimetres, and PaperWidth and PaperHeight use them
    /// only while _sizeIndex is 0.
    /// </summary>
    private double _pageWidth;
    private double _pageHeight;

    // list for page size
    private static readonly List<PaperSize> _sizes;

    /// <summary>
    /// Inch-based sizes are converted here, so that every entry holds millimetres; for example,
    /// Letter is 8.5 × 11 in, which gives 215.9 × 279.4 mm. The list order is also the order of the
    /// combo items in PaperSizeSetting, so inserting or reordering entries changes which index
    /// means which size.
    /// </summary>
    static PageSettings()
    {
      // create size list
      _sizes = new List<PaperSize>(70)
      {
        new (PageMediaSizeName.Unknown, FromInch(8.5), FromInch(11), Resources.Resources.SizeUnknown),
        new (PageMediaSizeName.NorthAmerica10x11, FromInch(10), FromInch(11), Resources.Resources.Size10x11),
        new (PageMediaSizeName.NorthAmerica10x14, FromInch(10), FromInch(14), Resources.Resources.Size10x14),
        new (PageMediaSizeName.NorthAmerica11x17, FromInch(11), FromInch(17), Resources.Resources.Size11x17),
        new (PageMediaSizeName.NorthAmerica9x11, FromInch(9), FromInch(11), Resources.Resources.Size9x11),
        new (PageMediaSizeName.ISOA2, 420, 594, Resources.Resources.SizeA2),
        new (PageMediaSizeName.ISOA3, 297, 420, Resources.Resources.SizeA3),
        new (PageMediaSizeName.ISOA3Extra, 322, 445, Resources.Resources.SizeA3Extra),
        new (PageMediaSizeName.ISOA4, 210, 297, Resources.Resources.SizeA4),
        new (PageMediaSizeName.ISOA4Extra, 236, 322, Resources.Resources.SizeA4Extra),
        new (PageMediaSizeName.OtherMetricA4Plus, 210, 330, Resources.Resources.SizeA4Plus),
        new (PageMediaSizeName.ISOA5, 148, 210, Resources.Resources.SizeA5),
        new (PageMediaSizeName.ISOA5Extra, 174, 235, Resources.Resources.SizeA5Extra),
        new (PageMediaSizeName.ISOA6, 105, 148, Resources.Resources.SizeA6),
        new (PageMediaSizeName.ISOB4, 250, 353, Resources.Resources.SizeB4),
        new (PageMediaSizeName.ISOB4Envelope, 250, 353, Resources.Resources.SizeB4Envelope),
        new (PageMediaSizeName.ISOB5Envelope, 176, 250, Resources.Resources.SizeB5Envelope),
        new (PageMediaSizeName.ISOB5Extra, 201, 276, Resources.Resources.SizeB5Extra),
        new (PageMediaSizeName.NorthAmericaCSheet, FromInch(17), FromInch(22), Resources.Resources.SizeC),
        new (PageMediaSizeName.ISOC3Envelope, 324, 458, Resources.Resources.SizeC3Envelope),
        new (PageMediaSizeName.ISOC4Envelope, 229, 324, Resources.Resources.SizeC4Envelope),
        new (PageMediaSizeName.ISOC5Envelope, 162, 229, Resources.Resources.SizeC5Envelope),
        new (PageMediaSizeName.ISOC6Envelope, 114, 162, Resources.Resources.SizeC6Envelope),
        new (PageMediaSizeName.ISOC6C5Envelope, 114, 229, Resources.Resources.SizeC6C5Envelope),
        new (PageMediaSizeName.NorthAmericaDSheet, FromInch(22), FromInch(34), Resources.Resources.SizeD),
        new (PageMediaSizeName.ISODLEnvelope, 110, 220, Resources.Resources.SizeDLEnvelope),
        new (PageMediaSizeName.NorthAmericaESheet, FromInch(34), FromInch(44), Resources.Resources.SizeE),
        new (PageMediaSizeName.NorthAmericaNumber10Envelope, FromInch(4.125), FromInch(9.5), Resources.Resources.SizeEnvelope10),
        new (PageMediaSizeName.NorthAmericaNumber11Envelope, FromInch(4.5), FromInch(10.375), Resources.Resources.SizeEnvelope11),
        new (PageMediaSizeName.NorthAmericaNumber12Envelope, FromInch(4.75), FromInch(11), Resources.Resources.SizeEnvelope12),
        new (PageMediaSizeName.NorthAmericaNumber14Envelope, FromInch(5), FromInch(11.5), Resources.Resources.SizeEnvelope14),
        new (PageMediaSizeName.NorthAmericaNumber9Envelope, FromInch(3.875), FromInch(8.875), Resources.Resources.SizeEnvelope9),
        new (PageMediaSizeName.OtherMetricItalianEnvelope, 110, 230, Resources.Resources.SizeEnvelopeItalian),
        new (PageMediaSizeName.OtherMetricInviteEnvelope, 220, 220, Resources.Resources.SizeEnvelopeInvite),
        new (PageMediaSizeName.NorthAmericaMonarchEnvelope, FromInch(3.875), FromInch(7.5), Resources.Resources.SizeEnvelopeMonarch),
        new (PageMediaSizeName.NorthAmericaPersonalEnvelope, FromInch(3.625), FromInch(6.5), Resources.Resources.SizeEnvelopePersonal),
        new (PageMediaSizeName.NorthAmericaExecutive, FromInch(7.25), FromInch(10.5), Resources.Resources.SizeExecutive),
        new (PageMediaSizeName.OtherMetricFolio, FromInch(8.5), FromInch(13), Resources.Resources.SizeFolio),
        new (PageMediaSizeName.NorthAmericaGermanLegalFanfold, FromInch(8.5), FromInch(13), Resources.Resources.SizeGermanLegalFanfold),
        new (PageMediaSizeName.NorthAmericaGermanStandardFanfold, FromInch(8.5), FromInch(12), Resources.Resources.SizeGermanStandardFanfold),
        new (PageMediaSizeName.JISB4, 257, 364, Resources.Resources.SizeJISB4),
        new (PageMediaSizeName.JISB5, 182, 257, Resources.Resources.SizeJISB5),
        new (PageMediaSizeName.JISB6, 128, 182, Resources.Resources.SizeJISB6),
        new (PageMediaSizeName.JapanChou3Envelope, 120, 235, Resources.Resources.SizeJapanChou3Envelope),
        new (PageMediaSizeName.JapanChou4Envelope, 90, 205, Resources.Resources.SizeJapanChou4Envelope),
        new (PageMediaSizeName.JapanHagakiPostcard, 100, 148, Resources.Resources.SizeJapanHagakiPostcard),
        new (PageMediaSizeName.JapanKaku2Envelope, 240, 332, Resources.Resources.SizeJapanKaku2Envelope),
        new (PageMediaSizeName.JapanKaku3Envelope, 216, 270, Resources.Resources.SizeJapanKaku3Envelope),
        new (PageMediaSizeName.JapanYou4Envelope, 235, 105, Resources.Resources.SizeJapanYou4Envelope),
        new (PageMediaSizeName.JapanDoubleHagakiPostcard, 200, 148, Resources.Resources.SizeJapanDoubleHagakiPostcard),
        new (PageMediaSizeName.NorthAmericaLegal, FromInch(8.5), FromInch(14), Resources.Resources.SizeLegal),
        new (PageMediaSizeName.NorthAmericaLegalExtra, FromInch(9.275), FromInch(15), Resources.Resources.SizeLegalExtra),
        new (PageMediaSizeName.NorthAmericaLetter, FromInch(8.5), FromInch(11), Resources.Resources.SizeLetter),
        new (PageMediaSizeName.NorthAmericaLetterExtra, FromInch(9.275), FromInch(12), Resources.Resources.SizeLetterExtra),
        new (PageMediaSizeName.NorthAmericaLetterPlus, FromInch(8.5), FromInch(12.69), Resources.Resources.SizeLetterPlus),
        new (PageMediaSizeName.NorthAmericaNote, FromInch(8.5), FromInch(11), Resources.Resources.SizeNote),
        new (PageMediaSizeName.PRC1Envelope, 102, 165, Resources.Resources.SizePRCEnvelope1),
        new (PageMediaSizeName.PRC10Envelope, 324, 458, Resources.Resources.SizePRCEnvelope10),
        new (PageMediaSizeName.PRC3Envelope, 125, 176, Resources.Resources.SizePRCEnvelope3),
        new (PageMediaSizeName.PRC4Envelope, 110, 208, Resources.Resources.SizePRCEnvelope4),
        new (PageMediaSizeName.PRC5Envelope, 110, 220, Resources.Resources.SizePRCEnvelope5),
        new (PageMediaSizeName.PRC6Envelope, 120, 230, Resources.Resources.SizePRCEnvelope6),
        new (PageMediaSizeName.PRC7Envelope, 160, 230, Resources.Resources.SizePRCEnvelope7),
        new (PageMediaSizeName.PRC8Envelope, 120, 309, Resources.Resources.SizePRCEnvelope8),
        new (PageMediaSizeName.PRC9Envelope, 229, 324, Resources.Resources.SizePRCEnvelope9),
        new (PageMediaSizeName.NorthAmericaQuarto, 215, 275, Resources.Resources.SizeQuarto),
        new (PageMediaSizeName.NorthAmericaStatement, FromInch(5.5), FromInch(8.5), Resources.Resources.SizeStatement),
        new (PageMediaSizeName.NorthAmericaSuperA, 227, 356, Resources.Resources.SizeSuperA),
        new (PageMediaSizeName.NorthAmericaSuperB, 305, 487, Resources.Resources.SizeSuperB),
        new (PageMediaSizeName.NorthAmericaTabloid, FromInch(11), FromInch(17), Resources.Resources.SizeTabloid)
      };
    }

    #endregion

    #region Constructor

    /// <summary>
    /// The unknown entry starts with Letter dimensions, so PaperWidth is 215.9 and PaperHeight is
    /// 279.4 until SetDefaultSize is called.
    /// </summary>
    internal PageSettings()
    {
      _pageWidth = _sizes[0].Width;
      _pageHeight = _sizes[0].Height;
    }

    #endregion

    #region Public properties

    public bool IsLandscape
    {
      get { return _isLandscape; }
      set
      {
        // The setters in this class compare with exact equality and raise PropertyChanged only
        // when the value actually changes, so assigning the current value again notifies no one.
        if (_isLandscape != value)
        {
          _isLandscape = value;
          RaisePropertyChanged("IsLandscape");
        }
      }
    }

    public PageMediaSizeName MediaSize
    {
      get { return _mediaSize; }
      set
      {
        if (_mediaSize != value)
        {
          _mediaSize = value;
          RaisePropertyChanged("MediaSize");
        }
      }
    }

    /// <summary>
    /// The four margins are stored in millimetres; SpacingSetting converts them to and from the
    /// inches the user types.
    /// </summary>
    public double TopMargin
    {
      get { return _topMargin; }
      set
      {
        if (_topMargin != value)
        {
          _topMargin = value;
          RaisePropertyChanged("TopMargin");
        }
      }
    }

    public double BottomMargin
    {
      get { return _bottomMargin; }
      set
      {
        if (_bottomMargin != value)
        {
          _bottomMargin = value;
          RaisePropertyChanged("BottomMargin");
        }
      }
    }

    public double LeftMargin
    {
      get { return _leftMargin; }
      set
      {
        if (_leftMargin != value)
        {
          _leftMargin = value;
          RaisePropertyChanged("LeftMargin");
        }
      }
    }

    public double RightMargin
    {
      get { return _rightMargin; }
      set
      {
        if (_rightMargin != value)
        {
          _rightMargin = value;
          RaisePropertyChanged("RightMargin");
        }
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Private Functions

    private void RaisePropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #region Converters

    /// <summary>
    /// The factor 25.4 is the exact number of millimetres in one inch.
    /// </summary>
    internal static double FromInch(double value)
    {
      return value * 25.4;
    }

    internal static double ToInch(double valueMm)
    {
      return valueMm / 25.4;
    }

    #endregion
    #endregion

    #region Internal Functions

    internal double PaperWidth
    {
      get
      {
        // When a known size is selected, the table dimensions are used and the page's own
        // dimensions are ignored.
        return _sizeIndex == 0 ? _pageWidth : _sizes[_sizeIndex].Width;
      }
    }

    internal double PaperHeight
    {
      get
      {
        return _sizeIndex == 0 ? _pageHeight : _sizes[_sizeIndex].Height;
      }
    }

    /// <summary>
    /// Setting the index also updates MediaSize from the table, but setting MediaSize directly
    /// leaves the index unchanged. An index outside the table makes the List indexer throw.
    /// </summary>
    internal int PaperSizeIndex
    {
      get { return _sizeIndex; }
      set
      {
        if (_sizeIndex != value)
        {
          _sizeIndex = value;
          // Setting MediaSize raises PropertyChanged for it, so listeners learn about size changes
          // through MediaSize alone.
          MediaSize = _sizes[value].MediaSize;
        }
      }
    }

    internal static List<PaperSize> Sizes
    {
      get
      {
        return _sizes;
      }
    }

    internal int ErrBits
    {
      get { return _errBits; }
      set { _errBits = value; }
    }

    /// <summary>
    /// For example, with _errBits at 0x02, SetError(0x04) makes it 0x06, and a later
    /// ClearError(0x04) brings it back to 0x02 without touching the other bit.
    /// </summary>
    internal void SetError(int errBit)
    {
      _errBits |= errBit;
    }

    internal void ClearError(int errBit)
    {
      _errBits &= ~errBit;
    }

    /// <summary>
    /// The page dimensions are stored before the index is assigned, so that when the guess returns
    /// 0 the fallback already reports these dimensions. If the guessed index equals the current
    /// index, the setter does nothing and MediaSize is left as it was.
    /// </summary>
    internal void SetDefaultSize(bool isLandscape, double pageWidthMm, double pageHeightMm)
    {
      _pageWidth = pageWidthMm;
      _pageHeight = pageHeightMm;
      IsLandscape = isLandscape;
      PaperSizeIndex = GuessSizeIndex(isLandscape, pageWidthMm, pageHeightMm);
    }

    /// <summary>
    /// The search starts at 1 so that the unknown entry is never chosen as a match. It returns the
    /// first entry whose sides are both within 0.1 mm of the page. For a landscape page, the width
    /// and height are swapped before the comparison, because the table is portrait. For example, a
    /// landscape page of 297 × 210 is compared as 210 × 297 and matches A4 at index 8. Where sizes
    /// repeat, such as B4 and the B4 envelope, the earlier entry wins.
    /// </summary>
    internal static int GuessSizeIndex(bool isLandscape, double pageWidthMm, double pageHeightMm)
    {
      int count = _sizes.Count;
      if (!isLandscape)
      {
        for (int i = 1; i < count; i++)
        {
          PaperSize ps = _sizes[i];
          if (Math.Abs(ps.Width - pageWidthMm) < 0.1 && Math.Abs(ps.Height - pageHeightMm) < 0.1)
            return i;
        }
      }
      else
      {
        for (int i = 1; i < count; i++)
        {
          PaperSize ps = _sizes[i];
          if (Math.Abs(ps.Width - pageHeightMm) < 0.1 && Math.Abs(ps.Height - pageWidthMm) < 0.1)
            return i;
        }
      }
      // failure.
      return 0;
    }

    #endregion
  }
}
