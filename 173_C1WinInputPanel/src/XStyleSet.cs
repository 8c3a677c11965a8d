/*
 * Builds and holds the layout and paint styles of a GaldaZoPanel in five arrays: core, element,
 * drop-down, calendar and menu. Each array is indexed by the integer value of a matching enum.
 * UpdateStyles rebuilds the styles from the panel's current input style, font and font zoom
 * factor, and stores each one through a typed indexer that also gives the style its enum
 * constant's name. The Zoom helpers forward to the owning panel, so code holding only this set can
 * scale sizes, padding and spacing. Until UpdateStyles has run once, the indexer getters and
 * InputStyle return null.
 */
using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.InputPanel
{
	// Container of styles used in the input panel
	internal class XStyleSet
	{
		/// <summary>
		/// Owning panel. The zoom helpers, FontZoomFactor and UpdateStyles all read from it, and
		/// the constructor stores it without checking it.
		/// </summary>
		private GaldaZoPanel _inputPanel;
		/// <summary>
		/// Input style captured by the last UpdateStyles call. It stays null before the first call.
		/// </summary>
		private InputStyle _inputStyle;
		/// <summary>
		/// Slot i of each array holds the style for the enum constant whose integer value is i. The
		/// lengths come from the static name tables, so a constant only has a slot when its enum's
		/// values run 0..n-1.
		/// </summary>
		private Style[] _coreStyles;
		private Style[] _elementStyles;
		private Style[] _dropDownStyles;
		private Style[] _calendarStyles;
		private Style[] _menuStyles;

		/// <summary>
		/// Only sizes the five arrays, leaving every slot null until UpdateStyles fills it. The
		/// static name tables are already set when this runs, because reading their lengths
		/// triggers the static field initialisers first.
		/// </summary>
		internal XStyleSet(GaldaZoPanel inputPanel)
		{
			_inputPanel = inputPanel;
			_coreStyles = new Style[_coreStyleNames.Length];
			_elementStyles = new Style[_elementStyleNames.Length];
			_dropDownStyles = new Style[_dropDownStyleNames.Length];
			_calendarStyles = new Style[_calendarStyleNames.Length];
			_menuStyles = new Style[_menuStyleNames.Length];
		}

		/// <summary>
		/// The cast to int is the array index, so a constant whose value lies outside 0..length-1
		/// throws IndexOutOfRangeException on both get and set.
		/// </summary>
		internal Style this[XCoreStyles styleElement]
		{
			get
			{
				return _coreStyles[(int)styleElement];
			}
			set
			{
				int i = (int)styleElement;
				// Writes the enum constant's name onto the incoming style before storing it, so a
				// null value throws here and any name the style already had is replaced.
				// Enum.GetNames orders names by value, so a constant with value 0 gets the first
				// name.
				value.Name = _coreStyleNames[i];
				_coreStyles[i] = value;
			}
		}

		/// <summary>
		/// Same name-then-store rule as the core indexer, applied to the element array and its name
		/// table.
		/// </summary>
		internal Style this[XElementStyles styleElement]
		{
			get
			{
				return _elementStyles[(int)styleElement];
			}
			set
			{
				int i = (int)styleElement;
				value.Name = _elementStyleNames[i];
				_elementStyles[i] = value;
			}
		}

		/// <summary>
		/// Same name-then-store rule as the core indexer, applied to the drop-down array and its
		/// name table.
		/// </summary>
		internal Style this[XDropDownStyles styleElement]
		{
			get
			{
				return _dropDownStyles[(int)styleElement];
			}
			set
			{
				int i = (int)styleElement;
				value.Name = _dropDownStyleNames[i];
				_dropDownStyles[i] = value;
			}
		}

		/// <summary>
		/// Same name-then-store rule as the core indexer, applied to the calendar array and its
		/// name table.
		/// </summary>
		internal Style this[XCalendarStyles styleElement]
		{
			get
			{
				return _calendarStyles[(int)styleElement];
			}
			set
			{
				int i = (int)styleElement;
				value.Name = _calendarStyleNames[i];
				_calendarStyles[i] = value;
			}
		}

		/// <summary>
		/// Same name-then-store rule as the core indexer, applied to the menu array and its name
		/// table.
		/// </summary>
		internal Style this[XMenuStyles styleElement]
		{
			get
			{
				return _menuStyles[(int)styleElement];
			}
			set
			{
				int i = (int)styleElement;
				value.Name = _menuStyleNames[i];
				_menuStyles[i] = value;
			}
		}

		internal GaldaZoPanel InputPanel
		{
			get
			{
				return _inputPanel;
			}
		}

		/// <summary>
		/// Null before UpdateStyles has run. Afterwards it is the input style the current styles
		/// were built from, not a live read of the panel's property.
		/// </summary>
		internal InputStyle InputStyle
		{
			get
			{
				return _inputStyle;
			}
		}

		/// <summary>
		/// Read from the panel on every call, unlike the fonts that UpdateStyles resolves once and
		/// stores in styles.
		/// </summary>
		internal float FontZoomFactor
		{
			get
			{
				return _inputPanel.FontZoomFactor;
			}
		}

		/// <summary>
		/// Pure pass-through to the panel. This helper and the overloads below let style-building
		/// code scale a value through the set alone.
		/// </summary>
		internal int Zoom(int n)
		{
			return _inputPanel.Zoom(n);
		}

		internal Size ZoomSize(int width, int height)
		{
			return _inputPanel.ZoomSize(width, height);
		}

		internal Size ZoomSize(Size size)
		{
			return _inputPanel.ZoomSize(size);
		}

		/// <summary>
		/// The one-, two- and four-argument overloads forward their arguments unchanged.
		/// UpdateStyles calls the two-argument form as (leftRight, topBottom), for example
		/// ZoomThick(2, 4) on the menu dock panel.
		/// </summary>
		internal Thickness ZoomThick(int width)
		{
			return _inputPanel.ZoomThick(width);
		}

		internal Thickness ZoomThick(int leftRight, int topBottom)
		{
			return _inputPanel.ZoomThick(leftRight, topBottom);
		}

		internal Thickness ZoomThick(int left, int top, int right, int bottom)
		{
			return _inputPanel.ZoomThick(left, top, right, bottom);
		}

		/// <summary>
		/// Unpacks a WinForms Padding in left, top, right, bottom order into the four-argument
		/// zoom, so every side goes through the panel's scaling.
		/// </summary>
		internal Thickness ZoomThick(System.Windows.Forms.Padding padding)
		{
			return _inputPanel.ZoomThick(padding.Left, padding.Top, padding.Right, padding.Bottom);
		}

		// Update
		internal void UpdateStyles()
		{
			// Reset styles.

			InputStyle inputStyle = _inputPanel.InputStyle;
			// Color set reused for the item-separator and menu-separator brush providers further
			// down.
			StyleColorSet itemColorSet = inputStyle.ColorSet;

			// Recorded so InputStyle reports the input style that this round of styles was built
			// from.
			_inputStyle = inputStyle;

			// Cache.

			Font baseFont = _inputPanel.Font;
			// The text font is resolved once from the panel's base font and current zoom factor,
			// then shared by every text-bearing style below. The header and menu-header styles
			// resolve their own fonts from separate font entries and padding flags instead.
			Font textFont = inputStyle.FontSet[StyleFont.Text].GetFont(baseFont, _inputPanel.FontZoomFactor);
			// Padding flag that goes with textFont. It is copied to each style below that sets
			// FontPadding together with textFont.
			bool textFontPadding = inputStyle.FlagSet[StyleFlag.TextFontPadding];

			// Core styles.

			DynamicStyle dyn;

			// Each style follows the same sequence: it is built with a reference to this set,
			// stored through the indexer (which names it), and only then passed to Freeze. Several
			// styles below are never frozen by this method, such as outerText, boxElem and most of
			// the paddings on buttons and text.
			Style spreadContents = new Style(this);
			spreadContents.HorizontalAlignment = Alignment.Stretch;
			spreadContents.VerticalAlignment = Alignment.Stretch;
			this[XCoreStyles.SpreadContents] = spreadContents;
			// Styles with no colour or border of their own are frozen with DynamicStyle.Empty.
			// Styles that need a brush, fore color or border are frozen with a DynamicStyle that
			// is filled in first.
			spreadContents.Freeze(DynamicStyle.Empty);

			Style middleAlignedContents = new Style(this);
			middleAlignedContents.HorizontalAlignment = Alignment.Stretch;
			middleAlignedContents.VerticalAlignment = Alignment.Center;
			this[XCoreStyles.MiddleAlignedContents] = middleAlignedContents;
			middleAlignedContents.Freeze(DynamicStyle.Empty);

			Style topAlignedContents = new Style(this);
			topAlignedContents.HorizontalAlignment = Alignment.Stretch;
			topAlignedContents.VerticalAlignment = Alignment.Min;
			this[XCoreStyles.TopAlignedContents] = topAlignedContents;
			topAlignedContents.Freeze(DynamicStyle.Empty);

			Style imageCell = new Style(this);
			imageCell.HorizontalAlignment = Alignment.Center;
			imageCell.VerticalAlignment = Alignment.Center;
			this[XCoreStyles.ImageCell] = imageCell;
			imageCell.Freeze(DynamicStyle.Empty);

			Style imgElem = new Style(this);
			this[XCoreStyles.ImageElement] = imgElem;
			imgElem.Freeze(DynamicStyle.Empty);

			// Differs from the plain image element only by allowing the image to flip.
			Style imgElemFlip = new Style(this);
			imgElemFlip.ImageAllowFlip = true;
			this[XCoreStyles.ImageElementFlip] = imgElemFlip;
			imgElemFlip.Freeze(DynamicStyle.Empty);

			// outerText is stored without being frozen. normalText is cloned from it next, and
			// menuText is cloned from normalText.
			Style outerText = new Style(this);
			outerText.Font = textFont;
			outerText.FontPadding = textFontPadding;
			outerText.HorizontalAlignment = Alignment.Min;
			// Shows hotkey prefixes. The header, menu-header, box, up-down and combo text styles
			// hide them, and optionText uses None.
			outerText.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			outerText.WordWrap = false;
			this[XCoreStyles.OuterText] = outerText;

			// Starts from a clone of outerText. The only change is one unit of bottom padding
			// before zoom, ZoomThick(0, 0, 0, 1).
			Style normalText = outerText.Clone();
			normalText.Padding = this.ZoomThick(0, 0, 0, 1);
			// Storing the clone through the indexer gives it the NormalText name in place of
			// whatever the clone carried.
			this[XCoreStyles.NormalText] = normalText;

			// Inherits normalText's settings, including the bottom padding, but sits in its own
			// slot under its own name.
			Style menuText = normalText.Clone();
			this[XCoreStyles.MenuText] = menuText;

			// Built from the header font entry and the header padding flag rather than from
			// textFont. Hotkey prefixes are hidden here.
			Style headerText = new Style(this);
			headerText.Font = inputStyle.FontSet[StyleFont.HeaderText].GetFont(baseFont, _inputPanel.FontZoomFactor);
			headerText.FontPadding = inputStyle.FlagSet[StyleFlag.HeaderTextFontPadding];
			headerText.HorizontalAlignment = Alignment.Min;
			headerText.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			headerText.Padding = this.ZoomThick(0, 0, 0, 1);
			headerText.WordWrap = false;
			this[XCoreStyles.HeaderText] = headerText;

			// Like headerText, but draws on the menu-header font entry and flag, so menu headers
			// can use a different font from panel headers.
			Style menuHeaderText = new Style(this);
			menuHeaderText.Font = inputStyle.FontSet[StyleFont.MenuHeader].GetFont(baseFont, _inputPanel.FontZoomFactor);
			menuHeaderText.FontPadding = inputStyle.FlagSet[StyleFlag.MenuHeaderFontPadding];
			menuHeaderText.HorizontalAlignment = Alignment.Min;
			menuHeaderText.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			menuHeaderText.Padding = this.ZoomThick(0, 0, 0, 1);
			menuHeaderText.WordWrap = false;
			this[XCoreStyles.MenuHeaderText] = menuHeaderText;

			Style textCell = new Style(this);
			textCell.HorizontalAlignment = Alignment.Min;
			textCell.VerticalAlignment = Alignment.Center;
			this[XCoreStyles.TextCell] = textCell;
			textCell.Freeze(DynamicStyle.Empty);

			// One zoomed unit of padding on every side, stretched both ways. It is left unfrozen,
			// like boxText and the drop-down arrow after it.
			Style boxElem = new Style(this);
			boxElem.Padding = ZoomThick(1);
			boxElem.HorizontalAlignment = Alignment.Stretch;
			boxElem.VerticalAlignment = Alignment.Stretch;
			this[XCoreStyles.BoxElement] = boxElem;

			Style boxText = new Style(this);
			boxText.Font = textFont;
			boxText.VerticalAlignment = Alignment.Center;
			boxText.HorizontalAlignment = Alignment.Min;
			boxText.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			boxText.WordWrap = false;
			this[XCoreStyles.BoxText] = boxText;

			// The arrow image is centred and scaled uniformly, so it keeps its aspect ratio at any
			// zoom.
			Style dropDownArrow = new Style(this);
			dropDownArrow.BackImageAlignment = ImageAlignment.Center;
			dropDownArrow.BackImageScaling = ImageScaling.Uniform;
			this[XCoreStyles.DropDownArrow] = dropDownArrow;

			// Element styles.

			Style inputPanel = new Style(this);
			// The outer panel style stretches both ways. Its padding is the InputConst default,
			// passed through the single-value ZoomThick.
			inputPanel.HorizontalAlignment = Alignment.Stretch;
			inputPanel.VerticalAlignment = Alignment.Stretch;
			inputPanel.Padding = ZoomThick(InputConst.PanelDefaultPadding);
			this[XElementStyles.InputPanel] = inputPanel;

			Style innerPanel = new Style(this);
			// ZoomSize(width, height) gives 4 horizontal and 2 vertical units of spacing between
			// children, before zoom.
			innerPanel.ChildSpacing = this.ZoomSize(4, 2);
			this[XElementStyles.InnerPanel] = innerPanel;
			innerPanel.Freeze(DynamicStyle.Empty);

			Style checkRadio = new Style(this);
			checkRadio.HorizontalAlignment = Alignment.Stretch;
			checkRadio.VerticalAlignment = Alignment.Stretch;
			checkRadio.Padding = ZoomThick(2);
			this[XElementStyles.CheckRadio] = checkRadio;
			checkRadio.Freeze(DynamicStyle.Empty);

			// The left, right and top variants each pad one side only: 4 on the left, 4 on the
			// right, or 2 on top, each zoomed. Their alignments change to match that side.
			Style checkRadioLeft = new Style(this);
			checkRadioLeft.HorizontalAlignment = Alignment.Min;
			checkRadioLeft.VerticalAlignment = Alignment.Center;
			checkRadioLeft.Padding = ZoomThick(4, 0, 0, 0);
			this[XElementStyles.CheckRadioLeft] = checkRadioLeft;
			checkRadioLeft.Freeze(DynamicStyle.Empty);

			Style checkRadioRight = new Style(this);
			checkRadioRight.HorizontalAlignment = Alignment.Max;
			checkRadioRight.VerticalAlignment = Alignment.Center;
			checkRadioRight.Padding = ZoomThick(0, 0, 4, 0);
			this[XElementStyles.CheckRadioRight] = checkRadioRight;
			checkRadioRight.Freeze(DynamicStyle.Empty);

			Style checkRadioTop = new Style(this);
			checkRadioTop.HorizontalAlignment = Alignment.Center;
			checkRadioTop.VerticalAlignment = Alignment.Min;
			checkRadioTop.Padding = ZoomThick(0, 2, 0, 0);
			this[XElementStyles.CheckRadioTop] = checkRadioTop;
			checkRadioTop.Freeze(DynamicStyle.Empty);

			Style checkImg = new Style(this);
			checkImg.BackImageAlignment = ImageAlignment.Center;
			checkImg.BackImageScaling = ImageScaling.Uniform;
			this[XElementStyles.CheckImage] = checkImg;

			Style radioImg = new Style(this);
			radioImg.HorizontalAlignment = Alignment.Center;
			radioImg.VerticalAlignment = Alignment.Center;
			// Both the radio outer and inner image styles set Ellipse. The check image instead
			// uses a centred, uniformly scaled back image.
			radioImg.Ellipse = true;
			this[XElementStyles.RadioButtonImage] = radioImg;

			Style radioInner = new Style(this);
			radioInner.Ellipse = true;
			this[XElementStyles.RadioInnerImage] = radioInner;

			Style btnInner = new Style(this);
			btnInner.HorizontalAlignment = Alignment.Center;
			btnInner.VerticalAlignment = Alignment.Center;
			btnInner.Padding = ZoomThick(4, 4, 5, 4);
			btnInner.ChildSpacing = this.ZoomSize(4, 4);
			this[XElementStyles.ButtonInner] = btnInner;

			Style menuDockPanel = new Style(this);
			menuDockPanel.VerticalAlignment = Alignment.Stretch;
			menuDockPanel.Padding = ZoomThick(2, 4);
			this[XElementStyles.MenuDockPanel] = menuDockPanel;

			Style menuImageCell = new Style(this);
			menuImageCell.VerticalAlignment = Alignment.Center;
			menuImageCell.Padding = ZoomThick(2, 0);
			this[XElementStyles.MenuImageCell] = menuImageCell;
			menuImageCell.Freeze(DynamicStyle.Empty);

			Style menuTextCell = new Style(this);
			menuTextCell.VerticalAlignment = Alignment.Center;
			menuTextCell.HorizontalAlignment = Alignment.Stretch;
			menuTextCell.Padding = ZoomThick(2, 0);
			this[XElementStyles.MenuTextCell] = menuTextCell;
			menuTextCell.Freeze(DynamicStyle.Empty);

			Style menuDropDownCell = new Style(this);
			menuDropDownCell.VerticalAlignment = Alignment.Center;
			menuDropDownCell.Padding = ZoomThick(4, 0, 2, 0);
			this[XElementStyles.MenuDropDownCell] = menuDropDownCell;
			menuDropDownCell.Freeze(DynamicStyle.Empty);

			Style splitOuter = new Style(this);
			splitOuter.HorizontalAlignment = Alignment.Stretch;
			splitOuter.VerticalAlignment = Alignment.Stretch;
			splitOuter.Padding = ZoomThick(1);
			this[XElementStyles.SplitOuter] = splitOuter;

			Style splitButton = new Style(this);
			splitButton.HorizontalAlignment = Alignment.Min;
			splitButton.VerticalAlignment = Alignment.Center;
			splitButton.Padding = ZoomThick(1, 3, 2, 3);
			this[XElementStyles.SplitButton] = splitButton;

			Style splitDropDown = new Style(this);
			splitDropDown.HorizontalAlignment = Alignment.Min;
			splitDropDown.VerticalAlignment = Alignment.Center;
			splitDropDown.Padding = ZoomThick(4, 3, 3, 3);
			this[XElementStyles.SplitDropDown] = splitDropDown;

			// The separator is frozen with a DynamicStyle that carries a brush provider for the
			// ItemSeparator color, not with DynamicStyle.Empty.
			Style separatorElem = new Style(this);
			this[XElementStyles.InputSeparator] = separatorElem;
			// The DynamicStyle is created from the style it will later be passed to Freeze with.
			// The same dyn variable is reassigned for each such style below.
			dyn = new DynamicStyle(separatorElem);
			dyn.BackBrushProvider = itemColorSet.GetBrushProvider(StyleColor.ItemSeparator);
			separatorElem.Freeze(dyn);

			Style groupHeaderOuter = new Style(this);
			groupHeaderOuter.Padding = this.ZoomThick(7, 2);
			groupHeaderOuter.HorizontalAlignment = Alignment.Min;
			groupHeaderOuter.VerticalAlignment = Alignment.Center;
			this[XElementStyles.GroupHeaderOuter] = groupHeaderOuter;

			Style groupHeaderInner = new Style(this);
			groupHeaderInner.HorizontalAlignment = Alignment.Min;
			groupHeaderInner.VerticalAlignment = Alignment.Center;
			groupHeaderInner.ChildSpacing = ZoomSize(6, 0);
			this[XElementStyles.GroupHeaderInner] = groupHeaderInner;
			groupHeaderInner.Freeze(DynamicStyle.Empty);

			Style collapsingCell = new Style(this);
			collapsingCell.VerticalAlignment = Alignment.Center;
			this[XElementStyles.CollapsingCell] = collapsingCell;
			collapsingCell.Freeze(DynamicStyle.Empty);

			Style collapsingGlyph = new Style(this);
			collapsingGlyph.BackImageAlignment = ImageAlignment.Center;
			collapsingGlyph.BackImageScaling = ImageScaling.Uniform;
			collapsingGlyph.BackImagePadding = ZoomThick(0, 1);
			collapsingGlyph.Padding = ZoomThick(0, 1);
			this[XElementStyles.CollapsingGlyph] = collapsingGlyph;

			Style headerTextCell = new Style(this);
			headerTextCell.VerticalAlignment = Alignment.Center;
			headerTextCell.HorizontalAlignment = Alignment.Min;
			this[XElementStyles.HeaderTextCell] = headerTextCell;
			headerTextCell.Freeze(DynamicStyle.Empty);

			Style optionElement = new Style(this);
			optionElement.HorizontalAlignment = Alignment.Stretch;
			optionElement.VerticalAlignment = Alignment.Stretch;
			optionElement.Padding = ZoomThick(5, 3, 6, 4);
			this[XElementStyles.OptionElement] = optionElement;

			Style optionText = new Style(this);
			optionText.Font = textFont;
			optionText.FontPadding = textFontPadding;
			optionText.HorizontalAlignment = Alignment.Min;
			optionText.WordWrap = false;
			optionText.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			this[XElementStyles.OptionText] = optionText;

			// The horizontal and vertical track styles mirror each other. Stretch and Center swap
			// axes, and the padding swaps from (2, 3, 2, 2) to (3, 2, 2, 2).
			Style trackHorz = new Style(this);
			trackHorz.HorizontalAlignment = Alignment.Stretch;
			trackHorz.VerticalAlignment = Alignment.Center;
			trackHorz.Padding = ZoomThick(2, 3, 2, 2);
			this[XElementStyles.TrackBarHorizontal] = trackHorz;
			trackHorz.Freeze(DynamicStyle.Empty);

			Style trackVert = new Style(this);
			trackVert.HorizontalAlignment = Alignment.Center;
			trackVert.VerticalAlignment = Alignment.Stretch;
			trackVert.Padding = ZoomThick(3, 2, 2, 2);
			this[XElementStyles.TrackBarVertical] = trackVert;
			trackVert.Freeze(DynamicStyle.Empty);

			Style trackDockHorz = new Style(this);
			trackDockHorz.VerticalAlignment = Alignment.Stretch;
			this[XElementStyles.TrackBarDockHorizontal] = trackDockHorz;
			trackDockHorz.Freeze(DynamicStyle.Empty);

			Style trackDockVert = new Style(this);
			trackDockVert.HorizontalAlignment = Alignment.Stretch;
			this[XElementStyles.TrackBarDockVertical] = trackDockVert;
			trackDockVert.Freeze(DynamicStyle.Empty);

			// The button back image and the button itself both get 4 zoomed units on every side.
			Style trackBtn = new Style(this);
			trackBtn.BackImageAlignment = ImageAlignment.Center;
			trackBtn.BackImageScaling = ImageScaling.Uniform;
			trackBtn.BackImagePadding = ZoomThick(4);
			trackBtn.Padding = ZoomThick(4);
			this[XElementStyles.TrackBarButton] = trackBtn;

			Style trackSlHorz = new Style(this);
			trackSlHorz.VerticalAlignment = Alignment.Center;
			trackSlHorz.HorizontalAlignment = Alignment.Min;
			this[XElementStyles.TrackBarSliderHorizontal] = trackSlHorz;

			Style trackSlVert = new Style(this);
			trackSlVert.VerticalAlignment = Alignment.Min;
			trackSlVert.HorizontalAlignment = Alignment.Center;
			this[XElementStyles.TrackBarSliderVertical] = trackSlVert;

			Style trackThumb = new Style(this);
			this[XElementStyles.TrackBarThumb] = trackThumb;

			Style progressOuter = new Style(this);
			progressOuter.HorizontalAlignment = Alignment.Stretch;
			progressOuter.VerticalAlignment = Alignment.Center;
			// The progress bar padding comes straight from the ProgressBarPadding constant via new
			// Thickness, not through ZoomThick like the other paddings here.
			progressOuter.Padding = new Thickness(inputStyle.ConstSet[StyleConst.ProgressBarPadding]);
			this[XElementStyles.ProgressBarOuter] = progressOuter;
			progressOuter.Freeze(DynamicStyle.Empty);

			Style progressInner = new Style(this);
			progressInner.Padding = ZoomThick(2);
			this[XElementStyles.ProgressBarInner] = progressInner;

			// The progress plot tiles its back image instead of scaling it.
			Style progressPlot = new Style(this);
			progressPlot.BackImageScaling = ImageScaling.Tile;
			this[XElementStyles.ProgressBarProgress] = progressPlot;

			// The text box is top-aligned (Min) and unfrozen. The up-down and combo text styles
			// below are centred vertically instead.
			Style textBox = new Style(this);
			textBox.Font = textFont;
			textBox.Padding = ZoomThick(4, 4, 3, 5);
			textBox.VerticalAlignment = Alignment.Min;
			this[XElementStyles.TextBoxElement] = textBox;

			Style upDown = new Style(this);
			upDown.Padding = ZoomThick(1);
			this[XElementStyles.UpDownElement] = upDown;

			// The up-down text style and the combo text style further down have the same font,
			// padding (3, 3, 2, 4), alignment, hidden prefixes and no word wrap. They are kept as
			// separate instances so each has its own slot and name.
			Style upDownText = new Style(this);
			upDownText.Font = textFont;
			upDownText.Padding = ZoomThick(3, 3, 2, 4);
			upDownText.VerticalAlignment = Alignment.Center;
			upDownText.HorizontalAlignment = Alignment.Min;
			upDownText.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			upDownText.WordWrap = false;
			this[XElementStyles.UpDownTextBox] = upDownText;

			Style spinPanel = new Style(this);
			spinPanel.Padding = ZoomThick(1, 0, 0, 0);
			this[XElementStyles.SpinPanel] = spinPanel;

			Style spinUp = new Style(this);
			spinUp.Padding = ZoomThick(4, 0);
			spinUp.VerticalAlignment = Alignment.Center;
			this[XElementStyles.SpinUpButton] = spinUp;

			Style spinDn = new Style(this);
			spinDn.Padding = ZoomThick(4, 0);
			spinDn.VerticalAlignment = Alignment.Center;
			this[XElementStyles.SpinDownButton] = spinDn;

			Style spinUpArrow = new Style(this);
			spinUpArrow.BackImageAlignment = ImageAlignment.Center;
			spinUpArrow.BackImageScaling = ImageScaling.Uniform;
			spinUpArrow.BackImagePadding = ZoomThick(1, 0);
			spinUpArrow.Padding = ZoomThick(1, 0);
			this[XElementStyles.SpinUpArrow] = spinUpArrow;

			Style spinDnArrow = new Style(this);
			spinDnArrow.BackImageAlignment = ImageAlignment.Center;
			spinDnArrow.BackImageScaling = ImageScaling.Uniform;
			spinDnArrow.BackImagePadding = ZoomThick(1, 0);
			spinDnArrow.Padding = ZoomThick(1, 0);
			this[XElementStyles.SpinDownArrow] = spinDnArrow;

			// Same settings as upDownText. Changing one does not change the other, because each is
			// a separate object.
			Style comboText = new Style(this);
			comboText.Font = textFont;
			comboText.Padding = ZoomThick(3, 3, 2, 4);
			comboText.VerticalAlignment = Alignment.Center;
			comboText.HorizontalAlignment = Alignment.Min;
			comboText.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			comboText.WordWrap = false;
			this[XElementStyles.ComboTextBox] = comboText;

			Style comboPopup = new Style(this);
			comboPopup.HorizontalAlignment = Alignment.Min;
			comboPopup.VerticalAlignment = Alignment.Center;
			comboPopup.Padding = ZoomThick(4, 3, 3, 3);
			this[XElementStyles.ComboDropDown] = comboPopup;

			Style datePicker = new Style(this);
			datePicker.HorizontalAlignment = Alignment.Min;
			datePicker.VerticalAlignment = Alignment.Center;
			datePicker.Padding = ZoomThick(3, 1, 2, 1);
			this[XElementStyles.DatePickerDropDown] = datePicker;

			Style inputImg = new Style(this);
			inputImg.HorizontalAlignment = Alignment.Stretch;
			inputImg.VerticalAlignment = Alignment.Stretch;
			inputImg.Padding = ZoomThick(2);
			this[XElementStyles.InputImage] = inputImg;
			inputImg.Freeze(DynamicStyle.Empty);

			Style imgE = new Style(this);
			this[XElementStyles.ImageElement] = imgE;
			imgE.Freeze(DynamicStyle.Empty);

			Style navButton = new Style(this);
			navButton.Padding = ZoomThick(4);
			navButton.HorizontalAlignment = Alignment.Center;
			navButton.VerticalAlignment = Alignment.Center;
			this[XElementStyles.NavigatorButton] = navButton;

			// DropDown styles.

			Style vertSb = new Style(this);
			// In the drop-down group, only the two scroll bars, the two grip panels and the
			// drop-down panel are frozen. The arrow, button, thumb and page styles are stored
			// unfrozen, and their vertical and horizontal forms mirror each other.
			this[XDropDownStyles.VScrollBar] = vertSb;
			vertSb.Freeze(DynamicStyle.Empty);

			Style vertArrow = new Style(this);
			vertArrow.BackImageAlignment = ImageAlignment.Center;
			vertArrow.BackImageScaling = ImageScaling.Uniform;
			this[XDropDownStyles.VScrollArrow] = vertArrow;

			Style vertButton = new Style(this);
			vertButton.HorizontalAlignment = Alignment.Center;
			vertButton.VerticalAlignment = Alignment.Center;
			this[XDropDownStyles.VScrollBarButton] = vertButton;

			Style vertThumb = new Style(this);
			this[XDropDownStyles.VScrollBarThumb] = vertThumb;

			Style vertPage = new Style(this);
			this[XDropDownStyles.VScrollBarPage] = vertPage;

			Style horzSb = new Style(this);
			this[XDropDownStyles.HScrollBar] = horzSb;
			horzSb.Freeze(DynamicStyle.Empty);

			Style horzArrow = new Style(this);
			horzArrow.BackImageAlignment = ImageAlignment.Center;
			horzArrow.BackImageScaling = ImageScaling.Uniform;
			this[XDropDownStyles.HScrollArrow] = horzArrow;

			Style horzButton = new Style(this);
			horzButton.HorizontalAlignment = Alignment.Center;
			horzButton.VerticalAlignment = Alignment.Center;
			this[XDropDownStyles.HScrollBarButton] = horzButton;

			Style horzThumb = new Style(this);
			this[XDropDownStyles.HScrollBarThumb] = horzThumb;

			Style horzPage = new Style(this);
			this[XDropDownStyles.HScrollBarPage] = horzPage;

			Style comboGripPanel = new Style(this);
			comboGripPanel.HorizontalAlignment = Alignment.Center;
			comboGripPanel.VerticalAlignment = Alignment.Min;
			comboGripPanel.Padding = ZoomThick(0, 2, 0, 0);
			// Both grip panels show the north-south resize cursor. The bottom grip gets 2 units of
			// top padding, while the top grip below gets 1.
			comboGripPanel.Cursor = System.Windows.Forms.Cursors.SizeNS;
			this[XDropDownStyles.ComboGripPanel] = comboGripPanel;
			comboGripPanel.Freeze(DynamicStyle.Empty);

			// The top grip differs from the bottom grip only in padding, ZoomThick(0, 1, 0, 0)
			// against (0, 2, 0, 0).
			Style comboGripTopPanel = new Style(this);
			comboGripTopPanel.HorizontalAlignment = Alignment.Center;
			comboGripTopPanel.VerticalAlignment = Alignment.Min;
			comboGripTopPanel.Padding = ZoomThick(0, 1, 0, 0);
			comboGripTopPanel.Cursor = System.Windows.Forms.Cursors.SizeNS;
			this[XDropDownStyles.ComboGripTopPanel] = comboGripTopPanel;
			comboGripTopPanel.Freeze(DynamicStyle.Empty);

			Style comboGripHandle = new Style(this);
			comboGripHandle.BackImageScaling = ImageScaling.Uniform;
			this[XDropDownStyles.ComboGripHandle] = comboGripHandle;

			Style dropDownPanel = new Style(this);
			dropDownPanel.HorizontalAlignment = Alignment.Stretch;
			this[XDropDownStyles.Panel] = dropDownPanel;
			dropDownPanel.Freeze(DynamicStyle.Empty);

			// Calendar styles.

			Style paneGrid = new Style(this);
			// Every calendar style in this group is created again from the panel's current values
			// each time UpdateStyles runs, like the groups before it.
			paneGrid.Padding = ZoomThick(2);
			this[XCalendarStyles.PaneGrid] = paneGrid;
			paneGrid.Freeze(DynamicStyle.Empty);

			// The header uses a bottom margin of 3 zoomed units on top of its 2-unit padding all
			// round.
			Style calHeader = new Style(this);
			calHeader.Margins = ZoomThick(0, 0, 0, 3);
			calHeader.Padding = ZoomThick(2);
			calHeader.HorizontalAlignment = Alignment.Center;
			calHeader.VerticalAlignment = Alignment.Stretch;
			this[XCalendarStyles.Header] = calHeader;
			dyn = new DynamicStyle(calHeader);
			// The header's back brush comes from the input style's BrushSet, not from the ColorSet
			// used for the separators and text colours.
			dyn.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.CalendarHeader);
			calHeader.Freeze(dyn);

			// The header text keeps textFont and its padding flag. Its fore color,
			// CalendarHeaderText, is fixed when the style is frozen.
			Style calHdrText = new Style(this);
			calHdrText.Font = textFont;
			calHdrText.FontPadding = textFontPadding;
			calHdrText.HorizontalAlignment = Alignment.Center;
			calHdrText.VerticalAlignment = Alignment.Center;
			this[XCalendarStyles.HeaderText] = calHdrText;
			dyn = new DynamicStyle(calHdrText);
			dyn.ForeColor = inputStyle.ColorSet[StyleColor.CalendarHeaderText];
			calHdrText.Freeze(dyn);

			Style calPrev = new Style(this);
			calPrev.Padding = this.ZoomThick(5, 5, 6, 5);
			calPrev.VerticalAlignment = Alignment.Center;
			this[XCalendarStyles.PrevButton] = calPrev;
			calPrev.Freeze(DynamicStyle.Empty);

			Style calNext = new Style(this);
			calNext.Padding = this.ZoomThick(6, 5, 5, 5);
			calNext.VerticalAlignment = Alignment.Center;
			this[XCalendarStyles.NextButton] = calNext;
			calNext.Freeze(DynamicStyle.Empty);

			Style calPrevNextArrow = new Style(this);
			calPrevNextArrow.BackImageAlignment = ImageAlignment.Center;
			calPrevNextArrow.BackImageScaling = ImageScaling.Uniform;
			this[XCalendarStyles.PrevNextArrow] = calPrevNextArrow;

			// Day headers align right (Max). They add a 1-unit bottom border drawn with the
			// MenuSeparator colour and use CalendarText as the fore color.
			Style calDayHdr = new Style(this);
			calDayHdr.Font = textFont;
			calDayHdr.FontPadding = textFontPadding;
			calDayHdr.Padding = ZoomThick(4, 1, 4, 2);
			calDayHdr.HorizontalAlignment = Alignment.Max;
			calDayHdr.VerticalAlignment = Alignment.Center;
			this[XCalendarStyles.DayHeader] = calDayHdr;
			dyn = new DynamicStyle(calDayHdr);
			// ZoomThick(0, 0, 0, 1) means the border is a single zoomed line along the bottom edge
			// only.
			dyn.Border = ZoomThick(0, 0, 0, 1);
			dyn.BorderBrush = inputStyle.ColorSet.GetBrush(StyleColor.MenuSeparator);
			dyn.ForeColor = inputStyle.ColorSet[StyleColor.CalendarText];
			calDayHdr.Freeze(dyn);

			// The Day, DayToday and DayTrail styles are set up identically and left unfrozen. Each
			// is a separate instance, so it has its own slot and name.
			Style calDay = new Style(this);
			calDay.Font = textFont;
			calDay.FontPadding = textFontPadding;
			calDay.Padding = ZoomThick(0, 2, 4, 2);
			calDay.HorizontalAlignment = Alignment.Max;
			calDay.VerticalAlignment = Alignment.Center;
			calDay.WordWrap = false;
			this[XCalendarStyles.Day] = calDay;

			// Same font, padding (0, 2, 4, 2) and right alignment as calDay.
			Style calDayToday = new Style(this);
			calDayToday.Font = textFont;
			calDayToday.FontPadding = textFontPadding;
			calDayToday.Padding = ZoomThick(0, 2, 4, 2);
			calDayToday.HorizontalAlignment = Alignment.Max;
			calDayToday.VerticalAlignment = Alignment.Center;
			calDayToday.WordWrap = false;
			this[XCalendarStyles.DayToday] = calDayToday;

			Style calDayTrail = new Style(this);
			calDayTrail.Font = textFont;
			calDayTrail.FontPadding = textFontPadding;
			calDayTrail.Padding = ZoomThick(0, 2, 4, 2);
			calDayTrail.HorizontalAlignment = Alignment.Max;
			calDayTrail.VerticalAlignment = Alignment.Center;
			calDayTrail.WordWrap = false;
			this[XCalendarStyles.DayTrail] = calDayTrail;

			Style calDayCell = new Style(this);
			calDayCell.HorizontalAlignment = Alignment.Stretch;
			calDayCell.VerticalAlignment = Alignment.Stretch;
			this[XCalendarStyles.DayCell] = calDayCell;

			Style calDayFocused = new Style(this);
			calDayFocused.HorizontalAlignment = Alignment.Stretch;
			calDayFocused.VerticalAlignment = Alignment.Stretch;
			this[XCalendarStyles.DayCellFocused] = calDayFocused;

			// The bottom cell has a 1-unit top border in the MenuSeparator colour and 4 units of
			// top padding below it, centred horizontally.
			Style calBottomCell = new Style(this);
			calBottomCell.Padding = ZoomThick(0, 4, 0, 0);
			calBottomCell.HorizontalAlignment = Alignment.Center;
			this[XCalendarStyles.BottomCell] = calBottomCell;
			dyn = new DynamicStyle(calBottomCell);
			dyn.Border = ZoomThick(0, 1, 0, 0);
			dyn.BorderBrush = inputStyle.ColorSet.GetBrush(StyleColor.MenuSeparator);
			calBottomCell.Freeze(dyn);

			Style calTodayDemo = new Style(this);
			calTodayDemo.VerticalAlignment = Alignment.Center;
			calTodayDemo.ChildSpacing = ZoomSize(6, 0);
			this[XCalendarStyles.TodayDemo] = calTodayDemo;
			calTodayDemo.Freeze(DynamicStyle.Empty);

			// The today text is frozen with CalendarText as its fore color, the same colour as the
			// day headers.
			Style calTodayDemoText = new Style(this);
			calTodayDemoText.Font = textFont;
			calTodayDemoText.FontPadding = textFontPadding;
			calTodayDemoText.HorizontalAlignment = Alignment.Center;
			calTodayDemoText.VerticalAlignment = Alignment.Center;
			this[XCalendarStyles.TodayDemoText] = calTodayDemoText;
			dyn = new DynamicStyle(calTodayDemoText);
			dyn.ForeColor = inputStyle.ColorSet[StyleColor.CalendarText];
			calTodayDemoText.Freeze(dyn);

			// Menu styles.

			Style menuItem = new Style(this);
			// Menu styles come last. The item stretches horizontally, is centred vertically and
			// has 2 zoomed units of padding on every side.
			menuItem.HorizontalAlignment = Alignment.Stretch;
			menuItem.VerticalAlignment = Alignment.Center;
			menuItem.Padding = this.ZoomThick(2);
			this[XMenuStyles.MenuItem] = menuItem;

			Style menuItemImageCell = new Style(this);
			menuItemImageCell.Padding = this.ZoomThick(2);
			menuItemImageCell.HorizontalAlignment = Alignment.Center;
			menuItemImageCell.VerticalAlignment = Alignment.Center;
			this[XMenuStyles.MenuImageCell] = menuItemImageCell;
			menuItemImageCell.Freeze(DynamicStyle.Empty);

			// The toggle image cell pads its back image by 4 units inside a 2-unit cell padding
			// and scales it uniformly.
			Style menuToggleImageCell = new Style(this);
			menuToggleImageCell.BackImageAlignment = ImageAlignment.Center;
			menuToggleImageCell.BackImageScaling = ImageScaling.Uniform;
			menuToggleImageCell.BackImagePadding = ZoomThick(4);
			menuToggleImageCell.Padding = this.ZoomThick(2);
			this[XMenuStyles.MenuToggleImageCell] = menuToggleImageCell;

			Style menuLabelCell = new Style(this);
			menuLabelCell.HorizontalAlignment = Alignment.Min;
			menuLabelCell.VerticalAlignment = Alignment.Center;
			menuLabelCell.Padding = this.ZoomThick(5, 0);
			this[XMenuStyles.MenuLabelCell] = menuLabelCell;
			menuLabelCell.Freeze(DynamicStyle.Empty);

			Style menuSplit = new Style(this);
			menuSplit.HorizontalAlignment = Alignment.Stretch;
			menuSplit.VerticalAlignment = Alignment.Stretch;
			this[XMenuStyles.MenuSplit] = menuSplit;

			Style menuSplitBtn = new Style(this);
			menuSplitBtn.HorizontalAlignment = Alignment.Min;
			menuSplitBtn.VerticalAlignment = Alignment.Center;
			menuSplitBtn.Padding = this.ZoomThick(2, 2, 1, 2);
			this[XMenuStyles.MenuSplitButton] = menuSplitBtn;
			menuSplitBtn.Freeze(DynamicStyle.Empty);

			Style menuSplitDD = new Style(this);
			menuSplitDD.VerticalAlignment = Alignment.Center;
			menuSplitDD.Padding = this.ZoomThick(7, 3, 7, 2);
			this[XMenuStyles.MenuSplitDropDown] = menuSplitDD;

			Style menuSACel = new Style(this);
			menuSACel.VerticalAlignment = Alignment.Center;
			menuSACel.Padding = this.ZoomThick(7, 1, 5, 0);
			this[XMenuStyles.SubmenuArrowCell] = menuSACel;
			menuSACel.Freeze(DynamicStyle.Empty);

			// The submenu arrow clips its back image instead of scaling it uniformly like the
			// other arrows in this set.
			Style menuSArr = new Style(this);
			menuSArr.BackImageAlignment = ImageAlignment.Center;
			menuSArr.BackImageScaling = ImageScaling.Clip;
			this[XMenuStyles.SubmenuArrowElement] = menuSArr;

			Style stkMenu = new Style(this);
			stkMenu.HorizontalAlignment = Alignment.Stretch;
			stkMenu.VerticalAlignment = Alignment.Min;
			this[XMenuStyles.ScrollableStack] = stkMenu;
			stkMenu.Freeze(DynamicStyle.Empty);

			Style stkSB = new Style(this);
			stkSB.HorizontalAlignment = Alignment.Center;
			stkSB.VerticalAlignment = Alignment.Center;
			this[XMenuStyles.StackScrollButton] = stkSB;

			// Only the previous-scroll arrow gets a top margin, of 1 zoomed unit. The next arrow
			// has none.
			Style stkVPrev = new Style(this);
			stkVPrev.Margins = ZoomThick(0, 1, 0, 0);
			stkVPrev.BackImageScaling = ImageScaling.Uniform;
			this[XMenuStyles.StackScrollArrowVPrev] = stkVPrev;

			Style stkVNext = new Style(this);
			stkVNext.BackImageScaling = ImageScaling.Uniform;
			this[XMenuStyles.StackScrollArrowVNext] = stkVNext;

			Style menuSep = new Style(this);
			// The left margin is the MenuSeparatorLeftPadding constant, passed through ZoomThick
			// together with 1 unit above and below. The menu separator is frozen with a
			// MenuSeparator brush provider.
			menuSep.Margins = ZoomThick(inputStyle.ConstSet[StyleConst.MenuSeparatorLeftPadding], 1, 0, 1);
			this[XMenuStyles.ItemSeparator] = menuSep;
			dyn = new DynamicStyle(menuSep);
			dyn.BackBrushProvider = itemColorSet.GetBrushProvider(StyleColor.MenuSeparator);
			menuSep.Freeze(dyn);

			Style stkGrpHdr = new Style(this);
			stkGrpHdr.HorizontalAlignment = Alignment.Stretch;
			stkGrpHdr.VerticalAlignment = Alignment.Min;
			this[XMenuStyles.GroupHeader] = stkGrpHdr;
			stkGrpHdr.Freeze(DynamicStyle.Empty);

			// The menu group header pads (4, 2) as (leftRight, topBottom). The element group
			// header earlier uses (7, 2).
			Style grpHdrOut = new Style(this);
			grpHdrOut.Padding = this.ZoomThick(4, 2);
			grpHdrOut.HorizontalAlignment = Alignment.Min;
			grpHdrOut.VerticalAlignment = Alignment.Center;
			this[XMenuStyles.GroupHeaderOuter] = grpHdrOut;

			Style grpHdrInn = new Style(this);
			grpHdrInn.HorizontalAlignment = Alignment.Stretch;
			grpHdrInn.VerticalAlignment = Alignment.Stretch;
			grpHdrInn.ChildSpacing = this.ZoomSize(1, 0);
			this[XMenuStyles.GroupHeaderInner] = grpHdrInn;
			grpHdrInn.Freeze(DynamicStyle.Empty);

			Style grpHdrCell = new Style(this);
			grpHdrCell.VerticalAlignment = Alignment.Center;
			grpHdrCell.HorizontalAlignment = Alignment.Min;
			grpHdrCell.Padding = this.ZoomThick(6, 0);
			this[XMenuStyles.HeaderTextCell] = grpHdrCell;
			grpHdrCell.Freeze(DynamicStyle.Empty);
		}

		/// <summary>
		/// Each table lists its enum's names in value order and sets the array length in the
		/// constructor. The indexer setters assign these names to the styles they store.
		/// </summary>
		private static string[] _coreStyleNames = Enum.GetNames(typeof(XCoreStyles));
		private static string[] _elementStyleNames = Enum.GetNames(typeof(XElementStyles));
		private static string[] _dropDownStyleNames = Enum.GetNames(typeof(XDropDownStyles));
		private static string[] _calendarStyleNames = Enum.GetNames(typeof(XCalendarStyles));
		private static string[] _menuStyleNames = Enum.GetNames(typeof(XMenuStyles));
	}
}
