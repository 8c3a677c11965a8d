/*
 * Merges theme resource dictionaries. Merged dictionaries are read from application resource
 * streams, but only when the assembly named in their pack URI is already loaded. A resource
 * survives when its target type or its namespace's assembly can be loaded. The survivors are
 * topologically sorted, and placeholder items are reported as errors instead of being emitted. For
 * inherited control types that have no style of their own, it also adds styles based on their
 * nearest styled ancestor.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BELVIVAN.Themes.Primitives
{
	public class ThemingSession : MergeSession
	{
		/// <summary>
		/// Local names of keyed resources that are kept even when their XML namespace is not a
		/// loaded assembly.
		/// </summary>
		private static readonly List<string> ResourcesToPreserve = new List<string>()
		{
			"SolidColorBrush",
			"CornerRadius",
			"Thickness", 
			"Double", 
			"LinearGradientBrush", 
			"Color"
		};

		protected override void AddMergedDictionaries(XElement elem)
		{
			foreach (var el in elem.Elements(XName.Get("ResourceDictionary", XDocumentExtensions.DefaultNamespace)))
			{
				// get source attribute
				var sa = el.Attribute(XName.Get("Source"));
				// Dictionaries without a Source attribute are skipped.
				if (sa == null)
					continue;

				// read and add document
				Stream stream = MiscUtils.GetApplicationResourceStream(new Uri(sa.Value, UriKind.Relative));
				if (stream != null)
				{
					var uri = new PackUri(sa.Value);
					var name = uri.AssemblyName;
					var loadedAssembly = MiscUtils.FindLoadedAssembly(name);
					if (loadedAssembly != null)
						Add(XDocumentExtensions.Load(stream), sa.Value, name);
				}
			}
		}

		/// <param name="doc"></param>
		protected override IEnumerable<XElement> SortUsedResources(XDocument doc)
		{
			// The design-mode check runs once, before the loop.
			bool inDesignMode = PlatformIndependent.IsInDesignMode(new System.Windows.Controls.Border());
			// The marking pass paints each node to keep; ToList snapshots the nodes so the graph
			// is not enumerated while it changes.
			foreach (Node<ResourceItem> node in _dependencies.Nodes.ToList())
			{
				XElement element = ((GraphNode<ResourceItem>)node).Value.Resource;
				if (element.HasTargetType())
				{
					// In design mode, keyed ComponentResourceKey resources are left unpainted, so
					// they are removed below.
					if (inDesignMode && element.HasKey() &&
						element.Key().ToString().Contains("ComponentResourceKey") &&
						element.Name.LocalName != "ResourceDictionary")
						continue;
					else if (XDocumentExtensions.IsTypeLoaded(element.TargetType(), doc))
						((GraphNode<ResourceItem>)node).Paint();
				}
				else if (element.HasKey())
				{
					string localName = element.Name.LocalName;
					if (localName != "ResourceDictionary")
					{
						if (ResourcesToPreserve.Contains(localName) || XDocumentExtensions.IsAssemblyLoaded(element.Name, doc))
						{
							((GraphNode<ResourceItem>)node).Paint();
						}
						else
						{
							// The fallback keeps a keyed resource from an unloaded namespace only
							// when its key is a ComponentResourceKey whose assembly is loaded.
							string key = element.Key().ToString();
							if (key.Contains("ComponentResourceKey") &&
								IsAssemblyLoaded(key))
								((GraphNode<ResourceItem>)node).Paint();
						}
					}
				}
			}

			// remove non-painted nodes from dependency graph
			foreach (var node in _dependencies.Nodes.Cast<GraphNode<ResourceItem>>().Where(n => !n.IsPainted).ToList())
			{
				// Removal runs over a materialized list, because removing from the graph while
				// enumerating it would fail.
				_dependencies.Remove(node.Value);
			}

			// This is an iterator, so filtering, removal and error reporting happen only when the
			// caller enumerates the result.
			foreach (var node in _dependencies.Sort())
			{
				var temp = node.Value as TemporalResourceItem;
				if (temp == null)
					yield return node.Value.Resource;
				else
					Errors.Add(string.Format("Cannot find {0} referenced by {1} in {2}.", temp.Key, temp.ReferencedBy.Key, temp.ReferencedBy.Source));
			}
		}

		protected override void AddInheritedStyles()
		{
			string inputNamespace = string.Format("clr-namespace:C1.{0}.Input;assembly=C1.{0}.Input", "WPF");
			XName[] forcedInherits = {
				XName.Get("C1MaskedTextBox", inputNamespace)
			};

			// add style for descendant types
			foreach (var type in LoadTypes(forcedInherits).Concat(C1Theme.InheritedTypes))
			{
				if (_dependencies.ContainsKey(type))
					continue;

				Type baseType = type.BaseType;
				// The loop climbs the base-type chain to the nearest ancestor styled by Type; if
				// none exists, the type gets no style.
				while (baseType != null && !_dependencies.ContainsKey(baseType))
				{
					baseType = baseType.BaseType;
				}
				if (baseType == null)
					continue;

				// add the base type by name if it is not added already
				if (!_dependencies.ContainsKey(baseType.FullName))
				{
					// Gives the base style an x:Key equal to the type's full name, so BasedOn can
					// reference it. It then adds a Type-keyed style based on that name.
					var baseTypeNode = _dependencies.FindByKey(baseType);
					baseTypeNode.Resource.Add(new XAttribute(XDocumentExtensions.KeyAttribute, baseType.FullName));
					AddResourceItem(new ResourceItem(baseTypeNode.Resource, baseTypeNode.Source, baseType.FullName));

					// add the style which defines the base type by Type
					XElement style = new XElement(XName.Get("Style", XDocumentExtensions.DefaultNamespace),
						new XAttribute(baseTypeNode.Resource.Attribute(XDocumentExtensions.TargetTypeAttribute)),
						new XAttribute(XName.Get("BasedOn"), "{StaticResource " + baseType.FullName + "}"));
					AddResourceItem(new ResourceItem(style, baseTypeNode.Source, baseType));
				}

				// Add descendant style
				string namespaceName = "clr-namespace:" + type.Namespace + ";assembly=" + type.Assembly.FullName.Split(',')[0];
				var namespaceKeyPair = _currentNamespaces.FirstOrDefault(kv => kv.Value == namespaceName);
				string namespaceKey;
				// When no prefix maps to this namespace, FirstOrDefault returns a default pair
				// with a null Key, so a new prefix is generated and recorded.
				if (string.IsNullOrEmpty(namespaceKeyPair.Key))
				{
					namespaceKey = GenerateNSKey(namespaceKeyPair.Key, namespaceName);
					_currentNamespaces[namespaceKey] = namespaceName;
				}
				else
				{
					namespaceKey = namespaceKeyPair.Key;
				}

				// For example, this produces TargetType "p:Foo" and BasedOn "{StaticResource
				// My.Ctl.BaseControl}".
				XElement descendantStyle = new XElement(XName.Get("Style", XDocumentExtensions.DefaultNamespace),
					new XAttribute(XDocumentExtensions.TargetTypeAttribute, namespaceKey + ":" + type.Name),
					new XAttribute(XName.Get("BasedOn"), "{StaticResource " + baseType.FullName + "}"));
				// Note: takes styleKey == type instead of type.FullName
				AddResourceItem(new ResourceItem(descendantStyle, "Inherited style", type));
			}
		}

		private IEnumerable<Type> LoadTypes(IEnumerable<XName> names)
		{
			foreach (XName xName in names)
			{
				Type type;
				// Names whose type cannot be loaded are skipped.
				if (XDocumentExtensions.TryLoadType(xName, out type))
					yield return type;
			}
		}
	}
}
