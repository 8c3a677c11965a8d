/*
 * Extension methods that write and read chart element sizes, fonts and subreports through the
 * document serializer's writer and reader. ElementSize goes through a private adapter that handles
 * the SizeType and Value properties. A subreport is written either embedded or as its report name,
 * depending on EmbedSubReports. It is read back either directly or by finding the named report
 * among the serializer's ReportNodes and loading it. Both subreport methods cast the Serializer to
 * C1ReportSerializer.
 */
namespace BELVIVAN.Report.Serialization
{
	using BELVIVAN.Document.Serialization;

	internal static class C1WriterReaderExt
	{
		#region ElementSize

		private class ElementSizeSerializer : IC1Serializable
		{
			private const string c_SizeType = "SizeType";
			private const string c_Value = "Value";

			public C1.Chart.ElementSize ElementSize;

			public ElementSizeSerializer(C1.Chart.ElementSize elementSize)
			{
				// A null size is replaced by a new default instance so that deserialization has
				// something to fill.
				if (elementSize == null)
					this.ElementSize = new C1.Chart.ElementSize();
				else
					this.ElementSize = elementSize;
			}

			public void Deserialize(C1ReaderBase reader)
			{
				// Property names other than SizeType and Value are skipped.
				while (reader.ReadProp())
				{
					switch (reader.PropName)
					{
						case c_SizeType:
							ElementSize.SizeType = reader.ReadEnum<C1.Chart.ElementSizeType>();
							break;
						case c_Value:
							this.ElementSize.Value = ElementSize.Value = reader.ReadDouble();
							break;
					}
				}
			}

			public void ReadProp(C1ReaderBase reader)
			{
			}

			public void Serialize(C1WriterBase writer)
			{
				writer.WriteEnum<C1.Chart.ElementSizeType>(c_SizeType, ElementSize.SizeType);
				writer.WriteDouble(c_Value, ElementSize.Value);
			}
		}

		public static void WriteElementSize(this C1WriterBase writer, string name, C1.Chart.ElementSize value)
		{
			if (value == null)
			{
				writer.WriteObject(name, (IC1Serializable)null, false, false);
				return;
			}

			writer.WriteObject(name, new ElementSizeSerializer(value), false, false);
		}

		public static void ReadElementSize(this C1ReaderBase reader, ref C1.Chart.ElementSize value)
		{
			ElementSizeSerializer s = new ElementSizeSerializer(value);
			s = (ElementSizeSerializer)reader.ReadObject(s, null);
			// A null result from the reader clears the caller's value. Otherwise a non-null value
			// keeps its reference, and only a null one takes the adapter's new ElementSize.
			if (s == null)
			{
				value = null;
				return;
			}
			if (value == null)
				value = s.ElementSize;
		}

		#endregion ElementSize

		#region Font

		public static void WriteFont(this C1WriterBase writer, string name, FontHolder fontHolder)
		{
			// A holder without a font writes nothing, so the property is absent from the output.
			if (fontHolder._font != null)
				writer.WriteObject(name, fontHolder, false, false);
		}

		public static void ReadFont(this C1ReaderBase reader, FontHolder fontHolder)
		{
			reader.ReadObject(fontHolder, null);
		}

		#endregion Font

		#region Subreport

		public static void WriteSubreport(this C1WriterBase writer, string name, FlexReport subreport)
		{
			// A null subreport writes nothing at all.
			if (subreport == null)
				return;
			if (((C1ReportSerializer)writer.Serializer).EmbedSubReports)
				writer.WriteObject(name, subreport, false, true);
			else
				writer.WriteObject(name, subreport.ReportName, false, true, true);
		}

		public static FlexReport ReadSubreport(this C1ReaderBase reader)
		{
			C1ReportSerializer rs = (C1ReportSerializer)reader.Serializer;
			object o = reader.ReadObject(null, null);
			FlexReport r = o as FlexReport;
			if (r != null)
			{
				r.BasePath = rs.BasePath;
				return r;
			}
			string s = o as string;
			if (!string.IsNullOrEmpty(s))
			{
				XmlNodeWrapperBase subreportNode = null;
				if (rs.ReportNodes != null)
				{
					foreach (XmlNodeWrapperBase n in rs.ReportNodes)
					{
						// Names are matched against each node's inner text with an ordinal,
						// case-insensitive comparison. The parent of the first matching node is
						// the element loaded as the subreport.
						if (string.Compare(n.GetInnerText(), s, System.StringComparison.OrdinalIgnoreCase) == 0)
						{
							subreportNode = n.GetParent();
							break;
						}
					}
				}
				if (subreportNode != null)
				{
					r = new FlexReport();
					r.BasePath = rs.BasePath;
					r.Load(subreportNode, rs.BasePath, rs.FormatVersion, rs.ReportNodes);
					return r;
				}
			}
			// Null is returned when nothing was read, the name is empty, ReportNodes is null, or
			// no node matches.
			return null;
		}

		#endregion Subreport
	}
}
