/*
 * Writes an object graph to a C1db binary stream, reads it back, and supplies the type, serializer
 * and reference registries that the binary reader and writer call during that work. Static tables
 * map types to custom object serializers and to factory delegates, and each instance adds aliases
 * with numeric ids on top of them. While writing, each shared object gets a reference id. While
 * reading, objects are built by alias, id or name, and references that point forward are queued
 * and resolved in one pass after the main object is read. A push/pop stack exposes the object
 * being read and its parent to the code that reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using C1.FenleVel.Localization;
using C1.FenleVel.DataBinding;

namespace C1.FenleVel.NativeSerialization
{
	internal class NativeSerializer : SerializerBase
	{
		/// <summary>
		/// Cache of serializer instances keyed by the type name read from the stream, filled lazily
		/// by GetObjectSerializer(string, int) when the stored id is 0.
		/// </summary>
		private static readonly Dictionary<string, ObjectSerializerBase> _objectSerializerByTypeName;
		/// <summary>
		/// Same cache keyed by the numeric alias id, used when the stream carries a nonzero id.
		/// </summary>
		private static readonly Dictionary<int, ObjectSerializerBase> _objectSerializerByTypeId;
		/// <summary>
		/// Objects whose exact runtime type is a key here are written by the mapped custom
		/// serializer; subclasses do not match because lookup uses o.GetType().
		/// </summary>
		private static readonly Dictionary<Type, ObjectSerializerBase> _objectSerializerByObjectType;
		/// <summary>
		/// Per-instance maps filled by RegisterTypeAlias; they point an alias or id at the shared
		/// ObjectInfo that already exists for that type name.
		/// </summary>
		private Dictionary<string, ObjectInfo> _objectByAlias = new Dictionary<string, ObjectInfo>();
		private Dictionary<int, ObjectInfo> _objectById = new Dictionary<int, ObjectInfo>();
		/// <summary>
		/// Shared factory table keyed by type name; besides RegisterCreateDelegate entries,
		/// CreateObject(string, int) adds reflection-built entries here, so it grows across all
		/// instances.
		/// </summary>
		private static readonly Dictionary<string, ObjectInfo> _objectByTypeName;
		private static readonly Dictionary<Type, ObjectInfo> _objectByType;
		/// <summary>
		/// Memo of the name produced for each type, so the name is computed only once per type.
		/// </summary>
		private static readonly Dictionary<Type, string> _typeNameByType;
		/// <summary>
		/// Reading state: one RefInfo per reference id, holding the resolved object and the setters
		/// and lists that are waiting for it.
		/// </summary>
		private Dictionary<int, RefInfo> _refByRefId = new Dictionary<int, RefInfo>();
		/// <summary>
		/// Writing state: the reference id given to each object already seen; lookup uses the
		/// object's own Equals/GetHashCode, so objects that are equal share one id.
		/// </summary>
		private Dictionary<object, int> _refIdByObject = new Dictionary<object, int>();
		private List<object> _deserializeStack = new List<object>();
		private C1WriterBase _writer;
		private C1ReaderBase _reader;
		/// <summary>
		/// Last reference id handed out while writing; InternalSerialize resets it to 1, so the
		/// first id given out is 2.
		/// </summary>
		private int _curRefId;
		public const int c_PropIdDelta = 1000;

		/// <summary>
		/// Builds all static registries once per process; registration uses Dictionary.Add, so
		/// listing a type twice here would make the type initializer throw and leave the class
		/// unusable.
		/// </summary>
		static NativeSerializer()
		{
			_objectSerializerByTypeName = new Dictionary<string, ObjectSerializerBase>();
			_objectSerializerByTypeId = new Dictionary<int, ObjectSerializerBase>();
			_objectSerializerByObjectType = new Dictionary<Type, ObjectSerializerBase>();
			_objectByTypeName = new Dictionary<string, ObjectInfo>();
			_objectByType = new Dictionary<Type, ObjectInfo>();
			_typeNameByType = new Dictionary<Type, string>();

			// Custom serializers for types that cannot be rebuilt from a parameterless constructor
			// plus properties; CodeRange is listed both here and below as a create delegate.
			RegisterObjectSerializer(typeof(Version), VersionSerializer.Instance);
			RegisterObjectSerializer(typeof(System.Drawing.Font), FontSerializer.Instance);
			RegisterObjectSerializer(typeof(System.Drawing.SolidBrush), SolidBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(LinearGradientBrush), LinearGradientBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(HatchBrush), HatchBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(Blend), BlendSerializer.Instance);
			RegisterObjectSerializer(typeof(ColorBlend), ColorBlendSerializer.Instance);
			RegisterObjectSerializer(typeof(PathGradientBrush), PathGradientBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(System.Drawing.TextureBrush), TextureBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(RenderObject.CalculatedAnchors), ListItemsNoReferencedSerializer.Instance);
            RegisterObjectSerializer(typeof(C1.Util.CodeRange), CodeRangeSerializer.Instance);

			// Factories for every type the reader may build; each entry is stored under both the
			// Type and its computed name, so CreateObject can resolve it either way.
			RegisterCreateDelegate(typeof(DictionaryImageLink), delegate { return new DictionaryImageLink(); });
			RegisterCreateDelegate(typeof(DictionaryIconLink), delegate { return new DictionaryIconLink(); });
			RegisterCreateDelegate(typeof(OutlineNodeCollection), delegate { return new OutlineNodeCollection(); });
			RegisterCreateDelegate(typeof(ArrayList), delegate { return new ArrayList(); });
			RegisterCreateDelegate(typeof(IndexEntryStyles), delegate { return new IndexEntryStyles(); });
			RegisterCreateDelegate(typeof(TabPositionCollection), delegate { return new TabPositionCollection(); });
			RegisterCreateDelegate(typeof(C1AnchorCollection), delegate { return new C1AnchorCollection(); });
			RegisterCreateDelegate(typeof(StyleCollection), delegate { return new StyleCollection(); });
			RegisterCreateDelegate(typeof(ParagraphObjectCollection), delegate { return new ParagraphObjectCollection(); });
			RegisterCreateDelegate(typeof(LineDef), delegate { return new LineDef(); });
			RegisterCreateDelegate(typeof(PageColumnDefCollection), delegate { return new PageColumnDefCollection(); });
			// C1PrintDocument also gets a factory that takes a string; CreateObject uses it
			// whenever TryGetMagicKey yields a key for the type.
			RegisterCreateDelegate(typeof(C1PrintDocument), delegate { return new C1PrintDocument(); },
				delegate(string magic) { return new C1PrintDocument(magic); });
			RegisterCreateDelegate(typeof(DocumentInfo), delegate { return new DocumentInfo(); });
			RegisterCreateDelegate(typeof(PageColumnDef), delegate { return new PageColumnDef(); });
			RegisterCreateDelegate(typeof(C1Anchor), delegate { return new C1Anchor(); });
			RegisterCreateDelegate(typeof(C1AnchorText), delegate { return new C1AnchorText(); });
			RegisterCreateDelegate(typeof(C1LinkTargetUser), delegate { return new C1LinkTargetUser(); });
			RegisterCreateDelegate(typeof(C1LinkTargetAnchor), delegate { return new C1LinkTargetAnchor(); });
			RegisterCreateDelegate(typeof(C1LinkTargetExternalAnchor), delegate { return new C1LinkTargetExternalAnchor(); });
			RegisterCreateDelegate(typeof(C1LinkTargetFile), delegate { return new C1LinkTargetFile(); });
			RegisterCreateDelegate(typeof(C1LinkTargetDocumentLocation), delegate { return new C1LinkTargetDocumentLocation(); });
			RegisterCreateDelegate(typeof(C1Hyperlink), delegate { return new C1Hyperlink(); });
			RegisterCreateDelegate(typeof(RenderObjectCollection), delegate { return new RenderObjectCollection(); });
			RegisterCreateDelegate(typeof(LayoutChangeNewPage), delegate { return new LayoutChangeNewPage(); });
			RegisterCreateDelegate(typeof(LayoutChangeNewColumn), delegate { return new LayoutChangeNewColumn(); });
			RegisterCreateDelegate(typeof(LayoutChangeNewLine), delegate { return new LayoutChangeNewLine(); });
			RegisterCreateDelegate(typeof(LayoutChangeNoBreak), delegate { return new LayoutChangeNoBreak(); });
			RegisterCreateDelegate(typeof(PageLayout), delegate { return new PageLayout(); });
			RegisterCreateDelegate(typeof(Style), delegate { return new Style(); });
			RegisterCreateDelegate(typeof(Tag), delegate { return new Tag(); });
			RegisterCreateDelegate(typeof(TagStringInputParams), delegate { return new TagStringInputParams(); });
			RegisterCreateDelegate(typeof(TagListInputParamsItem), delegate { return new TagListInputParamsItem(); });
			RegisterCreateDelegate(typeof(TagListInputParamsItemCollection), delegate { return new TagListInputParamsItemCollection(); });
			RegisterCreateDelegate(typeof(TagDateTimeInputParams), delegate { return new TagDateTimeInputParams(); });
			RegisterCreateDelegate(typeof(TagNumericInputParams), delegate { return new TagNumericInputParams(); });
			RegisterCreateDelegate(typeof(PageNumberingChange), delegate { return new PageNumberingChange(); });
			// CodeRange has no parameterless constructor here, so the factory builds it with (0,
			// 0) and the deserialized values are assigned afterward.
			RegisterCreateDelegate(typeof(C1.Util.CodeRange), delegate { return new C1.Util.CodeRange(0, 0); });
			RegisterCreateDelegate(typeof(C1.Util.CodeRanges), delegate { return new C1.Util.CodeRanges(); });
			RegisterCreateDelegate(typeof(C1PageSettings), delegate { return new C1PageSettings(); });
			RegisterCreateDelegate(typeof(C1FormatVersion), delegate { return new C1FormatVersion(); });
			RegisterCreateDelegate(typeof(SystemInfo), delegate { return new SystemInfo(); });
			RegisterCreateDelegate(typeof(RenderArea), delegate { return new RenderArea(); });
			RegisterCreateDelegate(typeof(RenderEmpty), delegate { return new RenderEmpty(); });
			RegisterCreateDelegate(typeof(RenderGraphics), delegate { return new RenderGraphics(); });
			RegisterCreateDelegate(typeof(RenderImage), delegate { return new RenderImage(); });
			RegisterCreateDelegate(typeof(ActionHandlerLink), delegate { return new ActionHandlerLink(); });
			RegisterCreateDelegate(typeof(ActionHandlerFileOpen), delegate { return new ActionHandlerFileOpen(); });
			RegisterCreateDelegate(typeof(ActionHandlerFileSave), delegate { return new ActionHandlerFileSave(); });
			RegisterCreateDelegate(typeof(ActionHandlerPrint), delegate { return new ActionHandlerPrint(); });
			RegisterCreateDelegate(typeof(ActionHandlerReflow), delegate { return new ActionHandlerReflow(); });
			RegisterCreateDelegate(typeof(ActionHandlerPageView), delegate { return new ActionHandlerPageView(); });
			RegisterCreateDelegate(typeof(ActionHandlerHistoryPrev), delegate { return new ActionHandlerHistoryPrev(); });
			RegisterCreateDelegate(typeof(ActionHandlerHistoryNext), delegate { return new ActionHandlerHistoryNext(); });
			RegisterCreateDelegate(typeof(ActionHandlerPageSetup), delegate { return new ActionHandlerPageSetup(); });
			RegisterCreateDelegate(typeof(InputAction), delegate { return new InputAction(); });
			RegisterCreateDelegate(typeof(RenderInputButton), delegate { return new RenderInputButton(); });
			RegisterCreateDelegate(typeof(RenderInputCheckBox), delegate { return new RenderInputCheckBox(); });
			RegisterCreateDelegate(typeof(RenderInputComboBoxItem), delegate { return new RenderInputComboBoxItem(); });
			RegisterCreateDelegate(typeof(RenderInputComboBoxItemCollection), delegate { return new RenderInputComboBoxItemCollection(); });
			RegisterCreateDelegate(typeof(RenderInputComboBox), delegate { return new RenderInputComboBox(); });
			RegisterCreateDelegate(typeof(RenderInputText), delegate { return new RenderInputText(); });
			RegisterCreateDelegate(typeof(RenderInputRadioButton), delegate { return new RenderInputRadioButton(); });
			RegisterCreateDelegate(typeof(ParagraphText), delegate { return new ParagraphText(); });
			RegisterCreateDelegate(typeof(ParagraphImage), delegate { return new ParagraphImage(); });
			RegisterCreateDelegate(typeof(RenderParagraph), delegate { return new RenderParagraph(); });
			RegisterCreateDelegate(typeof(RenderRichText), delegate { return new RenderRichText(); });
			RegisterCreateDelegate(typeof(LineProps), delegate { return new LineProps(); });
			RegisterCreateDelegate(typeof(RenderLine), delegate { return new RenderLine(); });
			RegisterCreateDelegate(typeof(PolygonProps), delegate { return new PolygonProps(); });
			RegisterCreateDelegate(typeof(RenderPolygon), delegate { return new RenderPolygon(); });
			RegisterCreateDelegate(typeof(RectangleProps), delegate { return new RectangleProps(); });
			RegisterCreateDelegate(typeof(RenderRectangle), delegate { return new RenderRectangle(); });
			RegisterCreateDelegate(typeof(RenderEllipse), delegate { return new RenderEllipse(); });
			RegisterCreateDelegate(typeof(EllipsePartProps), delegate { return new EllipsePartProps(); });
			RegisterCreateDelegate(typeof(RenderPie), delegate { return new RenderPie(); });
			RegisterCreateDelegate(typeof(ArcProps), delegate { return new ArcProps(); });
			RegisterCreateDelegate(typeof(RenderArc), delegate { return new RenderArc(); });
			RegisterCreateDelegate(typeof(RoundRectangleProps), delegate { return new RoundRectangleProps(); });
			RegisterCreateDelegate(typeof(RenderRoundRectangle), delegate { return new RenderRoundRectangle(); });
			RegisterCreateDelegate(typeof(TabPosition), delegate { return new TabPosition(); });
			RegisterCreateDelegate(typeof(RenderText), delegate { return new RenderText(); });
			RegisterCreateDelegate(typeof(RenderToc), delegate { return new RenderToc(); });
			RegisterCreateDelegate(typeof(RenderTocItem), delegate { return new RenderTocItem(); });
			RegisterCreateDelegate(typeof(TableRow), delegate { return new TableRow(); });
			RegisterCreateDelegate(typeof(TableCol), delegate { return new TableCol(); });
			RegisterCreateDelegate(typeof(TableRowCollection), delegate { return new TableRowCollection(); });
			RegisterCreateDelegate(typeof(TableColCollection), delegate { return new TableColCollection(); });
			RegisterCreateDelegate(typeof(TableCell), delegate { return new TableCell(); });
			RegisterCreateDelegate(typeof(TableCellCollection), delegate { return new TableCellCollection(); });
			RegisterCreateDelegate(typeof(TableVectorGroup), delegate { return new TableVectorGroup(); });
			RegisterCreateDelegate(typeof(TableVectorGroupCollection), delegate { return new TableVectorGroupCollection(); });
			RegisterCreateDelegate(typeof(UserCellGroup), delegate { return new UserCellGroup(); });
			RegisterCreateDelegate(typeof(UserCellGroupCollection), delegate { return new UserCellGroupCollection(); });
			RegisterCreateDelegate(typeof(RenderTable), delegate { return new RenderTable(); });
			RegisterCreateDelegate(typeof(OutlineNode), delegate { return new OutlineNode(); });
			RegisterCreateDelegate(typeof(DictionaryIcon), delegate { return new DictionaryIcon(); });
			RegisterCreateDelegate(typeof(DictionaryImage), delegate { return new DictionaryImage(); });
			RegisterCreateDelegate(typeof(C1HyperlinkTextAttrs), delegate { return new C1HyperlinkTextAttrs(); });
			RegisterCreateDelegate(typeof(C1LinkTargetPage), delegate { return new C1LinkTargetPage(); });
			RegisterCreateDelegate(typeof(TagListInputParams), delegate { return new TagListInputParams(); });
			RegisterCreateDelegate(typeof(TagBoolInputParams), delegate { return new TagBoolInputParams(); });
			RegisterCreateDelegate(typeof(InputActionCollection), delegate { return new InputActionCollection(); });
			RegisterCreateDelegate(typeof(RenderVerticalText), delegate { return new RenderVerticalText(); });
			RegisterCreateDelegate(typeof(RenderVerticalParagraph), delegate { return new RenderVerticalParagraph(); });
			RegisterCreateDelegate(typeof(RenderC1Printable), delegate { return new RenderC1Printable(); });
			RegisterCreateDelegate(typeof(IndexEntry), delegate { return new IndexEntry(); });
			RegisterCreateDelegate(typeof(IndexEntryCollection), delegate { return new IndexEntryCollection(); });
			RegisterCreateDelegate(typeof(DocumentLocation), delegate { return new DocumentLocation(); });
			RegisterCreateDelegate(typeof(CalculatedValuesHashtable), delegate { return new CalculatedValuesHashtable(); });
			RegisterCreateDelegate(typeof(RenderObject.CalculatedAnchor), delegate { return new RenderObject.CalculatedAnchor(); });
			RegisterCreateDelegate(typeof(RenderObject.CalculatedAnchors), delegate { return new RenderObject.CalculatedAnchors(); });
			RegisterCreateDelegate(typeof(DocumentFont), delegate { return new DocumentFont(); });
			RegisterCreateDelegate(typeof(UsageInfo), delegate { return new UsageInfo(); });
			RegisterCreateDelegate(typeof(C1Page), delegate { return new C1Page(); });
			RegisterCreateDelegate(typeof(ResolvedPage), delegate { return new ResolvedPage(); });
			RegisterCreateDelegate(typeof(ChildPageArea), delegate { return new ChildPageArea(); });
			RegisterCreateDelegate(typeof(PageAreaBody), delegate { return new PageAreaBody(); });
			RegisterCreateDelegate(typeof(PageColumn), delegate { return new PageColumn(); });
			RegisterCreateDelegate(typeof(RenderObjectList), delegate { return new RenderObjectList(); });
			RegisterCreateDelegate(typeof(C1DataBinding), delegate { return new C1DataBinding(); });
			RegisterCreateDelegate(typeof(Expression), delegate { return new Expression(); });
			RegisterCreateDelegate(typeof(Grouping), delegate { return new Grouping(); });
			RegisterCreateDelegate(typeof(Sorting), delegate { return new Sorting(); });
			RegisterCreateDelegate(typeof(SortExpression), delegate { return new SortExpression(); });
			RegisterCreateDelegate(typeof(C1DataSchema), delegate { return new C1DataSchema(); });
			RegisterCreateDelegate(typeof(DataSource), delegate { return new DataSource(); });
			RegisterCreateDelegate(typeof(DataSet), delegate { return new DataSet(); });
			RegisterCreateDelegate(typeof(DataSetField), delegate { return new DataSetField(); });
			RegisterCreateDelegate(typeof(Query), delegate { return new Query(); });
			RegisterCreateDelegate(typeof(QueryParameter), delegate { return new QueryParameter(); });
			RegisterCreateDelegate(typeof(IndexEntryOccurrence), delegate { return new IndexEntryOccurrence(); });
			RegisterCreateDelegate(typeof(List<IndexEntryOccurrence>), delegate { return new List<IndexEntryOccurrence>(); });
			RegisterCreateDelegate(typeof(List<IndexEntry>), delegate { return new List<IndexEntry>(); });
			RegisterCreateDelegate(typeof(RenderIndex), delegate { return new RenderIndex(); });
			RegisterCreateDelegate(typeof(RenderBarCode), delegate { return new RenderBarCode(); });
			RegisterCreateDelegate(typeof(RenderFragmentCollection), delegate { return new RenderFragmentCollection(); });
			RegisterCreateDelegate(typeof(RenderAreaFragment), delegate { return new RenderAreaFragment(); });
			RegisterCreateDelegate(typeof(RenderEmptyFragment), delegate { return new RenderEmptyFragment(); });
			RegisterCreateDelegate(typeof(RenderGraphicsFragment), delegate { return new RenderGraphicsFragment(); });
			RegisterCreateDelegate(typeof(RenderImageFragment), delegate { return new RenderImageFragment(); });
			RegisterCreateDelegate(typeof(RenderParagraphFragment), delegate { return new RenderParagraphFragment(); });
			RegisterCreateDelegate(typeof(RenderRichTextFragment), delegate { return new RenderRichTextFragment(); });
			RegisterCreateDelegate(typeof(RenderTextFragment), delegate { return new RenderTextFragment(); });
			RegisterCreateDelegate(typeof(RenderTocItemFragment), delegate { return new RenderTocItemFragment(); });
			RegisterCreateDelegate(typeof(RenderInputFragment), delegate { return new RenderInputFragment(); });
			RegisterCreateDelegate(typeof(RenderBarCodeFragment), delegate { return new RenderBarCodeFragment(); });
			RegisterCreateDelegate(typeof(RenderLineFragment), delegate { return new RenderLineFragment(); });
			RegisterCreateDelegate(typeof(RenderRectangleFragment), delegate { return new RenderRectangleFragment(); });
			RegisterCreateDelegate(typeof(RenderRoundRectangleFragment), delegate { return new RenderRoundRectangleFragment(); });
			RegisterCreateDelegate(typeof(RenderC1PrintableFragment), delegate { return new RenderC1PrintableFragment(); });
			RegisterCreateDelegate(typeof(RenderVerticalTextFragment), delegate { return new RenderVerticalTextFragment(); });
			RegisterCreateDelegate(typeof(RenderVerticalParagraphFragment), delegate { return new RenderVerticalParagraphFragment(); });
			RegisterCreateDelegate(typeof(Field), delegate { return new Field(); });
			RegisterCreateDelegate(typeof(Aggregate), delegate { return new Aggregate(); });
			RegisterCreateDelegate(typeof(RenderTableFragment), delegate { return new RenderTableFragment(); });
			RegisterCreateDelegate(typeof(EmbeddedFont), delegate { return new EmbeddedFont(); });
			RegisterCreateDelegate(typeof(EmbeddedFontCollection), delegate { return new EmbeddedFontCollection(); });
		}

		/// <summary>
		/// Gives each serializer type a short alias and a fixed id so streams can refer to it
		/// compactly; the ids 10001 to 10017 must stay stable, because stored documents refer to
		/// serializers by them.
		/// </summary>
		public NativeSerializer()
		{
			RegisterTypeAlias(typeof(StringCollectionSerializer), "StringCollectionSerializer", 10001);
			RegisterTypeAlias(typeof(VersionSerializer), "VersionSerializer", 10002);
			RegisterTypeAlias(typeof(FontSerializer), "FontSerializer", 10003);
			RegisterTypeAlias(typeof(SolidBrushSerializer), "SolidBrushSerializer", 10004);
			RegisterTypeAlias(typeof(HatchBrushSerializer), "HatchBrushSerializer", 10005);
			RegisterTypeAlias(typeof(BlendSerializer), "BlendSerializer", 10006);
			RegisterTypeAlias(typeof(ColorBlendSerializer), "ColorBlendSerializer", 10007);
			RegisterTypeAlias(typeof(LinearGradientBrushSerializer), "LinearGradientBrushSerializer", 10008);
			RegisterTypeAlias(typeof(PathGradientBrushSerializer), "PathGradientBrushSerializer", 10009);
			RegisterTypeAlias(typeof(TextureBrushSerializer), "TextureBrushSerializer", 10010);
			RegisterTypeAlias(typeof(ListSerializer), "ListSerializer", 10011);
			RegisterTypeAlias(typeof(ListRefsSerializer), "ListRefsSerializer", 10012);
			RegisterTypeAlias(typeof(ListItemsNoReferencedSerializer), "ListItemsNoReferencedSerializer", 10013);
			RegisterTypeAlias(typeof(OwnedCollectionBaseSerializer), "OwnedCollectionBaseSerializer", 10014);
			RegisterTypeAlias(typeof(OwnedCollectionBaseRefsSerializer), "OwnedCollectionBaseRefsSerializer", 10015);
            RegisterTypeAlias(typeof(OwnedCollectionBaseItemsNoReferencedSerializer), "OwnedCollectionBaseItemsNoReferencedSerializer", 10016);
            RegisterTypeAlias(typeof(CodeRangeSerializer), "CodeRangeSerialier", 10017);
		}

		/// <summary>
		/// Runs after the whole graph has been read: every reference id must by then have been
		/// bound to an object by AddRef, or reading fails with CannotResolveReference. Each queued
		/// setter gets the object, and the object is appended to each waiting list.
		/// OwnedCollectionBase lists go through AddWhenDeserialize instead of Add. Consumers
		/// registered after the value was known were served at once and never queued, so each one
		/// runs exactly once.
		/// </summary>
		private void FixupReferences()
		{
			foreach (RefInfo refInfo in _refByRefId.Values)
			{
				if (refInfo.Value == null)
					throw new Exception(Strings.NativeSerializer.CannotResolveReference);
				for (int i = 0; i < refInfo.SetMethods.Count; i++)
					refInfo.SetMethods[i](refInfo.Value);
				for (int i = 0; i < refInfo.Lists.Count; i++)
				{
					if (refInfo.Lists[i] is OwnedCollectionBase)
						((OwnedCollectionBase)refInfo.Lists[i]).AddWhenDeserialize(refInfo.Value);
					else
						refInfo.Lists[i].Add(refInfo.Value);
				}
			}
		}

		/// <summary>
		/// Serializers are singletons exposed by a static field named Instance, public or not; a
		/// missing or null field throws InvalidImplementationOfObjectSerializer, and a field of the
		/// wrong type fails the cast.
		/// </summary>
		private ObjectSerializerBase GetObjectSerializerInstance(Type objectSerializerType)
		{
			FieldInfo fieldInfo = objectSerializerType.GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public);
			if (fieldInfo == null)
				throw new Exception(string.Format(Strings.NativeSerializer.InvalidImplementationOfObjectSerializer, objectSerializerType.FullName));
			ObjectSerializerBase instance = (ObjectSerializerBase)fieldInfo.GetValue(null);
			if (instance == null)
				throw new Exception(string.Format(Strings.NativeSerializer.InvalidImplementationOfObjectSerializer, objectSerializerType.FullName));
			return instance;
		}

		/// <summary>
		/// Locked because the static maps can be filled from several serializer instances at once.
		/// </summary>
		private static string GetTypeNameInt(Type type)
		{
			lock (_typeNameByType)
			{
				string name;
				if (_typeNameByType.TryGetValue(type, out name))
					return name;
				// Types from the same assembly as C1PrintDocument are named with a different
				// GetTypeName flag than types from other assemblies; the result is cached either
				// way.
				if (type.Assembly == typeof(C1PrintDocument).Assembly)
				{
					name = GetTypeName(type, false);
				}
				else
				{
					name = GetTypeName(type, true);
				}
				_typeNameByType.Add(type, name);
				return name;
			}
		}

		/// <summary>
		/// Only the C1db format is supported; any other format throws before the writer is created,
		/// so the finally block has nothing to dispose.
		/// </summary>
		protected override void InternalSerialize(Stream stream, object o)
		{
			if (Format == C1DocumentFormatEnum.C1db)
			{
				_writer = new C1BinaryWriter(stream);
			}
			else
				throw new Exception(string.Format(Strings.SerializerBase.InvalidDocumentFormat, GetType(), Format));
			_writer.Serializer = this;
			try
			{
				// Reference ids restart for every call, so ids are unique only within one stream.
				_curRefId = 1;
				_refIdByObject.Clear();
				IC1FormatVersionProvider isFormatVersionProvider = o as IC1FormatVersionProvider;
				// The format version is null when the root object does not implement
				// IC1FormatVersionProvider; it is written first because InternalDeserialize reads
				// it before the main object.
				FormatVersion = isFormatVersionProvider != null ? isFormatVersionProvider.GetFormatVersion() : null;
				_writer.WriteObject(FormatVersion, false, false);
				_writer.WriteObject(o, true, true);
			}
			finally
			{
				// Clearing in finally keeps the next call, or a failed one, from reusing the
				// object-to-id map and its strong references.
				_refIdByObject.Clear();
				if (_writer != null)
				{
					_writer.Dispose();
					_writer = null;
				}
			}
		}

		/// <summary>
		/// Mirrors InternalSerialize: reads the format version, then the root object, which is
		/// filled into o when o is supplied and otherwise created from type or from the stored type
		/// name. Only after the whole stream is read can FixupReferences bind references to objects
		/// that appeared later in the stream.
		/// </summary>
		protected override object InternalDeserialize(Stream stream, object o, Type type)
		{
			if (Format == C1DocumentFormatEnum.C1db)
				_reader = new C1BinaryReader(stream);
			else
				throw new Exception(string.Format(Strings.SerializerBase.InvalidDocumentFormat, GetType(), Format));
			_reader.Serializer = this;
			try
			{
				_refByRefId.Clear();
				// The deserialize stack is cleared only at the start, not in finally, so after a
				// failure it keeps whatever was pushed until the next read.
				_deserializeStack.Clear();

				//read formatVersion
				FormatVersion = (C1FormatVersion)_reader.ReadObject(null, null, typeof(C1FormatVersion));

				//main object
				object newOrExistingObject = _reader.ReadObject(o, null, type);
				FixupReferences();
				return newOrExistingObject;
			}
			finally
			{
				_refByRefId.Clear();
				if (_reader != null)
				{
					_reader.Dispose();
					_reader = null;
				}
			}
		}

		/// <summary>
		/// Returns 0 when the type has no alias; the rest of the class treats id 0 as "look up by
		/// name instead".
		/// </summary>
		internal int GetTypeId(Type type)
		{
			TypeAlias alias = GetAliasByType(type);
			if (alias == null)
				return 0;
			return alias.Id;
		}

		/// <summary>
		/// When the reader has no target object, creates one by the exact Type if known, otherwise
		/// by stored name and id. For a freshly created object isValueType stays false, because the
		/// method returns before inspecting its type.
		/// </summary>
		internal void CheckObject(string typeName, int typeId, Type type, ref object o, out bool isValueType)
		{
			isValueType = false;
			if (o == null)
			{
				if (type == null)
					o = CreateObject(typeName, typeId);
				else
					o = CreateObject(type);
				return;
			}
			Type objType = o.GetType();
			isValueType = objType.IsValueType;
		}

		/// <summary>
		/// Keyed by exact type; a second registration for the same type throws.
		/// </summary>
		protected static void RegisterObjectSerializer(Type type, ObjectSerializerBase serializer)
		{
			lock (_objectSerializerByObjectType)
			{
				_objectSerializerByObjectType.Add(type, serializer);
			}
		}

		public static void RegisterCreateDelegate(Type type, CreateObjectDelegate method)
		{
			RegisterCreateDelegate(type, method, null);
		}

		/// <summary>
		/// Stores one ObjectInfo under both the type's computed name and the Type itself, so lookup
		/// by name during reading and by Type both reach the same factories.
		/// </summary>
		public static void RegisterCreateDelegate(Type type, CreateObjectDelegate method, CreateMagicObjectDelegate magicMethod)
		{
			ObjectInfo o = new ObjectInfo();
			o.CreateDelegate = method;
			o.CreateMagicDelegate = magicMethod;
			lock (_objectByTypeName)
			{
				_objectByTypeName.Add(GetTypeNameInt(type), o);
			}
			lock (_objectByType)
			{
				_objectByType.Add(type, o);
			}
		}

		/// <summary>
		/// Color always uses the shared converter from Serializer. For any other type, a converter
		/// that fails IsValidTypeConverter, or a lookup that throws, yields null, so callers must
		/// handle types without a usable converter.
		/// </summary>
		public static TypeConverter GetTypeConverter(Type type)
		{
			if (type == typeof(System.Drawing.Color))
			{
				return C1.FenleVel.Serialization.Serializer.s_ColorTypeConverter;
			}
			else
			{
				TypeConverter converter;
				try
				{
					converter = TypeDescriptor.GetConverter(type);
					if (IsValidTypeConverter(converter) == false)
						converter = null;
				}
				catch
				{
					converter = null;
				}
				return converter;
			}
		}

		/// <summary>
		/// Throws NullReferenceException for a null o; returns null when the exact runtime type has
		/// no custom serializer.
		/// </summary>
		public static ObjectSerializerBase GetObjectSerializer(object o)
		{
			ObjectSerializerBase serializer;
			if (_objectSerializerByObjectType.TryGetValue(o.GetType(), out serializer))
				return serializer;
			return null;
		}

		/// <summary>
		/// A zero id means the stream stored the serializer by name, which is resolved through
		/// alias or type search. A nonzero id is resolved through the alias table. Either way the
		/// singleton is cached under the key that was used, and an unresolvable key throws
		/// UnknownType.
		/// </summary>
		public ObjectSerializerBase GetObjectSerializer(string objectSerializerTypeName, int objectSerializerTypeId)
		{
			if (objectSerializerTypeId == 0)
			{
				lock (_objectSerializerByTypeName)
				{
					ObjectSerializerBase objectByName;
					if (_objectSerializerByTypeName.TryGetValue(objectSerializerTypeName, out objectByName))
						return objectByName;

					Type type = GetTypeByName(objectSerializerTypeName);
					if (type == null)
						throw new Exception(string.Format(Strings.NativeSerializer.UnknownType, objectSerializerTypeName));

					objectByName = GetObjectSerializerInstance(type);
					_objectSerializerByTypeName.Add(objectSerializerTypeName, objectByName);
					return objectByName;
				}
			}
			else
			{
				lock (_objectSerializerByTypeId)
				{
					ObjectSerializerBase objectById;
					if (_objectSerializerByTypeId.TryGetValue(objectSerializerTypeId, out objectById))
						return objectById;

					Type type = GetTypeById(objectSerializerTypeId);
					if (type == null)
						throw new Exception(string.Format(Strings.NativeSerializer.UnknownType, objectSerializerTypeId));

					objectById = GetObjectSerializerInstance(type);
					_objectSerializerByTypeId.Add(objectSerializerTypeId, objectById);
					return objectById;
				}
			}
		}

		/// <summary>
		/// Besides the base registration, links the alias and nonzero id to the type's factory
		/// entry when one already exists under its computed name; types without such an entry get
		/// no alias or id shortcut for creation here. Adding the same alias or id twice on one
		/// instance throws.
		/// </summary>
		public override void RegisterTypeAlias(Type type, string alias, int id)
		{
			base.RegisterTypeAlias(type, alias, id);
			string name = GetTypeNameInt(type);
			ObjectInfo objInfo;
			if (_objectByTypeName.TryGetValue(name, out objInfo))
			{
				_objectByAlias.Add(alias, objInfo);
				if (id != 0)
					_objectById.Add(id, objInfo);
			}
		}

		/// <summary>
		/// Prefers the short alias so the written stream uses the compact form; types without an
		/// alias fall back to the cached computed name.
		/// </summary>
		public string GetTypeName(Type type)
		{
			TypeAlias alias = GetAliasByType(type);
			if (alias != null)
				return alias.Alias;
			return GetTypeNameInt(type);
		}

		public string GetTypeName(object o)
		{
			return GetTypeName(o.GetType());
		}

		/// <summary>
		/// Alias lookup comes first, so an alias hides any type whose real name is the same string.
		/// </summary>
		public Type GetTypeByName(string typeName)
		{
			Type type = GetTypeByAlias(typeName);
			if (type == null)
				type = Utils.FindType(typeName);
			return type;
		}

		/// <summary>
		/// Only types registered with RegisterCreateDelegate can be created this way; even a
		/// subclass of a registered type fails with the NoParameterlessConstructor message, since
		/// the lookup is by exact Type.
		/// </summary>
		public object CreateObject(Type type)
		{
			ObjectInfo o;
			if (_objectByType.TryGetValue(type, out o))
			{
				if (o.CreateMagicDelegate != null)
				{
					string magic;
					if (TryGetMagicKey(type, out magic))
						return o.CreateMagicDelegate(magic);
				}
				return o.CreateDelegate();
			}
			throw new Exception(string.Format(Strings.NativeSerializer.NoParameterlessConstructor, type.Name));
		}

		/// <summary>
		/// Gate before the reflection fallback in CreateObject(string, int): a name from the stream
		/// is built only if it implements IC1NativeSerializable or derives from a type that has a
		/// registered factory. The scan is linear over all registered types.
		/// </summary>
		private static bool IsKnownType(Type type)
		{
			// Every self-serializing object is written with its type name (C1BinaryWriter.WriteObject).
			if (typeof(IC1NativeSerializable).IsAssignableFrom(type))
				return true;
			lock (_objectByType)
			{
				foreach (Type known in _objectByType.Keys)
					if (known.IsAssignableFrom(type))
						return true;
			}
			return false;
		}

		/// <summary>
		/// Lookup order is id, then alias, then the shared name table, then reflection. For
		/// example, a nonzero id found in _objectById wins; with id 0 and a name that has no alias,
		/// the name table is tried. A type found by reflection is cached there with only its
		/// constructor, so later reads of that name skip the IsKnownType check.
		/// </summary>
		public object CreateObject(string typeName, int typeId)
		{
			ObjectInfo o;
			if (typeId == 0 || !_objectById.TryGetValue(typeId, out o))
			{
				if (!_objectByAlias.TryGetValue(typeName, out o))
				{
					lock (_objectByTypeName)
					{
						if (!_objectByTypeName.TryGetValue(typeName, out o))
						{
							Type type = GetTypeByName(typeName);
							if (type == null)
								throw new Exception(string.Format(Strings.NativeSerializer.UnknownType, typeName));
							if (!IsKnownType(type))
								throw new Exception(string.Format(Strings.NativeSerializer.UnknownType, typeName));
							o = new ObjectInfo();
							// Non-public parameterless constructors are accepted as well, so types
							// can hide the constructor from public callers and still be
							// deserialized.
							o.ConstructorInfo = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Utils.EmptyTypeArray, null);

							if (o.ConstructorInfo == null)
								throw new Exception(string.Format(Strings.NativeSerializer.NoParameterlessConstructor, typeName));
							_objectByTypeName.Add(typeName, o);
						}
					}
				}
			}
			// The magic factory needs the concrete Type to ask for a key, so the type is resolved
			// again from the name or id that was read; without a key the plain factory is used.
			if (o.CreateMagicDelegate != null)
			{
				Type type;
				if (typeId == 0)
					type = GetTypeByName(typeName);
				else
					type = GetTypeById(typeId);
				string magic;
				if (TryGetMagicKey(type, out magic))
					return o.CreateMagicDelegate(magic);
			}
			if (o.CreateDelegate != null)
				return o.CreateDelegate();
			else
				return o.ConstructorInfo.Invoke(null);
		}

		/// <summary>Pushes a deserialized object onto a stack.</summary>
		/// <param name="o">The object to push onto the <see cref="DeserializeStack"/>. The value can be null.
		/// </param>
		public void PushDeserializedObject(object o)
		{
			// Readers must pair each push with a PopDeserializedObject, or CurrentObject and
			// ParentObject point at the wrong entries.
			_deserializeStack.Add(o);
		}

		/// <summary>Pops a deserialized object off a stack.</summary>
		public void PopDeserializedObject()
		{
			// Throws ArgumentOutOfRangeException when the stack is empty.
			_deserializeStack.RemoveAt(_deserializeStack.Count - 1);
		}

		/// <summary>
		/// Gives each shared object one id for the whole write, so later occurrences can be written
		/// as references; for example the first new object gets 2, the next 3, and a repeat returns
		/// its earlier id. A Style without children always gets 0 and is never recorded.
		/// </summary>
		public int GetRefId(object v)
		{
			if (v is Style && ((Style)v).ChildCount == 0)
				//The 0 indicates that the reference is not used, e.g. styles w/o children
				return 0;
			int refId;
			if (_refIdByObject.TryGetValue(v, out refId))
				return refId;
			_curRefId++;
			_refIdByObject.Add(v, _curRefId);
			return _curRefId;
		}

		/// <summary>
		/// Binds a read object to its id. An id of 0 or a null object is ignored, and binding the
		/// same id twice throws ReferenceAlreadyResolved. Consumers already waiting are not served
		/// here but in FixupReferences.
		/// </summary>
		public void AddRef(int refId, object v)
		{
			if (refId == 0)
				return;
			if (v == null)
				return;
			RefInfo refInfo;
			//first ref of this value
			if (!_refByRefId.TryGetValue(refId, out refInfo))
			{
				//first reference (which read)
				refInfo = new RefInfo();
				refInfo.RefId = refId;
				refInfo.Value = v;
				_refByRefId.Add(refId, refInfo);
			}
			else
			{
				if (refInfo.Value != null)
					throw new Exception(string.Format(Strings.NativeSerializer.ReferenceAlreadyResolved, refInfo.RefId));
				refInfo.Value = v;
			}
		}

		/// <summary>
		/// Registers a setter for a referenced object: it runs immediately if the object has
		/// already been read; otherwise it is queued for FixupReferences.
		/// </summary>
		public void AddRefMethod(int refId, SetReferencedObjectDelegate method)
		{
			RefInfo refInfo;
			//first ref of this value
			if (!_refByRefId.TryGetValue(refId, out refInfo))
			{
				//first reference (which read)
				refInfo = new RefInfo();
				refInfo.RefId = refId;
				refInfo.SetMethods.Add(method);
				_refByRefId.Add(refId, refInfo);
			}
			else
			{
				if (refInfo.Value != null)
					method(refInfo.Value);
				else
					refInfo.SetMethods.Add(method);
			}
		}

		/// <summary>
		/// Same as AddRefMethod but for list membership: the object is added at once when known,
		/// otherwise the list waits for FixupReferences. OwnedCollectionBase always receives it
		/// through AddWhenDeserialize.
		/// </summary>
		public void AddRefList(int refId, IList list)
		{
			RefInfo refInfo;
			//first ref of this value
			if (!_refByRefId.TryGetValue(refId, out refInfo))
			{
				//first reference (which read)
				refInfo = new RefInfo();
				refInfo.RefId = refId;
				refInfo.Lists.Add(list);
				_refByRefId.Add(refId, refInfo);
			}
			else
			{
				if (refInfo.Value != null)
				{
					if (list is OwnedCollectionBase)
						((OwnedCollectionBase)list).AddWhenDeserialize(refInfo.Value);
					else
						list.Add(refInfo.Value);
				}
				else
					refInfo.Lists.Add(list);
			}
		}

		/// <summary>
		/// Non-null only while InternalSerialize is running; it is disposed and set to null
		/// afterward.
		/// </summary>
		public C1WriterBase Writer
		{
			get { return _writer; }
		}

		/// <summary>
		/// Non-null only while InternalDeserialize is running.
		/// </summary>
		public C1ReaderBase Reader
		{
			get { return _reader; }
		}

		/// <summary>Returns the deserialized parent object.</summary>
		public object ParentObject
		{
			// Needs at least two entries on the stack; otherwise it throws
			// ArgumentOutOfRangeException.
			get { return _deserializeStack[_deserializeStack.Count - 2]; }
		}

		/// <summary>Returns the actual deserialized object.</summary>
		public object CurrentObject
		{
			get { return _deserializeStack[_deserializeStack.Count - 1]; }
		}

		/// <summary>Returns all deserialized objects.</summary>
		public List<object> DeserializeStack
		{
			get { return _deserializeStack; }
		}

		/// <summary>
		/// A factory entry holds either delegates from RegisterCreateDelegate or, for types found
		/// by reflection, only a parameterless constructor; CreateObject(string, int) prefers the
		/// delegates.
		/// </summary>
		private class ObjectInfo
		{
			public ConstructorInfo ConstructorInfo;
			public CreateObjectDelegate CreateDelegate;
			public CreateMagicObjectDelegate CreateMagicDelegate;
		}

		/// <summary>
		/// Value stays null until AddRef binds the object; until then SetMethods and Lists collect
		/// the consumers that FixupReferences will serve.
		/// </summary>
		private class RefInfo
		{
			public int RefId;

			public object Value;
			public List<SetReferencedObjectDelegate> SetMethods = new List<SetReferencedObjectDelegate>();
			public List<IList> Lists = new List<IList>();
		}
	}
}
