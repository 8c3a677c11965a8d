using System;
using System.Text;
using System.Data;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Globalization;

namespace BELVIVAN.Report
{
    /// <summary>
	/// Provides static methods that operate with external XML files.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public static class DbUtils
    {
		/// <summary>
		/// Prepares XML file from third parties for reading to the DataSet.
		/// </summary>
		/// <param name="ss">Input file stream</param>
		/// <returns>Prepared file stream or null if input file is not external XML.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Stream PrepareXml(Stream ss)
		{
			// Returns null when the input cannot be rewritten; the catch rewinds the input so the
			// caller can read it again from the start.
			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// Keeps the caller's stream open after the reader is disposed, because the caller
				// may fall back to reading it directly.
				settings.CloseInput = false;
				using (XmlReader rd = XmlReader.Create(ss, settings))
				{
					bool success = false;
					Stream tempStream = new MemoryStream();
					XmlTextWriter wrt = null;
					try
					{
						while (rd.Read())
						{
							// The writer is created lazily, so an input with no nodes never gets
							// one and the wrt.Flush call below would throw into the catch, giving
							// null.
							if (wrt == null)
								wrt = new XmlTextWriter(tempStream, Encoding.UTF8);
							switch (rd.NodeType)
							{
								case XmlNodeType.CDATA:
									wrt.WriteCData(rd.Value);
									break;

								case XmlNodeType.Comment:
									wrt.WriteComment(rd.Value);
									break;

								case XmlNodeType.EndEntity:
								case XmlNodeType.Entity:
								case XmlNodeType.EntityReference:
								case XmlNodeType.Document:
								case XmlNodeType.DocumentType:
								case XmlNodeType.DocumentFragment:
								case XmlNodeType.Notation:
								case XmlNodeType.None:
									// Node kinds that cannot be copied through mean the file is
									// left for the DataSet to read unchanged.
									return null;
                                
								case XmlNodeType.Element:
									string prefix = rd.Prefix;
									string local = rd.LocalName;
									string ns = rd.NamespaceURI;
									bool empty = rd.IsEmptyElement;
									bool xhtmlTag = false;

									while (rd.MoveToNextAttribute())
										if (string.Compare(rd.Name, "xmlns", StringComparison.OrdinalIgnoreCase) == 0 &&
											string.Compare(rd.Value, "xhtml", StringComparison.OrdinalIgnoreCase) == 0)
										{
											xhtmlTag = true;
											break;
										}

									// An element declaring the xhtml namespace is dropped with its
									// whole subtree. The reader is left on its end node so that the
									// next Read reaches the following sibling.
									if (xhtmlTag)
									{
										rd.MoveToElement();
										if (!empty)
										{
											int depth = rd.Depth;
											while (rd.Read() && rd.Depth > depth)
											{
											}
										}
									}
									else
									{
										// Moves the reader back to the first attribute so that
										// WriteAttributes copies all of them, including any passed
										// over while scanning for xmlns.
										rd.MoveToFirstAttribute();
										wrt.WriteStartElement(prefix, local, ns);
										wrt.WriteAttributes(rd, true);
										// A self-closing element produces no EndElement node, so
										// it is closed here.
										if (empty) wrt.WriteEndElement();
									}
									break;

								case XmlNodeType.EndElement:
									wrt.WriteEndElement();
									break;

								case XmlNodeType.ProcessingInstruction:
									wrt.WriteProcessingInstruction(rd.Name, rd.Value);
									break;

								case XmlNodeType.Text:
									wrt.WriteString(rd.Value);
									break;

								case XmlNodeType.Whitespace:
									wrt.WriteWhitespace(rd.Value);
									break;

                                case XmlNodeType.SignificantWhitespace:
                                    wrt.WriteWhitespace(rd.Value);
                                    break;
                                case XmlNodeType.XmlDeclaration:
                                    // The declaration is written by the writer so that its encoding
                                    // pseudo-attribute matches the bytes actually written.
                                    wrt.WriteStartDocument();
                                    break;
                                default:
									return null;
							}
						}

						wrt.Flush();
						success = true;
						tempStream.Seek(0, SeekOrigin.Begin);
						return tempStream;
					}
					finally
					{
						// The temporary stream is disposed on every exit except a successful
						// return, which hands ownership to the caller.
						if (!success)
							tempStream.Dispose();
					}
				}
			}
			catch
			{
				ss.Seek(0, SeekOrigin.Begin);
				return null;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static DataSet CreateDataSet()
        {
            // The last Locale assignment wins, so the dataset uses the current culture.
            // Constraints are off so that loaded data is not checked against keys or relations.
            DataSet ds = new System.Data.DataSet();
            ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
            ds.Locale = System.Globalization.CultureInfo.CurrentCulture;
            ds.EnforceConstraints = false;
            return ds;
        }

        /// <summary>
        /// Load the XML data and schema into the <see cref="T:System.Data.DataSet"/>.
        /// </summary>
        /// <param name="inputStream">
        /// <see cref="T:System.IO.Stream"/> that is used as the XML input.
        /// </param>
        /// <returns>
        /// The <see cref="T:System.Data.DataSet"/>
        /// that contains the data and schema.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static DataSet ReadXmlDataSet(Stream inputStream)
        {
            DataSet res = CreateDataSet();
			// When PrepareXml returns null, the original stream has been rewound and is read as
			// is. Otherwise the rewritten copy is read and then disposed.
			Stream tempStream = PrepareXml(inputStream);
			if (tempStream == null)
				res.ReadXml(inputStream);
			else
				using (tempStream)
					res.ReadXml(tempStream);
            return res;
        }

        /// <summary>
        /// Read stream with XML file to create a schema for a dataset.
        /// </summary>
        /// <param name="inputStream">
        /// The stream that contains the XML file.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.Data.DataSet"/> with its structure configured 
        /// according to the XML file.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static DataSet ReadXmlSchema(Stream inputStream)
        {
            DataSet res = CreateDataSet();
			Stream tempStream = PrepareXml(inputStream);
			if (tempStream == null)
				res.ReadXmlSchema(inputStream);
			else
				using (tempStream)
					res.ReadXmlSchema(tempStream);
            return res;
        }
    }
}
