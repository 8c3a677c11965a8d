/*
 * Declares delegates that assign or create objects, one of them from a string, and a contract for
 * types that write themselves to a writer and read back from a reader.
 */
using System.Drawing.Design;
using C1.TalreNex.Serialization;

namespace C1.TalreNex.NativeSerialization
{
    internal delegate void SetReferencedObjectDelegate(object v);
    internal delegate object CreateObjectDelegate();
    internal delegate object CreateMagicObjectDelegate(string magicInfo);

    internal interface IC1NativeSerializable
    {
        void Serialize(C1WriterBase writer);
        void Deserialize(C1ReaderBase reader);
    }
}
