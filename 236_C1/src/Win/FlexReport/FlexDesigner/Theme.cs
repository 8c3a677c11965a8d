/*
 * Holds the designer's drawing colors, fonts and sizes as static fields. Init computes most colors
 * from a UserPrefs object's base colors through chains of Koler calls; later colors are built from
 * ones assigned earlier in the same call. The static constructor runs Init with UserPrefs.Default,
 * so the fields are filled before first use. Fonts, opacities, offsets and a few colors have fixed
 * initializers that Init never changes. SelectionHelper reads its selection, caption, lock and
 * in-place editor values from here when painting.
 */
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using C1.Win.C1Report.Design;
using IFontFamily = C1.Util.DX.DirectWrite.IFontFamily;
using System.Drawing.Drawing2D;

namespace C1.Win.FlexReport.FlexDesigner
{
	internal static class Theme
	{
		public static ColorF RubberBandBorderColor;
		public static ColorF RubberBandBackColor;

		public static ColorF SelectHandleBorderColor;
		public static ColorF SelectHandleSquareBorderColor;
		public static ColorF SelectHandleSquareBackColor;

		public static ColorF SelectedSectionCaptionBackColor;

		public static ColorF MouseMoveResizeGuideColor;

		public static ColorF SnapSideGuideColor;
		public static ColorF SnapSideHiliteColor;
		public static ColorF SnapPadGuideColor;
		public static ColorF SnapPadHiliteColor;
		public static ColorF SnapPadDistColor;
		public static ColorF SnapGridGuideColor;
		public static ColorF SnapGridHiliteColor;
		/// <summary>
		/// Pen widths for snap highlights and snap padding distance marks; as constants they are
		/// not affected by Init.
		/// </summary>
		public const float SnapHilitePenThickness = 4;
		public const float SnapPadDistPenThickness = 1;

		public static ColorF BrickCornersColor;
		public static ColorF BrickBordersColor;

		public static ColorF GridMajorColor;
		public static ColorF GridMinorColor;

		/// <summary>
		/// Ruler font settings, fixed here rather than derived from UserPrefs.
		/// </summary>
		public static string RulerFontFamily = "Calibri";
		public static float RulerFontSize = 11;
		public static ColorF RulerBackColor;
		public static ColorF RulerOutBackColor;
		public static ColorF RulerInnerBorderColor;
		public static ColorF RulerOutBorderColor;

		public static ColorF RulerHiliteBackColor, RulerHiliteBorderColor;
		public static ColorF RulerMouseTrackColor1, RulerMouseTrackColor2;
		public static ColorF RulerMoveResizeHiliteFillColor;
		public static ColorF RulerMoveResizeHiliteBorderColor;

		public static ColorF RulerBigMarkColor;
		public static ColorF RulerMarkColor;
		public static ColorF RulerTextColor;

		public static ColorF DesignBackColor;
		/// <summary>
		/// Set only by its initializer; Init does not reassign it.
		/// </summary>
		public static ColorF InvisibleBandVeilColor = new ColorF(0x40333322u);
		public static ColorF RightPageEdgeColor;

		public static ColorF ControlBackColor;

		public static ColorF BandCaptionBackground;

		public static ColorF BandCaptionTopBorder;
		public static ColorF BandCaptionBorder;
		public static ColorF BandCaptionText;
		public static ColorF BandCaptionUnderMouseFill;
		public static ColorF BandCaptionHairlineColor;

		public static ColorF BandCollapsedHairlineColor;

		public static ColorF IndicatorStripDetailColor;

		public static ColorF ControlFocusedColor;

		public static ColorF InplaceEditorBorderColor;
		public static ColorF InplaceEditorShadowInnerColor;
		public static ColorF InplaceEditorShadowOuterColor;


		/// <summary>
		/// Settings for the two band caption texts; none are reset by Init.
		/// </summary>
		public static string BandCaption1_FontFamily = "Calibri";
		public static float BandCaption1_FontSize = 12.5f;
		public static FontWeight BandCaption1_FontWeight = FontWeight.SemiBold;
		public static FontStyle BandCaption1_FontStyle = FontStyle.Normal;
		public static FontStretch BandCaption1_FontStretch = FontStretch.Normal;

		public static float BandCaption2_offX = 200;
		public static float BandCaption2_padX = 20;
		public static string BandCaption2_FontFamily = "Calibri";
		public static float BandCaption2_FontSize = 12.5f;
		public static FontWeight BandCaption2_FontWeight = FontWeight.Normal;
		public static FontStyle BandCaption2_FontStyle = FontStyle.Italic;
		public static FontStretch BandCaption2_FontStretch = FontStretch.Normal;

		/// <summary>
		/// Opacity passed to DrawBitmap when SelectionHelper draws the lock icon on a locked
		/// designer.
		/// </summary>
		public static float LockIconOpacity = 0.9f;
		public static float DataBoundIconOpacity = 1;

		/// <summary>
		/// Fixed hover colors, also left alone by Init.
		/// </summary>
		public static ColorF BrickUnderMouseBorderColor = new ColorF(0x1400FF00u);
		public static ColorF BrickUnderMouseFillColor = new ColorF(0xC8000000u);
		public static ColorF BandUnderMouseBottomColor = ColorF.DimGray;

		/// <summary>
		/// Static field initializers run before this body, so the fixed fields are already set when
		/// Init runs.
		/// </summary>
		static Theme()
		{
			Init(UserPrefs.Default);
		}

		/// <summary>
		/// Can be called again with other preferences to recompute every derived color in place;
		/// fields not assigned here keep their values. Statement order matters because each derived
		/// color reads fields set above it. A line moved before its source would read the value
		/// from the previous Init, or the default on the first run.
		/// </summary>
		public static void Init(UserPrefs userPrefs)
		{
			RubberBandBorderColor = Koler.KoLighten(Koler.KoSaturate(userPrefs.RubberBandBaseColor, 1.5), 0.8);
			RubberBandBackColor = Koler.KoAlpha(userPrefs.RubberBandBaseColor, 0.25f);

			// SelectHandleBorderColor feeds the square border, which feeds the square fill, which
			// feeds the selected section caption color, so all four follow SelectionBaseColor.
			SelectHandleBorderColor = Koler.KoAlpha(userPrefs.SelectionBaseColor, 0.5f);
			SelectHandleSquareBorderColor = Koler.KoSaturate(SelectHandleBorderColor, 1.5);
			SelectHandleSquareBackColor = Koler.KoHue(Koler.KoLighten(SelectHandleSquareBorderColor, 2), -0.02);
			SelectedSectionCaptionBackColor = Koler.KoAlpha(SelectHandleSquareBackColor, 0.15f);

			MouseMoveResizeGuideColor = Koler.KoAlpha(userPrefs.MouseSizingGuidesBaseColor, 0.2f);
			// Side and pad snap colors chain from MouseMoveResizeGuideColor, so a change there
			// shifts all of them.
			SnapSideGuideColor = Koler.KoAlpha(MouseMoveResizeGuideColor, 0.7f);
			SnapSideHiliteColor = Koler.KoAlpha(SnapSideGuideColor, 0.3f);
			SnapPadGuideColor = Koler.KoHue(SnapSideGuideColor, -0.12f);
			SnapPadHiliteColor = Koler.KoAlpha(SnapPadGuideColor, 0.3f);
			SnapPadDistColor = Koler.KoAlpha(SnapPadGuideColor, 1);
			SnapGridGuideColor = Koler.KoAlpha(userPrefs.GridBaseColor, 0.7f);
			SnapGridHiliteColor = Koler.KoAlpha(SnapGridGuideColor, 0.3f);

			BrickCornersColor = userPrefs.BrickBoundsBaseColor;
			BrickBordersColor = Koler.KoAlpha(userPrefs.BrickBoundsBaseColor, 0.25f);

			GridMajorColor = userPrefs.GridBaseColor;
			GridMinorColor = Koler.KoAlpha(userPrefs.GridBaseColor, 0.4f);

			RulerBackColor = userPrefs.RulerBaseColor;
			RulerOutBackColor = Koler.KoLighten(Koler.KoSaturate(userPrefs.RulerBaseColor, 0.3), 0.9);
			RulerInnerBorderColor = Koler.KoSaturate(Koler.KoLighten(userPrefs.RulerBaseColor, 0.6), 0.2f);
			// The outer ruler border and ruler highlight colors reuse values computed just above
			// instead of deriving their own.
			RulerOutBorderColor = RulerInnerBorderColor;

			RulerHiliteBackColor = RulerBackColor;
			RulerHiliteBorderColor = RulerInnerBorderColor;
			// RulerMouseTrackColor2 is built from RulerMouseTrackColor1, so these two must stay in
			// this order.
			RulerMouseTrackColor1 = Koler.KoAlpha(Koler.KoLighten(Koler.KoSaturate(Koler.KoHue(RulerBackColor, -0.25), 100), 0.25), 0.2f);
			RulerMouseTrackColor2 = Koler.KoAlpha(Koler.KoLighten(RulerMouseTrackColor1, 0.25), 0.9f);
			RulerMoveResizeHiliteFillColor = Koler.KoSaturate(Koler.KoLighten(userPrefs.HighlightBaseColor, 1.4f), 1.2f);
			RulerMoveResizeHiliteBorderColor = Koler.KoLighten(RulerMoveResizeHiliteFillColor, 0.3);
			RulerBigMarkColor = Koler.KoLighten(RulerBackColor, 0.1);
			RulerMarkColor = Koler.KoLighten(RulerBackColor, 0.4);
			RulerTextColor = Koler.KoLighten(RulerBackColor, 0.25);

			// DesignBackColor is the source for the page edge and control background colors.
			DesignBackColor = userPrefs.ControlBaseColor;
			RightPageEdgeColor = Koler.KoLighten(DesignBackColor, 0.2);

			ControlBackColor = Koler.KoSaturate(DesignBackColor, 0.0);

			// Caption colors cascade: the border comes from the background, and the top border and
			// hairline come from the border. DrawReportSelector uses the background and border
			// while something is selected.
			BandCaptionBackground = userPrefs.CaptionBaseColor;
			BandCaptionBorder = Koler.KoSaturate(Koler.KoLighten(BandCaptionBackground, 0.75), 0.05);
			BandCaptionTopBorder = Koler.KoLighten(BandCaptionBorder, 0.75);
			BandCaptionText = Koler.KoSaturate(Koler.KoLighten(BandCaptionBackground, 0.3), 0.00);
			BandCaptionUnderMouseFill = Koler.KoAlpha(userPrefs.HighlightBaseColor, 0.2f);
			BandCaptionHairlineColor = Koler.KoAlpha(Koler.KoLighten(BandCaptionBorder, 0.25), 0.25f);

			BandCollapsedHairlineColor = Koler.KoLighten(userPrefs.HighlightBaseColor, 0.8f);

			IndicatorStripDetailColor = userPrefs.IndicatorBaseColor;

			ControlFocusedColor = Koler.KoAlpha(userPrefs.HighlightBaseColor, 0.7f);

			// inplace editing
			InplaceEditorBorderColor = Koler.KoAlpha(Koler.KoSaturate(Koler.KoLighten(userPrefs.HighlightBaseColor, 0.75), 0.5), 1);
			// The outer shadow derives from the inner one; SelectionHelper strokes outer, inner
			// and then border color, widest to narrowest, around a brick being edited in place.
			InplaceEditorShadowInnerColor = Koler.KoAlpha(userPrefs.HighlightBaseColor, 0.2f);
			InplaceEditorShadowOuterColor = Koler.KoAlpha(InplaceEditorShadowInnerColor, 0.2f);
		}
	}
}
