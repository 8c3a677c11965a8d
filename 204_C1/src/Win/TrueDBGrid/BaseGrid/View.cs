/*
 * Holds the per-view state of a grid frame and sets it up, binds it to its owner and tears it
 * down. The state covers layout rectangles, named styles, scroll bars, embedded editors, selection
 * handlers and input flags. A view is built in one of three ways: with no owner, to be bound later
 * by Attach; from a Frame, with styles derived from the owner's styles; or as a copy of another
 * view. Attach and the Frame constructor both run InitView, which needs m_owner for glyphs,
 * selections and controls. Editor_KeyDown routes keys from the embedded editor through the owner,
 * combo and filter handling, and the Tab and Return edit-finishing rules. Dispose(true) undoes the
 * controls, timers, style handlers and added styles that set-up created, and it needs m_owner.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Timers;

using C1.Win.TrueDBGrid.Localization;
using C1.Win.TrueDBGrid.Util;

namespace C1.Win.TrueDBGrid.BaseGrid
{
    #region View

    /// <summary>
    ///	A view is a C1DataColumnCollection-defined visual representation of a Frame
    /// </summary>
    [TypeConverter(typeof(GenericTypeConverter))]
    public partial class View : IDisposable, IDropDownConsumer, IGridBase
    {
        #region View Fields and Properties

        internal const int LINEFUZZ           =   3 ; // off by a few fuzziness to improve response

        // view name
        internal  string						m_name = string.Empty ;

        // these fields are internal and should not be accessed by the user
        internal   string					m_internalName = string.Empty;

        // View's owner composite
        internal Frame						m_owner ;

        internal SortedList<object, string> m_cachedValues ;

        /// <summary>
        /// Specifies whether the component has had Dispose called on it.
        /// </summary>
        protected internal bool				disposed=false;

        internal int						m_level ;

        /// <summary>
        /// Collection of column objects to be displayed.
        /// </summary>
        internal C1DisplayColumnCollection	m_columns ;

        internal int[]                      m_groupIndex;

        /// <summary>
        /// Rows of data to be displayed
        /// </summary>
        internal ViewRowList				m_rows ;

        #region Placeholder for Layout
        // positions and sizes in this view
        internal Rectangle					m_clientRect ;
        /// <summary>
        /// Of these layout areas, the copy constructor carries over only m_dataRect and
        /// m_clientRect. m_headerRect and m_footerRect start empty in a copied view.
        /// </summary>
        internal Rectangle					m_headerRect ;
        internal Rectangle					m_dataRect ;
        internal Rectangle					m_footerRect ;
        /// <summary>
        /// minimum horizontal display size for this view.
        /// </summary>
        internal int						_minHSize; 
        /// <summary>
        /// minimum vertical display size for this view.
        /// </summary>
        internal int						_minVSize; 
        /// <summary>
        /// Column header height
        /// </summary>
        internal int						m_colHeaderHeight ;
        /// <summary>
        /// The Frame constructor measures this from the caption style through the owner's
        /// GetRowHeight. Attach recomputes it only when it is still zero, so a nonzero value set
        /// beforehand is kept.
        /// </summary>
        internal int						m_captionHeight ;
        /// <summary>
        /// Column headers flag
        /// </summary>
        internal bool						m_colHeaders = true;
        /// <summary>
        /// Column footers flag
        /// </summary>
        internal bool						m_colFooters;
        /// <summary>
        /// Column Footer height
        /// </summary>
        internal int						m_colFooterHeight ;
        /// <summary>
        /// Editor_KeyDown sets this after a Tab has finished the edit and an arrow keystroke has
        /// been queued, so the marquee is drawn on the cell reached next.
        /// </summary>
        internal bool                       m_shouldDrawMarquee;
        #endregion

        #region Placeholder for Appearance
        /// <summary>
        /// In Editor_KeyDown, the value FloatingEditor changes Tab handling. ExitEdit is skipped
        /// when focus leaves the grid, and the Tab is swallowed when there is no next control.
        /// </summary>
        internal MarqueeEnum                m_marquee;

        /// <summary>
        /// Kept apart from m_marquee and copied along with it by the copy constructor.
        /// </summary>
        internal MarqueeEnum FilterBarMarquee
        {
            get;
            set;
        }

        // Determines whether we should omit the current cell row highlice
        internal bool                       m_omitCurrentCell;

        // Named styles
        internal Style						m_styleNormal ;
        /// <summary>
        /// AttachNewStyle may replace this style and the next two, as well as m_styleFilterBar,
        /// with a style taken from the owner's table. Dispose removes these three from the owner's
        /// styles only after HasStyle confirms they are still there.
        /// </summary>
        internal Style						m_styleRowSelector ;
        internal Style						m_styleColumnSelector ;
        internal Style						m_styleHeadingHot ;
        /// <summary>
        /// In the Frame constructor this style's parent is the view's own heading style, not the
        /// owner's caption style. The column header height is also measured with it.
        /// </summary>
        internal Style						m_styleCaption ;
        internal Style						m_styleRecordSelector ;
        /// <summary>
        /// Its StyleChanged event is wired to OnCaptionStyleChanged, the same handler as the
        /// caption style.
        /// </summary>
        internal Style						m_styleFooter ;
        internal Style						m_styleHeading ;
        internal Style						m_styleEditor ;
        internal Style						m_styleInactive;
        internal Style						m_styleSelected;
        internal Style						m_styleHighLightRow;
        internal Style						m_styleEvenRow;
        internal Style						m_styleOddRow;
        internal Style						m_styleGroup;
        internal Style						m_curRowStyle;
        internal Style						m_styleFilterBar;

        private Border3DSide				m_borderSide ;
        /// <summary>
        /// Copied together with m_borderSide by the copy constructor. A view built any other way
        /// starts flat.
        /// </summary>
        private Border3DStyle				m_borderStyle = Border3DStyle.Flat ;

        // caption associated with the view
        internal string						m_caption=string.Empty ;

        // Appearance flags
        internal bool						m_alternatingRows;
        /// <summary>
        /// Copied by the copy constructor, along with the other appearance flags.
        /// </summary>
        internal bool						m_fetchRowStyle;
        private bool _fetchingRowStyle = false;

        //Private member variables referring to mouse action
        internal ResizeType					m_resizeType;
        internal int						m_colMoveStart ;
        internal int						m_colMoveEnd ;

        /// <summary>
        /// InitView creates this timer with a 50 ms interval and the copy constructor with 100 ms.
        /// In both cases Elapsed runs AutoScroll. Because it is a System.Timers.Timer, Elapsed is
        /// raised on a thread-pool thread unless a SynchronizingObject is set. Dispose unhooks the
        /// handler before disposing the timer.
        /// </summary>
        internal System.Timers.Timer		m_autoScrollTimer ;

        internal Hashtable					m_rowStyles = new Hashtable();

        private bool						m_allowHorzSplit ;
        private bool						m_allowVertSplit ;

        internal bool						m_springMode;
        internal SizeModeEnum				m_splitSizeMode;
        internal bool						m_extendRightCol ;

        internal int						m_subrows=0 ;
        /// <summary>
        /// InitView and the copy constructor both build these two handlers over the owner's
        /// m_selCols and m_selRows.
        /// </summary>
        internal ColumnSelectionHandler		m_colSelectionHandler ;
        internal RowSelectionHandler		m_rowSelectionHandler ;
        internal bool						m_saveSelRange ;
        internal DragImage					m_dragCol ;
        internal Region						m_regionColMove ;

        /// <summary>
        /// This field and m_defRecSelWidth both start at the system scroll bar width. Attach
        /// refreshes this one only when it still equals the default. For example, a default of 17
        /// that was never changed is re-read from the current system width, while 30 stays 30.
        /// </summary>
        internal int m_recordSelectorWidth = SystemInformation.VerticalScrollBarWidth ;
        internal bool						m_recordSelectorVisible=true;
        internal int m_defRecSelWidth= SystemInformation.VerticalScrollBarWidth;
        #endregion

        #region Scroll Window Related
        // Window state information:
        internal int						m_topRow ;
        /// <summary>
        /// The copy constructor copies m_currentRow, m_topRow and m_currentColumn, so a new view
        /// opens at the same position as its source.
        /// </summary>
        internal int						m_currentRow ;
        internal int						m_rowOffset ;
        internal int						m_rowTotalHeight ;
        internal int						m_currentColumn ;
        internal int						m_colOffset ;
        internal int						m_colTotalWidth ;
        #endregion
        #region Resize Specific Data
        // Resize-specific information
        internal int						m_colSize = -1;
        internal int						m_rowSize = -1;
        internal Point						m_pointSizing = Point.Empty;
        #endregion
        #region Scroll Specific Data
        // Scroll-specific information
        internal Point						m_pointClick = Point.Empty;
        private Rectangle					m_rectClip = Rectangle.Empty;
        internal Rectangle					m_rectFUZZ = Rectangle.Empty;
        internal Point						m_cellMouseDown = Point.Empty;
        #endregion
        
        internal RowSizingEnum				m_allowRowSizing = RowSizingEnum.AllRows;
        internal bool						m_allowColMove =true;
        internal int						m_splitSize = 1;
        internal bool						m_allowHorzSizing = true;
        internal bool						m_allowVertSizing = true ;
        internal bool						m_allowColSelect = true ;
        internal bool						m_allowRowSelect = true ;

        #region Flags
        internal bool						m_updating;
        /// <summary>
        /// The parameterless constructor sets this to true. Attach clears it once the view is bound
        /// to a Frame. The Frame constructor leaves it false.
        /// </summary>
        private bool						m_serializing;
        internal bool						m_comboJustHidden;
        #endregion

        internal ArrayList					m_saveRowSelection = new ArrayList() ;
        internal ArrayList					m_saveColSelection = new ArrayList() ;

        #region View Private Fields

        /// <summary>
        /// Each constructor creates its own FlatModeHelper for this view.
        /// </summary>
        private FlatModeHelper				m_popup;

        // Scroll bars
        internal C1.Win.TrueDBGrid.Util.VBar		m_vertSB ;
        /// <summary>
        /// _initializeScrollBars creates both bars once. Later calls reuse them, hide them again
        /// and add their controls to the owner's Controls.
        /// </summary>
        internal C1.Win.TrueDBGrid.Util.HBar		m_horzSB ;

        // Embedded editor
        internal C1EmbeddedEditor			_internalTextEditor=null;
        /// <summary>
        /// Editor_KeyDown calls this editor's C1EditorKeyDownFinishEdit to decide whether a key
        /// ends the edit. The two internal editors are built only when an owner exists.
        /// </summary>
        internal C1EmbeddedEditor			m_editor=null;
        internal C1EmbeddedEditor			_internalDateEditor=null;

        internal int						m_bottomRow=-1 ;
        internal int						m_leftColumn=-1 ;
        internal int						m_rightColumn=-1 ;

        // indicates whether we're initializing
        internal bool						m_initializing ;

        // indicates whether we're in scroll mode
        internal bool						m_scrollActive ;

        // pressed state of column headers
        internal ButtonState				m_buttonState=ButtonState.Normal ;
        internal HeaderButtonEnum			m_buttonPressed=HeaderButtonEnum.None;

        // combo visiblility
        internal bool						m_comboVisible;
        // partial right column visibility
        internal bool						m_partialRightColumn ;

        internal int						m_vertScrollGroup=1 ;		// by default all splits scroll vertically
        internal int						m_horzScrollGroup=1 ;		// by default all splits scroll horzontaly

        // scroll lines
        internal int                        _scrollLines = 1;
        internal bool						m_locked;

        // Attribute flags for storing ChangeText, RefreshText, and etc.
        internal Hashtable					_editAttr=new Hashtable();
        /// <summary>
        /// Editor_KeyDown sets this when the Delete key is pressed. Delete then returns before any
        /// finish-edit handling.
        /// </summary>
        internal bool						m_ignoreAutoComplete=false ;
        internal bool						m_ignoreMod = false ;
        internal bool						_imeFired;        

        // represents last mouse down cell for click support
        internal Point						m_editPos=Point.Empty ;

        internal string						_ddUnderlyingValue = string.Empty ;

        /// <summary>
        /// Set when the owner does not handle a Tab and the view moves focus or the cell itself.
        /// </summary>
        internal bool						_ignoreTab=false ;
        internal bool						_ignoreEcho=false ;

        // empty string constant for editor text
        private string						_nullString ;
        internal bool						_editInit ;
        internal bool						_floatingAddnew=false ;
        internal object						_editInitialData ;

        // Allow focus state
        internal bool						m_allowFocus=true ;

        internal bool						_redrawHit;
        internal bool						m_editActive;
        internal bool						m_editFloating;


        // last click time
        internal DateTime					m_whenClicked = DateTime.Now;

        // combo or expand/collapse button parameters
        internal Size						m_sizeOpenClose=Size.Empty ;
        internal Point						m_buttonLoc=Point.Empty;
        internal int						m_colClicked=-1 ;
        internal int						_frozenTotalWidth;
        /// <summary>
        /// -1 until set. The copy constructor copies it from the source view.
        /// </summary>
        internal int						_frozenIndex = -1;
        internal Rectangle					_frozenRect = Rectangle.Empty;
        internal Rectangle					_frozenHeaderRect = Rectangle.Empty;
        internal Rectangle					_frozenFooterRect = Rectangle.Empty;

        // String for search text.
        internal string						_comboSearchStr = string.Empty;

        // Keep track of search time.
        internal DateTime					_comboSearchTime  = DateTime.Now;
        internal bool						_addNewPositionFailed = false;

        // Handle tracking columns collection update.
        internal bool						_ignoreColCollectionUpdate = false;

        internal bool						_comboSelectInProgress = false;
        /// <summary>
        /// Each constructor gives the view its own handler. FilterDefinition reads and writes the
        /// filter state only through it.
        /// </summary>
        internal GridFilterHandler			_filterHandler;
        private int							_inOnSize = 0;
        /// <summary>
        /// True only while Editor_KeyDown runs. Its finally block clears it even on the early
        /// returns.
        /// </summary>
        private bool						_inKeyEvent = false;
        private bool						_showExpandIcons = true;

        private int							_springWidth;
        private int							_originalClientWidth;
        private bool						_savingSelectionState;
        private bool						_mouseOverGrid;
        private string						_ignoreFirstTextChangedIfTextIs = string.Empty;

        internal Point						_errorPos = new Point(-1, -1);
        private int							_rowHit = -1;
        private int							_rowHitCell = -1;
        private int							_colHitCell = -1;
        private int							_colHitHeader = -1;
        private int							_colHitFooter = -1;
        internal int						_designCol = -1;
        private int							_startSelectedRow = -1;

        #endregion
        #endregion

        #region View Keyboard handlers

        /// <summary>
        /// Handles KeyDown from the embedded editor control. The owner's echoKeyDown sees the key
        /// first and can end handling by marking it handled. Delete is checked against the
        /// before-edit events. F2, and F4 when the column has a combo, are passed to OnEditKey.
        /// While a combo is open on a multi-select filter column, keys go to that column's
        /// dropdown. Keys that finish the edit get Tab navigation or Enter handling.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            // Cleared at the start of every KeyDown, so a value from an earlier keystroke does not
            // carry over.
            IsKeyPressHandled = false;
            _inKeyEvent = true;
            try
            {
                m_owner.echoKeyDown(e);
                if (e.Handled)
                {
                    // When the owner handled the key, none of the editor handling below runs.
                    return;
                }

                Keys keyData = (Keys)e.KeyData;

                if (keyData == Keys.Delete)
                {
                    // The Delete is cancelled when MaybeFireBeforeEditEvents returns false. In
                    // every case Delete returns here without reaching the finish-edit logic.
                    e.Handled = !MaybeFireBeforeEditEvents('\0');
                    m_ignoreAutoComplete = true;
                    return;
                }

                // Keys.Menu is the Alt key. While a combo is open it is marked handled, but
                // processing continues with the checks below.
                if (e.KeyValue == (int)Keys.Menu && m_comboVisible)
                {
                    e.Handled = true;
                }

                if ((keyData == Keys.F4 && HasCombo()) ||
                    (keyData == Keys.F2))
                {
                    OnEditKey(e);
                    e.Handled = true;

                }

                // A key is forwarded to the dropdown only when all of these hold: a combo is
                // shown, the filter is active, the current column allows multi-select filtering,
                // and that column has an internal dropdown.
                if (m_comboVisible)
                {
                    if (IsFilterActive())
                    {
                        C1DataColumn dataColumn = m_columns[m_currentColumn].m_dataCol;
                        if (dataColumn.FilterMultiSelect)
                        {
                            C1TrueDBDropdown dropDown = (C1TrueDBDropdown)dataColumn.m_internalDropDown;
                            if (dropDown != null)
                            {
                                dropDown.DropKeyDown(e);
                                e.Handled = true;
                            }
                        }
                    }
                }

                if (m_editor.C1EditorKeyDownFinishEdit
                    (e))
                {
                    // The modifiers are stripped so that Shift+Tab and Ctrl+Tab still count as
                    // Tab. Shift is read separately to set the direction.
                    Keys tempKeyData = keyData & ~(Keys.Shift | Keys.Control | Keys.Alt);
                    if (tempKeyData == Keys.Tab)
                    {
                        bool shift = ((Int32)e.KeyData & (Int32)Keys.Shift) != 0;
                        // The owner gets the first chance to act on the Tab. The view handles
                        // focus only when tabKeyHandled returns false.
                        if (!m_owner.tabKeyHandled(shift))
                        {
                            _ignoreTab = true;

                            // The argument is true for a plain Tab and false for Shift+Tab, so the
                            // search runs forward or backward in tab order.
                            Control nextCtrl = m_owner.GetNextTabControl(!shift);
                            if (nextCtrl != null)
                            {
                                // Under control or column navigation, focus leaves the grid. Focus
                                // moves only if ExitEdit succeeds, and a floating editor skips
                                // ExitEdit and counts as success. The key is consumed either way.
                                if (m_owner.m_tabAction == TabActionEnum.ControlNavigation || m_owner.m_tabAction == TabActionEnum.ColumnNavigation)
                                {
                                    bool exitResult = true;
                                    e.Handled = true;
                                    if (m_marquee != MarqueeEnum.FloatingEditor)
                                    {
                                        exitResult = ExitEdit();
                                    }

                                    if (exitResult)
                                    {
                                        nextCtrl.Focus();
                                    }
                                    return;
                                }
                            }
                            // A floating editor with no control to move to just swallows the Tab
                            // and stays in edit.
                            if (nextCtrl == null && m_marquee == MarqueeEnum.FloatingEditor)
                            {
                                e.Handled = true;
                                return;
                            }
                            // Otherwise the edit is finished and an arrow keystroke is queued
                            // through SendKeys: left for Shift+Tab, right for Tab. The grid then
                            // moves one cell and redraws the marquee.
                            if (ExitEdit(/*finishEdit = true*/true, true))
                            {
                                m_shouldDrawMarquee = true;
                                SendKeys.Send(shift ? "{left}" : "{right}");
                            }
                            e.Handled = true;
                            return;
                        }
                    }
                    else if (tempKeyData == Keys.Return)
                    {
                        // Enter is turned into a '\r' KeyPress through EditKeyPress, so it takes
                        // the same path as a typed character before OnEditKey also sees it.
                        KeyPressEventArgs k1 = new KeyPressEventArgs('\r');
                        EditKeyPress(k1);
                        e.Handled = true;
                    }

                    // Reached by every finish-edit key that did not return above. This includes
                    // Return and any Tab that the owner's tabKeyHandled accepted.
                    OnEditKey(e);
                    e.Handled = true;
                }
            }
            finally
            {
                _inKeyEvent = false;
            }
        }
        #endregion

        #region View Unhook/Hook


        /// <summary>
        /// Hides the editor and removes all eleven mouse, click, text, key and leave handlers. It
        /// does nothing when the view has no owner or the editor is null. Removing a delegate that
        /// was never added is a no-op for C# events, so this is safe to call on an editor that was
        /// never hooked.
        /// </summary>
        private void _unhookEditorEvents(C1EmbeddedEditor editor)
        {
            if (m_owner != null && editor != null)
            {

                editor.Hide();
                editor.control.MouseDown -= new MouseEventHandler(Editor_MouseDown) ;
                editor.control.MouseMove -= new MouseEventHandler(Editor_MouseMove) ;
                editor.control.MouseUp -= new MouseEventHandler(Editor_MouseUp) ;
                editor.control.MouseWheel -= new MouseEventHandler(Editor_MouseWheel) ;
                editor.control.Click -= new EventHandler(Editor_Click) ;
                editor.control.DoubleClick -= new EventHandler(Editor_DoubleClick) ;
                editor.control.TextChanged -= new EventHandler(Editor_TextChanged) ;
                editor.control.KeyDown -= new KeyEventHandler(Editor_KeyDown);
                editor.control.KeyPress -= new KeyPressEventHandler(Editor_KeyPress);
                editor.control.KeyUp -= new KeyEventHandler(Editor_KeyUp);
                editor.control.Leave -= new EventHandler(Editor_Leave) ;
            }
        }


        /// <summary>
        /// Removes the handlers before adding them, so calling this again for the same editor still
        /// leaves one subscription per event. The editor is also left hidden, because unhooking
        /// calls Hide.
        /// </summary>
        private void _hookEditorEvents(C1EmbeddedEditor editor)
        {
            _unhookEditorEvents(editor);

            if (m_owner != null && editor != null)
            {
                _unhookEditorEvents(editor); 

                // Parenting the control to the owning Frame places the editor inside the grid's
                // own control area.
                editor.control.Parent = m_owner;
                editor.control.MouseDown += new MouseEventHandler(Editor_MouseDown) ;
                editor.control.MouseMove += new MouseEventHandler(Editor_MouseMove) ;
                editor.control.MouseUp += new MouseEventHandler(Editor_MouseUp) ;
                editor.control.MouseWheel += new MouseEventHandler(Editor_MouseWheel) ;
                editor.control.Click += new EventHandler(Editor_Click) ;
                editor.control.DoubleClick += new EventHandler(Editor_DoubleClick) ;
                editor.control.TextChanged += new EventHandler(Editor_TextChanged) ;
                editor.control.KeyDown += new KeyEventHandler(Editor_KeyDown);
                editor.control.KeyPress += new KeyPressEventHandler(Editor_KeyPress);
                editor.control.KeyUp += new KeyEventHandler(Editor_KeyUp);
                editor.control.Leave += new EventHandler(Editor_Leave) ;
            }
        }
        #endregion

        #region View Initialization
        /// <summary>
        /// Builds a view with no owner. Its styles are plain Style(this) objects, its scroll bars
        /// are not added to any Controls collection, and _initializeEditor creates no editors
        /// because m_owner is null. No timer or selection handlers exist until Attach runs
        /// InitView. m_serializing stays true until then.
        /// </summary>
        internal View()
        {
            m_rows = new ViewRowList(this);
            m_popup = new FlatModeHelper(this);

            m_styleNormal = new Style(this);
            m_styleHeading = new Style(this);
            m_styleFooter = new Style(this);
            m_styleInactive = new Style(this);
            m_styleEditor = new Style(this);
            m_styleSelected = new Style(this);
            m_styleHighLightRow = new Style(this);
            m_styleEvenRow = new Style(this);
            m_styleOddRow = new Style(this);
            m_styleCaption = new Style(this);

            m_styleRecordSelector = new Style(this);
            m_styleGroup = new Style(this);
            m_styleRowSelector = new Style(this);
            m_styleColumnSelector = new Style(this);
            m_styleHeadingHot = new Style(this);
            m_styleFilterBar = new Style(this);


            _initializeScrollBars();
            _initializeEditor();
            m_columns = new C1DisplayColumnCollection(this);

            m_serializing = true;
            _comboSearchTime = DateTime.Now;
            _filterHandler = new GridFilterHandler(this);
            
        }

        /// <summary>
        /// m_owner must be set first, because _initializeStyles parents each style under the
        /// owner's style and InitView reads the owner's glyphs and selections. The header, footer
        /// and caption heights are then measured with the new styles. The header height uses the
        /// caption style.
        /// </summary>
        internal View(Frame f)
        {
            m_owner = f;
            // initialize the rows
            m_rows = new ViewRowList(this);

            m_popup = new FlatModeHelper(this);

            _initializeStyles();
            InitView();

            m_colHeaderHeight = m_owner.GetRowHeight(m_styleCaption);
            m_colFooterHeight = m_owner.GetRowHeight(m_styleFooter);
            m_captionHeight = m_owner.GetRowHeight(m_styleCaption);
            m_columns = new C1DisplayColumnCollection(this);
            _comboSearchTime = DateTime.Now;
            _filterHandler = new GridFilterHandler(this);
       }

        /// <summary>
        /// Copies another view that has the same owner. Each style is a new Style built from the
        /// source's style, and the columns are copied into a new collection. Layout, behavior and
        /// position settings are taken from the source. m_leftColumn is reset to -1 instead of
        /// being copied. The timer, selection handlers and filter handler are created fresh for
        /// this view.
        /// </summary>
        internal View(View other)
        {
            m_owner = other.m_owner;

            m_rows = new ViewRowList(this);

            _intializeBMPS();

            m_popup = new FlatModeHelper(this);

            m_styleNormal = new Style(other.m_styleNormal);
            m_styleEditor = new Style(other.m_styleEditor);
            m_styleHeading = new Style(other.m_styleHeading);
            m_styleFooter = new Style(other.m_styleFooter);
            m_styleSelected = new Style(other.m_styleSelected);
            m_styleInactive = new Style(other.m_styleInactive);
            m_styleHighLightRow = new Style(other.m_styleHighLightRow);
            m_styleEvenRow = new Style(other.m_styleEvenRow);
            m_styleOddRow =new Style(other.m_styleOddRow);
            m_styleCaption = new Style(other.m_styleCaption);
			
            m_styleRecordSelector =new Style(other.m_styleRecordSelector);
            m_styleGroup = new Style(other.m_styleGroup);
            m_styleRowSelector =new Style(other.m_styleRowSelector);
            m_styleColumnSelector = new Style(other.m_styleColumnSelector);
            m_styleHeadingHot = new Style(other.m_styleHeadingHot);
            m_styleFilterBar = new Style(other.m_styleFilterBar);

            // Only the heading and record selector copies are reset after they are built. The
            // other copies keep their state as constructed.
            m_styleHeading.Reset(); 
            m_styleRecordSelector.Reset();

            // Handlers are attached only after all sixteen style objects exist, because
            // attachStyleHandlers subscribes to eight of them.
            attachStyleHandlers();

            m_dataRect = other.m_dataRect;
            m_columns = new C1DisplayColumnCollection(this, other.m_columns);

            // The row list is sized from the owner's getMaxRows(), not from the source view's
            // rows.
            InitializeRows(m_owner.getMaxRows());

            _initializeScrollBars(other);

            _initializeEditor();
       
            m_colHeaders = other.m_colHeaders;
            m_colFooters = other.m_colFooters;
            m_colHeaderHeight = other.m_colHeaderHeight;            
            m_colFooterHeight = other.m_colFooterHeight ;
            m_leftColumn = -1 ;

            m_recordSelectorWidth = other.m_recordSelectorWidth;
            m_recordSelectorVisible = other.m_recordSelectorVisible;

            m_allowRowSizing = other.m_allowRowSizing;
            m_allowColSelect = other.m_allowColSelect;
            m_allowHorzSizing = other.m_allowHorzSizing;
            m_allowVertSizing = other.m_allowVertSizing;
            m_extendRightCol = other.m_extendRightCol ;
            m_fetchRowStyle = other.m_fetchRowStyle;

            m_currentRow = other.m_currentRow ;
            m_topRow = other.m_topRow;
            m_currentColumn = other.m_currentColumn ;
            m_borderSide = other.m_borderSide;
            m_borderStyle = other.m_borderStyle;
            m_clientRect = other.m_clientRect ;

            m_alternatingRows = other.m_alternatingRows;
            m_allowColMove =other.m_allowColMove;
            m_caption = other.m_caption;
            m_captionHeight = other.m_captionHeight;
            m_locked = other.m_locked;
            m_allowRowSelect = other.m_allowRowSelect;
            m_marquee = other.m_marquee;
            FilterBarMarquee = other.FilterBarMarquee;
            m_vertSB.Width = other.m_vertSB.Width;
            m_horzSB.Height = other.m_horzSB.Height;
            // This interval is 100 ms, while InitView uses 50 ms, so copied views auto-scroll at a
            // different rate from views built from a Frame.
            m_autoScrollTimer = new System.Timers.Timer(100.0);
            m_autoScrollTimer.Elapsed += new ElapsedEventHandler(AutoScroll);

            m_colSelectionHandler = new ColumnSelectionHandler(this,m_owner.m_selCols);
            m_rowSelectionHandler = new RowSelectionHandler(this,m_owner.m_selRows);
            _comboSearchTime = DateTime.Now;

            _frozenIndex = other._frozenIndex;
            _filterHandler = new GridFilterHandler(this);
        }
        // to Dispose of the component
        public void Dispose()
        {
            // Always runs the managed cleanup path of Dispose(bool).
            Dispose(true);
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops. When disposing is false, only the flag is
        /// set. When it is true, m_owner must be non-null: scroll bars and the date editor leave
        /// the owner's Controls, timers and style handlers are unhooked, columns are disposed, and
        /// styles that are not built in are removed from the owner's style collection.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The controls leave the owner's collection before the bars are disposed
                    // below.
                    m_owner.Controls.Remove(m_vertSB.Control);
                    m_owner.Controls.Remove(m_horzSB.Control);

                    if (_internalDateEditor != null)
                    {
                        m_owner.Controls.Remove(_internalDateEditor.control);
                        _internalDateEditor.control.Dispose();
                        _internalDateEditor = null;
                    }

                    // Handlers are removed before the scroll bars are disposed, so a late location
                    // change cannot call back into this view.
                    m_vertSB.Control.LocationChanged -= new EventHandler(VertSB_LocationChanged);  
                    m_horzSB.Control.LocationChanged -= new EventHandler(HorzSB_LocationChanged);
                    m_vertSB.Dispose(true);
                    m_horzSB.Dispose(true);
                    if (m_autoScrollTimer != null)
                    {
                        m_autoScrollTimer.Elapsed -= new ElapsedEventHandler(AutoScroll);
                        m_autoScrollTimer.Dispose();
                    }
                    // Style handlers are detached before any styles are removed below.
                    DetachStyleHandlers();
                    foreach (C1DisplayColumn col in m_columns)
                    {
                        col.Dispose();
                    }

                    // remove new styles from Styles collection.
                    if (!m_styleNormal._isBuiltIn && m_styleNormal.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleNormal.Name);
                    }
                    if (!m_styleCaption._isBuiltIn && m_styleCaption.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleCaption.Name);
                    }
                    if (!m_styleRecordSelector._isBuiltIn && m_styleRecordSelector.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleRecordSelector.Name);
                    }
                    if (!m_styleFooter._isBuiltIn && m_styleFooter.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleFooter.Name);
                    }
                    if (!m_styleHeading._isBuiltIn && m_styleHeading.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleHeading.Name);
                    }
                    if (!m_styleEditor._isBuiltIn && m_styleEditor.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleEditor.Name);
                    }
                    if (!m_styleInactive._isBuiltIn && m_styleInactive.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleInactive.Name);
                    }
                    if (!m_styleSelected._isBuiltIn && m_styleSelected.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleSelected.Name);
                    }
                    if (!m_styleHighLightRow._isBuiltIn && m_styleHighLightRow.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleHighLightRow.Name);
                    }
                    if (!m_styleEvenRow._isBuiltIn && m_styleEvenRow.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleEvenRow.Name);
                    }
                    if (!m_styleOddRow._isBuiltIn && m_styleOddRow.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleOddRow.Name);
                    }
                    if (!m_styleGroup._isBuiltIn && m_styleGroup.m_style != null)
                    {
                        m_owner.m_styles.RemoveStyle(m_styleGroup.Name);
                    }

                    // These three styles may be replaced by AttachNewStyle, so each is checked
                    // with HasStyle before removal.
                    if (!m_styleRowSelector._isBuiltIn && m_styleRowSelector.m_style != null && m_owner.m_styles.HasStyle(m_styleRowSelector.Name))
                    {
                        m_owner.m_styles.RemoveStyle(m_styleRowSelector.Name);
                    }
                    if (!m_styleColumnSelector._isBuiltIn && m_styleColumnSelector.m_style != null && m_owner.m_styles.HasStyle(m_styleColumnSelector.Name))
                    {
                        m_owner.m_styles.RemoveStyle(m_styleColumnSelector.Name);
                    }
                    if (!m_styleHeadingHot._isBuiltIn && m_styleHeadingHot.m_style != null && m_owner.m_styles.HasStyle(m_styleHeadingHot.Name))
                    {
                        m_owner.m_styles.RemoveStyle(m_styleHeadingHot.Name);
                    }

                }
                // Set whether or not disposing was true, so a later Dispose(true) does no cleanup.
                disposed = true;
            }
        }

        /// <summary>
        /// Removes exactly the eight subscriptions made by attachStyleHandlers. The footer uses the
        /// caption handler, the row selector uses the record selector handler, and the column
        /// selector and hot heading use the heading handler.
        /// </summary>
        internal virtual void DetachStyleHandlers()
        {
            m_styleHeading.StyleChanged -= new Style.GridStyleEventHandler(OnHeadingStyleChanged);
            m_styleCaption.StyleChanged -= new Style.GridStyleEventHandler(OnCaptionStyleChanged);
            m_styleNormal.StyleChanged -= new Style.GridStyleEventHandler(OnNormalStyleChanged);
            m_styleRecordSelector.StyleChanged -= new Style.GridStyleEventHandler(OnRecordSelectorStyleChanged);
            m_styleFooter.StyleChanged -= new Style.GridStyleEventHandler(OnCaptionStyleChanged);
            m_styleRowSelector.StyleChanged -= new Style.GridStyleEventHandler(OnRecordSelectorStyleChanged);
            m_styleColumnSelector.StyleChanged -= new Style.GridStyleEventHandler(OnHeadingStyleChanged);
            m_styleHeadingHot.StyleChanged -= new Style.GridStyleEventHandler(OnHeadingStyleChanged);
        }

        /// <summary>
        /// Passes straight through to _filterHandler. Browsable(false) hides it from the property
        /// browser, and Hidden keeps the designer from writing it into generated code.
        /// </summary>
        [
        C1Description("View.FilterDefinition", "Gets or sets an XML string containing the current filter state."),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Category("Behavior")
        ]
        public string FilterDefinition
        {
            get
            {
                return _filterHandler.GetFilterDefinition();
            }
            set
            {
                _filterHandler.SetFilterDefinition(value);
            }
        }

        /// <summary>
        /// Finishes set-up that needs an owner: scroll bars, editors, a new 50 ms auto-scroll
        /// timer, the expand glyph size, selection handlers over the owner's selections, the row
        /// list and frozen columns. The Frame constructor and Attach both call it.
        /// </summary>
        internal void InitView()
        {
            _initializeScrollBars();
            _initializeEditor();
			
			m_autoScrollTimer = new System.Timers.Timer(50.0);
            m_autoScrollTimer.Elapsed += new ElapsedEventHandler(AutoScroll);

            _intializeBMPS();

           
            m_colSelectionHandler = new ColumnSelectionHandler(this,m_owner.m_selCols);
            m_rowSelectionHandler = new RowSelectionHandler(this,m_owner.m_selRows);

            InitializeRows(MaxRows);
            FreezeColumn();
        }

        /// <summary>
        /// A style without a name is rebuilt from the owner's style table. The search looks for a
        /// leaf style, one with no children, whose parent's name matches parent.Name. That style is
        /// wrapped in a new Style, and the ref argument swaps it into the caller's field. Hashtable
        /// order is not defined, so when several leaves share that parent, the one picked depends
        /// on enumeration order. Named styles go straight to Attach.
        /// </summary>
        private void AttachNewStyle(ref Style style, Style parent)
        {
            if (style.m_name == string.Empty)
            {
                Hashtable styles = m_owner.m_styles.m_Styles;
                Styles.BaseStyle sty = null;
                foreach (DictionaryEntry styleEntry in styles)
                {
                    sty = styleEntry.Value as Styles.BaseStyle;
                    if (sty != null)
                    {
                        if (sty._childs.Count == 0 && sty.m_Parent != null)
                        {
                            string baseStyleName = sty.GetName();
                            string parentName = sty.m_Parent.GetName();
                            if (parentName == parent.Name)
                            {
                                break;
                            }
                        }
                    }
                }
                style = new Style(sty, parent.m_owner);
                style.m_name = style.Name;
            }
            style.Attach(m_owner);
        }    

        /// <summary>
        /// Binds an existing view to a Frame. It attaches the fixed styles, rebuilds the four
        /// replaceable ones through AttachNewStyle, and attaches each column. It then runs
        /// InitView, fills in any zero heights, clears m_serializing, hooks the style handlers and
        /// refreshes the default record selector width.
        /// </summary>
        internal virtual void Attach(Frame owner)
        {
            m_owner = owner;
            
            m_styleNormal.Attach(owner);
            m_styleHeading.Attach(owner);
            m_styleFooter.Attach(owner);
            m_styleInactive.Attach(owner);
            m_styleEditor.Attach(owner);
            m_styleSelected.Attach(owner);
            m_styleHighLightRow.Attach(owner);
            m_styleEvenRow.Attach(owner);
            m_styleOddRow.Attach(owner);
            m_styleCaption.Attach(owner);
            m_styleRecordSelector.Attach(owner);
            m_styleGroup.Attach(owner); 
            AttachNewStyle(ref m_styleRowSelector, m_owner.m_styleRowSelector);
            AttachNewStyle(ref m_styleColumnSelector, m_owner.m_styleColumnSelector);
            AttachNewStyle(ref m_styleHeadingHot, m_owner.m_styleHeadingHot);
            AttachNewStyle(ref m_styleFilterBar, m_owner.m_styleFilterBar);

            foreach (C1DisplayColumn col in m_columns)
			{
                col.Attach(this);
			}

            InitView();

            // Nonzero heights are kept, so deserialized or copied values survive. The header
            // height is measured with the caption style.
            if (m_colHeaderHeight == 0)
            {
                m_colHeaderHeight = m_owner.GetRowHeight(m_styleCaption);
            }
            if (m_colFooterHeight == 0)
            {
                m_colFooterHeight = m_owner.GetRowHeight(m_styleFooter);
            }
            if (m_captionHeight == 0)
            {
                m_captionHeight = m_owner.GetRowHeight(m_styleCaption);
            }
            m_serializing= false;           
            attachStyleHandlers();

            if (m_recordSelectorWidth == m_defRecSelWidth)
              m_recordSelectorWidth= SystemInformation.VerticalScrollBarWidth;           
        }

        /// <summary>
        /// Called from _initializeStyles, the copy constructor and Attach. Each call adds eight
        /// handlers. DetachStyleHandlers removes the same set.
        /// </summary>
        internal virtual void attachStyleHandlers()
        {
            m_styleHeading.StyleChanged += new Style.GridStyleEventHandler(OnHeadingStyleChanged);
            m_styleCaption.StyleChanged += new Style.GridStyleEventHandler(OnCaptionStyleChanged);
            m_styleNormal.StyleChanged += new Style.GridStyleEventHandler(OnNormalStyleChanged);
            m_styleRecordSelector.StyleChanged += new Style.GridStyleEventHandler(OnRecordSelectorStyleChanged);
            m_styleFooter.StyleChanged += new Style.GridStyleEventHandler(OnCaptionStyleChanged);
            m_styleRowSelector.StyleChanged += new Style.GridStyleEventHandler(OnRecordSelectorStyleChanged);
            m_styleColumnSelector.StyleChanged += new Style.GridStyleEventHandler(OnHeadingStyleChanged);
            m_styleHeadingHot.StyleChanged += new Style.GridStyleEventHandler(OnHeadingStyleChanged);
        }

        /// <summary>
        /// Creates each view style as a child of the owner's style with the same role, using
        /// Style.AddStyle(null, parent). The caption style is the exception: its parent is this
        /// view's heading style.
        /// </summary>
        private void _initializeStyles()
        {
            m_styleNormal = Style.AddStyle(null, m_owner.m_styleNormal);
            m_styleHeading = Style.AddStyle(null, m_owner.m_styleHeading);
            m_styleFooter = Style.AddStyle(null, m_owner.m_styleFooter);
            m_styleInactive = Style.AddStyle(null, m_owner.m_styleInactive);
            m_styleEditor = Style.AddStyle(null, m_owner.m_styleEditor);
            m_styleSelected = Style.AddStyle(null, m_owner.m_styleSelected);
            m_styleHighLightRow = Style.AddStyle(null, m_owner.m_styleHighLightRow);
            m_styleEvenRow = Style.AddStyle(null, m_owner.m_styleEvenRow);
            m_styleOddRow = Style.AddStyle(null, m_owner.m_styleOddRow);
            // The caption is created after m_styleHeading because it uses that style as its
            // parent.
            m_styleCaption = Style.AddStyle(null, m_styleHeading);

            m_styleRecordSelector = Style.AddStyle(null, m_owner.m_styleRecordSelector);
            m_styleGroup = Style.AddStyle(null, m_owner.m_styleGroup);
            m_styleRowSelector = Style.AddStyle(null, m_owner.m_styleRowSelector);
            m_styleColumnSelector = Style.AddStyle(null, m_owner.m_styleColumnSelector);
            m_styleHeadingHot = Style.AddStyle(null, m_owner.m_styleHeadingHot);
            m_styleFilterBar = Style.AddStyle(null, m_owner.m_styleFilterBar);

            attachStyleHandlers();
        }

        /// <summary>
        /// Creates nothing without an owner. Otherwise a new text editor and date editor are
        /// created on each call. The previous date editor's control is removed from the owner and
        /// disposed before it is replaced.
        /// </summary>
        private void _initializeEditor()
        {
            if (m_owner != null)
            {
                _internalTextEditor = new C1EmbeddedEditor(new C1.Win.TrueDBGrid.GridEditor());
                
                if (_internalDateEditor != null)
                {
                    m_owner.Controls.Remove(_internalDateEditor.control);
                    _internalDateEditor.control.Dispose();
                }
                _internalDateEditor = new C1EmbeddedEditor(new C1.Win.TrueDBGrid.GridEditorDatePicker());
            }
        }

        /// <summary>
        /// After the shared set-up, the bars take their size and style from the source view's bars
        /// when both exist.
        /// </summary>
        private void _initializeScrollBars(View other)
        {
            _initializeScrollBars();
            if (other.m_vertSB != null  && m_vertSB != null)
            {
                m_vertSB.Width = other.m_vertSB.Width;
                m_vertSB.Style = other.m_vertSB.Style;
            }
            if (other.m_horzSB != null && m_horzSB != null)
            {
                m_horzSB.Height = other.m_horzSB.Height;
                m_horzSB.Style = other.m_horzSB.Style;
            }
        }

        /// <summary>
        /// The LocationChanged handlers are added only when a bar is first created, so repeated
        /// calls from InitView do not subscribe twice. The bars are always hidden here.
        /// </summary>
        private void _initializeScrollBars()
        {
            if ( m_vertSB == null)
            {
                m_vertSB = new C1.Win.TrueDBGrid.Util.VBar(this);
                m_vertSB.Control.LocationChanged += new EventHandler(VertSB_LocationChanged);
            }
            if ( m_horzSB== null)
            {
                m_horzSB = new C1.Win.TrueDBGrid.Util.HBar(this);
                m_horzSB.Control.LocationChanged += new EventHandler(HorzSB_LocationChanged);
            }
            m_vertSB.Visible = false;
            m_horzSB.Visible = false;

            if (m_owner != null)
            {
                m_owner.Controls.Add(m_vertSB.Control);
                m_owner.Controls.Add(m_horzSB.Control);
            }
        }

        /// <summary>
        /// Takes the expand and collapse button size from the owner's Expanded glyph. It therefore
        /// needs m_owner and that glyph to be a Bitmap.
        /// </summary>
        private void _intializeBMPS()
        {
            Bitmap bmp = (Bitmap)m_owner.Glyphs[GlyphType.Expanded] ;
            m_sizeOpenClose = ((Image)bmp).Size;
        }

        /// <summary>
        /// Returns an empty string for every view, whatever its name or caption.
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        #endregion
    }
	#endregion
}
