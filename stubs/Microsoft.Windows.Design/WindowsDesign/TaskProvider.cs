// Stand-in for the Visual Studio designer host API (Microsoft.Windows.Design): the task provider base that
// 084_Design's data source task provider derives from. The host activates a provider for the selected item and
// deactivates it when the selection moves on.
namespace Microsoft.Windows.Design.Interaction
{
    using Microsoft.Windows.Design.Features;
    using Microsoft.Windows.Design.Model;

    /// <summary>A feature that offers tasks (adorners, commands) for the items it is activated for.</summary>
    public abstract class TaskProvider : FeatureProvider
    {
    }

    /// <summary>A task provider activated for the primary selection only.</summary>
    public abstract class PrimarySelectionTaskProvider : TaskProvider
    {
        /// <summary>Called by the host when item becomes the primary selection.</summary>
        protected virtual void Activate(ModelItem item)
        {
        }

        /// <summary>Called by the host when the primary selection moves away.</summary>
        protected virtual void Deactivate()
        {
        }
    }
}

namespace Microsoft.Windows.Design
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>A piece of state the host publishes in an editing context.</summary>
    public abstract class ContextItem
    {
        public abstract Type ItemType { get; }
    }

    /// <summary>The context items of an editing context, one per item type.</summary>
    public class ContextItemManager : IEnumerable<ContextItem>
    {
        private readonly Dictionary<Type, ContextItem> _items = new Dictionary<Type, ContextItem>();

        public void SetValue(ContextItem value) => _items[value.ItemType] = value;

        public TItemType GetValue<TItemType>() where TItemType : ContextItem
        {
            ContextItem item;
            return _items.TryGetValue(typeof(TItemType), out item) ? (TItemType)item : null;
        }

        public IEnumerator<ContextItem> GetEnumerator() => _items.Values.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The project being designed: its own assembly and the assemblies it references.</summary>
    public class AssemblyReferences : ContextItem
    {
        private readonly List<AssemblyName> _references;

        public AssemblyReferences(AssemblyName localAssemblyName, IEnumerable<AssemblyName> references)
        {
            LocalAssemblyName = localAssemblyName;
            _references = references.ToList();
        }

        public AssemblyName LocalAssemblyName { get; }

        public IEnumerable<AssemblyName> ReferencedAssemblies => _references;

        public override Type ItemType => typeof(AssemblyReferences);

        /// <summary>The types of the referenced assemblies that derive from (or are) baseType.</summary>
        public IEnumerable<Type> GetTypes(Type baseType)
        {
            foreach (var name in _references)
            {
                Type[] types;
                try
                {
                    types = Assembly.Load(name).GetTypes();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (var type in types.Where(baseType.IsAssignableFrom))
                    yield return type;
            }
        }
    }
}
