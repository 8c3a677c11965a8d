using System.ComponentModel;
using System.Drawing.Text;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents elements located in the search toolbar.
    /// </summary>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class SearchBarElements
    {
        private ButtonActionElement _closeSearch;
        private TextBoxActionElement _searchTextBox;
        private ButtonActionElement _searchPrev;
        private ButtonActionElement _searchNext;
        private ButtonActionElement _matchCase;
        private ButtonActionElement _matchWholeWord;
        private ButtonActionElement _searchOnCurrentPage;
        private BaseActionElement _separator1;
        private BaseActionElement _separator2;
        private BaseActionElement _separator3;
        private BaseActionElement _separator4;

        internal SearchBarElements(SelbeVex fv)
        {
            // Every element is built once here and kept for the object's lifetime. The getters
            // always hand back these same instances, which the designer's Content serialization
            // relies on.
            _closeSearch = new ButtonActionElement(fv, fv._closeSearchButton, FlexViewerAction.CloseSearch, false, true);
            _searchTextBox = new TextBoxActionElement(fv, fv._searchTextBox, FlexViewerAction.SearchTextBox, false, true);
            _searchPrev = new ButtonActionElement(fv, fv._searchPrevButton, FlexViewerAction.SearchPrev, false, true);
            _searchNext = new ButtonActionElement(fv, fv._searchNextButton, FlexViewerAction.SearchNext, false, true);
            _matchCase = new ButtonActionElement(fv, fv._matchCaseButton, FlexViewerAction.MatchCase, false, true);
            _matchWholeWord = new ButtonActionElement(fv, fv._matchWholeWordButton, FlexViewerAction.MatchWholeWord, false, true);
            _searchOnCurrentPage = new ButtonActionElement(fv, fv._searchOnCurrentPageButton, FlexViewerAction.SearchOnCurrentPage, false, false);
            // The four separators are wrapped here but no property exposes them, so the designer
            // never shows or saves them.
            _separator1 = new BaseActionElement(fv, fv._sbSearchSeparator1, FlexViewerAction.SearchBarSeparator, false, true);
            _separator2 = new BaseActionElement(fv, fv._sbSearchSeparator2, FlexViewerAction.SearchBarSeparator, false, true);
            _separator3 = new BaseActionElement(fv, fv._sbSearchSeparator3, FlexViewerAction.SearchBarSeparator, false, true);
            _separator4 = new BaseActionElement(fv, fv._sbSearchSeparator4, FlexViewerAction.SearchBarSeparator, false, true);
        }

        /// <summary>
        /// Gets the element for the CloseSearch action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("SearchBarElements.CloseSearch", "Gets the element for the CloseSearch action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement CloseSearch
        {
            // This getter never returns null, because the constructor assigns every field.
            get
            {
                return _closeSearch;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeCloseSearch()
        {
            // Returning false keeps an unmodified element out of the form's generated code, so
            // only customised elements are saved.
            return Util.ShouldSerializeObject( _closeSearch );
        }
        /// <summary>
        /// Gets the element for the SearchTextBox item.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("SearchBarElements.SearchTextBox", "Gets the element for the SearchTextBox item.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public TextBoxActionElement SearchTextBox
        {
            get
            {
                return _searchTextBox;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeSearchTextBox()
        {
            return Util.ShouldSerializeObject( _searchTextBox );
        }
        /// <summary>
        /// Gets the element for the SearchPrev action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("SearchBarElements.SearchPrev", "Gets the element for the SearchPrev action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement SearchPrev
        {
            get
            {
                return _searchPrev;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeSearchPrev()
        {
            return Util.ShouldSerializeObject( _searchPrev );
        }
        /// <summary>
        /// Gets the element for the SearchNext action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("SearchBarElements.SearchNext", "Gets the element for the SearchNext action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement SearchNext
        {
            get
            {
                return _searchNext;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeSearchNext()
        {
            return Util.ShouldSerializeObject( _searchNext );
        }
        /// <summary>
        /// Gets the element for the MatchCase action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("SearchBarElements.MatchCase", "Gets the element for the MatchCase action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement MatchCase
        {
            get
            {
                return _matchCase;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeMatchCase()
        {
            return Util.ShouldSerializeObject( _matchCase );
        }
        /// <summary>
        /// Gets the element for the MatchWholeWord action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("SearchBarElements.MatchWholeWord", "Gets the element for the MatchWholeWord action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement MatchWholeWord
        {
            get
            {
                return _matchWholeWord;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeMatchWholeWord()
        {
            return Util.ShouldSerializeObject( _matchWholeWord );
        }
        /// <summary>
        /// Gets the element for the SearchOnCurrentPage action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("SearchBarElements.SearchOnCurrentPage", "Gets the element for the SearchOnCurrentPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement SearchOnCurrentPage
        {
            // This button's element was created with false as its last constructor argument,
            // unlike the other search-bar elements.
            get
            {
                return _searchOnCurrentPage;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeSearchOnCurrentPage()
        {
            return Util.ShouldSerializeObject( _searchOnCurrentPage );
        }
    }
}
