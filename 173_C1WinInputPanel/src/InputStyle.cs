/*
 * Builds and holds a themed set of drawing values for the input panel controls: brushes, colors,
 * numeric constants, flags, fonts and glyph images, each kept in its own set object that gets a
 * back-reference to this InputStyle. FillBrushes and FillColors derive the colors from a
 * ThemeColor and a ThemeLightness. InitializeSets adds the fixed constants, flags, font settings
 * and resource glyphs on top of them. A shared instance is created lazily under
 * InputUtil.InputLock using the static default theme, and UpdateInstance changes those defaults
 * and recolors the shared instance. BeginUpdate and EndUpdate keep a nesting counter, so a batch
 * of changes raises at most one StyleChanged, when the outermost block closes.
 */
namespace C1.Win.InputPanel
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;

    public class InputStyle : IDisposable
    {
        public readonly int Version = 1;

		/// <summary>
		/// Each set receives this instance in the constructor, and the sets are cleared in Dispose
		/// and Refresh. Until something fills them, the sets hold nothing.
		/// </summary>
		private StyleBrushSet _brushSet;
		private StyleColorSet _colorSet;
		private StyleConstSet _constSet;
		private StyleFlagSet _flagSet;
		private StyleFontSet _fontSet;
		private StyleGlyphSet _glyphSet;

		/// <summary>
		/// These are mutable statics rather than readonly, so other code in the assembly can
		/// reassign them for every style at once.
		/// </summary>
		internal static Color BorderDefaultColor = Color.FromArgb(139, 139, 139);
		internal static Color ErrorFrameDefaultColor = Color.Red;

		/// <summary>
		/// These defaults feed the first creation of Instance. UpdateInstance overwrites them, so
		/// calling it before the first access changes the theme that the shared instance starts
		/// with.
		/// </summary>
		internal static ThemeColor DefaultThemeColor = ThemeColor.Blue;
		internal static ThemeLightness DefaultThemeLightness = ThemeLightness.LightGray;

		/// <summary>
		/// This is the BeginUpdate nesting depth. While it is above zero, NotifyStyleChanged raises
		/// nothing. It only goes down through EndUpdate, which never takes it below zero.
		/// </summary>
		private int _updating;

		/// <summary>
		/// The sets start empty here, and nothing is filled. A style built with new stays empty
		/// until Refresh(..., false) runs InitializeSets; only the Instance getter fills its object
		/// automatically.
		/// </summary>
		public InputStyle()
		{
			_brushSet = new StyleBrushSet(this);
			_colorSet = new StyleColorSet(this);
			_constSet = new StyleConstSet(this);
			_flagSet = new StyleFlagSet(this);
			_fontSet = new StyleFontSet(this);
			_glyphSet = new StyleGlyphSet(this);
		}

        public void Dispose()
        {
			// The counter is set far above any realistic nesting, so no StyleChanged fires while
			// the sets are cleared or afterwards. A later EndUpdate only decrements it by one.
			// ConstSet and FlagSet are left as they are.
			_updating = 1000000;
            _brushSet.Clear();
            _colorSet.Clear();
            _fontSet.Clear();
            _glyphSet.Clear();
        }

		public StyleBrushSet BrushSet
		{
			get { return _brushSet; }
		}

		public StyleColorSet ColorSet
		{
			get { return _colorSet; }
		}

		public StyleConstSet ConstSet
		{
			get { return _constSet; }
		}

		public StyleFlagSet FlagSet
		{
			get { return _flagSet; }
		}

		public StyleFontSet FontSet
		{
			get { return _fontSet; }
		}

		public StyleGlyphSet GlyphSet
		{
			get { return _glyphSet; }
		}

        // === Events =====================================================================

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler StyleChanged;

		// === Operations =====================================================================

		public void BeginUpdate()
		{
			// Calls may nest, and each one must be paired with an EndUpdate for the event to fire
			// again.
			_updating++;
		}

		public void EndUpdate()
		{
			// Inner blocks only unwind, with no event. For example, at depth 2 this drops the
			// count to 1 and returns, and the next call at depth 1 takes the path below.
			if (_updating > 1)
			{
				_updating--;
				return;
			}

			// Closing the outermost block resets the depth to zero and raises one StyleChanged,
			// even if nothing changed inside the block. An unmatched EndUpdate at depth 0 does
			// nothing.
			if (_updating != 0)
			{
				_updating = 0;
				NotifyStyleChanged();
			}
		}

		// === Updating ===

        internal void NotifyStyleChanged()
        {
            // A notification made inside an update block is dropped, not queued. The single event
            // from the outermost EndUpdate stands in for all changes made during the block.
            bool suspended = _updating > 0;
            if (!suspended && StyleChanged != null)
                StyleChanged(this, EventArgs.Empty);
        }

		// === Singleton operations =====================================================================

		private static InputStyle _instance;

		public static InputStyle Instance
		{
			get
			{
				// The null check and the creation share the lock, so concurrent first accesses
				// build only one instance. UpdateInstance takes the same lock, so its default
				// theme cannot change halfway through creation.
				lock (InputUtil.InputLock)
				{
					if (_instance == null)
					{
						_instance = new InputStyle();
						// Filling the sets inside an update block means creation ends in exactly
						// one StyleChanged, raised by the EndUpdate that follows.
						_instance.BeginUpdate();
						_instance.InitializeSets(DefaultThemeColor, DefaultThemeLightness);
						_instance.EndUpdate();
					}
				}

				return _instance;
			}
		}

		/// <summary>
		/// Only the brush and color sets of an existing instance are rebuilt. Constants, flags,
		/// fonts and glyphs keep their values because updateColorsOnly is passed as true.
		/// </summary>
		public static void UpdateInstance(ThemeColor themeColor, ThemeLightness themeLightness)
		{
			lock (InputUtil.InputLock)
			{
				DefaultThemeColor = themeColor;
				DefaultThemeLightness = themeLightness;

				if (_instance != null)
					_instance.Refresh(themeColor, themeLightness, true);
			}
		}

		/// <summary>
		/// The whole rebuild runs inside one update block. Called at depth 0, it raises a single
		/// StyleChanged at the end. Called inside an outer BeginUpdate, the event waits for that
		/// outer block to close.
		/// </summary>
		public void Refresh(ThemeColor themeColor, ThemeLightness themeLightness, bool updateColorsOnly)
		{
			BeginUpdate();

			// Brushes and colors are cleared in both branches, so a key that the new theme does
			// not set will not keep its old value.
			BrushSet.Clear();
			ColorSet.Clear();

			if (updateColorsOnly)
			{
				FillBrushes(themeColor, themeLightness);
				FillColors(themeColor, themeLightness);
			}
			else
			{
				// FlagSet is not cleared. InitializeSets overwrites the seven flags it sets, and
				// any other flag keeps its current value.
				ConstSet.Clear();
				FontSet.Clear();
				GlyphSet.Clear();
				InitializeSets(themeColor, themeLightness);
			}

			EndUpdate();
		}

		/// <summary>
		/// The callers place this inside an update block, so the many assignments below end up as
		/// one StyleChanged.
		/// </summary>
		private void InitializeSets(ThemeColor themeColor, ThemeLightness themeLightness)
		{
			FillBrushes(themeColor, themeLightness);
			FillColors(themeColor, themeLightness);

			FlagSet[StyleFlag.TooltipBorder] = true;
			FlagSet[StyleFlag.TooltipShadow] = false;
			FlagSet[StyleFlag.TooltipRoundedCorners] = false;
			FlagSet[StyleFlag.TooltipUseFading] = false;

			FlagSet[StyleFlag.TextFontPadding] = false;
			FlagSet[StyleFlag.HeaderTextFontPadding] = false;
			FlagSet[StyleFlag.MenuHeaderFontPadding] = false;

			ConstSet[StyleConst.CheckBoxSize] = 13;
			ConstSet[StyleConst.RadioBoxSize] = 13;
			ConstSet[StyleConst.RadioMarkSize] = 7;
			ConstSet[StyleConst.NavigatorSeparatorWidth] = 4;
			ConstSet[StyleConst.ProgressBarPadding] = 2;

			ConstSet[StyleConst.TrackBarThumbWidth] = 5;
			ConstSet[StyleConst.TrackBarThumbHeight] = 13;
			ConstSet[StyleConst.TrackBarTickWidth] = 1;
			ConstSet[StyleConst.TrackBarTickHeight] = 5;
			ConstSet[StyleConst.GripPanelHeight] = 7;
			ConstSet[StyleConst.StackScrollButtonHeight] = 12;

			ConstSet[StyleConst.MenuSeparatorLeftPadding] = 28;
			ConstSet[StyleConst.TooltipGradient] = 0;

			FontSet[StyleFont.Text].MaxSize = 12;
			FontSet[StyleFont.HeaderText].Bold = true;
			FontSet[StyleFont.MenuHeader].Bold = true;
			FontSet[StyleFont.Tooltip].Italic = false;

			// Every StyleGlyph value except None is loaded from an embedded resource whose name is
			// built from the enum name. A member named Foo, for example, loads
			// "Office2013.Foo.png". Adding an enum member therefore needs a matching resource.
			foreach (StyleGlyph glyph in Enum.GetValues(typeof(StyleGlyph)))
			{
				if (glyph != StyleGlyph.None)
					GlyphSet.Update(glyph, InputUtil.GetImageFromResource(string.Format("Office2013.{0}.png", glyph)), true);
			}
		}

		private void FillBrushes(ThemeColor themeColor, ThemeLightness lightness)
		{
		    // Button and ButtonDisabled are set explicitly to Color.Empty rather than left unset.
		    BrushSet.SetColor(StyleBrush.Button, Color.Empty);
		    BrushSet.SetColor(StyleBrush.ButtonDisabled, Color.Empty);

			BrushSet.SetColor(StyleBrush.CheckBox, Color.FromArgb(255, 253, 253, 253));
			BrushSet.SetColor(StyleBrush.CheckBoxDisabled, Color.FromArgb(255, 225, 225, 225));
			BrushSet.SetColor(StyleBrush.ProgressBarDisabled, Color.FromArgb(255, 198, 198, 198));
			BrushSet.SetColor(StyleBrush.MenuHeader, Color.FromArgb(255, 238, 238, 238));
            BrushSet.SetColor(StyleBrush.CalendarHeader, Color.FromArgb(255, 235, 235, 235));
			BrushSet.SetColor(StyleBrush.ScrollBarThumb, Color.White);
			BrushSet.SetColor(StyleBrush.ScrollBarButton, Color.White);
			BrushSet.SetColor(StyleBrush.ScrollBarButtonDisabled, Color.FromArgb(255, 240, 240, 240));
			
			// The accents stay Color.Empty for any ThemeColor that no case matches. In that case
			// MenuHot and MenuCheckBox are also never set, and after Refresh they stay absent.
			Color hotAccent = Color.Empty;
			Color pressedAccent = Color.Empty;
			Color normalAccent = Color.Empty;

			// In every case, MenuHot gets the same value as hotAccent. For example, Blue gives
			// (213, 225, 242) to ButtonHot, CalendarHotDay and MenuHot. Editing one without the
			// other makes them differ.
			switch (themeColor)
			{
				case ThemeColor.Azure:
					hotAccent = Color.FromArgb(255, 205, 230, 247);
					pressedAccent = Color.FromArgb(255, 146, 192, 224);
					normalAccent = Color.FromArgb(255, 177, 214, 240);
					BrushSet.SetColor(StyleBrush.MenuHot, Color.FromArgb(255, 205, 230, 247));
					BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 230, 242, 250));
					break;
				case ThemeColor.Blue:
					hotAccent = Color.FromArgb(255, 213, 225, 242);
					pressedAccent = Color.FromArgb(255, 163, 189, 227);
					normalAccent = Color.FromArgb(255, 194, 213, 242);
					BrushSet.SetColor(StyleBrush.MenuHot, Color.FromArgb(255, 213, 225, 242));
					BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 230, 238, 250));
					break;
				case ThemeColor.Green:
					hotAccent = Color.FromArgb(255, 211, 240, 224);
					pressedAccent = Color.FromArgb(255, 134, 191, 160);
					normalAccent = Color.FromArgb(255, 159, 213, 183);
					BrushSet.SetColor(StyleBrush.MenuHot, Color.FromArgb(255, 211, 240, 224));
					BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 233, 245, 238));
					break;
				case ThemeColor.Orange:
					hotAccent = Color.FromArgb(255, 252, 228, 220);
					pressedAccent = Color.FromArgb(255, 245, 186, 157);
					normalAccent = Color.FromArgb(255, 252, 205, 182);
					BrushSet.SetColor(StyleBrush.MenuHot, Color.FromArgb(255, 252, 228, 220));
					BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 252, 240, 237));
					break;
				case ThemeColor.Orchid:
					hotAccent = Color.FromArgb(255, 240, 218, 238);
					pressedAccent = Color.FromArgb(255, 212, 169, 209);
					normalAccent = Color.FromArgb(255, 224, 191, 222);
					BrushSet.SetColor(StyleBrush.MenuHot, Color.FromArgb(255, 240, 218, 238));
					BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 247, 237, 247));
					break;
				case ThemeColor.Red:
					hotAccent = Color.FromArgb(255, 250, 220, 221);
					pressedAccent = Color.FromArgb(255, 247, 168, 171);
					normalAccent = Color.FromArgb(255, 252, 194, 196);
					BrushSet.SetColor(StyleBrush.MenuHot, Color.FromArgb(255, 250, 220, 221));
					BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 252, 240, 240));
					break;
				case ThemeColor.Teal:
					hotAccent = Color.FromArgb(255, 211, 240, 236);
					pressedAccent = Color.FromArgb(255, 124, 186, 178);
					normalAccent = Color.FromArgb(255, 151, 204, 198);
					BrushSet.SetColor(StyleBrush.MenuHot, Color.FromArgb(255, 211, 240, 236));
					BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 233, 245, 243));
					break;
				case ThemeColor.Violet:
					hotAccent = Color.FromArgb(255, 234, 220, 242);
					pressedAccent = Color.FromArgb(255, 195, 169, 212);
					normalAccent = Color.FromArgb(255, 211, 191, 224);
					BrushSet.SetColor(StyleBrush.MenuHot, Color.FromArgb(255, 234, 220, 242));
					BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 244, 237, 247));
					break;
			}

            // The three accents are shared: hot, pressed and toggled buttons reuse them, as do the
            // hot, pressed and toggled calendar days. MenuPressed also reuses the pressed accent.
            BrushSet.SetColor(StyleBrush.ButtonHot, hotAccent);
            BrushSet.SetColor(StyleBrush.ButtonPressed, pressedAccent);
            BrushSet.SetColor(StyleBrush.ButtonToggled, normalAccent);
            BrushSet.SetColor(StyleBrush.CalendarHotDay, hotAccent);
            BrushSet.SetColor(StyleBrush.CalendarPressedDay, pressedAccent);
            BrushSet.SetColor(StyleBrush.CalendarToggledDay, normalAccent);
			BrushSet.SetColor(StyleBrush.MenuPressed, pressedAccent);

			// The progress bar color depends on both inputs. DarkGray uses one fixed color for
			// every theme, while LightGray and White pick it per theme. If the lightness matches
			// no branch, the color stays Color.Empty, and Panel, GroupHeader and the scroll bar
			// state brushes are not set.
			Color pb = Color.Empty;
			if (lightness == ThemeLightness.DarkGray)
			{
				BrushSet.SetColor(StyleBrush.Panel, Color.FromArgb(255, 243, 243, 243));
				BrushSet.SetColor(StyleBrush.GroupHeader, Color.FromArgb(255, 171, 171, 171));
				BrushSet.SetColor(StyleBrush.ScrollBarThumbHot, Color.White);
				BrushSet.SetColor(StyleBrush.ScrollBarThumbPressed, Color.FromArgb(255, 225, 225, 225));
				BrushSet.SetColor(StyleBrush.ScrollBarButtonHot, Color.White);
				BrushSet.SetColor(StyleBrush.ScrollBarButtonPressed, Color.FromArgb(255, 243, 243, 243));
				BrushSet.SetColor(StyleBrush.ScrollBarTrack, Color.FromArgb(255, 214, 214, 214));
				pb = Color.FromArgb(255, 51, 51, 51);
			}
			else if (lightness == ThemeLightness.LightGray)
			{
				BrushSet.SetColor(StyleBrush.Panel, Color.FromArgb(255, 250, 250, 250));
				BrushSet.SetColor(StyleBrush.GroupHeader, Color.FromArgb(255, 198, 198, 198));
				BrushSet.SetColor(StyleBrush.ScrollBarThumbHot, Color.White);
				BrushSet.SetColor(StyleBrush.ScrollBarThumbPressed, Color.FromArgb(255, 225, 225, 225));
				BrushSet.SetColor(StyleBrush.ScrollBarButtonHot, Color.White);
				BrushSet.SetColor(StyleBrush.ScrollBarButtonPressed, Color.FromArgb(255, 225, 225, 225));
				BrushSet.SetColor(StyleBrush.ScrollBarTrack, Color.FromArgb(255, 230, 230, 230));
				switch (themeColor)
				{
					case ThemeColor.Azure: pb = Color.FromArgb(255, 0, 103, 176); break;
					// Each LightGray value here equals arrowPressed for the same theme in
					// FillColors. Blue, for example, is (25, 71, 138) in both places.
					case ThemeColor.Blue: pb = Color.FromArgb(255, 25, 71, 138); break;
					case ThemeColor.Green: pb = Color.FromArgb(255, 10, 99, 50); break;
					case ThemeColor.Orange: pb = Color.FromArgb(255, 184, 59, 29); break;
					case ThemeColor.Orchid: pb = Color.FromArgb(255, 108, 47, 104); break;
					case ThemeColor.Red: pb = Color.FromArgb(255, 145, 44, 47); break;
					case ThemeColor.Teal: pb = Color.FromArgb(255, 35, 100, 92); break;
					case ThemeColor.Violet: pb = Color.FromArgb(255, 88, 46, 115); break;
				}
			}
			else if (lightness == ThemeLightness.White)
			{
				BrushSet.SetColor(StyleBrush.Panel, Color.White);
				BrushSet.SetColor(StyleBrush.GroupHeader, Color.FromArgb(255, 225, 225, 225));
				BrushSet.SetColor(StyleBrush.ScrollBarThumbHot, Color.FromArgb(255, 240, 240, 240));
				BrushSet.SetColor(StyleBrush.ScrollBarThumbPressed, Color.FromArgb(255, 240, 240, 240));
				BrushSet.SetColor(StyleBrush.ScrollBarButtonHot, Color.FromArgb(255, 240, 240, 240));
				BrushSet.SetColor(StyleBrush.ScrollBarButtonPressed, Color.FromArgb(255, 240, 240, 240));
				BrushSet.SetColor(StyleBrush.ScrollBarTrack, Color.FromArgb(255, 243, 243, 243));
				switch (themeColor)
				{
					case ThemeColor.Azure: pb = Color.FromArgb(255, 0, 114, 198); break;
					case ThemeColor.Blue: pb = Color.FromArgb(255, 43, 87, 154); break;
					case ThemeColor.Green: pb = Color.FromArgb(255, 33, 115, 70); break;
					case ThemeColor.Orange: pb = Color.FromArgb(255, 210, 71, 38); break;
					case ThemeColor.Orchid: pb = Color.FromArgb(255, 128, 57, 123); break;
					case ThemeColor.Red: pb = Color.FromArgb(255, 164, 55, 58); break;
					case ThemeColor.Teal: pb = Color.FromArgb(255, 7, 117, 104); break;
					case ThemeColor.Violet: pb = Color.FromArgb(255, 106, 56, 137); break;
				}
			}

            BrushSet.SetColor(StyleBrush.ProgressBar, pb);
        }

		/// <summary>
		/// Fixed colors are set first, then colors that depend on the theme color, then colors that
		/// depend on the lightness. Shared locals keep related keys identical, so changing one
		/// local changes every key it is assigned to.
		/// </summary>
		private void FillColors(ThemeColor themeColor, ThemeLightness lightness)
		{
			ColorSet[StyleColor.DropDownBackground] = Color.White;
			ColorSet[StyleColor.MenuSeparator] = Color.FromArgb(255, 224, 227, 230);
			ColorSet[StyleColor.MenuHeaderText] = Color.FromArgb(255, 119, 119, 119);

			Color c94 = Color.FromArgb(255, 94, 94, 94);

			ColorSet[StyleColor.MenuText] = c94;
			ColorSet[StyleColor.MenuHotText] = c94;
			ColorSet[StyleColor.MenuPressedText] = c94;
			ColorSet[StyleColor.CalendarText] = c94;
			ColorSet[StyleColor.MenuCheckMark] = c94;
            ColorSet[StyleColor.TooltipBackground] = Color.White;
			ColorSet[StyleColor.TooltipBorder] = Color.FromArgb(255, 190, 190, 190);
			ColorSet[StyleColor.TooltipText] = Color.FromArgb(255, 93, 93, 93);
			ColorSet[StyleColor.DayTodayBorder] = Color.FromArgb(255, 239, 72, 16);
			ColorSet[StyleColor.BoxDisabledBackground] = Color.FromArgb(255, 253, 253, 253);
			ColorSet[StyleColor.BoxBackground] = Color.White;

			Color c225 = Color.FromArgb(255, 225, 225, 225);

			ColorSet[StyleColor.ButtonDisabledBorder] = c225;
			ColorSet[StyleColor.BoxDisabledBorder] = c225;
			ColorSet[StyleColor.ProgressBarDisabledBorder] = c225;

			Color c171 = Color.FromArgb(255, 171, 171, 171);

			ColorSet[StyleColor.ButtonBorder] = c171;
			ColorSet[StyleColor.BoxBorder] = c171;
			ColorSet[StyleColor.ButtonBoxBorder] = c171;
			ColorSet[StyleColor.ProgressBarBorder] = c171;

			Color c177 = Color.FromArgb(255, 177, 177, 177);

			ColorSet[StyleColor.BoxDisabledText] = c177;
			ColorSet[StyleColor.MenuDisabledText] = c177;
			ColorSet[StyleColor.CalendarTextInactive] = c177;
			ColorSet[StyleColor.BoxText] = Color.Black;
			ColorSet[StyleColor.DropDownArrowDisabled] = Color.FromArgb(255, 198, 198, 198);
			ColorSet[StyleColor.DropDownArrowHot] = Color.FromArgb(255, 68, 68, 68);
			ColorSet[StyleColor.DropDownArrowPressed] = Color.FromArgb(255, 68, 68, 68);
			ColorSet[StyleColor.DropDownArrow] = Color.FromArgb(255, 119, 119, 119);
			ColorSet[StyleColor.MenuResizeGripper] = Color.FromArgb(255, 181, 190, 199);
			ColorSet[StyleColor.CheckMarkDisabled] = Color.FromArgb(255, 188, 188, 188);
			ColorSet[StyleColor.CheckMarkHot] = Color.FromArgb(255, 57, 60, 65);
			ColorSet[StyleColor.CheckMarkPressed] = Color.Black;
			ColorSet[StyleColor.CheckMark] = Color.FromArgb(255, 125, 125, 125);

			Color c152 = Color.FromArgb(255, 152, 152, 152);

			ColorSet[StyleColor.DisabledText] = c152;
			ColorSet[StyleColor.ButtonDisabledText] = c152;
			ColorSet[StyleColor.HeaderDisabledText] = c152;

			// This holds the same value as c171 but is kept as a separate local. The scroll bar
			// borders can therefore be changed without touching the button and box borders.
			Color c171b = Color.FromArgb(255, 171, 171, 171);

			ColorSet[StyleColor.ScrollBarThumbBorder] = c171b;
			ColorSet[StyleColor.ScrollBarButtonBorder] = c171b;
			ColorSet[StyleColor.ScrollBarButtonDisabledBorder] = c171b;

			Color c119 = Color.FromArgb(255, 119, 119, 119);

			ColorSet[StyleColor.ScrollBarThumbPressedBorder] = c119;
			ColorSet[StyleColor.ScrollBarButtonPressedBorder] = c119;

			Color hotBrd = Color.Empty;
			Color pressedBrd = Color.Empty;
			Color arrowPressed = Color.Empty;

			Color hotFrm = Color.Empty;
			Color disabledArrow = Color.Empty;
			Color baseArrow = Color.Empty;
			Color baseGlyph = Color.Empty;

			// For every theme, hotFrm equals pressedAccent from FillBrushes, and arrowPressed
			// equals the LightGray progress bar color. For Azure, hotFrm and pressedAccent are
			// both (146, 192, 224), and arrowPressed and the progress bar are both (0, 103, 176).
			// An unmatched theme leaves all three values Color.Empty.
			switch (themeColor)
			{
				case ThemeColor.Azure:
					hotFrm = Color.FromArgb(255, 146, 192, 224);
					hotBrd = Color.FromArgb(255, 42, 141, 212);
					arrowPressed = Color.FromArgb(255, 0, 103, 176);
					break;
				case ThemeColor.Blue:
					hotFrm = Color.FromArgb(255, 163, 189, 227);
					hotBrd = Color.FromArgb(255, 62, 109, 181);
					arrowPressed = Color.FromArgb(255, 25, 71, 138);
					break;
				case ThemeColor.Green:
					hotFrm = Color.FromArgb(255, 134, 191, 160);
					hotBrd = Color.FromArgb(255, 67, 148, 103);
					arrowPressed = Color.FromArgb(255, 10, 99, 50);
					break;
				case ThemeColor.Orange:
					hotFrm = Color.FromArgb(255, 245, 186, 157);
					hotBrd = Color.FromArgb(255, 240, 98, 62);
					arrowPressed = Color.FromArgb(255, 184, 59, 29);
					break;
				case ThemeColor.Orchid:
					hotFrm = Color.FromArgb(255, 212, 169, 209);
					hotBrd = Color.FromArgb(255, 163, 86, 158);
					arrowPressed = Color.FromArgb(255, 108, 47, 104);
					break;
				case ThemeColor.Red:
					hotFrm = Color.FromArgb(255, 247, 168, 171);
					hotBrd = Color.FromArgb(255, 199, 86, 89);
					arrowPressed = Color.FromArgb(255, 145, 44, 47);
					break;
				case ThemeColor.Teal:
					hotFrm = Color.FromArgb(255, 124, 186, 178);
					hotBrd = Color.FromArgb(255, 62, 148, 138);
					arrowPressed = Color.FromArgb(255, 35, 100, 92);
					break;
				case ThemeColor.Violet:
					hotFrm = Color.FromArgb(255, 195, 169, 212);
					hotBrd = Color.FromArgb(255, 134, 83, 165);
					arrowPressed = Color.FromArgb(255, 88, 46, 115);
					break;
			}

            // If the lightness matches no branch, the four locals stay Color.Empty, and
            // ItemSeparator and DropDownBorder are not set.
            if (lightness == ThemeLightness.DarkGray)
			{
				baseGlyph = Color.FromArgb(255, 38, 38, 38);
				disabledArrow = Color.FromArgb(255, 198, 198, 198);
				baseArrow = Color.FromArgb(255, 119, 119, 119);
				pressedBrd = Color.FromArgb(255, 119, 119, 119);
				ColorSet[StyleColor.ItemSeparator] = Color.FromArgb(255, 171, 171, 171);
				ColorSet[StyleColor.DropDownBorder] = Color.FromArgb(255, 171, 171, 171);
			}
			else if (lightness == ThemeLightness.LightGray)
			{
				baseGlyph = Color.FromArgb(255, 68, 68, 68);
				disabledArrow = Color.FromArgb(255, 171, 171, 171);
				baseArrow = Color.FromArgb(255, 94, 94, 94);
				pressedBrd = Color.FromArgb(255, 119, 119, 119);
				ColorSet[StyleColor.ItemSeparator] = Color.FromArgb(255, 198, 198, 198);
				ColorSet[StyleColor.DropDownBorder] = Color.FromArgb(255, 198, 198, 198);
			}
			else if (lightness == ThemeLightness.White)
			{
				baseGlyph = Color.FromArgb(255, 68, 68, 68);
				disabledArrow = Color.FromArgb(255, 198, 198, 198);
				baseArrow = Color.FromArgb(255, 119, 119, 119);
				pressedBrd = Color.FromArgb(255, 171, 171, 171);
				ColorSet[StyleColor.ItemSeparator] = Color.FromArgb(255, 225, 225, 225);
				ColorSet[StyleColor.DropDownBorder] = Color.FromArgb(255, 212, 212, 212);
			}

			// baseGlyph supplies the text color for plain, header, calendar header and every
			// button state. Blue with LightGray, for example, gives (68, 68, 68) to all seven
			// keys.
			ColorSet[StyleColor.Text] = baseGlyph;
			ColorSet[StyleColor.HeaderText] = baseGlyph;
			ColorSet[StyleColor.CalendarHeaderText] = baseGlyph;
			ColorSet[StyleColor.ButtonText] = baseGlyph;
			ColorSet[StyleColor.ButtonHotText] = baseGlyph;
			ColorSet[StyleColor.ButtonPressedText] = baseGlyph;
			ColorSet[StyleColor.ButtonToggledText] = baseGlyph;

			ColorSet[StyleColor.ButtonHotBorder] = hotFrm;
			ColorSet[StyleColor.BoxHotBorder] = hotFrm;
			ColorSet[StyleColor.ButtonBoxHotBorder] = hotFrm;
			ColorSet[StyleColor.CalendarHotToggledBorder] = hotFrm;
			ColorSet[StyleColor.MenuCheckBoxBorder] = hotFrm;
			ColorSet[StyleColor.ButtonPressedBorder] = hotBrd;
			ColorSet[StyleColor.HeaderGlyph] = baseArrow;
			ColorSet[StyleColor.HeaderGlyphDisabled] = disabledArrow;
			ColorSet[StyleColor.SubmenuArrow] = baseArrow;
			ColorSet[StyleColor.DisabledSubmenuArrow] = disabledArrow;
			ColorSet[StyleColor.HotSubmenuArrow] = hotBrd;
			ColorSet[StyleColor.PressedSubmenuArrow] = arrowPressed;
			ColorSet[StyleColor.StackScrollArrow] = baseArrow;
			ColorSet[StyleColor.StackScrollHotArrow] = hotBrd;
			// pressedBrd is the value used for the hot borders of scroll bar buttons and thumbs,
			// while the pressed scroll bar borders were set earlier from c119.
			ColorSet[StyleColor.ScrollBarButtonHotBorder] = pressedBrd;
			ColorSet[StyleColor.ScrollBarThumbHotBorder] = pressedBrd;
			ColorSet[StyleColor.ScrollBarArrow] = baseArrow;
			ColorSet[StyleColor.ScrollBarArrowDisabled] = disabledArrow;
			ColorSet[StyleColor.TrackBarGlyph] = baseArrow;
			ColorSet[StyleColor.TrackBarGlyphDisabled] = disabledArrow;
			ColorSet[StyleColor.TrackBarGlyphHot] = hotBrd;
			ColorSet[StyleColor.TrackBarGlyphPressed] = arrowPressed;
			ColorSet[StyleColor.TrackBarSlider] = baseArrow;
			ColorSet[StyleColor.TrackBarSliderDisabled] = disabledArrow;
			ColorSet[StyleColor.CalendarArrowGlyph] = baseArrow;
			ColorSet[StyleColor.CalendarArrowGlyphHot] = hotBrd;
			ColorSet[StyleColor.CalendarArrowGlyphPressed] = arrowPressed;
		}
    }
}
