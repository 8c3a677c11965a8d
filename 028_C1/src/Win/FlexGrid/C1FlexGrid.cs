/*
 * The grid control class: construction, theme application, font handling, merging properties,
 * computing and caching merged ranges, transposition, and overrides that make editing, selection,
 * glyphs, invalidation and cell rectangles treat a merged range as one cell. GetMergedRange is the
 * central entry point. It reads ranges from _mergeTable, or computes them with
 * GetMergedRangeInternal and stores the result for every cell the range covers.
 * GetMergedRangeInternal sends Custom ranges to MergedRanges, Spill and Nodes to GetSpillRange,
 * and other modes to GetDefaultMergedRange. Setting either merging property clears the cache.
 * ThemeChanged rebuilds the styles from a theme and keeps _themedFont, which the Font members
 * compare against.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util;
using System.Drawing.Drawing2D;
using C1.Win.FlexGrid.Util.Styles;
using System.Runtime.InteropServices;
namespace C1.Win.FlexGrid
{
	[Designer("C1.Win.FlexGrid.Design.C1FlexGridDesigner")]
	[ToolboxBitmap(typeof(C1FlexGrid), "C1FlexGrid.png")]
	[Docking(DockingBehavior.Ask)]
	[ComVisible(true)]
	[C1Description("C1FlexGrid",
		 "Represents a full-featured data grid with outline trees, cell merging, and many other advanced features.")]
	public partial class C1FlexGrid : C1FlexGridBase
	{
		internal CellLabelControl CellLabelControl
		{
			get
			{
				return _cellLabelControl;
			}
		}

		#region  Constructor/destructor

		public C1FlexGrid()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1FlexGrid), this);

			Initialize();
		}
		#endregion

		#region ** theming support

		/// <summary>
		/// Drops the stored themed font. If the control is showing that font right now, ResetFont
		/// also runs, and with _themedFont null the font falls back to base.Font.
		/// </summary>
		private void ResetThemedFont()
		{
			if (object.Equals(Font, _themedFont))
			{
				_themedFont = null;
				ResetFont();
			}
			else
			{
				_themedFont = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnBeforeThemeApplied(object newTheme)
		{
		}

		/// <summary>
		/// Changes the theme of this control.
		/// </summary>
		/// <param name="newTheme">New theme to be set.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ThemeChanged(object newTheme)
		{
			// A null theme restores the default styles. Otherwise the current styles are saved to
			// a string, the style context is rebuilt, the string is parsed back, and the theme's
			// values are laid over it.
			OnBeforeThemeApplied(newTheme);

			this.Theme = newTheme;

			ColumnContextMenuStrip columnContextMenuStrip = this.ColumnContextMenuStrip;

			if (newTheme == null)
			{
				if (this.ThemeScrollBars != null)
					this.ThemeScrollBars.ResetScrollBarsStyle();

				if (columnContextMenuStrip != null)
					columnContextMenuStrip.ResetStyles();

				if (this.ColumnPickerView != null)
					this.ColumnPickerView.ResetStyles();

				UpdateColumnPickerToolIcon(SystemColors.WindowText);

				ResetThemedFont();

				// UseCompatibleTextRendering is saved and restored around ReinitStyleContext so
				// the setting carries through.
				bool oldCompatibleTextRendering = UseCompatibleTextRendering;
				Styles.ReinitStyleContext();
				UseCompatibleTextRendering = oldCompatibleTextRendering;
				return;
			}

			var tp = new C1.Win.Themes.Shared.C1ThemeProxy(this.Theme);

			// The styles are serialized before the rebuild so that existing customizations can be
			// parsed back afterwards.
			string strStyles = this.Styles.BuildString(true, true);

			bool useCompatibleTextRendering = UseCompatibleTextRendering;
			Styles.ReinitStyleContext();
			UseCompatibleTextRendering = useCompatibleTextRendering;

			if (!string.IsNullOrEmpty(strStyles))
				Styles.ParseString(strStyles);

			SetStyleFromTheme(Styles[CellStyleEnum.Normal], tp, @"C1FlexGrid\Styles\Normal");
			SetStyleFromTheme(Styles[CellStyleEnum.Alternate], tp, @"C1FlexGrid\Styles\Alternate");
			SetStyleFromTheme(Styles[CellStyleEnum.Fixed], tp, @"C1FlexGrid\Styles\Fixed");
			SetStyleFromTheme(Styles[CellStyleEnum.Highlight], tp, @"C1FlexGrid\Styles\Highlight");
			SetStyleFromTheme(Styles[CellStyleEnum.Focus], tp, @"C1FlexGrid\Styles\Focus");
			SetStyleFromTheme(Styles[CellStyleEnum.Editor], tp, @"C1FlexGrid\Styles\Editor");
			SetStyleFromTheme(Styles[CellStyleEnum.Search], tp, @"C1FlexGrid\Styles\Search");
			SetStyleFromTheme(Styles[CellStyleEnum.Frozen], tp, @"C1FlexGrid\Styles\Frozen");
			SetStyleFromTheme(Styles[CellStyleEnum.FrozenAlternate], tp, @"C1FlexGrid\Styles\FrozenAlternate");
			SetStyleFromTheme(Styles[CellStyleEnum.NewRow], tp, @"C1FlexGrid\Styles\NewRow");
			SetStyleFromTheme(Styles[CellStyleEnum.EmptyArea], tp, @"C1FlexGrid\Styles\EmptyArea");
			SetStyleFromTheme(Styles[CellStyleEnum.SelectedColumnHeader], tp, @"C1FlexGrid\Styles\SelectedColumnHeader");
			SetStyleFromTheme(Styles[CellStyleEnum.SelectedRowHeader], tp, @"C1FlexGrid\Styles\SelectedRowHeader");
			SetStyleFromTheme(Styles[CellStyleEnum.GrandTotal], tp, @"C1FlexGrid\Styles\GrandTotal");
			SetStyleFromTheme(Styles[CellStyleEnum.Subtotal0], tp, @"C1FlexGrid\Styles\Subtotal0");
			SetStyleFromTheme(Styles[CellStyleEnum.Subtotal1], tp, @"C1FlexGrid\Styles\Subtotal1");
			SetStyleFromTheme(Styles[CellStyleEnum.Subtotal2], tp, @"C1FlexGrid\Styles\Subtotal2");
			SetStyleFromTheme(Styles[CellStyleEnum.Subtotal3], tp, @"C1FlexGrid\Styles\Subtotal3");
			SetStyleFromTheme(Styles[CellStyleEnum.Subtotal4], tp, @"C1FlexGrid\Styles\Subtotal4");
			SetStyleFromTheme(Styles[CellStyleEnum.Subtotal5], tp, @"C1FlexGrid\Styles\Subtotal5");
			SetStyleFromTheme(Styles[CellStyleEnum.FilterEditor], tp, @"C1FlexGrid\Styles\FilterEditor");

			CellStyle footerStyle = Styles[CellStyleEnum.Footer];
			string path = @"C1FlexGrid\Styles\Footer";

			SetStyleFromTheme(footerStyle, tp, path);

			// If the theme has no footer font, the footer font is replaced by one merged from the
			// theme's values.
			path += @"\Font";
			if (!tp.HasValue(path))
				footerStyle.Font = tp.GetMergedFont(path, footerStyle.Font);

			// An explicit theme font for Normal becomes _themedFont. Otherwise a merged font is
			// kept only when it differs from the font it was merged with.
			string strNormalFontPath = @"C1FlexGrid\Styles\Normal\Font";
			if (tp.HasValue(strNormalFontPath))
			{
				_themedFont = tp.GetFont(strNormalFontPath);
			}
			else
			{
				ResetThemedFont();
				Font newMergedFont = tp.GetMergedFont(strNormalFontPath, footerStyle.Font);

				if (!object.Equals(newMergedFont, footerStyle.Font))
					_themedFont = newMergedFont;
			}

			// When the theme lacks them, the tree defaults to an indent of 13, dark gray lines and
			// dotted lines.
			Tree.Indent = tp.GetInt(@"C1FlexGrid\Tree\Indent", 13);
			Tree.LineColor = tp.GetColor(@"C1FlexGrid\Tree\LineColor", Color.DarkGray);
			Tree.LineStyle = tp.GetEnum<DashStyle>(@"C1FlexGrid\Tree\LineStyle", DashStyle.Dot);

			Image collapsedImage = tp.GetImage(@"C1FlexGrid\Tree\NodeImageCollapsed", null);
			Image expandedImage = tp.GetImage(@"C1FlexGrid\Tree\NodeImageExpanded", null);
			if (collapsedImage != null) Tree.NodeImageCollapsed = new C1.Framework.C1BitmapIcon() { Source = collapsedImage };
			if (expandedImage != null) Tree.NodeImageExpanded = new C1.Framework.C1BitmapIcon() { Source = expandedImage };

			// With no color in the theme, DBCursorColor is set to null.
			if (tp.HasValue(@"C1FlexGrid\ImageColors\DBCursorColor"))
				this.DBCursorColor = tp.GetColor(@"C1FlexGrid\ImageColors\DBCursorColor");
			else
				this.DBCursorColor = null;

			this.GridModel.ExpressionHelper.ThemeChanged(newTheme);

			this.Cols.ThemeChanged(newTheme);

			// The force flags tell the scroll bar styling which bars ForceScrollBars keeps shown.
			if (this.ThemeScrollBars != null)
				this.ThemeScrollBars.ApplyScrollBarsStyle(newTheme, @"BaseThemeProperties\ScrollBars",
					(this.ForceScrollBars && (this.ScrollBars == System.Windows.Forms.ScrollBars.Vertical ||
												this.ScrollBars == System.Windows.Forms.ScrollBars.Both)),
					(this.ForceScrollBars && (this.ScrollBars == System.Windows.Forms.ScrollBars.Horizontal ||
												this.ScrollBars == System.Windows.Forms.ScrollBars.Both)));
			if (columnContextMenuStrip != null)
				columnContextMenuStrip.ApplyTheme(newTheme, @"C1FlexGrid\ColumnContextMenu");

			if (this.ColumnPickerView != null)
				this.ColumnPickerView.ApplyTheme(newTheme);

			UpdateColumnPickerToolIcon(tp.GetColor(@"C1FlexGrid\Styles\Fixed\ForeColor", SystemColors.WindowText));
		}

		internal override void ShowColumnPicker()
		{
			ShowColumnPicker(this.Theme);
		}


		/// <summary>
		/// Copies the theme values found under path onto a cell style. Each property changes only
		/// when the theme has a value for it; the font is the exception.
		/// </summary>
		private void SetStyleFromTheme(CellStyle style, C1.Win.Themes.Shared.C1ThemeProxy tp, string path)
		{
			// Background
			var bkGround = tp.GetBrush(path + @"\Background", null) as C1.Win.Themes.Shared.ThemeSolidBrush;
			// Only a solid brush sets BackColor; other brush kinds give null from the cast and are
			// ignored.
			if (bkGround != null)
				style.BackColor = bkGround.Color;


			// Older theme formats keep the image under Background and name its alignment or
			// scaling. Newer formats store BackImage and BackImageLayout directly.
			if (tp.FormatVersion < C1.Win.Themes.Shared.ThemeVersions.NewBackgroundsFormatVersion)
			{
				if (tp.HasValue(path + @"\Background\BackImage"))
				{
					style.BackgroundImage = tp.GetImage(path + @"\Background\BackImage");
				}
				bool bkImageAlignExist = true;
				bkImageAlignExist = tp.HasValue(path + @"\Background\BackImageAlignment");
				if (bkImageAlignExist)
				{
					string bkImageAlign = tp.GetEnum(path + @"\Background\BackImageAlignment", null);
					switch (bkImageAlign)
					{
						case "LeftTop":
							style.BackgroundImageLayout = ImageAlignEnum.LeftTop;
							break;

						case "CenterTop":
							style.BackgroundImageLayout = ImageAlignEnum.CenterTop;
							break;

						case "RightTop":
							style.BackgroundImageLayout = ImageAlignEnum.RightTop;
							break;

						case "LeftCenter":
							style.BackgroundImageLayout = ImageAlignEnum.LeftCenter;
							break;

						case "CenterCenter":
							style.BackgroundImageLayout = ImageAlignEnum.CenterCenter;
							break;

						case "RightCenter":
							style.BackgroundImageLayout = ImageAlignEnum.RightCenter;
							break;

						case "LeftBottom":
							style.BackgroundImageLayout = ImageAlignEnum.LeftBottom;
							break;

						case "CenterBottom":
							style.BackgroundImageLayout = ImageAlignEnum.CenterBottom;
							break;

						case "RightBottom":
							style.BackgroundImageLayout = ImageAlignEnum.RightBottom;
							break;

						// An unknown alignment name counts as missing, so the scaling value is
						// read instead.
						default:
							bkImageAlignExist = false;
							break;
					}
				}
				if (!bkImageAlignExist)
				{
					if (tp.HasValue(path + @"\Background\BackImageScaling"))
					{
						var bkImageScaling = tp.GetEnum(path + @"\Background\BackImageScaling", null);
						switch (bkImageScaling)
						{
							case "Stretch":
								style.BackgroundImageLayout = ImageAlignEnum.Stretch;
								break;

							case "Tile":
								style.BackgroundImageLayout = ImageAlignEnum.Tile;
								break;

							case "TileStretch":
								style.BackgroundImageLayout = ImageAlignEnum.TileStretch;
								break;

							// These scaling names have no equivalent and map to Hide.
							case "TileStretchHorizontal":
							case "TileStretchVertical":
							case "Clip":
							case "Hide":
							case "Scale":
								style.BackgroundImageLayout = ImageAlignEnum.Hide;
								break;
						}
					}
				}
			}
			else
			{
				if (tp.HasValue(path + @"\BackImage"))
				{
					style.BackgroundImage = tp.GetImage(path + @"\BackImage");
				}
				if (tp.HasValue(path + @"\BackImageLayout"))
				{
					style.BackgroundImageLayout = tp.GetEnum<ImageAlignEnum>(path + @"\BackImageLayout", ImageAlignEnum.LeftTop);
				}
			}

			// Border
			if (tp.HasValue(path + @"\Border\Color"))
			{
				style.Border.Color = tp.GetColor(path + @"\Border\Color");
			}
			if (tp.HasValue(path + @"\Border\Direction"))
			{
				style.Border.Direction = tp.GetEnum<BorderDirEnum>(path + @"\Border\Direction", BorderDirEnum.Both);
			}
			if (tp.HasValue(path + @"\Border\Style"))
			{
				style.Border.Style = tp.GetEnum<BorderStyleEnum>(path + @"\Border\Style", BorderStyleEnum.Flat);
			}
			if (tp.HasValue(path + @"\Border\Width"))
			{
				int width = tp.GetInt(path + @"\Border\Width");
				// Negative border widths are raised to 0.
				style.Border.Width = Math.Max(0, width);
			}

			if (tp.HasValue(path + @"\Display"))
			{
				style.Display = tp.GetEnum<DisplayEnum>(path + @"\Display", DisplayEnum.Stack);
			}

			// An explicit theme font wins. Otherwise the font is reset and replaced by the merged
			// font only when that font differs.
			string strFontPath = path + @"\Font";
			if (tp.HasValue(strFontPath))
			{
				style.Font = tp.GetFont(strFontPath);
			}
			else
			{
				style.ResetFont();
				Font newMergedFont = tp.GetMergedFont(strFontPath, style.Font);

				if (!object.Equals(newMergedFont, style.Font))
					style.Font = newMergedFont;
			}


			if (tp.HasValue(path + @"\ForeColor"))
			{
				style.ForeColor = tp.GetColor(path + @"\ForeColor");
			}

			if (tp.HasValue(path + @"\ImageAlign"))
				style.ImageAlign = tp.GetEnum<ImageAlignEnum>(path + @"\ImageAlign", ImageAlignEnum.LeftCenter);

			if (tp.HasValue(path + @"\ImageSpacing"))
				style.ImageSpacing = tp.GetInt(path + @"\ImageSpacing");

			if (tp.HasValue(path + @"\Margins"))
			{
				var margins = tp.GetThickness(path + @"\Margins");
				// Margins takes its arguments in the order left, right, top, bottom.
				style.Margins = new Margins(margins.Left, margins.Right, margins.Top, margins.Bottom);
			}

			if (tp.HasValue(path + @"\SearchBackColor"))
			{
				style.SearchBackColor = tp.GetColor(path + @"\SearchBackColor");
			}

			if (tp.HasValue(path + @"\TextAlign"))
			{
				style.TextAlign = tp.GetEnum<TextAlignEnum>(path + @"\TextAlign", TextAlignEnum.GeneralCenter);
			}

			if (tp.HasValue(path + @"\TextDirection"))
			{
				style.TextDirection = tp.GetEnum<TextDirectionEnum>(path + @"\TextDirection", TextDirectionEnum.Normal);
			}

			if (tp.HasValue(path + @"\TextEffect"))
			{
				style.TextEffect = tp.GetEnum<TextEffectEnum>(path + @"\TextEffect", TextEffectEnum.Flat);
			}
			if (tp.HasValue(path + @"\Trimming"))
			{
				style.Trimming = tp.GetEnum<StringTrimming>(path + @"\Trimming", StringTrimming.None);
			}
			if (tp.HasValue(path + @"\WordWrap"))
			{
				style.WordWrap = tp.GetBool(path + @"\WordWrap");
			}
		}

		#endregion
		#region ** Font property override
		/// <summary>
		/// _font holds the assigned font, and null means base.Font is used. _themedFont is the font
		/// taken from the current theme.
		/// </summary>
		private Font _font;
		private Font _themedFont;

		/// <summary>
		/// The setter raises FontChanged only when the value really changes.
		/// </summary>
		public override Font Font
		{
			get
			{
				return _font ?? base.Font;
			}
			set
			{
				if (!object.Equals(_font, value))
				{
					_font = value;
					OnFontChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// With a theme applied, resetting returns to the themed font rather than to the inherited
		/// one.
		/// </summary>
		public override void ResetFont()
		{
			base.ResetFont();
			this.Font = this.Theme != null ? _themedFont : null;
		}

		/// <summary>
		/// With a theme applied, the font is serialized only when it differs from the themed font.
		/// </summary>
		protected bool ShouldSerializeFont()
		{
			if (this.Theme != null)
				return !object.Equals(_font, _themedFont);
			else
				return _font != null;
		}
		#endregion
		#region  Properties

		/// Gets or sets how cells should be merged.
		[C1Description("AllowMerging", "Gets or sets how cells should be merged."), Browsable(true), DefaultValue(AllowMergingEnum.None),
		C1Category("Behavior")]
		public AllowMergingEnum AllowMerging
		{
			get
			{
				return _allowMerging;
			}
			// Default is turned into None, because Default only means something for
			// AllowMergingFixed, where it stands for following AllowMerging. The cache is cleared
			// on every set, but a repaint happens only on a change.
			set
			{
				// Once can't pass Default for AllowMerging
				if (value == AllowMergingEnum.Default)
				{
					value = AllowMergingEnum.None;
				}
				_mergeTable.Clear();
				if (_allowMerging != value)
				{
					_allowMerging = value;
					Invalidate();
				}
			}
		}

		/// Gets or sets how non-scrollable cells should be merged.
		[C1Description("AllowMergingFixed", "Gets or sets how non-scrollable cells should be merged."), Browsable(true), DefaultValue(AllowMergingEnum.Default),
		C1Category("Behavior")]
		public AllowMergingEnum AllowMergingFixed
		{
			get
			{
				return _allowMergingFixed;
			}
			set
			{
				_mergeTable.Clear();
				if (_allowMergingFixed != value)
				{
					_allowMergingFixed = value;
					Invalidate();
				}
			}
		}

		AllowMergingEnum _allowMerging = AllowMergingEnum.None;
		AllowMergingEnum _allowMergingFixed = AllowMergingEnum.Default;
		/// <summary>
		/// Created on first use by MergedRanges, and read in Custom mode.
		/// </summary>
		internal CellRangeCollection _mergedRanges;
		/// <summary>
		/// Caches computed ranges per cell, keyed by Point(col, row).
		/// </summary>
		IDictionary _mergeTable = new MergedRangeDictionary();
		
		#endregion

		#region  Merging support
		
		/// <summary>
		/// Returns a <see cref="CellRange">CellRange</see> with the dimensions of
		/// the merged range at the given location.
		/// 
		/// If cells are not merged (<see cref="AllowMerging">AllowMerging</see>
		/// equals None), the range is equivalent to a single cell at the given location. 
		/// </summary>
		public virtual CellRange GetMergedRange(int row, int col, bool clip)
		{
			// When the MultiRow helper does not merge the cell, a cell with merging off or a bad
			// row or column index comes back as a single-cell range.
			var allowMerging = GetAllowMerging(row, col);
			if (!this.GridModel.MultiRowHelper.IsMergingAllowed(row, col))
			{
				if (allowMerging == AllowMergingEnum.None)
				{
					return new CellRange(this.GridModel, row, col);
				}
				else if (this.GridModel.IsBadRowCol(row, col))
				{
					return new CellRange(this.GridModel, row, col);
				}
			}

			CellRange rgMerged;
			var point = new Point(col, row);
			var pos = _mergeTable[point];
			if (pos != null)
			{
				rgMerged = (CellRange)pos;
				// A cached range belonging to another GridModel clears the whole cache, and only
				// this entry is put back.
				if (rgMerged._grid != this.GridModel)
				{
					_mergeTable.Clear();
					_mergeTable[point] = rgMerged;
				}
			}
			else
			{
				// On a miss, the computed range is stored for every cell it covers, so any member
				// cell hits the cache later. For example, rows 2 to 3 by columns 1 to 2 creates
				// four entries.
				rgMerged = this.GetMergedRangeInternal(row, col);
				for (int r = rgMerged.r1; r <= rgMerged.r2; r++)
					for (int c = rgMerged.c1; c <= rgMerged.c2; c++)
						_mergeTable[new Point(c, r)] = rgMerged;
			}

			// With clip set, content-based ranges that start in the scrollable band are trimmed to
			// the visible rows TopRow to BottomRow and columns LeftCol to RightCol. Spill, Nodes
			// and Custom ranges are never trimmed.
			if (clip && allowMerging != AllowMergingEnum.Spill && allowMerging != AllowMergingEnum.Nodes && allowMerging != AllowMergingEnum.Custom)
			{
				if (rgMerged.r1 >= this.Rows.Fixed + this.Rows.Frozen)
				{
					if (this.TopRow > -1) rgMerged.r1 = Math.Max(rgMerged.r1, this.TopRow);
					if (this.BottomRow > -1) rgMerged.r2 = Math.Min(rgMerged.r2, this.BottomRow);
				}
				if (rgMerged.c1 >= this.Cols.Fixed + this.Cols.Frozen)
				{
					if (this.LeftCol > -1) rgMerged.c1 = Math.Max(rgMerged.c1, this.LeftCol);
					if (this.RightCol > -1) rgMerged.c2 = Math.Min(rgMerged.c2, this.RightCol);
				}
			}

			// An invalid result clears the cache and falls back to the single cell.
			if (!rgMerged.IsValid)
			{
				_mergeTable.Clear();
				return new CellRange(this.GridModel, row, col);
			}

			return rgMerged;
		}

		/// <summary>
		/// Returns a <see cref="CellRange">CellRange</see> with the dimensions of
		/// the merged range at the given location.
		/// 
		/// If cells are not merged (<see cref="AllowMerging">AllowMerging</see>
		/// equals None), the range is equivalent to a single cell at the given location. 
		/// </summary>
		public CellRange GetMergedRange(int row, int col)
		{
			return GetMergedRange(row, col, false);
		}

		private CellRange GetMergedRangeInternal(int row, int col)
		{
			CellRange cr = new CellRange(this.GridModel, row, col);
			if (this.GridModel.MultiRowHelper.IsMergingAllowed(row, col))
			{
				return this.GridModel.MultiRowHelper.GetFieldCellRange(row, col);
			}

			// An invalid cell, or one that can merge in neither direction, stays a single cell.
			if (!cr.IsValid || !MergeCol(row, col) && !MergeRow(row, col))
			{
				return cr;
			}

			AllowMergingEnum amEff = GetAllowMerging(row, col);

			// Custom mode uses the user-defined range that contains the cell, found through
			// IndexOf, or else the single cell.
			if (amEff == AllowMergingEnum.Custom)
			{
				if (_mergedRanges != null)
				{
					int i = _mergedRanges.IndexOf(row, col);
					if (i > -1) cr = _mergedRanges[i];
				}
				return cr;

			}
			else if (amEff == AllowMergingEnum.Spill)
			{
				// Spill measures the text width; Nodes spills without measuring.
				return GetSpillRange(cr, true);
			}
			else if (amEff == AllowMergingEnum.Nodes)
			{
				return GetSpillRange(cr, false);
			}
			else if (amEff == AllowMergingEnum.FixedOnly && !this.GridModel.IsCellFixed(row, col))
			{
				// In FixedOnly mode, scrollable cells never merge.
				return cr;
			}

			return GetDefaultMergedRange(cr, true, true);
		}

		/// <summary>
		/// Returns the <see cref="CellRangeCollection">CellRangeCollection</see>
		/// that stores all user-defined merged ranges.
		/// 
		/// Use this property to add and remove merged ranges from code at run time. 
		/// </summary>
		[Browsable(false)]
		public CellRangeCollection MergedRanges
		{
			get
			{
				if (_mergedRanges == null)
				{
					_mergedRanges = new CellRangeCollection(this);
				}
				return _mergedRanges;
			}
		}

		/// <summary>
		/// Returns a range only when one is already cached, or when the cell cannot merge at all.
		/// This lets GetDefaultMergedRange use a neighbour's range without computing it.
		/// </summary>
		private bool TryGetStoredMergedRange(int row, int col, out CellRange mergedRange)
		{
			AllowMergingEnum allowMerging = GetAllowMerging(row, col);
			if (!this.GridModel.MultiRowHelper.IsMergingAllowed(row, col))
			{
				if (allowMerging == AllowMergingEnum.None || this.GridModel.IsBadRowCol(row, col))
				{
					mergedRange = new CellRange(this.GridModel, row, col);
					return true;
				}
			}

			var pos = _mergeTable[new Point(col, row)];
			if (pos == null)
			{
				mergedRange = CellRange._rgEmpty;
				return false;
			}
			else
			{
				mergedRange = (CellRange)pos;
				return true;
			}
		}

		/// <summary>
		/// Grows the cell into neighbours with equal data. It grows vertically first and tries
		/// horizontally only if the range still covers one row, so a range never spans both ways.
		/// </summary>
		private CellRange GetDefaultMergedRange(CellRange rg, bool vert, bool horz)
		{
			int r = rg.r1, c = rg.c1;
			object data = this.GetData(r, c);
			// With no CustomComparer, an empty cell never merges.
			if (this.CustomComparer == null && IsEmpty(data, r, c))
				return rg;
			RowCollection rows = this.Rows;
			if (MergeCol(r, c) && !rows[rg.r1].IsNode && vert)
			{
				int rowFirstScrollable = rows.Fixed;
				int rowFirstUnscrollable = rowFirstScrollable + rows.Frozen;
				int rowL = 0, rowH = rows.Count - 1;
				CellRange rgMerged = CellRange._rgEmpty;
				// With RestrictCols, vertical merging is limited by the left column's merged rows.
				bool checkLeft = c > 0 && c != this.Cols.Fixed &&
					RestrictCols(r, c);
				if (checkLeft && TryGetStoredMergedRange(r, c - 1, out rgMerged))
				{
					rowL = rgMerged.r1;
					rowH = rgMerged.r2;
				}
				// If the left neighbour's cached range covers one row, this cell does not merge
				// vertically.
				if (rowL == rowH)
				{
					rg = new CellRange(this.GridModel, r, c);
				}
				else
				{
					// Vertical growth stays inside the cell's own band: fixed, frozen or
					// scrollable rows.
					if (r < rowFirstScrollable)
						rg = this.MergeVert(rg, Math.Max(0, rowL), Math.Min(rowFirstScrollable - 1, rowH), data);
					else if (r < rowFirstUnscrollable)
						rg = this.MergeVert(rg, Math.Max(rowFirstScrollable, rowL), Math.Min(rowFirstUnscrollable - 1, rowH), data);
					else
						rg = this.MergeVert(rg, Math.Max(rowFirstUnscrollable, rowL), Math.Min(rows.Count - 1, rowH), data);
					// If the left column had no cached range, its vertical range is computed and
					// this range is clipped to it. For example, a left range of rows 4 to 7 clips
					// equal values in rows 2 to 9 to rows 4 to 7.
					if (checkLeft && !rgMerged.IsValid && rg.r2 > rg.r1)
					{
						CellRange rgLeft = new CellRange(this.GridModel, r, c - 1);
						rgLeft = GetDefaultMergedRange(rgLeft, true, false);
						if (rg.r1 < rgLeft.r1) rg.r1 = rgLeft.r1;
						if (rg.r2 > rgLeft.r2) rg.r2 = rgLeft.r2;
					}
				}
			}
			// The horizontal pass mirrors the vertical one: RestrictRows limits it by the row
			// above, and it stays inside the column band.
			if (rg.r1 == rg.r2 && MergeRow(r, c) && horz)
			{
				int colFirstScrollable = this.Cols.Fixed;
				int colFirstUnscrollable = colFirstScrollable + this.Cols.Frozen;
				int colL = 0, colH = this.Cols.Count - 1;
				CellRange rgMerged = CellRange._rgEmpty;
				bool checkUp = r > 0 && r != this.Rows.Fixed &&
					this.RestrictRows(r, c);
				if (checkUp && TryGetStoredMergedRange(r - 1, c, out rgMerged))
				{
					colL = rgMerged.c1;
					colH = rgMerged.c2;
				}
				if (colL == colH)
				{
					rg.c2 = rg.c1;
				}
				else
				{
					if (c < colFirstScrollable)
						rg = this.MergeHorz(rg, Math.Max(0, colL), Math.Min(colFirstScrollable - 1, colH), data);
					else if (c < colFirstUnscrollable)
						rg = this.MergeHorz(rg, Math.Max(colFirstScrollable, colL), Math.Min(colFirstUnscrollable - 1, colH), data);
					else
						rg = this.MergeHorz(rg, Math.Max(colFirstUnscrollable, colL), Math.Min(this.Cols.Count - 1, colH), data);
					// When the row above had no cached range, its full merged range is computed to
					// clip this one.
					if (checkUp && !rgMerged.IsValid && rg.c2 > rg.c1)
					{
						CellRange rgUp = this.GetMergedRange(r - 1, c);
						if (rg.c1 < rgUp.c1) rg.c1 = rgUp.c1;
						if (rg.c2 > rgUp.c2) rg.c2 = rgUp.c2;
					}
				}
			}
			return rg;
		}

		/// <summary>
		/// Extends the range up and then down through cells with equal data, within min to max, and
		/// stops at node rows.
		/// </summary>
		private CellRange MergeVert(CellRange rg, int min, int max, object data)
		{
			RowCollection rows = this.Rows;
			while (rg.r1 > min && !rows[rg.r1 - 1].IsNode && MergeCell(rg.r1 - 1, rg.c1, data))
				rg.r1--;
			while (rg.r2 < max && !rows[rg.r2 + 1].IsNode && MergeCell(rg.r2 + 1, rg.c1, data))
				rg.r2++;
			return rg;
		}

		/// <summary>
		/// Extends the range left and then right through cells with equal data, within min to max.
		/// </summary>
		private CellRange MergeHorz(CellRange rg, int min, int max, object data)
		{
			while (rg.c1 > min && MergeCell(rg.r1, rg.c1 - 1, data))
			{
				// The extension stops at a neighbour that merges vertically, so it does not join
				// two ranges that cross.
				CellRange rgf = this.GetCellRange(rg.r1, rg.c1 - 1);
				rgf = this.GetDefaultMergedRange(rgf, true, false);
				if (rgf.r1 != rgf.r2)
					break;
				rg.c1--;
			}
			while (rg.c2 < max && MergeCell(rg.r1, rg.c2 + 1, data))
			{
				CellRange rgf = this.GetCellRange(rg.r1, rg.c2 + 1);
				rgf = this.GetDefaultMergedRange(rgf, true, false);
				if (rgf.r1 != rgf.r2)
					break;
				rg.c2++;
			}
			return rg;
		}

		/// <summary>
		/// The leftward search runs first, and its result is used if it covers this column and
		/// differs from the single cell. Only Spill mode also searches rightward.
		/// </summary>
		private CellRange GetSpillRange(CellRange rg, bool measure)
		{
			CellRange rgSpill = GetSpillRange(rg, measure, true);
			if (rgSpill.ContainsCol(rg.c1) && rgSpill != rg)
				return rgSpill;
			if (AllowMerging == AllowMergingEnum.Spill)
				return GetSpillRange(rg, measure, false);
			return rg;
		}

		/// <summary>
		/// An empty cell belongs to the spill of the nearest non-empty neighbour on the searched
		/// side, if that spill reaches this column. A non-empty cell computes its own spill.
		/// </summary>
		private CellRange GetSpillRange(CellRange rg, bool measure, bool searchToLeft)
		{
			int r = rg.r1, c = rg.c1;
			ColumnCollection cols = this.Cols;
			if (this.IsEmpty(r, c))
			{
				// The neighbour search does not cross band boundaries (Cols.Fixed and Cols.Fixed +
				// Cols.Frozen) or hidden columns.
				if (searchToLeft && c > 0 && c != cols.Fixed && c != cols.Fixed + cols.Frozen && cols[c - 1].Visible)
				{
					CellRange rgLeft = GetCellRange(r, c - 1);
					rgLeft = GetSpillRange(rgLeft, measure, true);
					return rgLeft.ContainsCol(c) ? rgLeft : rg;
				}
				else if (!searchToLeft && c < cols.Count - 1 && c >= cols.Fixed && c >= cols.Fixed + cols.Frozen && cols[c + 1].Visible)
				{
					CellRange rgRight = GetCellRange(r, c + 1);
					rgRight = GetSpillRange(rgRight, measure, false);
					return rgRight.ContainsCol(c) ? rgRight : rg;
				}
			}
			// Hidden cells do not spill.
			if (!cols[c].Visible)
				return rg;
			Style s = this.GridModel.GetStyleDisplay(r, c);
			AlignHorzEnum hAlign = (AlignHorzEnum)s.GetAttribute("AlignHorz");
			// In Nodes mode, far-aligned text never spills.
			if (AllowMerging == AllowMergingEnum.Nodes && hAlign == AlignHorzEnum.Far)
			{
				return rg;
			}
			object data = GetData(r, c);
			// Numbers with General or Far alignment do not spill.
			if (hAlign == AlignHorzEnum.General || hAlign == AlignHorzEnum.Far)
			{
				if (data != null)
				{
					Type t = data.GetType();
					if (t != null && Types.IsNumeric(t))
					{
						return rg;
					}
				}
			}
			// Bound for the spill: scrollable cells spill right up to the last column and left
			// down to Cols.Fixed + Cols.Frozen. Cells in fixed or frozen columns are bounded by
			// the last column of their own band.
			int colFirstUnscrollable = hAlign == AlignHorzEnum.Far ? cols.Fixed + cols.Frozen : cols.Count - 1;
			if (c < cols.Fixed)
				colFirstUnscrollable = cols.Fixed - 1;
			else if (c < cols.Fixed + cols.Frozen)
				colFirstUnscrollable = cols.Fixed + cols.Frozen - 1;
			// There is no spill when the cell is already at the bound, or when the next cell in
			// the spill direction has content.
			if (hAlign == AlignHorzEnum.Far && (c <= colFirstUnscrollable || !IsEmpty(r, c - 1))
				|| hAlign != AlignHorzEnum.Far && (c >= colFirstUnscrollable || !IsEmpty(r, c + 1)))
			{
				return rg;
			}
			// Without measuring, widthAvail is int.MaxValue, so the spill runs until it meets a
			// non-empty cell or the bound. With measuring, it is the content width plus the tree
			// indent.
			int widthAvail = int.MaxValue;
			if (measure)
			{
				using (Graphics g = this.CreateGraphics())
				{
					Image img;
					CheckEnum tsChk;
					string s1 = this.GetDataDisplay(r, c, out img, out tsChk);
					widthAvail = s.GetWidth(g, s1, img);
				}
				if (!this.Rows[r].IsFooter)
					widthAvail += this.GridModel.Tree.TreeWidth(c);
			}
			// Columns are added until their combined display width reaches the content width. For
			// example, a 200 px text in an 80 px column with 70 px neighbours takes 80, then 150,
			// then 220: three columns.
			int widthUsed = cols[c].WidthDisplay;
			if (hAlign == AlignHorzEnum.Far)
			{
				while (widthUsed < widthAvail && rg.c1 > colFirstUnscrollable)
				{
					// Meeting a non-empty cell ends the spill with the columns gathered so far.
					if (!this.IsEmpty(r, rg.c1 - 1))
						return rg;
					rg.c1--;
					widthUsed += cols[rg.c1].WidthDisplay;
					rg.Spill = SpillType.ToLeft;
				}
			}
			else
			{
				while (widthUsed < widthAvail && rg.c2 < colFirstUnscrollable)
				{
					if (!this.IsEmpty(r, rg.c2 + 1))
						return rg;
					rg.c2++;
					widthUsed += cols[rg.c2].WidthDisplay;
					rg.Spill = SpillType.ToRight;
				}
			}
			return rg;
		}

		/// <summary>
		/// Swaps rows and columns: cell data, the RowCol properties of each row and column, counts,
		/// fixed and frozen counts, and merged ranges. All of this runs between BeginUpdate and
		/// EndUpdate. The filter and column sorting are cleared first.
		/// </summary>
		public void Transpose()
		{
			BeginUpdate();
			int totalCols = Cols.Count;
			int fixCols = Cols.Fixed;
			int frozCols = Cols.Frozen;
			int totalRows = Rows.Count;
			int fixRows = Rows.Fixed;
			int frozRows = Rows.Frozen;
			FilterDefinition = null;

			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(RowCol));

			List<Dictionary<string, object>> colsPropValues = new List<Dictionary<string, object>>();
			List<Dictionary<string, object>> rowsPropValues = new List<Dictionary<string, object>>();

			CellRangeCollection CellRangeClonedMerged = new CellRangeCollection(this);
			
			for (int i = 0; i < Cols.Count; ++i)
			{
				Cols[i].Sort = SortFlags.None;
				var colValues = new Dictionary<string, object>();

				for (int j = 0; j < properties.Count; ++j)
				{
					// Each property value is captured and then reset, so values from the old
					// layout do not stay on the wrong axis.
					colValues.Add(properties[j].Name, properties[j].GetValue(Cols[i]));
					if (properties[j].CanResetValue(Cols[i]))
						properties[j].ResetValue(Cols[i]);
				}
				colsPropValues.Add(colValues);
			}

			for (int i = 0; i < Rows.Count; ++i)
			{
				var rowValues = new Dictionary<string, object>();

				for (int j = 0; j < properties.Count; ++j)
				{
					rowValues.Add(properties[j].Name, properties[j].GetValue(Rows[i]));
					if (properties[j].CanResetValue(Rows[i]))
						properties[j].ResetValue(Rows[i]);
				}
				rowsPropValues.Add(rowValues);
			}

			for (int i = 0; i < MergedRanges.Count; ++i)
			{
				// Each merged range is copied with its row and column bounds swapped.
				CellRangeClonedMerged.Add(new CellRange(this.GridModel, MergedRanges[i].c1, MergedRanges[i].r1, MergedRanges[i].c2, MergedRanges[i].r2));
			}
			MergedRanges.Clear();
			// The grid is made square at the larger size so the data can be swapped in place. For
			// example, 3 rows by 5 columns becomes 5 by 5, then 5 rows by 3 columns.
			Cols.Count = Rows.Count = Math.Max(totalCols, totalRows);
			Cols.Fixed = Rows.Fixed = Math.Max(fixCols, fixRows);
			Cols.Frozen = Rows.Frozen = Math.Max(frozCols, frozRows);


			// Swaps each cell above the diagonal with its mirror below it.
			for (int r = 0; r < Cols.Count; ++r)
			{
				for (int c = r + 1; c < Rows.Count; ++c)
				{
					object temp = this[c, r];
					this[c, r] = this[r, c];
					this[r, c] = temp;
				}

			}

			Cols.Count = totalRows;
			Cols.Fixed = fixRows;
			Cols.Frozen = frozRows;
			Rows.Count = totalCols;
			Rows.Fixed = fixCols;
			Rows.Frozen = frozCols;

			for (int i = 0; i < Cols.Count; ++i)
			{
				for (int j = 0; j < properties.Count; ++j)
				{
					// Column i receives the properties captured from row i, and row i receives
					// those of column i.
					properties[j].SetValue(Cols[i], rowsPropValues[i][properties[j].Name]);
				}
			}

			for (int i = 0; i < Rows.Count; ++i)
			{
				for (int j = 0; j < properties.Count; ++j)
				{
					properties[j].SetValue(Rows[i], colsPropValues[i][properties[j].Name]);
				}
			}

			for (int i = 0; i < CellRangeClonedMerged.Count; ++i)
			{
				MergedRanges.Add(CellRangeClonedMerged[i]);
			}
			EndUpdate();
		}

		/// <summary>
		/// Clearing the grid also removes all user-defined merged ranges.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			if (this.MergedRanges != null)
				this.MergedRanges.Clear();
		}
		#endregion

		#region Events
		/// <summary>
		/// A merged header shows the hot state when the hot-tracked cell is anywhere in its range.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override int GetHeaderThemeState(int row, int col)
		{
			if (!this.MergeCell(row, col))
				return base.GetHeaderThemeState(row, col);
			CellRange rg = this.GetMergedRange(row, col);
			if (rg.Contains(this.HotTrack.Y, this.HotTrack.X))
				return (int)HeaderImageStates.Hot;
			return (int)HeaderImageStates.Normal;
		}

		/// <summary>
		/// Glyphs come from the range's bottom row and first column. A range spanning several
		/// columns outside a MultiRow range keeps only the left glyph, and the result reflects only
		/// that glyph.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal override bool GetCellGlyphs(int row, int col, Rectangle rc, out Image glyphLeft, out Image glyphRight, out Image glyphSort, out Image glyphExpression, out Image glyphPin, out Image glyphDetails)
		{
			CellRange rgMerged = GetMergedRange(row, col);
			bool ret = base.GetCellGlyphs(rgMerged.r2, rgMerged.c1, rc, out glyphLeft, out glyphRight, out glyphSort, out glyphExpression, out glyphPin, out glyphDetails);
			if (rgMerged.c1 != rgMerged.c2)
			{
				if (!this.MultiRow.MultiRowEnabled || !this.MultiRow.IsInRange(rgMerged.r1, rgMerged.r2))
				{
					glyphRight = glyphSort = glyphExpression = null;
					ret = glyphLeft != null;
				}
			}
			return ret;
		}
		/// <summary>
		/// The record cursor glyph is added in column 0 when there are fixed columns, the cursor is
		/// shown and the rectangle is wider than 12 px. The current row must lie inside the cell's
		/// merged range.
		/// </summary>
		internal override Image GetDBCursor(int row, int col, ref Rectangle rc, Image glyphLeft)
		{
			if (glyphLeft == null && col == 0 && this.Cols.Fixed > 0 && this._showCursor && rc.Width > 12)
			{
				if (this.GetMergedRange(row, col).ContainsRow(this.Row))
				{
					glyphLeft = this.AddGlyph(row, col, ref rc, GlyphEnum.DBCursor, true);
				}
			}
			return glyphLeft;
		}

		/// <summary>
		/// An edit is written to the whole merged range so its cells stay equal. For example,
		/// editing one of rows 3 to 5 sets all three.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override bool SetDataEdit(int row, int col, object data, bool coerce)
		{
			if (!MergeCell(row, col))
				return base.SetDataEdit(row, col, data, coerce);
			CellRange rg = GetMergedRange(row, col);
			// Spill writes only to the anchor column (c2 for a left spill, c1 otherwise), and
			// Nodes writes only to the first column.
			switch (GetAllowMerging(row, col))
			{
				case AllowMergingEnum.Spill:
					if (rg.Spill == SpillType.ToLeft)
						rg.c1 = rg.c2;
					else
						rg.c2 = rg.c1;
					break;
				case AllowMergingEnum.Nodes:
					rg.c2 = rg.c1;
					break;
			}
			// HandleEmptyAsNull is applied before the write.
			data = HandleEmptyAsNull(data);
			return base.SetData(rg, data, coerce);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void SetCellCheckEdit(int row, int col, CheckEnum check)
		{
			if (!MergeCell(row, col))
			{
				base.SetCellCheckEdit(row, col, check);
				return;
			}
			// Check box cells store a bool, or null for the grayed state, through SetDataEdit,
			// which covers the whole range.
			if (IsCellCheckBox(row, col))
			{
				if (check == CheckEnum.TSGrayed)
				{
					this.SetDataEdit(row, col, null, true);
					return;
				}
				bool b = (check == CheckEnum.Checked || check == CheckEnum.TSChecked);
				this.SetDataEdit(row, col, b, true);
				return;
			}
			// Otherwise the check state is set on every cell of the range. In Spill and Nodes mode
			// only the first column is set.
			CellRange rg = GetMergedRange(row, col);
			switch (_allowMerging)
			{
				case AllowMergingEnum.Spill:
				case AllowMergingEnum.Nodes:
					rg.c2 = rg.c1;
					break;
			}
			for (row = rg.r1; row <= rg.r2; row++)
				for (col = rg.c1; col <= rg.c2; col++)
					this.GridModel.SetCellCheck(row, col, check);
		}

		/// <summary>
		/// Does nothing while updates are suspended. The range is split into the fixed corner, the
		/// fixed columns over the visible rows, the fixed rows over the visible columns, and the
		/// view. Each part is grown to whole merged ranges so a partly dirty merged cell is
		/// repainted completely.
		/// </summary>
		public override void Invalidate(CellRange rg)
		{
			if (UpdateCount > 0)
				return;
			if (!rg.IsValid || !ContainsMergedCells(rg))
			{
				base.Invalidate(rg);
				return;
			}
			// The range is normalized so the intersections work on ordered bounds.
			rg.Normalize();
			int lastFixedRow = -1;
			if (Rows != null)
				lastFixedRow = Rows.Fixed + Rows.Frozen - 1;
			int lastFixedCol = -1;
			if (Cols != null)
				lastFixedCol = Cols.Fixed + Cols.Frozen - 1;
			CellRange rgFixed = GetCellRange(0, 0, lastFixedRow, lastFixedCol);
			CellRange rgFixedDirty = IntersectRangesAndEnlargeWithMerged(rgFixed, rg);
			CellRange rgFixedCols = GetCellRange(ViewRange.TopRow, 0, ViewRange.BottomRow, lastFixedCol);
			CellRange rgFixedColsDirty = IntersectRangesAndEnlargeWithMerged(rgFixedCols, rg);
			CellRange rgFixedRows = GetCellRange(0, ViewRange.LeftCol, lastFixedRow, ViewRange.RightCol);
			CellRange rgFixedRowsDirty = IntersectRangesAndEnlargeWithMerged(rgFixedRows, rg);
			CellRange rgViewDirty = IntersectRangesAndEnlargeWithMerged(ViewRange, rg);
			if (rgFixedDirty.IsValid)
				base.Invalidate(rgFixedDirty);
			if (rgFixedColsDirty.IsValid)
				base.Invalidate(rgFixedColsDirty);
			if (rgFixedRowsDirty.IsValid)
				base.Invalidate(rgFixedRowsDirty);
			if (rgViewDirty.IsValid)
				base.Invalidate(rgViewDirty);
		}

		/// <summary>
		/// Intersects the two ranges, then unions the result with the clipped merged ranges on its
		/// left and right edge columns in every row, and on its top and bottom edge rows in every
		/// column. The loop limits are read again on each pass, so rows or columns added while
		/// growing are scanned too.
		/// </summary>
		private CellRange IntersectRangesAndEnlargeWithMerged(CellRange range, CellRange intersectionRange)
		{
			CellRange rg = intersectionRange.Intersection(range);
			if (rg.IsValid)
			{
				for (int r = rg.TopRow; r <= rg.BottomRow; r++)
				{
					rg = rg.Union(GetMergedRange(r, rg.c1, true));
					if (rg.c1 != rg.c2)
						rg = rg.Union(GetMergedRange(r, rg.c2, true));
				}
				for (int c = rg.LeftCol; c <= rg.RightCol; c++)
				{
					rg = rg.Union(GetMergedRange(rg.r1, c, true));
					if (rg.r1 != rg.r2)
						rg = rg.Union(GetMergedRange(rg.r2, c, true));
				}
			}
			return rg;
		}

		/// <summary>
		/// Negative indices and non-merging cells use the base rectangle. A merged cell returns the
		/// union of its range's first and last cell rectangles.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert)
		{
			if (row < 0 || col < 0)
				return base.GetCellRectDisplay(row, col, clipHorz, clipVert);
			if (!MergeCell(row, col))
				return base.GetCellRectDisplay(row, col, clipHorz, clipVert);
			// When clipping is requested, the range is clipped to the visible rows and columns
			// first.
			CellRange rg = GetMergedRange(row, col, clipHorz || clipVert);
			if (rg.IsSingleCell)
				return base.GetCellRectDisplay(row, col, clipHorz, clipVert);
			Rectangle rc1 = base.GetCellRectDisplay(rg.r1, rg.c1, clipHorz, clipVert);
			Rectangle rc2 = base.GetCellRectDisplay(rg.r2, rg.c2, clipHorz, clipVert);
			return Rectangle.Union(rc1, rc2);
		}

		/// <summary>
		/// The editor is placed at the top-left cell of the range's visible part.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override Rectangle GetCellRectEditor(int row, int col)
		{
			if (MergeCell(row, col))
			{
				CellRange rg = GetMergedRange(row, col, true);
				row = rg.TopRow;
				col = rg.LeftCol;
			}
			return base.GetCellRectEditor(row, col);
		}

		/// <summary>
		/// Editing starts at the range's anchor (first row, and c2 for a left spill, c1 otherwise).
		/// Check box editors act on the clicked cell itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override bool StartEditing(int row, int col, char key, bool force)
		{
			if (MergeCell(row, col) && EditHandler.GetEditorType(row, col) != EditorTypeEnum.Checkbox)
			{
				CellRange rg = GetMergedRange(row, col);
				row = rg.r1;
				col = rg.Spill == SpillType.ToLeft ? rg.c2 : rg.c1;
			}
			return base.StartEditing(row, col, key, force);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override bool StartEditing(int row, int col, Point ptMouse, bool dblClick)
		{
			if (MergeCell(row, col) && EditHandler.GetEditorType(row, col) != EditorTypeEnum.Checkbox)
			{
				CellRange rg = GetMergedRange(row, col);
				row = rg.r1;
				col = rg.Spill == SpillType.ToLeft ? rg.c2 : rg.c1;
			}
			return base.StartEditing(row, col, ptMouse, dblClick);
		}

		/// <summary>
		/// A merged cell holds the cursor when any cell of its range does.
		/// </summary>
		public override bool IsCellCursor(int row, int col)
		{
			if (!MergeCell(row, col))
				return base.IsCellCursor(row, col);
			bool highlight, cursor;
			ScanRange(row, col, out highlight, out cursor);
			return cursor;
		}

		/// <summary>
		/// Design mode and fixed cells never highlight. A range is highlighted when any of its
		/// cells is selected, unless it holds the cursor while an editor is open, or while the grid
		/// has focus and shows a focus rectangle.
		/// </summary>
		public override bool IsCellHighlighted(int row, int col)
		{
			if (this.DesignMode)
				return false;
			if (!MergeCell(row, col))
				return base.IsCellHighlighted(row, col);
			if (HighLight == HighLightEnum.Never)
				return false;
			if (HighLight == HighLightEnum.WithFocus && !this.ContainsFocus)
				return false;
			if (this.GridModel.IsCellFixed(row, col))
				return false;
			bool highlight, cursor;
			ScanRange(row, col, out highlight, out cursor);
			if (cursor)
			{
				if (FocusRect != FocusRectEnum.None && Focused)
					return false;
				if (Editor != null)
					return false;
			}
			return highlight;
		}

		/// <summary>
		/// A merged column header in a fixed row counts as selected when any selection covers any
		/// of its columns.
		/// </summary>
		public override bool IsCellSelectedColumnHeader(int row, int col)
		{
			if (!MergeCell(row, col))
				return base.IsCellSelectedColumnHeader(row, col);
			if (row < Rows.Fixed)
			{
				foreach (CellRange sel in GetSelectionsNormalized())
				{
					CellRange rg = GetMergedRange(row, col);
					for (int c = rg.c1; c <= rg.c2; c++)
					{
						if (sel.ContainsCol(c))
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A merged row header in a fixed column counts as selected when any selection covers any
		/// of its rows.
		/// </summary>
		public override bool IsCellSelectedRowHeader(int row, int col)
		{
			if (!MergeCell(row, col))
				return base.IsCellSelectedRowHeader(row, col);
			if (col < Cols.Fixed)
			{
				foreach (CellRange sel in GetSelectionsNormalized())
				{
					CellRange rg = GetMergedRange(row, col);
					for (int r = rg.r1; r <= rg.r2; r++)
					{
						if (sel.ContainsRow(r))
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Child nodes are checked from the last row of the merged range.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override int CheckNodeChildren(int row, int col, int level)
		{
			if (!MergeCell(row, col))
				return base.CheckNodeChildren(row, col, level);
			CellRange rg = GetMergedRange(row, col);
			return base.CheckNodeChildren(rg.r2, col, level);
		}
		#endregion
	}
}
