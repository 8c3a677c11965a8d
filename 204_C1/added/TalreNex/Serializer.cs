// The XML (.c1d) document serializer, which no part holds, written from its callers: C1PrintDocument creates it for
// the C1d format (the default of Save), and the engine's classes mark what it stores with the XmlAttribute,
// XmlElement, XmlIgnore and C1* serialization attributes (see SerializationAttributes.cs). It writes an object as an
// element named by its type alias, its [XmlAttribute] fields and properties as attributes (through their type
// converters), its [XmlElement] ones as child elements, list items as children; objects that may be referenced
// carry an id, and [C1Reference] fields are written as the id of the object they refer to. The parent references
// ([C1ParentReference]) are not stored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace C1.TalreNex.Serialization
{
	internal partial class Serializer : SerializerBase
	{
		private const BindingFlags c_Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private readonly Dictionary<object, int> _ids = new Dictionary<object, int>(ReferenceComparer.Instance);
		private XmlWriter _writer;

		protected override void InternalSerialize(Stream stream, object o)
		{
			if (Format != C1DocumentFormatEnum.C1d)
				throw new NotSupportedException(string.Format(Strings.SerializerBase.InvalidDocumentFormat, GetType().Name, Format));
			_ids.Clear();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = new UTF8Encoding(false);
			settings.CloseOutput = false;
			try
			{
				using (_writer = XmlWriter.Create(stream, settings))
				{
					_writer.WriteStartDocument();
					WriteObject(null, o);
					_writer.WriteEndDocument();
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format(Strings.Serializer.Errors.SerializeError, ex.Message), ex);
			}
			finally
			{
				_writer = null;
			}
		}

		/// <summary>The element name of a type: its registered alias, else its full name.</summary>
		private string GetElementName(Type type)
		{
			TypeAlias alias = GetAliasByType(type);
			return alias != null ? alias.Alias : XmlConvert.EncodeLocalName(type.FullName);
		}

		private int GetId(object o)
		{
			int id;
			if (!_ids.TryGetValue(o, out id))
			{
				id = _ids.Count + 1;
				_ids.Add(o, id);
			}
			return id;
		}

		/// <summary>Writes <paramref name="o"/> as an element (named <paramref name="name"/> when given, else by its type).</summary>
		private void WriteObject(string name, object o)
		{
			Type type = o.GetType();
			_writer.WriteStartElement(name ?? GetElementName(type));
			if (name != null && !type.IsValueType)
				_writer.WriteAttributeString("Type", GetElementName(type));
			string text;
			if (TryConvertToString(o, out text))
			{
				_writer.WriteString(text);
				_writer.WriteEndElement();
				CheckSerializeProgress(o);
				return;
			}
			if (!type.IsValueType)
				_writer.WriteAttributeString("Id", GetId(o).ToString(CultureInfo.InvariantCulture));
			List<MemberInfo> elements = new List<MemberInfo>();
			foreach (MemberInfo member in GetStoredMembers(type))
			{
				if (member.IsDefined(typeof(C1ParentReferenceAttribute), true) || member.IsDefined(typeof(XmlIgnoreAttribute), true))
					continue;
				XmlAttributeAttribute attribute = (XmlAttributeAttribute)Attribute.GetCustomAttribute(member, typeof(XmlAttributeAttribute), true);
				if (attribute == null)
				{
					if (member.IsDefined(typeof(XmlElementAttribute), true))
						elements.Add(member);
					continue;
				}
				object value = GetValue(member, o);
				if (value == null)
					continue;
				string attributeName = string.IsNullOrEmpty(attribute.AttributeName) ? member.Name : attribute.AttributeName;
				if (member.IsDefined(typeof(C1ReferenceAttribute), true))
					_writer.WriteAttributeString(attributeName, GetId(value).ToString(CultureInfo.InvariantCulture));
				else if (TryConvertToString(value, out text))
					_writer.WriteAttributeString(attributeName, text);
			}
			foreach (MemberInfo member in elements)
			{
				object value = GetValue(member, o);
				if (value == null)
					continue;
				XmlElementAttribute element = (XmlElementAttribute)Attribute.GetCustomAttribute(member, typeof(XmlElementAttribute), true);
				string elementName = string.IsNullOrEmpty(element.ElementName) ? member.Name : element.ElementName;
				if (member.IsDefined(typeof(C1ReferenceAttribute), true))
					_writer.WriteElementString(elementName, GetId(value).ToString(CultureInfo.InvariantCulture));
				else if (value is ICollection && !(value is string))
				{
					ICollection items = (ICollection)value;
					if (items.Count == 0)
						continue;
					_writer.WriteStartElement(elementName);
					foreach (object item in items)
						if (item != null)
							WriteObject(null, item);
					_writer.WriteEndElement();
				}
				else
					WriteObject(elementName, value);
			}
			_writer.WriteEndElement();
			CheckSerializeProgress(o);
		}

		/// <summary>The fields and properties of <paramref name="type"/> and its bases that carry an Xml attribute.</summary>
		private static IEnumerable<MemberInfo> GetStoredMembers(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MemberInfo member in t.GetMembers(c_Members | BindingFlags.DeclaredOnly))
				{
					if (!(member is FieldInfo) && !(member is PropertyInfo))
						continue;
					if (member is PropertyInfo && (((PropertyInfo)member).GetIndexParameters().Length != 0 || !((PropertyInfo)member).CanRead))
						continue;
					if (member.IsDefined(typeof(XmlAttributeAttribute), false) || member.IsDefined(typeof(XmlElementAttribute), false))
						yield return member;
				}
			}
		}

		private static object GetValue(MemberInfo member, object o)
		{
			FieldInfo field = member as FieldInfo;
			return field != null ? field.GetValue(o) : ((PropertyInfo)member).GetValue(o, null);
		}

		/// <summary>The value as text, for primitives, strings, enums and types with a string converter of their own.</summary>
		private static bool TryConvertToString(object value, out string text)
		{
			text = null;
			if (value is string)
				text = (string)value;
			else if (value is Enum)
				text = value.ToString();
			else if (value is IFormattable && value.GetType().IsPrimitive)
				text = ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			else if (value is bool)
				text = (bool)value ? "true" : "false";
			else if (value is Type)
				text = GetAssemblyQualifiedTypeName((Type)value);
			else if (value is Unit || value is LengthBase || value is LineDef)
			{
				// Lengths and lines are written in the form their parsers read ("1in", "parent.width - 2mm", "1pt,Black").
				text = value.ToString();
				return text.Length > 0;
			}
			else
			{
				TypeConverter converter = TypeDescriptor.GetConverter(value);
				if (!IsValidTypeConverter(converter) || !converter.CanConvertTo(typeof(string)) || !converter.CanConvertFrom(typeof(string)))
					return false;
				text = converter.ConvertToString(null, CultureInfo.InvariantCulture, value);
			}
			return text != null;
		}

		private sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			bool IEqualityComparer<object>.Equals(object x, object y)
			{
				return ReferenceEquals(x, y);
			}

			int IEqualityComparer<object>.GetHashCode(object obj)
			{
				return RuntimeHelpers.GetHashCode(obj);
			}
		}
	}
}
