// The short forms of the serializer's collection and object calls the WPF report engine (037) writes in the other
// edition's forms, as members (its files that call them do not all import BELVIVAN.Document, where the model's
// extension forms are, in 095's added/Model/Serialization.cs read by the step): a collection's items are written with
// their types. The short object and dictionary forms both report engines call are 095's added/Model/Serializer.Report.cs,
// read by the step.
using System;
using System.Collections;

namespace BELVIVAN.Document.Serialization
{
    public abstract partial class C1WriterBase
    {
        public void WriteCollection(string name, ICollection v, bool canBeReferenced)
        {
            WriteCollection(name, v, canBeReferenced, false, false, true);
        }

        /// <summary>
        /// The object call by the other edition's names (037's shape and outline label): canUseRef is canBeReferenced.
        /// An object that cannot be serialized throws, as the short forms (095's Serializer.Report.cs) do.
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
    }
}
