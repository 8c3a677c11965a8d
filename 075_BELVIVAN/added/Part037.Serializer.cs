// The short forms of the serializer's object, collection and dictionary calls the WPF report engine (037) writes, as
// members (its files that call them do not all import BELVIVAN.Document, where the model's extension forms are, in
// 095's added/Model/Serialization.cs read by the step), as 095's added/Model/Part090.Serializer.cs gives them to the
// WinForms report: an object is written with its type, as those extension forms write it, and read into the given
// instance or as a new object of the type the stream names; a collection's or dictionary's items with their types.
using System;
using System.Collections;

namespace BELVIVAN.Document.Serialization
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

        public void WriteCollection(string name, ICollection v, bool canBeReferenced)
        {
            WriteCollection(name, v, canBeReferenced, false, false, true);
        }

        /// <summary>
        /// The object call by the other edition's names (037's shape and outline label): canUseRef is canBeReferenced.
        /// An object that cannot be serialized throws, as the short forms above do.
        /// </summary>
        public void WriteObject(string name, object v, bool canUseRef = false, bool writeType = false)
        {
            WriteObject(name, v, canUseRef, writeType, true);
        }

        /// <summary>
        /// The collection call by the other edition's names (037's subreport parameter values). This writer keeps no
        /// check against an object that holds itself, so disableRecursionCheck changes nothing; the items are written
        /// with their types.
        /// </summary>
        public void WriteCollection(string name, ICollection v, bool canBeReferenced = false, bool disableRecursionCheck = false)
        {
            WriteCollection(name, v, canBeReferenced, false, false, true);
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
