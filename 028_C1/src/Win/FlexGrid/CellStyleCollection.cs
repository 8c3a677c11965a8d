using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.FlexGrid
{
	#region CellStyleCollection

	/// <summary>
	/// Defines a collection of instances of styles used to paint the grid cells.
	/// </summary>
	[Editor("C1.Win.FlexGrid.Design.GridStyleEditor", typeof(System.Drawing.Design.UITypeEditor)),
	 TypeConverterAttribute("C1.Win.FlexGrid.Design.GridStyleConverter, C1.Win.FlexGrid.5.Design")]
	public class CellStyleCollection : System.Collections.ICollection, System.IDisposable
	{
		#region ** fields

		/// <summary>
		/// Braces delimit each style definition in BuildString/ParseString text, so they are not
		/// allowed in style names.
		/// </summary>
		private static System.Char[]  _badChars = new System.Char[] { '{', '}' };
		private bool _disposed;
		internal GridModel _grid;
		internal C1.Win.FlexGrid.Util.Styles.StyleContext _styleCtx;
		internal System.Collections.ArrayList _styles;
		#endregion 

		#region ** construction
		internal CellStyleCollection(GridModel grid)
		{
			// The context must exist before Attach, which subscribes to its events only when it is
			// non-null.
			CreateStyleContext();
			Attach(grid);
		}

		/// <summary>
		/// Initializes a new instance of the CellStyleCollection class.
		/// </summary>
		[Obsolete("Please make a change to the control in the designer and rebuild the project.")] 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public CellStyleCollection(string str)
		{
			// This instance has no grid, so Remove, Clear and ClearUnused do nothing on it.
			CreateStyleContext();
			ParseString(str);
		}

		// finalize
		~CellStyleCollection()
		{
			Dispose(false);
		}

		/// <summary>
		/// Releases the resources used by the CellStyleCollection.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to 
		/// release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;
			if (disposing)
			{
				// The context is released only on an explicit Dispose. The finalizer path leaves
				// managed objects alone, and _disposed makes repeated calls no-ops.
				if (_styleCtx != null)
					_styleCtx.Dispose();
			}
			_disposed = true;
		}
		#endregion

		#region ** ICollection implementation
		bool System.Collections.ICollection.IsSynchronized
		{
			get{ return _styles.IsSynchronized;}
		}
		object System.Collections.ICollection.SyncRoot
		{
			get{ return _styles.SyncRoot;}
		}
		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			_styles.CopyTo(array, index);
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new CellStyleEnumerator(_styles);
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets the default style used to paint scrollable cells.
		/// </summary>
		[C1Description("CSC.Normal", "Gets the default style used to paint scrollable cells.")]
		public CellStyle Normal
		{
			get { return this[CellStyleEnum.Normal]; }
		}
		/// <summary>
		/// Gets the style used to paint scrollable cells in alternate rows.
		/// </summary>
		[C1Description("CSC.Alternate", "Gets the style used to paint scrollable cells in alternate rows.")]
		public CellStyle Alternate
		{
			get { return this[CellStyleEnum.Alternate]; }
		}
		/// <summary>
		/// Gets the style used to paint fixed cells.
		/// </summary>
		[C1Description("CSC.Fixed", "Gets the style used to paint fixed cells.")]
		public CellStyle Fixed
		{
			get { return this[CellStyleEnum.Fixed]; }
		}
		/// <summary>
		/// Gets the style used to paint selected column headers.
		/// </summary>
		[C1Description("CSC.SelectedColumnHeader", "Gets the style used to paint selected column headers.")]
		public CellStyle SelectedColumnHeader
		{
			get { return this[CellStyleEnum.SelectedColumnHeader]; }
		}
		/// <summary>
		/// Gets the style used to paint selected row headers.
		/// </summary>
		[C1Description("CSC.SelectedRowHeader", "Gets the style used to paint selected column headers.")]
		public CellStyle SelectedRowHeader
		{
			get { return this[CellStyleEnum.SelectedRowHeader]; }
		}
		/// <summary>
		/// Gets the style used to paint highlighted selected cells.
		/// </summary>
		[C1Description("CSC.Highlight", "Gets the style used to paint highlighted selected cells.")]
		public CellStyle Highlight
		{
			get { return this[CellStyleEnum.Highlight]; }
		}
		/// <summary>
		/// Gets the style used to paint the current cell when the control has focus.
		/// </summary>
		[C1Description("CSC.Focus", "Gets the style used to paint the current cell when the control has focus.")]
		public CellStyle Focus
		{
			get { return this[CellStyleEnum.Focus]; }
		}
		/// <summary>
		/// Gets the style used to paint the cell being edited.
		/// </summary>
		[C1Description("CSC.Editor", "Gets the style used to paint the cell being edited.")]
		public CellStyle Editor
		{
			get { return this[CellStyleEnum.Editor]; }
		}
		/// <summary>
		/// Gets the style used to paint the cell selected while auto-searching.
		/// </summary>
		[C1Description("CSC.Search", "Gets the style used to paint the cell selected while auto-searching.")]
		public CellStyle Search
		{
			get { return this[CellStyleEnum.Search]; }
		}
		/// <summary>
		/// Gets the style used to paint frozen cells.
		/// </summary>
		[C1Description("CSC.Frozen", "Gets the style used to paint frozen cells.")]
		public CellStyle Frozen
		{
			get { return this[CellStyleEnum.Frozen]; }
		}
		/// <summary>
		/// Gets the style used to paint frozen cells in alternate rows.
		/// </summary>
		[C1Description("CSC.FrozenAlternate", "Gets the style used to paint frozen cells in alternate rows.")]
		public CellStyle FrozenAlternate
		{
			get { return this[CellStyleEnum.FrozenAlternate]; }
		}
		/// <summary>
		/// Gets the style used to paint cells in the new row at the bottom of the grid.
		/// </summary>
		[C1Description("CSC.NewRow", "Gets the style used to paint cells in the new row at the bottom of the grid.")]
		public CellStyle NewRow
		{
			get { return this[CellStyleEnum.NewRow]; }
		}
		/// <summary>
		/// The BackColor and CellBorder.Color properties of this style
		/// are used to paint the empty area of the grid.
		/// </summary>
		[C1Description("CSC.EmptyArea", "The BackColor and CellBorder.Color properties of this style are used to paint the empty area of the grid.")]
		public CellStyle EmptyArea
		{
			get { return this[CellStyleEnum.EmptyArea]; }
		}
		/// <summary>
		/// Gets the style used to paint the filter editor.
		/// </summary>
		[C1Description("CSC.FilterEditor", "Gets the style used to paint the filter editor.")]
		public CellStyle FilterEditor
		{
			get { return this[CellStyleEnum.FilterEditor]; }
		}
		/// <summary>
		/// Gets the style used to paint the footers.
		/// </summary>
		[C1Description("CSC.Footer", "Gets the style used to paint the footers.")]
		public CellStyle Footer
		{
			get { return this[CellStyleEnum.Footer]; }
		}

		/// <summary>
		/// Gets a reference to a style using its index inside the collection.
		/// </summary>
		public CellStyle this[int index] 
		{
			get
			{
				// Each call wraps the underlying style in a new CellStyle. Compare styles through
				// IndexOf, which matches the underlying style, not the wrapper.
				return new CellStyle((Util.Styles.Style)_styles[index]);
			}
		}

		/// <summary>
		/// Gets a reference to a built-in style using its index inside the collection.
		/// </summary>
		public CellStyle this[CellStyleEnum index] 
		{
			get
			{
				return this[(int)index];
			}
		}

		/// <summary>
		/// Gets a reference to a style using its name.
		/// </summary>
		public CellStyle this[string name] 
		{
			get
			{
				// A missing name returns null rather than throwing.
				if (this.Find(name) < 0)
					return null;
				return new CellStyle(_styleCtx.GetStyle(name));
			}
		}

		/// <summary>
		/// Gets the number of styles in the collection.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int Count
		{
			get
			{
				return _styles.Count;
			}
		}

		/// <summary>
		/// Adds a new style to the collection.
		/// </summary>
		/// <param name="name">The style's name, or null to create a user-defined style.</param>
		/// <param name="basedOn">The style's parent.</param>
		/// <returns>A reference to the new style.</returns>
		public CellStyle Add(string name, CellStyle basedOn)
		{
			// allow created & unnamed styles
			if (name == null || name.Length == 0)
				return new CellStyle(AddInternal());

			// return existing style with the same name
			int i = this.Find(name);
			// An existing name (compared case-insensitively) returns that style unchanged, and
			// basedOn is ignored.
			if (i >= 0)
				return this[i];

			// check for reserved characters
			if (!NameIsValid(name))
				throw new System.ArgumentException(C1.Win.FlexGrid.RuntimeStrings.Errors.InvalidStyleName);

			// create new style
			C1.Win.FlexGrid.Util.Styles.Style s = _styleCtx.AddStyle(name, Normal._style);
			_styles.Add(s);

			// copy based-on style attributes if specified
			if (basedOn != null)
			{
				// Attributes are copied into the new style's own table, and its parent stays
				// Normal. Later changes to basedOn do not reach the new style.
				System.Collections.IDictionaryEnumerator e = basedOn._style._atts.GetEnumerator();
				while (e.MoveNext())
				{
					object o = e.Value;
					// Margins is a mutable reference type, so it is cloned. Otherwise both styles
					// would share and edit one instance. Other attribute values are added as they
					// are.
					if (o is System.Drawing.Printing.Margins)
						o = ((System.Drawing.Printing.Margins)o).Clone();
					s._atts.Add(e.Key, o);
				}
			}

			// done
			return new CellStyle(s);
		}
		internal CellStyle Add(CellStyle cellStyle)
		{
			// get underlying style
			C1.Win.FlexGrid.Util.Styles.Style s = cellStyle.Style;

			// add style to collection
			_styleCtx._styles.Add(s.GetName(), s);
			_styles.Add(s);

			// done
			return cellStyle;
		}
		/// <summary>
		/// Adds a new style to the collection.
		/// </summary>
		/// <param name="name">The style's name, or null to create a user-defined style.</param>
		/// <param name="basedOn">The name of the style's parent.</param>
		/// <returns>A reference to the new style.</returns>
		public CellStyle Add(string name, string basedOn)
		{
			return Add(name, this[basedOn]);
		}
		/// <summary>
		/// Adds a new style to the collection.
		/// </summary>
		/// <param name="name">The style's name, or null to create a user-defined style.</param>
		/// <returns>A reference to the new style.</returns>
		public CellStyle Add(string name)
		{
			return Add(name, (CellStyle)null);
		}
		/// <summary>
		/// Removes a style from the collection.
		/// </summary>
		/// <param name="index">The index of the style to remove.</param>
		public void Remove(int index)
		{
			// validate index 
            int builtInStylesCount = 22;
			// The first 22 list entries are taken to be the built-ins created in
			// CreateStyleContext. Any index below that throws, so this count must match the number
			// of CellStyleEnum names.
			if (index < builtInStylesCount)
				throw new IndexOutOfRangeException(C1.Win.FlexGrid.RuntimeStrings.Errors.CannotRemoveBuiltinStyle);
			// A collection not attached to a grid returns without removing anything, even for a
			// valid index.
			if (_grid == null)
				return;

			Util.Styles.Style s = (Util.Styles.Style)_styles[index];

			// clear cached row refs
			for (int r = 0; r < _grid._rows.Count; r++)
			{
				if (_grid._rows[r]._style == s)
					_grid._rows[r]._style = null;
			}
			for (int c = 0; c < _grid._cols.Count; c++)
			{
				if (_grid._cols[c]._style == s)
					_grid._cols[c]._style = null;
			}

			// clear local CellStyles in cross-section of non-fixed area
			for (int r = 0; r < _grid._rows.Count; r++)
				for (int c = 0; c < _grid._cols.Count; c++)
					if (_grid.GetCellStyle(r, c) == s)
						_grid.SetCellStyle(r, c, null);

			// remove instance of style
			_styleCtx.RemoveStyle((Util.Styles.Style)_styles[index]);
			// Removal shifts every later index down by one.
			_styles.RemoveAt(index);
		}
		/// <summary>
		/// Removes a named style from the collection.
		/// </summary>
		/// <param name="name">The name of the style to remove.</param>
		public void Remove(string name)
		{
			int index = this.Find(name);
			if (index < 0)
				throw new System.IndexOutOfRangeException(C1.Win.FlexGrid.RuntimeStrings.Errors.StyleNotFound);
			Remove(index);
		}
		/// <summary>
		/// Removes a style from the collection.
		/// </summary>
		/// <param name="style">The style to remove.</param>
		public void Remove(CellStyle style)
		{
			int index = IndexOf(style);
			if (index < 0)
				throw new System.IndexOutOfRangeException(C1.Win.FlexGrid.RuntimeStrings.Errors.StyleNotFound);
			Remove(index);
		}
		/// <summary>
		/// Clears the CellStyleCollection without disconnecting grid.
		/// </summary>
		public void Clear()
		{
			if (_grid == null)
				return;

			// remember grid
			var grid = _grid;

			// clear all row & column styles
			for (int r = 0; r < grid._rows.Count; r++)
			{
				grid._rows[r]._style = null;
				grid._rows[r]._styleFixed = null;
			}
			for (int c = 0; c < grid._cols.Count; c++)
			{
				grid._cols[c]._style = null;
				grid._cols[c]._styleFixed = null;
			}

			// clear all local styles
			for (int r = 0; r < grid._rows.Count; r++)
				for (int c = 0; c < grid._cols.Count; c++)
					_grid.SetCellStyle(r, c, null);

			// clear all styles
			Attach(null);
			// Attach(null) must come before this line. Attach unhooks the grid's StyleChanged
			// handler from whatever _styleCtx holds at that moment. Swapping the context first
			// would leave the old context wired to the grid. User styles are dropped and built-ins
			// return to their default values.
			CreateStyleContext();
			Attach(grid);
		}

		/// <summary>
		/// Removes unused styles from the collection.
		/// </summary>
		public void ClearUnused()
		{
			if (_grid == null)
				return;

			// mark all styles currently in use as such
			System.Collections.Hashtable unusedStyles = new System.Collections.Hashtable();
			for (int r = 0; r < _grid._rows.Count; r++)
			{
				if (_grid._rows[r].Style != null)
					unusedStyles[_grid._rows[r].Style._style] = true;

				if (_grid._rows[r].StyleFixed != null)
					unusedStyles[_grid._rows[r].StyleFixed._style] = true;
			}
			for (int c = 0; c < _grid._cols.Count; c++)
			{
				if (_grid._cols[c].Style != null)
					unusedStyles[_grid._cols[c].Style._style] = true;

				if (_grid._cols[c].StyleFixed != null)
					unusedStyles[_grid._cols[c].StyleFixed._style] = true;
			}

			// mark all styles used in data area
			int maxDataIndex = int.MinValue;
			for (int c = 0; c < _grid._cols.Count; c++)
			{
				maxDataIndex = Math.Max(maxDataIndex, _grid._cols[c]._dataIndex);
			}
			for (int r = 0; r < _grid._rows.Count; r++)
			{
				System.Collections.ArrayList info = _grid._rows[r]._cellInfo;
				// Cell styles are read only from rows whose cell-info list reaches past the
				// largest column data index. Other rows add nothing to the in-use set.
				if (info != null && maxDataIndex < info.Count)
				{
					for (int c = 0; c < _grid._cols.Count; c++)
					{
						Util.Styles.Style s = _grid.GetCellStyle(r, c);
						if (s != null)
							unusedStyles[s] = true;
					}
				}
			}

			// delete all unused, user-defined styles
			var enu = _styleCtx.GetStyles();
			// The styles are copied to an array first because the loop removes entries from the
			// context it would otherwise be enumerating.
			var styles = new Util.Styles.Style[enu.Count];
			enu.CopyTo(styles, 0);
			foreach (var s in styles)
			{
				if (!unusedStyles.Contains(s))
				{
					string name = s.GetName();
					// Only names starting with '{' are removed. Built-ins and user-named styles
					// stay even when nothing uses them; NameIsValid keeps '{' out of user names.
					if (name.StartsWith("{"))
                        _styleCtx._styles.Remove(name);
				}
			}

			// refresh in case any unused styles were used before
			_grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
		}

		/// <summary>
		/// Returns a value indicating whether the specified style is in the collection.
		/// </summary>
		/// <param name="name">The name of the style being searched.</param>
		/// <returns>True if the style is in the collection, otherwise false.</returns>
		public bool Contains(string name)
		{
			return Find(name) >= 0;
		}
		/// <summary>
		/// Returns the index of the specified style in the collection.
		/// </summary>
		/// <param name="style">The CellStyle object being searched.</param>
		/// <returns>The index of the specified style.</returns>
		public int IndexOf(CellStyle style)
		{
			return _styles.IndexOf(style._style);
		}

		// builds a string of styles in specified collection; used to serialize style collection in designer
		/// <summary>
		/// Builds a string with the style definitions contained in this collection.
		/// </summary>
		/// <param name="includeEmpty">If true, include empty styles</param>
		/// <returns>A string representing the StyleCollection</returns>
		public string BuildString(bool includeEmpty)
		{
			return BuildString(includeEmpty, false);
		}
		internal string BuildString(bool includeEmpty, bool customOnly)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Same built-in count as in Remove. With customOnly, only entries appended after the
			// built-ins are written.
			for (int i = customOnly ? /* skip built-in styles */ 22 : 0; i < this.Count; i++)
			{
				string name = this[i].Name;
				if (name != null && name.Length > 0)
				{
					string strStyle = this[i].BuildString();
					if (includeEmpty || strStyle.Length > 0)
						sb.Append(name + "{" + strStyle + "}\t");
				}
			}
			return sb.ToString();
		}

		// parses a string of styles into this collection; used to deserialize style collection in designer
		/// <summary>
		/// Sets the style collection definitions using a string.
		/// </summary>
		/// <param name="styleDef">A string containing the style definitions.</param>
		/// <returns>True, if the operation was successfull.</returns>
		public bool ParseString(string styleDef)
		{
			// parse styles
			for (;;)
			{
				// extract style def 
				int pos1 = styleDef.IndexOf('{');
				// Each pass takes the first '{' and the first '}'. A '}' ahead of the next '{'
				// makes the Substring length negative, and Substring then throws. Text after the
				// last complete pair is ignored.
				int pos2 = styleDef.IndexOf('}');
				if (pos1 < 0 || pos2 < 0)
					break;

				// extract style name and def
				string styleName = styleDef.Substring(0, pos1).Trim();
				string styleSpec = styleDef.Substring(pos1 + 1, pos2 - pos1 - 1).Trim();

				// retrieve style (create if new)
				CellStyle style = this._styles.Contains(styleName) 
					? this[styleName] : this.Add(styleName);

				// clear style and parse attributes
				style.Clear();
				style.ParseString(styleSpec);

				// done with this one
				styleDef = styleDef.Substring(pos2 + 1);
			}
			// This always returns true, including when nothing was parsed.
			return true;
		}
		#endregion

		#region ** internals

		// look for style by name, return index in collection
		internal int Find(string name)
		{
			for (int i = 0; i < _styles.Count; i++)
			{
				Util.Styles.Style s = (Util.Styles.Style)_styles[i];
				// Matching is case-insensitive under the current culture, and the first match
				// wins.
				if (string.Compare(name, s.GetName(), true, System.Globalization.CultureInfo.CurrentCulture) == 0)
					return i;
			}
			return -1;
		}
		internal Util.Styles.Style AddInternal()
		{
			// create new style whose parent is Normal style
			return _styleCtx.AddStyle(null, Normal._style);
		}
		
		internal void CreateStyleContext()
		{
			// create style context
			_styleCtx = new C1.Win.FlexGrid.Util.Styles.StyleContext();
			_styles = new System.Collections.ArrayList();

			// init base, builtin styles
			Util.Styles.Style baseStyle = InitBaseStyle();

			// create builtin styles
			Util.Styles.Style parentStyle = null;
			string[] names = Enum.GetNames(typeof(CellStyleEnum));
			foreach (string name in names)
			{
				// Enum.GetNames returns names in order of their values, so the list index of each
				// built-in equals its CellStyleEnum value. The indexer this[CellStyleEnum] relies
				// on this, which holds while the enum values run 0, 1, 2… with no gaps. The first
				// built-in created becomes the parent of every later one.
				baseStyle = _styleCtx.AddStyle(name, parentStyle);
				_styles.Add(baseStyle);
				if (parentStyle == null)
					parentStyle = baseStyle;
			}
			InitializeBuiltIns();
		}
		internal void ReinitStyleContext()
		{
			// create base, builtin styles
			Util.Styles.Style baseStyle = InitBaseStyle();

			// create builtin styles
			Util.Styles.Style parentStyle = null;
			string[] names = Enum.GetNames(typeof(CellStyleEnum));
			foreach (string name in names)
			{
				// reuse if styles exist
				if (_styleCtx._styles.ContainsKey(name))
				{
					// Existing built-ins are reset in place (new parent, empty attribute table).
					// References held to them stay valid, and user styles are untouched. Missing
					// built-ins are appended to the list.
					baseStyle = (Util.Styles.Style)_styleCtx._styles[name];
					baseStyle._parent = parentStyle;
					baseStyle._atts = new System.Collections.Hashtable();
				}
				// create new style otherwise
				else
				{
					baseStyle = _styleCtx.AddStyle(name, parentStyle);
					_styles.Add(baseStyle);
				}
				if (parentStyle == null)
					parentStyle = baseStyle;
			}
			InitializeBuiltIns();
		}
		
		private Util.Styles.Style InitBaseStyle()
		{
			Util.Styles.Style bs = _styleCtx.GetBaseStyle();
			bs.SetAttribute("BackColor", System.Drawing.SystemBrushes.Window, true);
			bs.SetAttribute("ForeColor", System.Drawing.SystemBrushes.WindowText, true);
			bs.SetAttribute("Opaque", true, true);
			bs.SetAttribute("Trimming", System.Drawing.StringTrimming.None, true);
			bs.SetAttribute("Wrap", false, true);
			bs.SetAttribute("Margins", new System.Drawing.Printing.Margins(0,0,0,0), true);
			// The Margins arguments are left, right, top, bottom: 1, 1, 3, 3.
			bs.SetAttribute("Padding", new System.Drawing.Printing.Margins(1,1,3,3), true);
			bs.SetAttribute("AlignHorz", Util.Styles.AlignHorzEnum.General, true);
			bs.SetAttribute("AlignVert", Util.Styles.AlignVertEnum.Center, true);
			bs.SetAttribute("AlignImage", Util.Styles.AlignImageEnum.LeftCenter, true);
			bs.SetAttribute("Spacing", 2, true);
			bs.SetAttribute("Border", new Util.Styles.Border(System.Drawing.SystemBrushes.ControlDark, 0, 1, 0, 1), true);
			bs.SetAttribute("DataType", null, true);
			bs.SetAttribute("Format", string.Empty, true);
			bs.SetAttribute("EditMask", string.Empty, true);
			bs.SetAttribute("ComboList", string.Empty, true);
			bs.SetAttribute("ImageMap", null, true);
			bs.SetAttribute("DataMap", null, true);
			bs.SetAttribute("Editor", null, true);
			bs.SetAttribute("UserData", null, true);
			return bs;
		}
		
		// initialize builtin styles
		internal void InitializeBuiltIns()
		{
			// fixed style
			Fixed.BackColor = SystemColors.Window;
			Fixed.ForeColor = SystemColors.ControlText;
			// replace border in Fixed style with flat one
			Util.Styles.Style s = Fixed._style;
			if (s != null)
			{
				Util.Styles.Border b = s.GetAttribute("Border") as Util.Styles.Border;
				if (b != null)
				{
					System.Drawing.Printing.Margins m = b._insets;
					// The border is rebuilt with the same insets, so only its color changes.
					s.SetAttribute("Border", new Util.Styles.Border(SystemColors.ControlDark, m.Left, m.Right, m.Top, m.Bottom), true);
					Fixed.Border.Style = BorderStyleEnum.Flat;
					Fixed.Border.Width = 1;
				}
			}
			Fixed.BackgroundImageLayout = ImageAlignEnum.Hide;

			// highlighted style
			Highlight.ForeColor = SystemColors.HighlightText;
			Highlight.BackColor = SystemColors.Highlight;
			Highlight.SearchBackColor = System.Drawing.Color.Orange;

			// search style
			Search.BackColor = SystemColors.Highlight;
			Search.ForeColor = SystemColors.HighlightText;

			// frozen style
			Frozen.BackColor = System.Drawing.Color.Beige;

			// frozen alternate style
			this.FrozenAlternate._style.SetParent(this.Frozen._style);

			// emptyarea style
			EmptyArea.BackColor = SystemColors.AppWorkspace;
			EmptyArea.Border.Style = C1.Win.FlexGrid.BorderStyleEnum.None;
			EmptyArea.Border.Width = 1;
			EmptyArea.Border.Color = SystemColors.ControlDarkDark;

			// grand total, total and subtotals
			CellStyle cs = this[CellStyleEnum.GrandTotal];
			cs.BackColor = System.Drawing.Color.Black;
			cs.ForeColor = System.Drawing.Color.White;
			// Indices 14 through 19 inclusive (six built-ins) get the same dark background and
			// white text.
			for (int i = 14; i <= 19; i++)
			{
				cs = this[i];
				cs.BackColor = SystemColors.ControlDarkDark;
				cs.ForeColor = System.Drawing.Color.White;
			}

			// footer style
            cs = this[CellStyleEnum.Footer];
            // The footer copies Fixed's values, so this section must run after Fixed is set up
            // above.
            cs.BackColor = Fixed.BackColor;
			cs.ForeColor = Fixed.ForeColor;
			// replace border in Footer style with color from Fixed
			s = cs._style;
			if (s != null)
			{
				Util.Styles.Border b = s.GetAttribute("Border") as Util.Styles.Border;
				if (b != null)
				{
					System.Drawing.Printing.Margins m = b._insets;
					s.SetAttribute("Border", new Util.Styles.Border(Fixed.Border.Color, m.Left, m.Right, m.Top, m.Bottom), true);
					cs.Border.Style = Fixed.Border.Style;
					cs.Border.Width = Fixed.Border.Width;
				}
			}
			cs.BackgroundImageLayout = Fixed.BackgroundImageLayout;

            // new row style
            NewRow.ForeColor = System.Drawing.SystemColors.GrayText;
		}

		/// <summary>
		/// Attach this collection to the specified grid
		/// </summary>
		/// <param name="grid">The grid to attach to, or null to detach.</param>
		internal void Attach(GridModel grid)
		{
			// disconnect from style events
			if (_grid != null && _styleCtx != null)
				_styleCtx.StyleChanged -= new Util.Styles.StyleEventHandler(_grid.OnStyleChanged);

			// disconnect from old grid
			_grid = grid;

			// connect to style events
			if (_grid != null && _styleCtx != null)
			{
				// connect to styles
				_styleCtx.StyleChanged += new Util.Styles.StyleEventHandler(_grid.OnStyleChanged);

				// repaint styles
				_grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);

				// attach to fonts, check for font preferences
				if (_grid.View != null && !Util.Styles.Style.FontEquals(_styleCtx.DefaultFont, _grid.View.Font))
					_styleCtx.DefaultFont = _grid.View.Font;
			}
		}
		static internal bool NameIsValid(string name)
		{
			return name.Length > 0 && name.IndexOfAny(_badChars) < 0;
		}
		internal void SetDefaultFont(System.Drawing.Font font)
		{
			_styleCtx.DefaultFont = font;
		}
		#endregion
	}
	#endregion

	#region CellStyleEnumerator

	/// <summary>
	/// Class implementing IEnumerator interface for CellStyleCollection
	/// </summary>
	internal class CellStyleEnumerator: System.Collections.IEnumerator
	{
		private System.Collections.ArrayList _styles;
		private int _index;

		internal CellStyleEnumerator(System.Collections.ArrayList styles)
		{
			_styles = styles;
			_index = -1;
		}

		object System.Collections.IEnumerator.Current
		{
			// Reading Current before MoveNext, or after it has returned false, indexes outside the
			// list, and ArrayList throws. The live list is read, so changes made during
			// enumeration are not detected.
			get{ return new CellStyle((C1.Win.FlexGrid.Util.Styles.Style)_styles[_index]);}
		}

		bool System.Collections.IEnumerator.MoveNext()
		{
			_index++;
			return _index < _styles.Count;
		}

		void System.Collections.IEnumerator.Reset()
		{
			_index = -1;
		}
	}
	#endregion
}
