using System.Windows;
using System.Xml.Linq;
using System.Collections.Generic;

namespace BELVIVAN.Themes.Primitives
{
	/// <summary>
	/// Represents an item in the resource set. Stores resource xml and key.
	/// </summary>
	public class ResourceItem
	{
		/// <summary>
		/// Returns a resource key. Can be anything.
		/// </summary>
		public object Key { get; protected set; }

		/// <summary>
		/// Returns a xml for the resource.
		/// </summary>
		public XElement Resource { get; protected set; }

		/// <summary>
		/// Returns the resource source (<see cref="ResourceDictionary.Source"/> attribute value). 
		/// Can be anything if resource is not taken from external resource dictionary.
		/// For example, if resource was taken from "Theme/ResourceDictionary1.xaml#Button#DependencyResource", then source 
		/// has the value of "Theme/ResourceDictionary1.xaml#Button".
		/// </summary>
		public string Source { get; protected set; }

		/// <summary>
		/// Hash and equality use only Key, so two items with the same key but different xml or
		/// source count as the same resource.
		/// </summary>
		public override int GetHashCode()
		{
			return Key.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is ResourceItem && object.Equals(Key, (obj as ResourceItem).Key);
		}

		/// <summary>
		/// Protected constructor to be used by derived classes.
		/// </summary>
		protected ResourceItem() { }

		/// <summary>
		/// Creates new resource item.
		/// </summary>
		/// <param name="element">Element that defines resource in xaml.</param>
		/// <param name="source">Source. Pass "#Key" string the element has x:Key or Name attribute. 
		/// Pass "targetType" string to the element if TargetType attribute specified. 
		/// If element is external - pass source to external dictionary.</param>
		/// <param name="key">Key that later will be used as a key for VisualDependenciesGraph.AddNode method.</param>
		public ResourceItem(XElement element, string source, object key)
		{
			// Source and key may be null, but the element may not, because the graph reads
			// Resource from every node.
			if (element == null)
				throw new System.ArgumentNullException("element");
			this.Resource = element;
			this.Source = source;
			this.Key = key;
		}
	}

	/// <summary>
	/// Placeholder for a key that something references before the defining resource is known; if it
	/// is never replaced, sorting reports it as a missing reference.
	/// </summary>
	internal class TemporalResourceItem : ResourceItem
	{
		public TemporalResourceItem(string key, ResourceItem referencedBy)
		{
			// Gives the placeholder a dummy element so code that reads Resource does not get null.
			this.Resource = new XElement(XName.Get("temporal"));
			this.Key = key;
			this.Source = "?";
			this.ReferencedBy = referencedBy;
		}

		public ResourceItem ReferencedBy { get; set; }
	}

	/// <summary>
	/// A graph that stores dependency between different resources.
	/// </summary>
	public class ResourcesGraph : Graph<ResourceItem>
	{
		/// <summary>
		/// Maps each resource key to its node, so key lookups skip a scan of the node list; AddNode
		/// keeps it in step with the graph.
		/// </summary>
		private Dictionary<object, GraphNode<ResourceItem>> _cache = new Dictionary<object, GraphNode<ResourceItem>>();

		/// <summary>
		/// Check for key contains.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool ContainsKey(object key)
		{
			return _cache.ContainsKey(key);
		}

		/// <summary>
		/// Updates node's item. Used to update temporal node when it references some resource.
		/// </summary>
		/// <param name="res"></param>
		internal void UpdateNode(ResourceItem res)
		{
			// Replaces the value of the node that already holds this key, so a placeholder becomes
			// the real resource and keeps its existing edges; it throws if the key was never
			// added.
			_cache[res.Key].Value = res;
		}

		/// <summary>
		/// Adds a node to the graph.
		/// </summary>
		/// <param name="res">A resource to add to the graph.</param>
		public override void AddNode(ResourceItem res)
		{
			GraphNode<ResourceItem> node = new GraphNode<ResourceItem>(res);
			AddNode(node);
			// Dictionary.Add throws on a duplicate key; this happens after the node is already in
			// the graph, so a duplicate leaves a node without a cache entry.
			_cache.Add(res.Key, node);
		}

		/// <summary>
		/// Finds a resource by the specified key.
		/// </summary>
		/// <param name="key"></param>
		public ResourceItem FindByKey(object key)
		{
			// Throws KeyNotFoundException for an unknown key; check ContainsKey first.
			return _cache[key].Value;
		}
	}
}
