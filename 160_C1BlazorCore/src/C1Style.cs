/*
 * Keeps a set of CSS declarations as a map from property name to a list of values. Each value
 * holds its text and a typed object parsed from that text on the first typed read. Typed
 * properties read through GetAttributeValue with a parser and write through SetAttributeValue with
 * a formatter, while the string indexer and Parse store raw text only, so parsing waits until a
 * typed getter asks for it. Writing a value whose text is null removes the declaration, and
 * AllowRepeatedAttributes decides whether a write replaces the list or appends to it. ToString
 * writes every stored value as name:value; pairs, Merge and Clone copy the map, Equals compares
 * the stored text per name, and private helpers convert thickness and corner-radius shorthand to
 * and from pixel values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Represents styles of HTML elements.
    /// </summary>
    public partial class C1Style : ICloneable
    {
        /// <summary>
        /// Keys are names exactly as written: Parse lowercases them, the indexer does not. An entry
        /// is created on the first write with non-null text and removed when null text is written,
        /// so every list SetAttributeValue leaves behind holds at least one value, in write order.
        /// </summary>
        private Dictionary<string, List<AttributeValue>> _attributes = new Dictionary<string, List<AttributeValue>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Style" /> class.
        /// </summary>
        public C1Style()
        {
        }

        internal C1Style(Type targetType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Style" /> class.
        /// </summary>
        /// <param name="style">The style.</param>
        public C1Style(C1Style style)
        {
            // Copies every declaration of style into the new instance, and a null or empty style
            // gives an empty one; AllowRepeatedAttributes is not copied and stays false.
            Merge(style);
        }

        /// <summary>
        /// Display.
        /// </summary>
        public C1StyleDisplay? Display
        {
            get
            {
                // The parser runs only when the stored entry has no cached object, such as after
                // the text was set through the indexer or Parse, and a non-null result is cached
                // for later reads.
                return GetAttributeValue("display", C1StyleDisplayEx.Parse);
            }
            set
            {
                // The enum helper turns the value into CSS text, and text of null removes the
                // display declaration.
                SetAttributeValue("display", value, C1StyleDisplayEx.ToString);
            }
        }

        /// <summary>
        /// Position.
        /// </summary>
        public C1StylePosition? Position
        {
            get
            {
                return GetAttributeValue("position", C1StylePositionEx.Parse);
            }
            set
            {
                SetAttributeValue("position", value, C1StylePositionEx.ToString);
            }
        }

        /// <summary>
        /// Top.
        /// </summary>
        public C1StyleLength? Top
        {
            get
            {
                // A length set through this property comes back from the cache, while text set
                // through the indexer is parsed with C1StyleLength.Parse on the first read.
                return GetAttributeValue("top", C1StyleLength.Parse);
            }
            set
            {
                // The default formatter is used, so assigning null removes top and any other
                // length is stored as its ToString text.
                SetAttributeValue("top", value);
            }
        }

        /// <summary>
        /// Left.
        /// </summary>
        public C1StyleLength? Left
        {
            get
            {
                return GetAttributeValue("left", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("left", value);
            }
        }

        /// <summary>
        /// Bottom.
        /// </summary>
        public C1StyleLength? Bottom
        {
            get
            {
                return GetAttributeValue("bottom", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("bottom", value);
            }
        }

        /// <summary>
        /// Right.
        /// </summary>
        public C1StyleLength? Right
        {
            get
            {
                return GetAttributeValue("right", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("right", value);
            }
        }

        /// <summary>
        /// Minimum width.
        /// </summary>
        public C1StyleLength? MinWidth
        {
            get
            {
                return GetAttributeValue("min-width", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("min-width", value);
            }
        }

        /// <summary>
        /// Width.
        /// </summary>
        public C1StyleLength? Width
        {
            get
            {
                return GetAttributeValue("width", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("width", value);
            }
        }

        /// <summary>
        /// Maximum width.
        /// </summary>
        public C1StyleLength? MaxWidth
        {
            get
            {
                return GetAttributeValue("max-width", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("max-width", value);
            }
        }

        /// <summary>
        /// Minimum height.
        /// </summary>
        public C1StyleLength? MinHeight
        {
            get
            {
                return GetAttributeValue("min-height", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("min-height", value);
            }
        }

        /// <summary>
        /// Height.
        /// </summary>
        public C1StyleLength? Height
        {
            get
            {
                return GetAttributeValue("height", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("height", value);
            }
        }

        /// <summary>
        /// Maximum height.
        /// </summary>
        public C1StyleLength? MaxHeight
        {
            get
            {
                return GetAttributeValue("max-height", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("max-height", value);
            }
        }

        /// <summary>
        /// Line height.
        /// </summary>
        public C1StyleLength? LineHeight
        {
            get
            {
                return GetAttributeValue("line-height", C1StyleLength.Parse);
            }
            set
            {
                SetAttributeValue("line-height", value);
            }
        }

        /// <summary>
        /// Vertical alignment.
        /// </summary>
        public C1StyleVerticalAlign? VerticalAlign
        {
            get
            {
                return GetAttributeValue("vertical-align", C1StyleVerticalAlignEx.Parse);
            }
            set
            {
                SetAttributeValue("vertical-align", value, C1StyleVerticalAlignEx.ToString);
            }
        }

        /// <summary>
        /// Margin.
        /// </summary>
        public C1Thickness? Margin
        {
            get
            {
                // ParseThickness returns null for text it cannot map, such as a non-pixel unit or
                // more than four values; the getter then tries the next stored value or returns
                // null, and because nothing is cached it parses again on every read.
                return GetAttributeValue("margin", ParseThickness);
            }
            set
            {
                // Calls the nullable overload of ToThicknessString, which returns null for a null
                // margin so the declaration is removed, and otherwise writes pixel lengths.
                SetAttributeValue("margin", value, v => ToThicknessString(v));
            }
        }

        /// <summary>
        /// Padding.
        /// </summary>
        public C1Thickness? Padding
        {
            get
            {
                return GetAttributeValue("padding", ParseThickness);
            }
            set
            {
                SetAttributeValue("padding", value, v => ToThicknessString(v));
            }
        }

        /// <summary>
        /// Font Size.
        /// </summary>
        public C1StyleFontSize? FontSize
        {
            get
            {
                return GetAttributeValue("font-size", C1StyleFontSize.Parse);
            }
            set
            {
                SetAttributeValue("font-size", value);
            }
        }

        /// <summary>
        /// Font Family.
        /// </summary>
        public string FontFamily
        {
            get
            {
                // Reads with an identity parser, so the cached object is the stored text itself.
                return GetAttributeValue("font-family");
            }
            set
            {
                // The string is stored as written, with no checks or quoting, and null removes
                // font-family.
                SetAttributeValue("font-family", value);
            }
        }

        /// <summary>
        /// Font Weight.
        /// </summary>
        public C1StyleFontWeight? FontWeight
        {
            get
            {
                return GetAttributeValue("font-weight", C1StyleFontWeightEx.Parse);
            }
            set
            {
                SetAttributeValue("font-weight", value);
            }
        }

        /// <summary>
        /// Font Style.
        /// </summary>
        public C1StyleFontStyle? FontStyle
        {
            get
            {
                return GetAttributeValue("font-style", C1StyleFontStyleEx.Parse);
            }
            set
            {
                SetAttributeValue("font-style", value);
            }
        }

        /// <summary>
        /// Justify Content.
        /// </summary>
        public C1StyleJustifyContent? JustifyContent
        {
            get
            {
                return GetAttributeValue("justify-content", C1StyleJustifyContentEx.Parse);
            }
            set
            {
                SetAttributeValue("justify-content", value, C1StyleJustifyContentEx.ToString);
            }
        }

        /// <summary>
        /// Align Items.
        /// </summary>
        public C1StyleAlignItems? AlignItems
        {
            get
            {
                return GetAttributeValue("align-items", C1StyleAlignItemsEx.Parse);
            }
            set
            {
                SetAttributeValue("align-items", value, C1StyleAlignItemsEx.ToString);
            }
        }

        /// <summary>
        /// Text Align.
        /// </summary>
        public C1StyleTextAlign? TextAlign
        {
            get
            {
                return GetAttributeValue("text-align", C1StyleTextAlignEx.Parse);
            }
            set
            {
                SetAttributeValue("text-align", value, C1StyleTextAlignEx.ToString);
            }
        }

        /// <summary>
        /// Background Color.
        /// </summary>
        public C1Color BackgroundColor
        {
            get
            {
                return GetAttributeValue("background-color", C1Color.Parse);
            }
            set
            {
                SetAttributeValue("background-color", value);
            }
        }

        /// <summary>
        /// Background Image.
        /// </summary>
        public C1StyleBackgroundImage BackgroundImage
        {
            get
            {
                return GetAttributeValue("background-image", C1StyleBackgroundImage.Parse);
            }
            set
            {
                SetAttributeValue("background-image", value);
            }
        }

        /// <summary>
        /// Color.
        /// </summary>
        public C1Color Color
        {
            get
            {
                return GetAttributeValue("color", C1Color.Parse);
            }
            set
            {
                SetAttributeValue("color", value);
            }
        }

        /// <summary>
        /// Border Color.
        /// </summary>
        public C1Color BorderColor
        {
            get
            {
                return GetAttributeValue("border-color", C1Color.Parse);
            }
            set
            {
                SetAttributeValue("border-color", value);
            }
        }

        /// <summary>
        /// Border Width.
        /// </summary>
        public C1Thickness? BorderWidth
        {
            get
            {
                return GetAttributeValue("border-width", ParseThickness);
            }
            set
            {
                SetAttributeValue("border-width", value, v => ToThicknessString(v));
            }
        }

        /// <summary>
        /// Left border width.
        /// </summary>
        public C1Thickness? BorderLeftWidth
        {
            get
            {
                return GetAttributeValue("border-left-width", ParseThickness);
            }
            set
            {
                SetAttributeValue("border-left-width", value, v => ToThicknessString(v));
            }
        }

        /// <summary>
        /// Right border width.
        /// </summary>
        public C1Thickness? BorderRightWidth
        {
            get
            {
                return GetAttributeValue("border-right-width", ParseThickness);
            }
            set
            {
                SetAttributeValue("border-right-width", value, v => ToThicknessString(v));
            }
        }

        /// <summary>
        /// Top border width.
        /// </summary>
        public C1Thickness? BorderTopWidth
        {
            get
            {
                return GetAttributeValue("border-top-width", ParseThickness);
            }
            set
            {
                SetAttributeValue("border-top-width", value, v => ToThicknessString(v));
            }
        }

        /// <summary>
        /// Bottom border width.
        /// </summary>
        public C1Thickness? BorderBottomWidth
        {
            get
            {
                return GetAttributeValue("border-bottom-width", ParseThickness);
            }
            set
            {
                SetAttributeValue("border-bottom-width", value, v => ToThicknessString(v));
            }
        }

        /// <summary>
        /// Border Radius.
        /// </summary>
        public C1CornerRadius? BorderRadius
        {
            get
            {
                // ParseCornerRadius throws ArgumentException when one side of the slash holds no
                // usable length or more than four, so a malformed border-radius makes this getter
                // throw rather than return null.
                return GetAttributeValue("border-radius", ParseCornerRadius);
            }
            set
            {
                // Written as horizontal radii only when the corners are circular, otherwise with a
                // slash separating horizontal from vertical radii; null removes the declaration.
                SetAttributeValue("border-radius", value, v => ToCornerRadiusString(v));
            }
        }

        /// <summary>
        /// Border Style.
        /// </summary>
        public C1StyleBorderStyle? BorderStyle
        {
            get
            {
                return GetAttributeValue("border-style", C1StyleBorderStyleEx.Parse);
            }
            set
            {
                SetAttributeValue("border-style", value, C1StyleBorderStyleEx.ToString);
            }
        }

        /// <summary>
        /// Left border style.
        /// </summary>
        public C1StyleBorderStyle? BorderLeftStyle
        {
            get
            {
                return GetAttributeValue("border-left-style", C1StyleBorderStyleEx.Parse);
            }
            set
            {
                SetAttributeValue("border-left-style", value, C1StyleBorderStyleEx.ToString);
            }
        }

        /// <summary>
        /// Right border style.
        /// </summary>
        public C1StyleBorderStyle? BorderRightStyle
        {
            get
            {
                return GetAttributeValue("border-right-style", C1StyleBorderStyleEx.Parse);
            }
            set
            {
                SetAttributeValue("border-right-style", value, C1StyleBorderStyleEx.ToString);
            }
        }

        /// <summary>
        /// Top border style.
        /// </summary>
        public C1StyleBorderStyle? BorderTopStyle
        {
            get
            {
                return GetAttributeValue("border-top-style", C1StyleBorderStyleEx.Parse);
            }
            set
            {
                SetAttributeValue("border-top-style", value, C1StyleBorderStyleEx.ToString);
            }
        }

        /// <summary>
        /// Bottom border style.
        /// </summary>
        public C1StyleBorderStyle? BorderBottomStyle
        {
            get
            {
                return GetAttributeValue("border-bottom-style", C1StyleBorderStyleEx.Parse);
            }
            set
            {
                SetAttributeValue("border-bottom-style", value, C1StyleBorderStyleEx.ToString);
            }
        }


        /// <summary>
        /// Stroke width.
        /// </summary>
        public double? StrokeWidth
        {
            get
            {
                // Parsing with the invariant culture means text written as 1.5 reads back as 1.5
                // even where the current culture uses a decimal comma; text that is not a number
                // makes the getter throw.
                return GetAttributeValue<double?>("stroke-width", s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
            }
            set
            {
                // Formatting with the same invariant culture keeps the stored text readable by the
                // getter, and a null width formats to null and removes stroke-width.
                SetAttributeValue("stroke-width", value, o => o?.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Stroke.
        /// </summary>
        public C1Color Stroke
        {
            get
            {
                return GetAttributeValue("stroke", C1Color.Parse);
            }
            set
            {
                SetAttributeValue("stroke", value);
            }
        }

        // https://developer.mozilla.org/en-US/docs/Web/CSS/grid-template-rows
        /// <summary>
        /// Grid Template Rows.
        /// </summary>
        public string GridTemplateRows
        {
            get
            {
                // Grid track lists go in and out as raw text, with no parsing or checks.
                return GetAttributeValue("grid-template-rows");
            }
            set
            {
                SetAttributeValue("grid-template-rows", value);
            }
        }

        // https://developer.mozilla.org/en-US/docs/Web/CSS/grid-template-columns
        /// <summary>
        /// Grid Template Columns.
        /// </summary>
        public string GridTemplateColumns
        {
            get
            {
                return GetAttributeValue("grid-template-columns");
            }
            set
            {
                SetAttributeValue("grid-template-columns", value);
            }
        }

        // https://developer.mozilla.org/en-US/docs/Web/CSS/grid-column
        /// <summary>
        /// Grid Column.
        /// </summary>
        public C1StyleGridSpan? GridColumn
        {
            get
            {
                return GetAttributeValue("grid-column", C1StyleGridSpan.Parse);
            }
            set
            {
                SetAttributeValue("grid-column", value);
            }
        }

        // https://developer.mozilla.org/en-US/docs/Web/CSS/grid-row
        /// <summary>
        /// Grid Row.
        /// </summary>
        public C1StyleGridSpan? GridRow
        {
            get
            {
                return GetAttributeValue("grid-row", C1StyleGridSpan.Parse);
            }
            set
            {
                SetAttributeValue("grid-row", value);
            }
        }

        // https://developer.mozilla.org/en-US/docs/Web/CSS/grid-area
        /// <summary>
        /// Grid Area.
        /// </summary>
        public C1StyleGridArea? GridArea
        {
            get
            {
                return GetAttributeValue("grid-area", C1StyleGridArea.Parse);
            }
            set
            {
                SetAttributeValue("grid-area", value);
            }
        }

        /// <summary>
        /// Z Index.
        /// </summary>
        public int? ZIndex
        {
            get
            {
                // int.Parse throws on text that is not an integer, such as auto, so such a value
                // set through the indexer makes this getter throw.
                return GetAttributeValue<int?>("z-index", s => int.Parse(s));
            }
            set
            {
                SetAttributeValue("z-index", value);
            }
        }

        /// <summary>
        /// White Space.
        /// </summary>
        public C1StyleWhiteSpace? WhiteSpace
        {
            get
            {
                return GetAttributeValue("white-space", C1StyleWhiteSpaceEx.Parse);
            }
            set
            {
                SetAttributeValue("white-space", value, C1StyleWhiteSpaceEx.ToString);
            }
        }

        /// <summary>
        /// Get or set if a style should be serialized with all repeated definition of one attribute,
        /// for instance "background-color:red;background-color:blue;background-color:yellow;"
        /// For instance it's needed for UWP because it does not support multiple backgrounds in style.
        /// </summary>
        public bool AllowRepeatedAttributes
        {
            // When true, each typed or indexed write appends a new value instead of replacing the
            // list, and ToString emits one pair per value; typed getters still return the first
            // stored value that parses to non-null. Styles built by Parse, Clone or the copy
            // constructor start with it false.
            get; set;
        } = false;

        /// <summary>
        /// Gets attribute by its name.
        /// <para>Better use typed attributes submitted above, when it is possible. </para>
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <value>
        /// The attribute value.
        /// </value>
        public string this[string attribute]
        {
            get
            {
                // Returns the first stored text for the name, or null for an absent name, without
                // touching the typed cache.
                if (_attributes.TryGetValue(attribute, out var objValues))
                    return objValues.FirstOrDefault().StringValue;
                return null;
            }
            set
            {
                // Stores the string as text with no parsed object, so the next typed read parses
                // it, and a null string removes the attribute. Passing null as the typed value
                // skips the same-value check, so an identical string is written again, and
                // appended when AllowRepeatedAttributes is true.
                SetAttributeValue<object>(attribute, null, o => value);
            }
        }

        private string GetAttributeValue(string attribute)
        {
            // With the identity parser the cached object becomes the stored string, and an absent
            // name yields null.
            return GetAttributeValue(attribute, s => s);
        }

        // get existing attribute's value (checks if object value is parsed and do parsing if necessary)
        private T GetAttributeValue<T>(string attribute, Func<string, T> parser)
        {
            // Walks the stored values in order and returns the first whose parsed object is
            // non-null, cast to T; exceptions thrown by the parser reach the caller.
            if (_attributes.TryGetValue(attribute, out var objValues))
            {
                if (objValues.Count > 0)
                    for (int i=0; i<objValues.Count; i++)
                    {
                        var objValue = objValues[i];
                        // A null object means the value arrived as text (indexer, Parse, or Merge
                        // of a non-cloneable object) or an earlier parse gave null, so the parser
                        // runs and its result is cached on the entry.
                        if (objValue.ObjValue == null)
                        {
                            var value = parser(objValue.StringValue);
                            objValue.ObjValue = value;
                        }
                        // A parser result of null leaves nothing cached and the loop moves to the
                        // next stored value. The cast relies on each name always being read with
                        // the same T, since the cache holds whatever that parser or the typed
                        // setter produced.
                        if (objValue.ObjValue != null)
                            return (T)objValue.ObjValue;
                    }
            }
            // Reached for an absent name or when no value parses to non-null; for nullable T this
            // is null.
            return default(T);
        }

        private void SetAttributeValue<T>(string attribute, T value)
        {
            // The default formatter turns null into null text, which removes the attribute, and
            // writes anything else with its own ToString.
            SetAttributeValue<T>(attribute, value, o => o == null ? null : o.ToString());
        }

        private void SetAttributeValue<T>(string attribute, T value, Func<T, string> toString)
        {
            // TryGetValue runs before the null test below, so objValues is filled whenever the
            // name exists, even for a null value, and stays null only for a new name; the later
            // branches rely on that.
            List<AttributeValue> objValues = null;
            // do nothing if the value is the same
            if (_attributes.TryGetValue(attribute, out objValues) && value != null)
            {
                // Only the first stored value is compared. Writing a value equal to its cached
                // object returns without touching the list, so repeating the same typed write does
                // not append duplicates even with AllowRepeatedAttributes set, but a first value
                // set as text and never read has no object and the write goes ahead.
                var last = objValues.FirstOrDefault();
                if (last != null && last.ObjValue != null)
                {
                    // Uses the boxed object's Equals, so the result depends on the value type's
                    // own equality.
                    if (last.ObjValue.Equals(value))
                        return;
                }
            }
            // The formatter's result decides the branch: null text deletes the name, any other
            // text is stored.
            string s = toString(value);
            // remove attribute if value is null
            if (s == null)
            {
                // Writing null to an absent name changes nothing.
                if (objValues != null)
                    _attributes.Remove(attribute);
            }
            else
            {
                if (objValues == null)
                {
                    objValues = new List<AttributeValue>();
                    _attributes[attribute] = objValues;
                } 
                // In replace mode the old values are cleared so the list keeps one entry; with
                // repeats allowed the new value goes after the existing ones.
                if (!AllowRepeatedAttributes)
                    objValues.Clear();
                // A typed write caches its value at once, so reading right after it needs no
                // parse; for indexer writes the object is null and parsing is deferred.
                objValues.Add(new AttributeValue() { StringValue = s, ObjValue = value });
            }
        }

        // gets not empty attributes
        private IEnumerable<(string, string)> GetAttributes()
        {
            // Flattens the map into one (name, text) pair per stored value, so a name with three
            // repeated values yields three pairs.
            foreach (var att in _attributes)
                foreach (var value in att.Value)
                    yield return (att.Key, value.StringValue);
        }

        // merges all notempty attributes of obj into this
        internal void Merge(C1Style style)
        {
            // A null or empty source leaves this style unchanged.
            if (style != null && !style.IsEmpty)
            {
                // Names found only in this style are kept; for a name in both, the source's whole
                // list replaces this style's list instead of being appended to it.
                foreach (var item in style._attributes)
                {
                    var value = new List<AttributeValue>();
                    foreach (var v in item.Value)
                    {
                        // Parsed objects that implement ICloneable are cloned so the two styles do
                        // not share them; other objects are dropped and re-parsed from the copied
                        // text on the next typed read.
                        var objValue = (v.ObjValue as ICloneable)?.Clone();
                        value.Add(new AttributeValue()
                        {
                            StringValue = v.StringValue, ObjValue = objValue
                        });
                    }
                    _attributes[item.Key] = value;
                }
            }
        }

        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Counts every stored value across all names, so a style is empty only when no
                // name holds a value.
                return GetAttributes().Count() == 0;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Null or any object that is not a C1Style is unequal.
            var style = obj as C1Style;
            if (style == null)
                return false;
            // With equal name counts, finding each of this style's names in the other means both
            // hold the same set of names.
            if (style._attributes.Count != _attributes.Count)
                return false;
            foreach (var att in _attributes)
            {
                // For each name, every text value here must appear among the other style's texts
                // for that name; parsed objects and value order are ignored, so a name holding red
                // once matches the same name holding red twice.
                if (!style._attributes.TryGetValue(att.Key, out var otherValues))
                    return false;
                // every value must be found among the other style's values
                if (!att.Value.All(attValue => otherValues.Any(objValue => objValue.StringValue == attValue.StringValue)))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // XORs only the name hashes, which ignores order and agrees with Equals because equal
            // styles hold the same set of names; values do not affect the hash.
            int hash = 0;
            foreach (var key in _attributes.Keys)
                hash ^= key.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Each stored value becomes one name:value; pair in the dictionary's enumeration
            // order, so style["color"] = "red" gives color:red; and repeated values give pairs
            // such as background-color:red;background-color:blue;.
            foreach ((var attribute, var objValue) in GetAttributes())
            {
                sb.Append(attribute + ":" + objValue + ";");
            }
            return sb.ToString();
        }

        // assign operation with parsing style from string
        public static implicit operator C1Style(string style)
        {
            // Lets CSS declaration text be assigned where a C1Style is expected, with the same
            // rules as Parse.
            return Parse(style);
        }

        /// <summary>
        /// Parses the specified style in string format.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <returns>
        /// Returns <see cref="C1Style" /> class.
        /// </returns>
        public static C1Style Parse(string style)
        {
            // Splits on semicolons, dropping empty pieces, then splits each piece at its first
            // colon only, so a value such as a url that contains colons stays whole. Names are
            // trimmed and lowercased, values trimmed, and pieces without a colon are skipped. The
            // input string must not be null.
            var styles = new C1Style();
            // example: "font-family:Associate Sans;font-size:37px;fill:#545b64"
            var pairs = style.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var pair in pairs)
            {
                var parts = pair.Split(new char[] { ':' }, 2);
                // Writes go through the indexer on a new style whose AllowRepeatedAttributes is
                // false, so for "Color:red; color:blue" the later declaration wins and color reads
                // blue; values stay unparsed text until a typed getter reads them.
                if (parts.Length == 2)
                    styles[parts[0].Trim().ToLower()] = parts[1].Trim();
            }
            return styles;
        }

        /// <summary>
        /// A null thickness maps to null text so the calling setter removes the declaration;
        /// otherwise pixel units are used.
        /// </summary>
        private static string ToThicknessString(C1Thickness? thickness)
        {
            if (!thickness.HasValue)
                return null;
            return ToThicknessString(thickness.Value, C1StyleLengthUnit.PX);
        }

        private static string ToThicknessString(C1Thickness thickness, C1StyleLengthUnit unit = C1StyleLengthUnit.PX)
        {
            // A uniform thickness writes one length taken from Left; otherwise four lengths follow
            // in CSS order top, right, bottom, left.
            if (thickness.IsUniform)
                return new C1StyleLength(thickness.Left, unit).ToString();
            return $"{new C1StyleLength(thickness.Top, unit)} {new C1StyleLength(thickness.Right, unit)} {new C1StyleLength(thickness.Bottom, unit)} {new C1StyleLength(thickness.Left, unit)}";
        }

        private C1Thickness? ParseThickness(string text)
        {
            // Splits on commas and spaces and drops tokens that TryParse rejects rather than
            // failing; null text skips to the final null.
            var parts = text?.Split(new char[] { ',', ' '});
            if (parts != null)
            {
                var sizes = new List<C1StyleLength>();
                foreach (var part in parts)
                {
                    if (C1StyleLength.TryParse(part, out var length))
                    {
                        // at the moment works only for pixels
                        sizes.Add(length);
                    }
                }
                // Mixed or non-pixel units give null. An empty list passes this check but matches
                // no count below, so it also gives null, as does a list of five or more lengths.
                if (sizes.All(l => l.Unit == C1StyleLengthUnit.PX))
                {    
                    if (sizes.Count == 1)
                    {
                        return new C1Thickness(sizes[0].Value);
                    }
                    if (sizes.Count == 2)
                    {
                        // CSS two-value shorthand is vertical then horizontal: for "5px 10px" the
                        // constructor receives 10, 5, 10, 5.
                        return new C1Thickness(sizes[1].Value, sizes[0].Value, sizes[1].Value, sizes[0].Value);
                    }
                    if (sizes.Count == 3)
                    {
                        // Three values are top, horizontal, bottom: for "1px 2px 3px" the
                        // constructor receives 2, 1, 2, 3.
                        return new C1Thickness(sizes[1].Value, sizes[0].Value, sizes[1].Value, sizes[2].Value);
                    }
                    if (sizes.Count == 4)
                    {
                        // Four values arrive as top, right, bottom, left and are passed rotated:
                        // "1px 2px 3px 4px" gives 4, 1, 2, 3.
                        return new C1Thickness(sizes[3].Value, sizes[0].Value, sizes[1].Value, sizes[2].Value);
                    }
                }
            }
            return null;
        }

        // converts corner radius to string for instance "200px"
        // or "50px 200px" - see parsing text format here:
        // https://developer.mozilla.org/en-US/docs/Web/CSS/border-radius
        private static string ToCornerRadiusString(C1CornerRadius? cornerRadius)
        {
            // A null radius maps to null text so the BorderRadius setter removes the declaration.
            if (!cornerRadius.HasValue)
                return null;
            return ToCornerRadiusString(cornerRadius.Value, C1StyleLengthUnit.PX);
        }

        private static string ToCornerRadiusString(C1CornerRadius cornerRadius, C1StyleLengthUnit unit = C1StyleLengthUnit.PX)
        {
            // A uniform radius is written from the top-left corner alone: one value when circular,
            // otherwise horizontal and vertical separated by a slash.
            if (cornerRadius.IsUniform)
            {
                if (cornerRadius.IsCircle)
                    return cornerRadius.TopLeft.Horizontal.ToString();
                return $"{cornerRadius.TopLeft.Horizontal}/{cornerRadius.TopLeft.Vertical}";
            }
            // Non-uniform circular corners list the four horizontal radii in CSS order top-left,
            // top-right, bottom-right, bottom-left; otherwise those four are followed by a slash
            // and the four vertical radii in the same order.
            if (cornerRadius.IsCircle)
                return $"{cornerRadius.TopLeft.Horizontal} {cornerRadius.TopRight.Horizontal} {cornerRadius.BottomRight.Horizontal} {cornerRadius.BottomLeft.Horizontal}";

            return $"{cornerRadius.TopLeft.Horizontal} {cornerRadius.TopRight.Horizontal} {cornerRadius.BottomRight.Horizontal} {cornerRadius.BottomLeft.Horizontal} / {cornerRadius.TopLeft.Vertical} {cornerRadius.TopRight.Vertical} {cornerRadius.BottomRight.Vertical} {cornerRadius.BottomLeft.Vertical}";
        }

        private C1CornerRadius? ParseCornerRadius(string text)
        {
            // https://developer.mozilla.org/en-US/docs/Web/CSS/border-radius
            var parts = text?.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // With no slash, one row supplies the four corner lengths. With one slash, each corner
            // pairs the horizontal and vertical lengths at the same position, so "10px 20px / 5px"
            // gives top-left (10px, 5px) and top-right (20px, 5px). More than one slash gives
            // null.
            if (parts.Length == 1) // 1-4
            {
                var h = ParseCornerRadiusRow(parts[0]);
                return new C1CornerRadius(h.Item1, h.Item2, h.Item3, h.Item4);
            }
            if (parts.Length == 2) // 1-4
            {
                var h = ParseCornerRadiusRow(parts[0]);
                var v = ParseCornerRadiusRow(parts[1]);
                return new C1CornerRadius(new C1CornerValue(h.Item1, v.Item1), new C1CornerValue(h.Item2, v.Item2), new C1CornerValue(h.Item3, v.Item3), new C1CornerValue(h.Item4, v.Item4));
            }
            return null;
        }

        private (C1StyleLength, C1StyleLength, C1StyleLength, C1StyleLength) ParseCornerRadiusRow(string text)
        {
            // Splits on single spaces and keeps only tokens that TryParse accepts.
            var parts = text?.Split(' ');
            var sizes = new List<C1StyleLength>();
            foreach (var part in parts)
            {
                if (C1StyleLength.TryParse(part, out var length))
                {
                    sizes.Add(length);
                }
            }
            // Expands one to four lengths to CSS corner order top-left, top-right, bottom-right,
            // bottom-left: "10px 20px" gives 10, 20, 10, 20 and "1px 2px 3px" gives 1, 2, 3, 2.
            if (sizes.Count == 1)
            {
                return (sizes[0].Value, sizes[0].Value, sizes[0].Value, sizes[0].Value);
            }
            if (sizes.Count == 2)
            {
                return (sizes[0].Value, sizes[1].Value, sizes[0].Value, sizes[1].Value);
            }
            if (sizes.Count == 3)
            {
                return (sizes[0].Value, sizes[1].Value, sizes[2].Value, sizes[1].Value);
            }
            if (sizes.Count == 4)
            {
                return (sizes[0].Value, sizes[1].Value, sizes[2].Value, sizes[3].Value);
            }
            // Zero or more than four usable lengths throw ArgumentException, which passes through
            // ParseCornerRadius to the BorderRadius getter's caller.
            throw new ArgumentException(nameof(text));
        }

        /// <summary>
        /// <see cref="C1Style"/> attribute value in string format together with its parsed object.
        /// </summary>
        private class AttributeValue
        {
            // attribute value in string format
            public string StringValue;
            // parsed attribute value
            public object ObjValue;
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            var style = new C1Style();
            // Copies the attributes through Merge, so parsed objects are cloned where they support
            // it; AllowRepeatedAttributes is not copied and the clone starts with it false.
            style.Merge(this);
            return style;
        }

        #endregion
    }
}
