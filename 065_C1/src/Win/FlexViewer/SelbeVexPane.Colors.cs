using System.Threading;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexViewer.Localization;
using C1.Document;
using C1.Util.Localization;
using C1.C1Zip;
using C1.Win.DxToolkit;
using GcManipulations;
using C1.Win.Document;
using C1.Win.Document.Parameters;
using C1.Util.DX;
using SysTimer = System.Windows.Forms.Timer;
namespace C1.Win.FlexViewer
{
	/// <summary>
	/// The main pane of the viewer that is intended to provide the content of the preview
	/// for documents implementing the <see cref="IC1Document"/> interface.
	/// </summary>
	public partial class SelbeVexPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, C1.Win.Themes.Shared.IC1ThemeControl
	{
		/// <summary>
		/// Copies every viewer color and font from the theme proxy. A key the theme does not supply
		/// (an empty color, or no font value) resets the property to its default, so a theme
		/// without a value never keeps the one left by the previous theme.
		/// </summary>
		private void UpdateThemeProperties(C1.Win.Themes.Shared.C1ThemeProxy tp)
		{
			// The outline button setters below write into _style, and those writes fall between
			// BeginUpdate and EndUpdate. The finally block makes EndUpdate run even if a lookup or
			// setter throws, so _style is never left inside an update.
			_style.BeginUpdate();
			try
            {
				// Color.Empty is the "not set" marker for every color lookup here, so a theme
				// cannot assign an empty color on purpose.
				var backColor = tp.GetColor("SelbeVex\\Common\\BackColor", Color.Empty);
				if (!backColor.IsEmpty)
				{
					// Control.BackColor rejects colors with alpha below 255 unless the control
					// opts into transparent back colors, so the theme value is made opaque first.
					this.BackColor = Util.MakeOpaque(backColor);
				}
				else
				{
					// This is the standard Control reset; the control goes back to its ambient or
					// default back color.
					ResetBackColor();
				}
				var clr0 = tp.GetColor("SelbeVex\\Common\\SplitterColor", Color.Empty);
				if (!clr0.IsEmpty)
				{
					SplitterColor = clr0;
				}
				else
				{
					ResetSplitterColor();
				}
				var clr1 = tp.GetColor("SelbeVex\\Preview\\PageAreaBackColor", Color.Empty);
				if (!clr1.IsEmpty)
				{
					PageAreaBackColor = clr1;
				}
				else
				{
					ResetPageAreaBackColor();
				}
				var clr2 = tp.GetColor("SelbeVex\\Preview\\PageFillColor", Color.Empty);
				if (!clr2.IsEmpty)
				{
					PageFillColor = clr2;
				}
				else
				{
					ResetPageFillColor();
				}
				var clr3 = tp.GetColor("SelbeVex\\Preview\\LoadingPageForeColor", Color.Empty);
				if (!clr3.IsEmpty)
				{
					LoadingPageForeColor = clr3;
				}
				else
				{
					ResetLoadingPageForeColor();
				}
				// Fonts are tested with HasValue because they have no empty sentinel. A null
				// LoadingPageFont makes GetLoadingPageFont fall back to def_LoadingPageFont.
				var fnt0 = "SelbeVex\\Preview\\LoadingPageFont";
				if (tp.HasValue(fnt0))
				{
					LoadingPageFont = tp.GetFont(fnt0);
				}
				else
				{
					LoadingPageFont = null;
				}
				var clr4 = tp.GetColor("SelbeVex\\Preview\\FindMatchHighlightColor", Color.Empty);
				if (!clr4.IsEmpty)
				{
					FindMatchHighlightColor = clr4;
				}
				else
				{
					ResetFindMatchHighlightColor();
				}
				var clr5 = tp.GetColor("SelbeVex\\Preview\\ActiveFindMatchHighlightColor", Color.Empty);
				if (!clr5.IsEmpty)
				{
					ActiveFindMatchHighlightColor = clr5;
				}
				else
				{
					ResetActiveFindMatchHighlightColor();
				}
				var clr6 = tp.GetColor("SelbeVex\\Preview\\SelectionHighlightColor", Color.Empty);
				if (!clr6.IsEmpty)
				{
					SelectionHighlightColor = clr6;
				}
				else
				{
					ResetSelectionHighlightColor();
				}
				var clr7 = tp.GetColor("SelbeVex\\Preview\\TouchGripBackColor", Color.Empty);
				if (!clr7.IsEmpty)
				{
					TouchGripBackColor = clr7;
				}
				else
				{
					ResetTouchGripBackColor();
				}

				var clr8 = tp.GetColor("SelbeVex\\Preview\\TouchGripBorderColor", Color.Empty);
				if (!clr8.IsEmpty)
				{
					TouchGripBorderColor = clr8;
				}
				else
				{
					ResetTouchGripBorderColor();
				}

				////Outlines

				var clr9 = tp.GetColor("SelbeVex\\Outlines\\OutlineAreaBackColor", Color.Empty);
				if (!clr9.IsEmpty) 
				{
					OutlineAreaBackColor = clr9;
				}
				else
				{
					ResetOutlineAreaBackColor();
				}
				var clr10 = tp.GetColor("SelbeVex\\Outlines\\OutlineLineColor", Color.Empty);
				if (!clr10.IsEmpty) 
				{
					OutlineLineColor = clr10;
				}
				else
				{
					ResetOutlineLineColor();

				}
				var clr11 = tp.GetColor("SelbeVex\\Outlines\\OutlineBackColorNormal", Color.Empty);
				if (!clr11.IsEmpty) 
				{
					OutlineBackColorNormal = clr11;
				}
				else
				{
					ResetOutlineBackColorNormal();

				}
				var clr12 = tp.GetColor("SelbeVex\\Outlines\\OutlineBackColorHot", Color.Empty);
				if (!clr12.IsEmpty) 
				{
					OutlineBackColorHot = clr12;
				}
				else
				{
					ResetOutlineBackColorHot();

				}
				var clr13 = tp.GetColor("SelbeVex\\Outlines\\OutlineBackColorHotSelected", Color.Empty);
				if (!clr13.IsEmpty) 
				{
					OutlineBackColorHotSelected = clr13;
				}
				else
				{
					ResetOutlineBackColorHotSelected();
				}
				var clr14 = tp.GetColor("SelbeVex\\Outlines\\OutlineBackColorSelected", Color.Empty);
				if (!clr14.IsEmpty) 
				{
					OutlineBackColorSelected = clr14;
				}
				else
				{
					ResetOutlineBackColorSelected();

				}
				var clr15 = tp.GetColor("SelbeVex\\Outlines\\OutlineForeColorNormal", Color.Empty);
				if (!clr15.IsEmpty) 
				{
					OutlineForeColorNormal = clr15;
				}
				else
				{
					ResetOutlineForeColorNormal();
				}
				var clr16 = tp.GetColor("SelbeVex\\Outlines\\OutlineForeColorHot", Color.Empty);
				if (!clr16.IsEmpty) 
				{
					OutlineForeColorHot = clr16;
				}
				else
				{
					ResetOutlineForeColorHot();
				}
				var clr17 = tp.GetColor("SelbeVex\\Outlines\\OutlineForeColorHotSelected", Color.Empty);
				if (!clr17.IsEmpty) 
				{
					OutlineForeColorHotSelected = clr17;
				}
				else
				{
					ResetOutlineForeColorHotSelected();
				}
				var clr18 = tp.GetColor("SelbeVex\\Outlines\\OutlineForeColorSelected", Color.Empty);
				if (!clr18.IsEmpty) 
				{
					OutlineForeColorSelected = clr18;
				}
				else
				{
					ResetOutlineForeColorSelected();
				}
				// A missing font key clears OutlineFont to null rather than setting some fixed
				// font.
				var fnt1 = "SelbeVex\\Outlines\\OutlineFont";
				if (tp.HasValue(fnt1))
				{
					OutlineFont = tp.GetFont(fnt1);
				}
				else
				{
					OutlineFont = null;
				}
				var clr19 = tp.GetColor("SelbeVex\\Outlines\\CollapseButton\\Default\\ForeColor", Color.Empty);
				if (!clr19.IsEmpty)
				{
					OutlineButtonForeColorNormal = clr19;
				}
				else
				{
					ResetOutlineButtonForeColorNormal();
				}
				var clr20 = tp.GetColor("SelbeVex\\Outlines\\CollapseButton\\Default\\BackColor", Color.Empty);
				if (!clr20.IsEmpty)
				{
					OutlineButtonBackColorNormal = clr20;
				}
				else
                {
					ResetOutlineButtonBackColorNormal();
				}
				var clr21 = tp.GetColor("SelbeVex\\Outlines\\CollapseButton\\Default\\BorderColor", Color.Empty);
				if (!clr21.IsEmpty)
				{
					OutlineButtonBorderColorNormal = clr21;
				}
				else
				{
					ResetOutlineButtonBorderColorNormal();
				}
				var clr22 = tp.GetColor("SelbeVex\\Outlines\\CollapseButton\\Hot\\ForeColor", Color.Empty);
				if (!clr22.IsEmpty)
				{
					OutlineButtonForeColorHot = clr22;
				}
				else
				{
					ResetOutlineButtonForeColorHot();
				}
				var clr23 = tp.GetColor("SelbeVex\\Outlines\\CollapseButton\\Hot\\BackColor", Color.Empty);
				if (!clr23.IsEmpty)
				{
					OutlineButtonBackColorHot = clr23;
				}
				else
				{
					ResetOutlineButtonBackColorHot();
				}
				var clr24 = tp.GetColor("SelbeVex\\Outlines\\CollapseButton\\Hot\\BorderColor", Color.Empty);
				if (!clr24.IsEmpty)
				{
					OutlineButtonBorderColorHot = clr24;
				}
				else
				{
					ResetOutlineButtonBorderColorHot();
				}
				// The theme's HotPressed entries feed the Pressed properties.
				var clr25 = tp.GetColor("SelbeVex\\Outlines\\CollapseButton\\HotPressed\\ForeColor", Color.Empty);
				if (!clr25.IsEmpty)
				{
					OutlineButtonForeColorPressed = clr25;
				}
				else
				{
					ResetOutlineButtonForeColorPressed();
				}
				var clr26 = tp.GetColor("SelbeVex\\Outlines\\CollapseButton\\HotPressed\\BackColor", Color.Empty);
				if (!clr26.IsEmpty)
				{
					OutlineButtonBackColorPressed = clr26;
				}
				else
				{
					ResetOutlineButtonBackColorPressed();
				}
				var clr27 = tp.GetColor("SelbeVex\\Outlines\\CollapseButton\\HotPressed\\BorderColor", Color.Empty);
				if (!clr27.IsEmpty)
				{
					OutlineButtonBorderColorPressed = clr27;
				}
				else
				{
					ResetOutlineButtonBorderColorPressed();
				}

				////Parameters

				var clr28 = tp.GetColor("SelbeVex\\Parameters\\ParamHeaderBackColor", Color.Empty);
				if (!clr28.IsEmpty) 
				{
					ParamHeaderBackColor = clr28;
				}
				else
				{
					ResetParamHeaderBackColor();
				}
				var clr29 = tp.GetColor("SelbeVex\\Parameters\\ParamHeaderForeColor", Color.Empty);
				if (!clr29.IsEmpty) 
				{
					ParamHeaderForeColor = clr29;
				}
				else
				{
					ResetParamHeaderForeColor();

				}
				var clr30 = tp.GetColor("SelbeVex\\Parameters\\ParamErrorForeColor", Color.Empty);
				if (!clr30.IsEmpty) 
				{
					ParamErrorForeColor = clr30;
				}
				else
				{
					ResetParamErrorForeColor();
				}

				////Thumbnails

				var clr31 = tp.GetColor("SelbeVex\\Thumbnails\\ThumbAreaBackColor", Color.Empty);
				if (!clr31.IsEmpty) 
				{
					ThumbAreaBackColor = clr31;
				}
				else
				{
					ResetThumbAreaBackColor();
				}
				var clr32 = tp.GetColor("SelbeVex\\Thumbnails\\ThumbBackColorHot", Color.Empty);
				if (!clr32.IsEmpty) 
				{
					ThumbBackColorHot = clr32;
				}
				else
				{
					ResetThumbBackColorHot();
				}
				var clr33 = tp.GetColor("SelbeVex\\Thumbnails\\ThumbBackColorSelected", Color.Empty);
				if (!clr33.IsEmpty) 
				{
					ThumbBackColorSelected = clr33;
				}
				else
				{
					ResetThumbBackColorSelected();
				}
				var clr34 = tp.GetColor("SelbeVex\\Thumbnails\\ThumbBackColorPressed", Color.Empty);
				if (!clr34.IsEmpty) 
				{
					ThumbBackColorPressed = clr34;
				}
				else
				{
					ResetThumbBackColorPressed();
				}
				var clr35 = tp.GetColor("SelbeVex\\Thumbnails\\ThumbPageNumBackColor", Color.Empty);
				if (!clr35.IsEmpty) 
				{
					ThumbPageNumBackColor = clr35;
				}
				else
				{
					ResetThumbPageNumBackColor();
				}
				var clr36 = tp.GetColor("SelbeVex\\Thumbnails\\ThumbPageNumForeColor", Color.Empty);
				if (!clr36.IsEmpty) 
				{
					ThumbPageNumForeColor = clr36;
				}
				else
				{
					ResetThumbPageNumForeColor();
				}
				// A missing key leaves ThumbPageNumFont null, the same way as the other theme
				// fonts.
				var fnt2 = "SelbeVex\\Thumbnails\\ThumbPageNumFont";
				if (tp.HasValue(fnt2))
				{
					ThumbPageNumFont = tp.GetFont(fnt2);
				}
				else
				{
					ThumbPageNumFont = null;
				}
				var clr37 = tp.GetColor("SelbeVex\\Thumbnails\\ThumbPageAreaBackColor", Color.Empty);
				if (!clr37.IsEmpty) 
				{
					ThumbPageAreaBackColor = clr37;
				}
				else
				{
					ResetThumbPageAreaBackColor();
				}
			}
			finally
			{
				_style.EndUpdate();
			}
		}

		#region Constant define Block


		/// <summary>
		/// Gets or sets the color used to fill the area behind the document pages.
		/// </summary>
		[C1Description("SelbeVexPane.PageAreaBackColor", "The color used to fill the area behind the document pages."),
		C1Category("Colors")]
		public Color PageAreaBackColor
		{
			get
			{
				return _pageAreaBackColor;
			}
			set
			{
				// Alpha is forced to 255 before the comparison. For example, ARGB(128, 10, 20, 30)
				// is stored as (255, 10, 20, 30), and setting it while that opaque color is
				// current changes nothing.
				if (value.A < 255)
					value = Color.FromArgb(255, value);
				// Color equality also compares known-color identity, so Color.White and
				// FromArgb(255, 255, 255, 255) count as different here and still raise the change.
				if (_pageAreaBackColor != value)
				{
					_pageAreaBackColor = value;
					// In paginated mode the page viewer background follows this property.
					// Otherwise PageFillColor drives it, so in each mode only one of the two
					// setters writes _pageViewer.BackColor.
					if (Paginated)
						_pageViewer.BackColor = new ColorF(value);
					OnPropertyChanged("PageAreaBackColor");
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializePageAreaBackColor()
		{
			// The designer writes the property only when it differs from the default. Because the
			// setter forces opacity, the stored value is always opaque.
			return _pageAreaBackColor != def_PageAreaBackColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetPageAreaBackColor()
		{
			// Goes through the setter, so the viewer update and the change notification happen as
			// with any other assignment.
			PageAreaBackColor = def_PageAreaBackColor;
		}

		/// <summary>
		/// Gets or sets the color used to fill the document pages before drawing the content.
		/// </summary>
		[C1Description("SelbeVexPane.PageFillColor", "The color used to fill the document pages before drawing the content."),
		C1Category("Colors")]
		public Color PageFillColor
		{
			get
			{
				return _pageFillColor;
			}
			set
			{
				// Same opacity rule as PageAreaBackColor: partly transparent input has its alpha
				// replaced by 255.
				if (value.A < 255)
					value = Color.FromArgb(255, value);
				if (_pageFillColor != value) {
					// Pending thumbnail draws are dropped before the new fill is stored, and
					// cached thumbnail images are cleared after it, because both were based on the
					// previous fill.
					ClearThumbsToDraw();
					_pageFillColor = value;
					ClearThumbImages(_thumbPanel.Elements);
					// Outside paginated mode the page viewer background takes the page fill rather
					// than PageAreaBackColor.
					if (!Paginated)
						_pageViewer.BackColor = new ColorF(value);
					OnPropertyChanged("PageFillColor");
					// Only the panel currently in view is invalidated.
					if (ThumbViewActive) {
						// need to refresh thumbs with new color
						_thumbPanel.Invalidate();
					} else {
						_pagePanel.Invalidate();
					}
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializePageFillColor()
		{
			return _pageFillColor != def_PageFillColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetPageFillColor()
		{
			PageFillColor = def_PageFillColor;
		}


		/// <summary>
		/// Gets or sets the color used to draw the message on a page which is not loaded yet.
		/// </summary>
		[C1Description("SelbeVexPane.LoadingPageForeColor", "The color used to draw the message on a page which is not loaded yet."),
		C1Category("Colors")]
		public Color LoadingPageForeColor
		{
			get
			{
				return _loadingPageForeColor;
			}
			set
			{
				// Unlike the page colors, this value is not made opaque and is stored as given.
				if (_loadingPageForeColor != value)
				{
					_loadingPageForeColor = value;
					OnPropertyChanged("LoadingPageForeColor");
					// The message appears only on pages not loaded yet, so a repaint is requested
					// only while Generating is true.
					if (Generating)
						_pagePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeLoadingPageForeColor()
		{
			return _loadingPageForeColor != def_LoadingPageForeColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetLoadingPageForeColor()
		{
			LoadingPageForeColor = def_LoadingPageForeColor;
		}

		/// <summary>
		/// Specifies the font used for drawing the message on a page which is not loaded yet.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("SelbeVexPane.LoadingPageFont", "Specifies the font used for drawing the message on a page which is not loaded yet.")]
		[DefaultValue((string)null)]
		[Localizable(true)]
		public Font LoadingPageFont
		{
			get
			{
				return _loadingPageFont;
			}
			// Null is a valid value and means "use the default font". DefaultValue(null) keeps the
			// designer from serializing it.
			set
			{
				if (_loadingPageFont != value)
				{
					_loadingPageFont = value;
					// Unlike LoadingPageForeColor, this setter does not invalidate the page panel.
					OnPropertyChanged("LoadingPageFont");
				}
			}
		}

		/// <summary>
		/// Use this rather than the property when drawing, because it turns a null LoadingPageFont
		/// into def_LoadingPageFont.
		/// </summary>
		internal Font GetLoadingPageFont()
		{
			return _loadingPageFont ?? def_LoadingPageFont;
		}


		/// <summary>
		/// Gets or sets the color used to highlight each find match except the active one.
		/// </summary>
		[C1Description("SelbeVexPane.FindMatchHighlightColor", "The color used to highlight each find match except the active one."),
		C1Category("Colors")]
		public Color FindMatchHighlightColor
		{
			get
			{
				return _findMatchHighlightColor;
			}
			set
			{
				if (_findMatchHighlightColor != value)
				{
					_findMatchHighlightColor = value;
					// Keeps _findMatchHighlight in step with the property.
					_findMatchHighlight.BackColor = value;
					OnPropertyChanged("FindMatchHighlightColor");
					// _textSearchManager can be null here. A repaint is needed only when matches
					// are currently found.
					if (_textSearchManager != null && _textSearchManager.HasFoundPositions())
					{
						_pagePanel.Invalidate();
					}
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeFindMatchHighlightColor()
		{
			return _findMatchHighlightColor != def_FindMatchHighlightColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetFindMatchHighlightColor()
		{
			FindMatchHighlightColor = def_FindMatchHighlightColor;
		}

		/// <summary>
		/// Gets or sets the color used to highlight the active find match.
		/// </summary>
		[C1Description("SelbeVexPane.ActiveFindMatchHighlightColor", "The color used to highlight the active find match."),
		C1Category("Colors")]
		public Color ActiveFindMatchHighlightColor
		{
			get
			{
				return _activeFindMatchHighlightColor;
			}
			set
			{
				if (_activeFindMatchHighlightColor != value)
				{
					_activeFindMatchHighlightColor = value;
					// Keeps _activeFindMatchHighlight in step with the property.
					_activeFindMatchHighlight.BackColor = value;
					OnPropertyChanged("ActiveFindMatchHighlightColor");
					// Same guard as for the other find matches: a repaint is needed only when
					// found positions exist.
					if (_textSearchManager != null && _textSearchManager.HasFoundPositions())
					{
						_pagePanel.Invalidate();
					}
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeActiveFindMatchHighlightColor()
		{
			return _activeFindMatchHighlightColor != def_ActiveFindMatchHighlightColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetActiveFindMatchHighlightColor()
		{
			ActiveFindMatchHighlightColor = def_ActiveFindMatchHighlightColor;
		}

		/// <summary>
		/// Gets or sets the color used to highlight text selection.
		/// </summary>
		[C1Description("SelbeVexPane.SelectionHighlightColor", "The color used to highlight text selection."),
		C1Category("Colors")]
		public Color SelectionHighlightColor
		{
			get
			{
				return _selectionHighlightColor;
			}
			set
			{
				if (_selectionHighlightColor != value)
				{
					_selectionHighlightColor = value;
					// Keeps _selectionHighlight in step with the property.
					_selectionHighlight.BackColor = value;
					OnPropertyChanged("SelectionHighlightColor");
					// A null _selectedRange means there is no selection, so nothing on the page
					// shows this color.
					if (_selectedRange != null)
					{
						_pagePanel.Invalidate();
					}
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeSelectionHighlightColor()
		{
			return _selectionHighlightColor != def_SelectionHighlightColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetSelectionHighlightColor()
		{
			SelectionHighlightColor = def_SelectionHighlightColor;
		}

		/// <summary>
		/// Gets or sets the color used for filling background of a grip handle for text selection with touch.
		/// </summary>
		[C1Description("SelbeVexPane.TouchGripBackColor", "The color used for filling background of a grip handle for text selection with touch."),
		C1Category("Colors")]
		public Color TouchGripBackColor
		{
			get
			{
				return _touchGripBackColor;
			}
			set
			{
				// No invalidate follows, so the new grip color shows only once the grips are next
				// painted.
				if (_touchGripBackColor != value)
				{
					_touchGripBackColor = value;
					OnPropertyChanged("TouchGripBackColor");
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeTouchGripBackColor()
		{
			return _touchGripBackColor != def_TouchGripBackColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetTouchGripBackColor()
		{
			TouchGripBackColor = def_TouchGripBackColor;
		}

		/// <summary>
		/// Gets or sets the color used for drawing border of a selection grip handle.
		/// </summary>
		[C1Description("SelbeVexPane.TouchGripBorderColor", "The color used for drawing border of a selection grip handle."),
		C1Category("Colors")]
		public Color TouchGripBorderColor
		{
			get
			{
				return _touchGripBorderColor;
			}
			set
			{
				// As with the grip back color, no repaint is requested here.
				if (_touchGripBorderColor != value)
				{
					_touchGripBorderColor = value;
					OnPropertyChanged("TouchGripBorderColor");
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeTouchGripBorderColor()
		{
			return _touchGripBorderColor != def_TouchGripBorderColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetTouchGripBorderColor()
		{
			TouchGripBorderColor = def_TouchGripBorderColor;
		}

		/// <summary>
		/// Gets or sets the color of the splitter for resizing the outline and parameter panels.
		/// </summary>
		[C1Description("SelbeVexPane.SplitterColor", "The color of the splitter for resizing the outline and parameter panels."),
		C1Category("Colors")]
		public Color SplitterColor
		{
			get
			{
				return _splitterColor;
			}
			set
			{
				if (_splitterColor != value)
				{
					_splitterColor = value;
					OnPropertyChanged("SplitterColor");
					// One color is shared by the parameter and outline splitters, so both are
					// repainted.
					_paramSplitter.Invalidate();
					_otSplitter.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeSplitterColor()
		{
			return _splitterColor != def_SplitterColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetSplitterColor()
		{
			SplitterColor = def_SplitterColor;
		}

		/// <summary>
		/// Gets or sets the background color for the outline panel. 
		/// </summary>
		[C1Description("SelbeVexPane.OutlineAreaBackColor", "The background color for the outline panel."),
		C1Category("Colors")]
		public Color OutlineAreaBackColor
		{
			get
			{
				return _outlineAreaBackColor;
			}
			set
			{
				if (_outlineAreaBackColor != value)
				{
					_outlineAreaBackColor = value;
					// The outline viewer receives the color directly as ColorF, and no explicit
					// invalidate follows.
					_outlineViewer.BackColor = new ColorF(value);
					OnPropertyChanged("OutlineAreaBackColor");
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineAreaBackColor()
		{
			return _outlineAreaBackColor != def_OutlineAreaBackColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineAreaBackColor()
		{
			OutlineAreaBackColor = def_OutlineAreaBackColor;
		}

		/// <summary>
		/// Gets or sets the color of a vertical line drawn for child outline nodes.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineLineColor", "The color of a vertical line drawn for child outline nodes."),
		C1Category("Colors")]
		public Color OutlineLineColor
		{
			get
			{
				return _outlineLineColor;
			}
			set
			{
				if (_outlineLineColor != value)
				{
					_outlineLineColor = value;
					OnPropertyChanged("OutlineLineColor");
					// Every outline item color setter invalidates the outline panel so the change
					// becomes visible.
					_outlinePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineLineColor()
		{
			return _outlineLineColor != def_OutlineLineColor;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineLineColor()
		{
			OutlineLineColor = def_OutlineLineColor;
		}

		/// <summary>
		/// Gets or sets the background color used for filling outline items in normal state.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineBackColorNormal", "The background color used for filling outline items in normal state."),
		C1Category("Colors")]
		public Color OutlineBackColorNormal
		{
			get
			{
				return _outlineBackColorNormal;
			}
			set
			{
				if (_outlineBackColorNormal != value)
				{
					_outlineBackColorNormal = value;
					OnPropertyChanged("OutlineBackColorNormal");
					_outlinePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineBackColorNormal()
		{
			return _outlineBackColorNormal != def_OutlineBackColorNormal;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineBackColorNormal()
		{
			OutlineBackColorNormal = def_OutlineBackColorNormal;
		}

		/// <summary>
		/// Gets or sets the background color used for filling outline items in 'hot' state.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineBackColorHot", "The background color used for filling outline items in 'hot' state."),
		C1Category("Colors")]
		public Color OutlineBackColorHot
		{
			get
			{
				return _outlineBackColorHot;
			}
			set
			{
				if (_outlineBackColorHot != value)
				{
					_outlineBackColorHot = value;
					OnPropertyChanged("OutlineBackColorHot");
					_outlinePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineBackColorHot()
		{
			return _outlineBackColorHot != def_OutlineBackColorHot;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineBackColorHot()
		{
			OutlineBackColorHot = def_OutlineBackColorHot;
		}

		/// <summary>
		/// Gets or sets the background color used for filling the selected outline item in 'hot' state.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineBackColorHotSelected", "The background color used for filling the selected outline item in 'hot' state."),
		C1Category("Colors")]
		public Color OutlineBackColorHotSelected
		{
			get
			{
				return _outlineBackColorHotSelected;
			}
			set
			{
				if (_outlineBackColorHotSelected != value)
				{
					_outlineBackColorHotSelected = value;
					OnPropertyChanged("OutlineBackColorHotSelected");
					_outlinePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineBackColorHotSelected()
		{
			return _outlineBackColorHotSelected != def_OutlineBackColorHotSelected;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineBackColorHotSelected()
		{
			OutlineBackColorHotSelected = def_OutlineBackColorHotSelected;
		}

		/// <summary>
		/// Gets or sets the background color used for filling the selected outline item.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineBackColorSelected", "The background color used for filling the selected outline item."),
		C1Category("Colors")]
		public Color OutlineBackColorSelected
		{
			get
			{
				return _outlineBackColorSelected;
			}
			set
			{
				if (_outlineBackColorSelected != value)
				{
					_outlineBackColorSelected = value;
					OnPropertyChanged("OutlineBackColorSelected");
					_outlinePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineBackColorSelected()
		{
			return _outlineBackColorSelected != def_OutlineBackColorSelected;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineBackColorSelected()
		{
			OutlineBackColorSelected = def_OutlineBackColorSelected;
		}

		/// <summary>
		/// Gets or sets the foreground color used for drawing text on the outline items in normal state.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineForeColorNormal", "The foreground color used for drawing text on the outline items in normal state."),
		C1Category("Colors")]
		public Color OutlineForeColorNormal
		{
			get
			{
				return _outlineForeColorNormal;
			}
			set
			{
				if (_outlineForeColorNormal != value)
				{
					_outlineForeColorNormal = value;
					OnPropertyChanged("OutlineForeColorNormal");
					_outlinePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineForeColorNormal()
		{
			return _outlineForeColorNormal != def_OutlineForeColorNormal;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineForeColorNormal()
		{
			OutlineForeColorNormal = def_OutlineForeColorNormal;
		}

		/// <summary>
		/// Gets or sets the foreground color used for drawing text on 'hot' outline items.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineForeColorHot", "The foreground color used for drawing text on 'hot' outline items."),
		C1Category("Colors")]
		public Color OutlineForeColorHot
		{
			get
			{
				return _outlineForeColorHot;
			}
			set
			{
				if (_outlineForeColorHot != value)
				{
					_outlineForeColorHot = value;
					OnPropertyChanged("OutlineForeColorHot");
					_outlinePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineForeColorHot()
		{
			return _outlineForeColorHot != def_OutlineForeColorHot;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineForeColorHot()
		{
			OutlineForeColorHot = def_OutlineForeColorHot;
		}

		/// <summary>
		/// Gets or sets the foreground color used for drawing text on a selected outline item when it is also 'hot'.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineForeColorHotSelected", "The foreground color used for drawing text on a selected outline item when it is also 'hot'."),
		C1Category("Colors")]
		public Color OutlineForeColorHotSelected
		{
			get
			{
				return _outlineForeColorHotSelected;
			}
			set
			{
				if (_outlineForeColorHotSelected != value)
				{
					_outlineForeColorHotSelected = value;
					OnPropertyChanged("OutlineForeColorHotSelected");
					_outlinePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineForeColorHotSelected()
		{
			return _outlineForeColorHotSelected != def_OutlineForeColorHotSelected;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineForeColorHotSelected()
		{
			OutlineForeColorHotSelected = def_OutlineForeColorHotSelected;
		}

		/// <summary>
		/// Gets or sets the foreground color used for drawing text on a selected outline item.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineForeColorSelected", "The foreground color used for drawing text on a selected outline item."),
		C1Category("Colors")]
		public Color OutlineForeColorSelected
		{
			get
			{
				return _outlineForeColorSelected;
			}
			set
			{
				if (_outlineForeColorSelected != value)
				{
					_outlineForeColorSelected = value;
					OnPropertyChanged("OutlineForeColorSelected");
					_outlinePanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineForeColorSelected()
		{
			return _outlineForeColorSelected != def_OutlineForeColorSelected;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineForeColorSelected()
		{
			OutlineForeColorSelected = def_OutlineForeColorSelected;
		}

		/// <summary>
		/// Gets or sets the foreground color of the expand/collapse outline button in normal state.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineButtonForeColorNormal", "The foreground color of the expand/collapse outline button in normal state."),
		C1Category("Colors")]
		public Color OutlineButtonForeColorNormal
		{
			get
			{
				return _outlineButtonForeColorNormal;
			}
			set
			{
				if (_outlineButtonForeColorNormal != value)
				{
					_outlineButtonForeColorNormal = value;
					// The field and the StyleColor entry in _style are written together. When a
					// theme is applied, these style writes are batched inside
					// BeginUpdate/EndUpdate.
					_style[StyleColor.OutlineButtonForeNormal] = new ColorF(value);
					OnPropertyChanged("OutlineButtonForeColorNormal");
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineButtonForeColorNormal()
		{
			// As with the other colors, Color equality includes known-color identity, so a named
			// color with the same ARGB as the default still serializes.
			return _outlineButtonForeColorNormal != def_OutlineButtonForeColorNormal;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineButtonForeColorNormal()
		{
			// Going through the setter keeps the _style entry in step with the field.
			OutlineButtonForeColorNormal = def_OutlineButtonForeColorNormal;
		}

		/// <summary>
		/// Gets or sets the background color of the expand/collapse outline button in normal state.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineButtonBackColorNormal", "The background color of the expand/collapse outline button in normal state."),
		C1Category("Colors")]
		public Color OutlineButtonBackColorNormal
		{
			get
			{
				return _outlineButtonBackColorNormal;
			}
			set
			{
				if (_outlineButtonBackColorNormal != value)
				{
					_outlineButtonBackColorNormal = value;
					// Written together with the field, the same way as the normal-state fore
					// color.
					_style[StyleColor.OutlineButtonBackNormal] = new ColorF(value);
					OnPropertyChanged("OutlineButtonBackColorNormal");
				}
			}
		}
		/// <summary>
		/// Determines if the property should be serialized to the host's form designer.
		/// </summary>
		protected internal bool ShouldSerializeOutlineButtonBackColorNormal()
		{
			return _outlineButtonBackColorNormal != def_OutlineButtonBackColorNormal;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetOutlineButtonBackColorNormal()
		{
			OutlineButtonBackColorNormal = def_OutlineButtonBackColorNormal;
		}
	}
	#endregion
}
