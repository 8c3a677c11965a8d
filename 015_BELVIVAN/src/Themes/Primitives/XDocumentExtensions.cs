using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;

namespace BELVIVAN.Themes.Primitives
{
	public static class XDocumentExtensions
	{
		public static XName KeyAttribute = XName.Get("Key", "http://schemas.microsoft.com/winfx/2006/xaml");

		public static XName NameAttribute = XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml");

		public static XName TargetTypeAttribute = XName.Get("TargetType");
		private static Dictionary<string, bool> _loadedAssemblies = new Dictionary<string, bool>();
		public static readonly Regex ClrRegex = new Regex(@"^clr-namespace:(.*?)(;assembly=.*)?$");

		/// <param name="doc"></param>
		/// <param name="localName"></param>
		/// <param name="namespaceValue"></param>
		public static void AddNamespace(this XDocument doc, string localName, string namespaceValue)
		{
			AddNamespace(doc.Root, localName, namespaceValue);
		}

		public static void AddNamespace(this XElement element, string localName, string namespaceValue)
		{
			// An existing declaration with this prefix is removed first, because adding a
			// duplicate attribute would throw.
			XName attrName = string.IsNullOrEmpty(localName) ? (XName)"xmlns" : XNamespace.Xmlns + localName;
			if (element.Attribute(attrName) != null)
				element.SetAttributeValue(attrName, null);
			element.Add(new XAttribute(attrName, namespaceValue));
		}

		/// <summary>
		/// Finds local namespace definitions for the specified element.
		/// Index of namespace is it's LocalName, key is an empty string if never set.
		/// </summary>
		public static Dictionary<string, XNamespace> GetNamespaces(this XElement element)
		{
			Dictionary<string, XNamespace> index = new Dictionary<string, XNamespace>();
			foreach (var attr in element.Attributes())
			{
				if (!attr.IsNamespaceDeclaration)
					continue;
				if (attr.Name.Namespace == XNamespace.None)
					index[string.Empty] = XNamespace.Get(attr.Value);
				else
					index[attr.Name.LocalName] = XNamespace.Get(attr.Value);
			}
			return index;
		}

		/// <summary>
		/// Finds local namespace definitions for the specified document.
		/// Index of namespace is it's LocalName, key is an empty string if never set.
		/// </summary>
		public static Dictionary<string, XNamespace> GetNamespaces(this XDocument doc)
		{
			return GetNamespaces(doc.Root);
		}

		/// <summary>
		/// Converts document to MemoryStream.
		/// </summary>
		public static MemoryStream ToMemoryStream(this XDocument doc)
		{
			MemoryStream stream1 = new MemoryStream();

			XmlWriterSettings settings = new XmlWriterSettings()
			{
				Indent = true,
				OmitXmlDeclaration = true,
				CloseOutput = true
			};
			XmlWriter writer = XmlWriter.Create(stream1, settings);

			doc.Save(writer);
			writer.Flush();

			// The bytes are copied before Close, because CloseOutput also closes the first stream.
			MemoryStream stream2 = new MemoryStream(stream1.ToArray());
			writer.Close();

			return stream2;
		}

		/// <param name="stream"></param>
		/// <returns></returns>
		public static XDocument Load(Stream stream)
		{
			return XDocument.Load(XmlReader.Create(stream));
		}

		/// <summary>
		/// Used to check whether element has key.
		/// </summary>
		public static bool HasKey(this XElement node)
		{
			return node.Attribute(XDocumentExtensions.KeyAttribute) != null ||
				node.Attribute(XDocumentExtensions.NameAttribute) != null;
		}

		/// <summary>
		/// Returns element's key - x:Key or Name value.
		/// </summary>
		public static string Key(this XElement node)
		{
			XAttribute keyAttr = node.Attribute(XDocumentExtensions.KeyAttribute);
			if (keyAttr == null)
				return node.Attribute(XDocumentExtensions.NameAttribute).Value;
			return keyAttr.Value;
		}

		/// <summary>
		/// Used to check weather element has target type.
		/// </summary>
		public static bool HasTargetType(this XElement node)
		{
			return node.Attribute(TargetTypeAttribute) != null;
		}

		/// <summary>
		/// Returns target type string.
		/// </summary>
		public static string TargetType(this XElement node)
		{
			return node.Attribute(TargetTypeAttribute).Value;
		}

		public static XName GetName(this XDocument doc, string targetType)
		{
			// Removes "{x:Type" and the closing brace, e.g. "{x:Type local:Foo}" becomes
			// "local:Foo".
			if (targetType.StartsWith("{x:Type") && targetType.EndsWith("}"))
				targetType = targetType.Substring(8, targetType.Length - 9).Trim();
			
			// "prefix:Name" resolves through the root's xmlns declarations and gives null for an
			// unknown prefix; a name without a prefix falls into the presentation namespace.
			var splittedTargetType = targetType.Split(':');
			if (splittedTargetType.Length == 2)
			{
				XNamespace xmlns;
				if (GetNamespaces(doc).TryGetValue(splittedTargetType[0], out xmlns))
					return XName.Get(splittedTargetType[1], xmlns.NamespaceName);
				return null;
			}
			else
			{
				return XName.Get(targetType, DefaultNamespace);
			}

		}

		/// <summary>
		/// Returns true without loading anything for the presentation namespace or a namespace
		/// already marked loaded; otherwise it tries to load the type. GetName returns null for an
		/// unknown prefix, which gives false here.
		/// </summary>
		public static bool IsTypeLoaded(string targetType, XDocument doc)
		{
			XName name = GetName(doc, targetType);
			if (name == null)
				return false;
			string namespaceDefinition = name.NamespaceName;
			if (namespaceDefinition == DefaultNamespace ||
				(_loadedAssemblies.ContainsKey(namespaceDefinition) && _loadedAssemblies[namespaceDefinition]))
				return true;
			Type type;
			return TryLoadType(targetType, doc, out type);
		}
		public static bool IsAssemblyLoaded(XName name, XDocument doc)
		{
			string namespaceDefinition = name.NamespaceName;
			if (namespaceDefinition == DefaultNamespace ||
				(_loadedAssemblies.ContainsKey(namespaceDefinition) && _loadedAssemblies[namespaceDefinition]))
				return true;
			return false;
		}

		public static bool TryLoadType(string targetType, XDocument doc, out Type type)
		{
			return TryLoadType(GetName(doc, targetType), out type);
		}

		public static bool TryLoadType(XName name, out Type type)
		{
			type = null;
			if (name == null)
				return false;
			// A namespace is retried unless it is already cached as failed; once marked false it
			// always fails from then on.
			if (!_loadedAssemblies.ContainsKey(name.NamespaceName) || _loadedAssemblies[name.NamespaceName])
			{
				bool ok = true;
				try
				{
					string localName = name.LocalName;
					string ns;
					string asm;
					if (MiscUtils.ParseClrNsDef(name.NamespaceName, out ns, out asm) && !string.IsNullOrEmpty(ns))
						localName = ns + "." + localName;
					type = TypeUtils.FindTypeByName(localName);
					ok = type != null;
				}
				catch (XamlParseException)
				{
					ok = false;
				}
				// A success for one type marks the whole namespace as loaded, and a later failure
				// never clears an earlier success.
				_loadedAssemblies[name.NamespaceName] = ok || (_loadedAssemblies.ContainsKey(name.NamespaceName) && _loadedAssemblies[name.NamespaceName]);
				return ok;
			}
			return false;
		}

		/// <summary>
		/// An x:Key or Name wins over TargetType; a keyless style yields the loaded Type as its
		/// key, or false when the type cannot be loaded.
		/// </summary>
		public static bool TryGetUniqueKey(this XDocument motherDocument, XElement element, out object key)
		{
			if (element.HasKey())
			{
				key = element.Key();
				return true;
			}
			if (element.HasTargetType())
			{
				Type type;
				if (TryLoadType(element.TargetType(), motherDocument, out type))
				{
					key = type;
					return true;
				}
			}

			key = null;
			return false;
		}

		private const string DefaultNamespaceTypeLoaderTemplate = "<{0} xmlns=\"{1}\" />";
		public const string DefaultNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
	}
}
