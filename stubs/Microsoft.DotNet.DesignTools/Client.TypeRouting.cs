// Stand-in for the client side (Visual Studio process) of the out-of-process WinForms designer SDK
// (Microsoft.DotNet.DesignTools.Client.*), which NuGet does not serve: only the members the design-client
// parts call. A client type-routing provider reroutes the editor type name a property's [Editor] attribute
// gives to a client editor; a client collection editor names the server editor it opens (DesignerHost
// reads both). Client and server run in one process here.
using System;
using System.Collections.Generic;
using System.Composition;
using System.Drawing.Design;

namespace Microsoft.DotNet.DesignTools.Client.TypeRouting
{
    public enum TypeRoutingKind
    {
        Editor,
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

        protected static TypeRoutingDefinition RerouteEditor<TEditor>(string editorTypeName) where TEditor : UITypeEditor
            => new TypeRoutingDefinition(TypeRoutingKind.Editor, editorTypeName, typeof(TEditor));

        protected static TypeRoutingDefinition RerouteDesigner<TDesigner>(string designerTypeName) where TDesigner : System.ComponentModel.Design.IDesigner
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

namespace Microsoft.DotNet.DesignTools.Client.Editors
{
    /// <summary>The client's collection editor: opens the server collection editor exported under <see cref="Name"/>.</summary>
    public abstract class CollectionEditor : UITypeEditor
    {
        protected CollectionEditor(Type collectionType) => CollectionType = collectionType;

        public Type CollectionType { get; }

        protected internal abstract string Name { get; }
    }
}

namespace Microsoft.DotNet.DesignTools.Client
{
    /// <summary>The client's session with the design server (namespace the client parts import; no member called yet).</summary>
    public partial class DesignerSession
    {
    }
}

namespace Microsoft.DotNet.DesignTools.Client.Proxies
{
    /// <summary>The client's handle of an object in the design server (namespace the client parts import; no member called yet).</summary>
    public partial class ObjectProxy
    {
    }
}
