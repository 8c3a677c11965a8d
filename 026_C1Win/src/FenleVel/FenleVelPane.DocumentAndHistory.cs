/*
 * Connects the preview pane to the document it shows and keeps a navigation history of visited
 * documents and view states. Setting Document applies the value at once, or, while the pane is
 * busy, stores it and polls with a 200 ms timer until it can be applied. Applying a document saves
 * the outgoing visited document's storage, swaps the document handler, then records a visited
 * document and a history entry. Additions can be vetoed by the VisitedDocumentAdding and
 * HistoryItemAdding events or filtered by HistoryOptions.SavedActions; the rejected action and
 * caption are remembered so HistoryOptionsSavedActionsChanged can replay them. Helper methods also
 * map page body, margin and gap rectangles from the document handler's layout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.Reflection;
using C1.FenleVel;
using C1.Win.Localization;
using C1.Win.FenleVel.Resources;
using C1.Win.FenleVel.Design;
using C1.Win.FenleVel.Export.Fixed;
using C1.Win.Calculator;
using C1.Win.Dialogs;
using C1.Util;
using C1.Win.C1Themes;

#pragma warning disable 1591

namespace C1.Win.FenleVel
{
  // The class attributes are in FenleVelPane.cs (repeated here, CS0579).
  public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
  {
    /// <summary>
    /// Fills the margin tooltips per cursor operation. The hide and show texts use the double-click
    /// wording unless CompatibilityOptions.HideMarginsOnSingleClick is set, while the four resize
    /// texts are the same in both modes.
    /// </summary>
    void _toolTip_GetToolTips(object sender, PreviewToolTip.GetToolTipsEventArgs e)
    {
      if (!this.CompatibilityOptions.HideMarginsOnSingleClick)
      {
        e.ToolTips[CursorOpEnum.HideMarginsHorz] = Strings.PreviewPaneToolTips.DoubleClickToHideMarginsHorz;
        e.ToolTips[CursorOpEnum.HideMarginsVert] = Strings.PreviewPaneToolTips.DoubleClickToHideMarginsVert;
        e.ToolTips[CursorOpEnum.HideMarginsAll] = Strings.PreviewPaneToolTips.DoubleClickToHideMarginsAll;
        e.ToolTips[CursorOpEnum.ShowMarginsHorz] = Strings.PreviewPaneToolTips.DoubleClickToShowMarginsHorz;
        e.ToolTips[CursorOpEnum.ShowMarginsVert] = Strings.PreviewPaneToolTips.DoubleClickToShowMarginsVert;
        e.ToolTips[CursorOpEnum.ShowMarginsAll] = Strings.PreviewPaneToolTips.DoubleClickToShowMarginsAll;
      }
      else
      {
        e.ToolTips[CursorOpEnum.HideMarginsHorz] = Strings.PreviewPaneToolTips.HideMarginsHorz;
        e.ToolTips[CursorOpEnum.HideMarginsVert] = Strings.PreviewPaneToolTips.HideMarginsVert;
        e.ToolTips[CursorOpEnum.HideMarginsAll] = Strings.PreviewPaneToolTips.HideMarginsAll;
        e.ToolTips[CursorOpEnum.ShowMarginsHorz] = Strings.PreviewPaneToolTips.ShowMarginsHorz;
        e.ToolTips[CursorOpEnum.ShowMarginsVert] = Strings.PreviewPaneToolTips.ShowMarginsVert;
        e.ToolTips[CursorOpEnum.ShowMarginsAll] = Strings.PreviewPaneToolTips.ShowMarginsAll;
      }
      e.ToolTips[CursorOpEnum.ResizeMarginTop] = Strings.PreviewPaneToolTips.ResizeMarginTop;
      e.ToolTips[CursorOpEnum.ResizeMarginBottom] = Strings.PreviewPaneToolTips.ResizeMarginBottom;
      e.ToolTips[CursorOpEnum.ResizeMarginLeft] = Strings.PreviewPaneToolTips.ResizeMarginLeft;
      e.ToolTips[CursorOpEnum.ResizeMarginRight] = Strings.PreviewPaneToolTips.ResizeMarginRight;
    }

    #region IC1WmComponentChanged

    /// <summary>
    /// The subscriber list is kept in the private _c1wmComponentChangedHandler field, combined and
    /// removed by hand, so DefWndProc can raise it directly.
    /// </summary>
    event C1WmComponentChangedHandler IC1WmComponentChanged.C1WmComponentChangedHandler { [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate] add { _c1wmComponentChangedHandler = (C1WmComponentChangedHandler)Delegate.Combine(_c1wmComponentChangedHandler, value); } [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate] remove { _c1wmComponentChangedHandler = (C1WmComponentChangedHandler)Delegate.Remove(_c1wmComponentChangedHandler, value); } }
    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    object IC1WmComponentChanged.GetService(Type type)
    {
      return GetService(type);
    }

    event C1WmComponentChangedHandler _c1wmComponentChangedHandler;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void DefWndProc(ref Message m)
    {
      // Message 1280 is consumed here and never reaches the base window procedure; the handler
      // gets the pane as both sender and argument, and with no subscriber the message is simply
      // dropped.
      if (m.Msg == 1280)
      {
        if (_c1wmComponentChangedHandler != null)
          _c1wmComponentChangedHandler(this, this);
      }
      else
      {
        base.DefWndProc(ref m);
      }
    }

    #endregion

    /// <summary>
    /// True only when the point lies on a ruler and a resizer can be built at that coordinate. The
    /// vertical ruler is tested first and uses the Y coordinate; the horizontal ruler uses X.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    internal bool MarginResizeHitTest(Point clientPtr)
    {
      if (VertPageRulerRectangle.Contains(clientPtr))
        return _makeVertMarginResizer(clientPtr.Y) != null;
      if (HorzPageRulerRectangle.Contains(clientPtr))
        return _makeHorzMarginResizer(clientPtr.X) != null;
      return false;
    }

    internal MouseOpEnum MouseOpInProgress
    {
      [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
      get { return _mouseOpInProgress; }
    }

    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    internal PageDesc PageDescOfVisiblePage(int pageIdx)
    {
      return _pageDescOfVisiblePage(pageIdx);
    }

    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    internal PointF DocumentToClient(PageDesc pageDesc, PointF ptPage)
    {
      return _documentToClient(pageDesc, ptPage);
    }

    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    internal RectangleF DocumentToClient(PageDesc pageDesc, RectangleF rcPage)
    {
      // Each corner is mapped separately and the rectangle is rebuilt from left, top, right and
      // bottom, so any offset and scaling applied by the point mapping carry over to the size.
      var ptLeftTop = _documentToClient(pageDesc, rcPage.Location);
      var ptRightBottom = _documentToClient(pageDesc, new PointF(rcPage.Right, rcPage.Bottom));
      return RectangleF.FromLTRB(ptLeftTop.X, ptLeftTop.Y, ptRightBottom.X, ptRightBottom.Y);
    }

    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    internal void GetPageBody(int pageIdx, out RectangleF bounds)
    {
      SizeF pageSize;
      float topMargin;
      float bottomMargin;

      // The layout's bounds include the top and bottom margin bands, which are cut off here. For
      // example, bounds (1, 1, 6.5, 9) with topMargin 0.5 and bottomMargin 0.5 become (1, 1.5,
      // 6.5, 8).
      _docHandler.GetPageLayout(pageIdx, out pageSize, out bounds, out topMargin, out bottomMargin);
      bounds.Y += topMargin;
      bounds.Height -= topMargin + bottomMargin;
    }

    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    internal void GetPageMargins(int pageIdx, out RectangleF left, out RectangleF top, out RectangleF right, out RectangleF bottom)
    {
      SizeF pageSize;
      RectangleF body;
      float topMargin;
      float bottomMargin;
      
      _docHandler.GetPageLayout(pageIdx, out pageSize, out body, out topMargin, out bottomMargin);
      // When horizontal margins are hidden, the left and right strips cover only the height
      // between the top and bottom margin bands; otherwise they span the full page height. The
      // right strip always copies the left strip's Y and height.
      if (_hidingHorzMargins)
      {
        left = new RectangleF(0, body.Top + topMargin, body.Left, body.Height - topMargin - bottomMargin);
      }
      else
      {
        left = new RectangleF(0, 0, body.Left, pageSize.Height);
      }
      
      // Worked case: page 8.5 by 11, body (1, 1, 6.5, 9), margins 0.5 and 0.5, not hiding. This
      // gives left (0, 0, 1, 11), right (7.5, 0, 1, 11), top (1, 0, 6.5, 1.5) and bottom (1, 9.5,
      // 6.5, 1.5).
      right = new RectangleF(body.Right, left.Y, pageSize.Width - body.Right, left.Height);
      top = new RectangleF(body.Left, 0, body.Width, body.Top + topMargin);
      bottom = new RectangleF(body.Left, body.Bottom - bottomMargin, body.Width, pageSize.Height - body.Bottom + bottomMargin);
    }

    /// <summary>
    /// Builds full-width stripes between visible page rows (gapsVert) from the first non-null page
    /// in each row, and full-height stripes between page columns (gapsHorz) from the first non-null
    /// page in each column. Both sets are clipped to the preview rectangle. With vertical false
    /// only the row stripes are returned; otherwise each pair is combined into a rectangle below
    /// each row stripe.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    internal Rectangle[] GetPageGaps(bool vertical)
    {
      var gapsVert = new List<Rectangle>();
      var gapsHorz = new List<Rectangle>();
      Rectangle clientRc = PreviewRectangle;

      // The row range is capped by the array's first dimension, so a visible count reaching past
      // the last row does not index out of bounds.
      int visibleRowEndIdx = Math.Min(_visibleRowIdx + _visibleRowCount, _pageDescs.GetLength(0));
      int visibleColumnCount = _pageDescs.GetLength(1);

      // Only when the first row is visible does the leading stripe start at the scrolled top edge;
      // otherwise the stripe before the first visible row starts at zero.
      float top = _visibleRowIdx == 0 ? -_pagesOffset.Y : 0;
      for (int idxRow = _visibleRowIdx; idxRow < visibleRowEndIdx; idxRow++)
      {
        PageDesc pageDesc = null;
        for (int idxCol = 0; idxCol < visibleColumnCount; idxCol++)
        {
          pageDesc = _pageDescs[idxRow, idxCol];
          if (pageDesc != null)
            break;
        }
        // A row with no page ends the scan, so rows after it produce no stripes.
        if (pageDesc == null)
          break;

        // The huge width centred on zero makes the stripe unbounded sideways; _addGap then clips
        // it to the client area and drops it when nothing remains.
        _addGap(gapsVert, _pageViewToClient(new RectangleF(-int.MaxValue / 2, top, int.MaxValue, pageDesc.PreviewRect.Top - top)), clientRc);
        top = pageDesc.PreviewRect.Bottom;
        // After the last visible row, an open-ended stripe runs from that row's bottom to
        // effectively infinity.
        if (idxRow + 1 == visibleRowEndIdx)
          _addGap(gapsVert, _pageViewToClient(new RectangleF(-int.MaxValue / 2, pageDesc.PreviewRect.Bottom, int.MaxValue, int.MaxValue)), clientRc);
      }

      float left = -_pagesOffset.X;
      for (int idxCol = 0; idxCol < visibleColumnCount; idxCol++)
      {
        PageDesc pageDesc = null;
        for (int idxRow = 0; idxRow < visibleRowEndIdx; idxRow++)
        {
          pageDesc = _pageDescs[idxRow, idxCol];
          if (pageDesc != null)
            break;
        }
        if (pageDesc == null)
          break;

        _addGap(gapsHorz, _pageViewToClient(new RectangleF(left, -int.MaxValue / 2, pageDesc.PreviewRect.Left - left, int.MaxValue)), clientRc);
        left = pageDesc.PreviewRect.Right;
        if (idxCol + 1 == visibleColumnCount)
          _addGap(gapsHorz, _pageViewToClient(new RectangleF(left, -int.MaxValue / 2, int.MaxValue, int.MaxValue)), clientRc);
      }

      for (int i = 0; i < gapsVert.Count; i++)
        gapsVert[i] = Rectangle.Intersect(gapsVert[i], clientRc);
      for (int i = 0; i < gapsHorz.Count; i++)
        gapsHorz[i] = Rectangle.Intersect(gapsHorz[i], clientRc);

      if (!vertical)
        return gapsVert.ToArray();

      var gaps = new List<Rectangle>();
      for (int i = 0; i < gapsVert.Count; i++)
      {
        Rectangle rcVert = gapsVert[i];
        for (int j = 0; j < gapsHorz.Count; j++)
        {
          int height;
          // The rectangle spans from this row stripe's bottom to the next stripe's top. For the
          // last stripe, which has no successor, the column stripe's clipped height is used
          // instead.
          if (i + 1 < gapsVert.Count)
            height = gapsVert[i + 1].Top - gapsVert[i].Bottom;
          else
            height = gapsHorz[j].Height;
          gaps.Add(new Rectangle(gapsHorz[j].Left, rcVert.Bottom, gapsHorz[j].Width, height));
        }
      }
      return gaps.ToArray();
    }

    /// <summary>
    /// Clips the gap to the client rectangle and keeps it only when some area is left, so gaps
    /// wholly off-screen are never listed.
    /// </summary>
    void _addGap(List<Rectangle> gaps, Rectangle gap, Rectangle client)
    {
      Rectangle gapClient = Rectangle.Intersect(gap, client);
      if (gapClient != Rectangle.Empty)
        gaps.Add(gapClient);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    /// <summary>
    /// Rulers that are shown lose their page reference first, so they don't keep a page of the
    /// outgoing document.
    /// </summary>
    internal void SetDocument(object value)
    {
      if ((ShowRulers & ShowRulersFlags.Vertical) != 0)
        _vertRuler.PageDesc = null;
      if ((ShowRulers & ShowRulersFlags.Horizontal) != 0)
        _horzRuler.PageDesc = null;

      // The flag makes _testDetachDocument return early while Pages is cleared and refilled here.
      _internalPagesChange = true;
      _docHandler.Dispose();
      // The empty handler is in place before the new one is built, so a throwing constructor never
      // leaves the disposed handler in use.
      _docHandler = DocumentHandlerEmpty.Empty;
      try
      {
        // While detaching, the current pages are kept and no refresh runs, because the detached
        // document is built from the pane's own pages.
        if (!_detachingDocument)
          this.Pages.Clear();
        if (value != null)
        {
          _docHandler = DocumentHandlerBase.NewPreviewDocHandler(this, value);
          if (!_detachingDocument)
            _docHandler.RefreshPreview();
        }
      }
      catch
      {
        // Disposes whatever handler was built before the failure, falls back to the empty handler,
        // and rethrows, so the pane shows no document rather than a half-set one.
        _docHandler.Dispose();
        _docHandler = DocumentHandlerEmpty.Empty;
        throw;
      }
      finally
      {
        _internalPagesChange = false;
      }

      _previewFileActions.Document = Document;
      OnPropertyChanged("Document");
    }

    internal DocumentHandlerBase DocHandler
    {
      get { return _docHandler; }
    }

    [C1Description("FenleVelPane.Document", "Gets or sets the document shown by the preview.")]
    [C1Category("Preview")]
    [TypeConverter(typeof(DocumentTypeConverter))]
    [DefaultValue(null)]
    public object Document
    {
      get { return _docHandler.Document; }
      set
      {
        // While the pane is busy, only the latest value is kept: a second set before the timer
        // fires overwrites _nextDocument, and only one timer is ever created.
        if  (!this.BusyInternal)
          UpdateDocument(value);
        else
        {
          _nextDocument = value;
          if (_timer == null)
          {
            _timer = new System.Windows.Forms.Timer();
            _timer.Tick += this.WaitTimer_Tick;
            _timer.Interval = 200;
            _timer.Enabled = true;
          }
        }
      }
    }

    private void WaitTimer_Tick(object sender, EventArgs e)
    {
      // Each tick does nothing while the pane is still busy. Once it is idle or disposed, the
      // timer is torn down, and the pending document is applied only if the pane still exists.
      if (this.IsDisposed || !this.BusyInternal)
      {
        if (_timer != null)
        {
          _timer.Dispose();
          _timer = null;
        }
        if (!this.IsDisposed)
        {
          object nextDocument = _nextDocument;
          _nextDocument = null;
          UpdateDocument(nextDocument);
        }
      }
    }

    private void UpdateDocument(object newDocument)
    {
      // The order matters: the outgoing visited document's storage must be taken from the old
      // handler before SetDocument disposes it, and the new visited document can only be recorded
      // once the new handler exists.
      SaveCurrentVisitedDocument();
      SetDocument(newDocument);
      AddVisitedDocument(HistorySavedActionsEnum.DocumentOpen);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool CanSetPageSettings
    {
      [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
      get { return _docHandler.CanSetPageSettings; }
    }

    /// <summary>
    /// Replaces the current document with a DetachedPreviewDoc wrapping the pane itself. This is
    /// skipped while SetDocument changes pages, while the handler reports the document changing, or
    /// when the document is already detached.
    /// </summary>
    private void _testDetachDocument()
    {
      if (_internalPagesChange)
        return;
      if (_docHandler.IsDocumentChanging)
        return;

      if (this.Document is DetachedPreviewDoc)
        return;

      // The flag tells SetDocument to keep the existing pages and skip the refresh; finally resets
      // it even if setting Document throws.
      _detachingDocument = true;
      try
      {
        var doc = new DetachedPreviewDoc(this);
        this.Document = doc;
      }
      finally
      {
        _detachingDocument = false;
      }
    }

    private void _setPageMargin(MarginIndexEnum marginIndex, float value)
    {
      // Margin changes are ignored while the pane is busy.
      if  (BusyInternal)
        return;
      using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangeMargins))
      {
        try
        {
          // If the handler reports a change and the scroll position was reset to empty as a
          // result, the previous position is restored.
          var oldScrollPosition = _scrollPosition;
          if (this.DesignMode)
            OnDesignEvent(DesignEventIdEnum.DocumentPageSettingsChanging);
          if (_docHandler.SetPageMargin(marginIndex, value))
            if (_scrollPosition.IsEmpty)
              _updateScrollPosition(oldScrollPosition.X, oldScrollPosition.Y, true);
          if (this.DesignMode)
            OnDesignEvent(DesignEventIdEnum.DocumentPageSettingsChanged);
          OnPropertyChanged("PageSettings");
        }
        catch
        {
        }
      }
    }

    #region History

    #region VisitedDocuments


    private VisitedDocument CreateAndAddVisitedDocument(HistorySavedActionsEnum userAction)
    {
      bool hasAutoDocumentCaption = true;
      string documentCaption;
      // A fresh caption is made when there is no current visited document or the action includes
      // DocumentOpen. The counter is post-incremented, so with _unnamedDocumentNo at 3 the caption
      // uses 3 and the counter becomes 4. The handler may then replace the caption and clear the
      // auto flag.
      if ((_currentVisitedDocument == null) || ((userAction & HistorySavedActionsEnum.DocumentOpen) != 0))
      {
        documentCaption = String.Format(Strings.History.UnnamedDocumentCaption, _unnamedDocumentNo++);
        _docHandler.BuildVisitedDocumentCaption(ref documentCaption, ref hasAutoDocumentCaption);
      }
      else
        documentCaption = _currentVisitedDocument.DocumentCaption;

      var visitedDocument = new VisitedDocument();
      visitedDocument.DocumentCaption = documentCaption;
      visitedDocument.HasAutoDocumentCaption = hasAutoDocumentCaption;
      visitedDocument.UserAction = userAction;
      // A cancelled VisitedDocumentAdding event returns null and leaves the list untouched.
      // Otherwise the oldest entries are dropped first: with a limit of 10 and 10 entries, one is
      // removed, then the new one is added.
      if  (this.OnVisitedDocumentAdding(visitedDocument))
      {
        while (_visitedDocuments.Count >= this.HistoryOptions.MaxVisitedDocuments)
          _visitedDocuments.RemoveAt(0);
        _visitedDocuments.Add(visitedDocument);
      }
      else
        visitedDocument = null;
      return visitedDocument;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
	protected virtual bool OnVisitedDocumentAdding(VisitedDocument visitedDocument)
    {
      if (_visitedDocumentAdding == null)
        return true;

      var e = new VisitedDocumentAddingEventArgs(visitedDocument);
      _visitedDocumentAdding(this, e);
      return !e.Cancel;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
	protected internal virtual void OnSaveVisitedDocument(ref object userData)
    {
      // Unlike the adding events, saving and loading require a subscriber: without one the call
      // throws, because the pane has no other way to produce or restore the user data.
      if (_saveVisitedDocument == null)
        throw new WinPreviewException(Strings.PreviewPane.SaveVisitedDocEventNotDefined);

      var e = new SaveVisitedDocumentEventArgs(userData);
      _saveVisitedDocument(this, e);
      userData = e.UserData;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
	protected internal virtual void OnLoadVisitedDocument(object userData, ref object document)
    {
      if (_loadVisitedDocument == null)
        throw new WinPreviewException(Strings.PreviewPane.LoadVisitedDocEventNotDefined);

      var e = new LoadVisitedDocumentEventArgs(userData);
      _loadVisitedDocument(this, e);
      document = e.Document;
    }
    #endregion

    #region HistoryItem

    [EditorBrowsable(EditorBrowsableState.Never)]
	protected virtual bool OnHistoryItemAdding(ViewHistoryItem historyItem)
    {
      if (_historyItemAdding == null)
        return true;

      var e = new HistoryItemAddingEventArgs(historyItem);
      _historyItemAdding(this, e);
      return !e.Cancel;
    }
    #endregion

    #region Current visited document

    /// <summary>
    /// Switching first saves the outgoing document's storage, then rebuilds the document from the
    /// target's storage. A visited document that belongs to another pane is rejected with
    /// ArgumentException.
    /// </summary>
    internal void SetCurrentVisitedDocument(VisitedDocument value, bool goTop)
    {
      if (_currentVisitedDocument == value)
        return;
      if ((value != null) && (value.Pane != this))
        throw new ArgumentException();

      using (new LayoutSection(this, HistorySavedActionsEnum.None))
      {
        SaveCurrentVisitedDocument();
        if (value == null)
        {
          SetDocument(null);
          _currentVisitedDocument = null;
          _currentHistoryEntry = null;
        }
        else
        {
          SetDocument(value.Storage.CreateDocument());
          _currentVisitedDocument = value;

          ViewHistoryItem newHistoryEntry = null;
          // Reuses the first history entry recorded for this visited document.
          foreach (ViewHistoryItem hi in _viewHistory)
            if (hi.VisitedDocument == _currentVisitedDocument)
            {
              newHistoryEntry = hi;
              break;
            }

          // A new DocumentOpen entry is forced when no entry exists, or when goTop is set and the
          // found entry is scrolled by at least 1 on either axis. For example, a scroll of (0.4,
          // 0) reuses the entry, while (0, 12) with goTop adds a new one.
          if ((newHistoryEntry == null) || (goTop && ((Math.Abs(newHistoryEntry.ViewState.PreviewScrollPosition.X) >= 1.0f) || (Math.Abs(newHistoryEntry.ViewState.PreviewScrollPosition.Y) >= 1.0f))))
            AddCurrentViewStateToHistory(HistorySavedActionsEnum.DocumentOpen, String.Format(Strings.History.DocumentOpen, value.GetFullDocumentCaption()), true);
          else
            _currentHistoryEntry = newHistoryEntry;
        }
      }

      OnPropertyChanged("CurrentVisitedDocument");
    }

    internal void SaveCurrentVisitedDocument()
    {
      // Storage is created at most once per visited document, and only when a real document
      // handler exists.
      if ((_currentVisitedDocument == null) || (_currentVisitedDocument.Storage != null) || (_docHandler == null) || (_docHandler is DocumentHandlerEmpty))
        return;
      _currentVisitedDocument.Storage = _docHandler.CreateVisitedDocumentStorage();
    }

    internal void AddVisitedDocument(HistorySavedActionsEnum userAction)
    {
      // Nothing is recorded in design mode or while the history is locked.
      if  (IsDesignMode)
        return;
      if (_historyLockCount > 0)
        return;

      if  ((_docHandler == null) || (_docHandler is DocumentHandlerEmpty) || ((HistoryOptions.SavedActions & userAction) == 0))
        _currentVisitedDocument = null;
      else
        _currentVisitedDocument = CreateAndAddVisitedDocument(userAction);
      // When the document was rejected, its action is remembered for a later replay. History
      // entries without a visited document are purged, and an entry is added through
      // AddViewStateToHistory, which skips the SavedActions and lock checks.
      if  (_currentVisitedDocument == null)
      {
        _lastRejectedDocumentAction = userAction;

        for (int i = _viewHistory.Count - 1; i >= 0; i--)
          if (_viewHistory[i].VisitedDocument == null)
            _viewHistory.RemoveAt(i);

        AddViewStateToHistory(userAction, Strings.History.DocumentOpenNoCaption, ViewState.CreateFromPreviewPane(this));
      }
      else
      {
        _lastRejectedDocumentAction = HistorySavedActionsEnum.None;
        AddCurrentViewStateToHistory(userAction, String.Format(Strings.History.DocumentOpen, _currentVisitedDocument.GetFullDocumentCaption()), true);
      }
      OnPropertyChanged("CurrentVisitedDocument");
    }

    internal void HistoryOptionsSavedActionsChanged(HistorySavedActionsEnum oldValue, HistorySavedActionsEnum newValue)
    {
      // If the newly allowed actions cover the last rejected document action, a visited document
      // is created now and attached to every existing history entry.
      if ((_currentVisitedDocument == null) && ((newValue & _lastRejectedDocumentAction) != 0))
      {
        _currentVisitedDocument = CreateAndAddVisitedDocument(HistorySavedActionsEnum.DocumentOpen);
        if  (_currentVisitedDocument != null)
          foreach (ViewHistoryItem hi in _viewHistory)
            hi.VisitedDocument = _currentVisitedDocument;
        OnPropertyChanged("CurrentVisitedDocument");
      }
      // A user action rejected earlier is replayed with its saved caption, unforced, so it is
      // skipped if the view matches the current entry.
      if  ((newValue & _lastRejectedUserAction) != 0)
        AddCurrentViewStateToHistory(_lastRejectedUserAction, _lastRejectedHistoryItemCaption, false);
    }

    #endregion

    /// <summary>
    /// Exposes the counter that numbers unnamed document captions.
    /// </summary>
    internal int UnnamedDocumentNo
    {
      get { return _unnamedDocumentNo; }
      set { _unnamedDocumentNo = value; }
    }

    public ViewHistoryItem AddViewStateToHistory(HistorySavedActionsEnum userAction, string historyItemCaption, ViewState viewState)
    {
      var newHistoryEntry = new ViewHistoryItem();
      newHistoryEntry.ViewState = viewState;
      newHistoryEntry.UserAction = userAction;
      newHistoryEntry.VisitedDocument = this.CurrentVisitedDocument;
      newHistoryEntry.Caption = historyItemCaption;
      // A veto stores the action and caption so HistoryOptionsSavedActionsChanged can replay them;
      // nothing else changes.
      if (!this.OnHistoryItemAdding(newHistoryEntry))
      {
        _lastRejectedUserAction = userAction;
        _lastRejectedHistoryItemCaption = historyItemCaption;
        return null;
      }

      // Drops entries after the current one, as in a browser. With 5 entries and the current index
      // at 2, entries 4 and 3 are removed. With no current entry (index -1), every entry is
      // removed.
      for (int i = this.CurrentHistoryEntryIndex, count = _viewHistory.Count - 1; i < count; count--)
        _viewHistory.RemoveAt(count);
      // Then the oldest entries are trimmed until there is room for one more under
      // MaxHistoryLength.
      while (this.ViewHistory.Count >= this.HistoryOptions.MaxHistoryLength)
        this.ViewHistory.RemoveAt(0);
      _currentHistoryEntry = newHistoryEntry;
      _viewHistory.Add(newHistoryEntry);
      OnPropertyChanged("CurrentHistoryEntry");
      _lastRejectedUserAction = HistorySavedActionsEnum.None;
      _lastRejectedHistoryItemCaption = null;

      return newHistoryEntry;
    }

    public ViewHistoryItem AddCurrentViewStateToHistory(HistorySavedActionsEnum userAction, string historyItemCaption, bool force)
    {
      if  (IsDesignMode)
        return null;
      // These early returns don't record a rejection, so they are never replayed later; only the
      // SavedActions filter below does that.
      if  ((_historyLockCount > 0) || (_docHandler == null) || (_docHandler is DocumentHandlerEmpty))
        return null;

      if  ((this.HistoryOptions.SavedActions & userAction) == 0)
      {
        _lastRejectedUserAction = userAction;
        _lastRejectedHistoryItemCaption = historyItemCaption;
        return null;
      }
      var viewState = ViewState.CreateFromPreviewPane(this);
      // Unless forced, no entry is added when the view equals the current entry's view state,
      // compared with ==.
      if ((!force) && (this.CurrentHistoryEntry != null) && (this.CurrentHistoryEntry.ViewState == viewState))
        return null;
      return this.AddViewStateToHistory(userAction, historyItemCaption, viewState);
    }

    public void LockHistory()
    {
      _historyLockCount++;
    }

    /// <summary>
    /// The count never goes below zero, and an entry is attempted on every call. It only lands when
    /// this call brought the count to zero: after two locks, the first unlock leaves 1 and adds
    /// nothing.
    /// </summary>
    public void UnlockHistory(HistorySavedActionsEnum userAction, string historyItemCaption)
    {
      if (_historyLockCount > 0)
        _historyLockCount--;
      this.AddCurrentViewStateToHistory(userAction, historyItemCaption, false);
    }

    public void HistoryForward()
    {
      // With no current entry the index is -1, so moving forward selects entry 0 when the history
      // isn't empty, while moving back does nothing.
      if (this.CurrentHistoryEntryIndex < ViewHistory.Count - 1)
        this.CurrentHistoryEntryIndex++;
    }

    public void HistoryBack()
    {
      if (this.CurrentHistoryEntryIndex > 0)
        this.CurrentHistoryEntryIndex--;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsHistoryLocked
    {
      get { return _historyLockCount > 0; }
    }

    [Browsable(true)]
    [C1Category("Preview")]
    [C1Description("FenleVelPane.HistoryOptions", "Gets the HistoryOptions object determining how history is saved for the current FenleVelPane.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public HistoryOptions HistoryOptions
    {
      get { return _historyOptions; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public VisitedDocumentCollection VisitedDocuments
    {
      get { return _visitedDocuments; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ViewHistoryItemCollection ViewHistory
    {
      get { return _viewHistory; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int CurrentVisitedDocumentIndex
    {
      get
      {
        if (_currentVisitedDocument == null)
          return -1;
        else
          return _currentVisitedDocument.Index;
      }
      set
      {
        // -1 is accepted and clears the current visited document; any value below -1 or at or past
        // Count throws.
        if ((value >= _visitedDocuments.Count) || (value < -1))
          throw new ArgumentException();
        if (value == -1)
          CurrentVisitedDocument = null;
        else
          CurrentVisitedDocument = _visitedDocuments[value];
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public VisitedDocument CurrentVisitedDocument
    {
      get { return _currentVisitedDocument; }
      set
      {
        // The public setter always passes goTop as true, so returning to a scrolled document adds
        // a new top-of-document entry.
        this.SetCurrentVisitedDocument(value, true);
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ViewHistoryItem CurrentHistoryEntry
    {
      get { return _currentHistoryEntry; }
      set
      {
        if (_currentHistoryEntry == value)
          return;
        // Unlike CurrentVisitedDocument, null is rejected here, as is an entry from another pane.
        if ((value == null) || (value.Pane != this))
          throw new ArgumentException();

        using (new LayoutSection(this, HistorySavedActionsEnum.None))
        {
          // goTop is false so the document's existing history entry is reused rather than a new
          // one being added while the entry's own view is restored.
          if (value.VisitedDocument != null)
            SetCurrentVisitedDocument(value.VisitedDocument, false);
          value.ViewState.CopyToPreviewPane(this);
        }

        // The counter stays raised only while the scroll position is restored, and finally lowers
        // it even if the setter throws.
        _inPageLayout++;
        try
        {
          PreviewScrollPosition = value.ViewState.PreviewScrollPosition;
        }
        finally
        {
          _inPageLayout--;
        }

        // The entry is assigned last, so it stays current even if restoring the document above
        // switched to another entry.
        _currentHistoryEntry = value;
        OnPropertyChanged("CurrentHistoryEntry");
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int CurrentHistoryEntryIndex
    {
      get
      {
        if (_currentHistoryEntry == null)
          return -1;
        else
          return _currentHistoryEntry.Index;
      }
      set
      {
        // Unlike the visited document index, -1 is not accepted here, so the current entry can't
        // be cleared by index.
        if ((value >= _viewHistory.Count) || (value < 0))
          throw new ArgumentException();
        CurrentHistoryEntry = _viewHistory[value];
        OnPropertyChanged("CurrentHistoryEntryIndex");
      }
    }

    /// <summary>
    /// The four events below are backed by private delegate fields read by the On… methods above.
    /// With no subscriber, additions go ahead, while saving and loading a visited document throw.
    /// </summary>
    public event VisitedDocumentAddingEventHandler VisitedDocumentAdding
    {
      add { _visitedDocumentAdding += value; }
      remove { _visitedDocumentAdding -= value; }
    }

    public event SaveVisitedDocumentEventHandler SaveVisitedDocument
    {
      add { _saveVisitedDocument += value; }
      remove { _saveVisitedDocument -= value; }
    }

    public event LoadVisitedDocumentEventHandler LoadVisitedDocument
    {
      add { _loadVisitedDocument += value; }
      remove { _loadVisitedDocument -= value; }
    }

    public event HistoryItemAddingEventHandler HistoryItemAdding
    {
      add { _historyItemAdding += value; }
      remove { _historyItemAdding -= value; }
    }

    #endregion

    #region ICollectionOwner Members

    /// <summary>
    /// Every collection hook in this region is empty, so changes to the owned collections trigger
    /// no reaction in the pane.
    /// </summary>
    void ICollectionOwner.OnClear(object sender)
    {
    }

    void ICollectionOwner.OnClearComplete(object sender)
    {
    }

    void ICollectionOwner.OnInsert(object sender, int index, object item)
    {
    }

    void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
    {
    }

    void ICollectionOwner.OnRemove(object sender, int index, object item)
    {
    }

    void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
    {
    }

    void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
    {
    }

    #endregion
  }
}

#pragma warning restore 1591
