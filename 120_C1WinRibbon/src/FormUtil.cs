/*
 * Builds window-shape regions and tracks which system theme the ribbon form is drawn under. When
 * the type loads, the static constructor records the current theme, then cuts two corner-mask
 * images into four pieces each and turns each piece into a region of its zero-valued pixels.
 * CreateFormRegion and CreatePopupRegion subtract those corner regions from a full rectangle,
 * giving the outline of a form or popup with its corners cut by the masks. DetectSystemThemeChange
 * and UpdateSystemThemeInfo sort the environment into Classic, XP, Basic or Aero using the same
 * order of tests; the first only compares, the second stores. FormDpiHelper applies the same tests
 * to choose border, caption and button metrics for a given DPI.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Runtime.InteropServices;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// Obtains information related to Form for Ribbon.
	/// </summary>
	internal static class FormUtil
	{
		// Region of form border image
		private static readonly Region _rgFormTopLeft;
		private static readonly Region _rgFormTopRight;
		private static readonly Region _rgFormBottomLeft;
		private static readonly Region _rgFormBottomRight;
		// Region of popup border image
		private static readonly Region _rgPopupTopLeft;
		private static readonly Region _rgPopupTopRight;
		private static readonly Region _rgPopupBottomLeft;
		private static readonly Region _rgPopupBottomRight;
		// Form mask images are 4x4
		private const int _formMaskWidth = 4, _formMaskHeight = 4;
		// Popup mask images are 2x2
		private const int _popupMaskWidth = 2, _popupMaskHeight = 2;

		/// <summary>
		/// Last theme class found, written only by UpdateSystemThemeInfo. The static constructor
		/// calls it with forced set, so this is filled before any theme property can be read.
		/// </summary>
		private static SystemTheme _systemTheme;

		/// <summary>
		/// Pieces are taken by index 0 to 3 and stored as top-left, top-right, bottom-left and
		/// bottom-right, so each mask strip must hold its corners in that order. The source images
		/// and the cut pieces are disposed once their regions are built.
		/// </summary>
		static FormUtil()
		{
			// Initialization of system theme information
			FormUtil.UpdateSystemThemeInfo(true, false);

			// Calculate regions of form borders and popup borders from their corresponding masks.
			using (Image srcImage = ImageUtil.ReadImageFromResource("FormCornerMask.png"))
			{
				using (Bitmap topLeft = (Bitmap)Util.ExtractImageH(srcImage, 0, _formMaskHeight))
				{
					_rgFormTopLeft = CreateRegionFromMask(topLeft);
				}
				using (Bitmap topRight = (Bitmap)Util.ExtractImageH(srcImage, 1, _formMaskHeight))
				{
					_rgFormTopRight = CreateRegionFromMask(topRight);
				}
				using (Bitmap bottomLeft = (Bitmap)Util.ExtractImageH(srcImage, 2, _formMaskHeight))
				{
					_rgFormBottomLeft = CreateRegionFromMask(bottomLeft);
				}
				using (Bitmap bottomRight = (Bitmap)Util.ExtractImageH(srcImage, 3, _formMaskHeight))
				{
					_rgFormBottomRight = CreateRegionFromMask(bottomRight);
				}
			}
			using( Image srcImage = ImageUtil.ReadImageFromResource("PopupCornerMask.png") )
			{
				using (Bitmap topLeft = (Bitmap)Util.ExtractImageH(srcImage, 0, _formMaskHeight))
				{
					_rgPopupTopLeft = CreateRegionFromMask(topLeft);
				}
				using (Bitmap topRight = (Bitmap)Util.ExtractImageH(srcImage, 1, _formMaskHeight))
				{
					_rgPopupTopRight = CreateRegionFromMask(topRight);
				}
				using (Bitmap bottomLeft = (Bitmap)Util.ExtractImageH(srcImage, 2, _formMaskHeight))
				{
					_rgPopupBottomLeft = CreateRegionFromMask(bottomLeft);
				}
				using (Bitmap bottomRight = (Bitmap)Util.ExtractImageH(srcImage, 3, _formMaskHeight))
				{
					_rgPopupBottomRight = CreateRegionFromMask(bottomRight);
				}
			}
		}

		/// <summary>
		/// Returns the union of all pixels whose 32-bit ARGB value is exactly 0. Only fully
		/// transparent black marks a cut-out; any other colour, even with zero alpha, stays inside
		/// the shape. The pixels are copied into an int array first, so the bits are unlocked
		/// before the region is built.
		/// </summary>
		private static Region CreateRegionFromMask(Bitmap bitmap)
		{
			int width = bitmap.Width, height = bitmap.Height;
			System.Drawing.Imaging.BitmapData data = bitmap.LockBits(
				new Rectangle(0, 0, width, height),
				System.Drawing.Imaging.ImageLockMode.ReadOnly,
				System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			IntPtr scan_0 = data.Scan0;
			// Stride is in bytes; shifting right by 2 turns it into a count of 4-byte pixels per
			// row.
			int stride = data.Stride >> 2;
			int dataLength = width * height;
			int[] dataArgb = new int[dataLength];
			Marshal.Copy(scan_0, dataArgb, 0, dataLength);
			bitmap.UnlockBits(data);

			Region rg = new Region();
			rg.MakeEmpty();
			int offsetY = 0;
			for (int r = 0; r < height; r++)
			{
				for (int c = 0; c < width; c++)
				{
					// Check non-transparent region which alpha=0.
					// Note that this must be done only for color = 0.
					// Color = 0 is black (color's A values are not checked)
					if (dataArgb[offsetY + c] == 0)
					{
						// Each run of consecutive zero pixels in a row becomes one rectangle one
						// pixel high. For a 4-wide row 0,0,X,0: c0 is 0 and c stops at 2, giving
						// (0,r,2,1). The for loop then steps past X to 3, whose run ends at the
						// width and gives (3,r,1,1).
						int c0 = c;
						do
						{
							c++;
						}
						while (c < width && dataArgb[offsetY + c] == 0);
						rg.Union(new Rectangle(c0, r, c - c0, 1));
					}
				}
				// Advances to the next row by the stride, not by the width.
				offsetY += stride;
			}
			return rg;
		}

		// Calculate area of Ribbon Form
		internal static Region CreateFormRegion(int width, int height, bool topOnly, bool rtl)
		{
			// Starts from the full width x height rectangle and cuts the 4x4 corner masks out of
			// it. With width 800, offsetX is 796, so the top-right mask is moved to cover columns
			// 796 to 799.
			Region rg = new Region(new Rectangle(0, 0, width, height));
			rg.Exclude(_rgFormTopLeft);
			int offsetX = width - _formMaskWidth;
			// The masks are shared static regions, so each one is moved to its corner, excluded
			// and moved straight back. Leaving one shifted would misplace it for every later call.
			_rgFormTopRight.Translate(offsetX, 0);
			rg.Exclude(_rgFormTopRight);
			_rgFormTopRight.Translate(-offsetX, 0);
			// topOnly skips the two bottom masks, leaving the bottom corners square.
			if (!topOnly)
			{
				int offsetY = height - _formMaskHeight;
				_rgFormBottomLeft.Translate(0, offsetY);
				rg.Exclude(_rgFormBottomLeft);
				_rgFormBottomLeft.Translate(0, -offsetY);
				_rgFormBottomRight.Translate(offsetX, offsetY);
				rg.Exclude(_rgFormBottomRight);
				_rgFormBottomRight.Translate(-offsetX, -offsetY);
			}

			// With rtl, the whole finished region is shifted 9 pixels to the left.
			if (rtl)
				rg.Translate(-9, 0);
			return rg;
		}

		// Calculate area of Ribbon popup window
		internal static Region CreatePopupRegion(int width, int height)
		{
			// Same cut-out scheme as CreateFormRegion, but with the popup masks placed as 2x2
			// corners, always on all four corners, and with no right-to-left shift. For a 100 x 50
			// popup, the right masks move by 98 and the bottom ones by 48.
			Region rg = new Region(new Rectangle(0, 0, width, height));
			rg.Exclude(_rgPopupTopLeft);
			int offsetX = width - _popupMaskWidth, offsetY = height - _popupMaskHeight;
			_rgPopupTopRight.Translate(offsetX, 0);
			rg.Exclude(_rgPopupTopRight);
			_rgPopupTopRight.Translate(-offsetX, 0);
			_rgPopupBottomLeft.Translate(0, offsetY);
			rg.Exclude(_rgPopupBottomLeft);
			_rgPopupBottomLeft.Translate(0, -offsetY);
			_rgPopupBottomRight.Translate(offsetX, offsetY);
			rg.Exclude(_rgPopupBottomRight);
			_rgPopupBottomRight.Translate(-offsetX, -offsetY);
			return rg;
		}

		/// <summary>
		/// Gets whether or not system theme is Aero theme.
		/// </summary>
		internal static bool IsAeroTheme
		{
			get
			{
				return _systemTheme == SystemTheme.Aero;
			}
		}

		/// <summary>
		/// Gets whether or not system theme is Windows Basic Theme.
		/// </summary>
		internal static bool IsBasicTheme
		{
			get
			{
				return _systemTheme == SystemTheme.Basic;
			}
		}

		/// <summary>
		/// Gets whether or not system theme is classic theme.
		/// </summary>
		internal static bool IsClassicTheme
		{
			get
			{
				return _systemTheme == SystemTheme.Classic;
			}
		}

		/// <summary>
		/// Gets whether or not system theme is Windows XP visual style.
		/// </summary>
		internal static bool IsXPTheme
		{
			get
			{
				return _systemTheme == SystemTheme.XP;
			}
		}

		/// <summary>
		/// Detects change of system theme.
		/// </summary>
		/// <param name="designMode">If RibbonForm instance is in design mode.</param>
		/// <returns>A value indicating whether or not system theme is changed.</returns>
		internal static bool DetectSystemThemeChange(bool designMode)
		{
			// We get new theme information to compare to current theme.
			if (!VisualStyleInformation.IsEnabledByUser)
			{
				// Makes the same four-way decision as UpdateSystemThemeInfo but never writes
				// _systemTheme. Each branch returns false only when the stored theme already
				// equals the class just found, and falls through to true otherwise.
				if (_systemTheme == SystemTheme.Classic)
					return false;
			}
			else if (!Util.IsVistaOrBetter)
			{
				if (_systemTheme == SystemTheme.XP)
					return false;
			}
			else if (designMode || !C1.Util.Win.Win32.DwmIsCompositionEnabled()
				|| (((int)Application.VisualStyleState & 0x3) != 0x3))
			{
				if (_systemTheme == SystemTheme.Basic)
					return false;
			}
			else if (_systemTheme == SystemTheme.Aero)
				return false;

			return true;
		}

		/// <summary>
		/// Gets information about current system theme.
		/// </summary>
		/// <param name="forced">Whether or not update should be done regardless of previous theme.</param>
		/// <param name="designMode">Whether or not in design mode.</param>
		/// <returns>If theme is updated by this method.</returns>
		internal static bool UpdateSystemThemeInfo(bool forced, bool designMode)
		{
			// We get new theme information to compare to current theme.
			if (!VisualStyleInformation.IsEnabledByUser)
			{
				// Without forced, an unchanged Classic theme returns here before anything is
				// written. In every branch, forced skips the early return, so the class found is
				// stored and true is returned; the static constructor relies on this to seed the
				// value.
				if (!forced && _systemTheme == SystemTheme.Classic)
					return false;

				_systemTheme = SystemTheme.Classic;
			}
			else if (!Util.IsVistaOrBetter)
			{
				if (!forced && _systemTheme == SystemTheme.XP)
					return false;

				_systemTheme = SystemTheme.XP;
			}
			else if (designMode || !C1.Util.Win.Win32.DwmIsCompositionEnabled()
				|| (((int)Application.VisualStyleState & 0x3) != 0x3))
			{
				if (!forced && _systemTheme == SystemTheme.Basic)
					return false;

				_systemTheme = SystemTheme.Basic;
			}
			else
			{
				if (!forced && _systemTheme == 0)
					return false;

				_systemTheme = SystemTheme.Aero;
			}
			return true;
		}
	}

	/// <summary>
	/// Holds ribbon form layout sizes in device pixels. The constructor fills only FrameBorderWidth
	/// and NewBorderMode; every other property stays 0 until UpdateSystemMetricsForDpi has run.
	/// </summary>
	internal class FormDpiHelper
	{
		/// <summary>
		/// Win32 GetSystemMetrics indices for the sizing-frame width and the padded-border width.
		/// </summary>
		private const int SM_CXSIZEFRAME = 32;
		private const int SM_CXPADDEDBORDER = 92;

		private readonly ISupportDpi _dpiApi;

		public FormDpiHelper(ISupportDpi dpiApi)
		{
			_dpiApi = dpiApi;

			// Reads both metrics at the system DPI. Their sum is the full frame border, and a
			// nonzero padded border sets NewBorderMode; a frame of 4 and padding of 4 give
			// FrameBorderWidth 8.
			int borderWidth = C1.Util.Win.Win32.GetSystemMetrics(SM_CXSIZEFRAME),
			    frameThickness = C1.Util.Win.Win32.GetSystemMetrics(SM_CXPADDEDBORDER);
			FrameBorderWidth = borderWidth + frameThickness;
			NewBorderMode = frameThickness > 0;
		}

		public int FrameBorderWidth
		{
			get; private set;
		}

		public bool NewBorderMode { get; private set; }

		public int TopMargin
		{
			get; private set;
		}

		public int TopRibbonMargin
		{
			get; private set;
		}

		public int BottomSBMargin
		{
			get; private set;
		}

		public int BorderThickness
		{
			get; private set;
		}

		public int FormButtonWidth
		{
			get; private set;
		}

		public int FormButtonHeight
		{
			get; private set;
		}

		public int ButtonXOffset
		{
			get; private set;
		}

		public int ButtonYOffset
		{
			get; private set;
		}

		public int IconXOffset
		{
			get; private set;
		}

		public int IconYOffset
		{
			get; private set;
		}

		public int CaptionXOffset
		{
			get; private set;
		}

		public int CaptionYOffset
		{
			get; private set;
		}

		public int CaptionHeight
		{
			get; private set;
		}

		/// <summary>
		/// Recomputes every layout size. The frame border is re-read for newDpi only when
		/// Util.IsWindows1607OrBetter holds; otherwise the constructor's values stay. All other
		/// sizes are logical values scaled through _dpiApi, so newDpi does not reach them here.
		/// </summary>
		public void UpdateSystemMetricsForDpi(int newDpi, bool designMode)
		{
			if (Util.IsWindows1607OrBetter)
			{
				int borderWidth = C1.Util.Win.Win32.GetSystemMetricsForDpi(SM_CXSIZEFRAME, (uint)newDpi),
				    frameThickness = C1.Util.Win.Win32.GetSystemMetricsForDpi(SM_CXPADDEDBORDER, (uint)newDpi);
				FrameBorderWidth = borderWidth + frameThickness;
				NewBorderMode = frameThickness > 0;
			}

			// The branches follow the same test order as FormUtil's theme classification (Classic,
			// XP, Basic, Aero), but they test the environment afresh instead of reading the stored
			// theme.
			if (!VisualStyleInformation.IsEnabledByUser)
			{
				TopMargin = _dpiApi.LogicalToDeviceUnits(24);
				TopRibbonMargin = _dpiApi.LogicalToDeviceUnits(4);
				BottomSBMargin = _dpiApi.LogicalToDeviceUnits(2);
				BorderThickness = _dpiApi.LogicalToDeviceUnits(4);
				FormButtonWidth = _dpiApi.LogicalToDeviceUnits(18);
				FormButtonHeight = _dpiApi.LogicalToDeviceUnits(18);
				ButtonXOffset = _dpiApi.LogicalToDeviceUnits(4);
				ButtonYOffset = _dpiApi.LogicalToDeviceUnits(4);
				IconXOffset = _dpiApi.LogicalToDeviceUnits(5);
				IconYOffset = _dpiApi.LogicalToDeviceUnits(5);
				CaptionXOffset = _dpiApi.LogicalToDeviceUnits(5);
				CaptionYOffset = _dpiApi.LogicalToDeviceUnits(5);
				CaptionHeight = _dpiApi.LogicalToDeviceUnits(16);
			}
			else if (!Util.IsVistaOrBetter)
			{
				TopMargin = _dpiApi.LogicalToDeviceUnits(30);
				TopRibbonMargin = _dpiApi.LogicalToDeviceUnits(4);
				BottomSBMargin = _dpiApi.LogicalToDeviceUnits(2);
				BorderThickness = _dpiApi.LogicalToDeviceUnits(4);
				FormButtonWidth = _dpiApi.LogicalToDeviceUnits(25);
				FormButtonHeight = _dpiApi.LogicalToDeviceUnits(25);
				ButtonXOffset = _dpiApi.LogicalToDeviceUnits(4);
				ButtonYOffset = _dpiApi.LogicalToDeviceUnits(3);
				IconXOffset = _dpiApi.LogicalToDeviceUnits(5);
				IconYOffset = _dpiApi.LogicalToDeviceUnits(8);
				CaptionXOffset = _dpiApi.LogicalToDeviceUnits(5);
				CaptionYOffset = _dpiApi.LogicalToDeviceUnits(3);
				CaptionHeight = _dpiApi.LogicalToDeviceUnits(22);
			}
			else if (designMode || !C1.Util.Win.Win32.DwmIsCompositionEnabled()
			         || (Application.VisualStyleState & VisualStyleState.ClientAndNonClientAreasEnabled) != VisualStyleState.ClientAndNonClientAreasEnabled)
			{
				TopMargin = _dpiApi.LogicalToDeviceUnits(27);
				TopRibbonMargin = _dpiApi.LogicalToDeviceUnits(4);
				BottomSBMargin = _dpiApi.LogicalToDeviceUnits(2);
				BorderThickness = _dpiApi.LogicalToDeviceUnits(4);
				FormButtonWidth = _dpiApi.LogicalToDeviceUnits(35);
				FormButtonHeight = _dpiApi.LogicalToDeviceUnits(21);
				ButtonXOffset = _dpiApi.LogicalToDeviceUnits(4);
				ButtonYOffset = _dpiApi.LogicalToDeviceUnits(4);
				IconXOffset = _dpiApi.LogicalToDeviceUnits(5);
				IconYOffset = _dpiApi.LogicalToDeviceUnits(7);
				CaptionXOffset = _dpiApi.LogicalToDeviceUnits(5);
				CaptionYOffset = _dpiApi.LogicalToDeviceUnits(3);
				CaptionHeight = _dpiApi.LogicalToDeviceUnits(22);
			}
			else
			{
				int topMarginOriginal;
				// In the Aero case the base top margin depends on Util's version checks. The
				// bottom margin and border thickness are the frame border itself, so they follow
				// any per-DPI value read above; with a scaled base of 23 and a FrameBorderWidth of
				// 8, TopMargin is 31.
				if (Util.IsWindows8OrBetter)
					topMarginOriginal = _dpiApi.LogicalToDeviceUnits(23);
				else if (Util.IsWindows7OrBetter)
					topMarginOriginal = _dpiApi.LogicalToDeviceUnits(22);
				else
					topMarginOriginal = _dpiApi.LogicalToDeviceUnits(20);

				// topMarginOriginal is already in device units; the frame border width is added.
				TopMargin = topMarginOriginal + FrameBorderWidth;
				TopRibbonMargin = 0;
				BottomSBMargin = FrameBorderWidth;
				BorderThickness = FrameBorderWidth;
				FormButtonWidth = _dpiApi.LogicalToDeviceUnits(25);
				FormButtonHeight = _dpiApi.LogicalToDeviceUnits(23);
				ButtonXOffset = _dpiApi.LogicalToDeviceUnits(8);
				ButtonYOffset = _dpiApi.LogicalToDeviceUnits(4);
				IconXOffset = _dpiApi.LogicalToDeviceUnits(5);
				IconYOffset = _dpiApi.LogicalToDeviceUnits(8);
				CaptionXOffset = _dpiApi.LogicalToDeviceUnits(5);
				CaptionYOffset = _dpiApi.LogicalToDeviceUnits(3);
				// The caption height also includes the frame border in this case.
				CaptionHeight = _dpiApi.LogicalToDeviceUnits(14) + FrameBorderWidth;
			}
		}
	}
}
