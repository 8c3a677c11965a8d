using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;

namespace C1.Win.TrueDBGrid.Util.Xml.Serialization
{
	/// <summary>
	/// Serializes objects to XML and deserializes them from XML
	/// </summary>
    public class Serializer
    {
        #region Private helper members


        private IOnLongOpInProgressProvider _onLongOpInProgressProvider;

        /// <summary>
        /// Gets or sets the provider that is notified while a long serialization operation is in progress
        /// </summary>
        public IOnLongOpInProgressProvider OnLongOpInProgressProvider
        {
            get { return _onLongOpInProgressProvider; }
            set { _onLongOpInProgressProvider = value; }
        }

		/// <summary>
		/// gets or sets Option to control the serialization of default Values
		/// </summary>
		public bool SerializeDefaultValues
		{
			get { return m_serializeDefaultValues; }
			set { m_serializeDefaultValues = value; }
		}
		bool m_serializeDefaultValues;
		/// <summary>
		/// Saves an image as a memorystream
		/// </summary>
		/// <param name="img">the image to be saved</param>
		/// <param name="fmt">The image format</param>
		/// <returns></returns>
        private MemoryStream _saveImageToStrem(Image img, ImageFormat fmt)
        {
            MemoryStream ms = new MemoryStream();
            try
            {
                img.Save(ms, fmt);
                if (ms.Length > 0)
                    return ms;
                else
                {
                    ms.Close();
                    return null;
                }
            }
            catch (Exception)
            {
                ms.Close();
                return null;
            }
        }
        /// <summary>
        /// Encodes an image
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        private string Encode(Image img)
        {
            if (img == null)
                return null;
            //
            try
            {
                MemoryStream ms = _saveImageToStrem(img, ImageFormat.Png);
                if (ms == null)
                    ms = _saveImageToStrem(img, ImageFormat.Png);
                if (ms == null)
                    return null;
                int len = (int)ms.Length;
                if (len == 0)
                    return null;
                // GetBuffer can return an array longer than the data written, so only the first
                // len bytes are encoded.
                string str = Convert.ToBase64String(ms.GetBuffer(), 0, len);
                ms.Close();
                return str;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Decodes an image
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private Image Decode(string str)
        {
            byte[] buffer = Convert.FromBase64String(str);
            MemoryStream ms = new MemoryStream();
            ms.Write(buffer, 0, buffer.Length);
            ms.Flush();
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            Image src = Image.FromStream(ms);
            Image img = new Bitmap(src);
            src.Dispose();
            ms.Close();
            return img;
        }

        /// <summary>
        /// This option controls the Xml Formatting
        /// </summary>
        public Formatting Formatting
        {
            get { return _formatting; }
            set { _formatting = value; }
        }
        private Formatting _formatting;
        /// <summary>
        /// Specifies the number of spaces to indent
        /// </summary>
        public int Indentation
        {
            get { return _indentation; }
            set { _indentation = value; }
        }
        int _indentation = 4;//copied from XmlWriter
        /// <summary>
        /// Gets or sets whether non-public properties are serialized and deserialized too
        /// </summary>
        public bool NonPublic
        {
            get { return _nonpublic; }
            set { _nonpublic = value; }
        }
        private bool _nonpublic = false;
        /// <summary>
        /// Checks the Type of the Obj
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool _isTargetType(Type type)
        {
            //system converter for some reason does not convert with C1 GridLines, have to use component descriptor
            if (type.ToString() == "C1.Win.C1TrueDBGrid.Util.GridLines") return true;
            else return false;
        }
        #endregion
        #region Serialize
		/// <summary>
		/// Basic one, serializes an object to its XML Representation in a stream.
		/// </summary>
		/// <param name="stream">Output stream object is serialized</param>
		/// <param name="o">Object to serialize</param>
		/// <param name="namespaces">The xmlns declarations to use when serializing.</param>
		public void Serialize(Stream stream, object o, System.Xml.Serialization.XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			Serialize(stream, o, null, namespaces, out writer);
		}
		/// <summary>
		/// Basic one, serializes an object to its XML Representation in a stream.
		/// </summary>
		/// <param name="stream">Output stream object is serialized</param>
		/// <param name="o">Object to serialize</param>
		/// <param name="namespaces">The xmlns declarations to use when serializing.</param>
		public void Serialize(Stream stream, object o, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
		{
			Serialize(stream, o, null, namespaces);
		}
        /// <summary>
        /// Basic one, serializes an object to its XML Representation through an XmlTextWriter
        /// </summary>
        /// <param name="writer">XmlTextWriter for serialization</param>
        /// <param name="o">Object to serialize</param>
        /// <param name="namespaces">The xmlns declarations to use when serializing.</param>
        public void Serialize(XmlTextWriter writer, object o, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
        {
            Serialize(writer, o, null, namespaces, null);
        }

		/// <summary>
		/// Serializes an object to its XML Representation in a stream.
		/// </summary>
		/// <param name="stream">Output stream object is serialized</param>
		/// <param name="o">Object to serialize</param>
		/// <param name="mi">
		/// <para>Optional object that accepts a MemberInfo attributes overriding 
		/// the default objects associated with the <paramref name="o"/> param</para>
		/// </param>
		/// <param name="namespaces">The xmlns declarations to use when serializing.</param>
		public void Serialize(Stream stream, object o, MemberInfo mi, System.Xml.Serialization.XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			// The writer is created before the empty check, so callers always get a writer to
			// close. A null encoding makes XmlTextWriter write UTF-8.
			writer = new XmlTextWriter(stream, null);
            writer.Formatting = Formatting;
            writer.Indentation = Indentation;
			// An empty collection returns before WriteStartDocument, so the stream stays empty.
			// The string overload then returns "".
			if(o is ICollection && ((ICollection)o).Count < 1)
				return;	// nothing to serialize (or nothing we know how to serialize)
			writer.WriteStartDocument();
			Serialize(writer, o, mi, namespaces, null);
			writer.WriteEndDocument();
			writer.Flush();
		}
        /// <summary>
        /// Serializes an object to its XML Representation in a stream.
        /// </summary>
        /// <param name="stream">Output stream object is serialized</param>
        /// <param name="o">Object to serialize</param>
        /// <param name="mi">
        /// <para>Optional object that accepts a MemberInfo attributes overriding 
        /// the default objects associated with the <paramref name="o"/> param</para>
        /// </param>
        /// <param name="namespaces">The xmlns declarations to use when serializing.</param>
        /// <param name="filter">What kind of properties do we need to serialize (attributes in filter)?</param>
        public void Serialize(Stream stream, object o, MemberInfo mi, System.Xml.Serialization.XmlSerializerNamespaces namespaces, out XmlTextWriter writer, Attribute[] filter)
        {
            writer = new XmlTextWriter(stream, null);
            writer.Formatting = Formatting;
            writer.Indentation = Indentation;
            if (o is ICollection && ((ICollection)o).Count < 1)
                return; // nothing to serialize (or nothing we know how to serialize)
            writer.WriteStartDocument();
            Serialize(writer, o, mi, namespaces, filter);
            writer.WriteEndDocument();
            writer.Flush();
        }

		/// <summary>
		/// Serializes an object to its XML Representation in a stream.
		/// </summary>
		/// <param name="stream">Output stream object is serialized</param>
		/// <param name="o">Object to serialize</param>
		/// <param name="mi">
		/// <para>Optional object that accepts a MemberInfo attributes overriding 
		/// the default objects associated with the <paramref name="o"/> param</para>
		/// </param>
		/// <param name="namespaces">The xmlns declarations to use when serializing.</param>
		public void Serialize(Stream stream, object o, MemberInfo mi, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
		{
			XmlTextWriter writer;
			Serialize(stream, o, mi, namespaces, out writer);
			writer.Close();
		}
		/// <summary>
		/// Serializes an object to its XML Representation
		/// </summary>
		/// <param name="o">Object to serialize</param>
		/// <param name="mi">
		/// <para>Optional MemberInfo object that accepts attributes overriding 
		/// the default objects associated with the <paramref name="o"/> param</para>
		/// </param>
		/// <param name="namespaces">The xmlns declarations to use when serializing.</param>
		/// <returns>Serialized Respresentation of the specified object</returns>
		public string Serialize(object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			string xml = "";
			XmlTextWriter writer;

			MemoryStream stream = new MemoryStream();
			Serialize(stream, o, mi, namespaces, out writer);
			if(stream.Length > 0)
			{
				stream.Position = 0;
				StreamReader sr = new StreamReader(stream);
				xml = sr.ReadToEnd();
				sr.Close();
			}
			writer.Close();
			stream.Close();
			return xml;
		}
		/// <summary>
		/// Serializes an object to its XML Representation.  This is the recursive portion of the 
		/// Serialize Functions.
		/// </summary>
		/// <param name="writer">XmlTextWriter for serialization</param>
		/// <param name="o">Object to serialize</param>
		/// <param name="mi">
		/// <para>Optional MemberInfo object that accepts attributes overriding 
		/// the default objects associated with the <paramref name="o"/> param</para>
		/// </param>
		/// <param name="namespaces">The xmlns declarations to use when serializing.</param>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, System.Xml.Serialization.XmlSerializerNamespaces namespaces, Attribute[] filter)
		{
			if(o == null)
				return;	// nothing to serialize
			if(mi != null)
			{
				// use the type specified by the MemberInfo param
				Type t = o.GetType();
				// When a MemberInfo is given, its attributes drive the output and the element is
				// named after the object's runtime type name.
				object[] a = mi.GetCustomAttributes(true);
				SerializeType(writer, o, t.Name, a, null, namespaces, filter);
				return;
			}
			writer.WriteStartElement(o.GetType().Name);
			writeNamespaces(writer, namespaces);
			MapType(writer, o, filter);
			writer.WriteEndElement();
		}

        private void writeNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
        {
            if (namespaces != null)
            {
                System.Xml.XmlQualifiedName[] names = namespaces.ToArray();
                for (int i = 0; i < names.Length; i++)
                {
                    // Name contains 'xmlns:prefix'.  We want to drop the 'xmlns:' part and
                    // just put the prefix as the attribute name.
                    writer.WriteAttributeString("xmlns", names[i].Name.Remove(0, 6), null, names[i].Namespace);
                }
            }
        }

        /// <summary>
        /// Checks if the attributes DesignerSerializationVisibilityAttribute collection 
        /// states that the attribute should be serialized.
        /// </summary>
        /// <param name="attributes">
        /// All attributes</param>
        /// <returns>
        ///     true if 
        ///     - there is no DesignerSerializationVisibilityAttribute attribute at all or
        ///     - if there is an this attribute, but its Visibility is not Hidden.
        ///         So:
        ///         - false only if there is an DesignerSerializationVisibilityAttribute 
        ///             attribute and its Visibility is Hidden
        ///</returns>
        private bool isVisible(object[] attributes)
        {
            bool ret = true;
            foreach (object o in attributes)
            {
                // Only the first DesignerSerializationVisibility attribute found decides. Only an
                // exact type match counts, not a subclass.
                if (o.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
                {
                    ret = ((DesignerSerializationVisibilityAttribute)o).Visibility != DesignerSerializationVisibility.Hidden;
                    break;
                }
            }
            return ret;
        }
        private void MapType(XmlTextWriter writer, object o, Attribute[] filter)
        {
            if(o == null)
                return;
            Type ct = o.GetType();
            
            // GetFields with no flags returns public fields only, whether or not NonPublic is set.
            FieldInfo[] fi = ct.GetFields();
            
            // use non-public properties 
            PropertyInfo[] pi = NonPublic ? null : ct.GetProperties();
            if(NonPublic)
            {
                // This gathers the non-public properties on their own so that each can be checked
                // for a DesignerSerializationVisibility attribute. Public properties are kept
                // whatever their attributes.
                BindingFlags nonpublicFlags = BindingFlags.Instance | 
                    BindingFlags.Static | BindingFlags.NonPublic;
                PropertyInfo[] nonpropPublicflags = ct.GetProperties(nonpublicFlags);
                nonpublicFlags |= BindingFlags.Public;
                pi = ct.GetProperties(nonpublicFlags);
                if(nonpropPublicflags.Length > 0)
                {
                    int idx1 = 0;
                    int idx2 = 0;
                    int countruntimeReflectedProperties = 0; 
                    // This walk assumes the non-public properties appear in the combined array in
                    // the same relative order. idx2 only moves on a match, so each non-public
                    // entry is matched once.
                    while(idx1 < pi.Length && idx2 < nonpropPublicflags.Length)
                    {
                        if(pi[idx1].Equals(nonpropPublicflags[idx2]))
                        {
                            // A non-public property is kept only if it carries a
                            // DesignerSerializationVisibility attribute that is not Hidden. With
                            // no attribute, it is dropped.
                            bool doSerialize = nonpropPublicflags[idx2].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length > 0;
                            if(doSerialize &&
                                ((DesignerSerializationVisibilityAttribute)nonpropPublicflags[idx2].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false)[0]).Visibility == DesignerSerializationVisibility.Hidden)
                                doSerialize = false;
                            if(!doSerialize)
                            {
                                pi[idx1] = null;
                                ++countruntimeReflectedProperties;
                            }
                            ++idx2;
                        }
                        ++idx1;
                    }
                    // remove nulls
                    if(countruntimeReflectedProperties > 0)
                    {
                        // This compacts the array. For example, 5 properties with 2 nulled give a
                        // new array of 3, in the same order.
                        nonpropPublicflags = (PropertyInfo[])pi.Clone();
                        pi = new PropertyInfo[nonpropPublicflags.Length - countruntimeReflectedProperties];
                        idx1 = 0;
                        idx2 = 0;
                        while(idx2 < nonpropPublicflags.Length)
                        {
                            if(nonpropPublicflags[idx2] != null)
                                pi[idx1++] = nonpropPublicflags[idx2];
                            ++idx2;
                        }
                    }
                }
            }
			// handle serializeable attributes (XmlAttributes)
			foreach(FieldInfo f in fi)
			{
                if (!f.IsStatic && f.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
                {
                    object[] a = f.GetCustomAttributes(true);
                    SerializeType(writer, f.GetValue(o), f.Name, a, null, filter);
                }
            }
			
			foreach(PropertyInfo p in pi)
			{
                // As attributes, properties are written only if they can be both read and written.
                if (p.CanRead && p.CanWrite && p.GetCustomAttributes(typeof(System.Xml.Serialization.XmlAttributeAttribute), true).Length > 0)
                {
                    object[] a = p.GetCustomAttributes(true);

                    // skip hidden attributes
                    if (isVisible(a))
                        SerializeType(writer, p.GetValue(o, null), p.Name, a, null, filter);
                }
            }

			// handle sub elements
			IMemberTypeEncoder mte = o as IMemberTypeEncoder;

			// serialize XmlElements after the XmlAttributes, so that the
			// deserializer does not lose track of its place in the xml.
			foreach(FieldInfo f in fi)
			{
				if(!f.IsStatic && f.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length==0)
				{
					object[] a = f.GetCustomAttributes(true);
					SerializeType(writer, f.GetValue(o), f.Name, a, mte, filter);
				}
			}
			
			foreach(PropertyInfo p in pi)
			{
                if (p.CanRead)
                {
                    // Read-only properties are kept only when their type is a non-array
                    // collection. Those are filled in place on load rather than assigned.
                    if (p.CanWrite || (!p.PropertyType.IsArray && p.PropertyType.GetInterface("ICollection") != null))
                    {
                        if (p.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0)
                        {
                            object[] a = p.GetCustomAttributes(true);

                            // skip hidden properties
                            if (isVisible(a) && ShouldSerialize(o, p))
                            {
                                object v = p.GetValue(o, null);

                                SerializeType(writer, v, p.Name, a, mte, filter);
                            }
                        }
                    }
                }
            }
        }

        private bool ShouldSerialize(object o, PropertyInfo p)
        {
            if (o == null || p == null)
                return false;
            // Explicit interface implementations have dotted names such as "X.IY". They are never
            // serialized.
            if (p.Name.Contains(".I"))//calling ShouldSerializeC1DataViewGridControl.IOwner causes exception
                return false;
            // Instance and NonPublic alone do not find public methods, so only non-public
            // ShouldSerializeX methods are consulted.
            BindingFlags nonpublicFlags = BindingFlags.Instance | BindingFlags.NonPublic;
            MethodInfo mi = o.GetType().GetMethod("ShouldSerialize" + p.Name, nonpublicFlags);
            // A method that is missing, does not return bool, or takes parameters counts as
            // "serialize".
            if (mi == null || mi.ReturnType != (typeof(bool)) || mi.GetParameters().Length > 0)
                return true;
            return (bool)mi.Invoke(o, null);
        }
        private void SerializeTypeName(XmlTextWriter writer, object o, TypeSerialization tns, IMemberTypeEncoder mte)
        {
            string typename = null;
            // first, check encoder (will often override declared type serialization behavior)
            if (mte != null)
                typename = mte.TypeToString(o);
            // then check tns attribute
            if (typename == null)
            {
                if (tns == TypeSerialization.FullName)
                    typename = o.GetType().FullName;
                else if (tns == TypeSerialization.AssemblyQualifiedName)
                    typename = GetAssemblyQualifiedTypeName(o.GetType());
            }
            if (typename != null)
                writer.WriteAttributeString("type", typename);
        }


        private void SerializeType(XmlTextWriter writer, object o, string name, object[] attr, IMemberTypeEncoder mte, Attribute[] filter)
        {
            SerializeType(writer, o, name, attr, mte, null, filter);
        }

        // if filter is null (default), serializes all properties.  Set to
        // an empty Attributes[] array to skip attributes specifying
		// DefaultValueAttributes and DesignerSerializationVisibilityAttribute 
        // if we don't want those serialized
		// if we do want something serialized, we set it's filter to be a 
		// one element array with typeof(that).
        private void SerializeType(XmlTextWriter writer, object o, string name, object[] attr, IMemberTypeEncoder mte, XmlSerializerNamespaces namespaces, Attribute[] filter)
        {
            if (o == null)
                return;

            if (OnLongOpInProgressProvider != null)
                OnLongOpInProgressProvider.OnLongOpInProgress();

            bool isAttrib = false;
            object defaultval = null;
            string ns = null;
            // With no filter, everything passes. With a filter, a member passes only if one of its
            // attributes has the same type as a filter entry. An empty filter therefore blocks
            // every member.
            bool doSerialize = filter == null;
            doSerialize = doSerialize && !o.GetType().IsInterface;
            DesignerSerializationVisibility xmlv = DesignerSerializationVisibility.Visible;
            TypeSerialization tns = TypeSerialization.None;
            // Arrays and collections default to Content. An explicit
            // DesignerSerializationVisibility attribute can still override this.
            if (o.GetType().IsArray || o.GetType().GetInterface("ICollection") != null)
                xmlv = DesignerSerializationVisibility.Content;
            foreach (object a in attr)
            {
                if (a.GetType().Equals(typeof(TypeSerializationAttribute)))
                    tns = ((TypeSerializationAttribute)a).TypeSerialization;
                else if (a.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
                    xmlv = ((DesignerSerializationVisibilityAttribute)a).Visibility;
                else if (a.GetType().Equals(typeof(XmlAttributeAttribute)))
                {
                    isAttrib = true;
                    XmlAttributeAttribute xa = (XmlAttributeAttribute)a;
                    ns = xa.Namespace;
                }
                else if (a.GetType().Equals(typeof(XmlElementAttribute)))
                {
                    isAttrib = false;
                    XmlElementAttribute x = (XmlElementAttribute)a;
                    bool isNil = x.IsNullable;
                    ns = x.Namespace;
                }
                else if (a.GetType().Equals(typeof(DefaultValueAttribute)))
                    defaultval = ((DefaultValueAttribute)a).Value;
                else if (filter != null)
                {
                    foreach (Attribute b in filter)
                    {
                        if (a.GetType().Equals(b.GetType()))
                            doSerialize = true;
                    }
                }
            }

            if (!doSerialize)
                return;

            // don't serialize hidden properties
            if (xmlv == DesignerSerializationVisibility.Hidden)
                return;

            // When no DefaultValue attribute is present, defaultval is null. o.Equals(null) is
            // then false, so the value is written.
            if (!SerializeDefaultValues && o.Equals(defaultval))
                return;
            // if serializing Visible, create new element and then map type norecursion child
            if (xmlv == DesignerSerializationVisibility.Visible || ((xmlv == DesignerSerializationVisibility.Content) && !(o is ICollection)))
            {
                // The member encoder applies only to members marked Custom. It is then used both
                // for the "type" attribute here and for collection element names.
                mte = (tns == TypeSerialization.Custom) ? mte : null;
                TypeConverter converter = TypeDescriptor.GetConverter(o);
                // These three converter types give no round-trippable string form, so such objects
                // are written as nested elements member by member.
                if (converter != null 
                    && !converter.GetType().Equals(typeof(TypeConverter)) 
                    && !converter.GetType().Equals(typeof(ComponentConverter))
                    && !converter.GetType().Equals(typeof(ExpandableObjectConverter))
                    && converter.CanConvertTo(null, typeof(string)))
                {
                    string s;
                    // Images skip their converter and are written as base64 PNG text.
                    if (o is Image)
                        s = Encode((Image)o);
                    else
                        s = converter.ConvertToString(null, CultureInfo.InvariantCulture, o);
                    // When conversion yields null, for example when an image cannot be encoded,
                    // nothing at all is written for this member.
                    if (s != null)
                    {
                        if (isAttrib)
                            writer.WriteAttributeString(name, ns, s);
                        else
                        {
                            writer.WriteStartElement(name, ns);
                            //add name spacesss
                            writeNamespaces(writer, namespaces);
                            SerializeTypeName(writer, o, tns, mte);
                            writer.WriteString(s);
                            writer.WriteEndElement();
                        }
                        return;
                    }
                }
                else
                {
                    writer.WriteStartElement(name, ns);
                    //add name spacesss
                    writeNamespaces(writer, namespaces);
                    SerializeTypeName(writer, o, tns, mte);
                    // Nested objects are mapped with a null filter, so the filter only governs the
                    // top level of members.
                    MapType(writer, o, null);
                    writer.WriteEndElement();
                }
            }
            // if serializing Content and o is element of array, iterate.
            else if ((xmlv == DesignerSerializationVisibility.Content) && ((ICollection)o).Count > 0)
            {
                writer.WriteStartElement(name, ns);
                //add name spacesss
                writeNamespaces(writer, namespaces);
                mte = null;
                // a top level encoder or collection tns is propagated
                // to the elements within a collection.
                if (tns == TypeSerialization.None || tns == TypeSerialization.Custom)
                    mte = o as IMemberTypeEncoder;
                object[] newAttr = new object[] { new TypeSerializationAttribute(tns) };
                foreach (object arrayel in (ICollection)o)
                {
                    // Each element is written with a null filter, so all elements pass. The
                    // element is named by the encoder, or else by its runtime type name, which
                    // DeserializeType later reads back.
                    SerializeType(writer, arrayel, (mte != null) ? mte.TypeToString(arrayel) : arrayel.GetType().Name, newAttr, null, null);
                }
                writer.WriteEndElement();
            }
        }
        #endregion
        #region Desearialization
        /// <summary>
        /// Deserializes an object from an XML Representation within a stream
        /// </summary>
        /// <param name="stream">Input stream where object is encoded as XML</param>
        /// <param name="type">A type of the object. This type must be the same as the type used during serialization</param>
        /// <returns>Deserialized object</returns>
        /// <remarks>Uses the first node element and all child elements to construct the object of Type <paramref name="type"/>.
        /// If the child properties of the deserialized node contain nodes that do not correspond to the type, the properties 
        /// are ignored.
        /// </remarks>
        public object Deserialize(Stream stream, Type type)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // A null resolver stops external entities and DTDs from being fetched. Dropping
            // whitespace means a Text node only ever holds real content.
            reader.XmlResolver = null;
            reader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            // MoveToContent places the reader on the root element, which is the node the recursive
            // Deserialize expects.
            reader.MoveToContent();
            object o = Deserialize(reader, type);
            reader.Close();
            return o;
        }
        /// <summary>
        /// Deserializes stream using XmlTextReader
        /// </summary>
        /// <param name="reader">XmlTextReader object</param>
        /// <param name="type">Object's expected type, must be the same as the object was serialized from</param>
        /// <returns></returns>
        public object Deserialize(XmlTextReader reader, Type type)
        {
            return Deserialize(reader, null, type, null);
        }
        /// <summary>
        /// Deserialization from XmlReader.
        /// </summary>
        /// <param name="reader">XmlReader to de-serialize from</param>
		/// <param name="o">Existing object to deserialize into, or null to create one.</param>
        /// <param name="type">Expected type to deserialize, must be same as serialized object</param>
		/// <param name="elementType">For collection, type of single collection element</param>
		/// <returns>deserialized object</returns>
        public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
        {
            if (type == null)
                return null;
            if (OnLongOpInProgressProvider != null)
                OnLongOpInProgressProvider.OnLongOpInProgress();
            BindingFlags bf = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            if (NonPublic)
                bf |= BindingFlags.NonPublic;
            // see if we have a primitive type
            if (type.IsArray)
            {
                ArrayList a = new ArrayList();
                DeserializeArray(reader, type.GetElementType(), a);
                // Arrays are rebuilt into a fresh array of the element type, so any existing array
                // value is replaced rather than filled.
                return a.ToArray(type.GetElementType());
            }
            else if (type.GetInterface("IList") != null)
            {
                if (o == null)
                    o = Activator.CreateInstance(type);
                if (elementType == null)
                {
                    PropertyInfo pi;
                    // The element type comes from the enumerator's Current property. For
                    // non-generic lists, this is object, and a "type" attribute or an encoder is
                    // needed for typed elements.
                    if ((pi = ((IEnumerable)o).GetEnumerator().GetType().GetProperty("Current", bf)) != null)
                        elementType = pi.PropertyType;
                    else
                        elementType = typeof(object);
                }
                DeserializeArray(reader, elementType, (IList)o);
                return o;
            }
            int count = 1;
            // additional loop over all of the attributes of the current node
            if (reader.NodeType == System.Xml.XmlNodeType.Element)
            {
                // Attributes are matched to public fields first, then to writable properties. The
                // object is created only when the first match is found.
                for (; reader.MoveToNextAttribute(); )
                {
                    FieldInfo fi = type.GetField(reader.LocalName);
                    if (fi != null)
                    {
                        if (o == null)
                            o = Activator.CreateInstance(type);
                        fi.SetValue(o, DeserializeText(reader, fi.FieldType));
                    }
                    else
                    {
                        PropertyInfo pi;
                        PropertyInfo pii = type.GetProperty(reader.LocalName, bf);
                        if ((pi = pii) != null && pi.CanWrite)
                        {
                            if (o == null)
                                o = Activator.CreateInstance(type, true);

                            pi.SetValue(o, DeserializeText(reader, pi.PropertyType), null);
                        }
                    }
                }
                // The reader must go back to the element before IsEmptyElement and Read can be
                // used.
                reader.MoveToElement();
            }
            // if the node is empty, we are either looking at a primitive type (a string)
            // or we've found an empty node.  if its an empty node, return if we have a
            // valid object, or its a node from a collection and we're going to return a 
            // null value anyway.
            if (reader.IsEmptyElement)
            {
                // An empty element that set some attributes returns the built object. Otherwise,
                // it is converted from an empty string, which gives null for types without a
                // string converter.
                if (o != null)
                    return o;
                return DeserializeText(reader, type);
            }
            while (reader.Read()) // if there's more nodes to read, keep on reading
            {
                switch (reader.NodeType)
                {
                    // when we reach a new node, we want to assign a value the object we are creating 
                    // via this method.  the name of the node tells us what field to set on the object
                    case System.Xml.XmlNodeType.Element:
                        {
                            FieldInfo fi = type.GetField(reader.LocalName);
                            PropertyInfo pi;
                            if (fi != null)
                            {
                                if (o == null)
                                    o = Activator.CreateInstance(type);
                                // handle newly discovered class
                                IMemberTypeEncoder mte = null;
                                // special case, TypeSerialization Custom
                                object[] attr = fi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
                                // On fields, Custom takes effect only if exactly one
                                // TypeSerialization attribute is present.
                                if (attr.Length == 1 && ((TypeSerializationAttribute)attr[0]).TypeSerialization == TypeSerialization.Custom)
                                    mte = o as IMemberTypeEncoder;
                                Type newType = DeserializeType(reader, fi.FieldType, mte);
                                Type newElementType = null;
                                object[] attr2 = fi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
                                if (attr2.Length != 0)
                                    newElementType = ((CollectionElementTypeAttribute)attr2[0]).CollectionElementType;
                                // The existing member value is passed in, so collections are
                                // filled in place. A null result leaves the member as it was.
                                object returnval = Deserialize(reader, fi.GetValue(o), newType, newElementType);
                                if (returnval != null)
                                    fi.SetValue(o, returnval);
                            }
                            else if ((pi = type.GetProperty(reader.LocalName, bf)) != null && !pi.PropertyType.IsInterface)
                            {
                                if (o == null)
                                    o = Activator.CreateInstance(type, true);

                                // handle newly discovered class
                                IMemberTypeEncoder mte = null;
                                // special case, TypeSerialization Custom
                                object[] attr = pi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
                                if (attr.Length > 0 && ((TypeSerializationAttribute)attr[0]).TypeSerialization == TypeSerialization.Custom)
                                    mte = o as IMemberTypeEncoder;
                                Type newType = DeserializeType(reader, pi.PropertyType, mte);
                                Type newElementType = null;
                                object[] attr2 = pi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
                                if (attr2.Length != 0)
                                    newElementType = ((CollectionElementTypeAttribute)attr2[0]).CollectionElementType;
                                object returnval = Deserialize(reader, pi.GetValue(o, null), newType, newElementType);
                                // AllowFiltering is read and filled in place but never assigned.
                                if (pi.CanWrite && (returnval != null) && pi.Name != "AllowFiltering")
                                    pi.SetValue(o, returnval, null);
                            }
                            // if the property doesn't exist in our type, skip it
                            else
                            {
                                if (!reader.IsEmptyElement)
                                {
                                    // This skips an unknown element by tracking depth. Count
                                    // starts at 1 for the element itself and returns to 0 at its
                                    // end tag. Empty children are ignored because they have no end
                                    // tag.
                                    count = 1;
                                    while (reader.Read())
                                    {
                                        if (!reader.IsEmptyElement)
                                        {
                                            switch (reader.NodeType)
                                            {
                                                case System.Xml.XmlNodeType.Element:
                                                    count++;
                                                    break;
                                                case System.Xml.XmlNodeType.EndElement:
                                                    count--;
                                                    break;
                                            }
                                            if (count == 0)
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                   
                    // text nodes should only exist for primitive
                    // types that do not get converted correctly
                    // from deserializeType
                    case System.Xml.XmlNodeType.Text:
                        // A Text child means the current node holds a plain value. DeserializeText
                        // moves the reader on to this node's end tag.
                        return DeserializeText(reader, type);
					
                    // when we reach the end of the node we started with, return the object we created
                    case System.Xml.XmlNodeType.EndElement:
                        // Reaching the end tag of the starting node ends this level, and the
                        // parent loop carries on after it.
                        return o;
                }
            }
            return o;
        }
        /// <summary>
        /// Deserialization from XML string
        /// </summary>
        /// <param name="XMLString">XML strings</param>
        /// <param name="type">Expected object type</param>
        /// <returns>Deserialized object</returns>
        public object Deserialize(string XMLString, Type type)
        {
            object obj = null;
            // An empty string returns null without parsing.
            if (XMLString.Length > 0)
            {
                MemoryStream writerStream = new MemoryStream();
                StreamWriter writer = new StreamWriter(writerStream);
                writer.Write(XMLString);
                writer.Flush();
                writerStream.Position = 0;
                obj = this.Deserialize(writerStream, type);
                writer.Close();
                writerStream.Close();
            }
            return obj;
        }
        /// <summary>
        /// Deserialize string value from reader using type converters
        /// </summary>
        /// <param name="reader">XmlTextReader object</param>
        /// <param name="type">Expected value type</param>
        /// <returns>Deserialized value</returns>
        public object DeserializeText(XmlTextReader reader, Type type)
        {
            object o = null;
            // empty nodes indicate no value - return null
            if (reader.IsEmptyElement || reader.NodeType == System.Xml.XmlNodeType.Text || reader.NodeType == System.Xml.XmlNodeType.Attribute)
            {
                // Image text is treated as base64, to match Encode.
                if (type.Equals(typeof(Image)))
                    o = Decode(reader.Value);
                else 
                {
                    try
                    {
                        TypeConverter converter = TypeDescriptor.GetConverter(type);
                        if (converter != null 
                            && !converter.GetType().Equals(typeof(TypeConverter)) 
                            && !converter.GetType().Equals(typeof(ComponentConverter))
                            && !converter.GetType().Equals(typeof(ExpandableObjectConverter))
                            && converter.CanConvertFrom(null, typeof(string)))
                        {
                            C1TypeDescriptorContextCreateInstance tdcci = null;
                            // Only the type named in _isTargetType gets a context that can create
                            // services. All others convert with a null context.
                            if (_isTargetType(type))
                                tdcci = new C1TypeDescriptorContextCreateInstance();
                           // An empty element converts from an empty string, and an attribute or
                           // Text node converts from its value.
                           o = converter.ConvertFromString(tdcci, CultureInfo.InvariantCulture, reader.IsEmptyElement ? string.Empty : reader.Value);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                // this loop will happen for nodes where we need to move to the next node to
                // reach the end.  It doesn't hurt the others.
                if (reader.NodeType == System.Xml.XmlNodeType.Text)
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                            break;// the end element of the node we're looking at, return our object, else we skip
                    }
                }
            }
            return o;
        }
        /// <summary>
        /// Try to find more specialized type from mte and reader
        /// </summary>
        /// <param name="reader">XmlTextReader object</param>
        /// <param name="type">Expected node type</param>
        /// <param name="mte">IMemberTypeEncoder object</param>
        /// <returns>a type that corresponds to the data in the node</returns>
        private Type DeserializeType(XmlTextReader reader, Type type, IMemberTypeEncoder mte)
        {
            // see if there is something more specific embedded in the node we're currently on
            Type rtype = null;
            if (reader.NodeType == System.Xml.XmlNodeType.Element)
            {
                // Only the first attribute is checked for "type". The serializer writes it first
                // because SerializeTypeName runs before any content.
                reader.MoveToFirstAttribute();
                if (reader.LocalName == "type")
                {
                    if (mte != null)
                        rtype = mte.StringToType(reader.Value);
                    if (rtype == null)
                    {
                        Type named = Type.GetType(reader.Value);
                        // A named type is accepted only if it can be assigned to the declared
                        // type. Type.GetType resolves the "FullName,Assembly" form written by
                        // GetAssemblyQualifiedTypeName.
                        if (named != null && type.IsAssignableFrom(named))
                            rtype = named;
                    }
                }
                reader.MoveToElement();
				// for IMemberTypeEncoders
				if(  (rtype == null) && (mte != null))
					rtype = mte.StringToType(reader.Name);
				
            }
            // return implementation type if available, else return base type
            if (rtype != null)
                return rtype;
            else
                return type;
        }
        /// <summary>
        /// Deserializes array node
        /// </summary>
        /// <param name="reader">XmlTextReader object</param>
        /// <param name="elementType">Element type</param>
        /// <param name="container">Object where array children to be deserialized to</param>
        private void DeserializeArray(XmlTextReader reader, Type elementType, IList container)
        {
            // An empty element adds nothing, so the container keeps its current items.
            if (reader.IsEmptyElement)
                return;
            else if (reader.NodeType != System.Xml.XmlNodeType.Element)
                return;
            reader.MoveToElement();
            IMemberTypeEncoder mte = container as IMemberTypeEncoder;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    // when we encounter child nodes, set the value of the current element (array)
                    // to get more specific type information from the name of the child node
                    case System.Xml.XmlNodeType.Element:
                        // Each child element may name its own concrete type. Elements go through
                        // the full Deserialize, so nested objects and collections load
                        // recursively.
                        Type et = DeserializeType(reader, elementType, mte);
                        container.Add(Deserialize(reader, null, et, null));
                        break;
                    // The first end tag reached at this level is the container's own, because
                    // child ends are consumed by the recursive calls.
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                }
            }
        }
		/// <summary>
		/// Gets a type's Assembly Qualified name
		/// </summary>
		/// <param name="type">type</param>
		/// <returns>The name</returns>
		internal static string GetAssemblyQualifiedTypeName(Type type)
		{
			// The assembly version is omitted. For example, type C in namespace A.B of assembly
			// Asm gives "A.B.C,Asm", which resolves against any loaded version.
			return type.FullName + "," + type.Assembly.GetName().Name;
		}
        #endregion

        /// <summary>
        /// Type descriptor context whose services are created from the executing assembly
        /// </summary>
        public class C1TypeDescriptorContextCreateInstance : System.ComponentModel.ITypeDescriptorContext, System.IServiceProvider
        {
            System.Reflection.Assembly m_assembly;
            public C1TypeDescriptorContextCreateInstance()
            {
                m_assembly = System.Reflection.Assembly.GetExecutingAssembly();
            }
            public System.ComponentModel.IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public void OnComponentChanged() {}
            public bool OnComponentChanging() { return true; }
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get { return null; } }
            public object GetService(System.Type serviceType)
            {
                System.Reflection.BindingFlags bf = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.CreateInstance |
                    System.Reflection.BindingFlags.Instance;
                // The service type is looked up by full name in this assembly, ignoring case and
                // allowing non-public constructors. Types from other assemblies are not found.
                return m_assembly.CreateInstance(serviceType.ToString(), true, bf, null, null, null, null);
            }
        }
    }
}
