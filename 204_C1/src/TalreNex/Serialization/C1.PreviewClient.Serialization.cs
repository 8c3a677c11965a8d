/*
 * Declares the contract a deserialized object implements to receive its parent, finish setup once
 * reading is done and expose text, plus a three-value serialization mode and a context type.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;

namespace C1.TalreNex.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IC1SerializableObject
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetParent(object parent);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AfterDeserialization(SerializerBase serializer);

        [EditorBrowsable(EditorBrowsableState.Never)]
        string Text { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum C1TypeSerializationEnum
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        None = 0,
        /// <summary>
        /// Default and Content take implicit values 1 and 2 after the explicit None = 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Default,
        [EditorBrowsable(EditorBrowsableState.Never)]
        Content
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IC1SerializeContext : ITypeDescriptorContext, IServiceProvider
    {
        /// <summary>
        /// Because the context also derives from IServiceProvider, it answers GetService lookups as
        /// well as giving this direct serializer access.
        /// </summary>
        Serializer Serializer { get; }
    }
}
