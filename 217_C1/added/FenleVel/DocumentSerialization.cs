// What 217's full print document (src/FenleVel/C1PrintDocument.cs, .PublicMembers.cs) calls to save and read itself
// and no part holds: the writer's shorter overloads, the serializer of the pages' fragments, the usage information's
// file name and reset in the binary form, the float comparer of resolved sizes and the document's texts.
using System;
using System.Collections;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel.NativeSerialization
{
    public abstract partial class C1WriterBase
    {
        /// <summary>Writes an object property with its type (a null value is written as null).</summary>
        public void WriteObjectProp(int propId, object v, bool canBeReferenced)
        {
            WriteObjectProp(propId, v, canBeReferenced, true);
        }

        /// <summary>Writes a value as a property through <paramref name="objectSerializer"/>.</summary>
        public void WriteObjectProp(int propId, object v, ObjectSerializerBase objectSerializer)
        {
            WriteInt(propId);
            WriteObject(v, objectSerializer, true, true, false);
        }

        /// <summary>Writes a list property through <paramref name="listSerializer"/> when the list has items (items referenced).</summary>
        public void WriteListPropIfNotEmpty(int propId, IList v, ObjectSerializerBase listSerializer)
        {
            WriteListPropIfNotEmpty(propId, v, listSerializer, true);
        }
    }

    /// <summary>
    /// The fragments of the document's saved pages: their count, then each fragment. This edition saves no page
    /// (the pages are laid out again from the body after loading), so the count written is that of the saved pages'
    /// fragments, and the fragments read are dropped.
    /// </summary>
    internal class DocumentFragmentsSerializer : ObjectSerializerBase
    {
        public static readonly DocumentFragmentsSerializer Instance = new DocumentFragmentsSerializer();

        public override void Serialize(C1WriterBase writer, object o, bool writeType)
        {
            ArrayList fragments = new ArrayList();
            foreach (C1Page page in ((C1PrintDocument)o).SavedPages)
                if (page.HasFragments)
                    fragments.AddRange(page.Fragments);
            writer.WriteInt(fragments.Count);
            foreach (object fragment in fragments)
                writer.WriteObject(fragment, true, true);
        }

        public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
        {
            // The document is known under its reference id already (it is the object being read): not added again.
            int count = reader.ReadInt();
            for (int i = 0; i < count; i++)
                reader.ReadObject(null);
        }
    }
}

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The document's saved pages (see DocumentFragmentsSerializer).</summary>
        internal C1PageCollection SavedPages
        {
            get { return _pages; }
        }
    }

    public partial class UsageInfo : IC1NativeSerializable
    {
        private const int c_pidPrintedDateTime = 1;
        private const int c_pidLastPrinterName = 2;
        private const int c_pidLastFileName = 3;

        /// <summary>The file the document was last loaded from (null: none).</summary>
        public string LastFileName { get; set; }

        /// <summary>Forgets the printing and the file.</summary>
        public void Clear()
        {
            PrintedDateTime = DateTime.MinValue;
            LastPrinterName = null;
            LastFileName = null;
        }

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            writer.WriteDateTimeProp(c_pidPrintedDateTime, PrintedDateTime, DateTime.MinValue);
            writer.WriteStringPropIfNotEmpty(c_pidLastPrinterName, LastPrinterName);
            writer.WriteStringPropIfNotEmpty(c_pidLastFileName, LastFileName);
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            Clear();
            while (reader.ReadProp())
            {
                switch (reader.PropId)
                {
                    case c_pidPrintedDateTime:
                        PrintedDateTime = reader.ReadDateTime();
                        break;
                    case c_pidLastPrinterName:
                        LastPrinterName = reader.ReadString();
                        break;
                    case c_pidLastFileName:
                        LastFileName = reader.ReadString();
                        break;
                }
            }
        }
    }

    public static partial class Utils
    {
        /// <summary>
        /// The tolerance of equal resolved sizes per unit (indexed by UnitTypeEnum): a hundredth of a point, in each unit
        /// (the font-relative units at a 12 point font). Entry 8 is per inch: SetResolvedUnit multiplies it by the
        /// creation dpi for pixels.
        /// </summary>
        internal static readonly double[] s_comparePrecisions = new double[]
        {
            0.01 / 72 * 96,     // Default (device units: pixels of the screen)
            0.01 / 72 * 300,    // Document (1/300 in)
            0.01 / 72,          // Inch
            0.01 / 72 * 25.4,   // Mm
            0.01 / 12,          // Pica
            0.01 / 72 * 96,     // Pixel (at 96 dpi; SetResolvedUnit reads entry 8 for pixels)
            0.01,               // Point
            0.01 * 20,          // Twip
            0.01 / 72,          // InHs (per inch, see above)
            0.01 / 72 * 96,     // Display (1/96 in)
            0.01 / 72 * 2.54,   // Cm
            0.01 / 12,          // Em
            0.01 / 6,           // Ex
            0.01 / 12,          // LineSpacing
        };

        /// <summary>Compares resolved sizes: two sizes nearer than ComparePrecision are equal.</summary>
        internal class FC
        {
            public double ComparePrecision { get; set; }
        }
    }

    public sealed partial class Strings
    {
        public sealed partial class C1PrintDocument
        {
            public const string NoPrintersWarning = @"No printers are installed, or none has a resolution of 300 dpi or more: the screen is used to measure the document, so its printed pages may differ from the preview.";

            public sealed partial class Errors
            {
                public const string ResolvedUnitTypeCanNotBeChanged = @"ResolvedUnit cannot be changed while the document is generating.";
                public const string DocumentIsGenerating = @"The document cannot be changed while it is generating.";
            }
        }
    }
}
