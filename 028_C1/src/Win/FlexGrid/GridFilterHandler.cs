/*
 * Links a FlexGrid to its per-column filters. It gates filter access on a filtering switch and the
 * scrollable column range, chooses the header glyph, and opens at most one filter editor popup at
 * a time on a click. GetFilterDefinition writes a ColumnFilters root element with one child per
 * active filter, named after the filter's type and carrying a column index relative to the fixed
 * columns, the column name, the data type and AllowFiltering. SetFilterDefinition resets and
 * reapplies every filter, then feeds each child element to RestoreFilter. RestoreFilter resolves
 * the filter type by reflection and picks the target column through GetColumn's ranked matching on
 * name, index, data type and filter values.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Implements the filtering support for C1FlexGrid.
	/// </summary>
	internal class GridFilterHandler 
	{
		#region Fields (public)
		/// <summary>
		/// The FlexGrid.
		/// </summary>
		internal C1FlexGridBase _view;
		#endregion

		#region Fields (private)
		/// <summary>
		/// While false, GetColumnFilter returns null for every column, so no filter glyph is shown
		/// and clicks open no editor.
		/// </summary>
		private bool _allowFiltering;
		private bool _ignoreDiacritics;
		/// <summary>
		/// The last popup shown; HandleClick checks its IsClosed so only one popup is open at a
		/// time.
		/// </summary>
		private FilterEditorForm _lastFilterEditorForm;
		#endregion
		//------------------------------------------------------------------
		#region Ctors

		internal GridFilterHandler(C1FlexGridBase view)
		{
			_view = view; 
		}

		#endregion
		//------------------------------------------------------------------
		#region Properties

		internal bool AllowFiltering
		{
			get { return _allowFiltering; }
			set
			{
				// The grid's ApplyFilters runs only when the value actually changes; setting the
				// same value does nothing.
				if (value != _allowFiltering)
				{
					_allowFiltering = value;
					_view.ApplyFilters();
				}
			}
		}
   
		/// <summary>
		/// In the code shown, changing this only stores the flag and reapplies the grid's filters.
		/// </summary>
		internal bool IgnoreDiacritics
		{
			get { return _ignoreDiacritics; }
			set
			{
				if (value != _ignoreDiacritics)
				{
					_ignoreDiacritics = value;
					_view.ApplyFilters();
				}
			}
		}

		#endregion
		//------------------------------------------------------------------
		#region Public Methods
		internal GlyphEnum GetFilterGlyph(int rowIndex, int colIndex)
		{
			var f = GetColumnFilter(colIndex);

			if (f != null)
			{
				if (f.IsActive)
				{
					return GlyphEnum.FilteredColumn;
				}

				// In hover mode the editor glyph appears only when the hot-tracked cell and the
				// glyph row both fall inside this cell's merged range and glyphs are visible.
				if (_view.ShowFilterIcon == FilterIconVisibility.OnHover)
				{
					CellRange merge = ((C1FlexGrid)_view).GetMergedRange(rowIndex, colIndex);

					if (merge.Contains(_view.HotTrack.Y, _view.HotTrack.X) &&
						merge.Contains(_view.Rows.GetGlyphRow(), colIndex) && _view.Rows.GlyphVisible)
					{
						return GlyphEnum.FilterEditor;
					}
				}
				else if (_view.ShowFilterIcon == FilterIconVisibility.Always &&  colIndex >= _view.Cols.Fixed && colIndex < _view.Cols.Count)
				{
					return GlyphEnum.FilterEditor;
				}
			}

			// Falls back to Ascending whenever no filter glyph is chosen, including when there is
			// no filter for the column.
			return GlyphEnum.Ascending;
		}
      
		internal IC1ColumnFilter GetColumnFilter(int colIndex)
		{
			// Fixed and out-of-range columns never get a filter: with Fixed 1 and Count 5, only
			// indexes 1 to 4 qualify.
			if (_allowFiltering && colIndex >= _view.Cols.Fixed && colIndex < _view.Cols.Count)
			{
				return _view.Cols[colIndex].Filter;
			}

			return null;
		}

		internal void HandleClick(HitTestInfo ht)
		{
			var filter = GetColumnFilter(ht.Column);

			if (filter != null)
			{
				var cellRect = _view.GetCellRectDisplay(ht.Row, ht.Column);
				cellRect = _view.RectangleToScreen(cellRect);

				// A new form is built and themed on every click, but it is shown only when no
				// earlier popup is still open; otherwise it is left unshown.
				var editorForm = new FilterEditorForm();

				if (_view is C1FlexGrid grid && grid.Theme != null) {
					// apply current Theme to the filter editor window
					var proxy = new C1.Win.Themes.Shared.C1ThemeProxy(grid.Theme);
					proxy.ApplyThemeToControlTree(editorForm);
				}

				if (_lastFilterEditorForm == null || _lastFilterEditorForm.IsClosed)
				{
					editorForm.Show(_view, ht.Column, cellRect, filter); 
					_lastFilterEditorForm = editorForm;
				}
			}
		}

		internal static Type GetColumnDataType(Column col)
		{
			// With a DataMap, the type of the map's first value replaces the column's DataType; an
			// empty map leaves DataType as it is.
			var dataType = col.DataType;
			var dataMap = col.DataMap;

			if (dataMap != null)
			{
				foreach (var value in dataMap.Values)
				{
					dataType = value.GetType();
					break;
				}
			}

			return dataType;
		}

		internal string GetFilterDefinition()
		{
			var sb = new StringBuilder();
			var xws = new XmlWriterSettings();

			xws.Encoding = Encoding.UTF8;
			// Entitizing newlines keeps line breaks inside attribute values intact when the
			// definition is read back.
			xws.NewLineHandling = NewLineHandling.Entitize;
			xws.OmitXmlDeclaration = true;

			using (var xw = XmlWriter.Create(sb, xws))
			{
				xw.WriteStartElement("ColumnFilters");

				foreach (Column col in _view.Cols)
				{
					// Only columns whose active filter implements IC1ColumnFilter2 are written;
					// all others are left out of the definition.
					var filter = col.ActiveFilter as IC1ColumnFilter2;

					if (filter != null)
					{
						var type = filter.GetType();

						xw.WriteStartElement(type.Name);
						xw.WriteAttributeString("TypeNamespace", type.Namespace);
						// The index is stored relative to the first scrollable column, and
						// RestoreFilter adds Fixed back: with Fixed 1, column 3 is written as "2".
						xw.WriteAttributeString("ColumnIndex", (col.Index - _view.Cols.Fixed).ToString());

						if (!string.IsNullOrEmpty(col.Name))
						{
							xw.WriteAttributeString("ColumnName", col.Name);
						}

						if (col.DataType != null)
						{
							xw.WriteAttributeString("DataType", col.DataType.ToString());
						}

						if (col.AllowFiltering != C1.Win.FlexGrid.AllowFiltering.Default)
						{
							xw.WriteAttributeString("AllowFiltering", col.AllowFiltering.ToString());
						}

						// Built-in filter types write their content straight into the open
						// element; any other type goes through WriteCustomFilterDefinition.
						if (filter is ColumnFilter || filter is ValueFilter || filter is ConditionFilter)
						{
							filter.WriteXmlDefinition(xw);
						}
						else
						{
							WriteCustomFilterDefinition(xw, xws, filter);
						}

						xw.WriteEndElement();
					}
				}

				xw.WriteEndElement();
			}

			return sb.ToString();
		}

		private static void WriteCustomFilterDefinition(XmlWriter xw, XmlWriterSettings settings, IC1ColumnFilter2 customFilter)
		{
			// The custom filter writes into a separate document wrapped in an element named after
			// its type. That wrapper's attributes and inner XML are then copied into the element
			// already open on xw, so the custom attributes sit beside ColumnIndex and the other
			// column attributes.
			var typeName = customFilter.GetType().Name;
			var sb = new StringBuilder();

			using (var xw1 = XmlWriter.Create(sb, settings))
			{
				xw1.WriteStartElement(typeName);
				customFilter.WriteXmlDefinition(xw1);
				xw1.WriteEndElement();
			}

			using (StringReader sr = new StringReader(sb.ToString()))
			{
				using (XmlReader xr = XmlReader.Create(sr))
				{
					while (xr.Read())
					{
						if (xr.NodeType == XmlNodeType.Element && xr.Name == typeName)
						{
							xw.WriteAttributes(xr, false);
							xw.WriteRaw(xr.ReadInnerXml());
						}
					}
				}
			}
		}

		private void RestoreFilter(XmlReader xr)
		{
			while (xr.Read())
			{
				// The first Read moves onto the filter element, whose name is the filter class
				// name written by GetFilterDefinition.
				var filterClassName = xr.Name;

				var columnName = xr.GetAttribute("ColumnName");
				var columnIndex = -1;
				// A parsed index is shifted by Fixed to turn it back into an absolute column
				// index.
				if (int.TryParse(xr.GetAttribute("ColumnIndex"), out columnIndex))
				{
					columnIndex = columnIndex + _view.Cols.Fixed;
				}

				var dataType = xr.GetAttribute("DataType");
				// Resolves only when some current column has a data type with exactly that name;
				// otherwise it stays null.
				var columnDataType = GetFilterColDataType(dataType);

				var allowFiltering = C1.Win.FlexGrid.AllowFiltering.Default;
				Enum.TryParse<AllowFiltering>(xr.GetAttribute("AllowFiltering"), true, out allowFiltering);

				IC1ColumnFilter2 customFilter = null;

				var typeNamespace = xr.GetAttribute("TypeNamespace");
				// Lookup order: namespace-qualified name, then this class's namespace, then the
				// entry assembly by full name and then by simple name, then every loaded assembly
				// the same way. If nothing is found, the filter instance already on the matching
				// column is reused.
				var fullName = typeNamespace != null ? typeNamespace + Type.Delimiter + filterClassName : filterClassName;
				var filterType = Type.GetType(fullName);
				if (filterType == null)
				{
					filterType = Type.GetType(GetType().Namespace + Type.Delimiter + filterClassName);
					if (filterType == null)
					{
						var assembly = System.Reflection.Assembly.GetEntryAssembly();
						if (assembly != null)
						{
							filterType = assembly.GetType(fullName);
							if (filterType == null)
							{
								filterType = assembly.GetTypes().FirstOrDefault(x => x.Name == filterClassName);
							}
						}

						if (filterType == null)
						{
							foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
							{
								filterType = a.GetType(fullName);
								if (filterType != null) break;

								if (filterType == null)
								{
									filterType = a.GetTypes().FirstOrDefault(x => x.Name == filterClassName);
								}

								if (filterType != null) break;
							}

							if (filterType == null)
							{
								var column = GetColumn(columnName, columnIndex, columnDataType, null);
								if (column != null)
								{
									customFilter = column.Filter as IC1ColumnFilter2;
								}
							}
						}
					}
				}

				if (filterType != null)
				{
					// A resolved type is created through its default constructor; if it does not
					// implement IC1ColumnFilter2 the result is null and the element is skipped.
					customFilter = filterType.Assembly.CreateInstance(filterType.FullName) as IC1ColumnFilter2;
				}

				if (customFilter != null)
				{
					using (XmlReader subReader = xr.ReadSubtree())
					{
						// When the saved DataType matches no current column, that attribute is
						// removed from a copy of the element before a BaseFilter or ColumnFilter
						// reads it.
						if (columnDataType == null && (customFilter is BaseFilter || customFilter is ColumnFilter))
						{
							subReader.MoveToContent();

							var xd = new XmlDocument();
							xd.LoadXml(subReader.ReadOuterXml());
							xd.DocumentElement.RemoveAttribute("DataType");
							using (XmlNodeReader nr = new XmlNodeReader(xd))
							{
								customFilter.ReadXmlDefinition(nr);
							}
						}
						else
						{
							customFilter.ReadXmlDefinition(subReader);
						}
					}

					// determine column showValues
					object[] showValues = null;
					// The restored show values are passed to GetColumn to help choose among
					// columns that share a name.
					var vf = customFilter as ValueFilter;
					if (vf != null)
					{
						showValues = vf.ShowValues;
					}
					else
					{
						var cf = customFilter as ColumnFilter;
						if (cf != null)
						{
							showValues = cf.ValueFilter.ShowValues;
						}
					}

					// get column
					var filterColumn = GetColumn(columnName, columnIndex, columnDataType, showValues);
					if (filterColumn != null)
					{
						filterColumn.AllowFiltering = allowFiltering;
						filterColumn.Filter = customFilter;

						if (filterType == null && customFilter.IsActive)
						{
							// when custom filter is used, so filtering should be applied (cannot rely on setting the Filter property)
							_view.ApplyFilters();
						}
					}
				}
				else
				{
					// unknown filter = skip
					xr.Skip();
				}
			}
		}

		private Type GetFilterColDataType(string dataTypeStringDefinition)
		{
			if (!string.IsNullOrEmpty(dataTypeStringDefinition))
			{
				foreach (Column item in _view.Cols)
				{
					// Types are compared by their name strings, and the first column with a
					// matching type wins.
					if (item.DataType?.ToString() == dataTypeStringDefinition)
					{
						return item.DataType;
					}
				}
			}

			return null;
		}

		private bool ColumnContainsValueFilterValues(Column col, ColumnFilter cf)
		{
			return ValueFilterContainsValues(cf) && ColumnContainsValues(col, cf.ValueFilter.ShowValues);
		}

		private bool ValueFilterContainsValues(ColumnFilter cf)
		{
			return cf.ValueFilter.ShowValues != null && cf.ValueFilter.ShowValues.Length > 0;
		}

		private bool ColumnContainsValues(Column col, object[] filterValues)
		{
			var colIndex = col.Index;

#region CheckValues

			// Every filter value must match some row of the column or some DataMap value, and any
			// miss returns false, so an empty array returns true. Values match when they are the
			// same reference, when null is paired with DBNull in either direction, or when their
			// ToString results are equal: an int 5 matches a cell holding "5".
			for (var i = 0; i < filterValues.Length; i++)
			{
				//Check if the values from the filter are same with some of the items from the Column
				int currRow = _view.Rows.Fixed;
				var hasItemInDataMap = false;
				for (; currRow < _view.Rows.Count; currRow++)
				{
					if (filterValues[i] == _view[currRow, colIndex] ||
						((filterValues[i] is System.DBNull) && (_view[currRow, colIndex] == null)) ||
						((filterValues[i] == null) && (_view[currRow, colIndex] is System.DBNull)) ||
						(filterValues[i] != null && _view[currRow, colIndex] != null &&
						 (filterValues[i].ToString() == _view[currRow, colIndex].ToString())))
					{
						break;
					}
				}

				if (col.DataMap != null)
				{
					//Check if the values from the ValueFilter are those which could occur from the DataMap (hidden values) 
					//e.g. they are keys from the DataMap  
					foreach (var item in col.DataMap.Values)
					{
						if (filterValues[i] == item ||
							((filterValues[i] is System.DBNull) && (item == null)) ||
							((filterValues[i] == null) && (item is System.DBNull)) ||
							(filterValues[i] != null && item != null && (filterValues[i].ToString() == item.ToString())))
						{
							hasItemInDataMap = true;
							break;
						}
					}
				}

				// currRow equal to Count means the row scan ended without a break, so the value
				// was not found in any row.
				if (currRow == _view.Rows.Count && !hasItemInDataMap)
					return false;
			}
			return true;

#endregion
		}

		private List<Column> GetAllColumnsByName(string columnName)
		{
			var allByName = new List<Column>();
			// Collects every column with this name in index order, each IndexOf search starting
			// just after the last match.
			if (_view.Cols.Contains(columnName))
			{
				allByName.Add(_view.Cols[columnName]);

				while (_view.Cols.IndexOf(columnName, allByName[allByName.Count - 1].Index + 1) > -1)
				{
					allByName.Add(_view.Cols[_view.Cols.IndexOf(columnName, allByName[allByName.Count - 1].Index + 1)]);
				}
			}
			return allByName;
		}

		internal void SetFilterDefinition(string filterDef)
		{
			var toFilter = false;
			// reset all filters to make sure FilteredItemsList gets refreshed
			foreach (Column col in _view.Cols)
			{
				// Only filters that exist are reset, but toFilter becomes true as soon as the grid
				// has any column, so the reset filters are applied even when none was active.
				col.ActiveFilter?.Reset();
				toFilter = true;
			}

			// apply the cleared filters
			if (toFilter) _view.ApplyFilters();

			// restore filters from definition
			if (string.IsNullOrEmpty(filterDef))
			{
				// A null or empty definition leaves every filter cleared.
				return;
			}

			using (var sr = new StringReader(filterDef))
			{
				using (var xr = XmlReader.Create(sr))
				{
					while (xr.Read())
					{
						// Depth 1 selects the children of the ColumnFilters root, and each one is
						// passed on as its own subtree.
						if (xr.NodeType == XmlNodeType.Element && xr.Depth == 1) // read only the column filters
						{
							using (XmlReader subReader = xr.ReadSubtree())
							{
								RestoreFilter(subReader);
							}
						}
					}

				}
			}
		}

		/// <summary>
		/// A condition filter counts whenever it is active; a value filter counts only when its
		/// show values are non-empty and all occur in the column's rows or DataMap.
		/// </summary>
		private bool CanApplyFilter(ColumnFilter cf, Column col)
		{
			return cf.ConditionFilter.IsActive || (cf.ValueFilter.IsActive && ColumnContainsValueFilterValues(col, cf));
		}

		/// <summary>
		/// With name, index, type and values all known, candidates named alike are tried in order:
		/// index, type and values; type and values; values; index and type; type; index; and
		/// finally the first column by name. With fewer clues the matching tests are dropped.
		/// Without a name, the column at the index is kept if it holds the values, otherwise the
		/// first column holding them, otherwise the column at the index. Null is returned when
		/// there is neither a name nor a valid index.
		/// </summary>
		private Column GetColumn(string name, int index, Type dataType, object[] values)
		{
			bool hasValidName = !string.IsNullOrEmpty(name), hasValidIndex = IsValidColumnIndex(index),
				hasDataType = dataType != null, hasShowValues = values != null && values.Length > 0;
			if (hasValidName && hasValidIndex && hasDataType && hasShowValues)
			{
				var allByName = GetAllColumnsByName(name);
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].Index == index && allByName[i].DataType == dataType && ColumnContainsValues(allByName[i], values))
						return allByName[i];
				}
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].DataType == dataType && ColumnContainsValues(allByName[i], values))
						return allByName[i];
				}
				for (int i = 0; i < allByName.Count; i++)
				{
					if (ColumnContainsValues(allByName[i], values))
						return allByName[i];
				}
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].Index == index && allByName[i].DataType == dataType)
						return allByName[i];
				}
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].DataType == dataType)
						return allByName[i];
				}
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].Index == index)
						return allByName[i];
				}
				return _view.Cols[name];
			}
			else if (hasValidName && hasValidIndex && hasDataType)
			{
				var allByName = GetAllColumnsByName(name);
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].Index == index && allByName[i].DataType == dataType)
						return allByName[i];
				}
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].DataType == dataType)
						return allByName[i];
				}
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].Index == index)
						return allByName[i];
				}
				return _view.Cols[name];
			}
			else if (hasValidName && hasValidIndex && hasShowValues)
			{
				var allByName = GetAllColumnsByName(name);
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].Index == index && ColumnContainsValues(allByName[i], values))
						return allByName[i];
				}
				for (int i = 0; i < allByName.Count; i++)
				{
					if (ColumnContainsValues(allByName[i], values))
						return allByName[i];
				}
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].Index == index)
						return allByName[i];
				}
				return _view.Cols[name];
			}
			else if (hasValidName && hasValidIndex)
			{
				var allByName = GetAllColumnsByName(name);
				for (int i = 0; i < allByName.Count; i++)
				{
					if (allByName[i].Index == index)
						return allByName[i];
				}
				return _view.Cols[name];
			}
			else if (hasValidName && hasShowValues)
			{
				var allByName = GetAllColumnsByName(name);
				for (int i = 0; i < allByName.Count; i++)
				{
					if (ColumnContainsValues(allByName[i], values))
						return allByName[i];
				}
				return _view.Cols[name];
			}
			else if (hasValidIndex && hasShowValues)
			{
				//return the column with that index, if there is such, 
				//otherwise get the first column with same values to the filterValues
				if (ColumnContainsValues(_view.Cols[index], values))
					return _view.Cols[index];
				// The scan starts at 0, so fixed columns are candidates too.
				for (int i = 0; i < _view.Cols.Count; i++)
				{
					if (ColumnContainsValues(_view.Cols[i], values))
					{
						return _view.Cols[i];
					}
				}
				return _view.Cols[index];
			}
			else if (hasValidName)
				return _view.Cols[name];
			else if (hasValidIndex)
				return _view.Cols[index];
			else 
				return null;
		}

		private bool IsValidColumnIndex(int index)
		{
			// Fixed columns count as valid here; any index from 0 to Count - 1 passes.
			return index > -1 && index < _view.Cols.Count;
		}
   
#endregion
   }
}
