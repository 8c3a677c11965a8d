using System;
using System.ComponentModel;

namespace C1.FenleVel
{
    // What the Gantt view's printing (194's PrintDocumentWrapper, which loads this engine by reflection) names on the
    // document and the built engine lacks, written from that caller: the document as a component (the wrapper holds
    // it as one and disposes it as one), the start of generation, and generation with a refresh mode.

    /// <summary>How <see cref="C1PrintDocument.Generate(RefreshModeEnum)"/> treats pages generated before.</summary>
    public enum RefreshModeEnum
    {
        /// <summary>Pages generated before are kept; the document is laid out only when it has none yet.</summary>
        NoRefresh = 0,
        /// <summary>The document is laid out into pages again.</summary>
        Refresh = 1,
    }

    public partial class C1PrintDocument : Component
    {
        private EventHandler _documentStarting;

        /// <summary>Occurs when the document starts generating its pages.</summary>
        public event EventHandler DocumentStarting
        {
            add { _documentStarting += value; }
            remove { _documentStarting -= value; }
        }

        /// <summary>Raises <see cref="DocumentStarting"/>.</summary>
        protected virtual void OnDocumentStarting()
        {
            EventHandler handler = _documentStarting;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lays the document out into pages (see <see cref="Pages"/>): always with <see cref="RefreshModeEnum.Refresh"/>,
        /// only when no pages were generated yet with <see cref="RefreshModeEnum.NoRefresh"/>. Returns whether the
        /// document has pages.
        /// </summary>
        public bool Generate(RefreshModeEnum refreshMode)
        {
            if (refreshMode == RefreshModeEnum.NoRefresh && _layoutPages != null)
                return _layoutPages.Count > 0;
            OnDocumentStarting();
            return GeneratePages().Count > 0;
        }

        /// <summary>Disposing the component releases what the document's own Dispose releases.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Dispose();
            base.Dispose(disposing);
        }
    }
}
