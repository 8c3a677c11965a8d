/*
 * Holds the text of error and log messages as compile-time constants, grouped in nested classes
 * named after the area that reports them, so a caller reaches a message by a path such as
 * Strings.Serializer.Errors.AliasAlreadyUsed. Messages with numbered placeholders are meant for
 * string.Format with arguments in placeholder order. Those without placeholders are used as they
 * stand. Because the members are const, their values are built into each calling site at compile
 * time.
 */
namespace C1.TalreNex
{
    internal sealed class Strings
    {
        /// <summary>
        /// Takes the rejected text as {0} and the target type as {1}; for example, "abc" and
        /// "Int32" give "String [abc] does not represent an instance of type [Int32]."
        /// </summary>
        public const string InvalidString = @"String [{0}] does not represent an instance of type [{1}].";

        /// <summary>
        /// Neither column message has placeholders. Width accepts auto or absolute units, while
        /// spacing accepts only absolute units.
        /// </summary>
        public sealed class PageColumnDef
        {
            public sealed class Errors
            {
                public const string InvalidWidth = @"The column's width should be specified as auto or in absolute units.";
                public const string InvalidSpacing = @"The column's spacing should be specified in absolute units.";
            }
        }

        public sealed class C1PageSettings
        {
            public sealed class Errors
            {
                /// <summary>
                /// {0} is the property name and {1} its current value, which cannot be expressed in
                /// hundredths of an inch.
                /// </summary>
                public const string InvalidUnits = @"Can't build PageSettings object from C1PageSettings, the [{0}] property specified as [{1}] and can't be converted in hundredths of an inch.";
                public const string InvalidSize = @"Size in C1PageSettings can't be specified as [{0}], it should be specified in absolute units.";
                /// <summary>
                /// The paper kind code is inserted bare, without the square brackets the other
                /// messages use.
                /// </summary>
                public const string InvalidPaperKind = @"Invalid PaperKind with code {0}.";
            }
        }

        /// <summary>
        /// This message and RenderToc.InvalidChild describe the same parent-child rule from the two
        /// sides; {0} is the rejected object.
        /// </summary>
        public sealed class RenderTocItem
        {
            public sealed class Errors
            {
                public const string InvalidParent = @"The [{0}] object can't be a parent for RenderTocItem. Only RenderToc can contains the RenderTocItem.";
            }
        }

        public sealed class RenderToc
        {
            public sealed class Errors
            {
                public const string InvalidChild = @"The [{0}] object can't be a child of RenderToc. Only RenderTocItem objects can be children for RenderToc.";
                /// <summary>
                /// {0} is the spacing value that was rejected because it is not in absolute units.
                /// </summary>
                public const string InvalidLineSpacing = @"Only absolute units can be specified as LevelSpacing, [{0}] can't be used.";
            }
        }

        public sealed class TabPosition
        {
            public sealed class Errors
            {
                /// <summary>
                /// No placeholders; a tab position must be an explicit value.
                /// </summary>
                public const string AutoPosition = @"The tab position can't be specified as auto.";
            }
        }

        public sealed class RenderInputBase
        {
            public sealed class Errors
            {
                /// <summary>
                /// No placeholders; the text covers RenderInputBase and every class derived from
                /// it.
                /// </summary>
                public const string SplittingNotSupported = @"RenderInputBase object and its descendants do not support splitting.";
            }
        }

        public sealed class EmbeddedFontCollection
        {
            public sealed class Errors
            {
                /// <summary>
                /// {0} is the font already present in the collection.
                /// </summary>
                public const string FontAlreadyExists = @"Font [{0}] already exists in the collection.";
            }
        }

        public sealed class RenderShapeBase
        {
            public sealed class Errors
            {
                /// <summary>
                /// No placeholders, so the message does not say which coordinate type was rejected.
                /// </summary>
                public const string InvalidTypeOfCoord = @"The coordinate of specified type is not supported.";
            }
        }

        /// <summary>
        /// Inside Strings, the unqualified name Dictionary refers to this nested class rather than
        /// System.Collections.Generic.Dictionary, so code added inside Strings must qualify the
        /// generic type.
        /// </summary>
        public sealed class Dictionary
        {
            public sealed class Errors
            {
                public const string NameAlreadyExists = @"DictionaryItem with name [{0}] already exists.";
            }
        }

        public sealed class DictionaryItem
        {
            public class Errors
            {
                /// <summary>
                /// Covers both null and empty names with one fixed text.
                /// </summary>
                public const string NameCantBeNullOrEmpty = @"Name of DictionaryItem can't be null or empty.";
            }
        }

        public sealed class Tag
        {
            public sealed class Errors
            {
                /// <summary>
                /// The constant is named Name, although it holds the whole error text for an empty
                /// tag name.
                /// </summary>
                public const string Name = @"Name of tag can't be null or empty.";
            }
        }

        public sealed class TagSys
        {
            public sealed class Errors
            {
                /// <summary>
                /// Both system-tag messages take the tag's name as {0}.
                /// </summary>
                public const string NameCantBeChanged = @"Name of system tag [{0}] cannot be changed.";
                public const string ValueCantBeChanged = @"Value of system tag [{0}] cannot be changed.";
            }
        }

        public sealed class OwnedCollection
        {
            public sealed class Errors
            {
                /// <summary>
                /// No placeholders; reports an item that belongs to another collection.
                /// </summary>
                public const string ItemAlreadyHasOwner = @"The added item already has the owner.";
                /// <summary>
                /// {0} is the offered item's type and {1} the base type the collection requires.
                /// </summary>
                public const string InvalidItemType = @"Item of type [{0}] can't be added to the collection, item must be derived from [{1}].";
                public const string ItemIsNotCloneable = @"Item of OwnedCollection does not support ICloneable interface.";
            }
        }

        public sealed class C1DBrush
        {
            public sealed class Errors
            {
                /// <summary>
                /// {0} is the brush type that was not recognised.
                /// </summary>
                public const string UnknownBrushType = @"Unknown type of brush: [{0}].";
            }
        }

        public sealed class LineDef
        {
            public sealed class Errors
            {
                /// <summary>
                /// {0} is the width value that is not in absolute units.
                /// </summary>
                public const string WidthNotAbs = @"Width of LineDef object defined as [{0}] but it must be specified in absolute units.";
            }
        }

        public sealed class TableVectorGroup
        {
            public sealed class Errors
            {
                /// <summary>
                /// The four table-group messages have no placeholders and differ only in which
                /// header or footer was already defined.
                /// </summary>
                public const string PageHeaderDefinedAlready = @"Page header already defined.";
                public const string PageFooterDefinedAlready = @"Page footer already defined.";
                public const string ColumnHeaderDefinedAlready = @"Column header already defined.";
                public const string ColumnFooterDefinedAlready = @"Column footer already defined.";
            }
        }

        public sealed class TableCell
        {
            public sealed class Errors
            {
                /// <summary>
                /// {0} is the rejected span; for example, 0 gives "Value [0] is incorrect for
                /// RenderCell.SpanCols property it can't be less than 1."
                /// </summary>
                public const string SpanCols = @"Value [{0}] is incorrect for RenderCell.SpanCols property it can't be less than 1.";
                public const string SpanRows = @"Value [{0}] is incorrect for RenderCell.SpanRows property it can't be less than 1.";
            }
        }

        public sealed class StyleCollection
        {
            public sealed class Errors
            {
                /// <summary>
                /// No placeholders; reported when a style collection has no owning object.
                /// </summary>
                public const string NoOwner = @"StyleCollection object has no owner.";
            }
        }

        public sealed class LengthExpCompiler
        {
            public sealed class Errors
            {
                /// <summary>
                /// Expression errors report a position: ParameterWithoutFunction takes only the
                /// position as {0}, while the operator and function messages take the token as {0}
                /// and its position as {1}.
                /// </summary>
                public const string InvalidExpression = @"Invalid expression.";
                public const string ParameterWithoutFunction = @"Parameter without function, position [{0}].";
                public const string UnknownOperation = @"Unknown operator [{0}], position [{1}].";
                public const string UnknownUnaryOperation = @"Unknown unary operator [{0}], position [{1}].";
                public const string UnknownFunction = @"Unknown function [{0}], position [{1}].";
                /// <summary>
                /// No placeholders, so an unbalanced bracket is reported without a position.
                /// </summary>
                public const string InvalidBrackets = @"Invalid brackets.";
            }
        }

        public sealed class RenderRichText
        {
            public sealed class Errors
            {
                /// <summary>
                /// No placeholders; explains why auto width is refused for rich text.
                /// </summary>
                public const string AutoWidthIsNotSupported = @"MS RichEdit control doesn't give an ability to support AutoWidth.";
            }
        }

        public sealed class Unit
        {
            public sealed class Errors
            {
                /// <summary>
                /// {0} is the length text that could not be read as a number.
                /// </summary>
                public const string ValueIsNotNumber = @"Length [{0}] cannot be represented as number.";
                public const string CantBuildUnitFromNull = @"Unit structure cannot be created from null.";
                /// <summary>
                /// {0} is the type of the object a Unit could not be built from; null has its own
                /// message just above.
                /// </summary>
                public const string CantBuildUnitFromType = @"Unit structure cannot be created from object of type [{0}].";
                public const string UnitIsNotAbs = @"Unit is not absolute.";
                /// <summary>
                /// The two pixel messages have no placeholders and differ only in the direction of
                /// conversion.
                /// </summary>
                public const string CantConvertToPixels = @"Cannot convert value to pixels.";
                public const string CantConvertFromPixels = @"Cannot convert value from pixels.";
            }
        }

        public sealed class LengthBase
        {
            public sealed class Errors
            {
                /// <summary>
                /// No placeholders; covers an empty input string for any length kind.
                /// </summary>
                public const string EmptyString = @"LengthBase cannot be created from the empty string.";
                public const string ParseLengthAbsInvalidString = @"LengthAbs cannot be created from the [{0}].";
                /// <summary>
                /// {0} is the whole input text and {1} the unit part that was not supported.
                /// </summary>
                public const string ParseLengthAbsUnsupportedUnits = @"LengthAbs cannot be created from the [{0}], unsupported units [{1}].";
                public const string ParseLengthRefInvalidString = @"LengthRef cannot be created from string: [{0}].";
                /// <summary>
                /// {0} is the expression text and {1} the error text from parsing it.
                /// </summary>
                public const string ParseLengthExpInvalidString = @"LengthExp cannot be created from string: [{0}]. Error: [{1}].";
            }
        }

        public sealed class Utils
        {
            public sealed class Errors
            {
                /// <summary>
                /// The two Default messages have no placeholders and cover both directions of
                /// conversion with twips.
                /// </summary>
                public const string DefaultToTwips = @"UnitTypeEnum.Default cannot be converted to twips.";
                public const string TwipsToDefault = @"Twips cannot be converted to UnitTypeEnum.Default.";
                /// <summary>
                /// The three remaining Utils messages each take the offending unit as {0}.
                /// </summary>
                public const string UnsupportedUnits = @"Unsupported unit of measurement: [{0}].";
                public const string UnitTypeEnumToGraphicsUnit = @"[{0}] cannot be converted to GraphicsUnit.";
                public const string GraphicsUnitToUnitTypeEnum = @"[{0}] cannot be converted to UnitTypeEnum.";
            }
        }

        public sealed class C1PrintDocument
        {
            public sealed class Errors
            {
                /// <summary>
                /// No placeholders; lists the four creation properties by name.
                /// </summary>
                public const string CreationPropertyCanNotBeChanged = @"CreationDpi, CreationPrinterName, CreationDevice, CreationGraphics properties cannot be changed during generating of the document.";
                public const string InvalidDpi = @"Invalid dpi - [{0}].";
                public const string InvalidC1DBFormat = @"File is not a valid C1DB file.";
                /// <summary>
                /// These two are not verbatim strings, so "\r" here is a real carriage return used
                /// as the only line break; DeserializeError1 takes the error text as {0}.
                /// </summary>
                public const string DeserializeError1 = "Could not load document:\r{0}";
                /// <summary>
                /// {0} is the error text, {1} the version stored in the document and {2} the
                /// minimum version needed to load it.
                /// </summary>
                public const string DeserializeError2 = "Could not load document:\r{0}\r(c1d version: {1}). A newer version of C1.PrintDocument assembly is required ({2} or later). Please check GrapeCity site (http://www.vendor.example/en/products/) for updates.";
                /// <summary>
                /// {0} is the dpi value for which no Graphics could be created.
                /// </summary>
                public const string CreationGraphicsNotFound = @"Unable to create the Graphics for dpi - [{0}].";
                public const string DefaultCantBeDefaultUnit = @"UnitTypeEnum.Default can't be specified as DefaultUnit for C1PrintDocument";
                public const string TagPrefixString = @"String identifying the start or end of tag can't be null or empty.";
                public const string TagEscapeString = @"The tag escape string cannot be empty.";
                /// <summary>
                /// Both printer messages take the printer name as {0}.
                /// </summary>
                public const string PrinterIsInvalid = @"The printer [{0}] cannot be used.";
                public const string PrinterCantBeUsedAsMeasurementDevice = @"Printer [{0}] cannot be used as measurement device.";
                /// <summary>
                /// The three format messages have no placeholders and differ only in the format
                /// named.
                /// </summary>
                public const string InvalidC1DFormat = @"File is not a valid C1D file.";
                public const string InvalidC1DXFormat = @"File is not a valid C1DX file.";
            }
        }

        public sealed class RenderObjectCollection
        {
            public sealed class Errors
            {
                /// <summary>
                /// {0} is the duplicate render object name.
                /// </summary>
                public const string NameAlreadyExists = @"Render object with name [{0}] already exists.";
            }
        }

        public sealed class RenderObject
        {
            public sealed class Errors
            {
                /// <summary>
                /// {0} is the coordinate expression that contains auto.
                /// </summary>
                public const string InvalidCoordWithAuto = @"[{0}] cannot be used as a coordinate of an object because it uses 'auto' in the expression.";
                /// <summary>
                /// The two KeepTogether messages have no placeholders.
                /// </summary>
                public const string CantBeKeepTogetherWithSelf = @"KeepTogether property cannot be set to the current object.";
                public const string KeepTogetherObjectsShouldHaveSameParent = @"Object assigned to KeepTogether property must have the same parent as the current object.";
            }
        }

        public sealed class RenderArea
        {
            public sealed class Errors
            {
                /// <summary>
                /// No placeholders; the header of a RenderArea must be one of its children.
                /// </summary>
                public const string OnlyChildCanBeHeader = @"Only child object of RenderArea can be specified as its header.";
            }
        }

        /// <summary>
        /// Declared static, unlike the sealed groups above; either way, its members are reached
        /// only through the type name.
        /// </summary>
        public static class NamedCollection
        {
            public static class Errors
            {
                /// <summary>
                /// {0} is the duplicate item name.
                /// </summary>
                public const string NameAlreadyExists = @"Item with name [{0}] already exists.";
            }
        }

        public static class Serializer
        {
            public sealed class Errors
            {
                /// <summary>
                /// {0} is the object's text, {1} its type and {2} its reference.
                /// </summary>
                public const string ObjectAlreadyAddedToReferences = @"Object [{0} Type: {1}] with reference [{2}] already exists in the dictionary, possible same object serialized from different places.";
                /// <summary>
                /// These two take the inner error text as {0}, after a CR LF line break.
                /// </summary>
                public const string SerializeError = "Error during serialization:\r\n{0}";
                public const string DeserializeError = "Error during deserialization:\r\n{0}";
                public const string RelationshipWithoutId = @"Relationship in [{0}] has no [Id] attribute.";
                /// <summary>
                /// Placeholders appear out of order: the target {1} is printed before the container
                /// {0}.
                /// </summary>
                public const string RelationshipCantBeResolved = @"Target [{1}] of relationship in [{0}] is not found.";
                public const string RelationshipWithoutTarget = @"Relationship in [{0}] has no [Target] attribute.";
                public const string RelationshipHasInvalidId = @"Relationship in [{0}] has invalid [Id] attribute (not a number).";
                /// <summary>
                /// {0} is the part and {1} the relationships that point to it.
                /// </summary>
                public const string PartForRelationshipsNotFound = @"Part [{0}] for relationships [{1}] is not found.";
                public const string PackageRelationshipsNotFound = @"Package's relationships [{0}] is not found.";
                public const string PackageCanContainsOnlyOneRelationship = @"Package can contains only one relationship.";
                /// <summary>
                /// Several messages below end with a line break and then the XML position text,
                /// which XmlPositionMask can produce.
                /// </summary>
                public const string CantCreateElementItsTypeUnknown = "Can't create an element [{0}] its type is unknown, XML stream position:\r\n{1}";
                /// <summary>
                /// Aliases.RegisterTypeAlias passes the alias and the type. TypeAlreadyAliased has
                /// the same text, so a taken alias and an already aliased type give identical
                /// messages.
                /// </summary>
                public const string AliasAlreadyUsed = @"Alias [{0}] cannot be used for type [{1}], this type already has registered alias.";
                public const string IdAlreadyUsed = @"Id [{0}] cannot be used for type [{1}], id is already used.";
                public const string TypeAlreadyAliased = @"Alias [{0}] cannot be used for type [{1}], this type already has registered alias.";
                /// <summary>
                /// {0} is the type with more than one parent-reference member.
                /// </summary>
                public const string ParentReference = @"Type [{0}] has more than one field or property with C1ParentReferenceAttribute attribute.";
                /// <summary>
                /// No placeholders, unlike NativeSerializer.NoParameterlessConstructor, which names
                /// the type.
                /// </summary>
                public const string Constructor = @"Type has no parameterless constructor.";
                public const string InvalidContent = "Invalid XML content, XML stream position:\r\n{0}";
                /// <summary>
                /// {0} is the attribute, {1} the property and {2} its declaring type.
                /// </summary>
                public const string InadmissibleAttribute = @"Inadmissible attribute [{0}] for property [{1}] of type [{2}].";
                public const string TypeNameForAttribute = @"Property or field [{0}] of type [{1}] is an attribute, it can't has the TypeSerialization.";
                /// <summary>
                /// {0} is the XML position and {1} the type attribute value, which are printed in
                /// reverse order.
                /// </summary>
                public const string TypeAttributeResolving = "Element has a [type] attribute but its type can't be resolved, value of [type] attribute: [{1}], XML stream position:\r\n{0}";
                public const string InvalidTypeAttribute = "Invalid type specified in [type] attribute, value of [type] attribute: [{1}], XML stream position:\r\n{0}";
                /// <summary>
                /// {0} is the attribute or element name, {1} the target type and {2} the XML
                /// position.
                /// </summary>
                public const string UnknownAttribute = "Unknown attribute [{0}] for type [{1}], XML stream position:\r\n{2}";
                public const string UnknownElement = "Unknown element [{0}] for type [{1}], XML stream position:\r\n{2}";
                public const string DeserializeAttributeGetTypeConverter = "Can't get the TypeConverter during deserialize the attribute [{0}] of type [{1}], XML stream position:\r\n{1}";
                /// <summary>
                /// Takes five arguments: the attribute name, its value, the type, the XML position
                /// and the exception message.
                /// </summary>
                public const string DeserializeAttributeInvokeTypeConverter = "Exception during invoke TypeConverter attribute: [{0}], attribute's value: [{1}], type: [{2}], XML stream position:\r\n{3}\r\nException message: {4}";
                /// <summary>
                /// {0} is the line number, {1} the position on the line and {2} the local name of
                /// the current node.
                /// </summary>
                public const string XmlPositionMask = @"LineNumber: [{0}], LinePosition: [{1}], LocalName: [{2}]";
                public const string DeserializeElementTextGetTypeConverter = "Can't get the TypeConverter during deserialize the text of element [{0}] of type [{1}], XML stream position:\r\n{1}";
                public const string DeserializeElementTextInvokeTypeConverter = "Exception during invoke TypeConverter element: [{0}], attribute's value: [{1}], type: [{2}], XML stream position:\r\n{3}\r\nException message: {4}";
                /// <summary>
                /// Both content messages take the member and its type first; the last argument is
                /// an XML position here and a part name in the InPart version.
                /// </summary>
                public const string ContentProperty = "Property or field [{0}] of type [{1}] is serialized by content but it is null, XML stream position:\r\n{2}";
                public const string ContentPropertyInPart = "Property or field [{0}] of type [{1}] is serialized by content but it is null, Part:\r\n{2}";
                /// <summary>
                /// The reference messages that follow describe invalid combinations: both reference
                /// attributes on one member, reference destinations on attributes, references in
                /// arrays and references on value types.
                /// </summary>
                public const string ReferenceAttributes = @"Property or field [{0}] of type [{1}] has both attributes C1ReferenceAttribute and C1ReferenceDestAttribute, it is an error.";
                public const string ReferenceDest = @"Property or field [{0}] of type [{1}] is serialized as attribute it can't has a C1ReferenceDestAttribute attribute.";
                public const string ReferenceInArray = @"Property or field [{0}] of type [{1}] is an array, it can't has the C1ReferenceAttribute attribute.";
                /// <summary>
                /// {0} is the reference code, {1} the property and {2} the object being filled.
                /// </summary>
                public const string ResolveReference = @"Can not resolve reference with code [{0}] while setting property [{1}] of object [{2}].";
                /// <summary>
                /// {0} is the reference code and {1} the list that was receiving the object.
                /// </summary>
                public const string ResolveReference2 = @"Can not resolve reference with code [{0}] while add object to the [{1}] list.";
                public const string ReferenceValueType = @"Property of field [{0}] of type [{1}] is a value type it can't has the C1ReferenceAttribute and C1ReferenceDestAttribute attributes.";
                /// <summary>
                /// {0} is the attribute and {1} its type.
                /// </summary>
                public const string AttributeCantBeSerializedInDifferentPart = @"Attribute [{0}] of type [{1}] can't be serialized in different part.";
            }
            public static class Log
            {
                /// <summary>
                /// The three masks give the current object with growing detail: nothing, type only,
                /// then ToString() text plus type.
                /// </summary>
                public const string ObjTextMask1 = @"Current object: Not available";
                public const string ObjTextMask2 = @"Current object: Type: [{0}]";
                public const string ObjTextMask3 = @"Current object: ToString(): [{0}] Type: [{1}]";

                /// <summary>
                /// In each deserializing log message, the last placeholder is printed in
                /// parentheses after the main text.
                /// </summary>
                public const string DeserializingObject = @"Deserializing object xml node: [{0}] ({1}).";
                public const string DeserializingProcessAttribute = @"Processing attribute [{0}] ({1}).";
                public const string DeserializingArrayItem = @"Deserializing array item index [{0}] ({1}).";
                public const string DeserializingCollectionItem = @"Deserializing collection item with index [{0}], current xml node [{1}] ({2}).";
                public const string DeserializingProperty = @"Deserializing property [{0}], current xml node [{1}] ({2}).";
                /// <summary>
                /// No placeholders; logged when a null is written.
                /// </summary>
                public const string SerializingNullObject = @"Serializing NULL.";
                /// <summary>
                /// {0} is the object's ToString() text and {1} its type.
                /// </summary>
                public const string SerializingObject = @"Serializing object, ToString(): [{0}], type: [{1}].";
                public const string SerializingCollectionItem = @"Serializing collection item, index: [{0}].";
                public const string SerializingAttribute = @"Serializing attribute: [{0}].";
                public const string SerializingElement = @"Serializing element: [{0}].";
            }
        }

        /// <summary>
        /// These messages sit directly in the class, with no nested Errors class.
        /// </summary>
        public static class NativeSerializer
        {
            public const string ReferenceAlreadyResolved = @"Reference [{0}] already resolved.";
            public const string CannotResolveReference = @"Reference can not be resolved.";
            public const string CannotSerializeObject = @"Cannot serialize object of type [{0}].";
            public const string NoParameterlessConstructor = @"Type [{0}] has no parameterless constructor.";
            /// <summary>
            /// {0} is the expected property id and {1} the id read from the stream.
            /// </summary>
            public const string InvalidPropId = @"Invalid property ID expected: [{0}], readed: [{1}].";
            public const string UnknownPropertyType = @"Unknow type of property [{0}].";
            /// <summary>
            /// {0} is the object serializer whose implementation was rejected.
            /// </summary>
            public const string InvalidImplementationOfObjectSerializer = @"ObjectSerializer [{0}] has invalid implementation.";
            /// <summary>
            /// {0} is the type name that could not be found.
            /// </summary>
            public const string UnknownType = @"Can not find type [{0}].";
            /// <summary>
            /// No placeholders; reports input that is not in the expected stream layout.
            /// </summary>
            public const string InvalidStreamFormat = @"Invalid stream format.";
        }

        public static class PageLayout
        {
            public static class Errors
            {
                /// <summary>
                /// No placeholders; an object can be added to a document only once.
                /// </summary>
                public const string ObjectAlreadyAddedToDocument = @"Object already added to the document.";
            }
        }

        /// <summary>
        /// Inside Strings, this nested class hides the SerializerBase serializer class, so code
        /// here must use the namespace-qualified name to reach the serializer.
        /// </summary>
        public static class SerializerBase
        {
            /// <summary>
            /// {0} is the component and {1} the document format it does not support.
            /// </summary>
            public const string InvalidDocumentFormat = @"[{0}] does not support [{1}] document format.";
        }

        public static class Style
        {
            public static class Errors
            {
                /// <summary>
                /// No placeholders; the valid range, 0 to 100, is written into the text.
                /// </summary>
                public const string Transparency = @"Transparency shoule be between 0 and 100.";
                /// <summary>
                /// The four messages below each take the value that was not in absolute units as
                /// {0}.
                /// </summary>
                public const string RadiusNotAbs = @"RadiusX or RadiusY defined as [{0}] but it must be specified in absolute units.";
                public const string DistanceNotAbs = @"Shadow.Distance defined as [{0}] but it must be specified in absolute units.";
                public const string OffsetNotAbs = @"Spacing or Padding defined as [{0}] but it must be specified in absolute units.";
                public const string CharSpacingNotAbs = @"CharSpacing defined as [{0}] but it must be specified in absolute units.";
            }
        }
    }
}
