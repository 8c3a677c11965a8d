/*
 * Converts object graphs to and from XML by reflection, writing values that have a usable type
 * converter as text (images as Base64) and writing other objects and collections as nested
 * elements. Writing goes from the Serialize overloads through MapType and SerializeType, which
 * call each other once per nested object. Reading goes from Deserialize, which maps XML attributes
 * and child elements onto fields or properties by name and calls itself for each child;
 * DeserializeType picks the runtime type and DeserializeArray fills lists. The NonPublic flag, the
 * target-type prefixes and the optional progress provider are instance state shared by both
 * directions. Small helpers follow: an attribute naming a collection's item type, an event-args
 * class, an ArrayList-based stack and a two-object pair.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;
using System.Globalization;
namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Read by Deserialize from a field or property to give the item type for filling that
	/// collection, in place of the type inferred from the enumerator's Current property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	internal class CollectionElementTypeAttribute : Attribute
	{
		private Type _type;
		public CollectionElementTypeAttribute(Type type)
		{
			_type = type;
		}
		public Type CollectionElementType
		{
			get
			{
				return _type;
			}
		}
	}
	/// <summary>
	/// One instance carries the formatting, indentation, NonPublic and target-type settings into
	/// every Serialize and Deserialize call made on it.
	/// </summary>
	internal class Serializer
	{
		IOnLongOpInProgressProvider _onLongOpInProgressProvider;
		/// <summary>
		/// When non-null, SerializeType and the core Deserialize call it once for each value
		/// visited.
		/// </summary>
		IOnLongOpInProgressProvider OnLongOpInProgressProvider
		{
			get
			{
				return _onLongOpInProgressProvider;
			}
			set
			{
				_onLongOpInProgressProvider = value;
			}
		}
		/// <summary>
		/// Saves the image in its own raw format and Base64-encodes only the first Length bytes,
		/// because GetBuffer can return an array longer than the data written. An empty save or any
		/// exception gives null, and SerializeType then writes nothing for that value.
		/// </summary>
		string Encode(System.Drawing.Image img)
		{
			if (img == null)
				return null;
                        try
                        {
                                MemoryStream ms = new System.IO.MemoryStream();
                                img.Save(ms, img.RawFormat);
			int length = (int)ms.Length;
			if (length == 0) 
				return null;
			string byteString = Convert.ToBase64String(ms.GetBuffer(), 0, length);
			ms.Close();
			
			return byteString;
                        } 
                        catch (Exception)
                        {
                                return null;
                        }
	}
		/// <summary>
		/// Reverses Encode: the bytes go into a stream that is rewound to the start so
		/// Image.FromStream reads from offset zero. Text that is not valid Base64 makes
		/// FromBase64String throw.
		/// </summary>
		System.Drawing.Image Decode(string str)
		{
			byte[] byteImage = System.Convert.FromBase64String(str);
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			ms.Write(byteImage, 0, byteImage.Length);
			ms.Flush();
			ms.Seek(0, System.IO.SeekOrigin.Begin);
			// The stream stays open for the lifetime of the image, as GDI+ reads from it later.
			System.Drawing.Image img = System.Drawing.Image.FromStream(ms);
			return img;
		}
		// serializer properties
		System.Xml.Formatting _formatting;
		/// <summary>
		/// Copied onto every XmlTextWriter that the stream-based Serialize overload creates;
		/// Indentation is copied the same way and defaults to 4.
		/// </summary>
		public System.Xml.Formatting Formatting
		{
			get { return _formatting; }
			set
			{
				_formatting = value;
			}
		}
		public int Indentation
		{
			get { return _indentation; }
			set
			{
				_indentation = value;
			}
		}
		bool _nonpublic;
		/// <summary>
		/// When true, MapType also collects non-public properties and Deserialize binds properties
		/// with non-public lookup as well.
		/// </summary>
		public bool NonPublic
		{
			get { return _nonpublic; }
			set
			{
				_nonpublic = value;
			}
		}
		string[] _targetTypes = null;
		/// <summary>
		/// Semicolon-separated type-name prefixes; setting null keeps the previous list. The getter
		/// joins the parts with no separator, so "A;B" reads back as "AB".
		/// </summary>
		public string TargetTypes
		{
			set
			{
				if (value != null)
				{
					_targetTypes = value.Split(';');
				}
			}
			get
			{
				if (_targetTypes != null)
				{
					string ret = "";
					for (int i = 0; i < _targetTypes.Length; i++)
					{
						ret += _targetTypes[i];
					}
					return ret;
				}
				return null;
			}
		}
		/// <summary>
		/// Matches by prefix of Type.ToString(), so a prefix "Lib.Charts" matches "Lib.Charts.Axis"
		/// and any other name beginning with that text. With no list set, no type matches.
		/// </summary>
		private bool _isTargetType(Type type)
		{
			if (_targetTypes == null)
			{
				return false;
			}
			string typename = type.ToString();
			for (int i = 0; i < _targetTypes.Length; i++)
			{
				if (typename.StartsWith(_targetTypes[i]))
				{
					return true;
				}
			}
			return false;
		}
		// serialize
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			Serialize(stream, o, null, namespaces, out writer);
		}
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces)
		{
			Serialize(stream, o, null, namespaces);
		}
		public void Serialize(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces)
		{
			Serialize(writer, o, null, namespaces);
		}
		/// <summary>
		/// A null encoding makes XmlTextWriter write UTF-8. An empty collection returns before
		/// anything is written, which leaves the stream empty; the string overload turns that into
		/// an empty string.
		/// </summary>
		public void Serialize(Stream stream,
			object o,
			MemberInfo mi,
			XmlSerializerNamespaces namespaces,
			out XmlTextWriter writer)
		{
			writer = new XmlTextWriter(stream, null);
			writer.Formatting = Formatting;
			writer.Indentation = Indentation;
            if (o is ICollection && ((ICollection)o).Count < 1)
                return;
			writer.WriteStartDocument();
			Serialize(writer, o, mi, namespaces);
			writer.WriteEndDocument();
			writer.Flush();
		}
		/// <summary>
		/// Closing the writer also closes the stream it writes to.
		/// </summary>
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			XmlTextWriter writer;
			Serialize(stream, o, mi, namespaces, out writer);
			writer.Close();
		}
		/// <summary>
		/// With a member given, the member's attributes drive SerializeType, so the visibility,
		/// default-value and type-name rules apply to the root as well. Without one, the object's
		/// type name becomes the root element and its members are mapped directly. Null writes
		/// nothing.
		/// </summary>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			if (o == null)
				return;
			if (mi != null)
			{
				Type t = o.GetType();
				object[] attributes = mi.GetCustomAttributes(true);
				SerializeType(writer, o, t.Name, attributes, null, namespaces);
			}
			else
			{
				writer.WriteStartElement(o.GetType().Name);
				writeNamespaces(writer, namespaces);
				MapType(writer, o);
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Serializes into memory and reads the bytes back as text. The length check returns an
		/// empty string for an empty collection, where the stream is left with no content.
		/// </summary>
		public string Serialize(object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			string s = "";
			XmlTextWriter writer;
			MemoryStream ms = new MemoryStream();
			Serialize(ms, o, mi, namespaces, out writer);
			if (ms.Length > 0)
			{
				ms.Position = 0;
				StreamReader sr = new StreamReader(ms);
				s = sr.ReadToEnd();
				sr.Close();
			}
			writer.Close();
			ms.Close();
			return s;
		}
		/// <summary>
		/// Adds the xmlns attributes to the element that was just started, so it must run before
		/// any child content or value is written.
		/// </summary>
		void writeNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if (namespaces != null)
			{
				XmlQualifiedName[] qualifiedNames = namespaces.ToArray();
				for (int i = 0; i < qualifiedNames.Length; i++)
				{
					writer.WriteAttributeString("xmlns", qualifiedNames[i].Name.Remove(0, 6), null, qualifiedNames[i].Namespace);
				}
			}
		}
		/// <summary>
		/// Only the first DesignerSerializationVisibilityAttribute counts; with none, the member is
		/// visible.
		/// </summary>
		private bool isVisible(object[] attributes)
		{
			bool ret = true;
			foreach (object a in attributes)
			{
				System.Type t = a.GetType();
				if (t.Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					DesignerSerializationVisibilityAttribute vma = (DesignerSerializationVisibilityAttribute)a;
					ret = (vma.Visibility != DesignerSerializationVisibility.Hidden);
					break;
				}
			}
			return ret;
		}
		/// <summary>
		/// Follows the ShouldSerializeX pattern: a public parameterless method named after the
		/// property decides. If there is no such method, the property is written.
		/// </summary>
		private bool checkShouldSerialize(object o, PropertyInfo pi)
		{
			MethodInfo mi = o.GetType().GetMethod("ShouldSerialize" + pi.Name, _emptyTypes);
			if (mi == null)
				return true;
			return (bool) mi.Invoke(o, null);
		}
		/// <summary>
		/// Reads every attribute on the property. If that throws, it asks instead for each of the
		/// five attribute types that SerializeType inspects and gathers whatever is found.
		/// </summary>
		object[] GetRelevantAttributes(PropertyInfo p0)
		{
			object[] attributes = null;
			try
			{
				attributes = p0.GetCustomAttributes(true);
			}
			catch
			{
				ArrayList arr = new ArrayList();
				attributes = p0.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
				if (attributes != null && attributes.Length > 0)
				{
					arr.AddRange(attributes);
				}
				attributes = p0.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
				if (attributes != null && attributes.Length > 0)
				{
					arr.AddRange(attributes);
				}
				attributes = p0.GetCustomAttributes(typeof(XmlAttributeAttribute), true);
				if (attributes != null && attributes.Length > 0)
				{
					arr.AddRange(attributes);
				}
				attributes = p0.GetCustomAttributes(typeof(XmlElementAttribute), true);
				if (attributes != null && attributes.Length > 0)
				{
					arr.AddRange(attributes);
				}
				attributes = p0.GetCustomAttributes(typeof(DefaultValueAttribute), true);
				if (attributes != null && attributes.Length > 0)
				{
					arr.AddRange(attributes);
				}
				attributes = arr.ToArray();
			}
			return attributes;
		}
		/// <summary>
		/// Writes one object's members in a fixed order: instance fields marked XmlAttribute, then
		/// read-write properties marked XmlAttribute, then the other instance fields, then the
		/// other properties as child elements. The attribute passes must come first because
		/// XmlTextWriter accepts attributes only before an element's content.
		/// </summary>
		void MapType(XmlTextWriter writer, object o)
		{
			if (o == null)
				return;
			Type t = o.GetType();
			FieldInfo[] f = t.GetFields();
			PropertyInfo[] p = null;
			if (!_nonpublic)
			{
				p = t.GetProperties();
			}

			int fLenth, pLength;
			IMemberTypeEncoder mte;
			if (_nonpublic)
			{
				// Private

				BindingFlags bFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
				// Without the Public flag this returns only non-public properties. The loop
				// advances j only on a match, stepping through both arrays together, and nulls
				// each non-public property that has no DesignerSerializationVisibility attribute
				// of its own. In this mode a non-public property is therefore kept only when it
				// carries that attribute.
				PropertyInfo[] declaredOnlyPinfo = t.GetProperties(bFlags);

				bFlags = bFlags | BindingFlags.Public;
				p = t.GetProperties(bFlags);
				if (declaredOnlyPinfo.Length > 0)
				{
					int i = 0;
					int j = 0;
					int count2 = 0;
					while (i < p.Length && j < declaredOnlyPinfo.Length)
					{
						if (p[i].Equals(declaredOnlyPinfo[j]))
						{
							if (declaredOnlyPinfo[j].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length == 0)
							{
								p[i] = null;
								count2++;
							}
							j++;
						}
						i++;
					}
					// Compacts the array by copying the entries that are not null into a new array
					// shorter by count2; for example, 5 properties with 2 nulled become an array
					// of 3.
					if (count2 > 0)
					{
						declaredOnlyPinfo = (PropertyInfo[])p.Clone();
						p = (PropertyInfo[])Array.CreateInstance(typeof(PropertyInfo),
							declaredOnlyPinfo.Length - count2);
						i = 0;
						j = 0;
						while (j < declaredOnlyPinfo.Length)
						{
							if (declaredOnlyPinfo[j] != null)
							{
								p[i] = declaredOnlyPinfo[j];
								i++;
							}
							j++;
						}
					}
				}
			}
			// FIELDS (XMLATTRIBUTE)
			fLenth = f.Length;
			for (int n = 0; n < fLenth; n++)
			{
				FieldInfo fi = f[n];
				if (fi.IsStatic)
				{
					continue;
				}
				if (fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
				{
					object[] attributes = fi.GetCustomAttributes(true);
					SerializeType(writer, fi.GetValue(o), fi.Name, attributes, null);
				}
			}
			pLength = p.Length;
			// PROPERTIES ( XMLATTRIBUTE )
			for (int n = 0; n < pLength; n++)
			{
				PropertyInfo pi = p[n];
				// An attribute value is written only for a property that can be both read and
				// written back.
				if (!pi.CanRead || !pi.CanWrite)
				{
					continue;
				}
				if (pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
				{
					object[] attributes = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
					if (this.isVisible(attributes) && checkShouldSerialize(o, pi))
					{
						attributes = GetRelevantAttributes(pi);
						SerializeType(writer, pi.GetValue(o, null), pi.Name, attributes, null);
					}
				}
			}
			// If the object implements IMemberTypeEncoder, it is passed down for its own members.
			// In the Visible case, SerializeType keeps it only for members marked
			// TypeSerialization.Custom.
			mte = null;
			if (o is IMemberTypeEncoder)
			{
				mte = (IMemberTypeEncoder)o;
			}

			// FIELDS (SERIALIZABLE)
			for (int n = 0; n < fLenth; n++)
			{
				FieldInfo fi = f[n];
				if (fi.IsStatic)
				{
					continue;
				}
				if (fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0)
				{
					object[] attributes = fi.GetCustomAttributes(true);
					SerializeType(writer, fi.GetValue(o), fi.Name, attributes, mte);
				}
			}

			// CLASSES 
			for (int n = 0; n < pLength; n++)
			{
				PropertyInfo pi = p[n];
				if (!pi.CanRead)
				{
					continue;
				}
				// A read-only property is still written when its type is a non-array collection,
				// because Deserialize adds items to the existing collection returned by the getter
				// and does not need to set it.
				if (!pi.CanWrite)
				{
					if (pi.PropertyType.IsArray || pi.PropertyType.GetInterface("ICollection") == null)
					{
						continue;
					}
				}

				if (pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
				{
					continue;
				}
				object[] attributes = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
				if (!isVisible(attributes) || !checkShouldSerialize(o, pi))
				{
					continue;
				}
				attributes = GetRelevantAttributes(pi);

				SerializeType(writer, pi.GetValue(o, null), pi.Name, attributes, mte);
			}
		}

		/// <summary>
		/// Writes a "type" attribute that DeserializeType reads back. A name from the encoder is
		/// used first; otherwise FullName or the assembly-qualified form is chosen by tns. Any
		/// other setting writes no attribute.
		/// </summary>
		void SerializeTypeName(XmlTextWriter writer, object o, TypeSerialization tns, IMemberTypeEncoder mte)
		{
			string name = null;

			if (mte != null)
				name = mte.TypeToString(o);
			if (name == null)
			{
				if (tns == TypeSerialization.FullName)
				{
					name = o.GetType().FullName;
				}
				else if (tns == TypeSerialization.AssemblyQualifiedName)
				{
					name = GetAssemblyQualifiedTypeName(o.GetType());
				}
			}

			if (name != null)
			{
				writer.WriteAttributeString("type", name);
			}
		}

		private void SerializeType(XmlTextWriter writer,
			object o,
			string name,
			object[] attr,
			IMemberTypeEncoder mte)
		{
			SerializeType(writer, o, name, attr, mte, null);
		}


		/// <summary>
		/// Decides how one value is written. Arrays and ICollection values start as Content.
		/// Attributes can override the visibility, choose attribute or element form and the
		/// namespace, and supply a default. Hidden values and values equal to the default are
		/// skipped. Visible values with a usable converter become text; those without one become
		/// nested elements. Content values write each item as a child.
		/// </summary>
		void SerializeType(XmlTextWriter writer,
			object o,
			string name,
			object[] attr,
			IMemberTypeEncoder mte,
			XmlSerializerNamespaces namespaces)
		{
			if (o == null)
				return;
			if (OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();
			bool xmlAttribute = false;
			object defValue = null;
			string xmlns = null;
			DesignerSerializationVisibility vis = DesignerSerializationVisibility.Visible;
			TypeSerialization tns = TypeSerialization.None;
			// initialize properties
			// try to find a collection
			if (o.GetType().IsArray || o.GetType().GetInterface("ICollection") != null)
			{
				vis = DesignerSerializationVisibility.Content;
			}
			foreach (object a in attr)
			{
				System.Type t = a.GetType();
				if (t.Equals(typeof(TypeSerializationAttribute)))
				{
					tns = ((TypeSerializationAttribute)a).TypeSerialization;
				}
				else if (t.Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					vis = ((DesignerSerializationVisibilityAttribute)a).Visibility;
				}
				else if (t.Equals(typeof(XmlAttributeAttribute)))
				{
					xmlAttribute = true;
					xmlns = ((XmlAttributeAttribute)a).Namespace;
				}
				else if (t.Equals(typeof(XmlElementAttribute)))
				{
					xmlAttribute = false;
					xmlns = ((XmlElementAttribute)a).Namespace;
				}
				else if (t.Equals(typeof(DefaultValueAttribute)))
				{
					defValue = ((DefaultValueAttribute)a).Value;
				}
			}
			if (vis == DesignerSerializationVisibility.Hidden)
			{
				return;
			}
			// A value equal to its default is left out, so when read back the member keeps
			// whatever its constructor set.
			if (o.Equals(defValue))
			{
				return;
			}
			// An enum compared with an int default is matched on its numeric value; for example,
			// an enum member with value 2 matches DefaultValue(2).
			if (o.GetType().IsEnum && (defValue != null && defValue.GetType().Equals(typeof(int))))
			{
				if ((int)o == (int)defValue)
				{
					return;
				}
			}
			if (vis == DesignerSerializationVisibility.Visible)
			{
				if (tns != TypeSerialization.Custom)
				{
					mte = null;
				}
				TypeConverter tc = null;
				try
				{
					tc = TypeDescriptor.GetConverter(o);
				}
				catch
				{
					tc = null;
				}
				// The base TypeConverter, ComponentConverter and ExpandableObjectConverter count
				// as having no text form, so objects that use them go to the nested-element
				// branch. The invariant culture keeps numbers independent of the current culture,
				// and DeserializeText reads with the same culture.
				if (tc != null && !tc.GetType().Equals(typeof(TypeConverter))
					&& !tc.GetType().Equals(typeof(ComponentConverter))
					&& !tc.GetType().Equals(typeof(ExpandableObjectConverter))
					&& tc.CanConvertTo(null, typeof(string)))
				{
					string value;
					if (o is System.Drawing.Image)
					{
						value = Encode((Image)o);
					}
					else
					{
						value = tc.ConvertToString(null, CultureInfo.InvariantCulture, o);
					}
					if (value != null)
					{
						if (xmlAttribute)
						{
							writer.WriteAttributeString(name, xmlns, value);
						}
						else
						{
							writer.WriteStartElement(name, xmlns);
							writeNamespaces(writer, namespaces);
							SerializeTypeName(writer, o, tns, mte);
							writer.WriteString(value);
							writer.WriteEndElement();
						}
						return;
					}
				}
				else
				{
					// Nested object: the element is written with an optional type attribute, and
					// then its members are written through MapType.
					writer.WriteStartElement(name, xmlns);
					writeNamespaces(writer, namespaces);
					SerializeTypeName(writer, o, tns, mte);
					MapType(writer, o);
					writer.WriteEndElement();
					return;
				}
			}
			else if (vis == DesignerSerializationVisibility.Content)
			{
				// An empty collection writes no element at all, so when read back the member keeps
				// its existing collection.
				if (((ICollection)o).Count > 0)
				{
					writer.WriteStartElement(name, xmlns);
					writeNamespaces(writer, namespaces);
					IMemberTypeEncoder ms = null;

					// Items are named by the collection's own encoder when tns is Auto or Custom
					// and the collection implements IMemberTypeEncoder; otherwise each item is
					// named by its runtime type name. Every item is given the member's
					// TypeSerialization, so its type attribute follows the same rule.
					if (tns == TypeSerialization.Auto || tns == TypeSerialization.Custom)
					{
						if (o is IMemberTypeEncoder)
						{
							ms = (IMemberTypeEncoder)o;
						}
					}
					object[] renAttr = new object[] { new TypeSerializationAttribute(tns) };
					foreach (object c in (ICollection)o)
					{
						string memberName;
						if (ms != null)
						{
							memberName = ms.TypeToString(c);
						}
						else
						{
							memberName = c.GetType().Name;
						}
						SerializeType(writer, c, memberName, renAttr, null);
					}
					writer.WriteEndElement();
				}
			}
		}
		// deserialize
		public object Deserialize(Stream stream, Type type)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.XmlResolver = null;
			reader.MoveToContent();
			object ret = Deserialize(reader, type);
			reader.Close();
			return ret;
		}

		public object Deserialize(XmlTextReader reader, Type type)
		{
			return Deserialize(reader, null, type, null);
		}

		/// <summary>
		/// Deserializes XML data.
		/// </summary>
		/// <param name="reader">XML reader. </param>
		/// <param name="o">Optional object which properties are to be set. If this parameter is null new object is created.</param>
		/// <param name="type">A type of result object.</param>
		/// <param name="elementType">You can use this parameter to specify type of the items in collection if [type] parameter is a class implementing <see cref="IList"/> and the items are classes and not structures.</param>
		/// <returns>Deserialized object.</returns>
		public object Deserialize(XmlTextReader reader, object o, Type type, System.Type elementType)
		{
			if (type == null)
				return null;
			if (OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();
			BindingFlags bFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
			if (_nonpublic)
			{
				bFlags |= BindingFlags.NonPublic;
			}
			// arrays

			if (type.IsArray)
			{
				ArrayList arr = new ArrayList();
				DeserializeArray(reader, type.GetElementType(), arr);
				return arr.ToArray(type.GetElementType());
			}

			// collections
			if (type.GetInterface("IList") != null)
			{
				if (o == null)
				{
					o = Activator.CreateInstance(type);
				}
				if (elementType == null)
				{
					// Takes the item type from the Current property of the collection's
					// enumerator; if that property is not found, the item type falls back to
					// object.
					PropertyInfo pi = ((IEnumerable)o).GetEnumerator().GetType().GetProperty("Current", bFlags);
					if (pi != null)
					{
						elementType = pi.PropertyType;
					}
					else
					{
						elementType = typeof(object);
					}
				}
				DeserializeArray(reader, elementType, (IList)o);
				return o;
			}
			if (reader.NodeType == XmlNodeType.Element)
			{
				// get element attributes
				while (reader.MoveToNextAttribute())
				{
					// Fields are found by a lookup that ignores NonPublic. A property declared on
					// the type itself is preferred over an inherited one of the same name. Objects
					// created for a property may use a non-public constructor; objects created for
					// a field use the public one.
					FieldInfo fi = type.GetField(reader.LocalName);
					if (fi != null)
					{
						if (o == null)
						{
							o = Activator.CreateInstance(type);
						}
						fi.SetValue(o, DeserializeText(reader, fi.FieldType));
					}
					else
					{
						PropertyInfo pi = type.GetProperty(reader.LocalName, bFlags | BindingFlags.DeclaredOnly);
						if (pi == null)
						{
							pi = type.GetProperty(reader.LocalName, bFlags);
						}
						if (pi != null)
						{
							if (pi.CanWrite)
							{
								if (o == null)
								{
									o = Activator.CreateInstance(type, true);
								}
								pi.SetValue(o, DeserializeText(reader, pi.PropertyType), null);
							}
						}
					}
				}
				// Moves back from the attributes to the element so IsEmptyElement and Read work
				// from the element node.
				reader.MoveToElement();
			}
			// do not read for empay element
			if (reader.IsEmptyElement)
			{
				if (o == null)
				{
					return DeserializeText(reader, type);
				}
				else
				{
					return o;
				}
			}
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						{
							FieldInfo fi = type.GetField(reader.LocalName);
							if (fi != null)
							{
								if (o == null)
								{
									o = Activator.CreateInstance(type);
								}
								IMemberTypeEncoder fmte = null;
								// Only a field marked TypeSerialization.Custom, on an object that
								// implements IMemberTypeEncoder, lets that object turn the child's
								// type name into a type.
								object[] fia = fi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
								if (fia.Length == 1 && ((TypeSerializationAttribute)fia[0]).TypeSerialization == TypeSerialization.Custom && o is IMemberTypeEncoder)
								{
									fmte = (IMemberTypeEncoder)o;
								}
								System.Type elType = DeserializeType(reader, fi.FieldType, fmte);
								System.Type cType = null;
								object[] fifa = fi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
								if (fifa.Length > 0)
								{
									cType = ((CollectionElementTypeAttribute)fifa[0]).CollectionElementType;
								}
								// The current field value is passed in so collections and nested
								// objects are filled in place; a null result leaves the field
								// unchanged.
								object retObj = Deserialize(reader, fi.GetValue(o), elType, cType);
								if (retObj != null)
								{
									fi.SetValue(o, retObj);
								}
							}
							else
							{
								PropertyInfo pi = type.GetProperty(reader.LocalName, bFlags);
								if (pi != null)
								{
									if (o == null)
									{
										o = Activator.CreateInstance(type, true);
									}
									IMemberTypeEncoder pmte = null;
									object[] pia = pi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
									if (pia.Length > 0 && ((TypeSerializationAttribute)pia[0]).TypeSerialization == TypeSerialization.Custom && o is IMemberTypeEncoder)
									{
										pmte = (IMemberTypeEncoder)o;
									}
									System.Type pType = DeserializeType(reader, pi.PropertyType, pmte);
									System.Type cp = null;
									object[] pifa = pi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
									if (pifa.Length > 0)
									{
										cp = ((CollectionElementTypeAttribute)pifa[0]).CollectionElementType;
									}
									object retObj = Deserialize(reader, pi.GetValue(o, null), pType, cp);
									if (pi.CanWrite && retObj != null)
									{
										pi.SetValue(o, retObj, null);
									}
								}
								else
								{
									// For an unknown element, non-empty start tags are counted
									// against end tags to skip the whole subtree. For
									// <X><Y><Z/></Y></X> the count starts at 1, Y raises it to 2,
									// Z leaves it there, and the two end tags bring it to 0.
									int elNums = reader.IsEmptyElement ? 0 : 1;
									// unknown element - skip it
									while (elNums > 0 && reader.Read())
									{
										switch (reader.NodeType)
										{
											case XmlNodeType.Element:
												{
													if (!reader.IsEmptyElement)
													{
														elNums++;
													}
													break;
												}
											case XmlNodeType.EndElement:
												{
													elNums--;
													break;
												}
										}
									}
								}
							}
							break;
						}
					// Text content marks this element as a simple value; it is converted, and the
					// reader is advanced to the end tag.
					case XmlNodeType.Text:
						{
							return DeserializeText(reader, type);
						}
					case XmlNodeType.EndElement:
						{
							return o;
						}
				}
			}
			return o;
		}


		/// <summary>
		/// An empty string returns null without parsing. Otherwise the text is written to memory as
		/// UTF-8, which is the XML reader's default encoding.
		/// </summary>
		public object Deserialize(string xmlString, Type type)
		{
			object ret = null;
			if (xmlString.Length > 0)
			{
				MemoryStream str = new MemoryStream();
				StreamWriter reader = new StreamWriter(str);
				reader.Write(xmlString);
				reader.Flush();
				str.Position = 0;
				ret = Deserialize(str, type);
				reader.Close();
				str.Close();
			}
			return ret;
		}
		/// <summary>
		/// Converts the current attribute, text node or empty element to type. Images go through
		/// Decode; other types use their TypeConverter with the same exclusions and invariant
		/// culture used for writing. An empty element whose value is empty gets no converter and
		/// yields null. When type matches a TargetTypes prefix, the converter receives a context
		/// whose GetService creates instances from this assembly.
		/// </summary>
		public object DeserializeText(XmlTextReader reader, Type type)
		{
			object res = null;
			if (reader.IsEmptyElement ||
				reader.NodeType == XmlNodeType.Text ||
				reader.NodeType == XmlNodeType.Attribute)
			{
				if (type.Equals(typeof(System.Drawing.Image)))
				{
					res = Decode(reader.Value);
				}
				else
				{
					TypeConverter tc = null;
					if (!(reader.IsEmptyElement && reader.Value == string.Empty))
					{
						tc = TypeDescriptor.GetConverter(type);
					}
					if (tc != null && !tc.GetType().Equals(typeof(TypeConverter))
						&& !tc.GetType().Equals(typeof(ComponentConverter))
						&& !tc.GetType().Equals(typeof(ExpandableObjectConverter))
						&& tc.CanConvertFrom(null, typeof(string)))
					{
						string val = string.Empty;
						if (!reader.IsEmptyElement)
						{
							val = reader.Value;
						}
						C1TypeDescriptorContextCreateInstance tgContext = null;
						if (_isTargetType(type))
						{
							tgContext = new C1TypeDescriptorContextCreateInstance();
						}
						res = tc.ConvertFromString(tgContext, CultureInfo.InvariantCulture, val);
					}
				}
				// On a text node, reads ahead to the end tag so the caller continues after this
				// element.
				if (reader.NodeType == XmlNodeType.Text)
				{
					do
					{
					} while (reader.Read() && reader.NodeType != XmlNodeType.EndElement);
				}
			}
			return res;
		}
		/// <summary>
		/// Only the element's first attribute is checked for "type". The encoder is tried first,
		/// then Type.GetType, whose result is kept only if it can be assigned to the declared type.
		/// If both fail, the encoder is asked about the element name, and finally the declared type
		/// is used. For example, type="System.String" on an int member is rejected, so int is used.
		/// </summary>
		Type DeserializeType(XmlTextReader reader, Type type, IMemberTypeEncoder mte)
		{
			Type retType = null;
			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.MoveToFirstAttribute();
				if (reader.LocalName == "type")
				{
					if (mte != null)
					{
						retType = mte.StringToType(reader.Value);
					}
					if (retType == null)
					{
						retType = Type.GetType(reader.Value);
						if (retType != null && !type.IsAssignableFrom(retType))
						{
							retType = null;
						}
					}
				}
				reader.MoveToElement();
				if (retType == null && mte != null)
				{
					// try to find a type by element name
					retType = mte.StringToType(reader.Name);
				}
			}
			if (retType == null)
				return type;
			return retType;
		}
		/// <summary>
		/// Adds one item for each child element and stops at the parent's end tag; an empty element
		/// adds nothing. The container acts as type encoder when it implements IMemberTypeEncoder.
		/// A child that deserializes to null is replaced by a new instance of its type, created
		/// with a public or non-public parameterless constructor.
		/// </summary>
		void DeserializeArray(XmlTextReader reader, System.Type elementType, IList container)
		{
			if (reader.IsEmptyElement)
				return;
			if (reader.NodeType != XmlNodeType.Element)
				return;
			reader.MoveToElement();
			IMemberTypeEncoder mte = null;
			if (container is IMemberTypeEncoder)
			{
				mte = (IMemberTypeEncoder)container;
			}
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						{
							System.Type retType =
								DeserializeType(reader, elementType, mte);
							object el = Deserialize(reader, null, retType, null);
							if (el == null)
							{
								el = Activator.CreateInstance(retType, true);
							}
							container.Add(el);
							break;
						}
					case XmlNodeType.EndElement:
						{
							return;
						}
				}
			}
		}
		/// <summary>
		/// Full name plus the simple assembly name, with no version or key, for example "N.T,Asm";
		/// Type.GetType in DeserializeType accepts this form.
		/// </summary>
		static internal string GetAssemblyQualifiedTypeName(Type type)
		{
			return type.FullName + "," + type.Assembly.GetName().Name;
		}

		// designer, target types
		public class C1TypeDescriptorContextCreateInstance : ITypeDescriptorContext, System.IServiceProvider
		{
			private Assembly m_assembly;
			/// <summary>
			/// Stores the assembly that contains this code; GetService creates its instances from
			/// that assembly.
			/// </summary>
			public C1TypeDescriptorContextCreateInstance()
			{
				m_assembly = Assembly.GetExecutingAssembly();
			}
			/// <summary>
			/// The context members return null for container, instance and descriptor, and
			/// OnComponentChanging always allows the change.
			/// </summary>
			public IContainer Container
			{
				get
				{
					return null;
				}
			}
			public object Instance
			{
				get
				{
					return null;
				}
			}
			public void OnComponentChanged()
			{
				return;
			}
			public bool OnComponentChanging()
			{
				return true;
			}
			public PropertyDescriptor PropertyDescriptor
			{
				get
				{
					return null;
				}
			}
			/// <summary>
			/// Treats the requested service type's full name as a type in the stored assembly and
			/// creates it with a public or non-public parameterless constructor, ignoring case.
			/// Returns null when the assembly has no such type.
			/// </summary>
			public object GetService(Type serviceType)
			{
				BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;

				return m_assembly.CreateInstance(serviceType.ToString(),
					true,
					bf,
					null,
					null,
					null,
					null);
			}
		}
		/// <summary>
		/// Indentation that Serialize applies to each writer unless the Indentation property is
		/// changed.
		/// </summary>
		int _indentation = 4;
		// EmptyTypes
		Type[] _emptyTypes = new Type[] { };
	}
	
	internal class LongOpInProgressArgs : EventArgs
	{
		public bool CancelIfPossible;
	}
	/// <summary>
	/// ArrayList used as a stack, with the end of the list as the top. Pop on an empty stack throws
	/// from the indexer at index -1, while Peek and Top return null.
	/// </summary>
	internal class C1Stack : ArrayList
	{
		public void Push(object o)
		{
			Add(o);
		}
		public object Pop()
		{
			int last = Count - 1;
			object p = this[last];
			RemoveAt(last);
			return p;
		}
		public object Peek()
		{
			int last = Count - 1;
			if (last >= 0)
			{
				return this[last];
			}
			return null;
		}

		public object Top
		{
			get
			{
				return Peek();
			}
		}

		public int Length
		{
			get
			{
				return Count;
			}
		}

		public bool IsEmpty
		{
			get
			{
				return Count == 0;
			}
		}

		/// <summary>
		/// True only for 0 through Count-1; for example, with 3 items, indexes 0, 1 and 2.
		/// </summary>
		public bool IsIndexInBounds(int idx)
		{
			return idx >= 0 && idx < Count;
		}
	}
	/// <summary>
	/// Mutable holder for two untyped values, both null when made with the parameterless
	/// constructor.
	/// </summary>
	internal class Pair
	{
		private object _first;
		private object _second;
		public object First
		{
			get { return _first; }
			set { _first = value; }
		}
		public object Second
		{
			get { return _second; }
			set { _second = value; }
		}
		public Pair()
		{
			_first = null;
			_second = null;
		}
		public Pair(object first, object second)
		{
			_first = first;
			_second = second;
		}
	}
}
