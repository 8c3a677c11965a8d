// A hyperlink as the text of a metafile comment record, in no part, written from its callers: the
// metafile hyperlink helpers (src/FenleVel/C1DocumentSource.cs) write a link's start with ToMetafileTag and read it
// back with FromMetafileTag (as 062's PDF export does). The tag is the hyperlink (its status text, state and the link
// target given) in the binary document form, as Base64 text after a "C1Hyperlink|" prefix; its user data, which may
// be any object, stays with the document and is not written into the page.
using System;
using System.IO;

namespace C1.FenleVel
{
    public partial class C1Hyperlink
    {
        private const string c_MetafileTagPrefix = "C1Hyperlink|";

        /// <summary>The tag of this hyperlink going to <paramref name="linkTarget"/> (its own target when null).</summary>
        internal string ToMetafileTag(C1LinkTarget linkTarget)
        {
            C1Hyperlink tagged = new C1Hyperlink(linkTarget ?? _linkTarget, _statusText);
            tagged._state = _state;
            using (MemoryStream stream = new MemoryStream())
            {
                C1PrintDocument.CreateSerializerStatic(C1DocumentFormatEnum.C1db).Serialize(stream, tagged, C1DocumentFormatEnum.C1db);
                return c_MetafileTagPrefix + Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>The hyperlink a tag written by <see cref="ToMetafileTag"/> holds; fails on any other text.</summary>
        internal static C1Hyperlink FromMetafileTag(string tag)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");
            if (!tag.StartsWith(c_MetafileTagPrefix, StringComparison.Ordinal))
                throw new FormatException(string.Format("[{0}] is not a hyperlink's metafile tag.", tag));
            byte[] data = Convert.FromBase64String(tag.Substring(c_MetafileTagPrefix.Length));
            using (MemoryStream stream = new MemoryStream(data))
            {
                return (C1Hyperlink)C1PrintDocument.CreateSerializerStatic(C1DocumentFormatEnum.C1db).Deserialize(stream, null, C1DocumentFormatEnum.C1db);
            }
        }
    }
}
