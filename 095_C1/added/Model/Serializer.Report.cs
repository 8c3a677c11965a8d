// The short forms of the serializer's object and dictionary calls the report engine (090) writes, as members (the
// report's files that call them do not import C1.Win.Document, where the model's extension forms are, in
// added/Model/Serialization.cs): an object is written with its type, as those extension forms write it, and read into
// the given instance or as a new object of the type the stream names; a dictionary's entries are written with their
// types.
using System;
using System.Collections;

namespace C1.Win.Document.Serialization
{
    public abstract partial class C1WriterBase
    {
        public void WriteObject(string name, IC1Serializable v)
        {
            WriteObject(name, v, false, true, true);
        }

        public void WriteObject(string name, IC1Serializable v, bool canBeReferenced)
        {
            WriteObject(name, v, canBeReferenced, true, true);
        }

        public void WriteDictionary(string name, IDictionary v)
        {
            WriteDictionary(name, v, false, C1TypeNameEncodingMode.None, false, C1TypeNameEncodingMode.FullName, true);
        }
    }

    public abstract partial class C1ReaderBase
    {
        public object ReadObject(object v)
        {
            return ReadObject(v, v == null ? null : v.GetType());
        }

        public object ReadObject()
        {
            return ReadObject(null, null);
        }

        public IDictionary ReadDictionary(IDictionary v, Type type)
        {
            return ReadDictionary(v, type, null);
        }
    }
}
