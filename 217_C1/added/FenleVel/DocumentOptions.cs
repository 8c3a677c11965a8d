// The scripting and compatibility options (the latter in the engine's namespace, where .PublicMembers.cs names it) and the data schema of 217's full print document, which its
// partials make, reset and save, and no part holds in this assembly. ScriptingOptions was written for 036 (the design
// assembly's code serializer and 194's printing name it) in 036_C1/added/ScriptingOptions.cs: the full document holds
// it, so it is here with those members (036 leaves its copy out under FullDocumentTrial), plus the document's reset and
// save. This engine runs no scripts and binds to no data: the options and the schema hold their values; a document
// with a schema has no data source here, so it generates as written.
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel.Scripting
{
    /// <summary>The namespaces and assemblies of a document's scripts.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerSerializer("C1.FenleVel.Design.ScriptingOptionsSerializer, C1.FenleVel.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
    public class ScriptingOptions : IC1NativeSerializable
    {
        private const int c_pidNamespace = 1;
        private const int c_pidExternalAssembly = 2;

        private readonly C1PrintDocument _document;
        private readonly StringCollection _namespaces = new StringCollection();
        private readonly StringCollection _externalAssemblies = new StringCollection();

        public ScriptingOptions(C1PrintDocument document)
        {
            _document = document;
        }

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

        /// <summary>Whether either list has entries (the document then saves the options).</summary>
        public bool ShouldSerialize()
        {
            return ShouldSerializeNamespaces() || ShouldSerializeExternalAssemblies();
        }

        /// <summary>Empties both lists.</summary>
        public void Reset()
        {
            _namespaces.Clear();
            _externalAssemblies.Clear();
        }

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            foreach (string name in _namespaces)
                writer.WriteStringProp(c_pidNamespace, name);
            foreach (string name in _externalAssemblies)
                writer.WriteStringProp(c_pidExternalAssembly, name);
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            Reset();
            while (reader.ReadProp())
            {
                switch (reader.PropId)
                {
                    case c_pidNamespace:
                        _namespaces.Add(reader.ReadString());
                        break;
                    case c_pidExternalAssembly:
                        _externalAssemblies.Add(reader.ReadString());
                        break;
                }
            }
        }
    }
}

namespace C1.FenleVel
{
    /// <summary>Options that bring back the behaviour of earlier versions of the document's exports. All are off by default.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CompatibilityOptions : IC1NativeSerializable
    {
        private const int c_pidUseGdiLinesInPdfExport = 1;
        private const int c_pidKeepImages = 2;

        /// <summary>Whether lines are exported to PDF as drawn through GDI (rather than as PDF lines).</summary>
        [DefaultValue(false)]
        public bool UseGdiLinesInPdfExport { get; set; }

        /// <summary>Whether exports keep the images as the document holds them (rather than as drawn).</summary>
        [DefaultValue(false)]
        public bool KeepImages { get; set; }

        /// <summary>Whether any option differs from its default (the document then saves the options).</summary>
        public bool ShouldSerialize()
        {
            return UseGdiLinesInPdfExport || KeepImages;
        }

        /// <summary>Turns every option off.</summary>
        public void Reset()
        {
            UseGdiLinesInPdfExport = KeepImages = false;
        }

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            writer.WriteBoolProp(c_pidUseGdiLinesInPdfExport, UseGdiLinesInPdfExport, false);
            writer.WriteBoolProp(c_pidKeepImages, KeepImages, false);
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            Reset();
            while (reader.ReadProp())
            {
                switch (reader.PropId)
                {
                    case c_pidUseGdiLinesInPdfExport:
                        UseGdiLinesInPdfExport = reader.ReadBool();
                        break;
                    case c_pidKeepImages:
                        KeepImages = reader.ReadBool();
                        break;
                }
            }
        }
    }
}

namespace C1.FenleVel.DataBinding
{
    /// <summary>
    /// The document's data schema: the data sources its objects bind to. This engine binds to no data, so the schema
    /// of a document holds no source (one read from a saved document is skipped) and the document generates as without data.
    /// </summary>
    public partial class C1DataSchema : IC1NativeSerializable
    {
        private readonly C1PrintDocument _document;

        public C1DataSchema(C1PrintDocument document)
        {
            _document = document;
        }

        /// <summary>Forgets every data source (there are none here).</summary>
        public void Clear()
        {
        }

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            while (reader.ReadProp())
                reader.ReadObject();
        }
    }
}
