// Serialization core of C1.Win.C1Themes that no part holds: the interfaces and delegates the
// Serializer and the theme classes call, worked out from those callers.
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes.Serialization
{
    /// <summary>
    /// An object the <see cref="Serializer"/> reads from and writes to an XML element.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISerializable
    {
        /// <summary>Sets the object to its state before reading.</summary>
        void Reset();
        /// <summary>Reads one child element (or attribute) named <paramref name="propName"/>.</summary>
        void ReadProp(Serializer serializer, string propName, Type type, string objectName);
        /// <summary>Writes the object's content into the current element.</summary>
        void Write(Serializer serializer);
        /// <summary>Called after the object's element has been read.</summary>
        void AfterDeserialization(Serializer serializer);
    }

    /// <summary>
    /// An object whose value is written as the text of its element (or an attribute value).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISerializableAsString
    {
        string ToString(Serializer serializer);
        void FromString(Serializer serializer, string value);
    }

    /// <summary>
    /// An object whose name is kept in the name attribute of its element.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedSerializable
    {
        string Name { get; set; }
    }

    /// <summary>Creates an object of a registered type.</summary>
}

namespace C1.Win.C1Themes.Utils
{
    public delegate object CreateObjectDelegate();
}

namespace C1.Win.C1Themes.Serialization
{

    /// <summary>Sets a reference read as a path once the whole document is read.</summary>
    public delegate void SetReferenceDelegate(Serializer serializer, object reference);

    /// <summary>Resolves a reference path that the serializer cannot resolve itself.</summary>
    public delegate void ResolveReferenceDelegate(Serializer serializer, ResolveReferenceEventArgs e);

    /// <summary>
    /// One entry of the <see cref="SerializerLog"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SerializerLogItem
    {
        public string Category { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        public int XmlLineNumber { get; set; }
        public int XmlLinePosition { get; set; }
    }
}
