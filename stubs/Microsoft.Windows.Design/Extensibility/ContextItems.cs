// Stand-in for the Visual Studio designer host API (Microsoft.VisualStudio.DesignTools.Extensibility.*):
// members called by the design parts: context items and assembly references,
// the typed view of a model item's properties, and selection task providers.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace Microsoft.VisualStudio.DesignTools.Extensibility
{
    /// <summary>A value the host keeps in the editing context, one per item type.</summary>
    public abstract class ContextItem
    {
        public abstract Type ItemType { get; }
    }

    /// <summary>The context items of an editing context.</summary>
    public sealed class ContextItemManager
    {
        readonly Dictionary<Type, ContextItem> _items = new Dictionary<Type, ContextItem>();

        // An item never set reads as a new default instance of its type.
        public TItemType GetValue<TItemType>() where TItemType : ContextItem, new() =>
            _items.TryGetValue(typeof(TItemType), out var value) ? (TItemType)value : new TItemType();

        public void SetValue(ContextItem value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            _items[value.ItemType] = value;
        }
    }

    public sealed class AssemblyIdentifier
    {
        public AssemblyIdentifier(string name, string path)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Path = path;
        }
        public string Name { get; }
        public string Path { get; }
    }

    /// <summary>The assemblies the designed project references.</summary>
    public sealed class AssemblyReferences : ContextItem
    {
        public AssemblyReferences() : this(Enumerable.Empty<AssemblyIdentifier>()) { }
        public AssemblyReferences(IEnumerable<AssemblyIdentifier> assemblies) { ReferencedAssemblies = assemblies.ToArray(); }
        public IEnumerable<AssemblyIdentifier> ReferencedAssemblies { get; }
        public override Type ItemType => typeof(AssemblyReferences);
    }
}

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Model
{
    /// <summary>Members of a model item found by name.</summary>
    public abstract class ModelMemberCollection<TItemType, TFindType>
    {
        public abstract TItemType this[string name] { get; }
    }
}

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Interaction
{
    /// <summary>Runs when an item of the provider's type becomes the primary selection.</summary>
    public abstract class PrimarySelectionTaskProvider : FeatureProvider
    {
        protected virtual void Activate(ModelItem item) { }

        /// <summary>The editing context of the item last activated.</summary>
        protected EditingContext Context { get; private set; }

        /// <summary>Called by the host when the primary selection changes to <paramref name="item"/>.</summary>
        public void OnActivate(ModelItem item)
        {
            Context = item.Context;
            Activate(item);
        }
    }
}
