using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using C1.Win.TrueDBGrid.Localization;

#if GRIDVIEW
namespace C1.Win.C1TrueDBGrid
#else
namespace C1.Win.TrueDBGrid
#endif
{
	#region GridFilterHandler

	internal class GridFilterHandler
	{
		internal GridFilterHandler(IGridBase view)
		{
			_view = view;
			_allowFiltering = true;
		}

		internal IGridBase _view;
		private bool _allowFiltering;
		private bool _ignoreDiacritics;

		internal bool AllowFiltering
		{
			get
			{
				return _allowFiltering;
			}
			set
			{
				if (value != _allowFiltering)
				{
					_allowFiltering = value;
					_view.ApplyFilters();
				}
			}
		}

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

		internal IC1ColumnFilter GetColumnFilter(int colIndex)
		{
			if (_allowFiltering && colIndex >= _view.FixedCols)
			{
				IColumn column = _view.ColByIndex(colIndex);
				return column.Filter;
			}
			return null;
		}

		internal void HandleClick(int row, int column)
		{
			IC1ColumnFilter filter = GetColumnFilter(column);
			if (filter != null)
			{
				Rectangle rc = _view.GetCellRectDisplay(row, column);
				rc = _view.RectangleToScreen(rc);
				FilterEditorForm dlg = new FilterEditorForm();
				dlg.Show(_view, column, rc, filter);
			}
		}

		internal static Type GetColumnDataType(IColumn col)
		{
			Type valType = col.DataType;
			C1.Win.TrueDBGrid.ValueItems vi = col.DataMap;
			if (vi != null)
			{
				foreach (C1.Win.TrueDBGrid.ValueItem c in vi.Values)
				{
					valType = c.DisplayValue.GetType();
					break;
				}
			}
			return valType;
		}

		#region Persistence

		internal string GetFilterDefinition()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings xws = new XmlWriterSettings();
			xws.Encoding = Encoding.UTF8;
			xws.NewLineHandling = NewLineHandling.Entitize;
			xws.OmitXmlDeclaration = true;

			using (XmlWriter xw = XmlWriter.Create(sb, xws))
			{
				xw.WriteStartElement("ColumnFilters");

				// save every active filter
				for (int index = 0; index < _view.ColCount; index++)
				{
					C1.Win.TrueDBGrid.IColumn col = _view.ColByIndex(index);
					var cf = col.ActiveFilter as ColumnFilter;
                    if (cf == null)
                    {
                        var conditionFilter = col.ActiveFilter as ConditionFilter;
                        if (conditionFilter != null)
                        {
                            cf = new ColumnFilter();
                            cf.ConditionFilter = conditionFilter;
                        }
	                    var valueFilter = col.ActiveFilter as ValueFilter;
	                    if (valueFilter != null)
	                    {
		                    cf = new ColumnFilter();
		                    cf.ValueFilter = valueFilter;
	                    }
                    }
					if (cf != null)
					{
						xw.WriteStartElement("ColumnFilter");
						int idx = col.Index - _view.FixedCols;
						xw.WriteAttributeString("ColumnIndex", idx.ToString());
						if (!string.IsNullOrEmpty(col.Name))
							xw.WriteAttributeString("ColumnName", col.Name);
						if (col.AllowFiltering != C1.Win.TrueDBGrid.AllowFiltering.Default)
							xw.WriteAttributeString("AllowFiltering", col.AllowFiltering.ToString());

						// save condition filter
						ConditionFilter conditionFilter = cf.ConditionFilter;
						if (conditionFilter != null && conditionFilter.IsActive)
						{
							xw.WriteStartElement("ConditionFilter");
							xw.WriteAttributeString("AndConditions", conditionFilter.AndConditions.ToString());
							WriteCondition(xw, conditionFilter.Condition1);
							WriteCondition(xw, conditionFilter.Condition2);
							xw.WriteEndElement();
						}

						// save value filter
						ValueFilter vf = cf.ValueFilter;
						if (vf != null && vf.IsActive)
						{
							xw.WriteStartElement("ValueFilter");
							xw.WriteStartElement("ShowValues");
							foreach (object entry in vf.ShowValues)
							{
								xw.WriteStartElement("Value");
								xw.WriteAttributeString("Value", EncodeValue(entry));
								xw.WriteEndElement();
							}
							xw.WriteEndElement();
							xw.WriteEndElement();
						}
						xw.WriteEndElement();
					}
				}

				xw.WriteEndElement();
			}

			return sb.ToString();
		}

		private static void WriteCondition(XmlWriter xw, Condition c)
		{
			if (c.IsActive)
			{
				xw.WriteStartElement("Condition");
				xw.WriteAttributeString("Operator", c.Operator.ToString());
				xw.WriteAttributeString("Parameter", EncodeValue(c.Parameter));
				xw.WriteAttributeString("ParameterText", c.ParameterText ?? c.Parameter?.ToString() ?? string.Empty);
				xw.WriteEndElement();
			}
		}

		private static string EncodeValue(object value)
		{
			if (value == null) return string.Empty;

			IFormattable f = value as IFormattable;
			if (f != null)
			{
				return f.ToString(null, CultureInfo.InvariantCulture);
			}

			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		internal void SetFilterDefinition(string filterDef)
		{
			// clear all filters
			for (int index = 0; index < _view.ColCount; index++)
			{
				_view.ColByIndex(index).Filter = null;
			}

			// load apply active filters
			XmlDocument xdoc = new XmlDocument();
			xdoc.XmlResolver = null;
			xdoc.LoadXml(filterDef);
			XmlNodeList xmlFilters = xdoc.SelectNodes("ColumnFilters/ColumnFilter");
			foreach (XmlNode xmlFilter in xmlFilters)
			{
				C1.Win.TrueDBGrid.IColumn col = GetColumn(xmlFilter);
				if (col != null)
				{
					col.AllowFiltering = C1.Win.TrueDBGrid.AllowFiltering.Default;
					string filtering = xmlFilter.Attributes["AllowFiltering"]?.Value;
					if (filtering != null)
					{
					    try
					    {
					        col.AllowFiltering = (AllowFiltering) Enum.Parse(typeof (AllowFiltering), filtering, true);
					    }
					    catch
					    { }
					}

					ColumnFilter f = GetFilter(xmlFilter, col.DataType);
					if (f.IsActive)
					{
					    switch (col.AllowFiltering)
					    {
					        case C1.Win.TrueDBGrid.AllowFiltering.ByValue:
					            col.Filter = f.ValueFilter;
					            break;
					        case C1.Win.TrueDBGrid.AllowFiltering.ByCondition:
					            col.Filter = f.ConditionFilter;
					            break;
					        default:
					            col.Filter = f;
					            break;
					    }
					}
				}
			}
		}

		private C1.Win.TrueDBGrid.IColumn GetColumn(XmlNode xmlFilter)
		{
			if (xmlFilter.Attributes["ColumnName"] != null)
			{
				string colName = xmlFilter.Attributes["ColumnName"]?.Value;
				if (!string.IsNullOrEmpty(colName))
				{
					return _view.ColByName(colName);
				}
			}

			if (xmlFilter.Attributes["ColumnIndex"] != null)
			{
				int idx = -1;
				if (int.TryParse(xmlFilter.Attributes["ColumnIndex"]?.Value, out idx))
				{
					idx += _view.FixedCols;
					if (idx <= -1 || idx >= _view.ColCount)
						return null;
					return _view.ColByIndex(idx);
				}
			}

			throw new Exception("missing column id in filter definition");
		}

		private static ColumnFilter GetFilter(XmlNode xmlFilter, Type dataType)
		{
			// create filter object and initialize it
			ColumnFilter cf = new ColumnFilter();

			// get filter settings
			foreach (XmlNode node in xmlFilter)
			{
				// load condition filter settings
				if (node.Name == "ConditionFilter")
				{
					GetConditionFilter(node, cf.ConditionFilter, dataType);
				}

				// load value filter settings
				if (node.Name == "ValueFilter")
				{
					GetValueFilter(node, cf.ValueFilter, dataType);
				}
			}

			// done
			return cf;
		}

		private static void GetConditionFilter(XmlNode xmlFilter, ConditionFilter cf, Type dataType)
		{
			Condition cnd = cf.Condition1;

			// get and/or relation
			if (xmlFilter.Attributes["AndConditions"] != null)
			{
				bool b = true;
				if (bool.TryParse(xmlFilter.Attributes["AndConditions"]?.Value, out b))
				{
					cf.AndConditions = b;
				}
			}

			// get conditions
			foreach (XmlNode node in xmlFilter)
			{
				if (node.Name == "Condition")
				{
					if (node.Attributes["Operator"] != null)
					{
						ConditionOperator co = ConditionOperator.None;
                        try
						{
							co = (ConditionOperator) Enum.Parse(typeof(ConditionOperator), node.Attributes["Operator"]?.Value, true);
						}
						catch
						{}
						cnd.Operator = co;
					}
					if (node.Attributes["Parameter"] != null)
					{
						cnd.Parameter = DecodeValue(node.Attributes["Parameter"]?.Value, dataType);
					}
					if (node.Attributes["ParameterText"] != null)
					{
						cnd.ParameterText = node.Attributes["ParameterText"]?.Value;
					}
					if (cnd != cf.Condition1) break;
					cnd = cf.Condition2;
				}
			}
		}

		private static void GetValueFilter(XmlNode xmlFilter, ValueFilter cf, Type dataType)
		{
			List<object> lst = new List<object>();
			XmlNode xmlShowListItems = xmlFilter["ShowValues"];
			if (xmlShowListItems != null)
			{
				foreach (XmlNode node in xmlShowListItems)
				{
					if (node.Name == "Value" && node.Attributes["Value"] != null)
					{
						lst.Add(DecodeValue(node.Attributes["Value"]?.Value, dataType));
					}
				}
			}
			// extra step because setting to null disables the filter
			cf.ShowValues = lst.ToArray();
		}

		private static object DecodeValue(string text, Type type)
		{
			if (type == null || type == typeof(object) || type == typeof(string))
			{
				return text;
			}

			if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				if (string.IsNullOrEmpty(text))
				{
					return null;
				}
				
				type = Nullable.GetUnderlyingType(type);
			}

			if (type.IsEnum)
			{
				return Enum.Parse(type, text, true);
			}

			if (type == typeof(double))
			{
				double d = 0;
				double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d);
				return d;
			}

			if (type == typeof(DateTime) && string.IsNullOrEmpty(text))
			{
				return null;
			}

			DateTime dt;
			if (type == typeof(TimeSpan) && DateTime.TryParse(text, out dt))
			{
				return dt.TimeOfDay;
			}
			
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			
			try
			{
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}
			catch
			{
				return text;
			}
		}
		#endregion
	}
	#endregion
}
