// Stand-in for the type-routing classes of the out-of-process WinForms designer SDK
// (Microsoft.DotNet.DesignTools.TypeRouting), which NuGet does not serve: a provider maps the designer type
// name a control names in its [Designer] attribute to the server-side designer type; the host reads them.
using System;
using System.Collections.Generic;
using System.Composition;

namespace Microsoft.DotNet.DesignTools.TypeRouting
{
    public enum TypeRoutingKind
    {
        Designer,
    }

    public sealed class TypeRoutingDefinition
    {
        public TypeRoutingDefinition(TypeRoutingKind kind, string name, Type type)
        {
            Kind = kind;
            Name = name;
            Type = type;
        }

        public TypeRoutingKind Kind { get; }
        public string Name { get; }
        public Type Type { get; }
    }

    public abstract class TypeRoutingDefinitionProvider
    {
        public abstract IEnumerable<TypeRoutingDefinition> GetDefinitions();

        protected static TypeRoutingDefinition RerouteDesigner<TDesigner>(string designerTypeName)
            => new TypeRoutingDefinition(TypeRoutingKind.Designer, designerTypeName, typeof(TDesigner));
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportTypeRoutingDefinitionProviderAttribute : ExportAttribute
    {
        public ExportTypeRoutingDefinitionProviderAttribute() : base(typeof(TypeRoutingDefinitionProvider))
        {
        }
    }
}
