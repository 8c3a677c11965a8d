// The item of a multi-document, in no part: written from its callers (217's own MultiDocumentGenerator.cs,
// the generation data and item event arguments, which carry it; the multi-document of added/Preview/MultiDocument.cs;
// 026's multi-document handler, which asks an item for a document of its own and disposes it).
using System.IO;

namespace C1.FenleVel
{
	/// <summary>One document of a <see cref="C1MultiDocument"/>.</summary>
	public class C1MultiDocumentItem
	{
		private readonly C1PrintDocument _document;

		internal C1MultiDocumentItem(C1PrintDocument document)
		{
			_document = document;
		}

		/// <summary>The document the multi-document shows (its pages are the item's pages).</summary>
		internal C1PrintDocument Document
		{
			get { return _document; }
		}

		/// <summary>
		/// A new copy of the item's document (read from its binary form, .c1db), generated: the caller owns it and
		/// disposes it; the multi-document's own document is not changed through it.
		/// </summary>
		public object GetDocument()
		{
			C1PrintDocument document = DocumentFromBytes(GetDocumentBytes());
			document.GeneratePages();
			return document;
		}

		/// <summary>The item's document in the engine's binary form (.c1db).</summary>
		internal byte[] GetDocumentBytes()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				_document.Save(stream, C1DocumentFormatEnum.C1db);
				return stream.ToArray();
			}
		}

		/// <summary>A document read from its binary form (.c1db).</summary>
		internal static C1PrintDocument DocumentFromBytes(byte[] bytes)
		{
			C1PrintDocument document = new C1PrintDocument();
			using (MemoryStream stream = new MemoryStream(bytes))
				document.Load(stream, C1DocumentFormatEnum.C1db);
			return document;
		}
	}
}
