/*
 * Supplies the Office 2007 Blue painter it extends with colors, brushes, borders and corner values
 * taken from a theme proxy. The constructor picks a control-kind name, builds the key roots from
 * it, and stores the proxy when the control exposes one. The overridden fill methods first let the
 * base populate the button and menu tables, then overwrite each entry that the theme tree holds,
 * state by state. The Common properties read their colors from the proxy on every access and fall
 * back to the base painter's values. All keys share the prefix CalviNix\<kind>\Internal\.
 */
using System.Collections.Generic;
using System.Drawing;

using C1.Util;
using C1.Util.Win;
using C1.Win;
using C1.Win.Themes.Shared;
using C1.Win.Themes;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// Keeps the Office 2007 Blue drawing logic and swaps in values read from the theme tree under
	/// this control's internal root.
	/// </summary>
	internal class VsdThemes : VsdOffice2007Blue
	{
		/// <summary>
		/// Brush helpers keyed by path relative to the internal root; assigning through the indexer
		/// replaces any earlier helper stored under the same path.
		/// </summary>
		Dictionary<string, ThemeBrushHelper> BrushHelpers = new Dictionary<string, ThemeBrushHelper>();

		public VsdThemes(IC1StyledControl bar) : base(bar)
		{
			string sWhat;

			// The runtime type name is the fallback key segment for controls that match none of
			// the checks below.
			sWhat = bar.GetType().Name;

			// The checks run in order and the first match wins, so a subclass of one of these
			// controls reads the same theme subtree as the control itself rather than one named
			// after the subclass.
			if (bar is CalviNixMenu)
				sWhat = "CalviNixMenu";
			else if (bar is C1MainMenu)
				sWhat = "C1MainMenu";
			else if (bar is C1ToolBar)
				sWhat = "C1ToolBar";
			else if (bar is C1DockingTab)
				sWhat = "C1DockingTab";

			// For example, a C1ToolBar gives "CalviNix\C1ToolBar\" and an internal root of
			// "CalviNix\C1ToolBar\Internal\". Every lookup below is relative to the internal
			// root.
			_root = "CalviNix\\" + sWhat + "\\";
			_rootInternal = _root + "Internal\\";

			// Only controls that expose a theme proxy hand one over; for any other control
			// _themeProxy keeps its default of null.
			if (bar is IC1ThemeControlEx)
				ApplyTheme(((IC1ThemeControlEx)bar).ThemeProxy);
		}

		/// <summary>
		/// Asks the helper for a brush sized to r. A linear gradient is switched to TileFlipXY, so
		/// where the fill area runs past r the gradient mirrors back instead of restarting with a
		/// hard edge. Any other brush type is returned unchanged.
		/// </summary>
		internal static Brush GetBrush(ThemeBrushHelper bh, Rectangle r)
		{
			Brush b = bh.GetBrush(r);

			if (b is System.Drawing.Drawing2D.LinearGradientBrush)
				((System.Drawing.Drawing2D.LinearGradientBrush)b).WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;

			return b;
		}

		void AddBrushHelper(string path)
		{
			if (_themeProxy != null && _themeProxy.IsTreeEmpty(_rootInternal + path))
			{
				ThemeBrushHelper bh = new ThemeBrushHelper();

				bh.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + path);

				BrushHelpers[path] = bh;
			}
		}

		/// <summary>
		/// Only stores the proxy and reads nothing. The fill methods read _themeProxy when they
		/// run, and the Common properties read it on every access.
		/// </summary>
		void ApplyTheme(CalviNixThemeProxy themeProxy)
		{
			_themeProxy = themeProxy;
		}

		/// <summary>
		/// Reports the painter as themed no matter what the proxy contains.
		/// </summary>
		internal override bool Themed
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The base fills the table first and each theme key then overrides one field. Every scalar
		/// GetColor passes the field's current value as its fallback, so a key missing from the
		/// theme keeps the base color.
		/// </summary>
		protected override void FillBtnColorTable(Dictionary<Util.Win.TOOLBAR, VsdOffice2007.BtnColors> btnColorTable)
		{
			base.FillBtnColorTable(btnColorTable);

			// BarColors returns the cached bar object, so these writes change the same instance
			// that later BarColors calls return.
			VsdOffice2007.BtnColors bc = BarColors;

			bc.Background = _themeProxy.GetColor(_rootInternal + "Bar\\Background", bc.Background);
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + "Bar\\OuterBorder", bc.OuterBorder);
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + "Bar\\InnerBorder", bc.InnerBorder);
			bc.Arrow = _themeProxy.GetColor(_rootInternal + "Bar\\Arrow", bc.Arrow);
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + "Bar\\ArrowShadow", bc.ArrowShadow);
			bc.Text = _themeProxy.GetColor(_rootInternal + "Bar\\Text", bc.Text);

			// A freshly created Color[2] holds Color.Empty in both slots, and those are the
			// fallbacks passed to GetColor. A missing BackColor1 or BackColor2 therefore leaves
			// Color.Empty, not the base gradient color. Length - 1 is index 1 here.
			bc.TopDownColors = new Color[2];
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Bar\\TopDownColors\\BackColor1", bc.TopDownColors[0]);
			bc.TopDownColors[bc.TopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Bar\\TopDownColors\\BackColor2", bc.TopDownColors[bc.TopDownColors.Length - 1]);

			bc.SelBorderColors = new Color[2];
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + "Bar\\SelBorderColors\\BackColor1", bc.SelBorderColors[0]);
			bc.SelBorderColors[bc.SelBorderColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Bar\\SelBorderColors\\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length - 1]);

			bc.LightTopDownColors = new Color[2];
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Bar\\LightTopDownColors\\BackColor1", bc.LightTopDownColors[0]);
			bc.LightTopDownColors[bc.LightTopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Bar\\LightTopDownColors\\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length - 1]);

			// One stop per color: BackColor1 sits at position 0 (the start) and BackColor2 at
			// position 1 (the end), matching the two-slot color arrays above.
			bc.TopDownPositions = new float[] { 0, 1 };

			// A background brush is built only when the Background subtree has entries; otherwise
			// TopDownBrush keeps the brush it already had.
			if (!_themeProxy.IsTreeEmpty(_rootInternal + "Bar\\TopDownColors\\Background"))
				bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + "Bar\\TopDownColors\\Background");

			// Border settings are read only when the Border subtree is not empty, which leaves the
			// existing border untouched otherwise.
			if (!_themeProxy.IsTreeEmpty(_rootInternal + "Bar\\Border"))
				bc.Border.ReadBorder( _themeProxy, _rootInternal + "Bar\\Border");

			// The HasValue check leaves ThemedCorners as it was when the theme has no Corners key.
			if (_themeProxy.HasValue(_rootInternal + "Bar\\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + "Bar\\Corners");

			//********************************************************************
			// S_NORMAL
			//********************************************************************
			bc = btnColorTable[Util.Win.TOOLBAR.TS_NORMAL];

			// The Normal state reads the same fields as the bar, under the key segment
			// Buttons\Normal\ instead of Bar\.
			bc.Background = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\Background", bc.Background);
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\OuterBorder", bc.OuterBorder);
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\InnerBorder", bc.InnerBorder);
			bc.Arrow = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\Arrow", bc.Arrow);
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\ArrowShadow", bc.ArrowShadow);
			bc.Text = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\Text", bc.Text);

			// The same fallback rule applies to all three gradient arrays here: each is rebuilt
			// with two slots, so an absent BackColor key yields Color.Empty.
			bc.TopDownColors = new Color[2];
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\TopDownColors\\BackColor1", bc.TopDownColors[0]);
			bc.TopDownColors[bc.TopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\TopDownColors\\BackColor2", bc.TopDownColors[bc.TopDownColors.Length - 1]);

			bc.SelBorderColors = new Color[2];
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\SelBorderColors\\BackColor1", bc.SelBorderColors[0]);
			bc.SelBorderColors[bc.SelBorderColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\SelBorderColors\\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length - 1]);

			bc.LightTopDownColors = new Color[2];
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\LightTopDownColors\\BackColor1", bc.LightTopDownColors[0]);
			bc.LightTopDownColors[bc.LightTopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Normal\\LightTopDownColors\\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length - 1]);

			bc.TopDownPositions = new float[] { 0, 1 };

			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + "Buttons\\Normal\\TopDownColors\\Background");

			if (! _themeProxy.IsTreeEmpty(_rootInternal + "Buttons\\Normal\\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + "Buttons\\Normal\\Border");


			// Corners follow the bar's rule: with no Normal\Corners key, the base corner value
			// stays.
			if (_themeProxy.HasValue(_rootInternal + "Buttons\\Normal\\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + "Buttons\\Normal\\Corners");

			//********************************************************************
			// S_HOT
			//********************************************************************
			bc = btnColorTable[Util.Win.TOOLBAR.TS_HOT];

			// The Hot entry repeats the field list under Buttons\Hot\. For example, the text color
			// comes from CalviNix\<kind>\Internal\Buttons\Hot\Text and otherwise stays at the base
			// value.
			bc.Background = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\Background", bc.Background);
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\OuterBorder", bc.OuterBorder);
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\InnerBorder", bc.InnerBorder);
			bc.Arrow = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\Arrow", bc.Arrow);
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\ArrowShadow", bc.ArrowShadow);
			bc.Text = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\Text", bc.Text);

			bc.TopDownColors = new Color[2];
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\TopDownColors\\BackColor1", bc.TopDownColors[0]);
			bc.TopDownColors[bc.TopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\TopDownColors\\BackColor2", bc.TopDownColors[bc.TopDownColors.Length - 1]);

			bc.SelBorderColors = new Color[2];
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\SelBorderColors\\BackColor1", bc.SelBorderColors[0]);
			bc.SelBorderColors[bc.SelBorderColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\SelBorderColors\\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length - 1]);

			bc.LightTopDownColors = new Color[2];
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\LightTopDownColors\\BackColor1", bc.LightTopDownColors[0]);
			bc.LightTopDownColors[bc.LightTopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Hot\\LightTopDownColors\\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length - 1]);

			bc.TopDownPositions = new float[] { 0, 1 };

			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + "Buttons\\Hot\\TopDownColors\\Background");

			bc.Border.ReadBorder(_themeProxy, _rootInternal + "Buttons\\Hot\\Border");

			if (_themeProxy.HasValue(_rootInternal + "Buttons\\Hot\\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + "Buttons\\Hot\\Corners");

			//********************************************************************
			// S_HOTCHECKED
			//********************************************************************
			bc = btnColorTable[Util.Win.TOOLBAR.TS_HOTCHECKED];

			// The HotChecked entry reads its colors from Buttons\HotChecked\.
			bc.Background = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\Background", bc.Background);
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\OuterBorder", bc.OuterBorder);
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\InnerBorder", bc.InnerBorder);
			bc.Arrow = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\Arrow", bc.Arrow);
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\ArrowShadow", bc.ArrowShadow);
			bc.Text = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\Text", bc.Text);

			bc.TopDownColors = new Color[2];
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\TopDownColors\\BackColor1", bc.TopDownColors[0]);
			bc.TopDownColors[bc.TopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\TopDownColors\\BackColor2", bc.TopDownColors[bc.TopDownColors.Length - 1]);

			bc.SelBorderColors = new Color[2];
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\SelBorderColors\\BackColor1", bc.SelBorderColors[0]);
			bc.SelBorderColors[bc.SelBorderColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\SelBorderColors\\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length - 1]);

			bc.LightTopDownColors = new Color[2];
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\LightTopDownColors\\BackColor1", bc.LightTopDownColors[0]);
			bc.LightTopDownColors[bc.LightTopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\HotChecked\\LightTopDownColors\\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length - 1]);

			bc.TopDownPositions = new float[] { 0, 1 };

			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + "Buttons\\Hot\\TopDownColors\\Background");

			if (!_themeProxy.IsTreeEmpty(_rootInternal + "Buttons\\HotChecked\\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + "Buttons\\HotChecked\\Border");

			if (_themeProxy.HasValue(_rootInternal + "Buttons\\HotChecked\\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + "Buttons\\HotChecked\\Corners");

			//********************************************************************
			// S_PRESSED
			//********************************************************************
			bc = btnColorTable[Util.Win.TOOLBAR.TS_PRESSED];

			// The Pressed entry reads from Buttons\Pressed\ and guards border and corners the same
			// way as the other states.
			bc.Background = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\Background", bc.Background);
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\OuterBorder", bc.OuterBorder);
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\InnerBorder", bc.InnerBorder);
			bc.Arrow = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\Arrow", bc.Arrow);
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\ArrowShadow", bc.ArrowShadow);
			bc.Text = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\Text", bc.Text);

			bc.TopDownColors = new Color[2];
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\TopDownColors\\BackColor1", bc.TopDownColors[0]);
			bc.TopDownColors[bc.TopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\TopDownColors\\BackColor2", bc.TopDownColors[bc.TopDownColors.Length - 1]);

			bc.SelBorderColors = new Color[2];
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\SelBorderColors\\BackColor1", bc.SelBorderColors[0]);
			bc.SelBorderColors[bc.SelBorderColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\SelBorderColors\\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length - 1]);

			bc.LightTopDownColors = new Color[2];
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\LightTopDownColors\\BackColor1", bc.LightTopDownColors[0]);
			bc.LightTopDownColors[bc.LightTopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Pressed\\LightTopDownColors\\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length - 1]);

			bc.TopDownPositions = new float[] { 0, 1 };

			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + "Buttons\\Pressed\\TopDownColors\\Background");

			if (!_themeProxy.IsTreeEmpty(_rootInternal + "Buttons\\Pressed\\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + "Buttons\\Pressed\\Border");

			if (_themeProxy.HasValue(_rootInternal + "Buttons\\Pressed\\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + "Buttons\\Pressed\\Corners");

			//********************************************************************
			// S_DISABLED
			//********************************************************************
			bc = btnColorTable[Util.Win.TOOLBAR.TS_DISABLED];

			// Fallback works per field, so a theme that defines only Buttons\Disabled\Text changes
			// just the disabled text color and keeps the base scalar colors.
			bc.Background = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\Background", bc.Background);
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\OuterBorder", bc.OuterBorder);
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\InnerBorder", bc.InnerBorder);
			bc.Arrow = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\Arrow", bc.Arrow);
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\ArrowShadow", bc.ArrowShadow);
			bc.Text = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\Text", bc.Text);

			bc.TopDownColors = new Color[2];
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\TopDownColors\\BackColor1", bc.TopDownColors[0]);
			bc.TopDownColors[bc.TopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\TopDownColors\\BackColor2", bc.TopDownColors[bc.TopDownColors.Length - 1]);

			bc.SelBorderColors = new Color[2];
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\SelBorderColors\\BackColor1", bc.SelBorderColors[0]);
			bc.SelBorderColors[bc.SelBorderColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\SelBorderColors\\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length - 1]);

			bc.LightTopDownColors = new Color[2];
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\LightTopDownColors\\BackColor1", bc.LightTopDownColors[0]);
			bc.LightTopDownColors[bc.LightTopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Disabled\\LightTopDownColors\\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length - 1]);

			bc.TopDownPositions = new float[] { 0, 1 };

			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + "Buttons\\Disabled\\TopDownColors\\Background");

			if (!_themeProxy.IsTreeEmpty(_rootInternal + "Buttons\\Disabled\\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + "Buttons\\Disabled\\Border");

			if (_themeProxy.HasValue(_rootInternal + "Buttons\\Disabled\\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + "Buttons\\Disabled\\Corners");

			//********************************************************************
			// S_CHECKED
			//********************************************************************
			bc = btnColorTable[Util.Win.TOOLBAR.TS_CHECKED];

			// Checked is the last state handled; any table entry other than the six fetched in
			// this method is left as the base filled it.
			bc.Background = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\Background", bc.Background);
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\OuterBorder", bc.OuterBorder);
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\InnerBorder", bc.InnerBorder);
			bc.Arrow = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\Arrow", bc.Arrow);
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\ArrowShadow", bc.ArrowShadow);
			bc.Text = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\Text", bc.Text);

			bc.TopDownColors = new Color[2];
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\TopDownColors\\BackColor1", bc.TopDownColors[0]);
			bc.TopDownColors[bc.TopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\TopDownColors\\BackColor2", bc.TopDownColors[bc.TopDownColors.Length - 1]);

			bc.SelBorderColors = new Color[2];
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\SelBorderColors\\BackColor1", bc.SelBorderColors[0]);
			bc.SelBorderColors[bc.SelBorderColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\SelBorderColors\\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length - 1]);

			bc.LightTopDownColors = new Color[2];
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\LightTopDownColors\\BackColor1", bc.LightTopDownColors[0]);
			bc.LightTopDownColors[bc.LightTopDownColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Buttons\\Checked\\LightTopDownColors\\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length - 1]);

			bc.TopDownPositions = new float[] { 0, 1 };

			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + "Buttons\\Checked\\TopDownColors\\Background");

			if (!_themeProxy.IsTreeEmpty(_rootInternal + "Buttons\\Checked\\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + "Buttons\\Checked\\Border");

			if (_themeProxy.HasValue(_rootInternal + "Buttons\\Checked\\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + "Buttons\\Checked\\Corners");
		}

		/// <summary>
		/// Takes the menu colors from the base, overrides them from the Menu\ subtree and returns
		/// that same object. Each scalar color keeps its base value when its key is absent.
		/// </summary>
		protected override VsdOffice2007.MenuColors FillMenuColorTable()
		{
			VsdOffice2007.MenuColors mc = base.FillMenuColorTable();

			mc.Border = _themeProxy.GetColor(_rootInternal + "Menu\\Border", mc.Border);
			mc.ImageBarArea = _themeProxy.GetColor(_rootInternal + "Menu\\ImageBarArea", mc.ImageBarArea);
			mc.Separator = _themeProxy.GetColor(_rootInternal + "Menu\\Separator", mc.Separator);
			mc.CheckBorder = _themeProxy.GetColor(_rootInternal + "Menu\\CheckBorder", mc.CheckBorder);
			mc.CheckArea = _themeProxy.GetColor(_rootInternal + "Menu\\CheckArea", mc.CheckArea);
			mc.CheckMark = _themeProxy.GetColor(_rootInternal + "Menu\\CheckMark", mc.CheckMark);
			mc.ItemArea = _themeProxy.GetColor(_rootInternal + "Menu\\ItemArea", mc.ItemArea);
			mc.ItemText = _themeProxy.GetColor(_rootInternal + "Menu\\ItemText", mc.ItemText);
			mc.SubmenuArrow = _themeProxy.GetColor(_rootInternal + "Menu\\SubmenuArrow", mc.SubmenuArrow);
			mc.CaptionArea = _themeProxy.GetColor(_rootInternal + "Menu\\CaptionArea", mc.CaptionArea);
			mc.MainArea = _themeProxy.GetColor(_rootInternal + "Menu\\MainArea", mc.MainArea);
			mc.MainText = _themeProxy.GetColor(_rootInternal + "Menu\\MainText", mc.MainText);

			// The selected-item arrays are rebuilt with two slots, so each slot falls back to
			// Color.Empty rather than the base color.
			mc.SelItemBorder = new Color[2];
			mc.SelItemBorder[0] = _themeProxy.GetColor(_rootInternal + "Menu\\SelItemBorder\\BackColor1", mc.SelItemBorder[0]);
			mc.SelItemBorder[mc.SelItemBorder.Length - 1] = _themeProxy.GetColor(_rootInternal + "Menu\\SelItemBorder\\BackColor2", mc.SelItemBorder[mc.SelItemBorder.Length - 1]);

			mc.SelItemColors = new Color[2];
			mc.SelItemColors[0] = _themeProxy.GetColor(_rootInternal + "Menu\\SelItemColors\\BackColor1", mc.SelItemColors[0]);
			mc.SelItemColors[mc.SelItemColors.Length - 1] = _themeProxy.GetColor(_rootInternal + "Menu\\SelItemColors\\BackColor2", mc.SelItemColors[mc.SelItemColors.Length - 1]);

			// Stops at 0 and 1 place BackColor1 at the start and BackColor2 at the end of the
			// selected-item gradient.
			mc.SelItemPositions = new float[] { 0, 1 };

			return mc;
		}

		#region Private declarations

		/// <summary>
		/// Set by ApplyTheme from the constructor and read by every override below.
		/// </summary>
		CalviNixThemeProxy _themeProxy;
		/// <summary>
		/// _root is CalviNix\&lt;kind&gt;\ and _rootInternal appends Internal\; every key this
		/// class reads is built from _rootInternal.
		/// </summary>
		string _root, _rootInternal;
		VsdOffice2007.BtnColors _barColors;

		#endregion

		#region Common properties

		/// <summary>
		/// Built on first access and cached, so the theme overrides written by FillBtnColorTable
		/// stay on this one object for all later callers. The four-stop default gradient with
		/// positions 0, 0.38, 0.42 and 1 is replaced by two-stop arrays at 0 and 1 once
		/// FillBtnColorTable has run.
		/// </summary>
		public override VsdOffice2007.BtnColors BarColors
		{
			get
			{
				if (_barColors == null)
					_barColors = new VsdOffice2007.BtnColors(
						SolidColor(0x6593CF), SolidColor(0xD8E6F6), SolidColor(0x567DB1), SolidColor(0xEAF2F9),
						SolidColor(0x15428B),
						new Color[] { SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0xD4C5AD) },
						new Color[] { SolidColor(0xF5B06D), SolidColor(0xE89352), SolidColor(0xE17B2F), SolidColor(0xFCCF64) },
						new float[] { 0, 0.38f, 0.42f, 1 });

				return _barColors;
			}
		}

		/// <summary>
		/// Looked up on every access rather than cached, so the value tracks the current proxy and
		/// falls back to the base painter's DefaultBackColor when the key is absent.
		/// </summary>
		public override Color DefaultBackColor
		{
			get
			{
				return _themeProxy.GetColor(_rootInternal + "Common\\DefaultBackColor", base.DefaultBackColor);
			}
		}

		public override Color DefaultBackHiColor
		{
			get
			{
				return _themeProxy.GetColor(_rootInternal + "Common\\DefaultBackHiColor", base.DefaultBackHiColor);
			}
		}

		public override Color DefaultForeColor
		{
			get
			{
				return _themeProxy.GetColor(_rootInternal + "Common\\DefaultForeColor", base.DefaultForeColor);
			}
		}

		public override Color DefaultForeHiColor
		{
			get
			{
				return _themeProxy.GetColor(_rootInternal + "Common\\DefaultForeHiColor", base.DefaultForeHiColor);
			}
		}

		/// <summary>
		/// Reads Common\ForeDisColor and returns the base property's value when the theme lacks
		/// that key.
		/// </summary>
		public override Color ForeDisColor
		{
			get
			{
				return _themeProxy.GetColor(_rootInternal + "Common\\ForeDisColor", base.ForeDisColor);
			}
		}

		/// <summary>
		/// Follows the same per-access rule as the other Common colors. A theme that sets only
		/// DefaultBackColor still leaves NavBackColor coming from the base painter.
		/// </summary>
		public override Color NavBackColor
		{
			get
			{
				return _themeProxy.GetColor(_rootInternal + "Common\\NavBackColor", base.NavBackColor);
			}
		}
		#endregion
	}
}
