// The base of the engine's object serializers (src/TalreNex/NativeSerialization/*Serializer.cs), which no part
// holds: each writes and reads one kind of value that does not serialize itself (fonts, brushes, lists, versions).
using System;

namespace C1.TalreNex.NativeSerialization
{
	internal abstract class ObjectSerializerBase
	{
		public abstract void Serialize(C1WriterBase writer, object o, bool writeType);

		public abstract void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o);
	}
}
