// The document's design-time initialization and XML object hooks, which 217's full document partials
// (src/FenleVel/C1PrintDocument.cs) declare as interfaces and no part holds: between BeginInit and EndInit the creation
// device and printer are only recorded (the CreationDevice/CreationPrinterName setters read _designTimeInitializing);
// EndInit sets the measurement graphics up for them. After an XML read the creation graphics are set up as after a
// binary read (NS_Deserialize). The document has no parent object; its text is its title.
using System.ComponentModel;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        private bool _designTimeInitializing;

        void ISupportInitialize.BeginInit()
        {
            _designTimeInitializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _designTimeInitializing = false;
            InitCreationGraphicsAfterDesignTimeDeserialization();
        }

        void IC1SerializableObject.SetParent(object parent)
        {
        }

        void IC1SerializableObject.AfterDeserialization(SerializerBase serializer)
        {
            InitCreationGraphicsAfterDeserialization();
            CreateScriptEngine();
        }

        string IC1SerializableObject.Text
        {
            get { return DocumentInfo != null ? DocumentInfo.Title : null; }
            set
            {
                if (DocumentInfo != null)
                    DocumentInfo.Title = value;
            }
        }
    }
}
