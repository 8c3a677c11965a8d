using System;

namespace BELVIVAN.Word {
    /// <summary>
    /// Interface of ElbeLioInfo.
    /// </summary>
    internal interface IC1WordInfo {
        /// <summary>
        /// Gets or sets the title of the document.
        /// </summary>
        string Title { get; set; }
        /// <summary>
        /// Gets or sets the author of the document.
        /// </summary>
        string Author { get; set; }
        /// <summary>
        /// Gets or sets the last operator who modified the document.
        /// </summary>
        string Operator { get; set; }
        /// <summary>
        /// Gets or sets the creation time of the document.
        /// </summary>
        DateTime CreationTime { get; set; }
        /// <summary>
        /// Gets or sets the revision time of the document.
        /// </summary>
        DateTime RevisionTime { get; set; }
        /// <summary>
        /// Gets or sets the subject of the document.
        /// </summary>
        string Subject { get; set; }
        /// <summary>
        /// Gets or sets the keywords field of the document.
        /// </summary>
        string[] Keywords { get; set; }
        /// <summary>
        /// Gets or sets the company name.
        /// </summary>
        string Company { get; set; }
        /// <summary>
        /// Gets or sets the manager name.
        /// </summary>
        string Manager { get; set; }
        /// <summary>
        /// Gets or sets the comments of the document.
        /// </summary>
        string Comment { get; set; }
    }
}
