// Loading a saved document, written from the callers of the built engine (the preview pane's file
// actions, users' programs) as src/FenleVel/C1PrintDocument.PublicMembers.cs loads, which stays out with the full engine's
// partials: the document is cleared, read by the format's serializer (a .c1db through 204's NativeSerializer and
// C1BinaryReader) and cleared again when reading fails; its pages are laid out again on next use. The .c1d (XML) form is
// not read by this edition's serializer, so loading one fails with its NotSupportedException.
using System;
using System.IO;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        public void Load(Stream stream)
        {
            Load(stream, C1DocumentFormatEnum.C1d);
        }

        public void Load(Stream stream, C1DocumentFormatEnum documentFormat)
        {
            SetBusyState(BusyStateEnum.Loading);
            try
            {
                Clear();
                _layoutPages = null;
                SerializerBase s = CreateSerializerStatic(documentFormat);
                try
                {
                    s.Deserialize(stream, this, documentFormat);
                }
                catch
                {
                    Clear();
                    throw;
                }
            }
            finally
            {
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        public void Load(string fileName)
        {
            Load(fileName, SerializerBase.GetFormat(fileName));
        }

        public void Load(string fileName, C1DocumentFormatEnum documentFormat)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Load(stream, documentFormat);
            }
        }
    }
}
