using System.Collections;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// An object that holds other model objects in order (a document, a paragraph, a cell, a
    /// header/footer, a text shape): the last one added is the current one.
    /// </summary>
    internal interface IRtfContent : IEnumerable
    {
        /// <summary>The object added last, or the content's own collection when it is empty.</summary>
        RtfObject Current { get; }

        /// <summary>The number of objects held.</summary>
        int Count { get; }

        /// <summary>Adds an object at the end and makes this content its owner.</summary>
        void Add(RtfObject obj);
    }

    /// <summary>
    /// A content that takes some control words of the RTF stream as its own attributes while its
    /// content is read (a hyperlink's field words, a header's words).
    /// </summary>
    internal interface IRtfContainer
    {
        /// <summary>Takes the reader's current control word as an attribute; false when it is not one.</summary>
        bool IsAttribure(RtfReader reader);

        /// <summary>Adds an object that is anchored in the container (a drawing canvas) rather than in a paragraph.</summary>
        void Add(RtfObject obj);
    }

    /// <summary>An object that may stand in a content collection (RtfInnerContent).</summary>
    internal interface IContent
    {
    }

    /// <summary>An object that may stand at the document level (in a section's content).</summary>
    internal interface IDocumentContent
    {
    }

    /// <summary>An object that may stand inside a paragraph (a run, a break, a bookmark, a link).</summary>
    internal interface IParagraphContent
    {
    }

    /// <summary>A list definition that paragraphs refer to by its identifier (\lsN).</summary>
    internal interface IRtfList
    {
        int Id { get; }
    }

    /// <summary>A content control that hosts a table-of-contents field.</summary>
    internal interface IRtfTocField
    {
        RtfTocField TocField { get; set; }
    }
}

namespace C1.ElbeLio.Canvas
{
    /// <summary>An object that owns drawing shapes (a shape object of the RTF model).</summary>
    internal interface IShapeContainer
    {
    }
}
