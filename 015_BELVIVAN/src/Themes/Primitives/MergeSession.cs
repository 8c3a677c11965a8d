/*
 * Merges the resources of several XAML resource dictionaries into one ResourceDictionary document.
 * Add is called once per source document: it reconciles namespace prefixes into _currentNamespaces
 * and collects mc:Ignorable prefixes. It hands merged-dictionary elements to the subclass, and
 * copies every other keyed top-level element into a ResourcesGraph node linked to the resources it
 * references. A reference that is not yet known becomes a TemporalResourceItem placeholder.
 * Reading MergedDocument then declares the gathered namespaces and emits the resources in
 * dependency order. Problems are collected as text in Errors rather than thrown.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace BELVIVAN.Themes.Primitives
{
  public abstract class MergeSession
  {
    private const string MarkupCompatibility = "http://schemas.openxmlformats.org/markup-compatibility/2006";
    protected ResourcesGraph _dependencies = new ResourcesGraph();
    /// <summary>
    /// Maps each prefix of the merged output to its namespace; keys come from GenerateNSKey, so the
    /// empty key is only ever given to the WPF presentation namespace.
    /// </summary>
    protected System.Collections.Generic.Dictionary<string, XNamespace> _currentNamespaces = new System.Collections.Generic.Dictionary<string, XNamespace>();
    private System.Collections.Generic.List<string> _ignorableNamespaces = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Matches values that begin with '{' and contain StaticResource or DynamicResource followed by
    /// a space; resName is the text up to the next '}'. For '{Binding Source={StaticResource
    /// Brush1}}' it yields 'Brush1'.
    /// </summary>
    protected static readonly System.Text.RegularExpressions.Regex staticResourceRegex = new System.Text.RegularExpressions.Regex("^{.*(StaticResource|DynamicResource) (?<resName>[^}]*)");

    public MergeSession()
    {
      this.Errors = new System.Collections.Generic.List<string>();
    }

    /// <summary>
    /// Receives each top-level ResourceDictionary.MergedDictionaries element of a document passed
    /// to Add, in place of the normal resource handling.
    /// </summary>
    protected abstract void AddMergedDictionaries(XElement elem);

    public System.Collections.Generic.List<string> Errors { get; private set; }

    public ResourcesGraph Dependencies
    {
      get
      {
        return this._dependencies;
      }
    }

    public void Add(XDocument doc, string docName, string assemblyName)
    {
      System.Collections.Generic.Dictionary<string, XNamespace> namespaces = doc.GetNamespaces();
      System.Collections.Generic.IEnumerable<XElement> xelements = doc.Root.Elements();
      using (System.Collections.Generic.Dictionary<string, XNamespace>.Enumerator enumerator = namespaces.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          System.Collections.Generic.KeyValuePair<string, XNamespace> ns = enumerator.Current;
          // A clr-namespace URI without an assembly gets assemblyName appended before any
          // comparison, so a bare clr-namespace in this document is tied to that assembly.
          XNamespace ns1 = this.CleanNamespace(ns.Value, assemblyName);
          if (ns1.NamespaceName.EndsWith(".4.6.2"))
          {
            string[] strArray = ns1.NamespaceName.Split(';');
            if (strArray.Length == 2)
            {
              // Trim removes any of the characters in 'assembly=' from both ends rather than the
              // prefix as a unit; for 'assembly=X.4.6.2' the result is 'X.4.6.2'.
              string shortName = strArray[1].Trim("assembly=".ToCharArray());
              // When that assembly is not loaded, the prefix declaration and every top-level
              // element with an attribute value starting with the prefix are removed, and the
              // namespace is not registered.
              if (MiscUtils.FindLoadedAssembly(shortName) == null)
              {
                XAttribute xattribute = doc.Root.Attributes().FirstOrDefault<XAttribute>((Func<XAttribute, bool>) (x => ns.Key.Equals(x.Name.LocalName)));
                if (xattribute != null)
                  xattribute.Remove();
                // The loop runs backwards because xelements re-reads the live child list on each
                // Count and ElementAt call, so a removal shifts only indexes already visited.
                for (int index = xelements.Count<XElement>() - 1; index >= 0; --index)
                {
                  XElement xelement = xelements.ElementAt<XElement>(index);
                  if (xelement.Attributes().Any<XAttribute>((Func<XAttribute, bool>) (x => x.Value != null && x.Value.StartsWith(ns.Key))))
                    xelement.Remove();
                  else if (shortName == "BELVIVAN.GanttView.4.6.2" && (xelement.FirstAttribute != null && xelement.FirstAttribute.Value == "CalendarControlTemplate2"))
                    xelement.Remove();
                }
                continue;
              }
            }
          }
          doc.AddNamespace(ns.Key, ns1.NamespaceName);
          // A prefix that already holds the same namespace is left as it is; a new prefix, or one
          // that clashes, is stored under a key from GenerateNSKey. For example, 'local' seen
          // first with one namespace and later with another is stored the second time as 'ns1' if
          // that key is free.
          if (!this._currentNamespaces.ContainsKey(ns.Key) || this._currentNamespaces[ns.Key] != ns1)
          {
            string str = this.GenerateNSKey(ns.Key, ns1);
            doc.AddNamespace(str, ns1.NamespaceName);
            this._currentNamespaces[str] = ns1;
          }
        }
      }
      // Ignorable prefixes from all documents are merged without duplicates, in first-seen order;
      // MergedDocument writes them back as one mc:Ignorable attribute.
      XAttribute xattribute1 = doc.Root.Attribute(XName.Get("Ignorable", "http://schemas.openxmlformats.org/markup-compatibility/2006"));
      if (xattribute1 != null)
      {
        foreach (string str in xattribute1.Value.Split(' '))
        {
          if (!this._ignorableNamespaces.Contains(str))
            this._ignorableNamespaces.Add(str);
        }
      }
      // Elements are handled in document order, so a later element whose key is already present
      // reaches UpdateNode through AddResourceItem.
      foreach (XElement elem in xelements)
      {
        if (elem.Name.LocalName == "ResourceDictionary.MergedDictionaries")
          this.AddMergedDictionaries(elem);
        else
          this.AddElement(elem, docName, assemblyName);
      }
    }

    /// <summary>
    /// A rejected element becomes an error naming the element, stripped of its children, and the
    /// location. An element for which TryGetUniqueKey finds no key is dropped without any error.
    /// </summary>
    private void AddElement(XElement elem, string location, string assemblyName)
    {
      XElement xelement1 = this.CleanElement(elem, assemblyName);
      if (xelement1 == null)
      {
        XElement xelement2 = new XElement(elem);
        xelement2.RemoveNodes();
        System.Collections.Generic.List<string> errors = this.Errors;
        string[] strArray = new string[3]{ "Invalid element ", null, null };
        XElement element = xelement2;
        string str1 = element != null ? element.ToString() : (string) null;
        strArray[1] = str1;
        string str2 = " in " + location;
        strArray[2] = str2;
        string str3 = string.Concat(strArray);
        errors.Add(str3);
      }
      else
      {
        ResourceItem res = (ResourceItem) null;
        object key;
        if (!elem.Document.TryGetUniqueKey(xelement1, out key))
          return;
        res = new ResourceItem(xelement1, location, key);
        this.AddResourceItem(res);
      }
    }

    /// <summary>
    /// An existing key goes to UpdateNode, after an error is recorded when both the old and the new
    /// resource have a TargetType and the two differ; a new key is added as a node.
    /// </summary>
    protected virtual void AddResourceItem(ResourceItem res)
    {
      if (this._dependencies.ContainsKey(res.Key))
      {
        if (res.Resource.HasTargetType())
        {
          XElement resource = this._dependencies.FindByKey(res.Key).Resource;
          if (resource.HasTargetType() && resource.TargetType() != res.Resource.TargetType())
            this.Errors.Add(string.Format("TargetType of the overriding resource is different from the original one ({0} != {1}), for resource {2} in {3}", (object) resource.TargetType(), (object) res.Resource.TargetType(), (object) res.Key, (object) res.Source));
        }
        this._dependencies.UpdateNode(res);
      }
      else
        this._dependencies.AddNode(res);
      // Every attribute of the resource and of its descendants is checked for a resource
      // reference; each name found becomes an edge from res to the target, so Sort later places
      // the target first.
      using (System.Collections.Generic.IEnumerator<XElement> enumerator1 = res.Resource.DescendantsAndSelf().GetEnumerator())
      {
        while (enumerator1.MoveNext())
        {
          XElement element = enumerator1.Current;
          using (System.Collections.Generic.IEnumerator<XAttribute> enumerator2 = element.Attributes().GetEnumerator())
          {
            while (enumerator2.MoveNext())
            {
              XAttribute xattribute = enumerator2.Current;
              System.Text.RegularExpressions.Match match = MergeSession.staticResourceRegex.Match(xattribute.Value);
              if (match.Success)
              {
                string keyName = match.Groups["resName"].Value.Trim();
                bool flag = false;
                // A reference counts as local, and gets no edge, when an element earlier in
                // document order inside this same resource carries that key.
                foreach (XElement xelement in res.Resource.DescendantNodesAndSelf().Where<XNode>((Func<XNode, bool>) (n => n is XElement && n.IsBefore((XNode) element))))
                {
                  if (xelement.HasKey() && xelement.Key() == keyName)
                  {
                    flag = true;
                    break;
                  }
                }
                if (!flag)
                {
                  ResourceItem resourceItem;
                  if (this._dependencies.ContainsKey(keyName))
                  {
                    resourceItem = this._dependencies.FindByKey(keyName);
                  }
                  else
                  {
                    // An unknown name gets a placeholder that records which resource referred to
                    // it; SortUsedResources reports any placeholder still in the graph when output
                    // is built.
                    resourceItem = (ResourceItem) new TemporalResourceItem(keyName, res);
                    this._dependencies.AddNode(resourceItem);
                  }
                  this._dependencies.AddDirectedEdge(res, resourceItem);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Takes the first '{x:Type …}' in the key text, drops any prefix before ':' and checks whether
    /// a type of that name can be found. For '{ComponentResourceKey TypeInTargetAssembly={x:Type
    /// local:Foo}, ResourceId=Bar}' it looks up 'Foo'. With no '{x:Type', no closing '}', or
    /// nothing after the colon, the name is empty and the result is false.
    /// </summary>
    internal bool IsAssemblyLoaded(string componentResourceKey)
    {
      int num = componentResourceKey.IndexOf("{x:Type");
      if (num < 0)
        return false;
      int startIndex1 = num;
      string str1 = componentResourceKey.Substring(startIndex1);
      num = str1.IndexOf("}");
      string str2 = str1.Substring(0, num + 1);
      string typeRef = MiscUtils.UnwrapXType(str2.Trim());
      int index = typeRef.IndexOf(':');
      string str3 = "";
      if (index < 0)
        str3 = typeRef;
      else if (index < typeRef.Length - 1)
        str3 = typeRef.Substring(index + 1).Trim();
      return TypeUtils.FindTypeByName(str3) != (Type) null;
    }

    /// <summary>
    /// Builds a new document on every read. It runs AddInheritedStyles before adding anything,
    /// declares every collected prefix, and then appends the resources in Sort order. Because
    /// SortUsedResources reports placeholders while it is enumerated, each read appends those
    /// errors to Errors again.
    /// </summary>
    public XDocument MergedDocument
    {
      get
      {
        XDocument resourceDictionaryDocument = MergeSession.NewResourceDictionaryDocument();
        this.AddInheritedStyles();
        foreach (System.Collections.Generic.KeyValuePair<string, XNamespace> currentNamespace in this._currentNamespaces)
          resourceDictionaryDocument.AddNamespace(currentNamespace.Key, currentNamespace.Value.NamespaceName);
        if (this._ignorableNamespaces.Count > 0)
        {
          string str = this._ignorableNamespaces[0];
          foreach (string ignorableNamespace in this._ignorableNamespaces.Skip<string>(1))
            str = str + " " + ignorableNamespace;
          resourceDictionaryDocument.Root.Add((object) new XAttribute(XNamespace.Get("http://schemas.openxmlformats.org/markup-compatibility/2006") + "Ignorable", (object) str));
        }
        foreach (XElement xelement in this.SortUsedResources(resourceDictionaryDocument))
          resourceDictionaryDocument.Root.Add((object) xelement);
        return resourceDictionaryDocument;
      }
    }

    private static XDocument NewResourceDictionaryDocument()
    {
      return new XDocument(new object[1]
      {
        (object) new XElement(XName.Get("ResourceDictionary", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"))
      });
    }

    /// <summary>
    /// Works on a deep copy, so the source document is unchanged. Returns null when the element
    /// uses a BELVIVAN clr namespace whose assembly is not loaded, or when a TargetType prefix is
    /// undeclared.
    /// </summary>
    private XElement CleanElement(XElement element, string assemblyName)
    {
      XNamespace defaultNamespace = element.GetDefaultNamespace();
      XElement elem = new XElement(element);
      foreach (XElement xelement1 in elem.DescendantsAndSelf())
      {
        // A BELVIVAN clr namespace naming an assembly that is not loaded rejects the whole
        // element, even when it appears only on a descendant.
        if (xelement1.Name.Namespace.NamespaceName.Contains("clr-namespace:BELVIVAN"))
        {
          string[] strArray = xelement1.Name.Namespace.NamespaceName.Split(';');
          if (strArray.Length == 2 && MiscUtils.FindLoadedAssembly(strArray[1].Replace("assembly=", "")) == null)
            return (XElement) null;
        }
        // Names in the source's default namespace move to the WPF presentation namespace; all
        // other names go through CleanNamespace.
        xelement1.Name = XName.Get(xelement1.Name.LocalName, xelement1.Name.Namespace == defaultNamespace ? "http://schemas.microsoft.com/winfx/2006/xaml/presentation" : this.CleanNamespace(xelement1.Name.Namespace, assemblyName).NamespaceName);
        // The attributes are listed first because re-adding them under a cleaned namespace changes
        // the element's attribute collection.
        foreach (XAttribute xattribute in xelement1.Attributes().ToList<XAttribute>())
        {
          XNamespace ns = this.CleanNamespace(xattribute.Name.Namespace, assemblyName);
          if (ns != xattribute.Name.Namespace)
          {
            xelement1.SetAttributeValue(xattribute.Name, (object) null);
            xelement1.SetAttributeValue(ns + xattribute.Name.LocalName, (object) xattribute.Value);
          }
        }
        foreach (XAttribute xattribute in xelement1.Attributes())
        {
          if (xattribute.Name.LocalName == "TargetType")
          {
            // A value such as '{x:Type local:Foo}' is unwrapped to 'local:Foo'. The prefix is
            // looked up in the source document and replaced with the first merged prefix found for
            // the same namespace, giving the bare form 'ns1:Foo' when 'local' was stored as ns1.
            // If no merged prefix matches, an error is recorded and the value is kept.
            string[] strArray = MiscUtils.UnwrapXType(xattribute.Value.Trim()).Split(':');
            if (strArray.Length == 2)
            {
              XNamespace targetNamespace;
              if (!element.Document.GetNamespaces().TryGetValue(strArray[0], out targetNamespace))
                return (XElement) null;
              System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, XNamespace>> list = this._currentNamespaces.Where<System.Collections.Generic.KeyValuePair<string, XNamespace>>((Func<System.Collections.Generic.KeyValuePair<string, XNamespace>, bool>) (n => n.Value == targetNamespace)).ToList<System.Collections.Generic.KeyValuePair<string, XNamespace>>();
              if (list.Count > 0)
              {
                string key = list[0].Key;
                xattribute.Value = key + ":" + strArray[1];
              }
              else
              {
                object key;
                element.Document.TryGetUniqueKey(element, out key);
                this.Errors.Add(string.Format("Cannot find namespace {0}:{1} referenced in {2}", (object) strArray[0], (object) strArray[1], (object) key));
              }
            }
          }
        }
      }
      return elem;
    }

    protected virtual XNamespace CleanNamespace(XNamespace ns, string assemblyName)
    {
      // For 'clr-namespace:Foo' and assemblyName 'Bar' this returns
      // 'clr-namespace:Foo;assembly=Bar'; any other namespace is returned unchanged.
      if (ns.NamespaceName.Contains("clr-namespace:") && !ns.NamespaceName.Contains(";assembly="))
        return XNamespace.Get(ns.NamespaceName + ";assembly=" + assemblyName);
      return ns;
    }

    /// <summary>
    /// The presentation namespace always gets the empty key, making it the default namespace.
    /// Otherwise the preferred key is kept when unused, or else the lowest unused 'nsN' from 1
    /// upward is chosen, such as 'ns3' when ns1 and ns2 are taken.
    /// </summary>
    protected string GenerateNSKey(string preferredKey, XNamespace ns)
    {
      if (ns == (XNamespace) "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
        return "";
      if (!string.IsNullOrEmpty(preferredKey) && !this._currentNamespaces.ContainsKey(preferredKey))
        return preferredKey;
      int num = 1;
      while (this._currentNamespaces.ContainsKey("ns" + num.ToString()))
        ++num;
      return "ns" + num.ToString();
    }

    /// <summary>
    /// Graph.Sort puts referenced resources before the resources that use them, except within
    /// reference cycles, so StaticResource lookups in the output meet keys already defined.
    /// Placeholders are left out and reported instead.
    /// </summary>
    protected virtual System.Collections.Generic.IEnumerable<XElement> SortUsedResources(XDocument doc)
    {
      foreach (GraphNode<ResourceItem> node in this._dependencies.Sort())
      {
        TemporalResourceItem tempRes = node.Value as TemporalResourceItem;
        if (tempRes == null)
        {
          yield return node.Value.Resource;
        }
        else
        {
          this.Errors.Add(string.Format("Cannot find {0} referenced by {1} in {2}.", (object) tempRes.Key, (object) tempRes.ReferencedBy.Key, (object) tempRes.ReferencedBy.Source));
        }
      }
    }

    /// <summary>
    /// Hook run at the start of each MergedDocument read; it is empty here.
    /// </summary>
    protected virtual void AddInheritedStyles()
    {
    }
  }
}
