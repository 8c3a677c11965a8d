/*
 * Performs the binding itself. The protected SetDataSource swaps source, member and currency
 * manager, moves event subscriptions from the old list and manager to the new ones, and calls
 * BindGrid when the source, member or force flag require it. BindGrid sizes rows to the record
 * count, regenerates columns from item properties when auto-generation is on, and restores
 * selection and sort glyphs. Each column takes caption, visibility, editability, format, edit
 * mask, alignment, data map and validation rules from a dictionary. That dictionary comes from a
 * reflected method on the property descriptor or from data-annotation attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel.DataAnnotations;
using System.Collections.Specialized;
using System.Reflection;
using System.Data;
using C1.Data;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.MultiRow;

namespace C1.Win.FlexGrid
{
	//-------------------------------------------------------------------
	#region · internal GridDataSource class ·

	internal partial class GridDataSource
	{
		//---------------------------------------------------------------
		#region · Data Access ·

		/// <summary>
		/// Set the actual data source.
		/// </summary>
		/// <param name="ds">data source</param>
		/// <param name="bm">data member</param>
		/// <param name="force">always refresh</param>
		protected void SetDataSource(object ds, BindingMemberInfo bm, bool force)
		{
			// Both change flags are computed before the fields below are overwritten.
			bool changeDS = !object.ReferenceEquals(ds, _dataSource);
			bool changeBM = !_bindingMember.Equals(bm);
			if (_settingDataSource)
				return;
			_settingDataSource = true;
			try
			{
				if (_view != null)
				{
					// Pending cell edits are finished and add-new state reset before the source
					// changes.
					_view.FinishEditing(true);
					_view.AddNewHandler.Reset();
				}

				// assign data sources and convert empty or null member strings
				if (_dataSource is IComponent)
					((IComponent)_dataSource).Disposed -= new EventHandler(DataSourceDisposed);
				_dataSource = ds;
				_bindingMember = bm;
				if (_dataSource is IComponent)
					((IComponent)_dataSource).Disposed += new EventHandler(DataSourceDisposed);

				// get the 'new' currencymanager
				IBindingList newList = null;
				CurrencyManager newManager = null;
				BindingContext bc = _view.BindingContext;
				// Without a binding context, a temporary one is created once the view is
				// initialized, so a manager can still be obtained.
				if (bc == null && _view.Initialized) bc = new BindingContext();
				if (ds != null && ds != System.Convert.DBNull && bc != null)
				{
					try
					{
						// The binding context yields the manager for the source and member path;
						// on failure the error is reported and the method returns before the
						// manager or list fields change.
						newManager = (CurrencyManager)bc[ds, bm.BindingMember];
					}
					catch (Exception x)
					{
						_settingDataSource = false;
						_view.OnGridError(-1, -1, x, true);
						return;
					}
					newList = newManager.List as IBindingList;
				}

				_c1DataSource = null;
				if (newList != null)
				{
					_c1DataSource = LateBindingIC1DataSource.GetDataSource(newList);
					if (_c1DataSource != null)
						_c1DataSource.SetBoundControl(this, _view.Name);
				}

				// check if the BindingList is really new
				bool newBindingList = !object.ReferenceEquals(_currencyManager, newManager) || !object.ReferenceEquals(_bindingList, newList);
				if (newBindingList)
				{
					// release the old one
					if (_bindingList != null && _bindingList.SupportsChangeNotification)
						_bindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);
					if (_currencyManager != null)
					{
						_currencyManager.PositionChanged -= new EventHandler(PositionChanged);
						_currencyManager.ItemChanged -= new ItemChangedEventHandler(CurrencyItemChanged);
					}

					// assign new values
					_currencyManager = newManager;
					_bindingList = newList;
					_supportsChangeNotification = false;

					// hookup new List
					if (_currencyManager != null)
					{
						_currencyManager.PositionChanged += new EventHandler(PositionChanged);
						_currencyManager.ItemChanged += new ItemChangedEventHandler(CurrencyItemChanged);
					}
					if (_bindingList != null && _bindingList.SupportsChangeNotification)
					{
						_bindingList.ListChanged += new ListChangedEventHandler(BindingListChanged);
						_supportsChangeNotification = true;
					}
				}

				// The first bind after a manager appears always builds the grid.
				if (_currencyManager != null && _props == null)
					force = true;

				// and finally: re-create grid
				if (changeDS || changeBM || force)
					BindGrid();

				if (_currencyManager == null && _view != null)
				{
					// With no manager, the filter definition is cleared and views are told the
					// whole grid changed.
					_view.FilterDefinition = null;
					_view.GridModel.NotifyViews(GridChangedTypeEnum.GridChanged);
				}
			}
			finally
			{
				_settingDataSource = false;
			}
		}

		/// <summary>
		/// (Re-) Create the grid.
		/// </summary>
		protected void BindGrid()
		{
			if (_currencyManager == null)
			{
				// Runs only when the grid was bound before, that is when _props is set.
				if (_props != null && _view != null)
				{
					_props = null;
					_view.Clear(ClearFlags.Content);
					if (_view.GetDesignMode())
					{
						// unbind the columns
						//  otherwise the design time editors for the cols are read-only
						foreach (Column c in _view.Cols)
						{
							if (c.Name != null)
							{
								c.Name = null;
								c.DataType = null;
								c.Style = null;
							}
						}
					}
					_view.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
				}
				return;
			}

			try
			{
				_view.BeginUpdate();
				_props = _currencyManager.GetItemProperties();

				// resize grid rows to match data:
				int frozen = _view.Rows.Frozen;
				// Shrinking to the fixed rows first ensures no old row survives before growing to
				// one set per record.
				_view.Rows.SetCount(_view.Rows.Fixed, false);
				_view.Rows.SetCount(_view.Rows.Fixed + GetDataRowCount(), false);
				_view.Rows.Frozen = frozen;

				_lastCount = _currencyManager.Count;

				// generate new columns
				if (_view._autoGenColumns)
				{
					// While initializing, existing columns are kept and only annotation data is
					// applied to matching ones; otherwise columns are regenerated from scratch.
					if (!_view.Initializing)
					{
						frozen = _view.Cols.Frozen;
						_view.Cols.SetCount(_view.Cols.Fixed, false);
						foreach (PropertyDescriptor pd in _props)
							AddColumn(pd);
						_view.Cols.Frozen = frozen;
					}
					else
					{
						foreach (PropertyDescriptor pd in _props)
							ApplyDataAttributes(pd);
					}
				}

				// The row selection is cleared but the column kept if still valid; PositionChanged
				// then selects the current record's row.
				int c = _view.Col;
				if (c >= _view.Cols.Count)
					c = -1;
				_view.Select(-1, c);
				PositionChanged(this, null);
				if (_view.LeftCol > _view.Cols.Fixed + _view.Cols.Frozen && _view.UpdateCount <= 1)
					_view.LeftCol = 0;

				UpdateSortGlyph();
				if (!_view.Initializing && _view.AutoResize)
					_view.AutoSizeCols();
			}
			finally
			{
				_view.EndUpdate();
			}
			// let the view know
			_view.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
		}

		internal void AddColumn(PropertyDescriptor pd)
		{
			// Byte-array and list columns start hidden and read-only, image columns read-only; a
			// DataView column caption replaces the display name, and annotation data applied last
			// overrides both.
			var col = _view.Cols.Add();
			col.Name = pd.Name;
			col.Caption = pd.DisplayName;
			col.AllowEditing = !pd.IsReadOnly;
			col.DataType = pd.PropertyType;
			col.Visible = true;

			// C1FlexGrid4 compatibility: these types are not visible by default:
			if (col.DataType == typeof(byte[]) || typeof(IList).IsAssignableFrom(col.DataType))
				col.Visible = col.AllowEditing = false; //auto-generated ArrayOf charts should not be editable
			if (typeof(System.Drawing.Image).IsAssignableFrom(col.DataType))
				col.AllowEditing = false;

			if (_currencyManager != null)
			{
				DataView dv = _currencyManager.List as DataView;
				if (dv != null && dv.Table.Columns.Contains(pd.Name))
				{
					DataColumn dc = dv.Table.Columns[pd.Name];
					col.Caption = dc.Caption;
				}
			}

			ApplyDataAttributes(pd);
		}

		void ApplyDataAttributes(PropertyDescriptor pd)
		{
			// Only a column named after the property is changed; keys absent from the dictionary
			// leave that setting alone.
			Column col = _view.Cols[pd.Name];
			if (col == null)
				return;

			var dct = GetColumnStyleInfo(pd);
			if (dct == null)
				return;

			if (dct.Contains("Caption"))
				col.Caption = (string)dct["Caption"];
			if (dct.Contains("Visible"))
				col.Visible = (bool)dct["Visible"];
			if (dct.Contains("AllowEditing"))	//TFS125365
				col.AllowEditing = (bool)dct["AllowEditing"];
			if (dct.Contains("Format"))
				col.Format = (string)dct["Format"];

			// Each validation rule is created only when at least one of its keys is present.
			if (dct.Contains("AllowEmptyStrings") || dct.Contains("RequiredErrorMessage"))
			{
				RequiredRule rr = new RequiredRule();
				if (dct.Contains("AllowEmptyStrings"))
					rr.AllowEmptyStrings = (bool)dct["AllowEmptyStrings"];
				if (dct.Contains("RequiredErrorMessage"))
					rr.ErrorMessage = (string)dct["RequiredErrorMessage"];
				col.EditorValidation?.Add(rr);
			}

			if (dct.Contains("MinimumLength") || dct.Contains("MaximumLength") || dct.Contains("StringLengthErrorMessage"))
			{
				StringLengthRule rr = new StringLengthRule();
				if (dct.Contains("MinimumLength"))
					rr.MinimumLength = (int)dct["MinimumLength"];
				if (dct.Contains("MaximumLength"))
					rr.MaximumLength = (int)dct["MaximumLength"];
				if (dct.Contains("StringLengthErrorMessage"))
					rr.ErrorMessage = (string)dct["StringLengthErrorMessage"];
				col.EditorValidation?.Add(rr);
			}

			if (dct.Contains("Minimum") || dct.Contains("Maximum") || dct.Contains("RangeErrorMessage"))
			{
				RangeRule rr = new RangeRule();
				if (dct.Contains("Minimum"))
					rr.Minimum = dct["Minimum"];
				if (dct.Contains("Maximum"))
					rr.Maximum = dct["Maximum"];
				if (dct.Contains("RangeErrorMessage"))
					rr.ErrorMessage = (string)dct["RangeErrorMessage"];
				col.EditorValidation?.Add(rr);
			}

			if (dct.Contains("OtherProperty") || dct.Contains("CompareErrorMessage"))
			{
				CompareRule rr = new CompareRule();
				if (dct.Contains("OtherProperty"))
					rr.OtherProperty = (string)dct["OtherProperty"];
				if (dct.Contains("CompareErrorMessage"))
					rr.ErrorMessage = (string)dct["CompareErrorMessage"];
				col.EditorValidation?.Add(rr);
			}

			if (dct.Contains("EditMask"))
				col.EditMask = (string)dct["EditMask"];

			if (dct.Contains("HorizontalAlignment"))
			{
				// Values 0, 1 or 4, 2 and 3 map to general, left, center and right alignment; any
				// other value leaves the alignment unchanged.
				switch ((int)dct["HorizontalAlignment"])
				{
					case 0: col.TextAlign = TextAlignEnum.GeneralCenter; break;	//TFS103281:Handled enumerations value given in DataGridViewContentAlignment instead of HorizontalAlignment
					case 1:
					case 4: col.TextAlign = TextAlignEnum.LeftCenter;break;
					case 2: col.TextAlign = TextAlignEnum.CenterCenter; break;
					case 3: col.TextAlign = TextAlignEnum.RightCenter; break;
				}
			}

			// Both keys are required. A lookup list is wrapped as a dictionary keyed by its
			// "Value" field showing "DisplayValue"; otherwise each entry's key maps to its own
			// string.
			if (dct.Contains("ItemList") && dct.Contains("ItemListIsLookup"))
			{
				if ((bool)dct["ItemListIsLookup"])
				{
					var itemList = dct["ItemList"] as ITypedList;
					if (itemList != null)
					{
						var dict = new MultiColumnDictionary(itemList, "Value", new string[] { "DisplayValue" }, 0);
						col.DataMap = dict;
					}
				}
				else
				{
					var lst = dct["ItemList"] as IList;
					if (lst != null)
					{
						var dct2 = new ListDictionary();
						foreach (DictionaryEntry de in lst)
							dct2[de.Key] = de.Key.ToString();
						col.DataMap = dct2;
					}
				}
			}
		}

		IDictionary GetColumnStyleInfo(PropertyDescriptor pd)
		{
			// check if there's a data binding info.
			// this is an undocumented feature that allows data
			// sources to provide information about columns.
			MethodInfo mi = pd.GetType().GetMethod("C1DataGetColumnInfo");
			// If the parameterless method exists and runs, its result is returned as is, null when
			// it is not a dictionary, and attributes are not read; only an exception falls through
			// to them.
			if (mi != null && mi.GetParameters().Length == 0)
			{
				try
				{
					var res = mi.Invoke(pd, null) as IDictionary;
					return res;
				}
				catch
				{
				}
			}

			// read properties directly
			Dictionary<string, object> dct = null;
			// Later attributes overwrite earlier ones for the same key, so a display ShortName
			// replaces its Name as caption; null is returned when no attribute yields a value.
			foreach (var att in pd.Attributes)
			{
				if (att is DisplayNameAttribute)
					AddAttribute(ref dct, att, "DisplayName", "Caption");
				else if (att is DisplayAttribute)
				{
					AddAttribute(ref dct, att, "Name", "Caption");
					AddAttribute(ref dct, att, "ShortName", "Caption");
					AddAttribute(ref dct, att, "AutoGenerateField", "Visible");
				}
				else if (att is DisplayFormatAttribute)
					AddAttribute(ref dct, att, "DataFormatString", "Format");
				else if (att is EditableAttribute)
					AddAttribute(ref dct, att, "AllowEdit", "AllowEditing");
				else if (att is RequiredAttribute)
				{
					AddAttribute(ref dct, att, "AllowEmptyStrings", "AllowEmptyStrings");
					AddAttribute(ref dct, att, "ErrorMessage", "RequiredErrorMessage");
				}
				else if (att is StringLengthAttribute)
				{
					AddAttribute(ref dct, att, "MinimumLength", "MinimumLength");
					AddAttribute(ref dct, att, "MaximumLength", "MaximumLength");
					AddAttribute(ref dct, att, "ErrorMessage", "StringLengthErrorMessage");
				}
				else if (att is RangeAttribute)
				{
					if (dct == null)
						dct = new Dictionary<string, object>();
					var ra = (RangeAttribute)att;
					// Range bounds are coerced to the operand type so the rule compares typed
					// values.
					dct["Minimum"] = Types.Coerce(ra.Minimum, ra.OperandType, true);
					dct["Maximum"] = Types.Coerce(ra.Maximum, ra.OperandType, true);
					AddAttribute(ref dct, att, "ErrorMessage", "RangeErrorMessage");
				}
				else if (att is CompareAttribute)
				{
					AddAttribute(ref dct, att, "OtherProperty", "OtherProperty");
					AddAttribute(ref dct, att, "ErrorMessage", "CompareErrorMessage");
				}
			}
			return dct;
		}

		void AddAttribute(ref Dictionary<string, object> dct, object att, string attProp, string colProp)
		{
			// Reads the named attribute property by reflection; null values and exceptions are
			// ignored, and the dictionary is created only for the first stored value.
			var pi = att.GetType().GetProperty(attProp);
			if (pi != null)
			{
				try
				{
					var pv = pi.GetValue(att, null);
					if (pv != null)
					{
						if (dct == null)
							dct = new Dictionary<string, object>();
						dct[colProp] = pv;
					}
				}
				catch { }
			}
		}
		#endregion
	}
	#endregion
}
