/*
 * Base for link targets that supplies the shared native deserialization loop: NS_Deserialize reads
 * properties one at a time and hands each to the virtual NS_DeserializeProp. Subclasses override
 * NS_DeserializeProp to claim their own ids and pass the rest down to the base. The base itself
 * writes no properties and recognizes none.
 */
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
    /// <summary>
    /// Represents a base class for all link target types.
    /// </summary>
    [C1ClassSerialization(true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    [DoNotObfuscate]
    internal abstract class C1LinkTarget : IC1NativeSerializable
    {
        public C1LinkTarget() { }

        #region NativeSerialization

        /// <summary>
        /// Subclasses hide this with their own `new` c_pidFirst (1001, or 2001 one level deeper) so
        /// their ids stay clear of the ones handled further down the chain.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;        
        internal virtual void NS_Serialize(C1WriterBase writer)
        {
        }
        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }
        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
        }
        #endregion

        //-----------------------------------------------------------------------------------------
        #region IC1NativeSerializable

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
			// Forwarding to the virtual methods makes subclass overrides run through the
			// interface.
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
            NS_Deserialize(reader);
        }
        #endregion
	}
}
