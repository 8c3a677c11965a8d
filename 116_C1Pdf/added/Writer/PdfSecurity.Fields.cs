// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs, src/PdfSignature.cs): the
// security settings the fields and the signature read. No part holds them.
using System;
using System.ComponentModel;

namespace C1.Pdf
{
    public partial class PdfSecurity
    {
        bool _allowEditContent = true;

        /// <summary>
        /// Gets or sets whether the content may be edited; when not, every form field is read-only.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowEditContent
        {
            get { return _allowEditContent; }
            set { _allowEditContent = value; }
        }

        /// <summary>
        /// The time of the current save: the signature's signing time and the document's creation date.
        /// </summary>
        internal DateTime SignedTime { get; set; }
    }
}
