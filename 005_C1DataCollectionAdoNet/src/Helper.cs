using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using C1.Core;
using C1.DataCollection;

namespace C1.DataCollection.AdoNet
#if ASPNETCORE
	.WindowsAzure
#endif
{
	internal static class Helper
	{
		internal static IEnumerable<ColumnInfo> GetTableColumns(DbDataReader dataReader)
		{
			var schemaTable = dataReader.GetSchemaTable();
			var columnNameColumn = schemaTable.Columns["ColumnName"];
			var isKeyColumn = schemaTable.Columns["IsKey"];
			var isReadOnlyColumn = schemaTable.Columns["IsReadOnly"];

			foreach (var schemaRow in schemaTable.Rows.Cast<DataRow>())
			{
				var isKeyObj = isKeyColumn != null ? schemaRow[isKeyColumn] : null;
				var isReadOnlyObj = isReadOnlyColumn != null ? schemaRow[isReadOnlyColumn] : null;
				var isIdentityObj = isReadOnlyColumn != null ? schemaRow[isReadOnlyColumn] : null;

				yield return new ColumnInfo((string)schemaRow[columnNameColumn])
				{
					IsPrimaryKey = isKeyObj is Boolean ? (Boolean)isKeyObj : false,
					IsReadOnly = isReadOnlyObj is Boolean ? (Boolean)isReadOnlyObj : false,
					IsIdentity = isIdentityObj is Boolean ? (Boolean)isIdentityObj : false
				};
			}
		}

		public class ColumnInfo
		{
			public ColumnInfo(string name)
			{
				Name = name;
			}

			public string Name { get; set; }

			public bool IsPrimaryKey { get; set; }

			public bool IsReadOnly { get; set; }

			public bool IsIdentity { get; set; }
		}

		public static TypeInfo CreateItemType(DbDataReader reader)
		{
			var aName = new AssemblyName("DynamicAssembly");
			AssemblyBuilder ab = AssemblyBuilder.DefineDynamicAssembly(aName, AssemblyBuilderAccess.Run);

			ModuleBuilder mb = ab.DefineDynamicModule(aName.Name + ".dll");
			TypeBuilder tb = mb.DefineType("MyDynamicType", TypeAttributes.Public, typeof(AdoNetDataCollectionRecord));

			for (int i = 0; i < reader.FieldCount; i++)
			{
				var propertyType = reader.GetFieldType(i);
				var propertyName = reader.GetName(i);
				CreateProperty(tb, propertyName, propertyType);
			}

			return tb.CreateTypeInfo();
		}

		private static void CreateProperty(TypeBuilder tb, string propertyName, System.Type propertyType)
		{
			FieldBuilder fieldBuilder = tb.DefineField("_" + propertyName, propertyType, FieldAttributes.Private);

			PropertyBuilder propertyBuilder = tb.DefineProperty(propertyName, PropertyAttributes.HasDefault, propertyType, null);
			MethodBuilder getPropMthdBldr =
				tb.DefineMethod("get_" + propertyName, MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig, propertyType, Type.EmptyTypes);
			ILGenerator getIL = getPropMthdBldr.GetILGenerator();

			getIL.Emit(OpCodes.Ldarg_0);
			getIL.Emit(OpCodes.Ldfld, fieldBuilder);
			getIL.Emit(OpCodes.Ret);

			MethodBuilder setPropMthdBldr =
				tb.DefineMethod("set_" + propertyName,
				  MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig,
				  null, new[] { propertyType });

			ILGenerator setIL = setPropMthdBldr.GetILGenerator();
			Label modifyProperty = setIL.DefineLabel();
			Label exitSet = setIL.DefineLabel();

			setIL.MarkLabel(modifyProperty);
			setIL.Emit(OpCodes.Ldarg_0);
			setIL.Emit(OpCodes.Ldarg_1);
			setIL.Emit(OpCodes.Stfld, fieldBuilder);

			setIL.Emit(OpCodes.Nop);
			setIL.MarkLabel(exitSet);
			setIL.Emit(OpCodes.Ret);

			propertyBuilder.SetGetMethod(getPropMthdBldr);
			propertyBuilder.SetSetMethod(setPropMthdBldr);
		}

		public static object CreateItem(Type type, DbDataReader reader)
		{
			var result = TypeEx.New(type);
			if (result == null)
			{
				throw new Exception($"Count not create item of type {type}.");
			}

			SetItemProperties(type.GetProperties().Where(p => p.CanWrite), reader, result);
			return result;
		}

		public static void SetItemProperties(IEnumerable<PropertyInfo> properties, DbDataReader reader, object item)
		{
			foreach (var property in properties)
			{
				var fieldIndex = GetFieldIndex(reader, property);

				if (fieldIndex >= 0)
				{
					SetItemProperty(reader, fieldIndex, item, property);
				}
			}
		}

		public static void SetItemProperty(DbDataReader reader, int fieldIndex, object item, PropertyInfo property)
		{
			var value = reader.GetValue(fieldIndex);
			if (value != DBNull.Value)
			{
				value = value.Convert(property.PropertyType);
				property.SetValue(item, value);
			}
			else if (property.PropertyType.IsNullableType())
			{
				property.SetValue(item, null);
			}
		}

		public static int GetFieldIndex(DbDataReader reader, PropertyInfo property)
		{
			var attribute = Attribute.GetCustomAttribute(property, typeof(DataMemberAttribute)) as DataMemberAttribute;
			if (attribute?.Name != null)
			{
				var result = GetFieldIndex(reader, attribute.Name);
				if (result >= 0)
				{
					return result;
				}
			}

			return GetFieldIndex(reader, property.Name);
		}

		public static int GetFieldIndex(DbDataReader reader, string name)
		{
			for (var i = 0; i < reader.FieldCount; i++)
			{
				if (reader.GetName(i) == name)
				{
					return i;
				}
			}

			return -1;
		}

		internal static object BuildSelectString(IEnumerable<string> fields)
		{
			if (fields == null || fields.Count() == 0)
			{
				return "*";
			}

			return string.Join(",", fields);
		}

		public static string BuildOrderByString(IReadOnlyList<SortDescription> sortDescriptions)
		{
			if (sortDescriptions == null || sortDescriptions.Count == 0)
			{
				return "";
			}

			return "ORDER BY " + string.Join(", ", sortDescriptions.Select(sd => GetGroupByFromDescription(sd)));
		}

		private static string GetGroupByFromDescription(SortDescription sortDescription)
		{
			if (sortDescription.Direction == SortDirection.Ascending)
			{
				return EscapeField(sortDescription.SortPath) ?? "";
			}

			return EscapeField(sortDescription.SortPath) + " DESC";
		}

		public static string BuildWhereString(FilterExpression filterExpression)
		{
			if (filterExpression == null)
			{
				return "";
			}

			return "WHERE " + BuildExpressionBody(filterExpression);
		}

		private static string BuildExpressionBody(FilterExpression filterExpression)
		{
			switch (filterExpression)
			{
				case FilterNaryExpression naryExpression:

					return naryExpression.FilterCombination == FilterCombination.Or
						? $"({string.Join(" OR ", naryExpression.Expressions.Select(e => BuildExpressionBody(e)))})"
						: $"({string.Join(" AND ", naryExpression.Expressions.Select(e => BuildExpressionBody(e)))})"; ;

				case FilterNotExpression notExpression:

					return $"NOT({BuildExpressionBody(notExpression.NotExpression)})";

				case FilterOperationExpression uOperationExpression:

					var valueStr = string.Empty;
					if (uOperationExpression.Value is DateTime)
					{
						var now = (DateTime)uOperationExpression.Value;
						var str = now.ToString(CultureInfo.InvariantCulture.DateTimeFormat.FullDateTimePattern, CultureInfo.InvariantCulture);
						valueStr = "#" + str + "#";
					}
					else
					{
						valueStr = Convert.ToString(uOperationExpression.Value, CultureInfo.InvariantCulture);
					}

					var key = EscapeField(uOperationExpression.FilterPath);
					var quotedStr = EscapeValue(valueStr ?? string.Empty);
					var literalStr = FormatLiteral(uOperationExpression.Value);

					switch (uOperationExpression.FilterOperation)
					{
						case FilterOperation.NotEqual:
							return key + " <> " + literalStr;
						case FilterOperation.GreaterThan:
							return key + " > " + literalStr;
						case FilterOperation.GreaterThanOrEqual:
							return key + " >= " + literalStr;
						case FilterOperation.LessThan:
							return key + " < " + literalStr;
						case FilterOperation.LessThanOrEqual:
							return key + " <= " + literalStr;
						case FilterOperation.EqualText:
							return key + " = '" + quotedStr + "'";
						case FilterOperation.NotEqualText:
							return key + " <> '" + quotedStr + "'";
						case FilterOperation.Contains:
							return key + " LIKE '%" + quotedStr + "%'";
						case FilterOperation.StartsWith:
							return key + " LIKE '" + quotedStr + "%'";
						case FilterOperation.EndsWith:
							return key + " LIKE '%" + quotedStr + "'";
						case FilterOperation.IsOneOf:
							return key + " IN (" + string.Join(",", (uOperationExpression.Value as System.Collections.IEnumerable)?.Cast<object>().Select(i => FormatLiteral(i)).ToArray()) + ")";
						case FilterOperation.Equal:
						default:
							if (uOperationExpression.Value == DBNull.Value || uOperationExpression.Value == null)
							{
								return key + " is Null";
							}
							// Default equals.
							return key + " = " + literalStr;
					}

				case FilterPredicateExpression _:

					throw new NotSupportedException($"FilterPredicateExpression can not be used in Ado.Net Data-Collection.");
			}

			// If this has happened there is a bug in FilterExpression.
			return "";
		}

		private static string FormatLiteral(object value)
		{
			if (value == null || value == DBNull.Value)
			{
				return "Null";
			}

			if (value is DateTime dateTime)
			{
				return "#" + dateTime.ToString(CultureInfo.InvariantCulture.DateTimeFormat.FullDateTimePattern, CultureInfo.InvariantCulture) + "#";
			}

			var text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
			if (!(value is Enum))
			{
				switch (Convert.GetTypeCode(value))
				{
					case TypeCode.Boolean:
					case TypeCode.SByte:
					case TypeCode.Byte:
					case TypeCode.Int16:
					case TypeCode.UInt16:
					case TypeCode.Int32:
					case TypeCode.UInt32:
					case TypeCode.Int64:
					case TypeCode.UInt64:
					case TypeCode.Single:
					case TypeCode.Double:
					case TypeCode.Decimal:
						return text;
				}
			}

			return "'" + EscapeValue(text) + "'";
		}

		internal static FilterExpression BuildWhereFromItem(IEnumerable<string> fields, object item)
		{
			var list = new List<FilterExpression>();
			foreach (var field in fields)
			{
				list.Add(new FilterOperationExpression(field, FilterOperation.EqualText, item?.GetPropertyValue<object>(field)));
			}
			return FilterExpression.Combine(FilterCombination.And, list.ToArray());
		}

		internal static object BuildSetString(IEnumerable<string> fields, object item)
		{
			return "SET " + string.Join(", ", fields.Select(field => EscapeField(field) + " = '" + GetValueString(item.GetPropertyValue<object>(field)) + "'"));
		}

		internal static object BuildValuesString(IEnumerable<string> fields, object item)
		{
			string inner = string.Join(", ", fields.Select(field => "'" + GetValueString(item.GetPropertyValue<object>(field) ) + "'"));

			return "VALUES (" + inner + ")";
		}

		private static string GetValueString(object o)
		{
			if (o is DateTime)
			{
				var dt = (DateTime)o;
				return dt.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			}

			return EscapeValue(o?.ToString() ?? "");
		}

		public static string EscapeTable(string tableName)
		{
			if (tableName.StartsWith("[") && tableName.EndsWith("]"))
			{
				tableName = tableName.Substring(1, tableName.Length - 2);
			}

			if (tableName.Contains("'") || tableName.Contains("[") || tableName.Contains("]"))
			{
				return "[" + tableName.Replace("]", "]]") + "]";
			}

			return tableName;
		}

		public static string EscapeField(string field)
		{
			return "[" + field?.Replace("]", "]]") + "]";
		}

		public static string EscapeValue(string str)
		{
			return str.Replace("'", "''");
		}
	}
}
