/*
 * Provides the HTML export format. HtmlExportProvider describes the format and creates an
 * HtmlFilter, which adds the Paged choice and the options-form mapping to the shared HTML writer.
 * Whether output is paged depends on what the document source supports; Paged decides only when
 * both modes are possible.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.Document.Export
{
    public class HtmlExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new HtmlFilter();
        }

        public override string DefaultExtension
        {
            get
            {
                return "html";
            }
        }

        public override string FormatName
        {
            get
            {
                return Strings.ExportHtml;
            }
        }

        public override Type OptionsFormClass
        {
            get
            {
                return typeof(HtmlOptionsForm);
            }
        }
    }

    /// <summary>
    /// 文档保存为 HTML (.html) 格式的格式类。
    /// </summary>
    public class HtmlFilter : HtmlFilterBase
    {
        /// <summary>
        /// Used only when no source is set or the source allows both paged and flowing output.
        /// </summary>
        public bool Paged;

        #region GraphicsFilter overrides

        internal override int GetPageCount()
        {
            return Pages.Count;
        }
        #endregion

        #region Some hack around old implementation details

        /// <summary>
        /// A source that supports only paginated output gives true whatever Paged says; one that
        /// supports only flowing output gives false.
        /// </summary>
        internal override bool IsPaginated()
        {
            if (DocumentSource == null || DocumentSource.Features.SupportsPaginated && DocumentSource.Features.SupportsNonPaginated)
            {
                return Paged;
            }

            return DocumentSource.Features.SupportsPaginated;
        }

        #endregion

        #region Options form stuff

        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            HtmlOptionsForm controlAccess = (HtmlOptionsForm) f;
            controlAccess.Paged = IsPaginated();
            // The Paged option is editable only when the choice is real, under the same condition
            // that IsPaginated uses.
            controlAccess.PagedEnabled = DocumentSource == null || DocumentSource.Features.SupportsPaginated && DocumentSource.Features.SupportsNonPaginated;
            controlAccess.ShowNavigator = ShowNavigator;
            controlAccess.SingleFile = SingleFile;
        }

        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            HtmlOptionsForm controlAccess = (HtmlOptionsForm) f;
            Paged = controlAccess.Paged;
            ShowNavigator = controlAccess.ShowNavigator;
            SingleFile = controlAccess.SingleFile;
        }

        #endregion

        public override ExportProvider ExportProvider
        {
            get
            {
                return global::C1.Win.Document.Export.ExportProvider.HtmlExportProvider;
            }
        }

        #region Common API

        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // When the export is paginated every range type is accepted; otherwise only All is.
            return IsPaginated() || base.CanExportRange(rangeType);
        }

        #endregion

        /// <summary>
        /// Positions of the navigator panel.
        /// </summary>
        public enum NavigatorPositions
        {
            /// <summary>
            /// The member name is written into the navigator CSS as the float value.
            /// </summary>
            Left = 0,
            Right = 1,
        }
    }
}
