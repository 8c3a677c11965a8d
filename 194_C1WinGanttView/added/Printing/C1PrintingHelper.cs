// The Gantt view prints through the document engine (the C1.FenleVel print document), which it
// loads by reflection when its assembly can be loaded; no part holds this helper, written from its
// callers. Each member creates an engine object or reads/writes one of its properties by name;
// the engine's enums are passed as this assembly's enums of the same member names. When the
// engine's assembly (217's C1.FenleVel) is not beside the view, the types stay null and
// printing reports itself unavailable (PrintDocumentWrapper.Loaded is false).
using System;
using System.Drawing;
using System.Reflection;
using C1.Win.FlexGrid;

namespace C1.Win.GanttView.Printing
{
    internal class C1PrintingHelper
    {
        private const string EngineAssembly = "C1.FenleVel";
        private const string EngineNamespace = "C1.FenleVel.";

        private static C1PrintingHelper _instance;

        internal Type _documentType;
        internal Type _documentBodyType;
        internal Type _documentFormatEnum;
        internal Type _documentInfoType;
        internal Type _refreshModeEnum;
        internal Type _c1PageSettingsType;
        internal Type _pageLayoutType;
        internal Type _scriptingOptionsType;
        internal Type _renderObjectType;
        internal Type _renderObjectCollectionType;
        internal Type _renderImageType;
        internal Type _tagType;
        internal Type _tagCollectionType;
        internal Type _tagInputParamsType;
        internal Type _tagStringInputParamsType;
        internal Type _tagDateTimeInputParamsType;
        internal Type _tagListInputParamsType;
        internal Type _tagBoolInputParamsType;
        internal Type _tagNumericInputParamsType;
        internal Type _tagListInputParamsItemType;

        private Assembly _engine;
        private Type _renderTableType, _renderAreaType, _renderTextType, _renderEmptyType;
        private Type _unitType, _lineDefType, _dictionaryImageType;

        internal static C1PrintingHelper Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new C1PrintingHelper();
                return _instance;
            }
        }

        private C1PrintingHelper()
        {
            try
            {
                _engine = Assembly.Load(EngineAssembly);
            }
            catch (Exception)
            {
                _engine = null;
            }
            _documentType = EngineType("C1PrintDocument");
            if (_documentType == null)
                return;
            // The document's body: this engine's DocumentBody (an area of its own type), else a RenderArea.
            _documentBodyType = EngineType("DocumentBody") ?? EngineType("RenderArea");
            _documentFormatEnum = EngineType("C1DocumentFormatEnum");
            _documentInfoType = EngineType("DocumentInfo");
            _refreshModeEnum = EngineType("RefreshModeEnum");
            _c1PageSettingsType = EngineType("C1PageSettings");
            _pageLayoutType = EngineType("PageLayout");
            _scriptingOptionsType = EngineType("Scripting.ScriptingOptions");
            _renderObjectType = EngineType("RenderObject");
            _renderObjectCollectionType = EngineType("RenderObjectCollection");
            _renderImageType = EngineType("RenderImage");
            _tagType = EngineType("Tag");
            _tagCollectionType = EngineType("TagCollection");
            _tagInputParamsType = EngineType("TagInputParams");
            _tagStringInputParamsType = EngineType("TagStringInputParams");
            _tagDateTimeInputParamsType = EngineType("TagDateTimeInputParams");
            _tagListInputParamsType = EngineType("TagListInputParams");
            _tagBoolInputParamsType = EngineType("TagBoolInputParams");
            _tagNumericInputParamsType = EngineType("TagNumericInputParams");
            _tagListInputParamsItemType = EngineType("TagListInputParamsItem");
            _renderTableType = EngineType("RenderTable");
            _renderAreaType = EngineType("RenderArea");
            _renderTextType = EngineType("RenderText");
            _renderEmptyType = EngineType("RenderEmpty");
            _unitType = EngineType("Unit");
            _lineDefType = EngineType("LineDef");
            _dictionaryImageType = EngineType("DictionaryImage");
        }

        private Type EngineType(string name)
        {
            return _engine != null ? _engine.GetType(EngineNamespace + name, false) : null;
        }

        /// <summary>Whether a type is a numeric type (its cells print right-aligned).</summary>
        internal static bool IsNumeric(Type type)
        {
            if (type == null)
                return false;
            type = Nullable.GetUnderlyingType(type) ?? type;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
            }
            return false;
        }

        /// <summary>Whether a value is of a numeric type.</summary>
        internal static bool IsNumeric(object value)
        {
            return value != null && !(value is Type) && IsNumeric(value.GetType());
        }

        #region generic reflection

        private object Create(Type type, params object[] args)
        {
            if (type == null)
                throw new InvalidOperationException("The document engine is not available.");
            return Activator.CreateInstance(type, ToEngine(args));
        }

        private object[] ToEngine(object[] args)
        {
            return args;
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsEnum && value is Enum)
                return Enum.Parse(t, value.ToString());
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(t))
                return Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
            if (value is string)
            {
                ConstructorInfo ci = t.GetConstructor(new Type[] { typeof(string) });
                if (ci != null)
                    return ci.Invoke(new object[] { value });
            }
            return value;
        }

        private static object GetValue(object target, string name)
        {
            PropertyInfo pi = target.GetType().GetProperty(name);
            return pi.GetValue(target, null);
        }

        private static void SetValue(ref object target, string name, object value)
        {
            PropertyInfo pi = target.GetType().GetProperty(name);
            pi.SetValue(target, ConvertTo(value, pi.PropertyType), null);
        }

        private static object Indexed(object collection, params object[] index)
        {
            Type[] types = Array.ConvertAll(index, i => i.GetType());
            PropertyInfo pi = collection.GetType().GetProperty("Item", types);
            return pi.GetValue(collection, index);
        }

        #endregion

        #region units and lines

        internal object Unit_Create(string value)
        {
            return Create(_unitType, value);
        }

        internal object Unit_Create(double value, UnitTypeEnum units)
        {
            ConstructorInfo ci = FindConstructor(_unitType, 2);
            ParameterInfo[] ps = ci.GetParameters();
            return ci.Invoke(new object[] { ConvertTo(value, ps[0].ParameterType), ConvertTo(units, ps[1].ParameterType) });
        }

        internal object Unit_Create(double value, DimensionEnum dimension)
        {
            // A length in percent of the parent's given dimension.
            return Unit_Create(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}%{1}", value, dimension == DimensionEnum.Width ? "parent.width" : "parent.height"));
        }

        internal object Unit_Auto()
        {
            return _unitType.GetField("Auto", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        internal object PixelsToUnit(double pixels, double dpi)
        {
            return Unit_Create(pixels * 72.0 / dpi, UnitTypeEnum.Point);
        }

        internal object LineDef_Create(object width, Color color)
        {
            return Create(_lineDefType, width, color);
        }

        /// <summary>A line of the given colour, one point wide.</summary>
        internal object LineDef_Create(Color color)
        {
            return LineDef_Create(Unit_Create(1, UnitTypeEnum.Point), color);
        }

        internal object LineDef_Empty()
        {
            return _lineDefType.GetField("Empty", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        internal object BorderToLineDef(CellStyle cellStyle, bool horizontal, double dpi)
        {
            CellBorder cb = cellStyle.Border;
            if ((horizontal && (cb.Style == BorderStyleEnum.None || cb.Direction == BorderDirEnum.Vertical)) ||
                (!horizontal && (cb.Style == BorderStyleEnum.None || cb.Direction == BorderDirEnum.Horizontal)))
                return LineDef_Empty();
            return LineDef_Create(PixelsToUnit(cb.Width, dpi), cb.Color);
        }

        private static ConstructorInfo FindConstructor(Type type, int parameterCount)
        {
            foreach (ConstructorInfo ci in type.GetConstructors())
            {
                ParameterInfo[] ps = ci.GetParameters();
                if (ps.Length == parameterCount && ps[0].ParameterType == typeof(double))
                    return ci;
            }
            throw new MissingMethodException(type.FullName, ".ctor");
        }

        #endregion

        #region render objects

        internal object RenderTable_Create()
        {
            return Create(_renderTableType);
        }

        internal object RenderArea_Create()
        {
            return Create(_renderAreaType);
        }

        internal object RenderEmpty_Create()
        {
            return Create(_renderEmptyType);
        }

        internal object RenderImage_Create()
        {
            return Create(_renderImageType);
        }

        internal object RenderImage_Create(Image image)
        {
            return Create(_renderImageType, image);
        }

        internal object RenderText_Create(string text, AlignHorzEnum align)
        {
            object renderText = Create(_renderTextType, text);
            object style = GetValue(renderText, "Style");
            SetValue(ref style, "TextAlignHorz", align);
            return renderText;
        }

        internal object RenderText_Create(string text)
        {
            return Create(_renderTextType, text);
        }

        internal object DictionaryImage_Create(string name, Image image)
        {
            return Create(_dictionaryImageType, name, image);
        }

        internal void Dictionary_Add(object dictionary, object item)
        {
            dictionary.GetType().GetMethod("Add", new Type[] { item.GetType() }).Invoke(dictionary, new object[] { item });
        }

        /// <summary>Adds a new style to a style collection and returns it.</summary>
        internal object StyleCollection_Add(ref object styles)
        {
            return styles.GetType().GetMethod("Add", Type.EmptyTypes).Invoke(styles, null);
        }

        internal void RenderArea_AddRenderObject(ref object area, object renderObject)
        {
            object children = GetValue(area, "Children");
            children.GetType().GetMethod("Add", new Type[] { _renderObjectType }).Invoke(children, new object[] { renderObject });
        }

        internal void RenderObject_SetLocation(ref object renderObject, string y, string x)
        {
            SetValue(ref renderObject, "Y", Unit_Create(y));
            SetValue(ref renderObject, "X", Unit_Create(x));
        }

        internal object RenderObject_GetValueOfProperty(object target, string name) { return GetValue(target, name); }
        internal void RenderObject_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal void RenderArea_SetValueOfProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal void RenderEmpty_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal object RenderImage_GetValueOfProperty(object target, string name) { return GetValue(target, name); }
        internal void RenderImage_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal object RenderText_GetValueOfProperty(object target, string name) { return GetValue(target, name); }
        internal void RenderText_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal object Style_GetValueOfProperty(object target, string name) { return GetValue(target, name); }
        internal void Style_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal object IBorders_GetValueOfProperty(object target, string name) { return GetValue(target, name); }
        internal void IBorders_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal void IGridLines_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal void IImageAlign_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal void IOffsets_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }
        internal object TableCell_GetValueOfProperty(object target, string name) { return GetValue(target, name); }
        internal void TableCell_SetValueToProperty(ref object target, string name, object value) { SetValue(ref target, name, value); }

        #endregion

        #region tables

        internal object RenderTable_GetValueOfProperty(object table, string name) { return GetValue(table, name); }
        internal void RenderTable_SetValueToProperty(ref object table, string name, object value) { SetValue(ref table, name, value); }

        internal object RenderTable_GetTableCell(object table, int row, int col)
        {
            return Indexed(GetValue(table, "Cells"), row, col);
        }

        internal void RenderTable_SetValueToPropertyOfCell(object table, int row, int col, string name, object value)
        {
            object cell = RenderTable_GetTableCell(table, row, col);
            SetValue(ref cell, name, value);
        }

        internal object RenderTable_GetValueOfPropertyOfRow(object table, int row, string name)
        {
            return GetValue(Indexed(GetValue(table, "Rows"), row), name);
        }

        internal void RenderTable_SetValueToPropertyOfRow(object table, int row, string name, object value)
        {
            object r = Indexed(GetValue(table, "Rows"), row);
            SetValue(ref r, name, value);
        }

        internal object RenderTable_GetValueOfPropertyOfColumn(object table, int col, string name)
        {
            return GetValue(Indexed(GetValue(table, "Cols"), col), name);
        }

        internal void RenderTable_SetValueToPropertyOfColumn(object table, int col, string name, object value)
        {
            object c = Indexed(GetValue(table, "Cols"), col);
            SetValue(ref c, name, value);
        }

        internal void RenderTable_SetValueToPropertyOfRowCollection(object table, string name, object value)
        {
            object rows = GetValue(table, "Rows");
            SetValue(ref rows, name, value);
        }

        internal void RenderTable_SetValueToPropertyOfColumnCollection(object table, string name, object value)
        {
            object cols = GetValue(table, "Cols");
            SetValue(ref cols, name, value);
        }

        internal void RenderTable_SetValueToPropertyOfColGroup(object table, int first, int count, string name, object value)
        {
            object groups = GetValue(GetValue(table, "ColGroups"), "Item");
            object group = groups.GetType().GetMethod("get_Item", new Type[] { typeof(int), typeof(int) }).Invoke(groups, new object[] { first, count });
            SetValue(ref group, name, value);
        }

        #endregion
    }
}
