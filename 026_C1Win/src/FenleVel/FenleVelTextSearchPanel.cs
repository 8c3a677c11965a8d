/*
 * Implements a text search panel that is connected to one FenleVelPane preview pane, runs a search
 * through that pane and lists each match with its page number in an owner-drawn list. Assigning
 * PreviewPane wires the panel to the pane: it registers itself on the pane, subscribes to document
 * and page changes (which clear the results), and pushes a key map so that F3, Shift+F3 and Ctrl+F
 * in the pane drive this panel. The Search button, or Enter anywhere in the panel, fills the list
 * from TextSearchAll. Choosing a row, by clicking it or by stepping the selection with the F3
 * keys, selects that fragment in the pane and scrolls to it. Hiding the panel clears the results,
 * the search text and the pane's selection. Most public properties forward to the inner controls
 * and raise PropertyChanged, several have ShouldSerialize/Reset pairs for the designer, and
 * ThemeChanged applies or resets theme fonts and colors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.FenleVel.Design;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Shared;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// This UserControl is a class which provides text search functionality in preview panes through UI.
    /// </summary>
    [C1Description("FenleVelTextSearchPanel", "Displays a text search panel allowing to find text in the connected preview pane.")]
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    [ToolboxBitmap(typeof(FenleVelTextSearchPanel), "FenleVelTextSearchPanel.png")]
    [Docking(DockingBehavior.Ask)]
    [C1.Win.Localization.EndUserLocalizeOptions]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Designer(typeof(Design.FenleVelTextSearchPanelDesigner))]
    public class FenleVelTextSearchPanel : UserControl, INotifyPropertyChanged, IC1WmComponentChanged,IC1ThemeControl
    {
        /// <summary>
        /// The connected preview pane. It is only assigned inside the PreviewPane setter, which
        /// keeps the event subscriptions and the pushed key map in step with whichever pane is
        /// stored here.
        /// </summary>
        private FenleVelPane _pane;
        /// <summary>
        /// Search arguments reused for every search. m_search_Click sets FromTop, Text, IgnoreCase,
        /// WholeWord and Forward on this object before each TextSearchAll call, so those five
        /// values always come from the current checkbox states.
        /// </summary>
        private C1TextSearchArgs _tsa = new C1TextSearchArgs();
        private bool _usePanelForSearch = true;

        /// <summary>
        /// Backing value of DesiredVisible. The setter only stores it and raises notifications, and
        /// this class never assigns Visible from it.
        /// </summary>
        private bool _desiredVisible;
        /// <summary>
        /// Backing delegate of the DesiredVisibleChanged event, invoked by the DesiredVisible
        /// setter after it stores the new value.
        /// </summary>
        private EventHandler _desiredVisibleChanged;

        /// <summary>
        /// Backing delegate of the explicit PropertyChanged event, invoked by OnPropertyChanged.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Designer component container. Dispose releases it only when disposing is true and the
        /// container exists.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel m_tableLayout;
        private TextBox m_txtSearchText;
        private Button m_btnSearch;
        private CheckBox m_chkMatchCase;
        private CheckBox m_chkMatchWholeWord;
        private CheckBox m_chkSearchUp;
        private Label m_lblFindWhat;
        /// <summary>
        /// Result list in Details view. Each item's Tag holds the C1TextFragment it was built from;
        /// the first column shows the matched text and the second shows the one-based page number.
        /// </summary>
        private ListView m_lviewSearchResults;
        private ColumnHeader m_colText;
        private ColumnHeader m_colPage;
        /// <summary>
        /// Status line docked below the table. _reset clears it, and m_search_Click sets it to the
        /// searching, not-found or found-count text.
        /// </summary>
        private Label m_lblSearchStatus;
        private Button m_btnHide;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.FenleVel.FenleVelTextSearchPanel"/> class.
        /// </summary>
        public FenleVelTextSearchPanel()
        {
            // InitializeComponent must run first, because the localization and column tag steps
            // below use controls it creates.
            InitializeComponent();
            // Applies localized texts from the Strings resources to this control and its children.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(FenleVelTextSearchPanel));

            // Replaces the designer string tags "text" and "page" with unique static objects.
            // m_searchResults_DrawSubItem compares a column's Tag with s_tagText by reference, so
            // this must run after InitializeComponent or the text column would fall back to
            // default drawing.
            m_lviewSearchResults.Columns[0].Tag = s_tagText;
            m_lviewSearchResults.Columns[1].Tag = s_tagPage;
        }

        #region IC1Component Members

        /// <summary>
        /// Backing delegate of the explicit interface event. DefWndProc invokes it when the custom
        /// message arrives.
        /// </summary>
        private C1WmComponentChangedHandler _c1wmComponentChangedHandler;
        /// <summary>
        /// Explicit IC1WmComponentChanged event. Handlers are kept with Delegate.Combine and
        /// Delegate.Remove, so adding or removing null leaves the list as it is.
        /// </summary>
        event C1WmComponentChangedHandler IC1WmComponentChanged.C1WmComponentChangedHandler
        {
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            add { _c1wmComponentChangedHandler = (C1WmComponentChangedHandler)Delegate.Combine(_c1wmComponentChangedHandler, value); }
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            remove { _c1wmComponentChangedHandler = (C1WmComponentChangedHandler)Delegate.Remove(_c1wmComponentChangedHandler, value); }
        }

        /// <summary>
        /// Gives callers of the interface access to the protected Component.GetService. The result
        /// is null when the control is not sited.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        object IC1WmComponentChanged.GetService(Type type)
        {
            return GetService(type);
        }


        /// <summary>
        /// Intercepts the custom message 0x500 and raises C1WmComponentChangedHandler with this
        /// panel as both sender and argument. Every other message goes to the base window
        /// procedure.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            if ((long)m.Msg == 0x00000500L /* WindowsMessages.WM_COMPONENTCHAGING */)
            {
                if (_c1wmComponentChangedHandler != null)
                    _c1wmComponentChangedHandler(this, this);

                // The message is consumed here even when no handler is attached, so the default
                // window procedure never receives it.
                return;
            }

            base.DefWndProc(ref m);
        }
        #endregion

        #region Scaling

        /// <summary>
        /// Disables automatic scaling of inner controls
        /// Is overridden in controls with inner Controls named fields
        /// </summary> 
        protected override bool ScaleChildren { get { return false; } }
#pragma warning disable 1591
        /// <summary>
        /// Scales the panel through the base, then sets both result column widths from the
        /// horizontal factor instead of scaling their current widths. For example, a factor of 1.0
        /// gives 100 and 60 pixels, and a factor of 1.5 gives 150 and 90. These values replace the
        /// designer widths of 128 and 46 the first time the control is scaled.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            m_lviewSearchResults.Columns[0].Width = (int)(factor.Width * 100);
            m_lviewSearchResults.Columns[1].Width = (int)(factor.Width * 60);
        }
#pragma warning restore 1591
        #endregion

        /// <summary>
        /// ListView whose ScaleControl does nothing, so scaling neither resizes nor moves the
        /// result list itself. Its size comes from docking inside the table layout, and its column
        /// widths come from the panel's ScaleControl.
        /// </summary>
        internal class NoScaleListView : ListView
        {
            protected override void
                         ScaleControl(SizeF factor, BoundsSpecified specified)
            {
                //do nothing
            }
        }

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">The window message to process.</param>
        /// <param name="keyData">The key value of the command to process.</param>
        /// <returns>true if the command key is processed; otherwise, false.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter pressed anywhere in the panel, including inside the search box, clicks Search
            // and is reported as handled, so the focused control never receives it. All other keys
            // go to the base.
            if (keyData == Keys.Return)
            {
                m_btnSearch.PerformClick();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// Raises the <see cref="FenleVelTextSearchPanel.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">EventArgs passed to the event.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base raises VisibleChanged first, so C1TextSearchPanel_VisibleChanged runs
            // before the reset below.
            base.OnVisibleChanged(e);

            // Hiding the panel clears the results, the search text and the pane's selection
            // through ResetSearch. Showing it leaves all of these as they are.
            if (!Visible)
                ResetSearch();
        }

        /// <summary>
        /// Clears only the result list and the status line; the search text and the pane's
        /// selection are kept. It runs before every search, on every PreviewPane assignment, and
        /// when the pane's document or pages change.
        /// </summary>
        private void _reset()
        {
            m_lviewSearchResults.Items.Clear();
            m_lblSearchStatus.Text = string.Empty;
        }

        /// <summary>
        /// Moves the pane to the fragment in the selected row. It does nothing unless a pane is
        /// connected and exactly one row is selected, which also makes it a no-op for the
        /// empty-selection notification raised while the selection is being cleared. A row whose
        /// Tag is not a C1TextFragment is scrolled into view but otherwise ignored.
        /// </summary>
        private void _selectItem()
        {
            ListView.SelectedIndexCollection col = m_lviewSearchResults.SelectedIndices;
            if (PreviewPane == null || col.Count != 1) return;
            int idx = col[0];

            // make sure it's visible
            m_lviewSearchResults.EnsureVisible(idx);

            C1TextFragment frag = m_lviewSearchResults.Items[idx].Tag as C1TextFragment;
            if (frag == null) return;

            // The fragment is selected first and then GoToSelection is called, so the pane
            // navigates to the newly selected fragment rather than to the previous selection.
            PreviewPane.SelectTextFragment(frag);
            PreviewPane.GoToSelection();
        }

        /// <summary>
        /// Runs a full search and refills the list. Because the results are cleared first, a
        /// missing or disposed pane or an empty search box ends with an empty list and a blank
        /// status line.
        /// </summary>
        private void m_search_Click(object sender, EventArgs e)
        {
            _reset();

            FenleVelPane pane = PreviewPane;
            if (pane == null || pane.IsDisposed || m_txtSearchText.Text.Length == 0)
                return;

            // Shows the searching status. When the panel is visible and the pane's DoEvents flag
            // is set, Application.DoEvents processes pending messages so the label can repaint
            // before TextSearchAll runs on the UI thread.
            m_lblSearchStatus.Text = Strings.TextSearch.Searching;
            if (Visible && pane.DoEvents)
                Application.DoEvents();

            // FromTop is set to true on every search. The checkboxes map inversely: a checked
            // Match Case clears IgnoreCase, and a checked Search Up clears Forward.
            _tsa.FromTop = true;
            _tsa.Text = m_txtSearchText.Text;
            _tsa.IgnoreCase = !m_chkMatchCase.Checked;
            _tsa.WholeWord = m_chkMatchWholeWord.Checked;
            _tsa.Forward = !m_chkSearchUp.Checked;
            // All matches come back in one array and are listed in the order returned.
            C1TextFragment[] res = PreviewPane.TextSearchAll(_tsa);
            for (int i = 0; i < res.Length; i++)
            {
                ListViewItem item = new ListViewItem();

                // The fragment is stored in the item's Tag for use by _selectItem and DrawNonRpl.
                // The page column shows PageIdx + 1, so a fragment on page index 0 is listed as
                // page 1.
                item.Tag = res[i];
                item.SubItems[0].Text = res[i].Text;
                item.SubItems.Add((res[i].PageIdx + 1).ToString());
                m_lviewSearchResults.Items.Add(item);
            }

            // No rows gives the not-found text. Otherwise the row count is formatted into
            // InstancesFoundFmt; for example, 3 rows fills the format's placeholder with 3.
            if (m_lviewSearchResults.Items.Count == 0)
                m_lblSearchStatus.Text = Strings.TextSearch.NoInstancesFound;
            else
                m_lblSearchStatus.Text = string.Format(Strings.TextSearch.InstancesFoundFmt, m_lviewSearchResults.Items.Count);

            // After a search, focus moves to the pane held in the local variable.
            pane.Focus();
        }

        /// <summary>
        /// Draws nothing. In Details view, each row's cells are painted by
        /// m_searchResults_DrawSubItem.
        /// </summary>
        private void m_searchResults_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
        }

        /// <summary>
        /// Only the column tagged s_tagText gets custom drawing with the match emphasized. The page
        /// column uses default drawing.
        /// </summary>
        private void m_searchResults_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            if (m_lviewSearchResults.Columns[e.ColumnIndex].Tag == s_tagText)
            {
                DrawNonRpl(e);
                return;
            }

            e.DrawDefault = true;
        }
        /// <summary>
        /// Draws the text cell as prefix, match and suffix. It measures the three parts as
        /// character ranges, draws the whole string once in GrayText, then clips to the match's
        /// region and draws the string again with the main brush, so only the match appears in the
        /// main color. For example, prefix "see " (4 characters), text "cat" (3) and suffix " run"
        /// (4) give the ranges (0,4), (4,3) and (7,4), and only characters 4 to 6 are redrawn.
        /// </summary>
        private void DrawNonRpl(DrawListViewSubItemEventArgs e)
        {
            C1TextFragment frag = e.Item.Tag as C1TextFragment;
            // An item without a fragment gets default drawing.
            if (frag == null)
            {
                e.DrawDefault = true;
                return;
            }

            e.DrawBackground();
            Font font = e.Item.Font;
            // Works on a clone, so the NoWrap flag and the measurable ranges set below apply only
            // to this drawing. NoWrap keeps the context on one line so that the measured match
            // region lines up with the drawn text.
            StringFormat strFmt = (StringFormat)StringFormat.GenericDefault.Clone();
            strFmt.FormatFlags |= StringFormatFlags.NoWrap;
            CharacterRange[] chrRange = new CharacterRange[] 
            { 
                new CharacterRange(0, frag.Prefix.Length),
                new CharacterRange(frag.Prefix.Length, frag.Text.Length),
                new CharacterRange(frag.Prefix.Length + frag.Text.Length, frag.Suffix.Length)
            };

            strFmt.SetMeasurableCharacterRanges(chrRange);
            string str = frag.Prefix + frag.Text + frag.Suffix;

            // regions[1] is the measured area of the matched text. It is the only region used, as
            // the clip for the second drawing pass.
            Region[] regions = e.Graphics.MeasureCharacterRanges(str, font,
                e.SubItem.Bounds, strFmt);
            Brush pathBrush, underlineBrush = SystemBrushes.GrayText;
            Brush mainBrush;
            bool hot = false;

            // A selected row is filled with Highlight when it has focus and with Control when it
            // does not. Its text uses ControlText in both cases.
            if (e.Item.Selected)
            {
                mainBrush = SystemBrushes.ControlText;
                if ((e.ItemState & ListViewItemStates.Focused) != 0)
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                else
                    e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
            }
            else if (m_lviewSearchResults.HotTracking && (e.ItemState & ListViewItemStates.Hot) != 0)
            {
                // A hot-tracked row gets an underlined font and the HotTrack brush. The hot flag
                // records that this font was created here, so it is disposed at the end while the
                // item's own font is left alone.
                font = new Font(font, FontStyle.Underline);
                hot = true;
                mainBrush = SystemBrushes.HotTrack;
            }
            else
                mainBrush = SystemBrushes.ControlText;

            // First pass: the whole cell text is drawn in gray with the same format that was used
            // to measure the ranges.
            e.Graphics.DrawString(str, font, underlineBrush, e.Bounds, strFmt);
            // Saving the state and restoring it around the clipped pass keeps the clip to the
            // match region from limiting any later painting on this Graphics.
            GraphicsState pathState = e.Graphics.Save();
            e.Graphics.SetClip(regions[1], CombineMode.Intersect);
            e.Graphics.DrawString(str, font, mainBrush, e.Bounds, strFmt);
            e.Graphics.Restore(pathState);

            // Only the font created for hot tracking is disposed; e.Item.Font belongs to the item.
            if (hot)
                font.Dispose();
        }

        /// <summary>
        /// Column headers keep the system look.
        /// </summary>
        private void m_searchResults_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// With one-click activation this fires on a single click, so clicking a row that is
        /// already selected still moves the pane to its fragment.
        /// </summary>
        private void m_searchResults_ItemActivate(object sender, EventArgs e)
        {
            _selectItem();
        }

        /// <summary>
        /// Every selection change moves the pane, including changes made by F3 stepping in
        /// SearchAgainForward and SearchAgainBackward and by hover selection.
        /// </summary>
        private void m_searchResults_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectItem();
        }

        /// <summary>
        /// Only sets DesiredVisible, which raises DesiredVisibleChanged and PropertyChanged;
        /// Visible is not changed here.
        /// </summary>
        private void m_hide_Click(object sender, EventArgs e)
        {
            DesiredVisible = false;
        }

        /// <summary>
        /// Clears the results when the pane reports a change to its Document property; other
        /// property names are ignored.
        /// </summary>
        private void _pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Document")
                _reset();
        }

        /// <summary>
        /// Any change to the pane's page collection clears the results, whatever the event
        /// arguments say.
        /// </summary>
        private void Pages_PagesChanged(object sender, PagesChangeEventArgs e)
        {
            _reset();
        }

        /// <summary>
        /// When the panel becomes visible, focus goes to the search box unless the connected pane
        /// reports design mode. With no pane connected it is focused as well.
        /// </summary>
        private void C1TextSearchPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                if (PreviewPane == null || !PreviewPane.IsDesignMode)
                    m_txtSearchText.Focus();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when disposing. The base Dispose then releases the
            // control and its child controls.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a two-column, seven-row table docked to fill the panel. Row 0 holds
        /// the Hide button, row 1 the label and search box, rows 2 to 4 the three checkboxes
        /// spanning both columns, row 5 the Search button and row 6 the owner-drawn result list
        /// spanning both columns. The status label sits below the table, docked to the bottom. The
        /// string column tags set here are replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableLayout = new TableLayoutPanel();
            this.m_lblFindWhat = new Label();
            this.m_lviewSearchResults = new FenleVelTextSearchPanel.NoScaleListView();
            this.m_colText = new ColumnHeader();
            this.m_colPage = new ColumnHeader();
            this.m_txtSearchText = new TextBox();
            this.m_btnSearch = new Button();
            this.m_btnHide = new Button();
            this.m_chkMatchCase = new CheckBox();
            this.m_chkMatchWholeWord = new CheckBox();
            this.m_chkSearchUp = new CheckBox();
            this.m_lblSearchStatus = new Label();
            this.m_tableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayout
            // 
            this.m_tableLayout.AutoSize = true;
            this.m_tableLayout.ColumnCount = 2;
            this.m_tableLayout.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayout.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayout.Controls.Add(this.m_lblFindWhat, 0, 1);
            this.m_tableLayout.Controls.Add(this.m_lviewSearchResults, 0, 6);
            this.m_tableLayout.Controls.Add(this.m_txtSearchText, 1, 1);
            this.m_tableLayout.Controls.Add(this.m_btnSearch, 1, 5);
            this.m_tableLayout.Controls.Add(this.m_btnHide, 1, 0);
            this.m_tableLayout.Controls.Add(this.m_chkMatchCase, 0, 2);
            this.m_tableLayout.Controls.Add(this.m_chkMatchWholeWord, 0, 3);
            this.m_tableLayout.Controls.Add(this.m_chkSearchUp, 0, 4);
            this.m_tableLayout.Dock = DockStyle.Fill;
            this.m_tableLayout.Location = new Point(0, 0);
            this.m_tableLayout.MinimumSize = new Size(200, 220);
            this.m_tableLayout.Name = "m_tableLayout";
            this.m_tableLayout.RowCount = 7;
            this.m_tableLayout.RowStyles.Add(new RowStyle());
            this.m_tableLayout.RowStyles.Add(new RowStyle());
            this.m_tableLayout.RowStyles.Add(new RowStyle());
            this.m_tableLayout.RowStyles.Add(new RowStyle());
            this.m_tableLayout.RowStyles.Add(new RowStyle());
            this.m_tableLayout.RowStyles.Add(new RowStyle());
            this.m_tableLayout.RowStyles.Add(new RowStyle());
            this.m_tableLayout.Size = new Size(200, 227);
            this.m_tableLayout.TabIndex = 0;
            // 
            // m_lblFindWhat
            // 
            this.m_lblFindWhat.Anchor = AnchorStyles.None;
            this.m_lblFindWhat.AutoSize = true;
            this.m_lblFindWhat.Location = new Point(3, 35);
            this.m_lblFindWhat.MinimumSize = new Size(70, 0);
            this.m_lblFindWhat.Name = "m_lblFindWhat";
            this.m_lblFindWhat.Size = new Size(70, 13);
            this.m_lblFindWhat.TabIndex = 1;
            this.m_lblFindWhat.Text = "Find What:";
            this.m_lblFindWhat.TextAlign = ContentAlignment.MiddleRight;
            // 
            // m_lviewSearchResults
            // 
            this.m_lviewSearchResults.Activation = ItemActivation.OneClick;
            this.m_lviewSearchResults.Columns.AddRange(new ColumnHeader[] { this.m_colText, this.m_colPage });
            this.m_tableLayout.SetColumnSpan(this.m_lviewSearchResults, 2);
            this.m_lviewSearchResults.Dock = DockStyle.Fill;
            this.m_lviewSearchResults.FullRowSelect = true;
            this.m_lviewSearchResults.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.m_lviewSearchResults.HideSelection = false;
            this.m_lviewSearchResults.Location = new Point(3, 156);
            this.m_lviewSearchResults.MultiSelect = false;
            this.m_lviewSearchResults.Name = "m_lviewSearchResults";
            this.m_lviewSearchResults.OwnerDraw = true;
            this.m_lviewSearchResults.Size = new Size(194, 73);
            this.m_lviewSearchResults.TabIndex = 7;
            this.m_lviewSearchResults.TabStop = false;
            this.m_lviewSearchResults.UseCompatibleStateImageBehavior = false;
            this.m_lviewSearchResults.View = View.Details;
            this.m_lviewSearchResults.ItemActivate += new EventHandler(this.m_searchResults_ItemActivate);
            this.m_lviewSearchResults.DrawItem += new DrawListViewItemEventHandler(this.m_searchResults_DrawItem);
            this.m_lviewSearchResults.SelectedIndexChanged += new EventHandler(this.m_searchResults_SelectedIndexChanged);
            this.m_lviewSearchResults.DrawSubItem += new DrawListViewSubItemEventHandler(this.m_searchResults_DrawSubItem);
            this.m_lviewSearchResults.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.m_searchResults_DrawColumnHeader);
            // 
            // m_colText
            // 
            this.m_colText.Tag = "text";
            this.m_colText.Text = "Text";
            this.m_colText.Width = 128;
            // 
            // m_colPage
            // 
            this.m_colPage.Tag = "page";
            this.m_colPage.Text = "Page";
            this.m_colPage.Width = 46;
            // 
            // m_txtSearchText
            // 
            this.m_txtSearchText.Dock = DockStyle.Fill;
            this.m_txtSearchText.Location = new Point(79, 32);
            this.m_txtSearchText.Name = "m_txtSearchText";
            this.m_txtSearchText.Size = new Size(118, 20);
            this.m_txtSearchText.TabIndex = 2;
            // 
            // m_btnSearch
            // 
            this.m_btnSearch.AutoSize = true;
            this.m_btnSearch.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.m_btnSearch.Dock = DockStyle.Right;
            this.m_btnSearch.Location = new Point(146, 127);
            this.m_btnSearch.Name = "m_btnSearch";
            this.m_btnSearch.Size = new Size(51, 23);
            this.m_btnSearch.TabIndex = 6;
            this.m_btnSearch.Text = "Search";
            this.m_btnSearch.Click += new EventHandler(this.m_search_Click);
            // 
            // m_btnHide
            // 
            this.m_btnHide.AutoSize = true;
            this.m_btnHide.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.m_btnHide.Dock = DockStyle.Right;
            this.m_btnHide.FlatAppearance.BorderColor = SystemColors.Control;
            this.m_btnHide.Location = new Point(158, 3);
            this.m_btnHide.Name = "m_btnHide";
            this.m_btnHide.Size = new Size(39, 23);
            this.m_btnHide.TabIndex = 0;
            this.m_btnHide.Text = "Hide";
            this.m_btnHide.Click += new EventHandler(this.m_hide_Click);
            // 
            // m_chkMatchCase
            // 
            this.m_chkMatchCase.AutoSize = true;
            this.m_tableLayout.SetColumnSpan(this.m_chkMatchCase, 2);
            this.m_chkMatchCase.Dock = DockStyle.Left;
            this.m_chkMatchCase.Location = new Point(3, 58);
            this.m_chkMatchCase.Name = "m_chkMatchCase";
            this.m_chkMatchCase.Size = new Size(83, 17);
            this.m_chkMatchCase.TabIndex = 3;
            this.m_chkMatchCase.Text = "Match Case";
            // 
            // m_chkMatchWholeWord
            // 
            this.m_chkMatchWholeWord.AutoSize = true;
            this.m_tableLayout.SetColumnSpan(this.m_chkMatchWholeWord, 2);
            this.m_chkMatchWholeWord.Dock = DockStyle.Left;
            this.m_chkMatchWholeWord.Location = new Point(3, 81);
            this.m_chkMatchWholeWord.Name = "m_chkMatchWholeWord";
            this.m_chkMatchWholeWord.Size = new Size(119, 17);
            this.m_chkMatchWholeWord.TabIndex = 4;
            this.m_chkMatchWholeWord.Text = "Match Whole Word";
            // 
            // m_chkSearchUp
            // 
            this.m_chkSearchUp.AutoSize = true;
            this.m_tableLayout.SetColumnSpan(this.m_chkSearchUp, 2);
            this.m_chkSearchUp.Dock = DockStyle.Left;
            this.m_chkSearchUp.Location = new Point(3, 104);
            this.m_chkSearchUp.Name = "m_chkSearchUp";
            this.m_chkSearchUp.Size = new Size(77, 17);
            this.m_chkSearchUp.TabIndex = 5;
            this.m_chkSearchUp.Text = "Search Up";
            // 
            // m_lblSearchStatus
            // 
            this.m_lblSearchStatus.AutoSize = true;
            this.m_lblSearchStatus.Dock = DockStyle.Bottom;
            this.m_lblSearchStatus.Location = new Point(0, 227);
            this.m_lblSearchStatus.Name = "m_lblSearchStatus";
            this.m_lblSearchStatus.Size = new Size(0, 13);
            this.m_lblSearchStatus.TabIndex = 1;
            // 
            // FenleVelTextSearchPanel
            // 
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_tableLayout);
            this.Controls.Add(this.m_lblSearchStatus);
            this.MinimumSize = new Size(200, 240);
            this.Name = "FenleVelTextSearchPanel";
            this.Size = new Size(200, 240);
            this.VisibleChanged += new EventHandler(this.C1TextSearchPanel_VisibleChanged);
            this.m_tableLayout.ResumeLayout(false);
            this.m_tableLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Called by the property setters. Nothing is raised when there are no subscribers.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Properties

        #region FenleVelTextSearchPanel-specific properties
#pragma warning disable 1591 // the public properties are documented in the OBJECT MODEL section

        /// <summary>
        /// Occurs when a property of the text search panel that is not inherited from the base class changes.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.PropertyChanged", "Occurs when a property of the text search panel that is not inherited from the base class changes.")]
        [C1Category("PropertyChanged")]
        // Using explicit event to custom PropertyChanged semantics
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// The setter stores the value and then always raises DesiredVisibleChanged and
        /// PropertyChanged, even when the value is unchanged. It never sets Visible itself. The
        /// value is hidden from designer serialization.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.DesiredVisible", "Gets or sets a value indicating whether the text search panel should be shown.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool DesiredVisible
        {
            get { return _desiredVisible; }
            set
            {
                _desiredVisible = value;
                if (_desiredVisibleChanged != null)
                    _desiredVisibleChanged(this, EventArgs.Empty);
                OnPropertyChanged("DesiredVisible");
            }
        }


        /// <summary>
        /// A plain stored flag, hidden from the property grid, from IntelliSense and from designer
        /// serialization.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UsePanelForSearch
        {
            get { return _usePanelForSearch; }
            set { _usePanelForSearch = value; }
        }

        /// <summary>
        /// The setter clears the results, detaches from the old pane, then attaches to the new one
        /// and raises PropertyChanged. Assigning null just detaches, and assigning the same pane
        /// detaches and attaches it again.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.PreviewPane", "Gets or sets the preview pane to which this text search panel is connected.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public FenleVelPane PreviewPane
        {
            get { return _pane; }
            set
            {
                // Clears the results before switching, so no rows from the previous pane remain.
                _reset();

                if (_pane != null)
                {
                    // Detaching undoes every step of attaching: it clears the pane's back
                    // reference, removes both event handlers, and removes the key map this panel
                    // pushed.
                    _pane.TextSearchPanel = null;
                    _pane.PropertyChanged -= _pane_PropertyChanged;
                    _pane.Pages.PagesChanged -= Pages_PagesChanged;

                    // FindByTag with s_tagKeyMap finds only the map this class pushed. If that map
                    // is not on the stack, nothing is removed.
                    KeyMap oldKeyMap = _pane.KeyMapStack.FindByTag(s_tagKeyMap) as KeyMap;
                    if (oldKeyMap != null)
                        _pane.KeyMapStack.Remove(oldKeyMap);
                }

                _pane = value;

                if (_pane != null)
                {
                    _pane.TextSearchPanel = this;
                    _pane.PropertyChanged += _pane_PropertyChanged;
                    _pane.Pages.PagesChanged += Pages_PagesChanged;

                    // The new key map binds F3 to the next result, Shift+F3 to the previous result
                    // and Ctrl+F to DoSearch; all three handlers return true. It is tagged with
                    // s_tagKeyMap so it can be found and removed when the pane changes.
                    KeyMap newKeyMap = new KeyMap();
                    newKeyMap.Tag = s_tagKeyMap;
                    newKeyMap.AddHandler(Keys.F3, SearchAgainForward);
                    newKeyMap.AddHandler(Keys.F3 | Keys.Shift, SearchAgainBackward);
                    newKeyMap.AddHandler(Keys.F | Keys.Control, DoSearch);
                    _pane.KeyMapStack.Push(newKeyMap);
                }

                OnPropertyChanged("PreviewPane");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the PreviewPane has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializePreviewPane()
        {
            // PreviewPane is written to designer code only when a pane is set and
            // Util.GetParentPreviewControl finds no parent preview control for this panel.
            return ((PreviewPane != null) && (Util.GetParentPreviewControl(this) == null));
        }

        /// <summary>
        /// Resets the value of the PreviewPane property to its default value.
        /// </summary>
        protected internal void ResetPreviewPane()
        {
            // Goes through the setter, so the old pane is fully detached.
            PreviewPane = null;
        }

        /// <summary>
        /// This and the following read-only properties return the inner controls themselves.
        /// Changes made through them raise no PropertyChanged and are not serialized by this panel.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.SearchTextBox", "Gets the text box for entering the search text.")]
        [C1Category("Preview")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextBox SearchTextBox
        {
            get { return m_txtSearchText; }
        }

        [C1Description("FenleVelTextSearchPanel.HideButton", "Gets the button that hides the text search panel.")]
        [C1Category("Preview")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Button HideButton
        {
            get { return m_btnHide; }
        }

        [C1Description("FenleVelTextSearchPanel.SearchButton", "Gets the button that starts the search.")]
        [C1Category("Preview")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Button SearchButton
        {
            get { return m_btnSearch; }
        }

        [C1Description("FenleVelTextSearchPanel.FindWhatLabel", "Gets the label containing the \"Find What\" label.")]
        [C1Category("Preview")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Label FindWhatLabel
        {
            get { return m_lblFindWhat; }
        }

        [C1Description("FenleVelTextSearchPanel.MatchCaseCheckBox", "Gets the \"Match Case\" checkbox.")]
        [C1Category("Preview")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckBox MatchCaseCheckBox
        {
            get { return m_chkMatchCase; }
        }

        [C1Description("FenleVelTextSearchPanel.MatchWordCheckBox", "Gets the \"Match Whole Word\" checkbox.")]
        [C1Category("Preview")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckBox MatchWordCheckBox
        {
            get { return m_chkMatchWholeWord; }
        }

        [C1Description("FenleVelTextSearchPanel.SearchUpCheckBox", "Gets the \"Search Up\" checkbox.")]
        [C1Category("Preview")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckBox SearchUpCheckBox
        {
            get { return m_chkSearchUp; }
        }

        [C1Description("FenleVelTextSearchPanel.SearchResultsListView", "Gets the search results list view.")]
        [C1Category("Preview")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ListView SearchResultsListView
        {
            get { return m_lviewSearchResults; }
        }

        /// <summary>
        /// Label texts follow one pattern. The setter writes the control's Text and raises
        /// PropertyChanged; ShouldSerialize compares the text with the localized default that
        /// StringsManager returns for the key, with the given literal as fallback; Reset writes
        /// that default back.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.HideButtonText", "Gets or sets the text of the hide button.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string HideButtonText
        {
            get { return m_btnHide.Text; }
            set
            {
                m_btnHide.Text = value;
                OnPropertyChanged("HideButtonText");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the HideButtonText property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeHideButtonText()
        {
            // True only when the text differs from the localized default, so a default that came
            // from localization is not written into designer code.
            return m_btnHide.Text != C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.btnHide.Text", "Hide");
        }

        /// <summary>
        /// Resets the value of the HideButtonText property to its default value.
        /// </summary>
        protected internal void ResetHideButtonText()
        {
            // Writes the control directly, so unlike the setter it raises no PropertyChanged. The
            // same holds for the other Reset methods of the label texts below.
            m_btnHide.Text = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.btnHide.Text", "Hide");
        }

        [C1Description("FenleVelTextSearchPanel.SearchButtonText", "Gets or sets the text of the search button.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string SearchButtonText
        {
            get { return m_btnSearch.Text; }
            set
            {
                m_btnSearch.Text = value;
                OnPropertyChanged("SearchButtonText");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the SearchButtonText property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeSearchButtonText()
        {
            // Same comparison as for the Hide button, using the Search button's key and the
            // fallback "Search".
            return m_btnSearch.Text != C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.btnSearch.Text", "Search");
        }

        /// <summary>
        /// Resets the value of the SearchButtonText property to its default value.
        /// </summary>
        protected internal void ResetSearchButtonText()
        {
            m_btnSearch.Text = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.btnSearch.Text", "Search");
        }

        [C1Description("FenleVelTextSearchPanel.FindWhatText", "Gets or sets the text of the \"Find What:\" label.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string FindWhatText
        {
            get { return m_lblFindWhat.Text; }
            set
            {
                m_lblFindWhat.Text = value;
                OnPropertyChanged("FindWhatText");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the FindWhatText property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeFindWhatText()
        {
            // Compared against the label's localized default, so only a customized caption is
            // serialized.
            return m_lblFindWhat.Text != C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.lblFindWhat.Text", "Find What:");
        }

        /// <summary>
        /// Resets the value of the FindWhatText property to its default value.
        /// </summary>
        protected internal void ResetFindWhatText()
        {
            m_lblFindWhat.Text = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.lblFindWhat.Text", "Find What:");
        }

        [C1Description("FenleVelTextSearchPanel.MatchCaseText", "Gets or sets the text of the \"Match Case\" checkbox.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string MatchCaseText
        {
            get { return m_chkMatchCase.Text; }
            set
            {
                m_chkMatchCase.Text = value;
                OnPropertyChanged("MatchCaseText");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the MatchCaseText property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeMatchCaseText()
        {
            // Each checkbox text is compared against its own localization key.
            return m_chkMatchCase.Text != C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.chkMatchCase.Text", "Match Case");
        }

        /// <summary>
        /// Resets the value of the MatchCaseText property to its default value.
        /// </summary>
        protected internal void ResetMatchCaseText()
        {
            m_chkMatchCase.Text = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.chkMatchCase.Text", "Match Case");
        }

        [C1Description("FenleVelTextSearchPanel.MatchWordText", "Gets or sets the text of the \"Math Whole Word\" checkbox.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string MatchWordText
        {
            get { return m_chkMatchWholeWord.Text; }
            set
            {
                m_chkMatchWholeWord.Text = value;
                OnPropertyChanged("MatchWordText");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the MatchWordText property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeMatchWordText()
        {
            return m_chkMatchWholeWord.Text != C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.chkMatchWholeWord.Text", "Match Whole Word");
        }

        /// <summary>
        /// Resets the value of the MatchWordText property to its default value.
        /// </summary>
        protected internal void ResetMatchWordText()
        {
            m_chkMatchWholeWord.Text = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.chkMatchWholeWord.Text", "Match Whole Word");
        }

        [C1Description("FenleVelTextSearchPanel.SearchUpText", "Gets or sets the text of the \"Search Up\" checkbox.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string SearchUpText
        {
            get { return m_chkSearchUp.Text; }
            set
            {
                m_chkSearchUp.Text = value;
                OnPropertyChanged("SearchUpText");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the SearchUpText property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeSearchUpText()
        {
            return m_chkSearchUp.Text != C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.chkSearchUp.Text", "Search Up");
        }

        /// <summary>
        /// Resets the value of the SearchUpText property to its default value.
        /// </summary>
        protected internal void ResetSearchUpText()
        {
            m_chkSearchUp.Text = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.chkSearchUp.Text", "Search Up");
        }

        [C1Description("FenleVelTextSearchPanel.TextCaptionText", "Gets or sets the text of the caption of the \"Text\" column in the result list.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string TextCaptionText
        {
            get { return m_colText.Text; }
            set
            {
                m_colText.Text = value;
                OnPropertyChanged("TextCaptionText");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the TextCaptionText property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeTextCaptionText()
        {
            // Column captions use the same pattern on the ColumnHeader Text.
            return m_colText.Text != C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.colText.Text", "Text");
        }

        /// <summary>
        /// Resets the value of the TextCaptionText property to its default value.
        /// </summary>
        protected internal void ResetTextCaptionText()
        {
            m_colText.Text = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.colText.Text", "Text");
        }

        [C1Description("FenleVelTextSearchPanel.PageCaptionText", "Gets or sets the text of the caption of the \"Page\" column in the result list.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string PageCaptionText
        {
            get { return m_colPage.Text; }
            set
            {
                m_colPage.Text = value;
                OnPropertyChanged("PageCaptionText");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the PageCaptionText property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializePageCaptionText()
        {
            return m_colPage.Text != C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.colPage.Text", "Page");
        }

        /// <summary>
        /// Resets the value of the PageCaptionText property to its default value.
        /// </summary>
        protected internal void ResetPageCaptionText()
        {
            m_colPage.Text = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Forms.FenleVelTextSearchPanel.colPage.Text", "Page");
        }

        [C1Description("FenleVelTextSearchPanel.FlatStyle", "Gets or sets the FlatStyle of buttons and checkboxes on the text search panel.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(FlatStyle.Standard)]
        public FlatStyle FlatStyle
        {
            // Reports a single style only when all five buttons and checkboxes agree. For example,
            // if the Hide button is Flat but one checkbox is Popup, the getter returns Standard.
            get
            {
                FlatStyle res = m_btnHide.FlatStyle;
                if (m_btnSearch.FlatStyle != res || m_chkMatchCase.FlatStyle != res || m_chkMatchWholeWord.FlatStyle != res || m_chkSearchUp.FlatStyle != res)
                    return FlatStyle.Standard;
                return res;
            }
            set
            {
                // Applies the value to all five controls, so immediately after setting it the
                // getter returns the same value.
                m_btnHide.FlatStyle = value;
                m_btnSearch.FlatStyle = value;
                m_chkMatchCase.FlatStyle = value;
                m_chkMatchWholeWord.FlatStyle = value;
                m_chkSearchUp.FlatStyle = value;
                OnPropertyChanged("FlatStyle");
            }
        }

        /// <summary>
        /// Only writes the search box text; no search is started until Search is clicked or Enter
        /// is pressed.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.SearchText", "Gets or sets the search text.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        public string SearchText
        {
            get { return m_txtSearchText.Text; }
            set
            {
                m_txtSearchText.Text = value;
                OnPropertyChanged("SearchText");
            }
        }

        [C1Description("FenleVelTextSearchPanel.SearchTextFont", "Gets or sets the search text font.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font SearchTextFont
        {
            get { return m_txtSearchText.Font; }
            set
            {
                m_txtSearchText.Font = value;
                OnPropertyChanged("SearchTextFont");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the SearchTextFont property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeSearchTextFont()
        {
            // The font is serialized when the text box has no parent or its font differs from the
            // parent's font. Its parent is the table layout.
            return m_txtSearchText.Parent == null || (m_txtSearchText.Font != m_txtSearchText.Parent.Font);
        }

        /// <summary>
        /// Resets the value of the SearchTextFont property to its default value.
        /// </summary>
        protected internal void ResetSearchTextFont()
        {
            // Assigning null makes the text box use its parent's font again, after which
            // ShouldSerializeSearchTextFont returns false while the text box is parented.
            SearchTextFont = null;
        }

        [C1Description("FenleVelTextSearchPanel.SearchTextForeColor", "Gets or sets the search text color.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color SearchTextForeColor
        {
            get { return m_txtSearchText.ForeColor; }
            set
            {
                m_txtSearchText.ForeColor = value;
                OnPropertyChanged("SearchTextForeColor");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the SearchTextForeColor property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeSearchTextForeColor()
        {
            // The search box colors are serialized only when they differ from the system window
            // colors, which the Reset methods restore.
            return SearchTextForeColor != SystemColors.WindowText;
        }

        /// <summary>
        /// Resets the value of the SearchTextForeColor property to its default value.
        /// </summary>
        protected internal void ResetSearchTextForeColor()
        {
            SearchTextForeColor = SystemColors.WindowText;
        }

        [C1Description("FenleVelTextSearchPanel.SearchTextBackColor", "Gets or sets the search text background color.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color SearchTextBackColor
        {
            get { return m_txtSearchText.BackColor; }
            set
            {
                m_txtSearchText.BackColor = value;
                OnPropertyChanged("SearchTextBackColor");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the SearchTextBackColor property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeSearchTextBackColor()
        {
            return SearchTextBackColor != SystemColors.Window;
        }

        /// <summary>
        /// Resets the value of the SearchTextBackColor property to its default value.
        /// </summary>
        protected internal void ResetSearchTextBackColor()
        {
            SearchTextBackColor = SystemColors.Window;
        }

        /// <summary>
        /// The default matches the standard TextBox border.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.SearchTextBorderStyle", "Gets or sets the search text border style.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle SearchTextBorderStyle
        {
            get { return m_txtSearchText.BorderStyle; }
            set
            {
                m_txtSearchText.BorderStyle = value;
                OnPropertyChanged("SearchTextBorderStyle");
            }
        }


        [C1Description("FenleVelTextSearchPanel.ResultListFont", "Gets or sets the search result list font.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font ResultListFont
        {
            get { return m_lviewSearchResults.Font; }
            set
            {
                m_lviewSearchResults.Font = value;
                OnPropertyChanged("ResultListFont");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the ResultListFont property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeResultListFont()
        {
            // Same rule as the search box font: the list font is serialized when the list has no
            // parent or its font differs from its parent's.
            return m_lviewSearchResults.Parent == null || (m_lviewSearchResults.Font != m_lviewSearchResults.Parent.Font);
        }

        /// <summary>
        /// Resets the value of the ResultListFont property to its default value.
        /// </summary>
        protected internal void ResetResultListFont()
        {
            // Null makes the list use its parent's font again.
            ResultListFont = null;
        }

        [C1Description("FenleVelTextSearchPanel.ResultListForeColor", "Gets or sets the search result list text color.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ResultListForeColor
        {
            get { return m_lviewSearchResults.ForeColor; }
            set
            {
                m_lviewSearchResults.ForeColor = value;
                OnPropertyChanged("ResultListForeColor");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the ResultListForeColor property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeResultListForeColor()
        {
            // The result list colors are serialized only when they differ from the system window
            // colors.
            return ResultListForeColor != SystemColors.WindowText;
        }

        /// <summary>
        /// Resets the value of the ResultListForeColor property to its default value.
        /// </summary>
        protected internal void ResetResultListForeColor()
        {
            ResultListForeColor = SystemColors.WindowText;
        }

        [C1Description("FenleVelTextSearchPanel.ResultListBackColor", "Gets or sets the search result list background color.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ResultListBackColor
        {
            get { return m_lviewSearchResults.BackColor; }
            set
            {
                m_lviewSearchResults.BackColor = value;
                OnPropertyChanged("ResultListBackColor");
            }
        }

        /// <summary>
        /// Returns a value indicating whether the ResultListBackColor property has changed from its default value and should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeResultListBackColor()
        {
            return ResultListBackColor != SystemColors.Window;
        }

        /// <summary>
        /// Resets the value of the ResultListBackColor property to its default value.
        /// </summary>
        protected internal void ResetResultListBackColor()
        {
            ResultListBackColor = SystemColors.Window;
        }

        /// <summary>
        /// When enabled, DrawNonRpl draws the row under the mouse with an underlined font and the
        /// HotTrack color, unless that row is selected.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.ResultListHotTracking", "Gets or sets a value indicating whether the search result list items appear as links when the mouse hovers over them.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public bool ResultListHotTracking
        {
            get { return m_lviewSearchResults.HotTracking; }
            set
            {
                m_lviewSearchResults.HotTracking = value;
                OnPropertyChanged("ResultListHotTracking");
            }
        }

        /// <summary>
        /// When enabled, hovering selects a row, which raises SelectedIndexChanged and so moves the
        /// pane to that fragment.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.ResultListHoverSelection", "Gets or sets a value indicating whether a search result list item is selected when the mouse hovers over it.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public bool ResultListHoverSelection
        {
            get { return m_lviewSearchResults.HoverSelection; }
            set
            {
                m_lviewSearchResults.HoverSelection = value;
                OnPropertyChanged("ResultListHoverSelection");
            }
        }

        /// <summary>
        /// The default of false matches the value set in InitializeComponent, so the selected
        /// result stays highlighted while the pane has focus.
        /// </summary>
        [C1Description("FenleVelTextSearchPanel.ResultListHideSelection", "Gets or sets a value indicating whether the search result list selection is removed when the control loses focus.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public bool ResultListHideSelection
        {
            get { return m_lviewSearchResults.HideSelection; }
            set
            {
                m_lviewSearchResults.HideSelection = value;
                OnPropertyChanged("ResultListHideSelection");
            }
        }

        [C1Description("FenleVelTextSearchPanel.ResultListBorderStyle", "Gets or sets the border style of the search result list.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle ResultListBorderStyle
        {
            get { return m_lviewSearchResults.BorderStyle; }
            set
            {
                m_lviewSearchResults.BorderStyle = value;
                OnPropertyChanged("ResultListBorderStyle");
            }
        }

#pragma warning restore 1591
        #endregion

        /// <summary>
        /// Raised by the DesiredVisible setter on every assignment.
        /// </summary>
        public event EventHandler DesiredVisibleChanged
        {
            add { _desiredVisibleChanged += value; }
            remove { _desiredVisibleChanged -= value; }
        }

        #endregion

        #region Friend-only
        /// <summary>
        /// Internal access to the status label.
        /// </summary>
        internal Label SearchStatus
        {
            get { return m_lblSearchStatus; }
        }
        #endregion // Friend-only

        #region Methods

        /// <summary>
        /// Resets search, hides the "selection clues."
        /// </summary>
        public void ResetSearch()
        {
            // Unlike _reset, this also empties the search box and clears the pane's selection when
            // a pane is connected. OnVisibleChanged calls it whenever the panel is hidden.
            _reset();
            m_txtSearchText.Text = string.Empty;
            if (PreviewPane != null)
                PreviewPane.SelectionClear();
        }

        /// <summary>
        /// Searches for next occurrence of search text in forward direction.
        /// </summary>
        /// <returns>Always <c>true</c></returns>
        public bool DoSearchAgain()
        {
            // Public entry point for stepping to the next result.
            return SearchAgainForward();
        }

        /// <summary>
        /// Searches for next occurrence of search text in backward direction.
        /// </summary>
        /// <returns>Always <c>true</c></returns>
        public bool DoSearchAgainBackward()
        {
            // Public entry point for stepping to the previous result.
            return SearchAgainBackward();
        }

        /// <summary>
        /// Shows the search panel and focuses the search text box.
        /// </summary>
        /// <returns>Always <c>true</c></returns>
        public bool DoSearch()
        {
            // With no pane connected this does nothing and still returns true.
            FenleVelPane p = PreviewPane;
            if (p != null)
            {
                FenleVelToolsIntegrator
                    tlsi = p.ToolsIntegrator;

                // The panel itself is used when it has no parent preview control, when the pane
                // has no tools integrator, or when the integrator's style is Panel. Otherwise the
                // integrator's search toolbar is shown instead.
                if (Util.GetParentPreviewControl(this) == null || tlsi == null || tlsi.TextSearchUIStyle == TextSearchUIStyle.Panel)
                {
                    DesiredVisible = true;
                    m_txtSearchText.Focus();
                }
                else
                {
                    tlsi.ShowSearchToolbar();
                }
            }
            return true;
        }

        /// <summary>
        /// In panel mode this steps the list selection forward, wrapping at the end; the resulting
        /// SelectedIndexChanged moves the pane. Otherwise it asks the integrator to search forward.
        /// It returns true in every case.
        /// </summary>
        private bool SearchAgainForward()
        {
            FenleVelPane p = PreviewPane;
            if (p != null)
            {
                var tlsi = p.ToolsIntegrator;
                if (Util.GetParentPreviewControl(this) == null || tlsi == null || tlsi.TextSearchUIStyle == TextSearchUIStyle.Panel)
                {
                    // With an empty list nothing happens, so F3 before any search selects nothing.
                    int count = m_lviewSearchResults.Items.Count;
                    if (count > 0)
                    {
                        ListView.SelectedIndexCollection col = m_lviewSearchResults.SelectedIndices;
                        // With nothing selected, F3 selects the first row.
                        if (col.Count == 0)
                            col.Add(0);
                        else
                        {
                            int i = col[0] + 1;
                            // Clearing before adding keeps exactly one index selected, which
                            // _selectItem requires. For example, with 5 rows and row 4 selected, i
                            // becomes 5, wraps to 0, and row 0 is selected.
                            col.Clear();
                            if (i >= count)
                                i = 0;
                            col.Add(i);
                        }
                    }
                }
                else
                {
                    // Toolbar mode: the integrator searches forward.
                    tlsi.SearchNext(true);
                }
            }
            return true;
        }

        /// <summary>
        /// Mirror of SearchAgainForward. With nothing selected it picks the last row, and stepping
        /// back from row 0 wraps to the last row; for example, with 5 rows, row 0 goes to row 4.
        /// </summary>
        private bool SearchAgainBackward()
        {
            FenleVelPane p = PreviewPane;
            if (p != null)
            {
                var tlsi = p.ToolsIntegrator;
                if (Util.GetParentPreviewControl(this) == null || tlsi == null || tlsi.TextSearchUIStyle == TextSearchUIStyle.Panel)
                {
                    int count = m_lviewSearchResults.Items.Count;
                    if (count > 0)
                    {
                        ListView.SelectedIndexCollection col = m_lviewSearchResults.SelectedIndices;
                        if (col.Count == 0)
                            col.Add(count - 1);
                        else
                        {
                            int i = col[0] - 1;
                            col.Clear();
                            if (i < 0)
                                i = count - 1;
                            col.Add(i);
                        }
                    }
                }
                else
                {
                    tlsi.SearchNext(false);
                }

            }
            return true;
        }

        /// <summary>
        /// Restores the panel's own font and colors and those of the result list and search box to
        /// their defaults. Used when ThemeChanged receives a null theme.
        /// </summary>
        private void ResetTheme()
        {
            ResetFont();
            ResetBackColor();
            ResetForeColor();
            ResetResultListFont();
            ResetResultListBackColor();
            ResetResultListForeColor();
            ResetSearchTextFont();
            ResetSearchTextBackColor();
            ResetSearchTextForeColor();
        }

        /// <summary>
        /// A null theme resets everything through ResetTheme. Otherwise fonts and colors are read
        /// from the theme by key path, with a fallback for each, and are assigned through the
        /// public properties, so each assignment raises PropertyChanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            if (theme == null)
            {
                ResetTheme();
                return;
            }
            var tp = new C1ThemeProxy(theme);
            // Buttons and checkboxes keep the visual-style background instead of taking a themed
            // color.
            m_btnHide.UseVisualStyleBackColor = true;
            m_btnSearch.UseVisualStyleBackColor = true;
            m_chkMatchCase.UseVisualStyleBackColor = true;
            m_chkMatchWholeWord.UseVisualStyleBackColor = true;
            m_chkSearchUp.UseVisualStyleBackColor = true;
            Font = tp.GetFont(@"FenleVel\FenleVelTextSearchPanel\Font", DefaultFont);
            // Background colors pass through FenleVelPane.EmptyIfTransparent before they are
            // assigned; foreground colors and fonts are assigned as read.
            BackColor = FenleVelPane.EmptyIfTransparent(tp.GetColor(@"FenleVel\FenleVelTextSearchPanel\BackColor", SystemColors.Control));
            ForeColor = tp.GetColor(@"FenleVel\FenleVelTextSearchPanel\ForeColor", SystemColors.ControlText);
            ResultListFont = tp.GetFont(@"FenleVel\FenleVelTextSearchPanel\ResultList\Font", DefaultFont);
            ResultListBackColor = FenleVelPane.EmptyIfTransparent(tp.GetColor(@"FenleVel\FenleVelTextSearchPanel\ResultList\BackColor", SystemColors.Window));
            ResultListForeColor = tp.GetColor(@"FenleVel\FenleVelTextSearchPanel\ResultList\ForeColor", SystemColors.WindowText);
            SearchTextFont = tp.GetFont(@"FenleVel\FenleVelTextSearchPanel\SearchText\Font", DefaultFont);
            SearchTextBackColor = FenleVelPane.EmptyIfTransparent(tp.GetColor(@"FenleVel\FenleVelTextSearchPanel\SearchText\BackColor", SystemColors.Window));
            SearchTextForeColor = tp.GetColor(@"FenleVel\FenleVelTextSearchPanel\SearchText\ForeColor", SystemColors.WindowText);
        }
        #endregion

        /// <summary>
        /// Identity tags compared by reference. s_tagText and s_tagPage mark the result columns,
        /// and s_tagKeyMap marks the key map this panel pushes onto the pane's KeyMapStack.
        /// </summary>
        private static object s_tagText = new object();
        private static object s_tagPage = new object();
        private static object s_tagKeyMap = new object();
    }
}
