using System;
using System.Windows;
using BELVIVAN.Word.Canvas;

namespace BELVIVAN.Word {
    /// <summary>
    /// Provides data for the RtfPageAdded event.
    /// </summary>
    internal class RtfPageAddedArgs : EventArgs {
        /// <summary>
        /// Initializes a new instance of the RtfPageAddedArgs class.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="sectionIndex">Index of the section.</param>
        /// <param name="pageIndex">Index of the page.</param>
        public RtfPageAddedArgs(RtfPage page, int sectionIndex, int pageIndex) {
            // This constructor leaves Layout at the default Size, which is zero by zero.
            this.Page = page;
            this.SectionIndex = sectionIndex;
            this.PageIndex = pageIndex;
        }

        /// <summary>
        /// Initializes a new instance of the RtfPageAddedArgs class.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="sectionIndex">Index of the section.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="layout">The layout.</param>
        public RtfPageAddedArgs(RtfPage page, int sectionIndex, int pageIndex, Size layout) {
            // Same as the three-argument form but also records the layout size.
            this.Page = page;
            this.SectionIndex = sectionIndex;
            this.PageIndex = pageIndex;
            this.Layout = layout;
        }

        /// <summary>
        /// Gets the page.
        /// </summary>
        /// <value>The page.</value>
        public RtfPage Page { get; private set; }
        /// <summary>
        /// Gets the index of the section.
        /// </summary>
        /// <value>The index of the section.</value>
        public int SectionIndex { get; private set; }
        /// <summary>
        /// Gets the index of the page.
        /// </summary>
        /// <value>The index of the page.</value>
        public int PageIndex { get; private set; }
        /// <summary>
        /// Gets the layout.
        /// </summary>
        /// <value>The layout.</value>
        public Size Layout { get; private set; }
    }
}
