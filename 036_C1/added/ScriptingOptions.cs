// The scripting options of a print document, in no part, written from their callers (036's
// ScriptingOptionsSerializer, which writes them into the form's code, and the Gantt view's printing (194), which adds
// an assembly by reflection): the namespaces a document's scripts import and the assemblies they reference. Both lists
// start empty; a list is serialized when it has entries (the serializer clears it first, so the written Add calls
// give the whole list).
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.FenleVel.Design;

namespace C1.FenleVel.Scripting
{
    /// <summary>The namespaces and assemblies of a document's scripts.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerSerializer(typeof(ScriptingOptionsSerializer), typeof(CodeDomSerializer))]
    public class ScriptingOptions
    {
        private readonly StringCollection _namespaces = new StringCollection();
        private readonly StringCollection _externalAssemblies = new StringCollection();

        /// <summary>The namespaces the scripts import.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection Namespaces
        {
            get { return _namespaces; }
        }

        /// <summary>The assemblies (file names) the scripts reference.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection ExternalAssemblies
        {
            get { return _externalAssemblies; }
        }

        public bool ShouldSerializeNamespaces()
        {
            return _namespaces.Count > 0;
        }

        public bool ShouldSerializeExternalAssemblies()
        {
            return _externalAssemblies.Count > 0;
        }
    }
}
