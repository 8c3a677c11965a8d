// Written for the build from the document engine's PDF export (095: C1PdfFilter and C1PdfGraphics, which draw a
// page's content straight into the page's content stream and name their targets): the members of the writer it
// calls that no part holds. Outside of a save, what is written goes to the current page's content.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Pdf
{
    public partial class C1PdfDocument
    {
        /// <summary>Named targets: the page and the distance in points from its top.</summary>
        readonly Dictionary<string, KeyValuePair<int, double>> _targets = new Dictionary<string, KeyValuePair<int, double>>();

        /// <summary>
        /// Gets or sets the kind of fonts the text is written with: standard (base-14) fonts, or TrueType fonts
        /// (embedded with Embedded) for the fonts no standard font stands for (PdfFont.TrueType.cs).
        /// </summary>
        public PdfFontType FontType { get; set; }

        /// <summary>
        /// Makes the current page's content the output, unless the document is being saved (then the output is
        /// the file, or an annotation's appearance).
        /// </summary>
        internal void SelectPageOutput()
        {
            if (_sw == null)
                _output = Pages[CurrentPage].Content;
        }

        /// <summary>Writes text to the current page's content (to the file while it is saved).</summary>
        internal new void Write(string text)
        {
            SelectPageOutput();
            base.Write(text);
        }

        /// <summary>Writes formatted text (invariant culture) to the current page's content (to the file while it is saved).</summary>
        internal new void Write(string format, params object[] args)
        {
            SelectPageOutput();
            base.Write(format, args);
        }

        /// <summary>
        /// Names a place on the current page that bookmarks can go to.
        /// </summary>
        /// <param name="name">The name of the target.</param>
        /// <param name="rc">The area of the target, in points from the top-left corner of the page.</param>
        public void AddTarget(string name, RectangleF rc)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            _targets[name] = new KeyValuePair<int, double>(CurrentPage, rc.Top);
        }

        /// <summary>
        /// Adds a bookmark that goes to a target named by <see cref="AddTarget"/>; a bookmark to a name no
        /// target has is not added.
        /// </summary>
        public void AddBookmark(string text, int level, string target)
        {
            KeyValuePair<int, double> place;
            if (target != null && _targets.TryGetValue(target, out place))
                AddBookmark(text, level, place.Key, place.Value);
        }

        /// <summary>
        /// Clears the document: its pages (one empty page of the current size is left), images, notes,
        /// fields, bookmarks, targets, links and fonts. The settings and the document information stay.
        /// </summary>
        public void Clear()
        {
            foreach (PdfImage image in _images)
                image.Dispose();
            _images.Clear();
            _annots.Clear();
            _acrofields.Clear();
            Bookmarks.Clear();
            _targets.Clear();
            _links.Clear();
            _fonts.Clear();
            _pages.Clear();
            _pages.Add(new Internal.PdfPage(_pageSize));
            _currentPage = 0;
            _output = null;
        }
    }

    public partial class PdfSecurity
    {
        bool _allowCopyContent = true;
        bool _allowEditAnnotations = true;
        bool _allowPrint = true;
        PdfEncryptionType _encryption = PdfEncryptionType.Standard40;

        /// <summary>Gets or sets whether text and graphics may be copied.</summary>
        public bool AllowCopyContent
        {
            get { return _allowCopyContent; }
            set { _allowCopyContent = value; }
        }

        /// <summary>Gets or sets whether notes may be added or edited.</summary>
        public bool AllowEditAnnotations
        {
            get { return _allowEditAnnotations; }
            set { _allowEditAnnotations = value; }
        }

        /// <summary>Gets or sets whether the document may be printed.</summary>
        public bool AllowPrint
        {
            get { return _allowPrint; }
            set { _allowPrint = value; }
        }

        /// <summary>Gets or sets the kind of encryption a password asks for.</summary>
        public PdfEncryptionType Encryption
        {
            get { return _encryption; }
            set { _encryption = value; }
        }

        /// <summary>
        /// Gets or sets the password that gives every permission. The writer has no encryption, so a password
        /// is refused rather than written into a file that would not be protected.
        /// </summary>
        public string OwnerPassword
        {
            get { return string.Empty; }
            set { RefusePassword(value); }
        }

        /// <summary>
        /// Gets or sets the password needed to open the document; refused like <see cref="OwnerPassword"/>.
        /// </summary>
        public string UserPassword
        {
            get { return string.Empty; }
            set { RefusePassword(value); }
        }

        static void RefusePassword(string value)
        {
            if (!string.IsNullOrEmpty(value))
                throw new NotSupportedException("This PDF writer does not encrypt documents; a password can't be set.");
        }
    }
}
