/*
 * A scrollable drop-down list of installed fonts for the font picker. DropDownFontView hosts a
 * PanelFontsElement as its root element and forwards that panel's selection changes to its own
 * listeners. The panel holds one FontItemElement row per font and keeps the selection two ways, as
 * an element and as an index, which stay in step through SelectItem. A row's FontIndex is its
 * position among the panel's children because AddFont numbers rows in the order they are added.
 * FontPickerDropDownForm uses the view as its Control, sizes it to a fixed number of rows, and
 * lays out the panel at the control's width each time the owner's drop-down opens.
 */
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Pickers.FontPicker.Styles;
using C1.Win.Input.Styles;
using C1.Win.Themes;
using C1.Win.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.FontPicker
{
    /// <summary>
    /// Scrolls only vertically, and the scroll area follows the root element's vertical bounds.
    /// </summary>
    internal class DropDownFontView : XView, IFontHolder
    {
		/// <summary>
		/// The column of font rows; it also owns the selection state this view exposes.
		/// </summary>
		PanelFontsElement _installedFonts;

		/// <summary>
		/// The last pointer position handled by OnMouseMove, so a mouse-move message at an
		/// unchanged position does not change the hot row.
		/// </summary>
		internal Point _previousMouseLocation;

        public float ItemFontSize { get; set; } = Consts.DefaultItemFontSize;

        public DropDownFontView(FontHelper fontHelper)
        {
			ScrollBars = ScrollBars.Vertical;
			AutoSizeElement = AutoSizeElement.VertBounds;
			_installedFonts = new PanelFontsElement();
            // Rows are added in FontsInfo order, so row i matches FontsInfo[i], which
            // UpdateFontItems later relies on. A TrueType font gets TrueTypeIcon; a font of any
            // other type gets OpenTypeIcon.
            foreach (var font in fontHelper.FontsInfo)
            {
                if (font.Type == FontType.TrueType)
                    _installedFonts.AddFont(font, fontHelper.FontItemStyle, fontHelper.SymbolFontItemStyle, fontHelper.TrueTypeIcon, fontHelper.ItemDefaultHeight);
                else
                    _installedFonts.AddFont(font, fontHelper.FontItemStyle, fontHelper.SymbolFontItemStyle, fontHelper.OpenTypeIcon, fontHelper.ItemDefaultHeight);
            }
            // Removed again in Dispose; the handler raises this view's event with the view as
            // sender.
            _installedFonts.SelectedFontFamilyChanged += OnSelectedFontFamilyChanged;

			Element = _installedFonts;
        }

        public event EventHandler SelectedFontFamilyChanged;


        public string SelectedFontFamily
        {
            get
            {
                return _installedFonts.SelectedFontFamily;
            }
            // Setting a family never raises SelectedFontFamilyChanged, because the panel's setter
            // selects silently. A name that matches no row clears the selection. The scroll runs
            // even when the value is unchanged, so assigning the same family again still brings
            // its row into view.
            set
            {
                if (_installedFonts.SelectedFontFamily != value)
                {
                    _installedFonts.SelectedFontFamily = value;
                }
                ScrollIntoSelectedItem();
            }
        }

        /// <summary>
        /// The panel gets the themed style; the view's own border and background are then set to
        /// fixed system window colors.
        /// </summary>
        public void ApplyStyle(BaseStyle style, int dpi)
        {
			_installedFonts.ApplyStyle(style, dpi);
			BorderStyle = BorderStyle.FixedSingle;
            BorderColor = SystemColors.WindowFrame;
            BackColor = SystemColors.Window;
        }

        void OnSelectedFontFamilyChanged(object sender, EventArgs e)
        {
            SelectedFontFamilyChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Arrow keys set this to true and Enter sets it to false; this class only writes it.
        /// </summary>
        public bool OpenAfterChangedSelectedFontFamily { get; set; }
        public void ScrollIntoSelectedItem()
        {
            // With no selection the list scrolls to the first row. FontIndex can serve as a child
            // index because rows are numbered in the order they are added.
            int selectedIndex = _installedFonts.SelectedFontItem == null ? 0 : _installedFonts.SelectedFontItem.FontIndex;
            ScrollIntoView(_installedFonts.Children[selectedIndex]);
        }

        /// <summary>
        /// Up and Down move the selection with wraparound and raise the change event; Enter changes
        /// only the flag. For every key, including keys not listed, the selected row is scrolled
        /// into view before base handling.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Up:
                    OpenAfterChangedSelectedFontFamily = true;
                    _installedFonts.SelectPrevFont();
                    break;
                case Keys.Down:
                    OpenAfterChangedSelectedFontFamily = true;
                    _installedFonts.SelectNextFont();
                    break;
                case Keys.Enter:
                    OpenAfterChangedSelectedFontFamily = false;
                    break;
            }
            ScrollIntoSelectedItem();
            base.OnKeyDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // A repeated message at the same position is ignored, so a row only becomes hot when
            // the pointer actually moves.
            if (_previousMouseLocation != e.Location)
            {
                base.OnMouseMove(e);
                // The element returned by HitTest, if any, is marked hot; FontItemElement clears
                // that mark when the pointer leaves it.
                Element el = HitTest();
                if (el != null)
                {
                    el.IsHot = true;
                }
                _previousMouseLocation = e.Location;
            }
        }

        /// <summary>
        /// The list must be in row order and have at least as many entries as there are rows,
        /// because the panel indexes it by row position.
        /// </summary>
        public void UpdateFontItems(int itemHeight, List<FontHelper.FontInfo> fontInfo)
        {
            _installedFonts.UpdateFontItems(itemHeight, fontInfo);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _installedFonts.SelectedFontFamilyChanged -= OnSelectedFontFamilyChanged;
            }
            base.Dispose(disposing);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new DropDownAccessibleObject(this);
        }
    }

    /// <summary>
    /// Keeps at most one row pressed, and that row is the selection.
    /// </summary>
    internal class PanelFontsElement : ColumnPanel, IStyledElement, IFontHolder, IFinalized, IAccessibleElementsHolder
    {
	    /// <summary>
	    /// -1 means nothing is selected; otherwise this is the FontIndex of _selectedElement.
	    /// </summary>
	    private int _selectedIndex;

        /// <summary>
        /// The number of rows added through AddFont, which is also the FontIndex given to the next
        /// row.
        /// </summary>
        private int _fontsCount;

        private FontItemElement _selectedElement;

        public PanelFontsElement()
        {
            _selectedIndex = -1;
			Style = new Framework.Style() { HorizontalAlignment = Alignment.LeftCenter };
        }

        public FontItemElement SelectedFontItem
        {
            get => _selectedElement;
            set => _selectedElement = value;
        }

        public string SelectedFontFamily
        {
            get
            {
                // With no selection this returns an empty string, not null.
                if (_selectedIndex <= -1)
                    return string.Empty;
                else
                    return SelectedFontItem.SelectedFontFamily;
            }
            set
            {
				// Selects without raising the event. Null or an unknown name finds no row, so the
				// selection is cleared.
				SelectItem(GetElementByValue(value), riseEvent: false);
            }
        }

        public event EventHandler SelectedFontFamilyChanged;

        protected void Subscribe(FontItemElement item)
        {
            item.Pressed += OnItemSelected;
        }

        protected void Unsubscribe(FontItemElement item)
        {
            item.Pressed -= OnItemSelected;
        }

        protected void OnSelectionChanged(object sender, EventArgs e)
        {
            SelectedFontFamilyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// A user press on a row is the path that raises SelectedFontFamilyChanged.
        /// </summary>
        protected void OnItemSelected(object sender, EventArgs e)
        {
            SelectItem((FontItemElement)sender, riseEvent: true);
        }

        /// <summary>
        /// Selecting the row that is already selected returns early, with no event. The old row is
        /// released before the new one is pressed, and _selectedIndex is set from the new row or
        /// reset to -1.
        /// </summary>
        protected void SelectItem(FontItemElement element, bool riseEvent)
        {
	        if (_selectedElement == element) return;

            if (_selectedElement != null)
                _selectedElement.IsPressed = false;

            _selectedElement = element;

			if (_selectedElement != null)
			{
				_selectedElement.IsPressed = true;
				_selectedIndex = _selectedElement.FontIndex;
			}
			else
			{
				_selectedIndex = -1;
			}

			if (riseEvent)
                OnSelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wraps backward: with 5 fonts, index 0 or no selection (-1) goes to row 4, and index 3
        /// goes to 2.
        /// </summary>
        public void SelectPrevFont()
        {
            if (_selectedIndex > 0)
            {
                --_selectedIndex;
            }
            else
            {
                _selectedIndex = _fontsCount - 1;
            }
            SelectItem((FontItemElement)Children[_selectedIndex], true);
        }

        /// <summary>
        /// Wraps forward: with 5 fonts, no selection (-1) goes to row 0, index 2 goes to 3, and
        /// index 4 wraps to 0.
        /// </summary>
        public void SelectNextFont()
        {
            if (_selectedIndex != _fontsCount - 1)
            {
                ++_selectedIndex;
            }
            else
            {
                _selectedIndex = 0;
            }
            SelectItem((FontItemElement)Children[_selectedIndex], true);
        }
        /// <summary>
        /// The row takes the current count as its FontIndex and the count is then incremented; the
        /// third font added gets index 2, and Children[_fontsCount] is that new row.
        /// </summary>
        public void AddFont(FontHelper.FontInfo font, Framework.Style style, Framework.Style symbolFontStyle, C1Icon icon, int itemHeight)
        {
            Children.Add(new FontItemElement(font, _fontsCount, style, symbolFontStyle, icon, itemHeight));
            Subscribe((FontItemElement)Children[_fontsCount]);
            ++_fontsCount;
        }
        /// <summary>
        /// Linear search by exact, case-sensitive string equality; the first matching row wins, and
        /// null is returned when none match.
        /// </summary>
        protected FontItemElement GetElementByValue(string value)
        {
            foreach (FontItemElement item in Children)
            {
                if (item.SelectedFontFamily == value)
					return item;
			}

			return null;
		}

        /// <summary>
        /// Updates the rows in place, then marks the panel dirty so that the new heights and fonts
        /// are laid out again.
        /// </summary>
        public void UpdateFontItems(int itemHeight, List<FontHelper.FontInfo> fontsInfo)
        {
            for (int i = 0; i < _fontsCount; i++)
            {
                ((FontItemElement)Children[i]).UpdateFontItemElement(itemHeight, fontsInfo[i]);
            }
            SetDirty(true);
        }
        public void ApplyStyle(BaseStyle style, int dpi)
        {
	        // Only a FontPickerStyles supplies the panel style; its padding is zeroed and the
	        // result is scaled to the DPI. Every row then gets the drop-down item style.
	        if (style is FontPickerStyles par)
            {
	            par.DropDown.ApplyToStyle(Style);
				Style.Padding = Thickness.Empty;
	            Style.ScaleToDPI(dpi);
			}

	        ButtonStyles item = GetItemStyle(style);
	        foreach (FontItemElement el in Children)
	        {
	            el.ApplyStyle((BaseStyle)item, dpi);
	        }
		}

	    protected ButtonStyles GetItemStyle(BaseStyle style)
	    {
		    return (style as FontPickerStyles).DropDown.Item;
	    }

		public bool IsFinalized { get; private set; }

        /// <summary>
        /// Runs once. It unhooks each row's Pressed handler and disposes the styles.
        /// </summary>
        protected override void FinalizeUI()
        {
            if (!IsFinalized)
            {
                IsFinalized = true;

                base.FinalizeUI();

                foreach (FontItemElement el in Children)
                {
                    Unsubscribe(el);
                }

                this.DisposeStyles();
            }
        }

        List<IAccessibleElement> IAccessibleElementsHolder.GetAccessibleElements()
        {
            return Children.GetAccessibleChildren();
        }

        Framework.Style IStyledElement.Style { get => Style; set => Style = value; }
    }

    /// <summary>
    /// A drop-down form whose Control is a DropDownFontView.
    /// </summary>
    internal class FontPickerDropDownForm : DropDownForm, IFont
    {
        /// <summary>
        /// Filled on first use of FontDialog, which casts Control.
        /// </summary>
        DropDownFontView _fontDialog;

        public FontPickerDropDownForm(C1.Win.Input.Base.C1DropDownControlBase owner)
            : base(owner)
        {
            
        }

        public string SelectedFontFamily
        {
            get => FontDialog.SelectedFontFamily;
	        set => FontDialog.SelectedFontFamily = value;
        }

		protected override Size GetContentSize()
        {
            // Height is MaxFontsRowsCount times the first row's ItemHeight in device units, or
            // zero when there are no rows. For example, 10 rows of 20 logical pixels at 150
            // percent scaling give 10 × 30 = 300 pixels. All rows get the same height from the
            // constructor and from UpdateFontItems.
            Control.Height = Consts.MaxFontsRowsCount *
                                ( _fontDialog.Element.HasChildren ?
                                  C1.Util.Win.Win32.LogicalToDeviceUnits(Control, (_fontDialog.Element.Children[0] as FontItemElement).ItemHeight)
                                  : 0
                                );
	        return base.GetContentSize();
        }
		
        private DropDownFontView FontDialog
        {
            get
            {
                return _fontDialog ?? (_fontDialog = (DropDownFontView)Control);
            }
        }

		public override void ApplyStyle(BaseStyle style, int dpi)
        {
			FontDialog.ApplyStyle(style, dpi);
		}

		protected override void OnOwnerDropDownOpened()
        {
            // Mirrors the owner's right-to-left setting onto both the control and the panel
            // element.
            Control.RightToLeft = DropDownOwner.IsRightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
            
            _fontDialog.Element.RightToLeft = DropDownOwner.IsRightToLeft;

            // The width must be set before Layout so that rows size to the client width.
            // ScrollSize is then taken from the laid-out size so that the scroll range covers
            // every row.
            _fontDialog.Element.Width = Control.ClientSize.Width;
            _fontDialog.Element.Layout();
            _fontDialog.ScrollSize = _fontDialog.Element.Size;
            base.OnOwnerDropDownOpened();
        }

        
    }
}
