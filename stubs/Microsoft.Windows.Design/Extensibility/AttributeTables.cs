// Stand-in for the Visual Studio designer host API (Microsoft.VisualStudio.DesignTools.Extensibility.*):
// members called by the design parts.
using System;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Metadata
{
    /// <summary>Names the class whose AttributeTable a design assembly provides (the older form of ProvideMetadata).</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ProvideAttributeTableAttribute : Attribute
    {
        public ProvideAttributeTableAttribute(Type attributeTableProviderType) { AttributeTableProviderType = attributeTableProviderType; }
        public Type AttributeTableProviderType { get; }
    }
}

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Metadata
{
    using System.Linq;

    /// <summary>Resolves type identifiers against the assemblies loaded in the designer.</summary>
    public static class MetadataFactory
    {
        public static TypeDefinition ResolveType(EditingContext context, TypeIdentifier typeIdentifier) =>
            typeIdentifier as TypeDefinition ?? new TypeDefinition(typeIdentifier.FullName);

        // The CLR type of that name in a loaded assembly, or null when none is loaded.
        internal static Type GetRuntimeType(TypeIdentifier type) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type.FullName, false)).FirstOrDefault(t => t != null);
    }

    public static class TypeDefinitionExtensions
    {
        /// <summary>True for the type itself and for types derived from it (when both are loaded).</summary>
        public static bool IsSubclassOf(this TypeDefinition type, TypeDefinition baseType)
        {
            if (baseType == null) throw new ArgumentNullException(nameof(baseType));
            if (type.Equals(baseType)) return true;
            var t = MetadataFactory.GetRuntimeType(type);
            var b = MetadataFactory.GetRuntimeType(baseType);
            return t != null && b != null && t.IsSubclassOf(b);
        }
    }
}

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Actions
{
    /// <summary>A behavior the panel offers to attach, with the properties shown for it.</summary>
    public class BehaviorActionGroup : ActionGroup
    {
        public BehaviorActionGroup(string behaviorTypeName, params ActionBase[] actions) : base(null, actions)
        {
            BehaviorTypeName = behaviorTypeName ?? throw new ArgumentNullException(nameof(behaviorTypeName));
        }
        public string BehaviorTypeName { get; }
        /// <summary>How many of this behavior one item may hold.</summary>
        public int MaxCount { get; set; } = int.MaxValue;
    }

    /// <summary>The panel that attaches behaviors to the selected item through an attached collection property.</summary>
    public abstract class BehaviorActionProvider : SuggestedActionProvider
    {
        public abstract string BehaviorPropertyName { get; }
        public abstract string BehaviorPropertyTypeFullName { get; }
        public virtual bool AppearsOnInheritedTypes => false;
    }
}

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Model
{
    using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

    public static class ModelItemExtensions
    {
        /// <summary>True when the item's type is the given type or derives from it.</summary>
        public static bool IsItemOfType(this ModelItem item, TypeIdentifier type) =>
            item.ItemType.IsSubclassOf(MetadataFactory.ResolveType(item.Context, type));
    }
}
