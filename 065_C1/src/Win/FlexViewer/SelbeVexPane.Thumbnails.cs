/*
 * Exposes the designer-visible appearance settings for the outline buttons, the parameter panel
 * and the page thumbnails, and switches between the page view and the thumbnail view. Each setter
 * acts only when the value really changes: it stores the value in its field, pushes it into the
 * `_style` table, a child element or every thumbnail, and then raises PropertyChanged. Each
 * ShouldSerialize/Reset pair compares against or restores the matching `def_` field. Turning on
 * the thumbnail view builds one ThumbElement per page holder the first time and rebinds both
 * scrollbars to the thumbnail panel. Thumbnails waiting to be drawn go into a queue, with a set of
 * page indices to drop duplicates, both guarded by `_extraSync`; a worker is started while work is
 * pending, and a timer tick repaints the panel when a flag asks for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.InputPanel;
using C1.Framework;
using C1.Win.FlexViewer.Localization;
using C1.Win.DxToolkit;
using C1.Util.DX;

namespace C1.Win.FlexViewer
{
	[Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
	public partial class SelbeVexPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, C1.Win.Themes.Shared.IC1ThemeControl
	{
	

#region Outline style

		/// <summary>
		/// Normal-state border color of the outline button. The Color is kept in a field for the
		/// getter and for serialization, and it is also written as a ColorF into `_style` under its
		/// StyleColor key, the table the outline drawing reads from.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineButtonBorderColorNormal", "The border color of the expand/collapse outline button in normal state.")]
		[C1Category("Colors")]
		public Color OutlineButtonBorderColorNormal
		{
			get
			{
				return _outlineButtonBorderColorNormal;
			}
			set
			{
				// Assigning an equal color does nothing, so no PropertyChanged is raised and
				// `_style` is not rewritten.
				if (_outlineButtonBorderColorNormal != value)
				{
					_outlineButtonBorderColorNormal = value;
					_style[StyleColor.OutlineButtonBorderNormal] = new ColorF(value);
					OnPropertyChanged("OutlineButtonBorderColorNormal");
				}
			}
		}

		/// <summary>
		/// Determines whether the OutlineButtonBorderColorNormal property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeOutlineButtonBorderColorNormal()
		{
			// Returns true only when the value differs from `def_OutlineButtonBorderColorNormal`,
			// so the designer persists non-default colors only.
			return _outlineButtonBorderColorNormal != def_OutlineButtonBorderColorNormal;
		}

		/// <summary>
		/// Resets the OutlineButtonBorderColorNormal property to its default value.
		/// </summary>
		public void ResetOutlineButtonBorderColorNormal()
		{
			// Goes through the property setter rather than the field, so the `_style` entry and
			// the notification follow the reset; if the color is already the default, nothing
			// happens.
			OutlineButtonBorderColorNormal = def_OutlineButtonBorderColorNormal;
		}

		/// <summary>
		/// Same pattern for the hot-state glyph color, written to
		/// `StyleColor.OutlineButtonForeHot`.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineButtonForeColorHot", "The foreground color of the expand/collapse outline button in 'hot' state.")]
		[C1Category("Colors")]
		public Color OutlineButtonForeColorHot
		{
			get
			{
				return _outlineButtonForeColorHot;
			}
			set
			{
				if (_outlineButtonForeColorHot != value)
				{
					_outlineButtonForeColorHot = value;
					_style[StyleColor.OutlineButtonForeHot] = new ColorF(value);
					OnPropertyChanged("OutlineButtonForeColorHot");
				}
			}
		}

		/// <summary>
		/// Determines whether the OutlineButtonForeColorHot property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeOutlineButtonForeColorHot()
		{
			return _outlineButtonForeColorHot != def_OutlineButtonForeColorHot;
		}

		/// <summary>
		/// Resets the OutlineButtonForeColorHot property to its default value.
		/// </summary>
		public void ResetOutlineButtonForeColorHot()
		{
			OutlineButtonForeColorHot = def_OutlineButtonForeColorHot;
		}

		/// <summary>
		/// Hot-state background color; mirrored into `_style` under
		/// `StyleColor.OutlineButtonBackHot`.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineButtonBackColorHot", "The background color of the expand/collapse outline button in 'hot' state.")]
		[C1Category("Colors")]
		public Color OutlineButtonBackColorHot
		{
			get
			{
				return _outlineButtonBackColorHot;
			}
			set
			{
				if (_outlineButtonBackColorHot != value)
				{
					_outlineButtonBackColorHot = value;
					_style[StyleColor.OutlineButtonBackHot] = new ColorF(value);
					OnPropertyChanged("OutlineButtonBackColorHot");
				}
			}
		}

		/// <summary>
		/// Determines whether the OutlineButtonBackColorHot property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeOutlineButtonBackColorHot()
		{
			return _outlineButtonBackColorHot != def_OutlineButtonBackColorHot;
		}

		/// <summary>
		/// Resets the OutlineButtonBackColorHot property to its default value.
		/// </summary>
		public void ResetOutlineButtonBackColorHot()
		{
			OutlineButtonBackColorHot = def_OutlineButtonBackColorHot;
		}

		/// <summary>
		/// Hot-state border color; mirrored into `_style` under
		/// `StyleColor.OutlineButtonBorderHot`.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineButtonBorderColorHot", "The border color of the expand/collapse outline button in 'hot' state.")]
		[C1Category("Colors")]
		public Color OutlineButtonBorderColorHot
		{
			get
			{
				return _outlineButtonBorderColorHot;
			}
			set
			{
				if (_outlineButtonBorderColorHot != value)
				{
					_outlineButtonBorderColorHot = value;
					_style[StyleColor.OutlineButtonBorderHot] = new ColorF(value);
					OnPropertyChanged("OutlineButtonBorderColorHot");
				}
			}
		}

		/// <summary>
		/// Determines whether the OutlineButtonBorderColorHot property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeOutlineButtonBorderColorHot()
		{
			return _outlineButtonBorderColorHot != def_OutlineButtonBorderColorHot;
		}

		/// <summary>
		/// Resets the OutlineButtonBorderColorHot property to its default value.
		/// </summary>
		public void ResetOutlineButtonBorderColorHot()
		{
			OutlineButtonBorderColorHot = def_OutlineButtonBorderColorHot;
		}

		/// <summary>
		/// Pressed-state glyph color; mirrored into `_style` under
		/// `StyleColor.OutlineButtonForePressed`.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineButtonForeColorPressed", "The foreground color of the expand/collapse outline button in pressed state.")]
		[C1Category("Colors")]
		public Color OutlineButtonForeColorPressed
		{
			get
			{
				return _outlineButtonForeColorPressed;
			}
			set
			{
				if (_outlineButtonForeColorPressed != value)
				{
					_outlineButtonForeColorPressed = value;
					_style[StyleColor.OutlineButtonForePressed] = new ColorF(value);
					OnPropertyChanged("OutlineButtonForeColorPressed");
				}
			}
		}

		/// <summary>
		/// Determines whether the OutlineButtonForeColorPressed property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeOutlineButtonForeColorPressed()
		{
			return _outlineButtonForeColorPressed != def_OutlineButtonForeColorPressed;
		}

		/// <summary>
		/// Resets the OutlineButtonForeColorPressed property to its default value.
		/// </summary>
		public void ResetOutlineButtonForeColorPressed()
		{
			OutlineButtonForeColorPressed = def_OutlineButtonForeColorPressed;
		}

		/// <summary>
		/// Pressed-state background color; mirrored into `_style` under
		/// `StyleColor.OutlineButtonBackPressed`.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineButtonBackColorPressed", "The background color of the expand/collapse outline button in pressed state.")]
		[C1Category("Colors")]
		public Color OutlineButtonBackColorPressed
		{
			get
			{
				return _outlineButtonBackColorPressed;
			}
			set
			{
				if (_outlineButtonBackColorPressed != value)
				{
					_outlineButtonBackColorPressed = value;
					_style[StyleColor.OutlineButtonBackPressed] = new ColorF(value);
					OnPropertyChanged("OutlineButtonBackColorPressed");
				}
			}
		}

		/// <summary>
		/// Determines whether the OutlineButtonBackColorPressed property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeOutlineButtonBackColorPressed()
		{
			return _outlineButtonBackColorPressed != def_OutlineButtonBackColorPressed;
		}

		/// <summary>
		/// Resets the OutlineButtonBackColorPressed property to its default value.
		/// </summary>
		public void ResetOutlineButtonBackColorPressed()
		{
			OutlineButtonBackColorPressed = def_OutlineButtonBackColorPressed;
		}

		/// <summary>
		/// Pressed-state border color; mirrored into `_style` under
		/// `StyleColor.OutlineButtonBorderPressed`.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineButtonBorderColorPressed", "The border color of the expand/collapse outline button in pressed state.")]
		[C1Category("Colors")]
		public Color OutlineButtonBorderColorPressed
		{
			get
			{
				return _outlineButtonBorderColorPressed;
			}
			set
			{
				if (_outlineButtonBorderColorPressed != value)
				{
					_outlineButtonBorderColorPressed = value;
					_style[StyleColor.OutlineButtonBorderPressed] = new ColorF(value);
					OnPropertyChanged("OutlineButtonBorderColorPressed");
				}
			}
		}

		/// <summary>
		/// Determines whether the OutlineButtonBorderColorPressed property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeOutlineButtonBorderColorPressed()
		{
			return _outlineButtonBorderColorPressed != def_OutlineButtonBorderColorPressed;
		}

		/// <summary>
		/// Resets the OutlineButtonBorderColorPressed property to its default value.
		/// </summary>
		public void ResetOutlineButtonBorderColorPressed()
		{
			OutlineButtonBorderColorPressed = def_OutlineButtonBorderColorPressed;
		}

		/// <summary>
		/// Null is the default and means "use `def_OutlineFont`"; use GetOutlineFont to get the
		/// font actually in effect.
		/// </summary>
		[C1Description("SelbeVexPane.OutlineFont", "Specifies the font used for drawing outlines.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		[Localizable(true)]
		public Font OutlineFont
		{
			get
			{
				return _outlineFont;
			}
			set
			{
				// The casts to object force a reference comparison, so assigning a different Font
				// instance with identical settings still counts as a change.
				if (((object)_outlineFont) != ((object)value))
				{
					_outlineFont = value;
					// Text layouts cached by the outline panel were measured with the old font, so
					// they are dropped and must be rebuilt before the next paint.
					_outlinePanel.ClearTextLayouts();
					OnPropertyChanged("OutlineFont");
				}
			}
		}

		/// <summary>
		/// Returns the font in effect: the assigned font, or `def_OutlineFont` when OutlineFont is
		/// null.
		/// </summary>
		internal Font GetOutlineFont()
		{
			return _outlineFont ?? def_OutlineFont;
		}

#endregion

#region Parameter editor

		/// <summary>
		/// The header color is stored even while `_header` is null, so it is not lost before the
		/// header exists; it is pushed to the header only when the header is present.
		/// </summary>
		[C1Description("SelbeVexPane.ParamHeaderBackColor", "The background color of the Parameters panel header.")]
		[C1Category("Colors")]
		public Color ParamHeaderBackColor
		{
			get
			{
				return _paramHeaderBackColor;
			}
			set
			{
				if (_paramHeaderBackColor != value)
				{
					_paramHeaderBackColor = value;
					if (_header != null)
					{
						_header.BackColor = value;
					}
					OnPropertyChanged("ParamHeaderBackColor");
				}
			}
		}

		/// <summary>
		/// Determines whether the ParamHeaderBackColor property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeParamHeaderBackColor()
		{
			return _paramHeaderBackColor != def_ParamHeaderBackColor;
		}

		/// <summary>
		/// Resets the ParamHeaderBackColor property to its default value.
		/// </summary>
		public void ResetParamHeaderBackColor()
		{
			ParamHeaderBackColor = def_ParamHeaderBackColor;
		}

		/// <summary>
		/// Same pattern as ParamHeaderBackColor: stored always, pushed to `_header` only when it
		/// exists.
		/// </summary>
		[C1Description("SelbeVexPane.ParamHeaderForeColor", "The foreground color of the Parameters panel header.")]
		[C1Category("Colors")]
		public Color ParamHeaderForeColor
		{
			get
			{
				return _paramHeaderForeColor;
			}
			set
			{
				if (_paramHeaderForeColor != value)
				{
					_paramHeaderForeColor = value;
					// The assignment goes through InputComponent's ForeColor member via the cast,
					// not through the member of `_header`'s declared type.
					if (_header != null)
					{
						((InputComponent)_header).ForeColor = value;
					}
					OnPropertyChanged("ParamHeaderForeColor");
				}
			}
		}

		/// <summary>
		/// Determines whether the ParamHeaderForeColor property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeParamHeaderForeColor()
		{
			return _paramHeaderForeColor != def_ParamHeaderForeColor;
		}

		/// <summary>
		/// Resets the ParamHeaderForeColor property to its default value.
		/// </summary>
		public void ResetParamHeaderForeColor()
		{
			ParamHeaderForeColor = def_ParamHeaderForeColor;
		}

		/// <summary>
		/// The error color is not stored in the sections themselves; each section is told to
		/// refresh its error text color from the pane.
		/// </summary>
		[C1Description("SelbeVexPane.ParamErrorForeColor", "The color of the validation error message displayed for the report parameters.")]
		[C1Category("Colors")]
		public Color ParamErrorForeColor
		{
			get
			{
				return _paramErrorForeColor;
			}
			set
			{
				if (_paramErrorForeColor != value)
				{
					_paramErrorForeColor = value;
					// With no parameter sections the loop does nothing, and only the notification
					// is raised.
					foreach (BaseParamSection section in _paramSections)
					{
						section.UpdateErrForeColor();
					}
					OnPropertyChanged("ParamErrorForeColor");
				}
			}
		}

		/// <summary>
		/// Determines whether the ParamErrorForeColor property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeParamErrorForeColor()
		{
			return _paramErrorForeColor != def_ParamErrorForeColor;
		}

		/// <summary>
		/// Resets the ParamErrorForeColor property to its default value.
		/// </summary>
		public void ResetParamErrorForeColor()
		{
			ParamErrorForeColor = def_ParamErrorForeColor;
		}

#endregion

#region Thumbnails

		/// <summary>
		/// Unlike the other thumbnail colors, this one is pushed straight into the scroll viewer's
		/// BackColor. The setter uses `_thumbViewer` without a null check, so it relies on
		/// CreateThumbsViewer having run.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbAreaBackColor", "The color used to fill the area behind the page thumbnails.")]
		[C1Category("Colors")]
		public Color ThumbAreaBackColor
		{
			get
			{
				return _thumbAreaBackColor;
			}
			set
			{
				if (_thumbAreaBackColor != value)
				{
					_thumbAreaBackColor = value;
					_thumbViewer.BackColor = new ColorF(value);
					OnPropertyChanged("ThumbAreaBackColor");
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbAreaBackColor property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbAreaBackColor()
		{
			return _thumbAreaBackColor != def_ThumbAreaBackColor;
		}

		/// <summary>
		/// Resets the ThumbAreaBackColor property to its default value.
		/// </summary>
		public void ResetThumbAreaBackColor()
		{
			ThumbAreaBackColor = def_ThumbAreaBackColor;
		}

		/// <summary>
		/// The hot, selected and pressed thumbnail colors are not copied into the thumbnails; the
		/// setter only requests a repaint of `_thumbPanel`.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbBackColorHot", "The background color of a 'hot' thumbnail.")]
		[C1Category("Colors")]
		public Color ThumbBackColorHot
		{
			get
			{
				return _thumbBackColorHot;
			}
			set
			{
				if (_thumbBackColorHot != value)
				{
					_thumbBackColorHot = value;
					OnPropertyChanged("ThumbBackColorHot");
					// Repaint after the notification so that the panel is redrawn once with the
					// new color.
					_thumbPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbBackColorHot property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbBackColorHot()
		{
			return _thumbBackColorHot != def_ThumbBackColorHot;
		}

		/// <summary>
		/// Resets the ThumbBackColorHot property to its default value.
		/// </summary>
		public void ResetThumbBackColorHot()
		{
			ThumbBackColorHot = def_ThumbBackColorHot;
		}

		/// <summary>
		/// Selected-thumbnail background; like ThumbBackColorHot, it only triggers a repaint.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbBackColorSelected", "The background color of a selected thumbnail.")]
		[C1Category("Colors")]
		public Color ThumbBackColorSelected
		{
			get
			{
				return _thumbBackColorSelected;
			}
			set
			{
				if (_thumbBackColorSelected != value)
				{
					_thumbBackColorSelected = value;
					OnPropertyChanged("ThumbBackColorSelected");
					_thumbPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbBackColorSelected property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbBackColorSelected()
		{
			return _thumbBackColorSelected != def_ThumbBackColorSelected;
		}

		/// <summary>
		/// Resets the ThumbBackColorSelected property to its default value.
		/// </summary>
		public void ResetThumbBackColorSelected()
		{
			ThumbBackColorSelected = def_ThumbBackColorSelected;
		}

		/// <summary>
		/// Pressed-thumbnail background; like ThumbBackColorHot, it only triggers a repaint.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbBackColorPressed", "The background color of a pressed thumbnail.")]
		[C1Category("Colors")]
		public Color ThumbBackColorPressed
		{
			get
			{
				return _thumbBackColorPressed;
			}
			set
			{
				if (_thumbBackColorPressed != value)
				{
					_thumbBackColorPressed = value;
					OnPropertyChanged("ThumbBackColorPressed");
					_thumbPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbBackColorPressed property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbBackColorPressed()
		{
			return _thumbBackColorPressed != def_ThumbBackColorPressed;
		}

		/// <summary>
		/// Resets the ThumbBackColorPressed property to its default value.
		/// </summary>
		public void ResetThumbBackColorPressed()
		{
			ThumbBackColorPressed = def_ThumbBackColorPressed;
		}

		/// <summary>
		/// Page-number background on thumbnails; stored here and applied by repainting the panel.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbPageNumBackColor", "The color used to fill the page number background on thumbnails.")]
		[C1Category("Colors")]
		public Color ThumbPageNumBackColor
		{
			get
			{
				return _thumbPageNumBackColor;
			}
			set
			{
				if (_thumbPageNumBackColor != value)
				{
					_thumbPageNumBackColor = value;
					OnPropertyChanged("ThumbPageNumBackColor");
					_thumbPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbPageNumBackColor property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbPageNumBackColor()
		{
			return _thumbPageNumBackColor != def_ThumbPageNumBackColor;
		}

		/// <summary>
		/// Resets the ThumbPageNumBackColor property to its default value.
		/// </summary>
		public void ResetThumbPageNumBackColor()
		{
			ThumbPageNumBackColor = def_ThumbPageNumBackColor;
		}

		/// <summary>
		/// Page-number text color on thumbnails; stored here and applied by repainting the panel.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbPageNumForeColor", "The color used to draw the page number on thumbnails.")]
		[C1Category("Colors")]
		public Color ThumbPageNumForeColor
		{
			get
			{
				return _thumbPageNumForeColor;
			}
			set
			{
				if (_thumbPageNumForeColor != value)
				{
					_thumbPageNumForeColor = value;
					OnPropertyChanged("ThumbPageNumForeColor");
					_thumbPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbPageNumForeColor property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbPageNumForeColor()
		{
			return _thumbPageNumForeColor != def_ThumbPageNumForeColor;
		}

		/// <summary>
		/// Resets the ThumbPageNumForeColor property to its default value.
		/// </summary>
		public void ResetThumbPageNumForeColor()
		{
			ThumbPageNumForeColor = def_ThumbPageNumForeColor;
		}

		/// <summary>
		/// Null is the default and falls back to `def_ThumbPageNumFont` through
		/// GetThumbPageNumFont. The check compares references, as OutlineFont does.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbPageNumFont", "Specifies the font used for drawing numbers on page thumbnails.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		[Localizable(true)]
		public Font ThumbPageNumFont
		{
			get
			{
				return _thumbPageNumFont;
			}
			set
			{
				if (((object)_thumbPageNumFont) != ((object)value))
				{
					_thumbPageNumFont = value;
					// Each thumbnail is told to reset its page-number font before the repaint. The
					// cast assumes the panel holds only ThumbElement items, which InitThumbnails
					// ensures.
					DxElementCollection thumbs = _thumbPanel.Elements;
					for (int i = 0; i < thumbs.Count; i++)
						((ThumbElement)thumbs[i]).ResetPageNumFont();
					_thumbPanel.Invalidate();
					OnPropertyChanged("ThumbPageNumFont");
				}
			}
		}

		/// <summary>
		/// Returns the page-number font in effect: the assigned font, or `def_ThumbPageNumFont`
		/// when none is set.
		/// </summary>
		internal Font GetThumbPageNumFont()
		{
			return _thumbPageNumFont ?? def_ThumbPageNumFont;
		}

		/// <summary>
		/// Background of the page area inside each thumbnail; applied by repainting the panel only.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbPageAreaBackColor", "The color used to fill the area of a thumbnail where the page is drawn.")]
		[C1Category("Colors")]
		public Color ThumbPageAreaBackColor
		{
			get
			{
				return _thumbPageAreaBackColor;
			}
			set
			{
				if (_thumbPageAreaBackColor != value)
				{
					_thumbPageAreaBackColor = value;
					OnPropertyChanged("ThumbPageAreaBackColor");
					_thumbPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbPageAreaBackColor property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbPageAreaBackColor()
		{
			return _thumbPageAreaBackColor != def_ThumbPageAreaBackColor;
		}

		/// <summary>
		/// Resets the ThumbPageAreaBackColor property to its default value.
		/// </summary>
		public void ResetThumbPageAreaBackColor()
		{
			ThumbPageAreaBackColor = def_ThumbPageAreaBackColor;
		}

		/// <summary>
		/// Gives other internal code access to the thumbnail scroll viewer created in
		/// CreateThumbsViewer.
		/// </summary>
		internal DxScrollViewer ThumbViewer
		{
			get
			{
				return _thumbViewer;
			}
		}

		/// <summary>
		/// Gives other internal code access to the flow panel that holds the thumbnails.
		/// </summary>
		internal ThumbFlowPanel ThumbPanel
		{
			get
			{
				return _thumbPanel;
			}
		}

		/// <summary>
		/// Works together with ShowThumbnails: the view switches only when the document has pages,
		/// is paginated and ShowThumbnails is on. For example, setting this to false while
		/// thumbnails are shown sets ThumbViewActive to false and brings back the page view;
		/// setting it back to true shows the thumbnails again.
		/// </summary>
		[C1Description("SelbeVexPane.CanShowThumbnails", "Indicates if the Thumbnails view can be activated.")]
		[C1Category("Thumbnails")]
		[DefaultValue(true)]
		public bool CanShowThumbnails
		{
			get
			{
				return _canShowThumbnails;
			}
			set
			{
				if (_canShowThumbnails != value)
				{
					_canShowThumbnails = value;
					if (HasPages && Paginated && ShowThumbnails)
						ThumbViewActive = value;
					OnPropertyChanged("CanShowThumbnails");
				}
			}
		}

		/// <summary>
		/// The mirror of CanShowThumbnails. With pages present, pagination on and CanShowThumbnails
		/// true, setting this to true activates the thumbnail view and setting it to false leaves
		/// it. Otherwise only the flag changes.
		/// </summary>
		[C1Description("SelbeVexPane.ShowThumbnails", "Indicates if the Thumbnails view should be activated whenever possible.")]
		[C1Category("Thumbnails")]
		[DefaultValue(false)]
		public bool ShowThumbnails
		{
			get
			{
				return _showThumbnails;
			}
			set
			{
				if (_showThumbnails != value)
				{
					_showThumbnails = value;
					if (HasPages && Paginated && CanShowThumbnails)
						ThumbViewActive = value;
					OnPropertyChanged("ShowThumbnails");
				}
			}
		}

		/// <summary>
		/// Hidden from the designer and from IntelliSense; only internal code can set it, mainly
		/// through the two flags above.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ThumbViewActive
		{
			get
			{
				return _thumbViewActive;
			}
			internal set
			{
				if (_thumbViewActive != value)
				{
					_thumbViewActive = value;
					// Leaving the thumbnail view: pending thumbnail draws are dropped and the
					// worker is stopped first, the selection is cleared, the page viewer is shown
					// again, and both scrollbars are bound back to `_pagePanel`. The target saved
					// on entry is restored to `_activeTarget`.
					if (!value)
					{
						ClearThumbsToDraw();
						_thumbPanel.SelectedIndex = -1;
						_thumbViewer.Visible = false;
						_pageViewer.Visible = true;
						_vScrollBar.ScrollableElement = _pagePanel;
						_hScrollBar.ScrollableElement = _pagePanel;
						_activeTarget = _storedTarget;
						_pagePanel.Focus();
					}
					else
					{
						// The current target is saved before the views swap, so leaving the
						// thumbnail view can restore it.
						_storedTarget = GetTarget(false);
						_pageViewer.Visible = false;
						_thumbViewer.Visible = true;
						_vScrollBar.ScrollableElement = _thumbPanel;
						_hScrollBar.ScrollableElement = _thumbPanel;
						// The thumbnail elements are built only on the first activation, while the
						// viewer has no content yet. Later activations reuse the existing elements
						// and keep `_lastThumbOffset`.
						if (_thumbViewer.Content == null)
						{
							InitThumbnails();
							_thumbViewer.Content = _thumbPanel;
							_lastThumbOffset = 0;
						}
						// Selects the thumbnail of the page being viewed and records it as the
						// target thumbnail; this relies on element index matching page index.
						_thumbPanel.SelectedIndex = _pageIndex;
						_targetThumbIndex = _pageIndex;
						_thumbPanel.Focus();
					}
					OnPropertyChanged("ThumbViewActive");
				}
			}
		}

		/// <summary>
		/// Horizontal lays thumbnails left to right and stretches the viewer across its width.
		/// Vertical stacks them top-down and stretches it across its height. The setter sets both
		/// alignments, so switching direction undoes the previous stretch.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbScrollDirection", "The direction of scrolling for the Thumbnails view.")]
		[C1Category("Thumbnails")]
		[DefaultValue(FlexViewerThumbScrollDirection.Vertical)]
		public FlexViewerThumbScrollDirection ThumbScrollDirection
		{
			get
			{
				return _thumbScrollDirection;
			}
			set
			{
				if (_thumbScrollDirection != value)
				{
					_thumbScrollDirection = value;
					if (value == FlexViewerThumbScrollDirection.Horizontal)
					{
						_thumbViewer.VerticalAlignment = DxAlignment.Near;
						_thumbViewer.HorizontalAlignment = DxAlignment.Spread;
						_thumbPanel.FlowDirection = DxFlowDirection.LeftToRight;
					}
					else
					{
						_thumbViewer.VerticalAlignment = DxAlignment.Spread;
						_thumbViewer.HorizontalAlignment = DxAlignment.Near;
						_thumbPanel.FlowDirection = DxFlowDirection.TopDown;
					}
					OnPropertyChanged("ThumbScrollDirection");
				}
			}
		}

		[C1Description("SelbeVexPane.ThumbPagePreviewSize", "The size of a page preview in thumbnail.")]
		[C1Category("Thumbnails")]
		public Size ThumbPagePreviewSize
		{
			get
			{
				return _thumbPagePreviewSize;
			}
			set
			{
				if (_thumbPagePreviewSize != value)
				{
					// Pending draws are discarded and the worker is stopped before the size
					// changes, so no thumbnail is rendered at the old size.
					ClearThumbsToDraw();
					_thumbPagePreviewSize = value;
					DxElementCollection thumbs = _thumbPanel.Elements;
					// Cached images in each page holder were made at the old size and are cleared
					// so they will be drawn again at the new size.
					ClearThumbImages(thumbs);
					var w = value.Width;
					var h = value.Height;
					for (int i = 0; i < thumbs.Count; i++)
						((ThumbElement)thumbs[i]).UpdatePagePreviewSize(w, h);
					OnPropertyChanged("ThumbPagePreviewSize");
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbPagePreviewSize property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbPagePreviewSize()
		{
			return _thumbPagePreviewSize != def_ThumbPagePreviewSize;
		}

		/// <summary>
		/// Resets the ThumbPagePreviewSize property to its default value.
		/// </summary>
		public void ResetThumbPagePreviewSize()
		{
			ThumbPagePreviewSize = def_ThumbPagePreviewSize;
		}

		/// <summary>
		/// Copied into the scroll viewer's Padding as four separate edges; CreateThumbsViewer
		/// applies the initial value the same way.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbAreaPadding", "The amount of padding between the thumbnails and the preview window edges.")]
		[C1Category("Thumbnails")]
		public Padding ThumbAreaPadding
		{
			get
			{
				return _thumbAreaPadding;
			}
			set
			{
				if (_thumbAreaPadding != value)
				{
					_thumbAreaPadding = value;
					_thumbViewer.Padding.Update(value.Left, value.Top, value.Right, value.Bottom);
					OnPropertyChanged("ThumbAreaPadding");
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbAreaPadding property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbAreaPadding()
		{
			return _thumbAreaPadding != def_ThumbAreaPadding;
		}

		/// <summary>
		/// Resets the ThumbAreaPadding property to its default value.
		/// </summary>
		public void ResetThumbAreaPadding()
		{
			ThumbAreaPadding = def_ThumbAreaPadding;
		}

		/// <summary>
		/// Applied to the Padding of every existing thumbnail. Thumbnails created later are not
		/// touched here.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbPadding", "The amount of padding within a page thumbnail.")]
		[C1Category("Thumbnails")]
		public Padding ThumbPadding
		{
			get
			{
				return _thumbPadding;
			}
			set
			{
				if (_thumbPadding != value)
				{
					_thumbPadding = value;
					DxElementCollection thumbs = _thumbPanel.Elements;
					for (int i = 0; i < thumbs.Count; i++)
						((ThumbElement)thumbs[i]).Padding.Update(value.Left, value.Top, value.Right, value.Bottom);
					OnPropertyChanged("ThumbPadding");
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbPadding property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbPadding()
		{
			return _thumbPadding != def_ThumbPadding;
		}

		/// <summary>
		/// Resets the ThumbPadding property to its default value.
		/// </summary>
		public void ResetThumbPadding()
		{
			ThumbPadding = def_ThumbPadding;
		}

		/// <summary>
		/// Each thumbnail receives the new width and height of its page-number area.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbPageNumSize", "The size of the page number area within a thumbnail.")]
		[C1Category("Thumbnails")]
		public Size ThumbPageNumSize
		{
			get
			{
				return _thumbPageNumSize;
			}
			set
			{
				if (_thumbPageNumSize != value)
				{
					_thumbPageNumSize = value;
					var w = value.Width;
					var h = value.Height;
					DxElementCollection thumbs = _thumbPanel.Elements;
					for (int i = 0; i < thumbs.Count; i++)
						((ThumbElement)thumbs[i]).UpdatePageNumSize(w, h);
					OnPropertyChanged("ThumbPageNumSize");
				}
			}
		}

		/// <summary>
		/// Determines whether the ThumbPageNumSize property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeThumbPageNumSize()
		{
			return _thumbPageNumSize != def_ThumbPageNumSize;
		}

		/// <summary>
		/// Resets the ThumbPageNumSize property to its default value.
		/// </summary>
		public void ResetThumbPageNumSize()
		{
			ThumbPageNumSize = def_ThumbPageNumSize;
		}

		/// <summary>
		/// Assigned to each thumbnail's HorizontalSpacing; the default is 10.
		/// </summary>
		[C1Description("SelbeVexPane.ThumbPageNumSpacing", "The amount of spacing between the page number and page content in thumbnails.")]
		[C1Category("Thumbnails")]
		[DefaultValue(10)]
		public int ThumbPageNumSpacing
		{
			get
			{
				return _thumbPageNumSpacing;
			}
			set
			{
				if (_thumbPageNumSpacing != value)
				{
					_thumbPageNumSpacing = value;
					DxElementCollection thumbs = _thumbPanel.Elements;
					for (int i = 0; i < thumbs.Count; i++)
						((ThumbElement)thumbs[i]).HorizontalSpacing = value;
					OnPropertyChanged("ThumbPageNumSpacing");
				}
			}
		}

		/// <summary>
		/// Creates the thumbnail scroll viewer hidden and with zooming off, hooks its scroll events
		/// and places it in the grid `hg`. The flow panel is created but not set as the viewer's
		/// Content; the ThumbViewActive setter attaches it when it first fills the thumbnails. The
		/// call must run before any setter that uses `_thumbViewer`, `_thumbPanel` or the draw
		/// queue.
		/// </summary>
		void CreateThumbsViewer(DxGridPanel hg)
		{
			_thumbViewer = new DxScrollViewer();
			_thumbViewer.BackColor = new ColorF(ThumbAreaBackColor);
			_thumbViewer.DoubleBuffered = true;
			_thumbViewer.Visible = false;
			_thumbViewer.ZoomingEnabled = false;
			_thumbViewer.ScrollOffsetChanged += svScrollOffsetChanged;
			_thumbViewer.ScrollExtentChanged += svScrollExtentChanged;
			_thumbViewer.Padding.Update(_thumbAreaPadding.Left, _thumbAreaPadding.Top, _thumbAreaPadding.Right, _thumbAreaPadding.Bottom);
			hg.AddElement(_thumbViewer, 1, 6);
			_thumbPanel = new ThumbFlowPanel(this);
			// Only the stretched axis is set here, because a freshly created viewer is assumed not
			// to need the other alignment reset as the ThumbScrollDirection setter does.
			if (_thumbScrollDirection == FlexViewerThumbScrollDirection.Horizontal)
			{
				_thumbViewer.HorizontalAlignment = DxAlignment.Spread;
				_thumbPanel.FlowDirection = DxFlowDirection.LeftToRight;
			}
			else
			{
				_thumbViewer.VerticalAlignment = DxAlignment.Spread;
				_thumbPanel.FlowDirection = DxFlowDirection.TopDown;
			}
			// Creates the draw queue and index set and hooks the timer; ClearThumbsToDraw and
			// EnqueueThumbToDraw depend on these.
			InitThumbAsyncDrawing();
		}

		/// <summary>
		/// Rebuilds the thumbnails from `_pageHolders`, one ThumbElement per holder and in the same
		/// order, so element i is the thumbnail of page holder i. Pending draws are cleared first
		/// so the queue holds no elements that are about to be removed.
		/// </summary>
		void InitThumbnails()
		{
			ClearThumbsToDraw();
			DxElementCollection thumbs = _thumbPanel.Elements;
			thumbs.Clear(true);
			var count = _pageHolders.Count;
			for (int i = 0; i < count; i++)
				thumbs.Add(new ThumbElement(this, _pageHolders[i]));
		}

		/// <summary>
		/// Clamps the index into range before scrolling: with 5 thumbnails, 7 becomes 4 and -2
		/// becomes 0. With no thumbnails, nothing is scrolled.
		/// </summary>
		void ScrollToThumbPage(int pageIndex)
		{
			var count = _thumbPanel.Elements.Count;
			if (count > 0)
			{
				if (pageIndex >= count)
					pageIndex = count - 1;
				if (pageIndex < 0)
					pageIndex = 0;
				DxElement element = _thumbPanel.Elements[pageIndex];
				// Scrolls the chosen thumbnail into view, passing the `_linkOverpan` size and the
				// last thumbnail offset to the viewer.
				_thumbViewer.ScrollIntoView(element, _linkOverpan.Width, _linkOverpan.Height, _lastThumbOffset, -1);
			}
		}

		/// <summary>
		/// Graphics object held by the pane for thumbnail rendering, exposed to other internal
		/// code.
		/// </summary>
		internal C1DXGraphics ThumbExtraGraphics
		{
			get
			{
				return _thumbExtraGraphics;
			}
		}

		/// <summary>
		/// The queue keeps thumbnails in the order they were requested. The set records which page
		/// indices are already queued, so EnqueueThumbToDraw can reject duplicates quickly.
		/// </summary>
		void InitThumbAsyncDrawing()
		{
			_thumbsToDraw = new Queue<ThumbElement>();
			_thumbIndices = new HashSet<int>();
			_timer.Tick += Timer_CheckThumbInvalidate;
		}

		/// <summary>
		/// On each timer tick, checks the `_invalidateThumbPanel` flag. When it is set, the flag is
		/// cleared and the panel is repainted once, so several requests between two ticks cause a
		/// single repaint.
		/// </summary>
		void Timer_CheckThumbInvalidate(object sender, EventArgs e)
		{
			if (_invalidateThumbPanel)
			{
				_invalidateThumbPanel = false;
				_thumbPanel.Invalidate();
			}
		}

		internal void ClearThumbsToDraw()
		{
			// Queue and index set are cleared together under `_extraSync`, so they never disagree
			// about which pages are pending.
			lock(_extraSync)
			{
				_thumbsToDraw.Clear();
				_thumbIndices.Clear();
			}
			// The worker is stopped outside the lock, and the repaint flag is cleared afterwards
			// so that discarded work does not trigger a repaint.
			StopExtraThread();
			_invalidateThumbPanel = false;
		}

		/// <summary>
		/// Drops the cached thumbnail image of every element's page holder. Every item in `coll`
		/// must be a ThumbElement.
		/// </summary>
		internal static void ClearThumbImages(DxElementCollection coll)
		{
			var count = coll.Count;
			for (int i = 0; i < count; i++)
				((ThumbElement)coll[i]).PageHolder.ClearThumbImage();
		}

		/// <summary>
		/// Adds a thumbnail to the draw queue unless its page index is already pending. For
		/// example, requesting page 3 twice leaves one entry and a count of 1.
		/// </summary>
		internal void EnqueueThumbToDraw(ThumbElement te)
		{
			int count = 0;
			lock(_extraSync)
			{
				var pi = te.PageHolder.PageIndex;
				if (!_thumbIndices.Contains(pi))
				{
					_thumbsToDraw.Enqueue(te);
					_thumbIndices.Add(pi);
				}
				// The count is read inside the lock so it matches the queue after this call's own
				// change.
				count = _thumbsToDraw.Count;
			}
			// The worker is started outside the lock whenever anything is pending, even if this
			// call's thumbnail was a duplicate.
			if (count > 0)
			{
				EnsureExtraThreadRunning();
			}
		}

#endregion
	}
}
